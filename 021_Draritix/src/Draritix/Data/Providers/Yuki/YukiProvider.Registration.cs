/*
 * Builds the catalog entries for the Yuki data provider. The three Get…Columns methods list fixed
 * column mappings for documents, transactions and relations, where each column is read either from
 * an XML element or from an attribute. RegisterEntity passes such a list on: AddEntityDefinition
 * builds a YukiObjectDefinition, stores it in the metadata under its fully qualified name and adds
 * pseudo columns, and then RegisterColumns registers each mapped column under the same catalog,
 * schema and table names. The class overrides schema lookup, server-side filtering and passthrough
 * SQL to return nothing or Incapable. GetDomainIdValue and GetDomainNameValue look up a row's
 * partition to return its owner company.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using Draritix.Basics;
using Draritix.Data.Providers.Soap;

namespace Draritix.Data.Providers.Yuki;
#nullable enable

/// <summary>
/// Data provider for Yuki.
/// </summary>
public partial class YukiProvider
  : SoapProvider,
  IFileManagementProvider
{
  /// <summary>
  /// Builds the XPath to a SOAP 1.1 response element from an action name, so for an action "X" the
  /// result is "/soap11:Envelope/soap11:Body/tns:XResponse"; the soap11 and tns prefixes must be
  /// bound wherever the path is evaluated.
  /// </summary>
  private static string BuildResponsePath(string soapAction)
  {
    return
      $"/soap11:Envelope/soap11:Body/tns:{soapAction}Response";
  }

  /// <summary>
  /// Wraps a mapping whose value comes from an XML element, marked with XmlTypeCode.Element.
  /// </summary>
  private static YukiProvider.ColumnMapping CreateElementColumn(string name, string dataType, string xpath)
  {
    return
      new YukiProvider.ColumnMapping(name, dataType, xpath, XmlTypeCode.Element);
  }

  /// <summary>
  /// Same as CreateElementColumn, but marks the mapping with XmlTypeCode.Attribute, so the last
  /// step of the path names an attribute.
  /// </summary>
  private static YukiProvider.ColumnMapping CreateAttributeColumn(string name, string dataType, string xpath)
  {
    return
      new YukiProvider.ColumnMapping(name, dataType, xpath, XmlTypeCode.Attribute);
  }

  /// <summary>
  /// Builds a new array of document columns on each call. Every path starts with the ":prefix"
  /// token, and new columns should keep that form.
  /// </summary>
  private static YukiProvider.ColumnMapping[] GetDocumentColumns()
  {
    // The folder and tab each feed two columns: the attribute mapping on "Folder/ID" gives
    // FolderID, and the element mapping on "Folder" itself gives FolderDescription (the same holds
    // for Tab).
    return
      new[]
      {
        CreateAttributeColumn("ID", "string", ":prefix/ID"),
        CreateElementColumn("Subject", "string", ":prefix/Subject"),
        CreateElementColumn("DocumentDate", "date", ":prefix/DocumentDate"),
        CreateElementColumn("Amount", "decimal", ":prefix/Amount"),
        CreateElementColumn("VATAmount", "decimal", ":prefix/VATAmount"),
        CreateAttributeColumn("FolderID", "string", ":prefix/Folder/ID"),
        CreateElementColumn("FolderDescription", "string", ":prefix/Folder"),
        CreateAttributeColumn("TabID", "string", ":prefix/Tab/ID"),
        CreateElementColumn("TabDescription", "string", ":prefix/Tab"),
        CreateElementColumn("Type", "string", ":prefix/Type"),
        CreateElementColumn("TypeDescription", "string", ":prefix/TypeDescription"),
        CreateElementColumn("FileName", "string", ":prefix/FileName"),
        CreateElementColumn("ContentType", "string", ":prefix/ContentType"),
        CreateElementColumn("FileSize", "int32", ":prefix/FileSize"),
        CreateElementColumn("ContactName", "string", ":prefix/ContactName"),
        CreateElementColumn("PaymentID", "string", ":prefix/PaymentID"),
        CreateElementColumn("PaymentReference", "string", ":prefix/PaymentReference"),
        CreateElementColumn("Created", "datetime", ":prefix/Created"),
        CreateElementColumn("Creator", "string", ":prefix/Creator"),
        CreateElementColumn("Modified", "datetime", ":prefix/Modified"),
        CreateElementColumn("Modifier", "string", ":prefix/Modifier")
      };
  }

  /// <summary>
  /// Transaction columns; the flag changes only the column name ("ContactName" or "Contact"), while
  /// the source path stays ":prefix/Contact" either way. Column names drop the underscores of the
  /// source elements, e.g. AddressLine_1 becomes AddressLine1.
  /// </summary>
  private static YukiProvider.ColumnMapping[] GetTransactionColumns(bool useContactName)
  {
    return
      new[]
      {
        CreateAttributeColumn("ID", "guid", ":prefix/ID"),
        CreateElementColumn("Date", "date", ":prefix/Date"),
        CreateElementColumn("Description", "string", ":prefix/Description"),
        CreateElementColumn("ContactID", "guid", ":prefix/ContactID"),
        CreateElementColumn("ContactCode", "string", ":prefix/ContactCode"),
        CreateElementColumn(useContactName ? "ContactName" : "Contact", "string", ":prefix/Contact"),
        CreateElementColumn("OpenAmount", "decimal", ":prefix/OpenAmount"),
        CreateElementColumn("OriginalAmount", "decimal", ":prefix/OriginalAmount"),
        CreateAttributeColumn("TypeID", "string", ":prefix/Type/ID"),
        CreateElementColumn("TypeDescription", "string", ":prefix/Type"),
        CreateElementColumn("Reference", "string", ":prefix/Reference"),
        CreateElementColumn("PaymentMethod", "string", ":prefix/PaymentMethod"),
        CreateElementColumn("DueDate", "date", ":prefix/DueDate"),
        CreateElementColumn("CoCNumber", "string", ":prefix/CoCNumber"),
        CreateElementColumn("VATNumber", "string", ":prefix/VATNumber"),
        CreateElementColumn("AddressLine1", "string", ":prefix/AddressLine_1"),
        CreateElementColumn("AddressLine2", "string", ":prefix/AddressLine_2"),
        CreateElementColumn("Postcode", "string", ":prefix/Postcode"),
        CreateElementColumn("City", "string", ":prefix/City"),
        CreateElementColumn("MailAddressLine1", "string", ":prefix/MailAddressLine_1"),
        CreateElementColumn("MailAddressLine2", "string", ":prefix/MailAddressLine_2"),
        CreateElementColumn("MailPostcode", "string", ":prefix/MailPostcode"),
        CreateElementColumn("MailCity", "string", ":prefix/MailCity"),
        CreateElementColumn("Country", "string", ":prefix/Country"),
        CreateElementColumn("RecipientEmail", "string", ":prefix/RecipientEmail"),
        CreateElementColumn("PhoneHome", "string", ":prefix/PhoneHome"),
        CreateElementColumn("PhoneWork", "string", ":prefix/PhoneWork"),
        CreateElementColumn("EmailHome", "string", ":prefix/EmailHome"),
        CreateElementColumn("EmailWork", "string", ":prefix/EmailWork")
      };
  }

  /// <summary>
  /// Relation columns in a fixed order: identity columns first, then the optional person details,
  /// then the shared tail. Without person details the result has 31 columns (4 + 27), and with them
  /// 36 (4 + 5 + 27).
  /// </summary>
  private static YukiProvider.ColumnMapping[] GetRelationColumns(bool includePersonDetails)
  {
    var fields =
      new List<YukiProvider.ColumnMapping>
      {
        CreateAttributeColumn("ID", "guid", ":prefix/ID"),
        CreateElementColumn("HID", "int32", ":prefix/HID"),
        CreateElementColumn("Code", "string", ":prefix/Code"),
        CreateElementColumn("Name", "string", ":prefix/Name"),
      };

    // The person fields are inserted between Name and Type, so turning the flag on changes the
    // positions of every later column.
    if (includePersonDetails)
    {
      fields.Add(CreateElementColumn("FirstName", "string", ":prefix/FirstName"));
      fields.Add(CreateElementColumn("MiddleName", "string", ":prefix/MiddleName"));
      fields.Add(CreateElementColumn("LastName", "string", ":prefix/LastName"));
      fields.Add(CreateElementColumn("IBAN", "string", ":prefix/IBAN"));
      fields.Add(CreateElementColumn("BIC", "string", ":prefix/BIC"));
    }

    // The sources for EmailHome and EmailWork here are "EMailHome" and "EMailWork", which differ
    // in case from the transaction columns' sources, and XPath names are case-sensitive.
    fields.AddRange(
      new[]
      {
        CreateElementColumn("Type", "string", ":prefix/Type"),
        CreateElementColumn("IsCustomer", "boolean", ":prefix/IsCustomer"),
        CreateElementColumn("IsSupplier", "boolean", ":prefix/IsSupplier"),
        CreateElementColumn("BackofficeStatus", "string", ":prefix/BackofficeStatus"),
        CreateElementColumn("MainContactPerson", "string", ":prefix/MainContactPerson"),
        CreateElementColumn("CoCNumber", "string", ":prefix/CoCNumber"),
        CreateElementColumn("VATNumber", "string", ":prefix/VATNumber"),
        CreateElementColumn("IncomeTaxNumber", "string", ":prefix/IncomeTaxNumber"),
        CreateElementColumn("AddressLine1", "string", ":prefix/AddressLine_1"),
        CreateElementColumn("AddressLine2", "string", ":prefix/AddressLine_2"),
        CreateElementColumn("Postcode", "string", ":prefix/Postcode"),
        CreateElementColumn("City", "string", ":prefix/City"),
        CreateElementColumn("Country", "string", ":prefix/Country"),
        CreateElementColumn("MailAddressLine1", "string", ":prefix/MailAddressLine_1"),
        CreateElementColumn("MailAddressLine2", "string", ":prefix/MailAddressLine_2"),
        CreateElementColumn("MailPostcode", "string", ":prefix/MailPostcode"),
        CreateElementColumn("MailCity", "string", ":prefix/MailCity"),
        CreateElementColumn("EmailHome", "string", ":prefix/EMailHome"),
        CreateElementColumn("EmailWork", "string", ":prefix/EMailWork"),
        CreateElementColumn("PhoneHome", "string", ":prefix/PhoneHome"),
        CreateElementColumn("PhoneWork", "string", ":prefix/PhoneWork"),
        CreateElementColumn("MobileHome", "string", ":prefix/MobileHome"),
        CreateElementColumn("MobileWork", "string", ":prefix/MobileWork"),
        CreateElementColumn("Website", "string", ":prefix/Website"),
        CreateElementColumn("Tags", "string", ":prefix/Tags"),
        CreateElementColumn("Created", "datetime", ":prefix/Created"),
        CreateElementColumn("Modified", "datetime", ":prefix/Modified"),
      });

    // Copies the list into an array so that it has the same return type as the other column
    // builders.
    return
      fields.ToArray();
  }

  /// <summary>
  /// Registers the columns one at a time in the order they are enumerated, passing each mapping's
  /// values together with the table's catalog, schema and table names.
  /// </summary>
  private void RegisterColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalogName, string schemaName, string tableName, IEnumerable<YukiProvider.ColumnMapping> columns)
  {
    foreach (var column in columns)
    {
      A(
        owner, executionOptions, sqlExecutionStep, metadata,
        catalogName, schemaName, tableName, column.A, column.a,
        true,
        null, null, null,
        column.B, null, null, null, null, null,
        column.b, null);
    }
  }

  /// <summary>
  /// Catalogs one entity: first its object definition, then its columns. The definition is added to
  /// the metadata before any column is registered under the same names.
  /// </summary>
  private void RegisterEntity(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      DataContainerMetadata metadata,
      string catalogName,
      string schemaName,
      string servicePath,
      string tableName,
      string labelSingular,
      string labelPlural,
      string topic,
      bool primaryFlag,
      TableFunctionParameterList parameters,
      string basePath,
      string xpath,
      IEnumerable<YukiProvider.ColumnMapping> columns
    )
  {
    // The service path is appended to a fixed base web-service address. No SOAP action,
    // server-side filters or primary key field are given, the secondary flag is always true, and
    // the performance figures are the static defaults from GenericProvider.
    AddEntityDefinition(owner, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, tableName, labelSingular, labelPlural, $"https://api.yukiworks.nl/ws/{servicePath}", topic, null, null, primaryFlag, true, null,
      GenericProvider.STATIC_AVG_LATENCY_MS, GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE, GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
      GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
      basePath, xpath, parameters);
    // Runs only after AddEntityDefinition has returned; if that call throws, no column of this
    // entity is registered.
    RegisterColumns(owner, executionOptions, sqlExecutionStep, metadata, catalogName, schemaName, tableName, columns);
  }

  /// <summary>
  /// Returns an empty list when the flag is false, or a list with the single string parameter
  /// "administrationID" when it is true.
  /// </summary>
  private static TableFunctionParameterList CreateAdministrationParameters(GlobalState owner, ExecutionOptions executionOptions, bool includeAdministration)
  {
    var parameters = new TableFunctionParameterList();

    if (includeAdministration)
      parameters.Add(owner, executionOptions, "administrationID", "string", false, null, null, null, null, null);

    return
      parameters;
  }

  /// <summary>
  /// Creates the object definition, stores it in the metadata and gives it its pseudo columns. Any
  /// failure is rethrown with the entity's identifying values added to the exception data.
  /// </summary>
  private YukiObjectDefinition AddEntityDefinition(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata metadata, string catalogName, string schemaName, string tableName, string labelSingular, string labelPlural, string serviceUrl, string topic, string soapAction, ServerSideFilters serverSideFilters, bool primaryFlag, bool secondaryFlag, string primaryKeyField, double? avgLatencyMs, int? avgFullScanRowsPerMinute, int? avgPointQueryRowsPerMinute, int? avgPointWriteRowsPerMinute, string basePath = null, string xpath = null, TableFunctionParameterList parameters = null, string defaultNamespacePrefix = null, string documentation = null, string example = null, string technicalDocumentation = null)
  {
    try
    {
      // These locals hold fixed defaults: the definition is always available and supported, never
      // obsolete, hidden or internal, and it has no alias, dates, row or size estimates, or
      // replacement.
      string remarks = null;
      string alias = null;
      DateTime? dateCreated = null;
      DateTime? dateModified = null;
      long? estimatedRows = null;
      long? estimatedSize = null;
      bool isAvailable = true;
      bool isObsolete = false;
      bool isHidden = false;
      bool isInternal = false;
      string replacement = null;
      bool isSupported = true;
      // Both the external and the original name are the table name itself, which matches
      // GetTableName passing names through unchanged.
      var externalName = tableName;
      string originalName = tableName;

      var result =
        new YukiObjectDefinition(owner, executionOptions, serviceUrl, topic, soapAction, serverSideFilters, xpath, basePath, catalogName, schemaName, tableName, labelSingular, alias, originalName,
          primaryKeyField, documentation, remarks, labelPlural, dateCreated, dateModified, estimatedRows, estimatedSize, isAvailable, isObsolete, isHidden, isInternal, replacement,
          example, isSupported, primaryFlag, secondaryFlag, externalName, avgLatencyMs, avgFullScanRowsPerMinute, avgPointQueryRowsPerMinute, avgPointWriteRowsPerMinute, parameters, defaultNamespacePrefix, technicalDocumentation);

      // The metadata entry is keyed by the definition's fully qualified name, not by the bare
      // table name.
      metadata.Add(owner, executionOptions, sqlExecutionStep, result.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), result);

      // Starts the pseudo column position at zero. It is passed by reference, so the call may move
      // it, but the value is not used afterwards here.
      var fromPos = 0;
      var defs = GetPseudoColumnDefinitions(owner, executionOptions, result, ref fromPos);
      // Pseudo columns are added to the definition here, before RegisterColumns adds the mapped
      // columns.
      foreach (var field in defs.Fields)
      {
        result.AddField(owner, executionOptions, field);
      }

      return
        result;
    }
    catch (Exception ex)
    {
      // Each value is added under its own "draritix-yuki-add-entity-…" key, so whoever handles the
      // exception can see which entity failed.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-yuki-add-entity-catalog-name", catalogName, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-yuki-add-entity-table-name", tableName, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-yuki-add-entity-label-plural", labelPlural, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-yuki-add-entity-service", serviceUrl, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-yuki-add-entity-topic", topic, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-yuki-add-entity-metadata-url", soapAction, false);

      // A bare throw rethrows the same exception with its stack trace intact.
      throw;
    }
  }

  /// <summary>
  /// Gets the external table name cataloged for the specified table name.
  /// </summary>
  protected override string GetTableName(
    string operationName
    )
  {
    // Operation names and external table names are the same here, so the name is returned
    // unchanged.
    return operationName;
  }

  /// <summary>
  /// Gets the XML schema for the specified object definition; none is available.
  /// </summary>
  public override XmlSchema GetXmlSchema(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    XmlObjectDefinition xmlObjectDefinition
  )
  {
    // Always null, whatever object definition is passed in.
    return null;
  }

  protected override
    string GetServerSideFilters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
      string topic, string requestedTable, XmlObjectDefinition xmlObjectDefinition, QueryObject queryObject, XmlDatabaseColumnDefinitionCollection fields, out ServerSideFilters serverSideFilters)
  {
    // Reports no server-side filter text and no filter object for any table or query.
    serverSideFilters = null;
    return null;
  }

  /// <summary>
  /// Gets the owner company ID of the partition the row was retrieved from.
  /// </summary>
  protected object GetDomainIdValue(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlNode node, ObjectDefinition objectDefinition, string fieldName, AdditionalResultInformation additionalInfo, ISparseArray row, XmlDatabaseColumnDefinitionCollection allFields, XmlDatabaseColumnDefinition currentField)
  {
    // The partition ID comes from the result's additional information, not from the XML node. If
    // additionalInfo is null, the "== true" comparison fails and the method returns null.
    if (additionalInfo?.TryGetValue(
          YukiProvider.ADDITIONAL_INFO_PARTITION_ID,
          out var administrationIdObject)
         == true)
    {
      // Converts the raw ID to a string because partitions are looked up by a string key.
      var administrationId = DataBasicUtility.ConvertToString(owner, executionOptions, administrationIdObject);
      var partitionInfo = GetPartitionInfo(owner, executionOptions, sqlExecutionStep, true);

      // All three checks must pass: an empty ID, missing partition info or an unknown partition
      // each lead to the null at the end.
      if (!string.IsNullOrEmpty(administrationId)
          && partitionInfo != null
          && partitionInfo.Partitions.TryGet(owner, executionOptions, administrationId, out var partition)
         )
      {
        return
          partition.OwnerCompanyId;
      }
    }

    // The column value is null when the row cannot be tied to a known partition.
    return null;
  }

  /// <summary>
  /// Gets the owner company name of the partition the row was retrieved from.
  /// </summary>
  protected object GetDomainNameValue(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlNode node, ObjectDefinition objectDefinition, string fieldName, AdditionalResultInformation additionalInfo, ISparseArray row, XmlDatabaseColumnDefinitionCollection allFields, XmlDatabaseColumnDefinition currentField)
  {
    // Works the same way as GetDomainIdValue, but returns the partition's owner company name
    // instead of its ID.
    if (additionalInfo?.TryGetValue(
          YukiProvider.ADDITIONAL_INFO_PARTITION_ID,
          out var administrationIdObject)
         == true)
    {
      var administrationId = DataBasicUtility.ConvertToString(owner, executionOptions, administrationIdObject);
      var partitionInfo = GetPartitionInfo(owner, executionOptions, sqlExecutionStep, true);

      // An empty ID, missing partition info or an unknown partition each give null, just as in
      // GetDomainIdValue.
      if (!string.IsNullOrEmpty(administrationId)
          && partitionInfo != null
          && partitionInfo.Partitions.TryGet(owner, executionOptions, administrationId, out var partition)
         )
      {
        return
          partition.OwnerCompanyName;
      }
    }

    // The column value is null when the row cannot be tied to a known partition.
    return null;
  }

  /// <summary>
  /// Passthrough SQL is not supported by this provider.
  /// </summary>
  public override (ActionResultStatus, ResultSet) PassthroughSqlActionTable(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      string actionSql,
      ParameterList parameters,
      string callSafeNameOverrule = null,
      string originMethod = null,
      int? originLineNumber = null
    )
  {
    // Always returns Incapable with no result set, whatever SQL or parameters are passed.
    return (ActionResultStatus.Incapable, null);
  }
}
