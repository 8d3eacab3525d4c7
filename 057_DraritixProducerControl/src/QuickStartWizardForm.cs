/*
 * Shows a wizard with four header pages that fills the window. The constructor builds the
 * controls, then sets the icon and a title formatted from the application name and a translated
 * form name. SetDataSource only forwards to an empty hook.
 */
using System.Drawing;
using System.Windows.Forms;

using Draritix.Windows.Forms;

namespace Draritix.Producer.Control
{
  /// <summary>
  /// Quick start wizard.
  /// </summary>
  public class QuickStartWizardForm : Form
  {
    private System.ComponentModel.IContainer components;
    private Draritix.Windows.Forms.Wizard wizard;
    private Draritix.Windows.Forms.WizardPageWithHeader page_start;
    private Draritix.Windows.Forms.WizardPageWithHeader page_connection;
    private Draritix.Windows.Forms.WizardPageWithHeader page_test;
    private Draritix.Windows.Forms.WizardPageWithHeader page_parametrize;

    /// <summary>
    /// Constructs an instance.
    /// </summary>
    public QuickStartWizardForm()
    {
      // Must run first, because the designer code sets Text to a placeholder that the lines below
      // replace.
      InitializeComponent();

      Icon = Utility.Current.ApplicationIcon;

      Text = string.Format(AboutDialogs.Resources2.WindowNameFormat,
                           Utility.Current.ApplicationName,
                           Data.DataContext.Current.Translations.fenladex_quickstart_wizard_form);
    }

    /// <summary>
    /// Sets the non-generated code.
    /// </summary>
    public void SetDataSource()
    {
      SetDataSource_NonGenerated();
    }

    void SetDataSource_NonGenerated()
    {
    }

    /// <summary>
    /// Disposes this object.
    /// </summary>
    /// <param name='disposing'>
    /// Whether managed resources should be disposed.
    /// </param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // InitializeComponent never assigns components, so this check is what keeps Dispose from
        // failing.
        if (components != null)
        {
          components.Dispose();
        }
      }
      // Runs in both the disposing and finalizer paths, so the base Form always releases its own
      // resources.
      base.Dispose(disposing);
    }

    void InitializeComponent()
    {
      this.wizard = new Draritix.Windows.Forms.Wizard();
      this.page_start = new Draritix.Windows.Forms.WizardPageWithHeader();
      this.page_connection = new Draritix.Windows.Forms.WizardPageWithHeader();
      this.page_test = new Draritix.Windows.Forms.WizardPageWithHeader();
      this.page_parametrize = new Draritix.Windows.Forms.WizardPageWithHeader();
      this.wizard.SuspendLayout();
      this.SuspendLayout();
      // 
      // wizard
      // 
      this.wizard.Controls.Add(this.page_start);
      this.wizard.Controls.Add(this.page_connection);
      this.wizard.Controls.Add(this.page_test);
      this.wizard.Controls.Add(this.page_parametrize);
      this.wizard.Dock = System.Windows.Forms.DockStyle.Fill;
      this.wizard.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.wizard.Location = new System.Drawing.Point(0, 0);
      this.wizard.Name = "wizard";
      this.wizard.Pages.AddRange(new Draritix.Windows.Forms.WizardPage[] {
            this.page_parametrize,
            this.page_test,
            this.page_connection,
            this.page_start});
      this.wizard.Size = new System.Drawing.Size(425, 380);
      this.wizard.TabIndex = 0;
      // 
      // page_start
      // 
      this.page_start.Dock = System.Windows.Forms.DockStyle.Fill;
      this.page_start.HeaderDescription = "Page Header Description";
      this.page_start.HeaderImage = global::AboutDialogs.Resources2.edit_model_48;
      this.page_start.HeaderTitle = "Page Header Title";
      this.page_start.IsFinishPage = false;
      this.page_start.Location = new System.Drawing.Point(0, 0);
      this.page_start.Name = "page_start";
      this.page_start.Size = new System.Drawing.Size(425, 380);
      this.page_start.TabIndex = 3;
      // 
      // page_connection
      // 
      this.page_connection.Dock = System.Windows.Forms.DockStyle.Fill;
      this.page_connection.HeaderDescription = "Page Header Description";
      this.page_connection.HeaderImage = global::AboutDialogs.Resources2.edit_model_48;
      this.page_connection.HeaderTitle = "Page Header Title";
      this.page_connection.IsFinishPage = false;
      this.page_connection.Location = new System.Drawing.Point(0, 0);
      this.page_connection.Name = "page_connection";
      this.page_connection.Size = new System.Drawing.Size(425, 380);
      this.page_connection.TabIndex = 4;
      // 
      // page_test
      // 
      this.page_test.Dock = System.Windows.Forms.DockStyle.Fill;
      this.page_test.HeaderDescription = "Page Header Description";
      this.page_test.HeaderImage = global::AboutDialogs.Resources2.edit_model_48;
      this.page_test.HeaderTitle = "Page Header Title";
      this.page_test.IsFinishPage = false;
      this.page_test.Location = new System.Drawing.Point(0, 0);
      this.page_test.Name = "page_test";
      this.page_test.Size = new System.Drawing.Size(425, 380);
      this.page_test.TabIndex = 5;
      // 
      // page_parametrize
      // 
      this.page_parametrize.Dock = System.Windows.Forms.DockStyle.Fill;
      this.page_parametrize.HeaderDescription = "Page Header Description";
      this.page_parametrize.HeaderImage = global::AboutDialogs.Resources2.edit_model_48;
      this.page_parametrize.HeaderTitle = "Page Header Title";
      this.page_parametrize.IsFinishPage = false;
      this.page_parametrize.Location = new System.Drawing.Point(0, 0);
      this.page_parametrize.Name = "page_parametrize";
      this.page_parametrize.Size = new System.Drawing.Size(425, 380);
      this.page_parametrize.TabIndex = 6;
      // 
      // QuickStartWizardForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(425, 380);
      this.Controls.Add(this.wizard);
      this.Name = "QuickStartWizardForm";
      this.Text = "QuickStartWizardForm";
      this.wizard.ResumeLayout(false);
      this.ResumeLayout(false);

    }
  }
}
