/*
 * Carries an Ajax JSON reply: column titles and class names, rows as object arrays, and language
 * fields, named as their JSON keys.
 */
using System.Web;

namespace Draritix.Producer.Web.Models
{
    public class JsonAjaxColumn
    {
        public string title { get; set; }
        public string className { get; set; }
    }

    public class JsonAjaxResult
    {
        public JsonAjaxColumn[] columns { get; set; }

        public object[][] data { get; set; }

        public string lang { get; set; }

        public string languagePackUrl { get; set; }
    }

}
