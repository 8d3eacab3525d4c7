/*
 * Holds one dashboard button's caption key, click handler and two images; the dashboard shows the
 * small image at rest and the large one while the pointer hovers.
 */
using System.Drawing;

namespace Draritix.Producer.Windows.Forms
{
    public class DashboardItem
    {
        public DashboardItem()
        {
        }

        public DashboardItem(
            string label, 
            DashboardItemClickEventHandler click,
            Image smallImage,
            Image largeImage)
        {
            Label = label;
            Click = click;
            SmallImage = smallImage;
            LargeImage = largeImage;
        }

        public string Label { get; set; }
        public DashboardItemClickEventHandler Click { get; set; }
        public Image SmallImage { get; set; }
        public Image LargeImage { get; set; }

        /// <summary>
        /// Free for caller data; the dashboard keeps its own item reference in the picture box's
        /// Tag.
        /// </summary>
        public object Tag { get; set; }
    }
}
