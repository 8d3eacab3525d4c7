/*
 * Hosts an SB summary control that fills the content panel of a tool strip container, with a
 * status strip in the container's bottom panel. It forwards icons, keywords, title, function code
 * and refresh to the summary, and exposes the container's panels. Call SetDataSource to show an
 * entity: every call binds the summary, but only the first one initializes and activates it,
 * tracked by isBound. After each binding the form's Text follows the summary's title and
 * TitleChanged is raised. Closing is cancelled when the summary's Deactivate returns false.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Hosts a summary control of the newer generation (SB, with the entity information EI) in a tool strip container and
  /// acts as its document manager, as SummaryBaseForm does for the older one.
  /// </summary>
  public class SummaryBaseForm<C, E, F, EF, R, EI, SB> : Form, ISummaryBaseForm
    where C : EntityCollectionBase<E>, new()
    where E : EntityBase
    where F : FactoryBase<E, C, EF, R>, new()
    where EF : EntityFieldCollection
    where R : RelationCollection
    where EI : EntityInformation<E>, new()
    where SB : SummaryBase<C, E, F, EF, R, EI>, new()
  {
    private readonly GlobalState owner;
    private readonly ExecutionOptions executionOptions;
    private readonly ToolStripContainer toolStripContainer = new ToolStripContainer();
    private readonly StatusStrip statusStrip = new StatusStrip();
    private readonly SB summaryBase = new SB();
    /// <summary>
    /// Starts false and is set by the first SetDataSource call, so Initialize and Activate run once
    /// per form even when later calls bind other entities.
    /// </summary>
    private bool isBound;

    public SummaryBaseForm(GlobalState owner, ExecutionOptions executionOptions)
    {
      this.owner = owner;
      this.executionOptions = executionOptions;

      toolStripContainer.Dock = DockStyle.Fill;
      toolStripContainer.BottomToolStripPanel.Controls.Add(statusStrip);
      summaryBase.Dock = DockStyle.Fill;
      toolStripContainer.ContentPanel.Controls.Add(summaryBase);
      Controls.Add(toolStripContainer);
      ClientSize = new Size(600, 400);
      StartPosition = FormStartPosition.CenterParent;
    }

    public event TitleChangedEventHandler TitleChanged;

    public IFactory Factory => summaryBase.Factory;

    public string FunctionCode => summaryBase.FunctionCode;

    /// <summary>
    /// This form always reports that it is not an edit control.
    /// </summary>
    public bool IsEditControl => false;

    public IEntity Item { get; private set; }

    public object DataItem { get; set; }

    public object DataItem2 { get; private set; }

    public string Title => summaryBase.Title;

    public StatusStrip StatusStrip => statusStrip;

    /// <summary>
    /// The default panel is the same object as the top panel, so tool strips added through either
    /// one appear together.
    /// </summary>
    public ToolStripPanel DefaultToolStripPanel => toolStripContainer.TopToolStripPanel;

    public ToolStripPanel TopToolStripPanel => toolStripContainer.TopToolStripPanel;

    public ToolStripPanel LeftToolStripPanel => toolStripContainer.LeftToolStripPanel;

    public ToolStripPanel RightToolStripPanel => toolStripContainer.RightToolStripPanel;

    public ToolStripPanel BottomToolStripPanel => toolStripContainer.BottomToolStripPanel;

    public ToolStripContentPanel ToolStripContentPanel => toolStripContainer.ContentPanel;

    public Image GetIconSmall(GlobalState owner, ExecutionOptions executionOptions) => summaryBase.GetIconSmall(owner, executionOptions);

    public Image GetIconMedium(GlobalState owner, ExecutionOptions executionOptions) => summaryBase.GetIconMedium(owner, executionOptions);

    public Image GetIconLarge(GlobalState owner, ExecutionOptions executionOptions) => summaryBase.GetIconLarge(owner, executionOptions);

    public List<string> GetKeywords(ExecutionOptions executionOptions) => summaryBase.GetKeywords(executionOptions);

    /// <summary>
    /// Shows the entity: the summary is bound to it, and initialized and activated on the first binding.
    /// </summary>
    public void SetDataSource(IEntity entity, object dataItem = null)
    {
      Item = entity;
      DataItem = dataItem;
      // The cast throws InvalidCastException when the entity is not an E, while a null entity
      // passes through it.
      summaryBase.SetDataSource((E)entity, dataItem);

      if (!isBound)
      {
        // Runs after the first binding, so the summary already holds the entity when it is
        // initialized with this form as its document manager.
        summaryBase.Initialize(this);
        summaryBase.Activate();
        isBound = true;
      }

      // The title is read after binding, so the form's caption and the TitleChanged handlers see
      // the title for the entity just bound.
      Text = Title;
      TitleChanged?.Invoke(this, new TitleChangedEventArgs(this));
    }

    /// <summary>
    /// Selects the summary's tab of the function; false when it has none.
    /// </summary>
    public bool SelectTab(string functionCode)
    {
      foreach (TabPage page in summaryBase.TabControl.TabPages)
      {
        foreach (Control control in page.Controls)
        {
          // Only the direct children of each tab page are checked; the first one whose function
          // code matches, ignoring case, selects its page.
          if (control is IGenericUIComponent component && string.Equals(component.FunctionCode, functionCode, StringComparison.OrdinalIgnoreCase))
          {
            summaryBase.TabControl.SelectTab(page);
            return true;
          }
        }
      }

      return false;
    }

    public void RefreshContent(GlobalState owner, ExecutionOptions executionOptions) => summaryBase.RefreshContent(owner, executionOptions);

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      // Returning false from Deactivate keeps the form open; base runs afterwards, so FormClosing
      // handlers see that cancel state.
      e.Cancel = !summaryBase.Deactivate();
      base.OnFormClosing(e);
    }
  }
}
