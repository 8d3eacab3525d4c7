/*
 * Hosts the validation error grid in a dialog with one button, which closes it. Callers build the
 * form, then pass the validation event list to SetDataSource, which forwards it unchanged to the
 * embedded LoadValidationErrors control. Any exception raised while closing goes to
 * ApplicationErrorHelper instead of propagating.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Schema;
using Draritix.Basics;
using Draritix.Producer.Data;
using Harmony = Draritix.Windows.Forms.AdvancedForm;

namespace Draritix.Producer.Control;

public class LoadValidationErrorsForm : Harmony
{
    private IContainer components;
    private LoadValidationErrors loadValidationErrors1;
    private Button btCancel;

    public LoadValidationErrorsForm(
        GlobalState owner, ExecutionOptions executionOptions)
        : base(owner, executionOptions)
    {
        InitializeComponent();

        // This runs after InitializeComponent, so the translated caption replaces the designer's
        // "OK" text.
        btCancel.Text = DataContext.Current.Translations.fenladex_ok_button;
    }

    public void SetDataSource(GlobalState owner, ExecutionOptions executionOptions,
        System.Collections.Generic.List<ValidationEventArgs> exceptionList)
    {
        loadValidationErrors1.SetDataSource(owner, executionOptions, exceptionList);
    }

    void buttonClose_Click(object sender, EventArgs e)
    {
        try
        {
            this.Close();
        }
        catch (Exception collectedException)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner,executionOptions,null,collectedException);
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
        loadValidationErrors1 = new LoadValidationErrors();
        btCancel = new Button();
        SuspendLayout();
        //
        // loadValidationErrors1
        //
        loadValidationErrors1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        loadValidationErrors1.Location = new Point(0, 0);
        loadValidationErrors1.Name = "loadValidationErrors1";
        loadValidationErrors1.Size = new Size(484, 221);
        loadValidationErrors1.TabIndex = 0;
        //
        // btCancel
        //
        btCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        btCancel.Location = new Point(397, 227);
        btCancel.Name = "okButton";
        btCancel.Size = new Size(75, 23);
        btCancel.TabIndex = 1;
        btCancel.Text = "OK";
        btCancel.UseVisualStyleBackColor = true;
        btCancel.Click += new EventHandler(buttonClose_Click);
        //
        // LoadValidationErrorsForm
        //
        AcceptButton = btCancel;
        AutoScaleDimensions = new SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(484, 262);
        Controls.Add(btCancel);
        Controls.Add(loadValidationErrors1);
        MinimumSize = new Size(500, 300);
        Name = "LoadValidationErrorsForm";
        Text = "LoadValidationErrorsForm";
        ResumeLayout(false);
    }
}
