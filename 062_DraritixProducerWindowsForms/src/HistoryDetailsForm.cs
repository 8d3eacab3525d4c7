/*
 * Shows one entity's data as it stood at a chosen moment. SetDataSource stores the entity and a
 * template details control, and Bind places a fresh control made from that template into the panel
 * and fills it with the current entity. The fetch button then queries the entity's factory by
 * primary key with a point in time and hands the result to that same control, so SetDataSource
 * must run before any click. The form also serves as its own document manager by exposing its tool
 * strip container panels and status strip.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Draritix.Data;
using Draritix.Producer.Data;

using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The base form for data history forms.
    /// </summary>
    public class HistoryDetailsForm<C, E, F, EF, R> : Form, IDocumentManager
       where C : EntityCollectionBase<E>
       where E : EntityBase
       where F : FactoryBase<E, C, EF, R>, new()
       where EF : EntityFieldCollection
       where R : RelationCollection
    {
	#region Fields

	private E entity;
	private DetailsBase<C, E, F, EF, R> detailsBase;
	private DetailsBase<C, E, F, EF, R> newDetailsBase;

	#endregion Fields

	#region Constructors

	/// <summary>
	/// Creates a new instance of the history details form.
	/// </summary>
	public HistoryDetailsForm()
	{
	    InitializeComponent();

	    Icon = UtilityBase.Current.ApplicationIcon;
	    Text = String.Format(Properties.Resources.WindowNameFormat, UtilityBase.Current.ApplicationName, DataContext.Current.Translations.fenladex_history_form);

	    fetchDatePointInTimeButton.Text = DataContext.Current.Translations.fenladex_get_data;
	}

	#endregion Constructors

	#region Public methods

	/// <summary>
	/// Sets data source to specific entity.
	/// </summary>
	public void SetDataSource(E entity, DetailsBase<C, E, F, EF, R> detailsBase)
	{
	    this.entity = entity;
	    this.detailsBase = detailsBase;

	    Bind();
	}

	/// <summary>
	/// Binds the given entity to all placeholders of this detail form.
	/// </summary>
	private void Bind()
	{
	    // Hosting a control made by CreateNew leaves the passed-in detailsBase where it is, since
	    // adding that control itself would take it out of any parent it already has.
	    newDetailsBase = detailsBase.CreateNew();
	    newDetailsBase.Dock = DockStyle.Fill;

	    // Clearing first keeps a single details control in the panel when SetDataSource is called
	    // again.
	    historyDetailsBasePanel.Controls.Clear();
	    historyDetailsBasePanel.Controls.Add(newDetailsBase);

	    newDetailsBase.SetDataSource(entity);
	    newDetailsBase.Initialize(OlderScreenDocumentManager.For(this));
	    newDetailsBase.Activate();
	}

	#endregion Public methods

	#region Event handlers

	private void fetchDatePointInTimeButton_Click(object sender, EventArgs e)
	{
	    var pointInTime = pointInTimeDateTimePicker.Value;
	    // A moment later than now is ignored, so picking tomorrow and clicking leaves the shown
	    // data unchanged.
	    if (pointInTime > DateTime.Now)
	    {
		return;
	    }

	    var filterObject = new FilterObject();
	    Filter filter =
		filterObject
		    .Add(entity.Factory.EntityFields.PK, CompareOperator.Equals, entity.GetField(entity.Factory.EntityFields.PK), null, LogicalOperator.And, EquationOperation.None)
	      ;

	    // The point in time travels on the filter object itself, alongside the primary key
	    // equality added above, so FetchSingle looks up this same record as of that moment.
	    filterObject.PointInTime = pointInTime;

	    E correctedHistoryEntity = (E)entity.Factory.FetchSingle(filterObject);
	    if (null == correctedHistoryEntity)
	    {
		// When no record matches at that moment, the factory creates an entity for that time, and
		// it is shown in place of an empty result.
		correctedHistoryEntity = (E)entity.Factory.CreateEntity(pointInTime);
	    }

	    newDetailsBase.SetDataSource(correctedHistoryEntity);
	}

	#endregion Event handlers


#region IDocumentManager Members


	public ToolStripPanel BottomToolStripPanel
	{
	    get { return toolStripContainer1.BottomToolStripPanel; }
	}

	/// <summary>
	/// Default and top both return the container's top panel.
	/// </summary>
	public ToolStripPanel DefaultToolStripPanel
	{
	    get { return toolStripContainer1.TopToolStripPanel; }
	}

	public ToolStripPanel LeftToolStripPanel
	{
	    get { return toolStripContainer1.LeftToolStripPanel; }
	}

	public void RefreshContent(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) => RefreshContent(); // the form that IDocumentManager calls

	public void RefreshContent()
	{
	    throw new System.NotImplementedException();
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


	/// <summary>
	///	Frees this control instance including its components.
	/// </summary>
	/// <param name="disposing"></param>
	protected override void Dispose(bool disposing)
	{
	    // Components are released only on an explicit dispose, not when called from a finalizer.
	    if (disposing)
	    {
		if (components != null)
		    components.Dispose();
	    }
	    base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
	    this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
	    this.statusStrip1 = new System.Windows.Forms.StatusStrip();
	    this.fetchDatePointInTimeButton = new System.Windows.Forms.Button();
	    this.pointInTimeDateTimePicker = new System.Windows.Forms.DateTimePicker();
	    this.chooseAPointInTimeLabel = new Draritix.Windows.Forms.AdvancedLabel();
	    this.historyDetailsBasePanel = new System.Windows.Forms.Panel();
	    this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
	    this.toolStripContainer1.ContentPanel.SuspendLayout();
	    this.toolStripContainer1.SuspendLayout();
	    this.SuspendLayout();
	    // 
	    // toolStripContainer1
	    // 
	    // 
	    // toolStripContainer1.BottomToolStripPanel
	    // 
	    this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this.statusStrip1);
	    // 
	    // toolStripContainer1.ContentPanel
	    // 
	    this.toolStripContainer1.ContentPanel.Controls.Add(this.fetchDatePointInTimeButton);
	    this.toolStripContainer1.ContentPanel.Controls.Add(this.pointInTimeDateTimePicker);
	    this.toolStripContainer1.ContentPanel.Controls.Add(this.chooseAPointInTimeLabel);
	    this.toolStripContainer1.ContentPanel.Controls.Add(this.historyDetailsBasePanel);
	    this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(578, 297);
	    this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
	    this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
	    this.toolStripContainer1.Name = "toolStripContainer1";
	    this.toolStripContainer1.Size = new System.Drawing.Size(578, 367);
	    this.toolStripContainer1.TabIndex = 0;
	    this.toolStripContainer1.Text = "toolStripContainer1";
	    // 
	    // statusStrip1
	    // 
	    this.statusStrip1.Dock = System.Windows.Forms.DockStyle.None;
	    this.statusStrip1.Location = new System.Drawing.Point(0, 0);
	    this.statusStrip1.Name = "statusStrip1";
	    this.statusStrip1.Size = new System.Drawing.Size(578, 22);
	    this.statusStrip1.TabIndex = 0;
	    // 
	    // fetchDatePointInTimeButton
	    // 
	    this.fetchDatePointInTimeButton.Location = new System.Drawing.Point(231, 9);
	    this.fetchDatePointInTimeButton.Name = "fetchDatePointInTimeButton";
	    this.fetchDatePointInTimeButton.Size = new System.Drawing.Size(75, 23);
	    this.fetchDatePointInTimeButton.TabIndex = 3;
	    this.fetchDatePointInTimeButton.Text = "button1";
	    this.fetchDatePointInTimeButton.UseVisualStyleBackColor = true;
	    this.fetchDatePointInTimeButton.Click += new System.EventHandler(this.fetchDatePointInTimeButton_Click);
	    // 
	    // pointInTimeDateTimePicker
	    // 
	    this.pointInTimeDateTimePicker.CustomFormat = "yyyy\'-\'MM\'-\'dd \'T\' HH\':\'mm\':\'ss";
	    this.pointInTimeDateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
	    this.pointInTimeDateTimePicker.Location = new System.Drawing.Point(113, 11);
	    this.pointInTimeDateTimePicker.Name = "pointInTimeDateTimePicker";
	    this.pointInTimeDateTimePicker.Size = new System.Drawing.Size(112, 20);
	    this.pointInTimeDateTimePicker.TabIndex = 2;
	    // 
	    // chooseAPointInTimeLabel
	    // 
	    this.chooseAPointInTimeLabel.AutoSize = true;
	    this.chooseAPointInTimeLabel.Location = new System.Drawing.Point(10, 14);
	    this.chooseAPointInTimeLabel.Name = "chooseAPointInTimeLabel";
	    this.chooseAPointInTimeLabel.Size = new System.Drawing.Size(103, 13);
	    this.chooseAPointInTimeLabel.TabIndex = 1;
	    this.chooseAPointInTimeLabel.Text = "chooseAPointInTimeLabel";
	    this.chooseAPointInTimeLabel.WordWrap = false;
	    // 
	    // historyDetailsBasePanel
	    // 
	    this.historyDetailsBasePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
	    this.historyDetailsBasePanel.Location = new System.Drawing.Point(19, 42);
	    this.historyDetailsBasePanel.Name = "historyDetailsBasePanel";
	    this.historyDetailsBasePanel.Size = new System.Drawing.Size(440, 253);
	    this.historyDetailsBasePanel.TabIndex = 0;
	    // 
	    // HistoryDetailsForm
	    // 
	    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
	    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
	    this.ClientSize = new System.Drawing.Size(578, 367);
	    this.Controls.Add(this.toolStripContainer1);
	    this.MinimumSize = new System.Drawing.Size(410, 327);
	    this.Name = "HistoryDetailsForm";
	    this.Text = "Historical Details";
	    this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
	    this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
	    this.toolStripContainer1.ContentPanel.ResumeLayout(false);
	    this.toolStripContainer1.ContentPanel.PerformLayout();
	    this.toolStripContainer1.ResumeLayout(false);
	    this.toolStripContainer1.PerformLayout();
	    this.ResumeLayout(false);

	}

	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.ToolStripContainer toolStripContainer1;
	private System.Windows.Forms.StatusStrip statusStrip1;
	private Draritix.Windows.Forms.AdvancedLabel chooseAPointInTimeLabel;
	private System.Windows.Forms.Panel historyDetailsBasePanel;
	private System.Windows.Forms.DateTimePicker pointInTimeDateTimePicker;
	private System.Windows.Forms.Button fetchDatePointInTimeButton;
    }

}
