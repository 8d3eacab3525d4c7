/*
 * Holds a user record read from or written to JSON, with five string fields: id, name, email,
 * web_url and mailbox. Each property wraps a private field and declares the same JSON name for
 * System.Text.Json and Newtonsoft.Json, so either serializer maps the keys the same way. Keys
 * missing from the input leave their properties null, because no field has an initializer.
 */
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.TeamleaderOrbitRegular.Users.Me
{

    public class Root
    {
        /// <summary>
        /// Id is kept as a string, so the identifier is neither parsed nor checked here.
        /// </summary>
        private string _id;
        
        [System.Text.Json.Serialization.JsonPropertyName("id")]
        [Newtonsoft.Json.JsonProperty("id")]
        public string Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }
        
        private string _name;
        
        [System.Text.Json.Serialization.JsonPropertyName("name")]
        [Newtonsoft.Json.JsonProperty("name")]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        
        private string _email;
        
        [System.Text.Json.Serialization.JsonPropertyName("email")]
        [Newtonsoft.Json.JsonProperty("email")]
        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
            }
        }
        
        private string _webUrl;
        
        /// <summary>
        /// The JSON key web_url does not match the C# name WebUrl, so this property depends on the
        /// explicit names in these two attributes.
        /// </summary>
        [System.Text.Json.Serialization.JsonPropertyName("web_url")]
        [Newtonsoft.Json.JsonProperty("web_url")]
        public string WebUrl
        {
            get
            {
                return _webUrl;
            }
            set
            {
                _webUrl = value;
            }
        }
        
        private string _mailbox;
        
        [System.Text.Json.Serialization.JsonPropertyName("mailbox")]
        [Newtonsoft.Json.JsonProperty("mailbox")]
        public string Mailbox
        {
            get
            {
                return _mailbox;
            }
            set
            {
                _mailbox = value;
            }
        }
    }
}
