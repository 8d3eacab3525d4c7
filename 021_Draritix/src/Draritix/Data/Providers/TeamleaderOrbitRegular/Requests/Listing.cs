/*
 * Builds a JSON request body with three parts: a filter, an order list and a page. Each property
 * carries the same lowercase name for both System.Text.Json and Newtonsoft.Json, so either
 * serializer writes the same keys. Filter and Order start as empty objects, while Page stays null
 * until the caller sets it.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.TeamleaderOrbitRegular.Requests
{
    /// <summary>
    /// Filter has no members, so a default instance serializes as an empty JSON object.
    /// </summary>
    public class Filter
    {
    }

    /// <summary>
    /// Page pairs a page size with a page number. Neither setter checks its value, so zero or
    /// negative numbers pass through unchanged.
    /// </summary>
    public class Page
    {
        private int _size;
        
        [System.Text.Json.Serialization.JsonPropertyName("size")]
        [Newtonsoft.Json.JsonProperty("size")]
        public int Size
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
            }
        }
        
        private int _number;
        
        [System.Text.Json.Serialization.JsonPropertyName("number")]
        [Newtonsoft.Json.JsonProperty("number")]
        public int Number
        {
            get
            {
                return _number;
            }
            set
            {
                _number = value;
            }
        }
    }

    public class Root
    {
        /// <summary>
        /// Because this field is initialized, Root.Filter is never null unless the caller assigns
        /// null.
        /// </summary>
        private Filter _filter = new Filter();
        
        [System.Text.Json.Serialization.JsonPropertyName("filter")]
        [Newtonsoft.Json.JsonProperty("filter")]
        public Filter Filter
        {
            get
            {
                return _filter;
            }
            set
            {
                _filter = value;
            }
        }
        
        /// <summary>
        /// The elements are typed as object, so any serializable entry can be added. With no
        /// entries the list serializes as [].
        /// </summary>
        private List<object> _order = new List<object>();
        
        [System.Text.Json.Serialization.JsonPropertyName("order")]
        [Newtonsoft.Json.JsonProperty("order")]
        public List<object> Order
        {
            get
            {
                return _order;
            }
            set
            {
                _order = value;
            }
        }
        
        /// <summary>
        /// Unlike _filter and _order, _page has no initializer.
        /// </summary>
        private Page _page;
        
        [System.Text.Json.Serialization.JsonPropertyName("page")]
        [Newtonsoft.Json.JsonProperty("page")]
        public Page Page
        {
            get
            {
                return _page;
            }
            set
            {
                _page = value;
            }
        }
    }
}
