using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  ///   Wizard page with a header.
  /// </summary>
  [Designer(typeof (WizardPageDesigner))]
  public class WizardPageWithHeader :
    WizardPage
  {
    private IContainer components = null;
    private Header header1;

    /// <summary>
    ///   Default constructor.
    /// </summary>
    public WizardPageWithHeader()
    {
      // The header must exist before the Header properties are used, because they read and write
      // it directly.
      InitializeComponent();
    }

    /// <summary>
    ///   The header image.
    /// </summary>
    public Image HeaderImage
    {
      get
      {
        return header1.Image;
      }
      set
      {
        header1.Image = value;
      }
    }

    /// <summary>
    ///   Determines whether to serialize the header image.
    /// </summary>
    /// <returns>
    ///   True if to be serialized, false if not.
    /// </returns>
    public bool ShouldSerializeHeaderImage()
    {
      // Returning false keeps the designer from writing the image into the page's generated code,
      // so the image comes from the header's own resources.
      return false;
    }

    /// <summary>
    ///   The title of the header.
    /// </summary>
    public string HeaderTitle
    {
      get
      {
        return header1.Title;
      }
      set
      {
        header1.Title = value;
      }
    }

    /// <summary>
    ///   Determines whether to serialize the header title.
    /// </summary>
    /// <returns>
    ///   True if to be serialized, false if not.
    /// </returns>
    public bool ShouldSerializeHeaderTitle()
    {
      // The designer never persists the title; a value set in the designer does not survive a
      // reload of the page.
      return false;
    }

    /// <summary>
    ///   The description of the header.
    /// </summary>
    public string HeaderDescription
    {
      get
      {
        return header1.Description;
      }
      set
      {
        header1.Description = value;
      }
    }

    /// <summary>
    ///   Determines whether to serialize the header description.
    /// </summary>
    /// <returns>
    ///   True if to be serialized, false if not.
    /// </returns>
    public bool ShouldSerializeHeaderDescription()
    {
      // The description is never serialized either, so every page starts with the header's
      // built-in text until code sets it.
      return false;
    }

    /// <summary>
    ///   Releases all resources used by the form.
    /// </summary>
    /// <param name="disposing">
    ///   true if managed resources should be disposed; otherwise, false.
    /// </param>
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WizardPageWithHeader));

      header1 = new Header();
      SuspendLayout();
      //
      // header1
      //
      header1.BackColor = System.Drawing.SystemColors.Control;
      header1.CausesValidation = false;
      header1.Description = "Description";
      header1.Dock = System.Windows.Forms.DockStyle.Top;
      header1.Image = (System.Drawing.Image)(resources.GetObject("header1.Image"));
      header1.Location = new System.Drawing.Point(0, 0);
      header1.Name = "header1";
      header1.Size = new System.Drawing.Size(400, 64);
      header1.TabIndex = 0;
      header1.Title = "Title";
      //
      // WizardPageWithHeader
      //
      Controls.Add(header1);
      Size = new System.Drawing.Size(400, 400);
      ResumeLayout(false);

    }
  }
}
