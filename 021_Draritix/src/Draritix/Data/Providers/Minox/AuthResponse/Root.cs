/*
 * Holds the token returned by an authentication call, together with its issue, not-before and
 * expiry times and a dn string. Only Newtonsoft.Json attributes are present, so the snake-free key
 * names map through Newtonsoft.Json alone.
 */
namespace Draritix.Data.Providers.Minox.AuthResponse
{
    using System;
    using Newtonsoft.Json;
    
    public class Root
    {
        private string tokenField;
        
        /// <summary>
        /// The three time fields need a value that Newtonsoft.Json can read as a DateTime, such as
        /// an ISO 8601 string. An absent key leaves DateTime.MinValue, which compares earlier than
        /// any real time.
        /// </summary>
        private System.DateTime iatField;
        
        private System.DateTime nbfField;
        
        private System.DateTime expField;
        
        private string dnField;
        
        /// <summary>
        /// The token is kept as the raw string received; this class does not decode it or check it
        /// against the stored times.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("token")]
        public string Token
        {
            get
            {
                return this.tokenField;
            }
            set
            {
                this.tokenField = value;
            }
        }
        
        [Newtonsoft.Json.JsonPropertyAttribute("iat")]
        public System.DateTime IssuedAt
        {
            get
            {
                return this.iatField;
            }
            set
            {
                this.iatField = value;
            }
        }
        
        [Newtonsoft.Json.JsonPropertyAttribute("nbf")]
        public System.DateTime NotBefore
        {
            get
            {
                return this.nbfField;
            }
            set
            {
                this.nbfField = value;
            }
        }
        
        [Newtonsoft.Json.JsonPropertyAttribute("exp")]
        public System.DateTime ExpiresAt
        {
            get
            {
                return this.expField;
            }
            set
            {
                this.expField = value;
            }
        }
        
        [Newtonsoft.Json.JsonPropertyAttribute("dn")]
        public string DistinguishedName
        {
            get
            {
                return this.dnField;
            }
            set
            {
                this.dnField = value;
            }
        }
    }
}
