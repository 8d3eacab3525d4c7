using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// A page of a wizard, the base of the wizard page with a header (WizardPageWithHeader): in no file, written from its
  /// callers (057's quick start wizard marks its pages as finish pages or not).
  /// </summary>
  public class WizardPage : UserControl
  {
    /// <summary>
    /// Whether the wizard finishes on this page.
    /// </summary>
    public bool IsFinishPage { get; set; }
  }

  /// <summary>
  /// The designer of a wizard page (WizardPageWithHeader names it): a page holds the controls dropped on it.
  /// </summary>
  public class WizardPageDesigner : ParentControlDesigner
  {
  }

  /// <summary>
  /// The header of a wizard page (WizardPageWithHeader): its title, description and image, as the page sets them. In no
  /// file, written from that caller: the title and description on the left, the image on the right.
  /// </summary>
  public class Header : UserControl
  {
    private readonly Label titleLabel = new Label { Dock = DockStyle.Top, Height = 20 };
    private readonly Label descriptionLabel = new Label { Dock = DockStyle.Fill };
    private readonly PictureBox imageBox = new PictureBox { Dock = DockStyle.Right, Width = 64, SizeMode = PictureBoxSizeMode.CenterImage };

    public Header()
    {
      titleLabel.Font = new Font(Font, FontStyle.Bold);
      Controls.Add(descriptionLabel);
      Controls.Add(titleLabel);
      Controls.Add(imageBox);
    }

    public Image Image
    {
      get { return imageBox.Image; }
      set { imageBox.Image = value; }
    }

    public string Title
    {
      get { return titleLabel.Text; }
      set { titleLabel.Text = value; }
    }

    public string Description
    {
      get { return descriptionLabel.Text; }
      set { descriptionLabel.Text = value; }
    }
  }
}
