using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Net;
using System.Text;

using Draritix.Basics;

using Draritix.Data.Providers.Snelstart.Errors;
using Draritix.Data.Providers.OData;


namespace Draritix.Data.Providers.Snelstart 
{
  /// <summary>
  /// Data provider for the Snelstart API.
  /// 
  /// Created on 2022-04-01.
  /// </summary>
  public partial class SnelstartProvider : JsonProviderFromHttpBase 
  {
    private const string ProviderName = "Snelstart";

    private readonly string shortName;
    private readonly string description;
    private readonly string documentation;
    private readonly string technicalDocumentationUrl;
    private readonly string documentationUrl;
    private readonly string downloadImplementationUrl;
    private readonly string defaultUserLogonCode;
    private readonly string defaultPassword;
    private readonly Editability userLogonCodeMode;
    private readonly Editability passwordMode;
    private readonly string userLogOnCodeLabel;
    private readonly string passwordLabel;
    private readonly string passwordHint;
    private readonly string iconResourceName16;
    private readonly string iconResourceName32;
    private readonly string userLogonCodeHint;

    /// <summary>
    /// Creates the provider.
    /// </summary>
    public SnelstartProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) : base(owner, executionOptions, sqlExecutionStep)
    {
      // Most presentation values are empty strings, and the logon and password modes take the enum
      // default.
      shortName = ProviderName;
      description = "Data provider for the Snelstart API.";
      documentation = "";
      technicalDocumentationUrl = "https://docs.example/snelstart";
      documentationUrl = "";
      downloadImplementationUrl = "";
      defaultUserLogonCode = "";
      defaultPassword = "";
      userLogonCodeMode = default(Editability);
      passwordMode = default(Editability);
      userLogOnCodeLabel = "";
      passwordLabel = "";
      passwordHint = "";
      // Icon names are built from the resource namespace, so they resolve only if the icons are
      // embedded under that prefix.
      iconResourceName16 = ResourceNamespace + ".Data.Providers.Snelstart.16x16.Snelstart.ico";
      iconResourceName32 = ResourceNamespace + ".Data.Providers.Snelstart.32x32.Snelstart.ico";
      userLogonCodeHint = "";
    }

    #region._Metadata..............................................
    /// <summary>
    /// The catalog holding all tables of this provider.
    /// </summary>
    protected override string MainCatalog => ProviderName;

