using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Xml.Schema;

using Draritix.Basics;

using Newtonsoft.Json;

using SystemJson = System.Text.Json.Serialization;
using SysXml = System.Xml.Serialization;


namespace Draritix.Data;

/// <summary>
/// XML database column definition.
/// </summary>
[Serializable]
[JsonDocumentation("Specification of one column of an XML-sourced table: its XML path and type, an optional data format, and how its value is fetched.", Title = "XML Database Column", AvailableSince = "17.32")]
public class XmlDatabaseColumnDefinition
  : DatabaseColumn
{
  // ReSharper disable FieldCanBeMadeReadOnly.Local
  // ReSharper disable InconsistentNaming

  private const           string trimReturnElementString = "/";
  private const           char   trimReturnElementChar   = '/';
  private static readonly char[] trimReturnElement       = new[] { trimReturnElementChar };

  private static readonly string?[] XmlTypeCodeNames = createXmlTypeCodeNames();

  private static int totalDefinitionCount;

  private string? _sourcePath;

  // ReSharper restore InconsistentNaming
  // ReSharper restore FieldCanBeMadeReadOnly.Local

  /// <summary>
  /// Returns the column-name with all namespace elements before a column reference, i.e. the 'dc:' in '/dc:name' removed.
  /// Column references, i.e. '/@' at arbitrary indexes are being preserved.
  /// </summary>
  /// <param name="xmlNameTarget">Comlum reference.</param>
  /// <returns>Column name without namespaces in path.</returns>
  internal static string removeNamespacePrefixInXmlName(string? xmlNameTarget)
  {
    // A null or empty name comes back unchanged, so a null input returns null.
    if (string.IsNullOrEmpty(xmlNameTarget))
    {
      return xmlNameTarget;
    }

    // Only the first ':' counts: "dc:name" gives "name". A name holding a second ':' keeps
    // everything after the first one.
    var pos = xmlNameTarget.IndexOf(':');

    // A result of -1 means there is no prefix. A result of 0 means the name starts with ':' and
    // has no prefix text, so it is also kept as is.
    if (pos <= 0)
    {
      return xmlNameTarget;
    }

    return (xmlNameTarget[0] == '@' ? "@" : "") + xmlNameTarget[(pos + 1)..];
  }

  /// <summary>
  /// Constructor, for data definition language.
  /// </summary>
  public XmlDatabaseColumnDefinition()
    : base(
        owner,
        executionOptionsClass,
        null,
        null,
        null,
        null)
  {
    // Gives XmlName a non-null value for serializers that create the object first and fill in
    // properties afterwards.
    XmlName   = "unset";
  }

  /// <summary>
  /// Constructor.
  /// </summary>
  public XmlDatabaseColumnDefinition(
    GlobalState?     owner,
    ExecutionOptions executionOptions,
    int              newPosition,
    string           nameXmlCasing,
    string?          dotnetDataType,
    string?          databaseDataType,
    string?          xmlPath,          // Xml path relative to Xml element which returns a set.
    System.Xml.Schema.XmlTypeCode xmlType,
    int?             maxLengthCharacters,
    int?             scale,
    int?             precision,
    string?          labelSingular = null,
    string?          documentation = null,
    bool?            nullable = null,
    bool             postProcessGetValue = false, // NEED: Prevents caching or post processing.
    XmlGetValueDelegate getValue = null!,
    DataFormat?      dataFormat = null,
    string?          customDataFormat = null,
    string?          origin = null)
    : base(
      owner,
      executionOptions,
      nameXmlCasing,
      dotnetDataType,
      databaseDataType,
      nullable,
      entityName: null,  // No technical name for conversion to entity names.
      assumeDefaults: true,
      singular: labelSingular,
      capacity: maxLengthCharacters,
      precision: precision,
      scale: scale,
      origin: origin,
      position: newPosition)
  {
    // Traces before the properties are set, so the log line does not depend on the path being
    // valid.
    traceCreation(owner, executionOptions);

    // Must go through the setter, not the field, so the '//' check runs and both derived paths are
    // computed.
    SourcePath                 = xmlPath;
    // A null delegate makes the column non-virtual and keeps it out of the post-process list in a
    // collection.
    GetValue                   = getValue;
    XmlName                    = nameXmlCasing;
    XmlType                    = xmlType;
    DataFormat                 = dataFormat;
    CustomDataFormat           = customDataFormat;
    PostProcessGetValue        = postProcessGetValue;
  }

  private void traceCreation(GlobalState? owner, ExecutionOptions executionOptions)
  {
    // Interlocked keeps the numbers unique when columns are created on several threads. The
    // counter is shared by every instance and is never reset.
    var counter = Interlocked.Increment(ref totalDefinitionCount);

    DraritixTrace.WriteLine(owner, executionOptions, $"Creating XML database column #{counter:N0}. (1)", "itgenxdn003", LoggingLevel.Debug);
  }

  /// <summary>
  /// Provides additional information regarding the source, in this case the XML type.
  /// </summary>
  [JsonDocumentation("Additional information describing the source of the column's data: the XML type of the source element, as text.", Example = "String", AvailableSince = "17.32")]
  [JsonProperty("SourceAdditionalInfo1")]
  [SystemJson.JsonPropertyName("SourceAdditionalInfo1")]
  [SysXml.XmlElement(ElementName = "SourceAdditionalInfo1")]
  public override string SourceAdditionalInfo1
  {
    get
    {
      // Casting the enum to int allows a direct array lookup instead of calling Enum.ToString on
      // every read.
      var xmlTypeCode = (int)XmlType;

      // Values outside the enum's defined range, for example from a cast or a deserialized number,
      // fall back to ToString.
      if (xmlTypeCode < 0 || xmlTypeCode >= XmlTypeCodeNames.Length)
      {
        return XmlType.ToString();
      }

      // Array slots between defined enum values stay null, so those values also fall back to
      // ToString.
      return XmlTypeCodeNames[xmlTypeCode] ?? XmlType.ToString();
    }
  }

  private static string?[] createXmlTypeCodeNames()
  {
    // The array is sized by the largest defined value, not by the number of values, so each code
    // can index its own slot.
    var values = (XmlTypeCode[])Enum.GetValues(typeof(XmlTypeCode));
    var max    = values.Max(d => (int)d);
    var rc     = new string?[max + 1];

    foreach (var xmlTypeCode in values)
    {
      // Each defined value stores its name once. Every later lookup reuses that string.
      rc[(int)xmlTypeCode] = xmlTypeCode.ToString();
    }

    return rc;
  }

  /// <summary>
  /// XPath of the column's value within the source XML element.
  /// </summary>
  [JsonDocumentation("XPath of the column's value within the source XML element. Never contains '//'.", Example = "/Invoice/Date", AvailableSince = "17.32")]
  [JsonProperty("SourcePath")]
  [SystemJson.JsonPropertyName("SourcePath")]
  [SysXml.XmlElement(ElementName = "SourcePath")]
  public override string SourcePath
  {
    get => _sourcePath!;

    set
    {
      // A null or empty path skips the check and is stored as is; the derived paths then become
      // null or empty too.
      if (!string.IsNullOrEmpty(value))
      {
        // Rejects any '//' anywhere in the path, including inside a predicate.
        if (value.Contains("//"))
        {
          throw new DraritixSystemException(
            owner,
            executionOptionsClass,
            "itgenxdn001",
            $"XPath may not contain wild card matches in the form of '//'.",
            $"Provide an XPath different from '{value}'.");
        }
      }

      // Both derived paths are recomputed on every set, so they never go stale relative to
      // SourcePath.
      _sourcePath = value;

      // TrimEnd removes every trailing '/': "/Invoice/Date/" gives "/Invoice/Date".
      SourcePathTrimTrailingSlash = _sourcePath?.TrimEnd(trimReturnElement);
      // Namespaces are stripped before trimming: "/dc:Invoice/dc:Date/" gives "/Invoice/Date".
      SourcePathTrimTrailingSlashNoNamespace = removeNamespacePrefixInXmlPath(_sourcePath)?.TrimEnd(trimReturnElement);
    }
  }

  [return: NotNullIfNotNull(nameof(path))]
  private static string? removeNamespacePrefixInXmlPath(string? path)
  {
    // The null and empty inputs handled here are what the NotNullIfNotNull contract above covers.
    if (string.IsNullOrEmpty(path))
    {
      return path;
    }

    // A path with no ':' is returned unchanged and is not split.
    if (!path.Contains(':'))
    {
      return path;
    }

    // When there is a namespace, we need to walk the path using split.

    var split     = path.Split(trimReturnElementChar);
    // Splitting "/a:x/a:y" gives "", "a:x", "a:y". The leading empty segment keeps the leading '/'
    // when the segments are joined again with '/'.
    var newPath   = StringifyFormat.JoinNull(trimReturnElementString, split.Select(d => removeNamespacePrefixInXmlName(d)));

    return newPath;
  }

  /// <summary>
  /// Contains the SourcePath with a trailing slash removed.
  /// </summary>
  [JsonDocumentation("'SourcePath' with a trailing '/' removed. Excluded from JSON: derived from 'SourcePath'.", AvailableSince = "22.0")]
  [Newtonsoft.Json.JsonIgnore]
  [SystemJson.JsonIgnore]
  [SysXml.XmlIgnore]
  public string? SourcePathTrimTrailingSlash { get; private set; }

  /// <summary>
  /// Contains the SourcePath with a trailing slash removed and namespace removed.
  /// </summary>
  [JsonDocumentation("'SourcePath' with a trailing '/' and any namespace prefix removed. Excluded from JSON: derived from 'SourcePath'.", AvailableSince = "22.0")]
  [Newtonsoft.Json.JsonIgnore]
  [SystemJson.JsonIgnore]
  [SysXml.XmlIgnore]
  public string? SourcePathTrimTrailingSlashNoNamespace { get; private set; }

  /// <summary>
  /// Name as available in the Xml.
  /// </summary>
  [JsonDocumentation("Name of the column in XML casing, as it appears in the source XML.", Example = "InvoiceDate", AvailableSince = "17.32")]
  [JsonProperty("XmlName")]
  [SystemJson.JsonPropertyName("XmlName")]
  [SysXml.XmlElement(ElementName = "XmlName")]
  public string XmlName { get; set; }

  /// <summary>
  /// XML Type of the source element.
  /// </summary>
  [JsonDocumentation("XML Schema type of the source element.", Example = "String", AvailableSince = "17.32")]
  [JsonProperty("XmlType")]
  [SystemJson.JsonPropertyName("XmlType")]
  [SysXml.XmlElement(ElementName = "XmlType")]
  public XmlTypeCode XmlType { get; set; }

  /// <summary>
  /// Function that is being called immediately when requesting a value.
  /// </summary>
  [JsonDocumentation("Delegate that fetches the column's value. Excluded from JSON: a .NET delegate cannot be serialized.", AvailableSince = "17.32")]
  [JsonIgnore] // Not serializable, because a delegate is used.
  [SystemJson.JsonIgnore] // Not serializable, because a delegate is used.
  [SysXml.XmlIgnore]
  public XmlGetValueDelegate GetValue { get; set; } = null!;

  /// <summary>
  /// How to serialize the value of the column - if at all.
  /// </summary>
  [JsonDocumentation("Data format applied to the column's value. Absent means no format is applied.", AvailableSince = "17.32")]
  [JsonProperty("DataFormat")]
  [SystemJson.JsonPropertyName("DataFormat")]
  [SysXml.XmlElement(ElementName = "DataFormat")]
  public DataFormat? DataFormat { get; set; }

  /// <summary>
  /// Custom data format to use to serialize the value.
  /// </summary>
  [JsonDocumentation("Custom data format applied to the column's value, when 'DataFormat' names a custom format. Absent otherwise.", AvailableSince = "22.0")]
  [JsonProperty("CustomDataFormat")]
  [SystemJson.JsonPropertyName("CustomDataFormat")]
  [SysXml.XmlElement(ElementName = "CustomDataFormat")]
  public string? CustomDataFormat
  {
    // A plain auto-property. It is only meaningful together with DataFormat.
    get;
    set;
  }

  /// <summary>
  /// Whether the value is post processed when retrieved.
  /// </summary>
  [JsonDocumentation("Whether the column's value is post-processed, which prevents it from being cached; set when a client-side filter influences the results.", Example = "false", AvailableSince = "17.32")]
  [JsonProperty("PostProcessGetValue")]
  [SystemJson.JsonPropertyName("PostProcessGetValue")]
  [SysXml.XmlElement(ElementName = "PostProcessGetValue")]
  public bool PostProcessGetValue { get; set; }

  /// <summary>
  /// Whether or not the column is virtual, i.e. not in Xml but calculated.
  /// </summary>
  [JsonDocumentation("Whether the column is virtual (calculated): true when 'GetValue' names a delegate.", Example = "false", AvailableSince = "22.0")]
  [JsonProperty("IsVirtualField")]
  [SystemJson.JsonPropertyName("IsVirtualField")]
  [SysXml.XmlElement(ElementName = "IsVirtualField")]
  public override bool IsVirtualField => GetValue != null;

  /// <summary>
  /// Clones.
  /// </summary>
  public XmlDatabaseColumnDefinition Clone(GlobalState? owner, ExecutionOptions executionOptions) =>
    new(
      owner,
      executionOptions,
      Position,
      XmlName,
      DotnetDataTypeChecked,
      DatabaseDataType,
      SourcePath,
      XmlType,
      MaximumLengthCharacters,
      Scale,
      Precision,
      LabelSingular,
      Documentation,
      Nullable,
      PostProcessGetValue,
      GetValue,
      DataFormat,
      CustomDataFormat,
      Origin)
    {
      HoldsLocalMoment   = HoldsLocalMoment,
      TextDateFormat     = TextDateFormat,
      IsPseudoColumn     = IsPseudoColumn,
      DiscretionType     = DiscretionType,
      IsDiscretionMasked = IsDiscretionMasked,
    };

  /// <summary>
  /// Clones with a new id.
  /// </summary>
  public XmlDatabaseColumnDefinition Clone(GlobalState? owner, ExecutionOptions executionOptions, int newPosition) =>
    new(
      owner,
      executionOptions,
      newPosition,
      XmlName,
      DotnetDataTypeChecked,
      DatabaseDataType,
      SourcePath,
      XmlType,
      MaximumLengthCharacters,
      Scale,
      Precision,
      LabelSingular,
      Documentation,
      Nullable,
      PostProcessGetValue,
      GetValue,
      DataFormat,
      CustomDataFormat,
      Origin)
        {
          HoldsLocalMoment   = HoldsLocalMoment,
          TextDateFormat     = TextDateFormat,
          IsPseudoColumn     = IsPseudoColumn,
          DiscretionType     = DiscretionType,
          IsDiscretionMasked = IsDiscretionMasked,
        };

  /// <summary>
  /// Clones databasecolumn.
  /// </summary>
  public DatabaseColumn CloneAsDatabaseColumn(GlobalState? owner, ExecutionOptions executionOptions) =>
    base.Clone(
      owner,
      executionOptions);
}
