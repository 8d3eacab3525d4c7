/*
 * Maps a script entry whose code lines live in Exec and whose optional external source lives in
 * Src. Exec is read and written through StringToArrayOfStringJsonConverter and Src through
 * UrlJsonConverter, not by default mapping. Id, Type and Name are plain strings.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Postman
{
    public class Script : Base
    {
        private string _id;
        private string _type;
        private string[] _exec;
        private Url _src;
        private string _name;
        [JsonProperty("id")]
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
        [JsonProperty("type")]
        public string Type
        {
            get
            {
                return _type;
            }

            set
            {
                _type = value;
            }
        }
        [JsonProperty("exec")]
        [JsonConverter(typeof(StringToArrayOfStringJsonConverter))]
        public string[] Exec
        {
            get
            {
                return _exec;
            }

            set
            {
                _exec = value;
            }
        }
        [JsonProperty("src")]
        [JsonConverter(typeof(UrlJsonConverter))]
        public Url Src
        {
            get
            {
                return _src;
            }

            set
            {
                _src = value;
            }
        }
        [JsonProperty("name")]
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

        /// <summary>
        /// Prefers "Name (Id)", then Name alone, then Id. Name setup with Id 7 gives "setup (7)",
        /// and Name setup with an empty Id gives "setup". If Name is empty, the result is Id
        /// itself, which can be null.
        /// </summary>
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Id) && !string.IsNullOrEmpty(Name))
                return Name + " (" + Id + ")";
            else if (!string.IsNullOrEmpty(Name))
                return Name;
            else
                return Id;
        }
    }
}