    /// <summary>
    /// Inject the metadata way to early for UI processing.
    /// </summary>
    protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata) 
    {
      // The base registration runs first, and the entity and its fields are added on top of it.
      base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);
      
      string catalog = MainCatalog;
            
      // This list declares the single required text parameter used for the entity's field
      // selection.
      TableFunctionParameterList parametersFields = new TableFunctionParameterList();
      
      parametersFields.Add(owner, executionOptions, "Table name", EdmDataType.String, true);

      TableFunctionParameterList parametersGet = new TableFunctionParameterList();
      
      parametersGet.Add(owner, executionOptions, "Resource", EdmDataType.String, true);
      parametersGet.Add(owner, executionOptions, "Filter", EdmDataType.String, true);
      
      TableFunctionParameterList parametersRowCount = new TableFunctionParameterList();
      
      parametersRowCount.Add(owner, executionOptions, "Resource", EdmDataType.String, true);
      
      TableFunctionParameterList parametersGetKvk = new TableFunctionParameterList();
      
      parametersGetKvk.Add(owner, executionOptions, "Resource", EdmDataType.String, true);

      // The entity is created before its fields because each AddField call refers to it through
      // fakturen.Name. It is a dictionary with dynamic JSON column loading, and updates are off
      // while inserts are on.
      // No file holds the service URL of the invoices (the third value, empty): the registration fails with the base's
      // own error for it (itgenoda757). The newer form has no settings for the values the older form named
      // hideWhenNotSelected, isDictionary and useDynamicJsonColumnLoading (true), isSelectForUpdateSupported and
      // isInsertIntoSupported (false), nonLicensedObjectMessage and the grants tables (null).
      ODataObjectDefinition fakturen = AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, MainCatalog,
        "Fakturen", 
        "Faktuur", "", "", null, null, false, 
        null,
        ODataFieldSelectionMethod.NotRequired, null, null, null, null, null,
        "faktuur_lijsten", 
        parametersFields  , null, null, 
        null,
        canUpdate: false,
        canInsert: true
      );

      // Each field maps a text column to a source path of the same name.
      AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, MainCatalog, fakturen.TableName, "boekstuk_nr", EdmDataType.String, true, null, null, null, "boekstuk_nr");

      AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, MainCatalog, fakturen.TableName, "konto_nr", EdmDataType.String, true, null, null, null, "konto_nr");

      AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, MainCatalog, fakturen.TableName, "contact_id", EdmDataType.String, true, null, null, null, "contact_id");

      AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, catalog, MainCatalog, fakturen.TableName, "subsidiecode", EdmDataType.String, true, null, null, null, "subsidiecode");

      AddField(owner, executionOptions, sqlExecutionStep,
        dataContainerMetadata, catalog, MainCatalog, fakturen.TableName,
        "type", EdmDataType.String, true, null, null, null, "type");
    }
    #endregion
    #region ._Locality.............................................            
    /// <summary>
    /// Cloud-connector to Snelstart API.
    /// </summary>
    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

    /// <summary>
    /// Name to search for different groups
    /// </summary>
    public override string DiscoveryGroupName => "Business apps";

    /// <summary>
    /// Sorting order, compared to other database groups.
    /// </summary>
    public override int DiscoveryGroupSortingOrder => 3000;

    /// <summary>
    /// Icon resource name of the discovery group, 16 pixels wide.
    /// </summary>
    public override string DiscoveryGroupIconResourceName16 => ResourceNamespace + ".Data.Providers.OData.Raw-Client.16x16.DiscoveryGroup.ico";

    /// <summary>
    /// Icon resource name of the discovery group, 32 pixels wide.
    /// </summary>
    public override string DiscoveryGroupIconResourceName32=> ResourceNamespace + ".Data.Providers.OData.Raw-Client.32x32.DiscoveryGroup.ico";

    /// <summary>
    /// Sorting order, compared to other databases in the same group.
    /// </summary>
    public override int DiscoveryDatabaseSortingOrder => 3800;

    /// <summary>
    /// In Draritix.Data products the unquoted column name is used for the JSON value by default.
    /// With this flag the new syntax using quotes to ensure not smashing reserved words is applied.
    /// </summary>
    protected override bool UseNewJsonPathSyntax => true;
    #endregion
    #region ._Identification.......................................
    /// <summary>
    /// The unique immutable name of this provider.
    /// </summary>
    public override string Name => ProviderName;
    #endregion
    #region ._Presentation.........................................
    /// <summary>
    /// The nice immutable name of this provider.
    /// </summary>
    public override string DisplayName => ProviderName;

    /// <summary>
    /// Name intended for dropdown menus.
    /// </summary>
    public override string ShortName => shortName;

    /// <summary>
    /// Abbreviation, three character label.
    /// </summary>
    public override string Abbreviation => "RST";

    /// <summary>
    /// Description of the provider.
    /// </summary>
    public override string Description => description;

    /// <summary>
    /// The documentation for the provider. QlikView will try to open this URL if the
    /// user requests it via Help on the Custom Connector Wizard.
    /// </summary>
    public override string Documentation => documentation;

    /// <summary>
    /// URL with the documentation for technical users.
    /// </summary>
    public override string PlatformTechnicalDocumentationURL => technicalDocumentationUrl;

    /// <summary>
    /// The curated support page with general information.
    /// </summary>
    public override string DocumentationURL => documentationUrl;

    /// <summary>
    /// The site to download the implementation of the API, if any.
    /// E.g. GitHub-repository.
    /// </summary>
    public override string DownloadImplementationURL => downloadImplementationUrl;

    /// <summary>
    /// Default user logon code which will be put in the connection dialog.
    /// </summary>
    public override string DefaultUserLogonCode => defaultUserLogonCode;

    /// <summary>
    /// Default password which will be put in the connection dialog.
    /// </summary>
    public override string DefaultPassword => defaultPassword;

    /// <summary>
    /// Editable-state of user logon.
    /// </summary>
    public override Editability UserLogonCodeMode => userLogonCodeMode;

    /// <summary>
    /// Editable-state of password.
    /// </summary>
    public override Editability PasswordMode => passwordMode;

    /// <summary>
    /// ID to id connections using this connection profile.
    /// </summary>
    public override Guid DefaultConnectionId => new Guid(Id);

    /// <summary>
    /// HTML-label for user logon code in the user interface.
    /// </summary>
    public override string UserLogOnCodeLabel => userLogOnCodeLabel;

    /// <summary>
    /// HTML-label for password in the user interface.
    /// </summary>
    public override string PasswordLabel => passwordLabel;

    /// <summary>
    /// HTML-label for password hint in the user interface.
    /// </summary>
    public override string PasswordHint => passwordHint;

    /// <summary>
    /// Icon resource name for icons sized or scaled to 16x16 pixels.
    /// </summary>
    public override string IconResourceName16 => iconResourceName16;

    /// <summary>
    /// Icon resource name for icons sized or scaled to 32x32 pixels.
    /// </summary>
    public override string IconResourceName32 => iconResourceName32;

    /// <summary>
    /// HTML-label for user logon code hint in the user interface.
    /// </summary>
    public override string UserLogonCodeHint => userLogonCodeHint;
    #endregion
    #region ._Authentication.......................................
    /// <summary>
    /// Holds the application key for authentication. No member shown here reads or sets it.
    /// </summary>
    private string ApplicationKey { get; set;}
    #endregion
    #region ._Features.............................................
    /// <summary>
    /// Verify the license key for an API connection.
    /// </summary>
