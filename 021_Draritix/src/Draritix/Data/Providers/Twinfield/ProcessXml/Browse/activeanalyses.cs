using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.ProcessXml.Browse
{
    /// <summary>
    /// The active analyses of an office as the read of type activeanalysis answers them, with the members that
    /// LoadBrowseActiveAnalyses reads; like the browse classes beside it, each element is named as its member in lower case.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class activeanalyses
    {
        [XmlElement("activeanalysis")]
        public activeanalysis[] activeanalysis { get; set; }
    }

    /// <summary>
    /// An active analysis: its code, names, status and the browse settings it applies to.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class activeanalysis
    {
        [XmlElement("code")]
        public string Code { get; set; }

        [XmlElement("name")]
        public string Name { get; set; }

        [XmlElement("shortname")]
        public string ShortName { get; set; }

        [XmlElement("status")]
        public string Status { get; set; }

        [XmlElement("browsesettings")]
        public activeanalysisBrowseSettings BrowseSettings { get; set; }
    }

    /// <summary>
    /// The browse settings of an active analysis: its office and the browse code.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class activeanalysisBrowseSettings
    {
        [XmlElement("office")]
        public string Office { get; set; }

        [XmlElement("code")]
        public activeanalysisBrowseSettingsCode Code { get; set; }
    }

    /// <summary>
    /// The browse code of active analysis settings, with its names.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class activeanalysisBrowseSettingsCode
    {
        [XmlText]
        public string Code { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("shortname")]
        public string ShortName { get; set; }
    }
}
