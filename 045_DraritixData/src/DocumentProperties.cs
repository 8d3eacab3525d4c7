using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;

namespace Draritix.Data;

/// <summary>
/// The property names a driver can fill in for a document, and the XML schema that
/// describes them to the search platform.
///
/// A driver sets the properties that apply to a particular document and leaves out the
/// rest. The names below are an advice, not a constraint.
/// </summary>
public static class DocumentProperties
{
  /// <summary>
  /// Prefix used for the properties specific to Draritix. The standard properties are
  /// in the System.* namespace of the platform.
  /// </summary>
  public const string Prefix = "Draritix.Drive.";

  // -------------------------------------------------------------------------------
  // Standard properties.
  // -------------------------------------------------------------------------------

  /// <summary>
  /// Author(s) of the document.
  /// </summary>
  public const string Author = "System.Author";

  /// <summary>
  /// Person or program that made the last change to the document.
  /// </summary>
  public const string LastAuthor = "System.LastAuthor";

  /// <summary>
  /// Title of the document.
  /// </summary>
  public const string Title = "System.Title";

  /// <summary>
  /// Description of the document.
  /// </summary>
  public const string Comment = "System.Comment";

  /// <summary>
  /// Keywords of the document.
  /// </summary>
  public const string Keywords = "System.Keywords";

  /// <summary>
  /// Category of the document.
  /// </summary>
  public const string Category = "System.Category";

  /// <summary>
  /// Natural language of the document (two letter ISO 639-1 code, e.g. nl or en).
  /// </summary>
  public const string Language = "System.Language";

  /// <summary>
  /// Number of pages of the document.
  /// </summary>
  public const string PageCount = "System.Document.PageCount";

  /// <summary>
  /// MIME type of the document (e.g. application/pdf).
  /// </summary>
  public const string MimeType = "System.MIMEType";

  /// <summary>
  /// Status of the document (e.g. Draft, Approved).
  /// </summary>
  public const string Status = "System.ContentStatus";

  /// <summary>
  /// Priority of the document (one of Low, Normal, High).
  /// </summary>
  public const string Priority = "System.Priority";

  /// <summary>
  /// Project the document belongs to.
  /// </summary>
  public const string Project = "System.Project";

  /// <summary>
  /// Owner of the document, e.g. the employee at a personnel file.
  /// </summary>
  public const string FileOwner = "System.FileOwner";

  /// <summary>
  /// The value low for the priority.
  /// </summary>
  public const string PriorityLow = "Low";

  /// <summary>
  /// The value normal for the priority.
  /// </summary>
  public const string PriorityNormal = "Normal";

  /// <summary>
  /// The value high for the priority.
  /// </summary>
  public const string PriorityHigh = "High";

  // -------------------------------------------------------------------------------
  // Properties specific to Draritix.
  // -------------------------------------------------------------------------------

  /// <summary>
  /// What the document comes from, e.g. SnelStart, Teamleader, WoCo.
  /// </summary>
  public const string Source = "Draritix.Drive.Source";

  /// <summary>
  /// Name of the driver that indexed the document.
  /// </summary>
  public const string ProcessorName = "Draritix.Drive.ProcessorName";

  /// <summary>
  /// Version of the driver that indexed the document.
  /// </summary>
  public const string ProcessorVersion = "Draritix.Drive.ProcessorVersion";

  /// <summary>
  /// Code of the administration the document belongs to.
  /// </summary>
  public const string AdministrationCode = "Draritix.Drive.AdministrationCode";

  /// <summary>
  /// Name of the administration the document belongs to.
  /// </summary>
  public const string AdministrationName = "Draritix.Drive.AdministrationName";

  /// <summary>
  /// Key of the document in the source.
  /// </summary>
  public const string SourceId = "Draritix.Drive.SourceId";

  /// <summary>
  /// HTTP address of the document in the source.
  /// </summary>
  public const string SourceUrl = "Draritix.Drive.SourceUrl";

  /// <summary>
  /// Type of document as described by the source, e.g. BK, DS, VBF.
  /// </summary>
  public const string DocumentType = "Draritix.Drive.DocumentType";

  /// <summary>
  /// Code of the document in the source, i.e. the journal or bookkeeping number.
  /// </summary>
  public const string Code = "Draritix.Drive.Code";

  /// <summary>
  /// Date of the document in the source itself.
  /// </summary>
  public const string DocumentDate = "Draritix.Drive.DocumentDate";

