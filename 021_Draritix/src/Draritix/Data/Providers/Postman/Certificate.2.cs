/*
 * Maps a client certificate entry. Certificate holds a name, a list of match strings, a passphrase
 * and two nested holders, CertificateKey and CertificateCert, each of which wraps a single src
 * string. No property is marked required, so any of them can be absent or null after
 * deserialization, and the classes only store values without reading any file.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Postman
{
    public class Certificate : Base
    {
        private string _name;
        /// <summary>
        /// Matches is a plain string array, and this class does no matching with it.
        /// </summary>
        private string[] _matches;
        private CertificateKey _key;
        private CertificateCert _cert;
        private string _passphrase;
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
        [JsonProperty("matches")]
        public string[] Matches
        {
            get
            {
                return _matches;
            }

            set
            {
                _matches = value;
            }
        }
        [JsonProperty("key")]
        public CertificateKey Key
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
        [JsonProperty("cert")]
        public CertificateCert Cert
        {
            get
            {
                return _cert;
            }

            set
            {
                _cert = value;
            }
        }
        [JsonProperty("passphrase")]
        public string Passphrase
        {
            get
            {
                return _passphrase;
            }

            set
            {
                _passphrase = value;
            }
        }
    }

    /// <summary>
    /// CertificateKey and CertificateCert have the same single src member but are separate types,
    /// so each one maps its own nested JSON object.
    /// </summary>
    public class CertificateKey : Base
    {
        private string _src;
        [JsonProperty("src")]
        public string Src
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
    }

    public class CertificateCert : Base
    {
        private string _src;
        [JsonProperty("src")]
        public string Src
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
    }
}
