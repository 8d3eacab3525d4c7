// The NuGet package specification (.nuspec) as 052's Nuget/Package.cs builds it and XmlSerializer writes it: written
// from its callers (no file of the first commit holds these classes), with the element and attribute names of the
// nuspec schema.
using System.Xml.Serialization;

namespace Draritix.Deploy
{
    [XmlRoot("package", Namespace = Namespace)]
    [XmlType(Namespace = Namespace)]
    public class package
    {
        public const string Namespace = "http://schemas.microsoft.com/packaging/2013/05/nuspec.xsd";

        public packageMetadata metadata { get; set; }

        [XmlArrayItem("file", IsNullable = false)]
        public packageFile[] files { get; set; }
    }

    [XmlType(Namespace = package.Namespace)]
    public class packageMetadata
    {
        public string id { get; set; }
        public string version { get; set; }
        public string title { get; set; }
        public string authors { get; set; }
        public string owners { get; set; }
        public string licenseUrl { get; set; }
        public string projectUrl { get; set; }
        public string iconUrl { get; set; }
        public bool requireLicenseAcceptance { get; set; }

        [XmlIgnore]
        public bool requireLicenseAcceptanceSpecified { get; set; }

        public string description { get; set; }
        public string releaseNotes { get; set; }
        public string copyright { get; set; }
        public string tags { get; set; }
        public packageMetadataDependencies dependencies { get; set; }

        [XmlAttribute]
        public string minClientVersion { get; set; }
    }

    [XmlType(Namespace = package.Namespace)]
    public class packageMetadataDependencies
    {
        [XmlElement("dependency", typeof(dependency))]
        [XmlElement("group", typeof(dependencyGroup))]
        public object[] Items { get; set; }
    }

    [XmlType(Namespace = package.Namespace)]
    public class dependencyGroup
    {
        [XmlElement("dependency")]
        public dependency[] dependencyList { get; set; }

        [XmlAttribute]
        public string targetFramework { get; set; }
    }

    [XmlType(Namespace = package.Namespace)]
    public class dependency
    {
        [XmlAttribute]
        public string id { get; set; }

        [XmlAttribute]
        public string version { get; set; }

        /// <summary>
        /// The project file that names the dependency (not written).
        /// </summary>
        [XmlIgnore]
        public string projectFile { get; set; }

        /// <summary>
        /// The target framework for which the project names it (not written).
        /// </summary>
        [XmlIgnore]
        public string targetFrameWork { get; set; }
    }

    [XmlType(Namespace = package.Namespace)]
    public class packageFile
    {
        [XmlAttribute]
        public string src { get; set; }

        [XmlAttribute]
        public string target { get; set; }

        [XmlAttribute]
        public string exclude { get; set; }
    }
}