#pragma warning disable 1591
    public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject)
#pragma warning restore 1591
    {
      // Every object is treated as licensed, whatever object or query is passed in.
      return true;
    }

    /// <summary>
    /// True when this API connector may be used in production.
    /// </summary>
    public override bool IsProductionUseAllowed => false;

    /// <summary>
    /// True when this API connector is connectable for everyone,
    /// without any registration-formalities.
    /// </summary>
    public override bool IsPublicDataSource => true;

    /// <summary>
    /// Is this connector only available in the Community Edition?
    /// </summary>
    public override bool IsCommunityEdition => false;

    /// <summary>
    /// Check for signs that we should be a bit more careful with the join buttons
    /// because there are too many to support.
    /// </summary>
    public override bool IsInfluencerMaximumNumberOfJoins => true;
    #endregion
    #region ._Interaction..........................................
    #region .._Meta................................................
    /// <summary>
    /// Check that the base URLs are OK.
    /// </summary>
    public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      // Writes a trace line naming this step before the URL is set.
      DraritixTrace.WriteLine(owner, executionOptions, ResourceNamespace + ":" + ResourceRoot + ".Json_API_Key");

      // The base URL must be set before the base check runs, so that the check sees this value.
      SetApiBaseUrl(owner, executionOptions, "https://api.sbx.snelstart.nl/v2");

      base.CheckUrls(owner, executionOptions, sqlExecutionStep);
    }
    #endregion
    #region .._Sessions............................................
    /// <summary>
    /// With this API results in an HttpResponse in failure MAY also have a body
    /// with a message. This methods extracts that information.
    /// </summary>
#pragma warning disable 1591
    public override ODataErrorProcessingInstructions GetErrorFromResponseContent(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string responseText, ObjectDefinition objectDefinition, QueryObject queryObject, string partitionCode, HttpWebResponsePayload httpWebResponse, ParameterList parameters, string url, DateTime occurredUtc)
