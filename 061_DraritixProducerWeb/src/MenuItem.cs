/*
 * Plain settable data for one menu entry; nothing here checks or fills in any of its strings.
 */
namespace Draritix.Producer.Web
{
    public class MenuItem
    {
        public string Label { get; set; }

        public string IconUrl { get; set; }

        public string Function { get; set; }

        public string Application { get; set; }

        public string Module { get; set; }

    }
}
