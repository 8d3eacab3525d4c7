/*
 * Hosts a details-edit control of type DB in a dialog with OK and Cancel buttons and a status
 * strip, and forwards data, events, icons and title between the form and that control. Callers
 * pass an entity, a data item or a relation through a SetDataSource overload. Each overload goes
 * through SetDataSourceImpl, which hands the data to the control, initializes the control on the
 * first call only, and refreshes the caption and icon. Closing is driven by OnFormClosing: a
 * pending save cancels the close and runs in the background. When the save succeeds, EnableEditing
 * closes the form again. Closing then ends with the chosen entity registered as a find result.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Interfaces;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms;

public class DetailsEditBaseForm<T0, E, F, EF, R, EI, DB> : AdvancedForm, IDataSourceEntity<T0, E, F, EF, R>, IGenericUIComponent, IEventHandlerHelper, IDocumentManager, IDetailsEditBaseForm

  where T0 : EntityCollectionBase<E>, new()
  where E : EntityBase
  where F : FactoryBase<E, T0, EF, R>, new()
  where EF : EntityFieldCollection
  where R : RelationCollection
  where EI : EntityInformation<E>, new()

  where DB : DetailsEditBase<T0, E, F, EF, R, EI>, new()

{
  #region -- Event definitions ------------------------------- 

  /// <summary>
  /// Handlers are attached to and removed from the hosted control's typed event, so the control
  /// raises them; nothing is attached while DetailsEditBase is null.
  /// </summary>
  public event ItemSavingEventHandler<E> ItemSaving
  {
    add
    {
      if (DetailsEditBase is not null)
      {
        ((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).ItemSaving += value;
      }
    }
    remove
    {
      if (DetailsEditBase is not null)
      {
        ((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).ItemSaving -= value;
      }
    }
  }
  /// <summary>
  /// Forwards to the hosted control's typed ItemSaved event in the same way as ItemSaving.
  /// </summary>
  public event ItemSavedEventHandler<E> ItemSaved
  {
    add
    {
      if (DetailsEditBase is not null)
      {
        ((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).ItemSaved += value;
      }
    }
    remove
    {
      if (DetailsEditBase is not null)
      {
        ((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).ItemSaved -= value;
      }
    }
  }

  #endregion -- Event definitions -----------------------------

  #region -- IDetailsEditBaseForm

  /// <summary>
  /// Explicit interface version that subscribes through the non-generic IDetailsEditBase event of
  /// the same control.
  /// </summary>
  event ItemSavingEventHandler IDetailsEditBaseForm.ItemSaving
  {
    add
    {
      if (DetailsEditBase is not null)
      {
        ((IDetailsEditBase)DetailsEditBase).ItemSaving += value;
      }
    }
    remove
    {
      if (DetailsEditBase is not null)
      {
        ((IDetailsEditBase)DetailsEditBase).ItemSaving -= value;
      }
    }
  }

  /// <summary>
  /// Non-generic counterpart of ItemSaved, routed through IDetailsEditBase.
  /// </summary>
  event ItemSavedEventHandler IDetailsEditBaseForm.ItemSaved
  {
    add
    {
      if (DetailsEditBase is not null)
      {
        ((IDetailsEditBase)DetailsEditBase).ItemSaved += value;
      }
    }
    remove
    {
      if (DetailsEditBase is not null)
      {
        ((IDetailsEditBase)DetailsEditBase).ItemSaved -= value;
      }
    }
  }

  #endregion -- IDetailsEditBaseForm


  /// <summary>
  /// The hosted edit control, created once in the constructor; almost every member below casts it
  /// to DetailsEditBase to reach its typed members.
  /// </summary>
  protected DB DetailsEditBase { get; private set; }

  /// <summary>
  /// Builds the layout in code: the control fills the content panel above a bottom-right button
  /// row, and the status strip sits in the bottom tool strip panel.
  /// </summary>
  public DetailsEditBaseForm(GlobalState parentOwner, ExecutionOptions executionOptions)
    : base(parentOwner, executionOptions)
  {
    #region -- Layout ----------------------------------------

    // All positions below are offsets from this size, so the buttons follow whatever size
    // GetDesiredSizeStatic returns.
    var clientSize = GetDesiredSizeStatic(owner, executionOptions);
    var padding = 10;
    var buttonWidth = 100;
    var buttonMargin = 5;

    // Created before the layout block so the event accessors and SetDataSource always find a
    // control.
    DetailsEditBase = new DB();

    toolStripContainer1 = new ToolStripContainer();
    statusStrip1 = new StatusStrip();
    BtnOk = new Button();
    BtnCancel = new Button();

    // A layout failure is reported but not rethrown, so the form can still open with the controls
    // added up to that point.
    try
    {
      toolStripContainer1.BottomToolStripPanel.SuspendLayout();
      toolStripContainer1.ContentPanel.SuspendLayout();
      toolStripContainer1.SuspendLayout();
      this.SuspendLayout();

      this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.statusStrip1);
      this.toolStripContainer1.ContentPanel.Controls.Add(this.BtnOk);
      this.toolStripContainer1.ContentPanel.Controls.Add(this.BtnCancel);
      this.toolStripContainer1.ContentPanel.Controls.Add(this.DetailsEditBase);
      this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(clientSize.Width, clientSize.Height - 22);
      toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
      toolStripContainer1.Size = new System.Drawing.Size(clientSize.Width, clientSize.Height - 100);
      this.toolStripContainer1.TabIndex = 3;

      this.DetailsEditBase.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.DetailsEditBase.Location = new System.Drawing.Point(3, 3);
      // The control gets the content panel's width minus its own horizontal margins, and the
      // panel's height minus one button height and the 10-pixel padding, so the button row stays
      // visible below it.
      this.DetailsEditBase.Size = new System.Drawing.Size(
        this.toolStripContainer1.ContentPanel.Width - this.DetailsEditBase.Margin.Left - this.DetailsEditBase.Margin.Right,
        this.toolStripContainer1.ContentPanel.Height - BtnOk.Height - padding);

      this.DetailsEditBase.TabIndex = 3;
      this.statusStrip1.Dock = System.Windows.Forms.DockStyle.None;
      this.statusStrip1.Size = new System.Drawing.Size(clientSize.Width, 22);
      this.statusStrip1.TabIndex = 0;
      // 
      // BtnOk
      // 
      this.BtnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.BtnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.BtnOk.TabIndex = 5;
      this.BtnOk.Size = new System.Drawing.Size(buttonWidth, 23);
      // Places OK to the left of Cancel. For a 600 by 400 client size, OK starts at x = 600 - 200
      // - 10 - 5 = 385 and ends at 485, and both buttons sit at y = 350.
      this.BtnOk.Location = new System.Drawing.Point(
        clientSize.Width - buttonWidth * 2 - padding - buttonMargin,
        clientSize.Height - 50);
      this.BtnOk.Click += new System.EventHandler(this.Button_Click);

      // 
      // BtnCancel
      // 
      this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.BtnCancel.TabIndex = 4;
      this.BtnCancel.Size = new System.Drawing.Size(buttonWidth, 23);
      // For the same 600-wide example Cancel starts at 600 - 100 - 5 = 495, which leaves a
      // 10-pixel gap after OK.
      this.BtnCancel.Location = new System.Drawing.Point(
        clientSize.Width - buttonWidth - buttonMargin,
        clientSize.Height - 50);
      this.BtnCancel.Click += new System.EventHandler(this.Button_Click);

      // Enter triggers OK and Escape triggers Cancel, so both keys take the same closing path as
      // the buttons.
      this.AcceptButton = this.BtnOk;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.BtnCancel;
      this.ClientSize = clientSize;
      this.Controls.Add(this.toolStripContainer1);
    }
    catch (Exception e)
    {
      ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e, false);
    }
    finally
    {
      // Layout is resumed on the container parts even when building failed; the form itself
      // resumes only after the icon and captions are set.
      toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
      toolStripContainer1.BottomToolStripPanel.PerformLayout();
      toolStripContainer1.ContentPanel.ResumeLayout(false);
      toolStripContainer1.ContentPanel.PerformLayout();
      toolStripContainer1.ResumeLayout(false);
      toolStripContainer1.PerformLayout();
    }

    #endregion -- Layout ----------------------------------------

    // Icon and captions are set in their own try block, so a missing translation or icon does not
    // undo the layout.
    try
    {
      Icon = WindowsUIHelper.GetApplicationVariantIcon(owner, executionOptions);
      this.BtnOk.Text = DataContext.Current.Translations.fenladex_ok_button;
      this.BtnCancel.Text = DataContext.Current.Translations.fenladex_cancel_button;
    }
    catch (Exception e)
    {
      ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e, false, null, false);
    }

    this.ResumeLayout(false);
  }

  /// <summary>
  /// Shared by both buttons; the button's DialogResult decides which branch OnFormClosing takes
  /// when the form closes.
  /// </summary>
  void Button_Click(object sender, System.EventArgs e)
  {
    Close();
  }

  /// <summary>
  /// Re-runs the data source step with no new data, which refreshes the control, caption and icon.
  /// </summary>
  public void SetDataSource()
  {
    SetDataSourceImpl(null, null, null, null);
  }

  /// <summary>
  /// Casts the entity to E, so an entity of another type fails in the cast before reaching
  /// SetDataSourceImpl.
  /// </summary>
  public void SetDataSource(IEntity entity, object dataItem = null)
  {
    SetDataSourceImpl((E)entity, dataItem, null, null);
  }

  public void SetDataSource(E entity, object dataItem = null)
  {
    SetDataSourceImpl(entity, dataItem, null, null);
  }

  /// <summary>
  /// The related item travels in the data-item slot together with the relation.
  /// </summary>
  public void SetDataSourceRelation(IEntity item, EntityRelation relation, object dataItem2 = null)
  {
    SetDataSourceImpl(null, item, relation, dataItem2);
  }

  /// <summary>
  /// Passes a typed entity as the entity only while no DataItem is held; otherwise the entity is
  /// passed as a plain data item.
  /// </summary>
  void IDetailsEditBaseForm.SetDataSource(IEntity entity)
  {
    if (DataItem is null && entity is E typedBase)
    {
      SetDataSourceImpl(typedBase, null, null, null);
    }
    else
    {
      SetDataSourceImpl(null, entity, null, null);
    }
  }

  void IDetailsEditBaseForm.SetDataSource(object entity)
  {
    SetDataSourceImpl(null, entity, null, null);
  }

  /// <summary>
  /// Every SetDataSource path, RefreshContent included, ends here. Data is handed to the control
  /// before the one-time Initialize and Activate, so the control is first activated with data
  /// present. Errors are reported and swallowed.
  /// </summary>
  private void SetDataSourceImpl(E entity, object dataItem, EntityRelation relation, object dataItem2)
  {
    try
    {
      ((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).SetDataSource(entity, dataItem, relation);

      // Guards Initialize and Activate so repeated calls, such as RefreshContent, do not
      // initialize the control twice.
      if (!_intialized)
      {
        ((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).Initialize(this);
        ((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).Activate();

        AutoSize = true;

        _intialized = true;
      }

      // Caption and icon are recomputed on every call because the item, and with it IsNew, may
      // have changed.
      Text = Title;

      // GetFormIcon converts the medium add or edit icon; only when that conversion returns null
      // is the control's small icon converted, under a key built from "small" and FunctionCode.
      if (GetFormIcon(owner, executionOptions) != null)
      {
        Icon = GetFormIcon(owner, executionOptions);
      }
      else
      {
        Icon = WindowsUIHelper.ConvertImageToIcon(owner, executionOptions, ((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).GetIconSmall(owner, executionOptions), StringifyFormat.FormatSafe("details-edit-icon-{0}-{1}", "small", FunctionCode));
      }
    }
    catch (Exception e)
    {
      ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e, false);
    }
  }

  /// <summary>
  /// Gets the details of the currently editing form. Null when not valid.
  /// </summary>
  public E Item
  {
    get
    {
      // After the close path reverts the entity, this returns null, so later readers do not see
      // the reverted object.
      if (_undoingChanges)
      {
        return null;
      }

      return DetailsEditBase?.Item;
    }
  }

  /// <summary>
  /// Non-generic view of Item with the same null rules: null while undoing changes, and null
  /// without a control.
  /// </summary>
  IEntity IDetailsEditBaseForm.Item
  {
    get
    {
      if (_undoingChanges)
      {
        return null;
      }

      if (DetailsEditBase == null)
      {
        return null;
      }

      return ((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).Item;
    }
  }

  /// <summary>
  /// Null-conditional, so it yields null rather than throwing when no control exists.
  /// </summary>
  public F Factory => ((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase)?.Factory;

  IFactory IDetailsEditBaseForm.Factory => ((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase)?.Factory;

  private object _dataItem;

  /// <summary>
  /// Plain storage; the only reader here is the interface SetDataSource, which uses it to choose
  /// the entity or data-item slot.
  /// </summary>
  public object DataItem
  {
    get => _dataItem;
    set => _dataItem = value;
  }

  /// <summary>
  /// Returning false from a ShouldSerialize method keeps the Windows Forms designer from writing
  /// this property into generated code.
  /// </summary>
  public bool ShouldSerializeDataItem() => false;

  public object DataItem2 { get; private set; }

  public bool ShouldSerializeDataItem2() => false;

  /// <summary>
  /// When set, a successful save opens the entity's summary form (see RemoveAndSave).
  /// </summary>
  private bool showDetailsAfterSave = false;

  public bool ShowDetailsAfterSave
  {
    get => showDetailsAfterSave;
    set => showDetailsAfterSave = value;
  }

  public bool ShouldSerializeShowDetailsAfterSave() => false;

  void IEventHandlerHelper.RegisterEventHandler(Action f, Action remove)
  {
    RegisterEventHandler(f, remove);
  }

  /// <summary>
  /// Decides whether to save, ask, or revert, based on DialogResult and the control's ShouldSave. A
  /// save cancels this close and finishes later through EnableEditing.
  /// </summary>
  protected override void OnFormClosing(FormClosingEventArgs e)
  {
    try
    {
      if (DialogResult == DialogResult.OK)
      {
        // True only after a background save succeeded; the second close then skips saving and only
        // runs the post-save step.
        if (_removed)
        {
          RemoveAndSave();
        }
        else if (((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).ShouldSave)
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "User pressed OK. Let's save record.",
            "itgendee041");

          // A save already in progress keeps the form open instead of starting a second one.
          if (_saving)
          {
            e.Cancel = true;
          }
          else
          {
            SaveAndClose(e);
          }
        }
      }
      else
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "User pressed cancel or closed window.",
          "itgendee042");

        // A failure while reading ShouldSave counts as nothing to save, so Cancel or the close box
        // can always close the form.
        bool shouldSave;

        try
        {
          shouldSave = ((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).ShouldSave;
        }
        catch (Exception)
        {
          shouldSave = false;
        }

        // Checked on this path too, because after a save chosen from the question below,
        // EnableEditing closes again while DialogResult is still not OK.
        if (_removed)
        {
          RemoveAndSave();
        }
        else if (shouldSave)
        {
          DraritixTrace.WriteLine(owner, executionOptions, "Ask user whether to save the record before leaving the window.", "itgendee043");

          // Defaults to No, so dismissing the question reverts the entity rather than saving it.
          var answer = GenericUIHelper.AskQuestionYesNo(
            owner,
            executionOptions,
            null,
            DataContext.Current.Translations.fenladex_want_to_save_before_closing,
            defaultDecision: QuestionResult.No,
            messageCode: "itgendee021");

          if (answer == QuestionResult.Yes)
          {
            if (_saving)
            {
              e.Cancel = true;
            }
            else
            {
              SaveAndClose(e);
            }
          }
          else
          {
            // onafhankelijk van de functionaliteit wil ik gewijzigde masterdata ook altijd CLEANUP.
            // UndoChanges doet eigenlijk Cleanup wanneer de entity nog niet in de database was.
            if (Item != null)
            {
              Item.UndoChanges(owner, executionOptions);
            }

            _undoingChanges = true;
          }
        }
        else if (Item != null)
        {
          // With nothing to save, changes are reverted for entities that have a primary key or
          // lack a natural key; an entity with a natural key but no primary key is left as is.
          if (Item.GetPrimaryKeyValueNullable(owner, executionOptions) != null || Item.GetNaturalKeyValue(owner, executionOptions) == null)
          {
            Item.UndoChanges(owner, executionOptions);
          }

          // Set even when no undo ran, so Item returns null from here on.
          _undoingChanges = true;
        }
      }
    }
    catch (Exception ex)
    {
      // Any failure in the decision keeps the form open so no edits are lost silently.
      e.Cancel = true;

      ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false);
    }

    try
    {
      if (!e.Cancel)
      {
        // Reads the control's item directly, because the form's Item property may already return
        // null after an undo.
        var entity = ((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).Item as EntityBase;

        // Only stored entities, those with a primary key, are recorded as a chosen find result,
        // with created and modified times both set to the same UTC instant.
        if (entity is not null && entity.GetPrimaryKeyValueNullable(owner, executionOptions) != null)
        {
          var now = DateTime.UtcNow;

          UtilityBase.Current.RegisterAndSaveFindResultChosen(
            owner,
            executionOptions,
            new FindResult(
              owner,
              executionOptions,
              entity.Factory.EntityFields.ApplicationPrefix,
              entity.Factory.EntityFields.TableShortKey,
              entity.GetPrimaryKeyValue(owner, executionOptions),
              entity.GetNaturalKeyValue(owner, executionOptions),
              entity.Label,
              null,
              null,
              null,
              DetailsEditBase.GetIconMedium(owner, executionOptions),
              null,
              null,
              1, // 1 is chosen, 2 is selected.
              UtilityBase.Current.DataContainerId,
              now,
              now,
              FunctionCode,
              "OLA")
          );
        }
      }

      // Runs only when both blocks above got this far without an exception; it raises FormClosing
      // for subscribers even when the close was cancelled.
      base.OnFormClosing(e);
    }
    catch (Exception ex)
    {
      e.Cancel = true;

      ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false);
    }
  }

  /// <summary>
  /// Cancels the current close, blocks a second save through _saving, shows the wait cursor and
  /// disables both buttons. EnableEditing runs as the save callback and undoes these steps.
  /// </summary>
  private void SaveAndClose(FormClosingEventArgs e)
  {
    e.Cancel = true;

    _saving = true;
    UseWaitCursor = true;

    BtnOk.Enabled = false;
    BtnCancel.Enabled = false;

    ((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).SaveInBackground(EnableEditing);
  }

  /// <summary>
  /// Runs after a successful save. When ShowDetailsAfterSave is on, the entity has a
  /// SummaryFunction and the user holds that privilege, it opens the summary form for the saved
  /// item, non-modally. Errors are reported and swallowed so closing continues.
  /// </summary>
  private void RemoveAndSave()
  {
    try
    {
      if (showDetailsAfterSave && Item != null && DetailsEditBase != null && ((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).EntityInformation != null)
      {
        EntityInformation<E> entityInformation = (EntityInformation<E>)((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).EntityInformation;

        if (!string.IsNullOrEmpty(entityInformation.SummaryFunction))
        {
          if (UtilityBase.Current.IsUserPrivileged(owner, executionOptions, entityInformation.SummaryFunction))
          {
            var form = entityInformation.CreateSummaryForm(owner, executionOptions);

            if (form is not null)
            {
              form.SetDataSource((IEntity)Item);
              form.Show();
            }
          }
        }
      }
    }
    catch (Exception e)
    {
      ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e, false);
    }
  }

  /// <summary>
  /// Focuses the control's first focusable field once the form is visible, and traces when there is
  /// none.
  /// </summary>
  protected override void OnShown(System.EventArgs e)
  {
    base.OnShown(e);

    if (((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).FirstFocusableControl is not null)
    {
      // A TextWithButton is not focused itself; focus goes to the nested control at
      // Controls[0].Controls[1].
      if (((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).FirstFocusableControl is TextWithButton)
      {
        ((TextWithButton)((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).FirstFocusableControl).Controls[0].Controls[1].Focus();
      }
      else
      {
        ((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).FirstFocusableControl.Focus();
      }
    }
    else
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        StringifyFormat.FormatSafe("No focusable control found in {0}", DetailsEditBase),
        "itgendee044");
    }
  }

  #region - ICommandBarParent

  public System.Windows.Forms.StatusStrip StatusStrip => statusStrip1;

  /// <summary>
  /// The bottom panel doubles as the default panel, the same panel that holds the status strip.
  /// </summary>
  public ToolStripPanel DefaultToolStripPanel => toolStripContainer1.BottomToolStripPanel;

  public System.Windows.Forms.ToolStripPanel BottomToolStripPanel => toolStripContainer1.BottomToolStripPanel;

  public System.Windows.Forms.ToolStripPanel LeftToolStripPanel => toolStripContainer1.LeftToolStripPanel;

  public System.Windows.Forms.ToolStripPanel RightToolStripPanel => toolStripContainer1.RightToolStripPanel;

  public System.Windows.Forms.ToolStripPanel TopToolStripPanel => toolStripContainer1.TopToolStripPanel;

  /// <summary>
  /// No content panel is exposed, so callers get null here.
  /// </summary>
  public System.Windows.Forms.ToolStripContentPanel ToolStripContentPanel => null;

  #endregion - ICommandBarParent

  #region - IGenericUIComponent

  /// <summary>
  /// Same as SetDataSource(): reruns the data step with empty arguments, so the control's current
  /// data, caption and icon are refreshed.
  /// </summary>
  public void RefreshContent(GlobalState owner, ExecutionOptions executionOptions)
  {
    try
    {
      SetDataSourceImpl(null, null, null, null);
    }
    catch (Exception e)
    {
      ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e, false);
    }
  }

  /// <summary>
  /// A new item gets the add icon; an existing item, or no item at all, gets the edit icon. The
  /// medium and large getters use the same rule.
  /// </summary>
  public Image GetIconSmall(GlobalState owner, ExecutionOptions executionOptions)
  {
    return DetailsEditBase?.Item?.IsNew == true
      ? GetAddIconSmall(owner, executionOptions)
      : GetEditIconSmall(owner, executionOptions);
  }

  public Image GetEditIconSmall(GlobalState owner, ExecutionOptions executionOptions)
  {
    var icon = ((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase)?.GetIconSmall(owner, executionOptions);

    // The small variants fall back to a stock resource when the control returns no icon. The
    // medium and large variants fall back only when there is no control.
    if (icon is not null)
    {
      return WindowsUIHelper.CreateEditIconSmall(owner, executionOptions, icon, StringifyFormat.FormatSafe("details-edit-image-{0}-{1}", "small", FunctionCode));
    }

    return Resources.edit_16;
  }

  public Image GetAddIconSmall(GlobalState owner, ExecutionOptions executionOptions)
  {
    var icon = ((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase)?.GetIconSmall(owner, executionOptions);

    if (icon is not null)
    {
      return WindowsUIHelper.CreateAddIconSmall(owner, executionOptions, icon, StringifyFormat.FormatSafe("details-add-image-{0}-{1}", "small", FunctionCode));
    }

    return Resources.add_16;
  }

  public Image GetIconMedium(GlobalState owner, ExecutionOptions executionOptions)
  {
    return DetailsEditBase?.Item?.IsNew == true
      ? GetAddIconMedium(owner, executionOptions)
      : GetEditIconMedium(owner, executionOptions);
  }

  public Image GetEditIconMedium(GlobalState owner, ExecutionOptions executionOptions)
  {
    if (DetailsEditBase is not null)
    {
      return WindowsUIHelper.CreateEditIconMedium(owner, executionOptions, ((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).GetIconMedium(owner, executionOptions), StringifyFormat.FormatSafe("details-edit-image-{0}-{1}", "medium", FunctionCode));
    }

    return Resources.edit_32;
  }

  public Image GetAddIconMedium(GlobalState owner, ExecutionOptions executionOptions)
  {
    if (DetailsEditBase is not null)
    {
      return WindowsUIHelper.CreateAddIconMedium(owner, executionOptions, ((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).GetIconMedium(owner, executionOptions), StringifyFormat.FormatSafe("details-add-image-{0}-{1}", "medium", FunctionCode));
    }

    return Resources.add_32;
  }

  public Image GetIconLarge(GlobalState owner, ExecutionOptions executionOptions)
  {
    return DetailsEditBase?.Item?.IsNew == true
      ? GetAddIconLarge(owner, executionOptions)
      : GetEditIconLarge(owner, executionOptions);
  }

  public Image GetEditIconLarge(GlobalState owner, ExecutionOptions executionOptions)
  {
    if (DetailsEditBase is not null)
    {
      return WindowsUIHelper.CreateEditIconLarge(owner, executionOptions, ((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).GetIconLarge(owner, executionOptions), StringifyFormat.FormatSafe("details-edit-image-{0}-{1}", "large", FunctionCode));
    }

    return Resources.edit_64;
  }

  public Image GetAddIconLarge(GlobalState owner, ExecutionOptions executionOptions)
  {
    if (DetailsEditBase is not null)
    {
      return WindowsUIHelper.CreateAddIconLarge(owner, executionOptions, ((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).GetIconLarge(owner, executionOptions), StringifyFormat.FormatSafe("details-add-image-{0}-{1}", "medium", FunctionCode));
    }

    return Resources.add_64;
  }

  /// <summary>
  /// Builds the caption from the control's title and the current Item, which is null while undoing
  /// changes.
  /// </summary>
  public string Title
  {
    get
    {
      try
      {
        return GenericUIHelper.GetDefaultGenericTitle(owner, executionOptions, ((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).Title, Item);
      }
      catch (Exception e)
      {
        // Tags the exception with this form's type name before rethrowing, so the report shows
        // which details form failed.
        e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-detailseditbaseform-type", GetType().Name, false);
        throw;
      }
    }
  }

  public string FunctionCode => ((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).FunctionCode;

  public bool IsEditControl => ((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).IsEditControl;

  private TitleChangedEventHandler _titleChangedEventHandler;

  /// <summary>
  /// Indicates that the title of the component has changed.
  /// </summary>
  public event TitleChangedEventHandler TitleChanged
  {
    // Lock-free subscribe: the delegate is combined and swapped in with CompareExchange, and the
    // loop retries if another thread changed the field between the read and the swap.
    add
    {
      TitleChangedEventHandler current = _titleChangedEventHandler;
      TitleChangedEventHandler combined;
      do
      {
        combined = current;
        var next = (TitleChangedEventHandler)System.Delegate.Combine(combined, value);
        current = System.Threading.Interlocked.CompareExchange(ref _titleChangedEventHandler, next, combined);
      }
      while (!System.Object.ReferenceEquals(current, combined));
    }
    remove
    {
      TitleChangedEventHandler current = _titleChangedEventHandler;
      TitleChangedEventHandler combined;
      do
      {
        combined = current;
        // Same retry loop for removal; removing a handler that is not subscribed leaves the list
        // unchanged.
        var next = (TitleChangedEventHandler)System.Delegate.Remove(combined, value);
        current = System.Threading.Interlocked.CompareExchange(ref _titleChangedEventHandler, next, combined);
      }
      while (!System.Object.ReferenceEquals(current, combined));
    }
  }

  public List<string> GetKeywords(ExecutionOptions executionOptions) => ((DetailsEditBase<T0, E, F, EF, R, EI>)DetailsEditBase).GetKeywords(executionOptions);

  /// <summary>
  /// Converts the medium add or edit icon under a key built from "medium" and FunctionCode.
  /// </summary>
  public System.Drawing.Icon GetFormIcon(GlobalState owner, ExecutionOptions executionOptions)
  {
    return WindowsUIHelper.ConvertImageToIcon(owner, executionOptions, GetIconMedium(owner, executionOptions), StringifyFormat.FormatSafe("details-edit-form-icon-{0}-{1}", "medium", FunctionCode));
  }

  #endregion - IGenericUIComponent

  /// <summary>
  /// Callback from SaveInBackground: it clears the saving state and re-enables the buttons in every
  /// case.
  /// </summary>
  private void EnableEditing(bool success)
  {
    _saving = false;
    UseWaitCursor = false;

    BtnOk.Enabled = true;
    BtnCancel.Enabled = true;

    // On success it marks the save done and closes again, so OnFormClosing takes the _removed
    // branch instead of saving a second time; on failure the form stays open for another try.
    if (success)
    {
      _removed = true;
      Close();
    }
  }

  private ToolStripContainer toolStripContainer1;

  private StatusStrip statusStrip1;
  private Button BtnOk;
  private Button BtnCancel;

  /// <summary>
  /// _saving blocks overlapping saves, _intialized makes control setup one-time, _undoingChanges
  /// hides Item after a revert, and _removed marks a completed save for the next close.
  /// </summary>
  private bool _saving, _intialized, _undoingChanges, _removed;

  /// <summary>Runs the add action now, and the remove action when the form is disposed.</summary>
  private void RegisterEventHandler(Action add, Action remove)
  {
    add?.Invoke();
    if (remove != null)
    {
      // The remove action runs once, when the form raises Disposed; a null remove registers
      // nothing.
      Disposed += (sender, e) => remove();
    }
  }
}