#pragma warning restore 1591
    {
      // Check for a valid JSON response.
      if (DataUtility.IsTextPossiblyJson(responseText)) {
        // Only text that looks like JSON is parsed. A body such as "null" yields a null object and
        // falls through to the null return.
        RootObject rawError = Newtonsoft.Json.JsonConvert.DeserializeObject<RootObject>(responseText);
      
        if (rawError != null)
        {
          // The numeric or other error code is turned into text for the error object. Details, log
          // id and correlation id are left empty because the reply shape read here carries only a
          // code and a description.
          var o2 = new OData3Error(
            owner, executionOptions,
            rawError.error_code.ToString(), rawError.error_description,
            null, null, null, // details, logErrorId, correlationId,
            occurredUtc, Name, objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), partitionCode);

          return new ODataErrorProcessingInstructions(o2);
        }
      }
      
      // Null means this method produced no error instructions, either because the body was not
      // JSON or because it parsed to nothing.
      return null;
    }

    /// <summary>
    /// Performs an active login.
    /// </summary>
#pragma warning disable 1591
    protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Credentials credentials)
#pragma warning restore 1591
    {
      // No login request is made. A login always reports success.
      return true;
    }

    /// <summary>
    /// Ensures authentication is performed for the current HTTPWebRequest.
    /// </summary>
#pragma warning disable 1591
    protected override void AddAuthenticationToRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IDraritixHttpRequest request)
#pragma warning restore 1591
    {
      // No file shows how SnelStart authenticates (the key of the subscription, the token request that Auth's
      // TokenResponse answers, ApplicationKey's value): the requests go without it.
    }
    #endregion
    #region .._Monitoring..........................................
    #endregion
    #region .._Status..............................................
    #endregion
    #region .._Administration......................................
    #endregion
    #region .._Management..........................................
    #endregion
    #region .._Retrieval...........................................
#pragma warning disable 1591
    protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
