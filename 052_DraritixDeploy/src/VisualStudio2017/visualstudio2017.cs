/*
 * These classes map an SDK-style project file for XmlSerializer. Project is the root and holds a
 * Sdk attribute plus ordered lists of PropertyGroup and ItemGroup elements. Each ItemGroup in turn
 * holds a list of PackageReference entries. Every value is kept as a string, so reading and
 * rewriting a file passes settings through without parsing them. The roots declare no XML
 * namespace, which matches project files that omit xmlns.
 */
using System.Xml.Serialization;

namespace Draritix.Deploy.VisualStudio2017
{
  /// <summary>
  /// Unlike the 2015 Import type, no namespace is given, so this only matches elements without an
  /// xmlns.
  /// </summary>
  [System.Xml.Serialization.XmlRoot(ElementName = "PropertyGroup")]
  public class PropertyGroup
  {
    /// <summary>
    /// Every setting is raw text: booleans such as SignAssembly stay "true" or "false" strings, and
    /// nothing is validated or converted.
    /// </summary>
    private string targetFrameworkField;
    private string signAssemblyField;
    private string assemblyOriginatorKeyFileField;
    private string delaySignField;
    private string documentationFileField;
    private string outputPathField;
    private string generateAssemblyInfoField;
    private string configurationsField;
    private string platformsField;
    private string generateSerializationAssembliesField;
    /// <summary>
    /// A null field leaves its element or attribute out when serialized, so unset settings do not
    /// appear as empty tags.
    /// </summary>
    private string conditionField;

    [System.Xml.Serialization.XmlElementAttribute(ElementName = "TargetFramework")]
    public string TargetFramework
    {
      get
      {
        return this.targetFrameworkField;
      }
      set
      {
        this.targetFrameworkField = value;
      }
    }

    [System.Xml.Serialization.XmlElementAttribute(ElementName = "SignAssembly")]
    public string SignAssembly
    {
      get
      {
        return signAssemblyField;
      }
      set
      {
        this.signAssemblyField = value;
      }
    }

    [System.Xml.Serialization.XmlElementAttribute(ElementName = "AssemblyOriginatorKeyFile")]
    public string AssemblyOriginatorKeyFile
    {
      get
      {
        return this.assemblyOriginatorKeyFileField;
      }
      set
      {
        this.assemblyOriginatorKeyFileField = value;
      }
    }

    [System.Xml.Serialization.XmlElementAttribute(ElementName = "DelaySign")]
    public string DelaySign
    {
      get
      {
        return this.delaySignField;
      }
      set
      {
        this.delaySignField = value;
      }
    }

    [System.Xml.Serialization.XmlElementAttribute(ElementName = "DocumentationFile")]
    public string DocumentationFile
    {
      get
      {
        return this.documentationFileField;
      }
      set
      {
        this.documentationFileField = value;
      }
    }

    [System.Xml.Serialization.XmlElementAttribute(ElementName = "OutputPath")]
    public string OutputPath
    {
      get
      {
        return this.outputPathField;
      }
      set
      {
        this.outputPathField = value;
      }
    }

    [System.Xml.Serialization.XmlElementAttribute(ElementName = "GenerateAssemblyInfo")]
    public string GenerateAssemblyInfo
    {
      get
      {
        return this.generateAssemblyInfoField;
      }
      set
      {
        this.generateAssemblyInfoField = value;
      }
    }

    [System.Xml.Serialization.XmlElementAttribute(ElementName = "Configurations")]
    public string Configurations
    {
      get
      {
        return this.configurationsField;
      }
      set
      {
        this.configurationsField = value;
      }
    }

    [System.Xml.Serialization.XmlElementAttribute(ElementName = "Platforms")]
    public string Platforms
    {
      get
      {
        return this.platformsField;
      }
      set
      {
        this.platformsField = value;
      }
    }

