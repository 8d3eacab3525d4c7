/*
 * Shows one pending change read-only: its own properties through a binding source, plus its
 * changed fields, its block code and its action as a translated word. Callers pass the settings
 * and the change to the public SetDataSource, which stores both and then refreshes every display.
 * Initialize and Activate run the base step first and then pass the call on to the embedded
 * changed-field list. Each entry point hands exceptions to the shared handler, which decides
 * whether to rethrow.
 */
#region




using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Draritix.Data;
using Draritix.Data.Customization;
using Draritix.Producer.Control.Integration;
using Draritix.Producer.Control.Resources;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Data;
using Draritix.Producer;
using Draritix.Windows.Forms;

using Draritix.Data.Querying;
using Draritix.Data.Querying.QueryProcessors;
using Draritix.Data.Serialization;



#endregion

namespace Draritix.Producer.Control.Editors
{
  /// <summary>
  /// Editor for a pending change.
  /// </summary>
  public class PendingChangeEdit : EditorBase
  {
    #region Private fields

    /// <summary>
    /// Lookup context for changed fields and blocks; the refresh passes it on even when no change
    /// is shown.
    /// </summary>
    private iea_database_v settings;
    /// <summary>
    /// Change being shown; null means the editor shows blank values.
    /// </summary>
    private iea_pending_changes_v pendingChange = null;

    #endregion

    #region Public Constructor, Finalizer

    /// <summary>
    /// Instantiate the pending change editor.
    /// </summary>
    public PendingChangeEdit()
    {
      try
      {
        InitializeComponent();
      }
      catch (Exception exception)
      {
        bool rethrow = Utility.Current.HandleUnexpectedException(exception);

        if (rethrow)
        {
          throw;
        }
      }
    }

    #endregion

    #region Public methods

    public void SetDataSource(iea_database_v settings, iea_pending_changes_v pendingChange)
    {
      try
      {
        // Both fields are set before the refresh, because the refresh reads both of them.
        this.settings = settings;
        this.pendingChange = pendingChange;

        SetDataSource();
      }
      catch (Exception exception)
      {
        // The handler decides whether to rethrow; a bare throw keeps the original stack trace.
        bool rethrow = Utility.Current.HandleUnexpectedException(exception);

        if (rethrow)
        {
          throw;
        }
      }
    }

    #endregion

    #region Private methods

    private void SetDataSource()
    {
      try
      {
        if (pendingChange != null)
        {
          bindingSourcePending.DataSource = pendingChange;
          
          // Keeps only the changed fields whose pce_id matches this change; the child receives
          // them as a list.
          var changedFields = Utility.Current.GetChangedFields(settings).Where(a => a.pce_id == pendingChange.pce_id).ToList();

          editChangedFields.SetDataSource(settings, changedFields);

          var blocks = Utility.Current.GetBlocks(settings)
            .Where(a => a.blk_id == pendingChange.blk_id);
          
          // When no block matches blk_id, the location label is left empty rather than failing.
          var block = blocks.FirstOrDefault();

          labelDataLocationData.Text = block != null ? block.blk_code : String.Empty;

          // Maps each of the three known actions to its translated word for insert, update or
          // delete.
          switch (pendingChange.pce_action)
          {
            case iea_pending_changes_vPce_action.Add:
              labelActionData.Text = DataContext.Current.Translations.fenladex_insert;
              break;
            case iea_pending_changes_vPce_action.Modify:
              labelActionData.Text = DataContext.Current.Translations.fenladex_update;
              break;
            case iea_pending_changes_vPce_action.Delete:
              labelActionData.Text = DataContext.Current.Translations.fenladex_delete;
              break;
          }
        }
        else
        {
          // Binding to the type instead of a record clears the bound value labels while keeping
          // their bindings valid.
          bindingSourcePending.DataSource = typeof(iea_pending_changes_v);

          // Gives the child an empty list, not null, so it clears its rows as well.
          editChangedFields.SetDataSource(settings, new List<iea_changed_fields_v>());

          labelDataLocationData.Text = String.Empty;

          labelActionData.Text = String.Empty;
        }

      }
      catch (Exception exception)
      {
        bool rethrow = Utility.Current.HandleUnexpectedException(exception);

        if (rethrow)
        {
          throw;
        }
      }
    }