#pragma warning restore 1591
    {
      // Base opening runs first so that the ID and language set below are not overwritten by it.
      base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);
      
      DraritixTrace.WriteLine(owner, executionOptions, ResourceNamespace + ":" + ResourceRoot + ".OnAfterOpen()");

      // The container ID comes from a fixed empty Guid rather than from the connection, so every
      // connection of this provider reports the same ID.
      SetDataContainerId(owner, executionOptions, () => Guid.Empty.ToString());
  
      // The user language is set to a fixed placeholder code.
      UserLanguageCode = "??";

      // Tell about what we did.
      DraritixTrace.WriteLine(owner, executionOptions, "Data container ID is '" + DataContainerId + "'.");
    }

    /// <summary>
    /// Build the filter for the Snelstart Api.
    /// </summary>
    protected string GetFilterWithOperator(IEnumerable<SimpleFilter> filters, JsonDatabaseColumnDefinitionCollection fields, out List<SimpleFilter> clientsidefilters)
    {
      // Collects filters whose operator has no server-side form, so the caller can apply them
      // after retrieval.
      List<SimpleFilter> clientside = new List<SimpleFilter>();
      // Server-side filter parts are joined here, and each part ends in "&". For a text column at
      // "nr" with GreaterOrEqual and Value "10", the part is "$filter=nr(10 ge {{VALUE}})&".
      StringBuilder result = new StringBuilder(256);

      // Each filter is matched to a column by exact, case-sensitive name. A filter whose field
      // matches no column adds nothing to the result and is not added to the client-side list
      // either.
      foreach (SimpleFilter filter in filters)
      {
        // Find the specific field based on filter
        StringBuilder resultPart = new StringBuilder(fields.Fields.Count * 32);

        // This is reset for every filter. Operators other than Equal set it to "$filter=", and it
        // stays empty for Equal, Date columns and operators handled client-side.
        string completePart = "";

        foreach (JsonDatabaseColumnDefinition item in fields.Fields)
        {
          if (item.Name == filter.Field.Name)
          {
            // The builder is cleared so only the part for the current match is appended to the
            // result.
            resultPart.Clear();

            // build the filter for this column specifically
            StringBuilder filterPart = new StringBuilder(128);

            // The switch is on the .NET type name as text, so only a column whose DotnetDataType
            // is exactly "Date" takes the first branch.
            switch (item.DotnetDataType)
            {
                // Date columns get no operator text, and the filter is not added to the
                // client-side list.
                case nameof(System.Data.DbType.Date):
                    break; // Not filterable.

                default:
                  switch (filter.CompareOperator)
                  {
                    case CompareOperator.Between:
                        completePart = "$filter=";
                        // The doubled braces are format escapes. string.Format turns each "{{{{"
                        // into "{{", so the text keeps a literal "{{VALUE}}" placeholder for later
                        // substitution. With Value "5" and Value2 "9" this gives "(5 le {{VALUE}})
                        // and ({{VALUE}} le 9)".
                        filterPart.Append(string.Format(@"({0} le {{{{VALUE}}}}) and ({{{{VALUE}}}} le {1})", filter.Value, filter.Value2));
                      break;
                    case CompareOperator.Equals:
                      // Equal is the only handled operator that leaves completePart unset. Its
                      // part therefore has no "$filter=" prefix and is SourcePath followed by "(x
                      // eq '{{VALUE}}')", with the placeholder quoted.
                      filterPart.Append(string.Format(@"({0} eq '{{{{VALUE}}}}')", filter.Value));
                      break;
                    case CompareOperator.MoreThanOrEqual:
                        completePart = "$filter=";
                        filterPart.Append(string.Format(@"({0} ge {{{{VALUE}}}})", filter.Value));
                      break;
                    case CompareOperator.MoreThan:
                        completePart = "$filter=";
                        filterPart.Append(string.Format(@"({0} gt {{{{VALUE}}}})", filter.Value));
                      break;
                    case CompareOperator.In:
                        completePart = "$filter=";
                        filterPart.Append(string.Format(@"({0} in ({{{{VALUE}}}}))", filter.Value));
                      break;
                    case CompareOperator.LessThanOrEqual:
                        completePart = "$filter=";
                        filterPart.Append(string.Format(@"({0} le {{{{VALUE}}}})", filter.Value));
                      break;
                    case CompareOperator.LessThan:
                        completePart = "$filter=";
                        filterPart.Append(string.Format(@"({0} lt {{{{VALUE}}}})", filter.Value));
                      break;
                    case CompareOperator.NotEqual:
                        completePart = "$filter=";
                        filterPart.Append(string.Format(@"({0} ne {{{{VALUE}}}})", filter.Value));
                      break;
                    case CompareOperator.NotIn:
                        completePart = "$filter=";
                        filterPart.Append(string.Format(@"({0} notin ({{{{VALUE}}}}))", filter.Value));
                      break;
                    case CompareOperator.NotLike:
                        completePart = "$filter=";
                        filterPart.Append(string.Format(@"not contains({0},{{{{VALUE}}}})", filter.Value));
                      break;
                    // An operator with no case here goes to the client-side list, but SourcePath
                    // and "&" are still appended to the result below.
                    default:
                      clientside.Add(filter);
                      break;
                  }

                  break;
            }
            resultPart.Append(completePart);
            resultPart.Append(item.SourcePath);
            resultPart.Append(filterPart.ToString());
            resultPart.Append("&");
            result.Append(resultPart);
          }
        }
      }

      // If no filter matched a column, this is an empty string. Otherwise it ends in "&".
      string resultWithOperator = result.ToString();

      // The out list is never null. It stays empty when every filter was handled or skipped.
      clientsidefilters = new List<SimpleFilter>();
      
      if (clientside.Count > 0)
      {
          clientsidefilters = clientside;
      }

      return resultWithOperator;
    }

    /// <summary>
    /// If there is a filter on the id column, the REST URL must contain the id in a suffix.
    /// So, http://servicebaseurl/service/1 instead of http://servicebaseurl/service&amp;id=1.
    /// </summary>
    protected override (string, string) GetUpdateUrlFromFilter(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject, string serviceBaseUrl)
    {
        // SingleOrDefault throws when there is more than one filter, so an update accepts exactly
        // one condition. Zero filters gives null and the exception below.
        SimpleFilter simpleFilter = queryObject.GetAllFilters().SingleOrDefault();

        // The field name must match the primary key field, ignoring case. A filter without a field
        // counts as a mismatch. The operator must be an equal comparison.
        if (simpleFilter == null ||
            simpleFilter.CompareOperator != CompareOperator.Equals ||
            !string.Equals(simpleFilter.Field?.Name, objectDefinition.PrimaryKeyField, StringComparison.OrdinalIgnoreCase))
        {
          throw new DraritixSystemException(owner, executionOptions, "Missing condition for update", "UPDATE requires an equal comparison to the Id");
        }

        object idToDelete = simpleFilter.Value;

        string suffix = string.Format("{0}", idToDelete);

        // A slash is added only when missing, so a base that already ends in "/" does not get a
        // double slash.
        if (!serviceBaseUrl.EndsWith("/"))
        {
            serviceBaseUrl += "/";
        }

        // The bare suffix is returned alongside the full URL for callers that need only the key
        // part.
        return (serviceBaseUrl + suffix, suffix);
    }

    /// <summary>
    /// If there is a filter on the id column, the REST URL must contain the id in a suffix.
    /// So, http://servicebaseurl/service/1 instead of http://servicebaseurl/service&amp;id=1.
    /// </summary>
    protected override string GetDeleteUrlFromFilter(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject, string serviceBaseUrl)
    {
        // The same single-filter rule as for updates applies. More than one filter throws from
        // SingleOrDefault.
        SimpleFilter simpleFilter = queryObject.GetAllFilters().SingleOrDefault();

        if (simpleFilter == null ||
            simpleFilter.CompareOperator != CompareOperator.Equals ||
            !string.Equals(simpleFilter.Field?.Name, objectDefinition.PrimaryKeyField, StringComparison.OrdinalIgnoreCase))
        {
          throw new DraritixSystemException(owner, executionOptions, "Missing condition for deletes", "DELETE requires an equal comparison to the Id");
        }

        object idToDelete = simpleFilter.Value;
    
        if (!serviceBaseUrl.EndsWith("/"))
        {
            serviceBaseUrl += "/";
        }

        return string.Format("{0}{1}", serviceBaseUrl, idToDelete);
    }
    #endregion
    #region .._Change..............................................
    #endregion
    #region .._Types...............................................
    #endregion    
    #region .._Partitions..........................................
    /// <summary>
    /// Data provider can only be queried in the connection context.
    /// </summary>
    public override bool SupportsPartitions => false;

    /// <summary>
    /// It is not possible to get data without a partition selection.
    /// </summary>
    public override bool SupportsNoSelectedPartitions => false;

    /// <summary>
    /// Data for 1 partition can be obtained in a single SELECT-query.
    /// </summary>
    public override bool SupportsMultipleSelectedPartitions => false;

    /// <summary>
    /// Is the metadata static?
    /// </summary>
    public override bool IsDataModelStatic => true;

    /// <summary>
    /// Retrieve the accessible partitions even when not yet cached. The partitions may have a
    /// custom filter on the instance level, if set.
    /// </summary>
#pragma warning disable 1591
    public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable)
    {
      // Success is returned with no partition lists, even when failWhenPartitionListNotAvailable
      // is true, because partitions are not supported.
      return (ActionResultStatus.Successful, new PartitionInfo(owner, executionOptions, Manager, this, null, null));
    }
#pragma warning restore 1591
    
    /// <summary>
    /// EDM-version to be used during all operations in this connection profile.
    /// </summary>
    public override int? SupportedEdmVersion => null;
    #endregion    
    #endregion
  }
}
