/*
 * A tree node view model that shows a name and an icon only, with another such node as its parent.
 */
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
  public class AvailableObjectItem : TreeViewItemViewModel
  {
    public AvailableObjectItem(AvailableObjectItem parent,
                               string              name,
                               System.Windows.Media.ImageSource icon) :
      base(parent, false)
    {
      this.Header = name;
      this.Icon = icon;
    }
  }
}
