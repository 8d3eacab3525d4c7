/*
 * Holds four image index values kept per node loader, each zero until set.
 */
namespace Draritix.Producer.Windows.Forms;

public class NodeLoaderCache
{
    public int SelectedImageIndex { get; set; }

    public int UnselectedImageIndex { get; set; }

    public int ExpandedUnselectedImageIndex { get; set; }

    public int ExpandedSelectedImageIndex { get; set; }
}
