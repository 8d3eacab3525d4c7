/*
 * Holds one loaded add-in together with its origin, assembly and instance.
 */
using System.Reflection;
using System.Xml.Serialization;

// ReSharper disable once CheckNamespace
// ReSharper disable once InconsistentNaming
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The public parameterless constructor lets XmlSerializer create instances. Only Name, Bytes
    /// and Checksum are serialized, and the XmlIgnore members are runtime-only state.
    /// </summary>
    [System.Serializable]
    public class AddInCache
    {
        public AddInCache()
        {
        }

        public AddInCache(
            object origin,
            Assembly assembly,
            IProducerAddIn addin)
        {
            Origin = origin;
            Assembly = assembly;
            AddIn = addin;
        }

        [XmlIgnore]
        public object Origin { get; set; }

        [XmlIgnore]
        public Assembly Assembly { get; set; }

        public string Name { get; set; }

        public byte[] Bytes { get; set; }

        public string Checksum { get; set; }

        [XmlIgnore]
        public string FileName { get; set; }

        [XmlIgnore]
        public IProducerAddIn AddIn { get; set; }

        [XmlIgnore]
        public bool IsInitialized { get; set; }
    }
}
