using System;
using System.Collections.Generic;

using Newtonsoft.Json;

namespace Draritix.Deploy.Runtime.CustomerService
{
    /// <summary>
    /// Series of messages to show to the user.
    /// </summary>
    public sealed class UserMessages
    {
        /// <summary>
        /// Type of response message.
        /// </summary>
        [JsonProperty("MetadataType")]
        public string MetadataType { get; } = typeof(UserMessages).FullName;

        private List<UserMessage> messages;
        private MyInformation myInformation;

        /// <summary>
        /// Constructor.
        /// </summary>
        public UserMessages()
        {
            // Starts with no caller information, so readers must check MyInformation for null.
            MyInformation = null;
            // Starts with an empty list so that a fresh instance can be iterated without a null
            // check.
            Messages = new List<UserMessage>();
        }

        /// <summary>
        /// The messages to be shown.
        /// </summary>
        [JsonProperty("Messages")]
        public List<UserMessage> Messages
        {
            // The setter accepts null, so a payload carrying "Messages": null replaces the empty
            // list with null.
            get => messages;
            set => messages = value;
        }

        /// <summary>
        /// Optional information about the user requesting the message.
        /// </summary>
        [JsonProperty("MyInformation")]
        public MyInformation MyInformation
        {
            get => myInformation;
            set => myInformation = value;
        }
    }
}