  /// <summary>
  /// Due date of the document.
  /// </summary>
  public const string DueDate = "Draritix.Drive.DueDate";

  /// <summary>
  /// Date after which the document is no longer of interest.
  /// </summary>
  public const string ExpiryDate = "Draritix.Drive.ExpiryDate";

  /// <summary>
  /// Type of parent of the document in the source.
  /// </summary>
  public const string ParentType = "Draritix.Drive.ParentType";

  /// <summary>
  /// Code of the parent of the document in the source.
  /// </summary>
  public const string ParentCode = "Draritix.Drive.ParentCode";

  /// <summary>
  /// Name of the parent of the document in the source.
  /// </summary>
  public const string ParentName = "Draritix.Drive.ParentName";

  /// <summary>
  /// Name of the relation the document relates to.
  /// </summary>
  public const string RelationName = "Draritix.Drive.RelationName";

  /// <summary>
  /// Code of the relation the document relates to.
  /// </summary>
  public const string RelationCode = "Draritix.Drive.RelationCode";

  /// <summary>
  /// Name of the contact person the document relates to.
  /// </summary>
  public const string ContactName = "Draritix.Drive.ContactName";

  /// <summary>
  /// Name of the employer.
  /// </summary>
  public const string EmployerName = "Draritix.Drive.EmployerName";

  /// <summary>
  /// Name of the employee, e.g. at a personnel file.
  /// </summary>
  public const string EmployeeName = "Draritix.Drive.EmployeeName";

  /// <summary>
  /// Number of the sales invoice.
  /// </summary>
  public const string SalesInvoiceNumber = "Draritix.Drive.SalesInvoiceNumber";

  /// <summary>
  /// Number of the sales order.
  /// </summary>
  public const string SalesOrderNumber = "Draritix.Drive.SalesOrderNumber";

  /// <summary>
  /// Number of the purchase invoice.
  /// </summary>
  public const string PurchaseInvoiceNumber = "Draritix.Drive.PurchaseInvoiceNumber";

  /// <summary>
  /// Access of the document as stated at the source.
  /// </summary>
  public const string Access = "Draritix.Drive.Access";

  /// <summary>
  /// The value public for the accessibility.
  /// </summary>
  public const string AccessPublic = "public";

  /// <summary>
  /// The value private for the accessibility.
  /// </summary>
  public const string AccessPrivate = "private";

  /// <summary>
  /// The value confidential for the accessibility.
  /// </summary>
  public const string AccessConfidential = "confidential";

  /// <summary>
  /// Hash of the content as stated at the source, e.g. the PDF hash of SnelStart. This
  /// makes it possible to check whether what is indexed still matches what is at the
  /// source.
  /// </summary>
  public const string ContentHash = "Draritix.Drive.ContentHash";

  /// <summary>
  /// Additional properties of the document, as lines with a colon, e.g.
  /// "Number: 20011277". Note that it differs from the other properties: a driver may
  /// store a value for it several times, for every additional property.
  /// </summary>
  public const string Extra = "Draritix.Drive.Extra";

  // -------------------------------------------------------------------------------
  // The XML schema.
  // -------------------------------------------------------------------------------

  /// <summary>
  /// Identifier of Draritix in the XML schema.
  /// </summary>
  public const string SchemaFormatId = "{E49195E7-B3B8-44F4-A410-B1D9A2A79CEB}";

  /// <summary>
  /// All properties, standard ones first.
  /// </summary>
  public static IReadOnlyList<Definition> All { get; } =

