/*
 * Shows a list of XML schema validation events in a read-only grid. The caller hands the list to
 * SetDataSource, which stores it and binds it to the binding source. Severity and Message come
 * straight from each item. The Line and Column cells are bound to the item's Exception and
 * replaced in CellFormatting by that exception's line number and line position.
 */
using System.Xml.Schema;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Draritix.Basics;

namespace Draritix.Producer.Control;

public class LoadValidationErrors : UserControl
{
    List<ValidationEventArgs> goverror;

    private IContainer components;
    private DataGridView dataGridView1;
    private BindingSource bindingSource1;
    private DataGridViewTextBoxColumn severityDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn lineDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn columnDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn messageDataGridViewTextBoxColumn;

    public LoadValidationErrors()
    {
        InitializeComponent();
    }

    /// <summary>
    /// owner and executionOptions are passed on to GridPopulate, which ignores them; only the list
    /// is used.
    /// </summary>
    public void SetDataSource(GlobalState owner, ExecutionOptions executionOptions, List<ValidationEventArgs> exceptionList)
    {
        goverror = exceptionList;

        GridPopulate(owner, executionOptions);
    }

    void GridPopulate(GlobalState owner, ExecutionOptions executionOptions)
    {
        bindingSource1.DataSource = goverror;
    }

    private void dataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
        var column = dataGridView1.Columns[e.ColumnIndex];
        var eventArgs = dataGridView1.Rows[e.RowIndex].DataBoundItem as ValidationEventArgs;

        // The cases match the column Name values set in InitializeComponent, so renaming a column
        // there stops its cell from being converted.
        switch (column.Name)
        {
            case "lineDataGridViewTextBoxColumn":
                e.Value = eventArgs.Exception.LineNumber.ToString();
                e.FormattingApplied = true;
                break;
            case "columnDataGridViewTextBoxColumn":
                e.Value = eventArgs.Exception.LinePosition.ToString();
                e.FormattingApplied = true;
                break;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new Container();
        dataGridView1 = new DataGridView();
        bindingSource1 = new BindingSource(components);
        severityDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        lineDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        columnDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        messageDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        ((ISupportInitialize)dataGridView1).BeginInit();
        ((ISupportInitialize)bindingSource1).BeginInit();
        SuspendLayout();
        //
        // dataGridView1
        //
        dataGridView1.AllowUserToAddRows = false;
        dataGridView1.AllowUserToDeleteRows = false;
        dataGridView1.AutoGenerateColumns = false;
        dataGridView1.BackgroundColor = Color.White;
        dataGridView1.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
        dataGridView1.ColumnHeadersHeight = 21;
        dataGridView1.Columns.AddRange(new DataGridViewColumn[]
        {
            severityDataGridViewTextBoxColumn,
            lineDataGridViewTextBoxColumn,
            columnDataGridViewTextBoxColumn,
            messageDataGridViewTextBoxColumn
        });
        dataGridView1.DataSource = bindingSource1;
        dataGridView1.Dock = DockStyle.Fill;
        dataGridView1.Location = new Point(0, 0);
        dataGridView1.Name = "dataGridView1";
        dataGridView1.ReadOnly = true;
        dataGridView1.RowHeadersVisible = false;
        dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        dataGridView1.ShowCellErrors = false;
        dataGridView1.ShowEditingIcon = false;
        dataGridView1.Size = new Size(500, 300);
        dataGridView1.TabIndex = 0;
        dataGridView1.CellFormatting += new DataGridViewCellFormattingEventHandler(dataGridView1_CellFormatting);
        //
        // bindingSource1
        //
        bindingSource1.DataSource = typeof(ValidationEventArgs);
        //
        // severityDataGridViewTextBoxColumn
        //
        severityDataGridViewTextBoxColumn.DataPropertyName = "Severity";
        severityDataGridViewTextBoxColumn.HeaderText = "Severity";
        severityDataGridViewTextBoxColumn.MinimumWidth = 80;
        severityDataGridViewTextBoxColumn.Name = "severityDataGridViewTextBoxColumn";
        severityDataGridViewTextBoxColumn.ReadOnly = true;
        severityDataGridViewTextBoxColumn.Width = 80;
        //
        // lineDataGridViewTextBoxColumn
        //
        lineDataGridViewTextBoxColumn.DataPropertyName = "Exception";
        lineDataGridViewTextBoxColumn.HeaderText = "Line";
        lineDataGridViewTextBoxColumn.MinimumWidth = 50;
        lineDataGridViewTextBoxColumn.Name = "lineDataGridViewTextBoxColumn";
        lineDataGridViewTextBoxColumn.ReadOnly = true;
        lineDataGridViewTextBoxColumn.Width = 50;
        //
        // columnDataGridViewTextBoxColumn
        //
        columnDataGridViewTextBoxColumn.DataPropertyName = "Exception";
        columnDataGridViewTextBoxColumn.HeaderText = "Column";
        columnDataGridViewTextBoxColumn.MinimumWidth = 50;
        columnDataGridViewTextBoxColumn.Name = "columnDataGridViewTextBoxColumn";
        columnDataGridViewTextBoxColumn.ReadOnly = true;
        columnDataGridViewTextBoxColumn.Width = 50;
        //
        // messageDataGridViewTextBoxColumn
        //
        messageDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        messageDataGridViewTextBoxColumn.DataPropertyName = "Message";
        messageDataGridViewTextBoxColumn.HeaderText = "Message";
        messageDataGridViewTextBoxColumn.MinimumWidth = 316;
        messageDataGridViewTextBoxColumn.Name = "messageDataGridViewTextBoxColumn";
        messageDataGridViewTextBoxColumn.ReadOnly = true;
        //
        // LoadValidationErrors
        //
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(dataGridView1);
        Name = "LoadValidationErrors";
        Size = new Size(500, 300);
        ((ISupportInitialize)dataGridView1).EndInit();
        ((ISupportInitialize)bindingSource1).EndInit();
        ResumeLayout(false);
    }
}
