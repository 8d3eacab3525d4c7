using System;
using System.Drawing;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Form which shows the history of an object in a list.
  /// </summary>
  public partial class HistoryListForm<C, E, F, EF, R> : Form, Draritix.Windows.Forms.IDocumentManager
    where C : Draritix.Data.EntityCollectionBase<E>
    where E : Draritix.Data.EntityBase
    where F : Draritix.Data.FactoryBase<E, C, EF, R>, new()
    where EF : Draritix.Data.EntityFieldCollection
    where R : Draritix.Data.RelationCollection
  {
    private C collection;
    private ListBase<C, E, F, EF, R> listBase;
    private ListBase<C, E, F, EF, R> newListBase;

    #region Constructor

    /// <summary>
    /// Constructor.
    /// </summary>
    public HistoryListForm()
    {
      InitializeComponent();

      Icon = UtilityBase.Current.ApplicationIcon;

      Text = string.Format(Draritix.Producer.Windows.Forms.Properties.Resources.WindowNameFormat, UtilityBase.Current.ApplicationName, Draritix.Producer.Data.DataContext.Current.Translations.fenladex_history_form);
      fetchDatePointInTimeButton.Text = Draritix.Producer.Data.DataContext.Current.Translations.fenladex_get_data;
    }

    #endregion Constructor

    /// <summary>
    /// Set the data source for the form.
    /// </summary>
    /// <param name="collection">Collection of objects for each basic controls.</param>
    /// <param name="listBase">Single controls resembling a single element in a list to be updated.</param>
    public void SetDataSource(C collection, ListBase<C, E, F, EF, R> listBase)
    {
      this.collection = collection;
      this.listBase = listBase;

      this.Text = string.Format(Draritix.Producer.Windows.Forms.Properties.Resources.WindowNameFormat, UtilityBase.Current.ApplicationName, Draritix.Producer.Data.DataContext.Current.Translations.fenladex_history_form);

      Bind();
    }

    private void Bind()
    {
      // A new instance is shown instead of listBase, because adding listBase here would remove it
      // from its current parent.
      newListBase = (ListBase<C, E, F, EF, R>)listBase.CreateNew();
      newListBase.Dock = DockStyle.Fill;

      historyListBasePanel.Controls.Clear();
      historyListBasePanel.Controls.Add(newListBase);

      // Set the current data source for the newly created list base.
      //
      newListBase.SetDataSource(this.collection);
      // Passing the form lets the list use the tool strip panels and status strip exposed below.
      newListBase.Initialize(NewerScreenDocumentManager.For(this));

      newListBase.Activate();
    }

    /// <summary>
    /// SetDataSource must run first, since collection and newListBase are null until then.
    /// </summary>
    private void fetchDatePointInTimeButton_Click(object sender, EventArgs e)
    {
      DateTime pointInTime = pointInTimeDateTimePicker.Value;

      // No history yet for this point in time.
      //
      if (pointInTime > DateTime.Now)
        return;

      // The filter is cloned before PointInTime is set, so the change is not made on
      // collection.FilterObject itself.
      Draritix.Data.FilterObject fo = collection.FilterObject.Clone();

      fo.PointInTime = pointInTime;

      // The double cast is needed because FetchMulti's return type does not convert directly to C.
      // With the cache bypassed, each fetch reads the records as at the chosen time.
      C newCollection = (C)(object)collection.Factory.FetchMulti(fo);

      // Only the displayed list changes; the collection field stays the same, so every fetch
      // starts from the original filter.
      newListBase.SetDataSource(newCollection);
    }

    #region IDocumentManager Members

    public ToolStripPanel BottomToolStripPanel
    {
      get { return toolStripContainer1.BottomToolStripPanel; }
    }

    public ToolStripPanel DefaultToolStripPanel
    {
      get { return toolStripContainer1.TopToolStripPanel; }
    }

    public ToolStripPanel LeftToolStripPanel
    {
      get { return toolStripContainer1.LeftToolStripPanel; }
    }

    public void RefreshContent()
    {
    }

    public ToolStripPanel RightToolStripPanel
    {
      get { return toolStripContainer1.RightToolStripPanel; }
    }

    public StatusStrip StatusStrip
    {
      get { return statusStrip1; }
    }

    public ToolStripContentPanel ToolStripContentPanel
    {
      get { return null; }
    }

    public ToolStripPanel TopToolStripPanel
    {
      get { return toolStripContainer1.TopToolStripPanel; }
    }

    #endregion

    #region Clean-up

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #endregion Clean-up
  }
}
