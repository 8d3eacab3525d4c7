using System.Drawing;

namespace Draritix.Windows.Forms
{
    /// <summary>
    /// One card of a design list: its key, text, sub-text and image (written from its callers:
    /// DesignListItemCollection, DesignListItemControl, CustomDesignListItem).
    /// </summary>
    public class DesignListItem
    {
        public DesignListItem(string key, string text, string subText = null, Image image = null)
        {
            Key = key;
            Text = text;
            SubText = subText;
            Image = image;
        }

        public string Key { get; set; }

        public string Text { get; set; }

        public string SubText { get; set; }

        public Image Image { get; set; }
    }
}
