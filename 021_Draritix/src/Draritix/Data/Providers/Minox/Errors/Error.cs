/*
 * Carries one error entry read from a JSON payload: a code, a type, the message text and the
 * tenant and administration ids it concerns. Both Newtonsoft.Json and System.Text.Json can bind it
 * through the paired attributes.
 */
namespace Draritix.Data.Providers.Minox.Errors
{
    using Newtonsoft.Json;

    using System.Text.Json.Serialization;

    public class Error
    {
        /// <summary>
        /// The code and the type are free strings with no enum mapping, so any value the payload
        /// sends is kept unchanged.
        /// </summary>
        private string message_codeField;

        private string message_typeField;

        private string messageField;

        /// <summary>
        /// The tenant and administration ids are plain ints. An absent key gives 0, which looks the
        /// same as a real id of 0, and a JSON null makes both serializers throw instead of binding.
        /// </summary>
        private int tenant_idField;

        private int administration_idField;

        [Newtonsoft.Json.JsonPropertyAttribute("message_code")]
        [System.Text.Json.Serialization.JsonPropertyName("message_code")]
        public string MessageCode
        {
            get
            {
                return this.message_codeField;
            }
            set
            {
                this.message_codeField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("message_type")]
        [System.Text.Json.Serialization.JsonPropertyName("message_type")]
        public string MessageType
        {
            get
            {
                return this.message_typeField;
            }
            set
            {
                this.message_typeField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("message")]
        [System.Text.Json.Serialization.JsonPropertyName("message")]
        public string Message
        {
            get
            {
                return this.messageField;
            }
            set
            {
                this.messageField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("tenant_id")]
        [System.Text.Json.Serialization.JsonPropertyName("tenant_id")]
        public int TenantId
        {
            get
            {
                return this.tenant_idField;
            }
            set
            {
                this.tenant_idField = value;
            }
        }

        [Newtonsoft.Json.JsonPropertyAttribute("administration_id")]
        [System.Text.Json.Serialization.JsonPropertyName("administration_id")]
        public int AdministrationId
        {
            get
            {
                return this.administration_idField;
            }
            set
            {
                this.administration_idField = value;
            }
        }
    }
}
