// The images of the Query Tool's Properties.Resources that its utility reads (its .resx and image files are not part of the
// source): each is one shared blank image of its type, as 062's placeholders are, so the window runs with empty icons.
namespace Draritix.Producer.QueryTool.Properties {

    internal static class Resources {

        private static System.Drawing.Bitmap blankBitmap;

        private static System.Drawing.Icon blankIcon;

        /// <summary>
        ///   The shared blank image that stands for every image that the source does not hold.
        /// </summary>
        private static System.Drawing.Bitmap BlankBitmap {
            get { return blankBitmap ?? (blankBitmap = new System.Drawing.Bitmap(16, 16)); }
        }

        /// <summary>
        ///   The shared blank icon, made from the blank image.
        /// </summary>
        private static System.Drawing.Icon BlankIcon {
            get { return blankIcon ?? (blankIcon = System.Drawing.Icon.FromHandle(BlankBitmap.GetHicon())); }
        }

        internal static System.Drawing.Icon Draritix_Producer_QueryTool => BlankIcon;

        internal static System.Drawing.Bitmap sql_query_32 => BlankBitmap;

        internal static System.Drawing.Bitmap draritix_querytool => BlankBitmap;

        internal static System.Drawing.Bitmap feedback_query_tool_413x78 => BlankBitmap;
    }
}
