/*
 * Shows an exception's message read-only above the XML that caused it, in an editable box, so the
 * user can correct the XML and then choose Retry (DialogResult.OK) or Cancel. A caller constructs
 * the form, calls SetDataSource to fill both boxes, shows it as a dialog, then reads
 * NewXmlContents for the edited text. Failures during construction and data loading are reported
 * through ApplicationErrorHelper instead of being thrown.
 */
namespace Draritix.Producer.Windows.Forms
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using Draritix.Basics;
  using Draritix.Producer.Data;

  /// <summary>
  /// Form showing an XML validation error and allowing the XML to be edited manually.
  /// </summary>
  public class ValidateXmlErrorForm : AdvancedForm
  {
    private Exception exception;

    private string xmlContents;

    private IContainer components;

    private Button cancelButton;

    private Button retryButton;

    private AdvancedTextBox exceptionMessageTextBox;

    private AdvancedLabel editModelLabel;

    private AdvancedLabel exceptionLabel;

    private RichTextBox xmlContentsTextBox;

    /// <summary>
    /// Initializes a new instance of the <see cref='ValidateXmlErrorForm'/> class.
    /// </summary>
    ///
    /// <param name="parentOwner">Context of execution.</param>
    /// <param name="executionOptions">Options for execution.</param>
    public ValidateXmlErrorForm(GlobalState parentOwner, ExecutionOptions executionOptions)
      : base(parentOwner, executionOptions)
    {
      try
      {
        InitializeComponent();

        Icon = WindowsUIHelper.GetApplicationVariantIcon(owner, executionOptions);

        // This runs after InitializeComponent because the designer sets the title and button
        // captions to placeholders, which these translated strings replace.
        Text = GenericUIHelper.FormatWindowTitle(owner, executionOptions, DataContext.Current.Translations.fenladex_save_repository_error_form);
        retryButton.Text = DataContext.Current.Translations.fenladex_retry_button;
        cancelButton.Text = DataContext.Current.Translations.fenladex_cancel_button;
      }
      catch (Exception exception)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
      }
    }

    /// <summary>
    /// Set data source.
    /// </summary>
    public void SetDataSource(Exception exception, string xmlContents)
    {
      try
      {
        this.exception = exception;
        this.xmlContents = xmlContents;

        RefreshDataSource();
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    /// <summary>
    /// Refresh data source of this form.
    /// </summary>
    private void RefreshDataSource()
    {
      try
      {
        // A null exception throws here, and the catch below reports it, so the XML box may be left
        // unfilled.
        exceptionMessageTextBox.Text = exception.Message;
        xmlContentsTextBox.Text = xmlContents;
      }
      catch (Exception exception)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
      }
    }

    /// <summary>
    /// Gets the new XML contents.
    /// </summary>
    public string NewXmlContents
    {
      // This reads the live text box, so it returns edits even after Cancel; callers decide by the
      // dialog result.
      get { return xmlContentsTextBox.Text; }
    }

    private void SaveRepositoryErrorForm_KeyDown(object sender, KeyEventArgs e)
    {
      // Ctrl+A selects the whole XML text, and Handled stops other handling of the key.
      if (e.KeyCode == Keys.A && e.Modifiers == Keys.Control)
      {
        xmlContentsTextBox.SelectAll();
        e.Handled = true;
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// The XML box is anchored on all four sides and grows with the form; Enter triggers Retry and
    /// Esc triggers Cancel.
    /// </summary>
    private void InitializeComponent()
    {
      this.cancelButton = new Button();
      this.retryButton = new Button();
      this.exceptionMessageTextBox = new AdvancedTextBox();
      this.editModelLabel = new AdvancedLabel();
      this.exceptionLabel = new AdvancedLabel();
      this.xmlContentsTextBox = new RichTextBox();
      this.SuspendLayout();
      //
      // cancelButton
      //
      this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.cancelButton.DialogResult = DialogResult.Cancel;
      this.cancelButton.Location = new Point(472, 527);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new Size(100, 23);
      this.cancelButton.TabIndex = 5;
      this.cancelButton.Text = "<<Cancel>>";
      this.cancelButton.UseVisualStyleBackColor = true;
      //
      // retryButton
      //
      this.retryButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this.retryButton.DialogResult = DialogResult.OK;
      this.retryButton.Location = new Point(366, 527);
      this.retryButton.Name = "retryButton";
      this.retryButton.Size = new Size(100, 23);
      this.retryButton.TabIndex = 4;
      this.retryButton.Text = "<<Retry>>";
      this.retryButton.UseVisualStyleBackColor = true;
      //
      // exceptionMessageTextBox
      //
      this.exceptionMessageTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this.exceptionMessageTextBox.Location = new Point(12, 27);
      this.exceptionMessageTextBox.Multiline = true;
      this.exceptionMessageTextBox.Name = "exceptionMessageTextBox";
      this.exceptionMessageTextBox.ReadOnly = true;
      this.exceptionMessageTextBox.ScrollBars = ScrollBars.Vertical;
      this.exceptionMessageTextBox.Size = new Size(560, 120);
      this.exceptionMessageTextBox.TabIndex = 1;
      this.exceptionMessageTextBox.TabStop = false;
      //
      // editModelLabel
      //
      this.editModelLabel.AutoSize = true;
      this.editModelLabel.Location = new Point(12, 155);
      this.editModelLabel.Name = "editModelLabel";
      this.editModelLabel.Size = new Size(162, 13);
      this.editModelLabel.TabIndex = 2;
      this.editModelLabel.Text = "{res:fenladex_edit_model_manually}";
      //
      // exceptionLabel
      //
      this.exceptionLabel.AutoSize = true;
      this.exceptionLabel.Location = new Point(12, 9);
      this.exceptionLabel.Name = "exceptionLabel";
      this.exceptionLabel.Size = new Size(106, 13);
      this.exceptionLabel.TabIndex = 0;
      this.exceptionLabel.Text = "{res:fenladex_message}";
      //
      // xmlContentsTextBox
      //
      this.xmlContentsTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.xmlContentsTextBox.Location = new Point(12, 173);
      this.xmlContentsTextBox.Name = "xmlContentsTextBox";
      this.xmlContentsTextBox.Size = new Size(560, 348);
      this.xmlContentsTextBox.TabIndex = 3;
      this.xmlContentsTextBox.Text = "";
      //
      // ValidateXmlErrorForm
      //
      this.AcceptButton = this.retryButton;
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.cancelButton;
      this.ClientSize = new Size(584, 562);
      this.Controls.Add(this.xmlContentsTextBox);
      this.Controls.Add(this.exceptionLabel);
      this.Controls.Add(this.editModelLabel);
      this.Controls.Add(this.retryButton);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.exceptionMessageTextBox);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SaveRepositoryErrorForm";
      this.Text = "SaveRepositoryErrorForm";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