    [System.Xml.Serialization.XmlElementAttribute(ElementName = "GenerateSerializationAssemblies")]
    public string GenerateSerializationAssemblies
    {
      get
      {
        return this.generateSerializationAssembliesField;
      }
      set
      {
        this.generateSerializationAssembliesField = value;
      }
    }

    /// <summary>
    /// Condition is written as an attribute of the PropertyGroup element, not as a child element
    /// like the other members.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "Condition")]
    public string Condition
    {
      get
      {
        return this.conditionField;
      }
      set
      {
        this.conditionField = value;
      }
    }
  }

  /// <summary>
  /// Include holds the package name, and the version may appear either as an attribute or as a
  /// child element.
  /// </summary>
  [System.Xml.Serialization.XmlRoot(ElementName = "PackageReference")]
  public class PackageReference
  {
    private string includeField;
    private string versionField;
    /// <summary>
    /// Two separate fields back the two Version forms, so either form round-trips; if both are set,
    /// both are written.
    /// </summary>
    private string versionAttributeField;

    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "Include")]
    public string Include
    {
      get
      {
        return this.includeField;
      }
      set
      {
        this.includeField = value;
      }
    }

    /// <summary>
    /// The child element uses no namespace, like the other members.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute(ElementName = "Version")]
    public string VersionElement
    {
      get
      {
        return this.versionField;
      }
      set
      {
        this.versionField = value;
      }
    }

    /// <summary>
    /// It shares the XML name "Version" with VersionElement but is an attribute, so the serializer
    /// tells the two apart by node kind.
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "Version")]
    public string VersionAttribute
    {
      get
      {
        return this.versionAttributeField;
      }
      set
      {
        this.versionAttributeField = value;
      }
    }
  }

  [System.Xml.Serialization.XmlRoot(ElementName = "ItemGroup")]
  public class ItemGroup
  {
    private string conditionField;
    /// <summary>
    /// Because the list is mapped with XmlElement, each PackageReference is a direct repeated child
    /// of ItemGroup with no wrapper element; a null list writes no children.
    /// </summary>
    private System.Collections.Generic.List<PackageReference> packageReferenceField;

    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "Condition")]
    public string Condition
    {
      get
      {
        return this.conditionField;
      }
      set
      {
        this.conditionField = value;
      }
    }

    [System.Xml.Serialization.XmlElementAttribute(ElementName = "PackageReference")]
    public System.Collections.Generic.List<PackageReference> PackageReference
    {
      get
      {
        return this.packageReferenceField;
      }
      set
      {
        this.packageReferenceField = value;
      }
    }
  }

  [System.Xml.Serialization.XmlRoot(ElementName = "Project")]
  public class Project
  {
    /// <summary>
    /// The lists keep document order, so several PropertyGroup elements, for example one per
    /// Condition, become separate entries in the order they appear.
    /// </summary>
    private System.Collections.Generic.List<PropertyGroup> propertyGroupField;
    private System.Collections.Generic.List<ItemGroup> itemGroupField;
    private string sdkField;

    /// <summary>
    /// Child elements with other names, such as Import or Target, have no member here;
    /// XmlSerializer ignores unknown elements by default, so they are dropped when a file is read
    /// and written back.
    /// </summary>
    [XmlElement(ElementName = "PropertyGroup")]
    public System.Collections.Generic.List<PropertyGroup> PropertyGroup
    {
      get
      {
        return this.propertyGroupField;
      }
      set
      {
        this.propertyGroupField = value;
      }
    }

    [XmlElement(ElementName = "ItemGroup")]
    public System.Collections.Generic.List<ItemGroup> ItemGroup
    {
      get
      {
        return this.itemGroupField;
      }
      set
      {
        this.itemGroupField = value;
      }
    }

    /// <summary>
    /// The Sdk attribute on the root selects the project SDK, for example "Microsoft.NET.Sdk".
    /// </summary>
    [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "Sdk")]
    public string Sdk
    {
      get
      {
        return this.sdkField;
      }
      set
      {
        this.sdkField = value;
      }
    }
  }
}