    #endregion

    public override void Initialize(IDocumentManager documentManager)
    {
      try
      {
        base.Initialize(documentManager);

        // hand over to our child.
        //
        editChangedFields.Initialize(this.documentManager);
      }
      catch (Exception exception)
      {
        bool rethrow = Utility.Current.HandleUnexpectedException(exception);

        if (rethrow)
        {
          throw;
        }
      }
    }

    public override void Activate()
    {
      try
      {
        base.Activate();

        // Hand over to our child.
        //
        editChangedFields.Activate();
      }
      catch (Exception exception)
      {
        bool rethrow = Utility.Current.HandleUnexpectedException(exception);

        if (rethrow)
        {
          throw;
        }
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The binding source was created inside this container, so disposing the container
        // disposes it too.
        if (components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    #region Designer

    private IContainer components;
    private BindingSource bindingSourcePending;
    private AdvancedLabel labelValue1;
    private AdvancedLabel labelDataLocationData;
    private AdvancedLabel labelValue2;
    private AdvancedLabel labelActionData;
    private AdvancedLabel labelValue3;
    private AdvancedLabel labelValue4;
    private AdvancedLabel labelValue5;
    private ChangedFieldListEdit editChangedFields;
    private AdvancedLabel labelCaption1;
    private AdvancedLabel labelCaption2;
    private AdvancedLabel labelCaption3;
    private AdvancedLabel labelCaption4;
    private AdvancedLabel labelCaption5;
    private AdvancedLabel labelValue6;
    private AdvancedLabel labelCaption6;
    private AdvancedLabel labelValue7;
    private AdvancedLabel labelCaption7;
    private AdvancedLabel labelValue8;

    /// <summary>
    /// The bound labels show properties of bindingSourcePending. labelCaption8 to labelCaption10
    /// are locals reachable only through Controls. BeginInit/EndInit and Suspend/ResumeLayout wrap
    /// the setup so that binding and layout are applied once, at the end.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      this.labelCaption1 = new AdvancedLabel();
      this.labelCaption2 = new AdvancedLabel();
      this.labelCaption3 = new AdvancedLabel();
      this.labelCaption4 = new AdvancedLabel();
      this.bindingSourcePending = new BindingSource(this.components);
      this.labelValue1 = new AdvancedLabel();
      this.labelDataLocationData = new AdvancedLabel();
      this.labelValue2 = new AdvancedLabel();
      this.labelActionData = new AdvancedLabel();
      this.labelValue3 = new AdvancedLabel();
      this.labelValue4 = new AdvancedLabel();
      this.labelValue5 = new AdvancedLabel();
      this.editChangedFields = new ChangedFieldListEdit();
      this.labelCaption5 = new AdvancedLabel();
      this.labelValue6 = new AdvancedLabel();
      this.labelCaption6 = new AdvancedLabel();
      this.labelValue7 = new AdvancedLabel();
      this.labelCaption7 = new AdvancedLabel();
      this.labelValue8 = new AdvancedLabel();
      AdvancedLabel labelCaption8 = new AdvancedLabel();
      AdvancedLabel labelCaption9 = new AdvancedLabel();
      AdvancedLabel labelCaption10 = new AdvancedLabel();
      ((ISupportInitialize)(this.bindingSourcePending)).BeginInit();
      this.SuspendLayout();
      //
      // labelCaption8
      //
      labelCaption8.AutoSize = Lookups.ResourceBlob.ReadInt32(24444) != 0;
      labelCaption8.Location = new Point(Lookups.ResourceBlob.ReadInt32(24448), Lookups.ResourceBlob.ReadInt32(24452));
      labelCaption8.Name = Lookups.ResourceStrings.ReadInternedString(22340);
      labelCaption8.Size = new Size(Lookups.ResourceBlob.ReadInt32(24456), Lookups.ResourceBlob.ReadInt32(24460));
      labelCaption8.TabIndex = Lookups.ResourceBlob.ReadInt32(24464);
      labelCaption8.Text = Lookups.ResourceStrings.ReadInternedString(24054);
      //
      // labelCaption9
      //
      labelCaption9.AutoSize = Lookups.ResourceBlob.ReadInt32(24468) != 0;
      labelCaption9.Location = new Point(Lookups.ResourceBlob.ReadInt32(24472), Lookups.ResourceBlob.ReadInt32(24476));
      labelCaption9.Name = Lookups.ResourceStrings.ReadInternedString(39810);
      labelCaption9.Size = new Size(Lookups.ResourceBlob.ReadInt32(24480), Lookups.ResourceBlob.ReadInt32(24484));
      labelCaption9.TabIndex = Lookups.ResourceBlob.ReadInt32(24488);
      labelCaption9.Text = Lookups.ResourceStrings.ReadInternedString(24616);
      //
      // labelCaption10
      //
      labelCaption10.AutoSize = Lookups.ResourceBlob.ReadInt32(24492) != 0;
      labelCaption10.Location = new Point(Lookups.ResourceBlob.ReadInt32(24496), Lookups.ResourceBlob.ReadInt32(24500));
      labelCaption10.Name = Lookups.ResourceStrings.ReadInternedString(39847);
      labelCaption10.Size = new Size(Lookups.ResourceBlob.ReadInt32(24504), Lookups.ResourceBlob.ReadInt32(24508));
      labelCaption10.TabIndex = Lookups.ResourceBlob.ReadInt32(24512);
      labelCaption10.Text = Lookups.ResourceStrings.ReadInternedString(39341);
      //
      // labelCaption1
      //
      this.labelCaption1.AutoSize = Lookups.ResourceBlob.ReadInt32(24516) != 0;
      this.labelCaption1.Location = new Point(Lookups.ResourceBlob.ReadInt32(24520), Lookups.ResourceBlob.ReadInt32(24524));
      this.labelCaption1.Name = Lookups.ResourceStrings.ReadInternedString(39878);
      this.labelCaption1.Size = new Size(Lookups.ResourceBlob.ReadInt32(24528), Lookups.ResourceBlob.ReadInt32(24532));
      this.labelCaption1.TabIndex = Lookups.ResourceBlob.ReadInt32(24536);
      this.labelCaption1.Text = Lookups.ResourceStrings.ReadInternedString(39304);
      //
      // labelCaption2
      //
      this.labelCaption2.AutoSize = Lookups.ResourceBlob.ReadInt32(24540) != 0;
      this.labelCaption2.Location = new Point(Lookups.ResourceBlob.ReadInt32(24544), Lookups.ResourceBlob.ReadInt32(24548));
      this.labelCaption2.Name = Lookups.ResourceStrings.ReadInternedString(39903);
      this.labelCaption2.Size = new Size(Lookups.ResourceBlob.ReadInt32(24552), Lookups.ResourceBlob.ReadInt32(24556));
      this.labelCaption2.TabIndex = Lookups.ResourceBlob.ReadInt32(24560);
      this.labelCaption2.Text = Lookups.ResourceStrings.ReadInternedString(39378);
      //
      // labelCaption3
      //
      this.labelCaption3.AutoSize = Lookups.ResourceBlob.ReadInt32(24564) != 0;
      this.labelCaption3.Location = new Point(Lookups.ResourceBlob.ReadInt32(24568), Lookups.ResourceBlob.ReadInt32(24572));
      this.labelCaption3.Name = Lookups.ResourceStrings.ReadInternedString(39962);
      this.labelCaption3.Size = new Size(Lookups.ResourceBlob.ReadInt32(24576), Lookups.ResourceBlob.ReadInt32(24580));
      this.labelCaption3.TabIndex = Lookups.ResourceBlob.ReadInt32(24584);
      this.labelCaption3.Text = Lookups.ResourceStrings.ReadInternedString(39443);
      //
      // labelCaption4
      //
      this.labelCaption4.AutoSize = Lookups.ResourceBlob.ReadInt32(24588) != 0;
      this.labelCaption4.Location = new Point(Lookups.ResourceBlob.ReadInt32(24592), Lookups.ResourceBlob.ReadInt32(24596));
      this.labelCaption4.Name = Lookups.ResourceStrings.ReadInternedString(40013);
      this.labelCaption4.Size = new Size(Lookups.ResourceBlob.ReadInt32(24600), Lookups.ResourceBlob.ReadInt32(24604));
      this.labelCaption4.TabIndex = Lookups.ResourceBlob.ReadInt32(24608);
      this.labelCaption4.Text = Lookups.ResourceStrings.ReadInternedString(39500);
      //
      // bindingSourcePending
      //
      this.bindingSourcePending.DataSource = typeof(iea_pending_changes_v);
      //
      // labelValue1
      //
      this.labelValue1.AutoSize = Lookups.ResourceBlob.ReadInt32(24612) != 0;
      this.labelValue1.DataBindings.Add(new Binding(Lookups.ResourceStrings.ReadInternedString(11594), this.bindingSourcePending, Lookups.ResourceStrings.ReadInternedString(38817), Lookups.ResourceBlob.ReadInt32(24616) != 0));
      this.labelValue1.Location = new Point(Lookups.ResourceBlob.ReadInt32(24620), Lookups.ResourceBlob.ReadInt32(24624));
      this.labelValue1.Name = Lookups.ResourceStrings.ReadInternedString(40064);
      this.labelValue1.Size = new Size(Lookups.ResourceBlob.ReadInt32(24628), Lookups.ResourceBlob.ReadInt32(24632));
      this.labelValue1.TabIndex = Lookups.ResourceBlob.ReadInt32(24636);
      //
      // labelDataLocationData
      //
      this.labelDataLocationData.AutoSize = Lookups.ResourceBlob.ReadInt32(24640) != 0;
      this.labelDataLocationData.Location = new Point(Lookups.ResourceBlob.ReadInt32(24644), Lookups.ResourceBlob.ReadInt32(24648));
      this.labelDataLocationData.Name = Lookups.ResourceStrings.ReadInternedString(40091);
      this.labelDataLocationData.Size = new Size(Lookups.ResourceBlob.ReadInt32(24652), Lookups.ResourceBlob.ReadInt32(24656));
      this.labelDataLocationData.TabIndex = Lookups.ResourceBlob.ReadInt32(24660);
      //
      // labelValue2
      //
      this.labelValue2.AutoSize = Lookups.ResourceBlob.ReadInt32(24664) != 0;
      this.labelValue2.DataBindings.Add(new Binding(Lookups.ResourceStrings.ReadInternedString(11594), this.bindingSourcePending, Lookups.ResourceStrings.ReadInternedString(38832), Lookups.ResourceBlob.ReadInt32(24668) != 0));
      this.labelValue2.Location = new Point(Lookups.ResourceBlob.ReadInt32(24672), Lookups.ResourceBlob.ReadInt32(24676));
      this.labelValue2.Name = Lookups.ResourceStrings.ReadInternedString(40120);
      this.labelValue2.Size = new Size(Lookups.ResourceBlob.ReadInt32(24680), Lookups.ResourceBlob.ReadInt32(24684));
      this.labelValue2.TabIndex = Lookups.ResourceBlob.ReadInt32(24688);
      //
      // labelActionData
      //
      this.labelActionData.AutoSize = Lookups.ResourceBlob.ReadInt32(24692) != 0;
      this.labelActionData.Location = new Point(Lookups.ResourceBlob.ReadInt32(24696), Lookups.ResourceBlob.ReadInt32(24700));
      this.labelActionData.Name = Lookups.ResourceStrings.ReadInternedString(40155);
      this.labelActionData.Size = new Size(Lookups.ResourceBlob.ReadInt32(24704), Lookups.ResourceBlob.ReadInt32(24708));
      this.labelActionData.TabIndex = Lookups.ResourceBlob.ReadInt32(24712);
      //
      // labelValue3
      //
      this.labelValue3.AutoSize = Lookups.ResourceBlob.ReadInt32(24716) != 0;
      this.labelValue3.DataBindings.Add(new Binding(Lookups.ResourceStrings.ReadInternedString(11594), this.bindingSourcePending, Lookups.ResourceStrings.ReadInternedString(39010), Lookups.ResourceBlob.ReadInt32(24720) != 0, (DataSourceUpdateMode)Lookups.ResourceBlob.ReadInt32(24724), null, Lookups.ResourceStrings.ReadInternedString(39266)));
      this.labelValue3.Location = new Point(Lookups.ResourceBlob.ReadInt32(24728), Lookups.ResourceBlob.ReadInt32(24732));
      this.labelValue3.Name = Lookups.ResourceStrings.ReadInternedString(40188);
      this.labelValue3.Size = new Size(Lookups.ResourceBlob.ReadInt32(24736), Lookups.ResourceBlob.ReadInt32(24740));
      this.labelValue3.TabIndex = Lookups.ResourceBlob.ReadInt32(24744);
      //
      // labelValue4
      //
      this.labelValue4.AutoSize = Lookups.ResourceBlob.ReadInt32(24748) != 0;
      this.labelValue4.DataBindings.Add(new Binding(Lookups.ResourceStrings.ReadInternedString(11594), this.bindingSourcePending, Lookups.ResourceStrings.ReadInternedString(39059), Lookups.ResourceBlob.ReadInt32(24752) != 0));
      this.labelValue4.Location = new Point(Lookups.ResourceBlob.ReadInt32(24756), Lookups.ResourceBlob.ReadInt32(24760));
      this.labelValue4.Name = Lookups.ResourceStrings.ReadInternedString(40249);
      this.labelValue4.Size = new Size(Lookups.ResourceBlob.ReadInt32(24764), Lookups.ResourceBlob.ReadInt32(24768));
      this.labelValue4.TabIndex = Lookups.ResourceBlob.ReadInt32(24772);
      //
      // labelValue5
      //
      this.labelValue5.AutoSize = Lookups.ResourceBlob.ReadInt32(24776) != 0;
      this.labelValue5.DataBindings.Add(new Binding(Lookups.ResourceStrings.ReadInternedString(11594), this.bindingSourcePending, Lookups.ResourceStrings.ReadInternedString(39100), Lookups.ResourceBlob.ReadInt32(24780) != 0));
      this.labelValue5.Location = new Point(Lookups.ResourceBlob.ReadInt32(24784), Lookups.ResourceBlob.ReadInt32(24788));
      this.labelValue5.Name = Lookups.ResourceStrings.ReadInternedString(40302);
      this.labelValue5.Size = new Size(Lookups.ResourceBlob.ReadInt32(24792), Lookups.ResourceBlob.ReadInt32(24796));
      this.labelValue5.TabIndex = Lookups.ResourceBlob.ReadInt32(24800);
      //
      // editChangedFields
      //
      this.editChangedFields.Anchor = (AnchorStyles)Lookups.ResourceBlob.ReadInt32(24804);
      this.editChangedFields.Location = new Point(Lookups.ResourceBlob.ReadInt32(24808), Lookups.ResourceBlob.ReadInt32(24812));
      this.editChangedFields.Name = Lookups.ResourceStrings.ReadInternedString(40355);
      this.editChangedFields.Size = new Size(Lookups.ResourceBlob.ReadInt32(24816), Lookups.ResourceBlob.ReadInt32(24820));
      this.editChangedFields.TabIndex = Lookups.ResourceBlob.ReadInt32(24824);
      //
      // labelCaption5
      //
      this.labelCaption5.AutoSize = Lookups.ResourceBlob.ReadInt32(24828) != 0;
      this.labelCaption5.Location = new Point(Lookups.ResourceBlob.ReadInt32(24832), Lookups.ResourceBlob.ReadInt32(24836));
      this.labelCaption5.Name = Lookups.ResourceStrings.ReadInternedString(40398);
      this.labelCaption5.Size = new Size(Lookups.ResourceBlob.ReadInt32(24840), Lookups.ResourceBlob.ReadInt32(24844));
      this.labelCaption5.TabIndex = Lookups.ResourceBlob.ReadInt32(24848);
      this.labelCaption5.Text = Lookups.ResourceStrings.ReadInternedString(39675);
      //
      // labelValue6
      //
      this.labelValue6.AutoSize = Lookups.ResourceBlob.ReadInt32(24852) != 0;
      this.labelValue6.DataBindings.Add(new Binding(Lookups.ResourceStrings.ReadInternedString(11594), this.bindingSourcePending, Lookups.ResourceStrings.ReadInternedString(39227), Lookups.ResourceBlob.ReadInt32(24856) != 0));
      this.labelValue6.Location = new Point(Lookups.ResourceBlob.ReadInt32(24860), Lookups.ResourceBlob.ReadInt32(24864));
      this.labelValue6.Name = Lookups.ResourceStrings.ReadInternedString(40447);
      this.labelValue6.Size = new Size(Lookups.ResourceBlob.ReadInt32(24868), Lookups.ResourceBlob.ReadInt32(24872));
      this.labelValue6.TabIndex = Lookups.ResourceBlob.ReadInt32(24876);
      //
      // labelCaption6
      //
      this.labelCaption6.AutoSize = Lookups.ResourceBlob.ReadInt32(24880) != 0;
      this.labelCaption6.Location = new Point(Lookups.ResourceBlob.ReadInt32(24884), Lookups.ResourceBlob.ReadInt32(24888));
      this.labelCaption6.Name = Lookups.ResourceStrings.ReadInternedString(40498);
      this.labelCaption6.Size = new Size(Lookups.ResourceBlob.ReadInt32(24892), Lookups.ResourceBlob.ReadInt32(24896));
      this.labelCaption6.TabIndex = Lookups.ResourceBlob.ReadInt32(24900);
      this.labelCaption6.Text = Lookups.ResourceStrings.ReadInternedString(39620);
      //
      // labelValue7
      //
      this.labelValue7.AutoSize = Lookups.ResourceBlob.ReadInt32(24904) != 0;
      this.labelValue7.DataBindings.Add(new Binding(Lookups.ResourceStrings.ReadInternedString(11594), this.bindingSourcePending, Lookups.ResourceStrings.ReadInternedString(39188), Lookups.ResourceBlob.ReadInt32(24908) != 0));
      this.labelValue7.Location = new Point(Lookups.ResourceBlob.ReadInt32(24912), Lookups.ResourceBlob.ReadInt32(24916));
      this.labelValue7.Name = Lookups.ResourceStrings.ReadInternedString(40547);
      this.labelValue7.Size = new Size(Lookups.ResourceBlob.ReadInt32(24920), Lookups.ResourceBlob.ReadInt32(24924));
      this.labelValue7.TabIndex = Lookups.ResourceBlob.ReadInt32(24928);
      //
      // labelCaption7
      //
      this.labelCaption7.AutoSize = Lookups.ResourceBlob.ReadInt32(24932) != 0;
      this.labelCaption7.Location = new Point(Lookups.ResourceBlob.ReadInt32(24936), Lookups.ResourceBlob.ReadInt32(24940));
      this.labelCaption7.Name = Lookups.ResourceStrings.ReadInternedString(40598);
      this.labelCaption7.Size = new Size(Lookups.ResourceBlob.ReadInt32(24944), Lookups.ResourceBlob.ReadInt32(24948));
      this.labelCaption7.TabIndex = Lookups.ResourceBlob.ReadInt32(24952);
      this.labelCaption7.Text = Lookups.ResourceStrings.ReadInternedString(39557);
      //
      // labelValue8
      //
      this.labelValue8.AutoSize = Lookups.ResourceBlob.ReadInt32(24956) != 0;
      this.labelValue8.DataBindings.Add(new Binding(Lookups.ResourceStrings.ReadInternedString(11594), this.bindingSourcePending, Lookups.ResourceStrings.ReadInternedString(39141), Lookups.ResourceBlob.ReadInt32(24960) != 0, (DataSourceUpdateMode)Lookups.ResourceBlob.ReadInt32(24964), null, Lookups.ResourceStrings.ReadInternedString(39266)));
      this.labelValue8.Location = new Point(Lookups.ResourceBlob.ReadInt32(24968), Lookups.ResourceBlob.ReadInt32(24972));
      this.labelValue8.Name = Lookups.ResourceStrings.ReadInternedString(40655);
      this.labelValue8.Size = new Size(Lookups.ResourceBlob.ReadInt32(24976), Lookups.ResourceBlob.ReadInt32(24980));
      this.labelValue8.TabIndex = Lookups.ResourceBlob.ReadInt32(24984);
      //
      // PendingChangeEdit
      //
      this.AutoScaleDimensions = new SizeF(Lookups.ResourceBlob.ReadSingle(24988), Lookups.ResourceBlob.ReadSingle(24992));
      this.AutoScaleMode = (AutoScaleMode)Lookups.ResourceBlob.ReadInt32(24996);
      this.AutoScroll = Lookups.ResourceBlob.ReadInt32(25000) != 0;
      this.AutoScrollMinSize = new Size(Lookups.ResourceBlob.ReadInt32(25004), Lookups.ResourceBlob.ReadInt32(25008));
      this.Controls.Add(this.labelCaption5);
      this.Controls.Add(this.labelValue6);
      this.Controls.Add(this.labelCaption6);
      this.Controls.Add(this.labelValue7);
      this.Controls.Add(this.labelCaption7);
      this.Controls.Add(this.labelValue8);
      this.Controls.Add(this.editChangedFields);
      this.Controls.Add(this.labelCaption4);
      this.Controls.Add(this.labelValue5);
      this.Controls.Add(this.labelCaption3);
      this.Controls.Add(this.labelValue4);
      this.Controls.Add(this.labelCaption2);
      this.Controls.Add(this.labelValue3);
      this.Controls.Add(labelCaption10);
      this.Controls.Add(this.labelActionData);
      this.Controls.Add(this.labelValue2);
      this.Controls.Add(labelCaption9);
      this.Controls.Add(this.labelDataLocationData);
      this.Controls.Add(labelCaption8);
      this.Controls.Add(this.labelValue1);
      this.Controls.Add(this.labelCaption1);
      this.MinimumSize = new Size(Lookups.ResourceBlob.ReadInt32(25012), Lookups.ResourceBlob.ReadInt32(25016));
      this.Name = Lookups.ResourceStrings.ReadInternedString(40714);
      this.Size = new Size(Lookups.ResourceBlob.ReadInt32(25020), Lookups.ResourceBlob.ReadInt32(25024));
      ((ISupportInitialize)(this.bindingSourcePending)).EndInit();
      this.ResumeLayout(Lookups.ResourceBlob.ReadInt32(25028) != 0);
      this.PerformLayout();
    }

    #endregion
  }
}