    new List<Definition>
    {
      new(Author,        PropertyKind.TextList, true, "Author"),
      new(LastAuthor,    PropertyKind.Text,     true, "Last changed by"),
      new(Title,         PropertyKind.Text,     true, "Title"),
      new(Comment,       PropertyKind.Text,     true, "Description"),
      new(Keywords,      PropertyKind.TextList, true, "Keywords"),
      new(Category,      PropertyKind.TextList, true, "Category"),
      new(Language,      PropertyKind.Text,     true, "Language"),
      new(PageCount,     PropertyKind.Number,   true, "Pages"),
      new(MimeType,      PropertyKind.Text,     true, "MIME type"),
      new(Status,        PropertyKind.Text,     true, "Status"),
      new(Priority,      PropertyKind.Text,     true, "Priority"),
      new(Project,       PropertyKind.Text,     true, "Project"),
      new(FileOwner,     PropertyKind.Text,     true, "Owner"),

      // The Draritix properties, which are not standard properties of the platform.
      new(Source,               PropertyKind.Text, false, "Source"),
      new(ProcessorName,        PropertyKind.Text, false, "Processor"),
      new(ProcessorVersion,     PropertyKind.Text, false, "Processor version"),
      new(AdministrationCode,   PropertyKind.Text, false, "Administration code"),
      new(AdministrationName,   PropertyKind.Text, false, "Administration"),
      new(SourceId,             PropertyKind.Text, false, "Source ID"),
      new(SourceUrl,            PropertyKind.Text, false, "Source address"),
      new(DocumentType,         PropertyKind.Text, false, "Document type"),
      new(Code,                 PropertyKind.Text, false, "Code"),
      new(DocumentDate,         PropertyKind.Date, false, "Document date"),
      new(DueDate,              PropertyKind.Date, false, "Due date"),
      new(ExpiryDate,           PropertyKind.Date, false, "Valid until"),
      new(ParentType,           PropertyKind.Text, false, "Belongs to (type)"),
      new(ParentCode,           PropertyKind.Text, false, "Belongs to (code)"),
      new(ParentName,           PropertyKind.Text, false, "Belongs to"),
      new(RelationName,         PropertyKind.Text, false, "Relation"),
      new(RelationCode,         PropertyKind.Text, false, "Relation code"),
      new(ContactName,          PropertyKind.Text, false, "Contact"),
      new(EmployerName,         PropertyKind.Text, false, "Employer"),
      new(EmployeeName,         PropertyKind.Text, false, "Employee"),
      new(SalesInvoiceNumber,   PropertyKind.Text, false, "Sales invoice"),
      new(SalesOrderNumber,     PropertyKind.Text, false, "Sales order"),
      new(PurchaseInvoiceNumber,PropertyKind.Text, false, "Purchase invoice"),
      new(Access,               PropertyKind.Text, false, "Access"),
      new(ContentHash,          PropertyKind.Text, false, "Content hash"),
      new(Extra,                PropertyKind.TextList, false, "Further properties")
    };

  /// <summary>
  /// Whether a name is a standard property, i.e. one of the System.* ones of the
  /// search platform. The others are noted with a different, higher identifier: the
  /// platform does not accept a redefinition of a standard property.
  /// </summary>
  public static bool IsStandard(string name)
  {
    // A name not in All, or a Draritix one, gives false; the comparison is ordinal and case
    // sensitive.
    return All.Any(a => a.Name == name && a.IsSystem);
  }

  /// <summary>
  /// Creates a line of an extra property, colon and space separated from its name,
  /// with newlines in the value turned into spaces, as required for the property
  /// Draritix.Drive.Extra.
  /// </summary>
  public static string ExtraLine(string name, string value)
  {
    // CRLF is replaced first so it becomes one space instead of two; e.g. "a\r\nb" gives "a b",
    // not "a  b". The value must not be null.
    return name + ": " + value.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ");
  }

  /// <summary>
  /// Maps the own priority of the document of the platform of the source to one of the
  /// values Low, Normal or High, or returns nothing when it cannot be derived.
  /// </summary>
  public static string? MapPriority(string? platformValue)
  {
    // Null, empty and whitespace-only input all give null instead of a guess.
    if (string.IsNullOrWhiteSpace(platformValue))
    {
      return null;
    }

    // Matching is done on the trimmed, invariant-lowercased value, so " HIGH " and "High" both map
    // to High.
    switch (platformValue.Trim().ToLowerInvariant())
    {
      case "low":
      case "laag":
      case "minor":
        return PriorityLow;

      case "normal":
      case "medium":
      case "normaal":
      case "gemiddeld":
        return PriorityNormal;

      case "high":
      case "hoog":
      case "major":
      case "urgent":
      case "critical":
        return PriorityHigh;

      // Unknown words give null, so the caller can leave the Priority property out.
      default:
        return null;
    }
  }

