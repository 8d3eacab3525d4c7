/*
 * After the base open steps, validates the OAuth token against Twinfield's token validation
 * endpoint and stores the returned cluster URL as the API base and in the data container id. It
 * then loads the partitions, selects the default ones and looks up the user's full name through a
 * SOAP finder query on the Users object, trying one partition after another and falling back to
 * the user code when privileges are missing. GetCompanies reads the Offices object through the web
 * service and maps its rows to Company records, which needs ApiBaseUrl from the open step. The
 * remaining members supply translated partition labels and fixed partition capability flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.Soap;
using Draritix.Data.Providers.Twinfield.Companies;
using Draritix.Data.Providers.Twinfield.Connect;
using Draritix.Data.Providers.Twinfield.Finder;
using static Draritix.Basics.Helpers;

namespace Draritix.Data.Providers.Twinfield;

/// <summary>
/// Provides access to Twinfield using Twinfield-specific plumbing.
/// </summary>
public partial class TwinfieldProvider
  : SoapWithOAuthProvider
{
  /// <see cref="IDataProvider.OnAfterOpenInternal" />
  protected override void OnAfterOpenInternal(GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string context)
  {
    base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

    DraritixTrace.WriteLine(owner, executionOptions, "Retrieve post login info on Twinfield provider.", "itgentfr119");

    // The token value is needed to build the validation URL below, so opening cannot go on without
    // it.
    OAuthToken? token = GetOAuthToken(owner, executionOptions);

    if (token == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentfr276", "OAuth token missing.");
    }

    // Starts from the predefined settings with all user caching disabled and merges in a temporary
    // cache type and the data source's publicness; the same settings are reused for the token
    // validation fetch and the user finder request.
    CacheSettings cacheSettings = PredefinedCacheSettings.AllUserDisabledSettings
      .ClonePredefinedAndMerge(
        owner,
        executionOptions,
        CacheType.Temporary,
        IsPublicDataSource
        );

    // The token value forms the query parameter of the validation request.
    string accessTokenUrl = "https://login.twinfield.com/auth/authentication/connect/accesstokenvalidation?token=" + token.TokenValue;

    // Receives the byte count that the fetch reports through its ref parameter.
    long actualUsedBytes = 0;

    // The JSON response is deserialized into AccessTokenValidationResult; a null result means the
    // token could not be validated and opening stops.
    AccessTokenValidationResult? accessTokenResponseJson = FetchTypedWithContentType<AccessTokenValidationResult>(owner, executionOptions, sqlExecutionStep, accessTokenUrl,
      null, null,
      null,
      cacheSettings,
      false,
      true,
      null,
      ref actualUsedBytes,
      out _, out _,
        "AccessTokenValidation"
      );

    if (accessTokenResponseJson == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentfr098",
        "Can not validate the Twinfield access token."
        );
    }

    // Traced before the checks below, so the log also shows the values when one of them turns out
    // to be missing.
    DraritixTrace.WriteLine(owner, executionOptions, $"Use Twinfield cluster {accessTokenResponseJson.TwfClusterUrl} for organisation '{accessTokenResponseJson.TwfOrganisationCode}' and user '{accessTokenResponseJson.TwfOrganisationUserCode}'.", "itgentfr143");

    // Each required field is checked in turn and the first one that is null or empty throws with
    // its own message code, so when several are missing, the order of these checks decides which
    // code is reported.
    if (string.IsNullOrEmpty(accessTokenResponseJson.TwfClusterUrl))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentfr285", "Missing Twinfield cluster URL.");
    }

    if (string.IsNullOrEmpty(accessTokenResponseJson.AuthTime))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentfr287", "Missing Twinfield authentication time.");
    }

    if (string.IsNullOrEmpty(accessTokenResponseJson.Expiration))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentfr289", "Missing Twinfield expiration time.");
    }

    if (string.IsNullOrEmpty(accessTokenResponseJson.NotBefore))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentfr290", "Missing Twinfield not before time.");
    }

    if (string.IsNullOrEmpty(accessTokenResponseJson.ClientId))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentfr288", "Missing Twinfield client ID.");
    }

    if (string.IsNullOrEmpty(accessTokenResponseJson.TwfOrganisationCode))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentfr286", "Missing Twinfield organisation code.");
    }

    if (string.IsNullOrEmpty(accessTokenResponseJson.TwfOrganisationUserCode))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentfr291", "Missing Twinfield user code.");
    }

    // GetCompanies prefixes every service URL with this value and throws when it is empty.
    ApiBaseUrl = accessTokenResponseJson.TwfClusterUrl;

    // The id is built by a lambda from the cluster URL with trailing slashes removed, one slash
    // and the organisation code; a cluster URL ending in a slash with code ABC yields the URL, a
    // single slash, then ABC.
    SetDataContainerId
      (owner,
        executionOptions,
        () => $"{ApiBaseUrl?.TrimEnd('/')}/{accessTokenResponseJson.TwfOrganisationCode}"
      );

    //////
    // Retrieve partitions.
    //

    try
    {
      PartitionInfo? partitionInfo;

      // A ValidationException from partition retrieval is rethrown unchanged; any other exception
      // is wrapped in a ValidationException with code itgentfr005 and a translated user message,
      // with the original kept as inner exception.
      try
      {
        partitionInfo = GetPartitionsCached(owner, executionOptions, sqlExecutionStep, true, true).Item2;
      }
      catch (ValidationException)
      {
        throw;
      }
      catch (Exception exception)
      {
        throw new ValidationException
          (
            owner, executionOptions,
            "itgentfr005",
            Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_tfr005_user_message"),
            null,
            null,
            null,
            exception
          );
      }

      // A null result and an empty partition list are both treated as a user-facing validation
      // error with message and hint.
      if (partitionInfo == null || partitionInfo.Partitions.Count == 0)
      {
        throw new ValidationException
          (
            owner, executionOptions,
            "itgentfr006",
            Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_tfr006_user_message"),
            Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_tfr006_user_hint")
          );
      }

      DraritixTrace.WriteLine(owner, executionOptions, $"There are {partitionInfo.Partitions.Count:N0} partitions on Twinfield.", "itgentfr144");
      // The default partitions become both the initial and the selected partitions; the user name
      // lookup below iterates them.
      UserInitialPartitions = partitionInfo.DefaultPartitions;
      SelectedPartitionCodes = UserInitialPartitions;

      // The Users object definition must come from the metadata and be a SOAP definition, because
      // its ServiceUrl and Topic drive the finder request.
      var (getResult, databaseMetadata)
        = GetDatabaseMetadata(owner, executionOptions, sqlExecutionStep);

      if (!getResult.IsSuccessState())
        throw new DraritixSystemException(owner, executionOptions, "itgentfr085",
          "Can't retrieve metadata when logging on, but no exception was raised."
          );

      ObjectDefinition? objectDefinition = databaseMetadata?.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, "Users");

      if (objectDefinition == null)
        throw new DraritixSystemException(owner, executionOptions, "itgentfr086",
          "Can't retrieve metadata for 'Users' when logging on, but no exception was raised."
          );

      if (objectDefinition is not SoapObjectDefinition soapObjectDefinition)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgentfr087",
          "Metadata for 'Users' is not a SOAP object definition."
        );
      }

      string serviceUrl = soapObjectDefinition.ServiceUrl;
      string topic = soapObjectDefinition.Topic;

      var sharedResultSetObjects = GetProviderSharedInstanceObjects(owner, executionOptions);

      // Guards against default partitions that are null or empty, since the name lookup needs at
      // least one partition.
      if (SelectedPartitionCodes == null || !SelectedPartitionCodes.Any())
      {
        throw new DraritixSystemException(owner, executionOptions, "itgentfr230", "There are no partitions selected.");
      }

      // Stays false only when every partition fails with one of the privilege codes caught below;
      // the fallback after the loop then sets user information without a full name.
      bool successFullName = false;

      // Partitions are tried in order and the first successful lookup ends the loop; an empty code
      // throws outside the inner try, so it is not logged by the inner catch but goes straight to
      // the outer catch.
      foreach (string? selectedPartitionCodesToTry in SelectedPartitionCodes)
      {
        if (string.IsNullOrEmpty(selectedPartitionCodesToTry))
        {
          throw new DraritixSystemException(owner, executionOptions, "itgentfr228", $"Missing users partition to retrieve name of '{accessTokenResponseJson.TwfOrganisationUserCode}'.");
        }

        try
        {
          // Checked inside the try, so a missing topic is logged by the generic catch below and
          // then rethrown.
          if (string.IsNullOrEmpty(topic))
          {
            throw new DraritixSystemException
              (
                owner, executionOptions, "itgentfr278",
                "Could not determine topic."
              );
          }

          // Runs a READ finder request with the Users definition, passing the partition being
          // tried and the organisation user code; an empty response is treated as failure.
          var findUserResponse
            = PostSoapFinder(owner, executionOptions, sqlExecutionStep,
                "READ",
                serviceUrl,
                topic,
                null,
                null,
                soapObjectDefinition,
                sharedResultSetObjects,
                cacheSettings,
                1L,
                1L,
                out _,
                "application/soap+xml, text/xml;q=0.9",
                null,
                true, false,
                selectedPartitionCodesToTry,
                null,
                accessTokenResponseJson.TwfOrganisationUserCode
              );

          if (string.IsNullOrEmpty(findUserResponse))
          {
            throw new DraritixSystemException(owner, executionOptions, "itgentfr268",
              "Could not retrieve list of users."
            );
          }

          Envelope? searchUsersResponseEnvelope;

          var serializer = XmlSerializerUtility.GetSerializer(typeof(Envelope));

          // DTD processing is prohibited and no resolver is set, so parsing the response resolves
          // no external entities or DTDs.
          XmlReaderSettings settings = new XmlReaderSettings
          {
            DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null
          };

          using (XmlReader reader = XmlReader.Create(new StringReader(findUserResponse), settings))
          {
            searchUsersResponseEnvelope = (Envelope?)serializer.Deserialize(reader);
          }

          // A missing level anywhere from the body down to the column list counts as an empty
          // result.
          if (searchUsersResponseEnvelope?.Body?.SearchResponse?.data?.Columns == null)
          {
            throw new DraritixSystemException(owner, executionOptions, "itgentfr269",
              "Result of retrieving list of users empty."
            );
          }

          // Pairs each column name with its index and takes the one named "Naam"; if no column
          // matches, FirstOrDefault returns the default tuple, whose index is 0, so the first
          // column is read instead.
          int positionInResult = searchUsersResponseEnvelope.Body.SearchResponse.data.Columns
            .Select(((c, i) => (c, i)))
            .FirstOrDefault(c => c.c == "Naam")
            .i;

          string[][] userRows = searchUsersResponseEnvelope.Body.SearchResponse.data.Items;

          // Reads the name from the first row only; with no rows, or null Items, the name is null.
          string? fullName = userRows?.FirstOrDefault()?[positionInResult];

          // Uses the user code as display name when no full name was found; the company id and
          // name come from the organisation id and code.
          UserInformation userInformation = new UserInformation(owner, executionOptions, fullName ?? accessTokenResponseJson.TwfOrganisationUserCode, accessTokenResponseJson.TwfOrganisationUserCode,
            "nl")
          {
            CompanyId = accessTokenResponseJson.TwfOrganisationId,
            CompanyName = accessTokenResponseJson.TwfOrganisationCode
          };

          SetUserInformation(owner, executionOptions, userInformation);
          successFullName = true;
          break;
        }
        catch (ValidationException validationException)
          when (validationException.MessageCode == "itgentfr092" || validationException.MessageCode == "itgentfr095")
        {
          // Although we fake partition access, we still can have missing privileges, so just
          // ignore this authorization issue.

          DraritixTrace.WriteLine
            (
              owner, executionOptions,
              $"Retrieval full name of Twinfield users failed due to missing privileges on {selectedPartitionCodesToTry}. Try next one.",
              "itgentfr231",
              LoggingLevel.Debug,
              objectName: "Users",
              parameter5: selectedPartitionCodesToTry
            );
        }
        catch (Exception exception)
        {
          // Any failure other than the privilege codes is logged at Error level with the partition
          // and rethrown, which ends the loop, so one such failure stops the whole open step.
          DraritixTrace.WriteLine
            (
              owner, executionOptions,
              $"Retrieval full name of Twinfield users failed with: {exception}",
              "itgentfr229",
              LoggingLevel.Error,
              objectName: "Users",
              parameter5: selectedPartitionCodesToTry
            );

          throw;
        }
      }

      // Reached only when every partition failed on privileges, so user information is still set,
      // with a null full name.
      if (!successFullName)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"The retrieval of the name of the user '{accessTokenResponseJson.TwfOrganisationUserCode}' is not possible due to missing privileges. Leave the full name empty.", "itgentfr232");

        // Political choice: un-authorized full name retrieval is not a problem.
        var userInformation = new UserInformation(owner, executionOptions, null, accessTokenResponseJson.TwfOrganisationUserCode, // Do not use GetDomainUserCode due to refresh token.
            "nl")
        {
          CompanyId = accessTokenResponseJson.TwfOrganisationId,
          CompanyName = accessTokenResponseJson.TwfOrganisationCode
        };

        SetUserInformation(owner, executionOptions, userInformation);
      }
    }
    catch (Exception exception)
    {
      // Only failures from partition retrieval onward reach this catch; the cluster URL,
      // organisation code and user code are attached to the exception data before it is rethrown
      // unchanged.
      if (accessTokenResponseJson != null)
      {
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-after-open-cluster-url", accessTokenResponseJson.TwfClusterUrl, false);
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-after-open-organisation-code", accessTokenResponseJson.TwfOrganisationCode, false);
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-after-open-user-code", accessTokenResponseJson.TwfOrganisationUserCode, false);
      }

      throw;
    }
  }

  /// <summary>
  /// Builds one Company per row of the Offices object, keeping the order in which the rows are
  /// returned.
  /// </summary>
  private List<Company> GetCompanies(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    DraritixTrace.WriteLine(owner, executionOptions, "Retrieve Twinfield offices.", "itgentfr146");

    List<Company> result = new List<Company>();

    var metadata
      = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

    // The Offices definition must be a SOAP definition, because its ServiceUrl forms the request
    // path.
    if (metadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, "Offices") is not
      SoapObjectDefinition companiesObjectDefinition)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentfr001",
        "Could not determine definition of companies object.");
    }

    if (string.IsNullOrEmpty(ApiBaseUrl))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentfr282", "Missing API base URL.");
    }

    // The request URL is ApiBaseUrl, a slash and the object's ServiceUrl, limited by the default
    // maximum URL length of the HTTP worker configuration.
    ServiceRequest sr
      = new ServiceRequest(owner, executionOptions, ApiBaseUrl + "/" + companiesObjectDefinition.ServiceUrl, null, null, null, null, true, null,
        providerMaxUrlLength: HttpWorkerConfig.MaxAcceptedUrlLengthDefaulted
        );

    var sharedResultSetObjects = GetProviderSharedInstanceObjects(owner, executionOptions);

    var sparseArrayObjectPool
      = executionOptions.GetSparseArrayObjectPool();

    // The same column list is wrapped for XML row parsing and used below to resolve field
    // positions, so row indexes match those positions.
    var tableColumns = companiesObjectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);
    XmlDatabaseColumnDefinitionCollection xmlTableColumns = new XmlDatabaseColumnDefinitionCollection(
      owner, executionOptions, tableColumns);

    // A null result is treated as failure; an empty list of rows returns an empty company list.
    var rows
      = GetRowsDataFromWebServiceCore
        (owner, executionOptions, sqlExecutionStep,
          sparseArrayObjectPool,
          sr,
          OffValue,
          companiesObjectDefinition,
          xmlTableColumns,
          null,
          null,
          sharedResultSetObjects);

    if (rows == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgentfr032", "Could not retrieve companies.");
    }

    // Column positions are resolved once, before the loop, and then reused for every row.
    int positionCode = tableColumns.GetPositionByColumnNameSafe(owner, executionOptions, CodeKey);
    int positionName = tableColumns.GetPositionByColumnNameSafe(owner, executionOptions, "NAME");
    int positionCountry = tableColumns.GetPositionByColumnNameSafe(owner, executionOptions, "COUNTRY");
    int positionPeriodNaming = tableColumns.GetPositionByColumnNameSafe(owner, executionOptions, "PERIOD_NAMING");
    int positionFirstPeriodTurnoverTax = tableColumns.GetPositionByColumnNameSafe(owner, executionOptions, "FIRST_PERIOD_TURNOVER_TAX");

    foreach (ISparseArray row in rows)
    {
      Company company = new Company();

      try
      {
        // If a conversion throws, only the fields assigned before it are set, so the code added to
        // the exception data can be null when the first conversion failed.
        company.Code = DataBasicUtility.ConvertToString(owner, executionOptions, row[positionCode]);
        company.Name = DataBasicUtility.ConvertToString(owner, executionOptions, row[positionName]);
        company.Country = DataBasicUtility.ConvertToString(owner, executionOptions, row[positionCountry]);
        company.PeriodNaming = DataBasicUtility.ConvertToString(owner, executionOptions, row[positionPeriodNaming]);
        company.FirstPeriodTurnoverTax = DataBasicUtility.ConvertToString(owner, executionOptions, row[positionFirstPeriodTurnoverTax]);

        result.Add(company);
      }
      catch (Exception exception)
      {
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-get-companies-code", company.Code, false);

        throw;
      }
    }

    return result;
  }

  /// <see cref="Draritix.Data.Providers.Soap.SoapProvider.GetInvalidPasswordMessage" />
  public override string GetInvalidPasswordMessage()
  {
    // Returns the translation key itself, not a translated text.
    return "fenladex_incorrect_user_pwd";
  }

  /// <see cref="Draritix.Data.Providers.IDataProvider.GetPartitionsLabelSingular" />
  public override string GetPartitionsLabelSingular(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The partition labels map Twinfield partitions onto company terminology through translation
    // keys.
    return Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_twinfield_company");
  }

  /// <see cref="Draritix.Data.Providers.IDataProvider.GetPartitionsLabelPlural" />
  public override string GetPartitionsLabelPlural(GlobalState owner, ExecutionOptions executionOptions)
  {
    return Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_twinfield_companies");
  }

  /// <see cref="Draritix.Data.Providers.IDataProvider.GetPartitionsRollupLabel" />
  public override string GetPartitionsRollupLabel(GlobalState owner, ExecutionOptions executionOptions)
  {
    return Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_twinfield_company_cluster");
  }

  /// <see cref="Draritix.Data.Providers.IDataProvider.GetPartitionsMasterRollupLabel" />
  public override string GetPartitionsMasterRollupLabel(GlobalState owner, ExecutionOptions executionOptions)
  {
    return Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_twinfield_shared_service_center");
  }

  /// <see cref="Draritix.Data.Providers.IDataProvider.SupportsPartitions" />
  public override bool SupportsPartitions { get { return true; } }

  /// <see cref="Draritix.Data.Providers.IDataProvider.SupportsNoSelectedPartitions" />
  public override bool SupportsNoSelectedPartitions { get { return false; } }

  /// <see cref="Draritix.Data.Providers.IDataProvider.SupportsMultipleSelectedPartitions" />
  public override bool SupportsMultipleSelectedPartitions { get { return true; } }

  /// <see cref="Draritix.Data.Providers.IDataProvider.IsDataModelStatic" />
  public override bool IsDataModelStatic { get { return true; } }
}
