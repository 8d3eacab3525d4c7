/*
 * A tree node view model for a table entry. Besides the header text and icon, it keeps the table's
 * fully qualified name and the alias of its data container. Both are set once in the constructor
 * and exposed read-only. Its parent must be an AvailableObjectItem, so table nodes sit under plain
 * item nodes.
 */
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
  public class AvailableObjectTable : TreeViewItemViewModel
  {
    private readonly string fullQualifiedName;
    private readonly string dataContainerAlias;

    public AvailableObjectTable(AvailableObjectItem parent,
                                string              name,
                                string              fullQualifiedName,
                                string              dataContainerAlias,
                                System.Windows.Media.ImageSource icon) :
      base(parent, false)
    {
      this.Header = name;
      this.Icon = icon;

      this.fullQualifiedName = fullQualifiedName;
      this.dataContainerAlias = dataContainerAlias;
    }

    public string FullQualifiedName
    {
      get
      {
        return this.fullQualifiedName;
      }
    }

    public string DataContainerAlias
    {
      get
      {
        return this.dataContainerAlias;
      }
    }
  }
}