  /// <summary>
  /// Creates the XML schema with descriptions of the properties.
  /// </summary>
  public static string ToPropertyDescriptionXml()
  {
    // Writing to a StringBuilder keeps the result as a UTF-16 string, so the UTF-8 setting does
    // not govern the output; the declaration is expected to state utf-16 rather than utf-8.
    StringBuilder      sb       = new();
    XmlWriterSettings  settings = new()
                           {
                             Indent             = true,
                             IndentChars        = "  ",
                             OmitXmlDeclaration = false,
                             Encoding           = new UTF8Encoding(false)
                           };

    using (XmlWriter writer = XmlWriter.Create(sb, settings))
    {
      writer.WriteStartDocument();

      // The root element carries the platform's property description namespace; the child elements
      // below are written without a namespace argument and inherit it as default.
      writer.WriteStartElement("schema",
                               "http://schemas.microsoft.com/windows/2006/propertydescription");

      writer.WriteAttributeString("schemaVersion", "1.0");
      writer.WriteStartElement("propertyDescriptionList");
      writer.WriteAttributeString("publisher", "Draritix");
      writer.WriteAttributeString("product",   "Draritix Drive");

      // Identifiers start at 2 and rise by one per written property, in the order of All; e.g.
      // Source gets 2, ProcessorName 3, Extra 28. Inserting or reordering Draritix entries in All
      // therefore shifts the identifiers of every property after it.
      int propertyId = 2;

      // Standard properties are skipped since the platform already defines them and refuses a
      // redefinition.
      foreach (Definition definition in All.Where(a => !a.IsSystem))
      {
        writer.WriteStartElement("propertyDescription");
        writer.WriteAttributeString("name",     definition.Name);
        // All Draritix properties share one format identifier and are told apart only by propID.
        writer.WriteAttributeString("formatID", SchemaFormatId);
        writer.WriteAttributeString("propID", propertyId.ToString(CultureInfo.InvariantCulture));

        writer.WriteStartElement("description");
        writer.WriteString(definition.Label + " of a document of Draritix Drive.");
        writer.WriteEndElement();

        writer.WriteStartElement("labelInfo");
        writer.WriteAttributeString("label",          definition.Label);
        writer.WriteAttributeString("invitationText", string.Empty);
        writer.WriteAttributeString("hideLabel",      "false");
        writer.WriteEndElement();

        writer.WriteStartElement("typeInfo");

        // Date maps to DateTime, Number to UInt32, and both Text and TextList to String.
        writer.WriteAttributeString("type",
                                    definition.Kind == PropertyKind.Date
                                      ? "DateTime"
                                      : definition.Kind == PropertyKind.Number
                                        ? "UInt32"
                                        : "String");

        // Only TextList properties, such as Extra, may hold several values per document.
        writer.WriteAttributeString("multipleValues",
                                    definition.Kind == PropertyKind.TextList ? "true" : "false");

        writer.WriteAttributeString("isInnate",   "false");
        writer.WriteAttributeString("isViewable", "true");
        writer.WriteEndElement();

        writer.WriteStartElement("searchInfo");
        writer.WriteAttributeString("inInvertedIndex", "true");
        writer.WriteAttributeString("isColumn",        "true");
        writer.WriteAttributeString("columnIndexType", "OnDisk");
        writer.WriteEndElement();

        writer.WriteStartElement("displayInfo");
        writer.WriteAttributeString("defaultColumnWidth", "20");
        writer.WriteAttributeString("alignment",          "Left");
        writer.WriteEndElement();

        // Closes propertyDescription; the two closes after the loop end propertyDescriptionList
        // and schema in that order.
        writer.WriteEndElement();

        propertyId++;
      }

      writer.WriteEndElement();
      writer.WriteEndElement();

      writer.WriteEndDocument();
    }

    // The writer is disposed before this, which flushes all pending output into the builder.
    return sb.ToString();
  }

  /// <summary>
  /// Description of a property.
  /// </summary>
  public sealed class Definition
  {
    /// <summary>
    /// No argument is checked; the values are stored as given.
    /// </summary>
    public Definition(string name, PropertyKind kind, bool isSystem, string label)
    {
      Name     = name;
      Kind     = kind;
      IsSystem = isSystem;
      Label    = label;
    }

    public string Name
    {
      get;
    }

    public PropertyKind Kind
    {
      get;
    }

    /// <summary>
    /// True when the property is one of the ones named System.* by the platform.
    /// </summary>
    public bool IsSystem
    {
      get;
    }

    public string Label
    {
      get;
    }
  }

  /// <summary>
  /// Type of the properties.
  /// </summary>
  public enum PropertyKind
  {
    Text,
    Date,
    Number,
    /// <summary>
    /// Maps to a String type with multipleValues set to true in the schema.
    /// </summary>
    TextList
  }
}
