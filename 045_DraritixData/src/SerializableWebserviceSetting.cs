using System;
using System.Xml.Serialization;

namespace Draritix.Data
{
    /// <summary>
    /// A connection made through the Draritix web service.
    /// </summary>
    [Serializable]
    public class SerializableWebserviceSetting : ConnectionSetting
    {
        /// <summary>
        /// URL of the web service.
        /// </summary>
        [XmlAttribute("url")]
        public string Url { get; set; }

        /// <summary>
        /// Encoding of the messages, for example 'Text' or 'Mtom'.
        /// </summary>
        [XmlAttribute("encoding")]
        public string MessageEncoding { get; set; }

        /// <summary>
        /// Whether the messages are compressed.
        /// </summary>
        [XmlAttribute("compression")]
        public WebserviceCompressionType UseCompression { get; set; }

        /// <summary>
        /// URL called to test the connection; the service URL when empty.
        /// </summary>
        [XmlAttribute("testurl")]
        public string TestUrl { get; set; }

        /// <summary>
        /// Whether the connection is tested before use.
        /// </summary>
        [XmlAttribute("test")]
        public bool TestConnection { get; set; }

        /// <summary>
        /// Maximum duration of the test call in milliseconds.
        /// </summary>
        [XmlAttribute("testduration")]
        public int MaxTestDuration { get; set; }

        /// <summary>
        /// Name of the connection on the server behind the web service.
        /// </summary>
        [XmlAttribute("remoteconnection")]
        public string RemoteConnectionName { get; set; }

        /// <inheritdoc/>
        public override ConnectionSetting Clone()
        {
            return (SerializableWebserviceSetting)MemberwiseClone();
        }
    }
}
