/*
 * A plain bag of four strings (key, URL, title and description) held in private fields behind
 * get/set properties.
 */
using System.Xml.XPath;

namespace Draritix.Data
{
    public class SiteMapInfo
    {
        private string _key;
        private string _url;
        private string _title;
        private string _description;

        public SiteMapInfo()
        {
        }

        /// <summary>
        /// Setters store the value as given, null or empty included. Every property starts out null
        /// until it is set.
        /// </summary>
        public string Key
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
            }
        }

        public string Url
        {
            get
            {
                return _url;
            }
            set
            {
                _url = value;
            }
        }

        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }
    }
}
