using System.Collections.Generic;
using System.Drawing;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// One entry for a drop-down, with a caption, image, optional tag and optional tooltip text.
    /// </summary>
    public class DropDownItem
    {
        public DropDownItem()
        {
        }

        public DropDownItem(
            string label, 
            Image image,
            object tag=null,
            string tiptext=null)
        {
            Label = label;
            Image = image;
            Tag = tag;
            TipText = tiptext;
        }

        public string Label { get; set; }
        public Image Image { get; set; }
        public object Tag { get; set; }
        public string TipText { get; set; }

        /// <summary>
        /// The handler of a click on the entry's menu item; null for the list's shared handler.
        /// </summary>
        public System.EventHandler ClickEventHandler { get; set; }
    }

    /// <summary>
    /// Named list type for DropDownItem entries, adding nothing to List.
    /// </summary>
    public class DropDownItemList : List<DropDownItem>
    {
        public DropDownItemList()
        {
        }
    }
}
