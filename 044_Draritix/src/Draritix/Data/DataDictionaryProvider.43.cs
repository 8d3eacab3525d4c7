/*
 * Publishes a data dictionary: it describes its tables and services as object definitions and
 * produces their rows as pooled sparse arrays. QueryObjectDefinitionsInternal sets each table's
 * column layout through the order of its AddProperty calls. FindInternal dispatches on an object
 * definition's identifier to a row producer, and that producer must emit values in the same order
 * as the layout. The row producers are iterator methods, so their lookups run only when a caller
 * enumerates the result. An identifier that matches no built-in table is tried against this
 * provider's predefined queries and then against effective views, and otherwise yields no rows.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Runtime.CompilerServices;

using Antlr4.Runtime;
using Antlr4.Runtime.Misc;

using Antlr4.Runtime.Tree;

using Draritix.Basics;
using static Draritix.Basics.Helpers;
using Draritix.Data;
using Draritix.Sql;


namespace Draritix.Data
{
  /// <summary>
  /// Data dictionary provider providing object definitions for tables, services and procedures.
  /// </summary>
  public class DataDictionaryProvider : GenericServiceDataProvider
  {
    /// <summary>
    /// Returns a factory for creating a rows per call which yields the viewable user information for this data provider.
    /// </summary>
    /// <param name="owner">Environment to own classes and objects.</param>
    /// <param name="executionOptions">Options used to execute.</param>
    /// <param name="manager">Provider manager.</param>
    /// <param name="sparseArrayPool">Available sparse arrays for reuse.</param>
    /// <returns>Factory to create the rows.</returns>
    public IEnumerable<ISparseArray> GetUserDataFactory(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, SparseArrayPool sparseArrayPool)
    {
      // Because this is an iterator, the user lookup happens only when enumeration starts. A null
      // result does not stop the row: every null-conditional read below then gives null.
      UserInformation userInformation = manager.GetApplicationUserInfo(owner, executionOptions);

      // Builds exactly one row of 50 values whose positions follow the user table's property order
      // in QueryObjectDefinitionsInternal. Adding, removing or moving a value here shifts every
      // later column, so the size and the definition must change with it. The constant 1 falls in
      // the TenantId position, between CompanyAddressLine3 and Id.
      yield return SparseArray.CreateWithPooling(owner, executionOptions, 50, sparseArrayPool,
        userInformation?.LogOnCode,
        userInformation?.FullName,
        userInformation?.EmailAddress,
        userInformation?.Title,

        userInformation?.FirstName,
        userInformation?.MiddleName,
        userInformation?.LastName,
        userInformation?.Gender,

        userInformation?.MobileNumber,
        userInformation?.PhoneNumber,
        userInformation?.Language,
        userInformation?.Nationality,

        userInformation?.LinkedIn,
        userInformation?.Skype,
        userInformation?.Twitter,
        userInformation?.WebSite,

        userInformation?.PictureBlob,
        userInformation?.PictureMimeType,
        userInformation?.PictureUrl,
        null, // UserRoles: UserInformation holds no roles.

        userInformation?.LastLogonUtc,
        userInformation?.CompanyId,
        userInformation?.CompanyName,
        userInformation?.CompanyPhone,

        userInformation?.CompanyIban,
        userInformation?.CompanyBic,
        userInformation?.CompanySiretNumber,
        userInformation?.CompanyRsinNumber,

        userInformation?.CompanyVatNumber,
        userInformation?.CompanyCity,
        userInformation?.CompanyCoCNumber,
        userInformation?.CompanyEmailAddress,

        userInformation?.CompanyWebSite,
        userInformation?.CompanyFullTimeEmployees,
        userInformation?.CompanyDateEstablished,
        userInformation?.CompanyLegalForm,

        userInformation?.CompanyPaypalIdentifier,
        userInformation?.CompanyTradenames,
        userInformation?.CompanyAddressLine1,
        userInformation?.CompanyAddressLine2,

        userInformation?.CompanyAddressLine3,
        1,
        userInformation?.Id,
        userInformation?.CognitoUserId,

        userInformation?.CompanyWageTaxNumber,
        userInformation?.CompanyGlnNumber,
        userInformation?.CompanyCurrencyCode,
        userInformation?.CompanyPostalCode,

        userInformation?.CompanyCountry,
        userInformation?.CompanyState
        );
    }

    /// <summary>
    /// Returns a factory for creating a rows per call which yields the viewable utc offsets for this data provider.
    /// </summary>
    /// <param name="owner">Environment to own classes and objects.</param>
    /// <param name="executionOptions">Options used to execute.</param>
    /// <param name="sparseArrayPool">Available sparse arrays for reuse.</param>
    /// <returns>Factory to create the rows.</returns>
    public IEnumerable<ISparseArray> GetUtcOffsetsFactory(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool)
    {
      // Produces one row per entry of UtcOffset.All, in that order. Each row holds two values, the
      // offset's name and its minutes, matching the Name and UtcOffsetMinutes columns of the UTC
      // offset table.
      foreach (UtcOffset utcOffset in UtcOffset.All)
      {
        yield return SparseArray.CreateWithPooling(owner, executionOptions,
          2,
          sparseArrayPool,
          utcOffset.Name,
          utcOffset.UtcOffsetMinutes);
      }
    }

    /// <summary>
    /// Returns a factory for creating a rows per call which yields the viewable languages for this data provider.
    /// </summary>
    /// <param name="owner">Environment to own classes and objects.</param>
    /// <param name="executionOptions">Options used to execute.</param>
    /// <param name="sparseArrayPool">Available sparse arrays for reuse.</param>
    /// <returns>Factory to create the rows.</returns>
    public IEnumerable<ISparseArray> GetLanguagesFactory(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool)
    {
      // Collects the language codes to report: first the codes that already have translations
      // loaded, then each served code not yet in the list. For example, keys {en, nl} and served
      // codes {nl, de} give en, nl, de, so no language appears twice.
      List<string> languageCodes = new List<string>(Translations.Translations.Keys);
      foreach (string servedLanguageCode in DefaultTranslationFiles.ServedLanguageCodes)
      {
        // A linear Contains check keeps the list free of duplicates while preserving the order of
        // first appearance.
        if (!languageCodes.Contains(servedLanguageCode))
        {
          languageCodes.Add(servedLanguageCode);
        }
      }

      foreach (string languageCode in languageCodes)
      {
        // Fetches the translations for a code, which covers served languages that had no entry in
        // Translations.Keys when the list was built.
        LanguageTranslations languageTranslations = Translations.GetLanguageTranslations(owner, executionOptions, languageCode);

        foreach (var translation in languageTranslations.Translations)
        {
          // Each translation becomes a three-value row of language code, key and text, matching
          // the LanguageCode, TranslationKey and TranslationValue columns in that order.
          yield return SparseArray.CreateWithPooling(owner, executionOptions,
            3,
            sparseArrayPool,
            languageCode, translation.Key, translation.Value);
        }
      }
    }

    /// <summary>
    /// Iterates over service objects to obtain object definitions including comment.
    /// </summary>
    /// <param name="owner">Environment to own classes and objects.</param>
    /// <param name="executionOptions">Options used to execute.</param>
    /// <returns>Enumeration of object definitions.</returns>
    protected override IEnumerable<ObjectDefinition> ServiceObjectDefinitionsInternal(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Calling this override always throws. The service-kind definitions this provider exposes
      // come from QueryObjectDefinitionsInternal instead.
      throw new InvalidOperationException();
    }

    /// <summary>
    /// Return a query result set for the given object definition and sql execution step.
    /// </summary>
    /// <param name="queryObject">Query.</param>
    /// <param name="sqlExecutionStep">Simple sql execution step.</param>
    /// <param name="objectDefinition">Query result set definition.</param>
    /// <param name="manager">Related provider manager, e.g. for implicit catalog loading.</param>
    /// <param name="owner">Environment to own classes and objects.</param>
    /// <param name="executionOptions">Options used to execute.</param>
    /// <param name="sparseArrayPool">Available sparse arrays for reuse.</param>
    /// <returns>Enumeration of sparse arrays with data.</returns>
    public IEnumerable<ISparseArray> FindWithQueryAndDefinition(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, SqlExecutionStep sqlExecutionStep, IProviderManager manager, QueryObject queryObject, SparseArrayPool sparseArrayPool)
    {
      // Walks every data provider registered on the query's queries object. The dictionary key is
      // the name under which the provider is registered, and it fills the Provider column of each
      // row.
      foreach (var dataprovider in queryObject.QueriesObject.DataProviders)
      {
        IDataProvider provider = dataprovider.Value;

        // Each provider lists its own predefined queries. A provider with an empty list
        // contributes no rows.
        List<PredefinedQueryDefinition> predefinedQueries = provider.PredefinedQueries(owner, executionOptions);

        foreach (PredefinedQueryDefinition predefinedQuery in predefinedQueries)
        {
          // The values follow the predefined-query table's column order: provider type, service,
          // provider key, version, path, technology, description, parameters and output fields. A
          // null Technology becomes DBNull.Value, and otherwise it is cast to
          // JsonNamingConventions and written as that enum's name. Parameter and output names are
          // each prefixed with a colon and joined with a comma and a space, so ["from", "to"]
          // becomes ":from, :to".
          yield return SparseArray.CreateWithPooling(owner, executionOptions,
            11,
            sparseArrayPool,
            provider.GetType().FullName,
            provider.ServiceProvided(),
            dataprovider.Key,
            provider.ServiceProviderVersionInfo(owner, executionOptions),
            predefinedQuery.Path,
            predefinedQuery.Technology==null ? (object)DBNull.Value : (object)((JsonNamingConventions)predefinedQuery.Technology).ToString(),
            predefinedQuery.Description,
            string.Join(", ", predefinedQuery.AvailableParameterNames.Select(f => $":{f}")),
            string.Join(", ", predefinedQuery.OutputFieldNames.Select(f => $":{f}")));
        }
      }
    }

    /// <summary>
    /// Returns a factory for creating a rows per call which yields the viewable procedures for this data provider.
    /// </summary>
    /// <param name="owner">Environment to own classes and objects.</param>
    /// <param name="executionOptions">Options used to execute.</param>
    /// <param name="manager">Provider manager.</param>
    /// <param name="sparseArrayPool">Available sparse arrays for reuse.</param>
    /// <returns>Factory to create the rows.</returns>
    public IEnumerable<ISparseArray> GetProceduresFactory(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, SparseArrayPool sparseArrayPool)
    {
      // Starts from the installed OData services, then appends the procedure information schema
      // service when it is absent. This lets the procedures of that service be listed even when it
      // is not installed.
      List<string> servicesProvided = manager.InstalledODataServices(owner, executionOptions);
      string serviceProvided = DataProviderConstants.ProcedureInformationSchemaService;

      if (! servicesProvided.Contains(serviceProvided))
      {
        servicesProvided.Add(serviceProvided);
      }

      // Rows come out grouped by service, in list order, with the appended schema service last
      // when it was added.
      foreach (string service in servicesProvided)
      {
        // Procedures are looked up per service name, so a service with no procedures adds nothing.
        foreach (ProcedureDefinition procedureDefinition in manager.GetProceduresForService(owner, service))
        {
          // Writes five values in the procedure table's order: service, name, syntax, description
          // and internal user type. A null InternalUserType becomes DBNull.Value, which suits that
          // column's CanBeNull flag, and any other value is written as the InternalUserType enum
          // name.
          yield return SparseArray.CreateWithPooling(owner, executionOptions,
            5,
            sparseArrayPool,
            procedureDefinition.Service,
            procedureDefinition.Name,
            procedureDefinition.Syntax,
            procedureDefinition.Description, procedureDefinition.InternalUserType == null ? (object)DBNull.Value : ((InternalUserType)procedureDefinition.InternalUserType).ToString()
          );
        }
      }
    }

    /// <summary>
    /// Iterates over query objects to obtain object definitions including comment.
    /// </summary>
    /// <param name="owner">Environment to own classes and objects.</param>
    /// <param name="executionOptions">Options used to execute.</param>
    /// <returns>Enumeration of object definitions.</returns>
    protected override IEnumerable<ObjectDefinition> QueryObjectDefinitionsInternal(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Reads the static ProviderManager.Manager, because this override receives no manager
      // parameter.
      IProviderManager providerManager = ProviderManager.Manager;
      List<string> serviceProviders = providerManager.InstalledODataServices(owner, executionOptions);

      // Declares one service-kind definition per installed OData service, all sharing the same
      // description. The table definitions follow after these.
      foreach (string serviceProvider in serviceProviders)
      {
        ObjectDefinition objectDefinition;

        objectDefinition = new ObjectDefinition(ObjectKind.Service, serviceProvider, "Metadata of predefined queries.");
        yield return objectDefinition;
      }

      {
        {
          {
            // The nested blocks only scope the local name objectDefinition so that each table can
            // reuse it. This table holds the translation rows produced by GetLanguagesFactory, and
            // FindInternal routes the same identifier to that method.
            ObjectDefinition objectDefinition = new ObjectDefinition(ObjectKind.Table, DataProviderConstants.OracleService, "String formats defined by tsqlservice.");
            // LanguageCode and TranslationKey both carry the Key flag, so together they form the
            // key. One language can therefore hold many keys.
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.LanguageCode, "Language code.", ColumnProperties.Key);

            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.TranslationKey, "Key used in code to make reference to this translation.", ColumnProperties.Key);
            // The AddProperty order here matches the three values per row in GetLanguagesFactory.
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.TranslationValue, "Translation for this key for the given language.", ColumnProperties.Mandatory);

            yield return objectDefinition;
          }

          {
            // Describes the rows built by FindWithQueryAndDefinition. Its nine properties line up
            // with the nine values written there.
            ObjectDefinition objectDefinition = new ObjectDefinition(ObjectKind.Table, DataProviderConstants.PredefinedQueryFormalDefinitionService, "Predefined queries per data provider.");
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.ProviderType, "Type of the provider.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.Service, "Service as used in external connection strings.", ColumnProperties.None);
            // The Provider column receives the dictionary key of the data provider, not its type
            // name, which goes into ProviderType.
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.Provider, "Specific mention of the provider.", ColumnProperties.InDetails);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.ProviderVersion, "Version of the using driver.", ColumnProperties.None);

            // Path carries both Key and InDetails, combined as flags with a bitwise or.
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.Path, "Path.", ColumnProperties.Key | ColumnProperties.InDetails);
            // Technology is flagged Mandatory, yet the row builder writes DBNull.Value for it when
            // the query has no technology.
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.Technology, "Technology version of the underlying platform.", ColumnProperties.Mandatory);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.DescriptionName, "Description.", ColumnProperties.Mandatory);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.Parameters, "Available parameters.", ColumnProperties.None);

            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.OutputFields, "Output fields.", ColumnProperties.None);

            yield return objectDefinition;
          }

          {
            // Uses the same identifier as the procedure table declared next, but with a different
            // column layout. Both definitions are yielded, in this order.
            ObjectDefinition objectDefinition = new ObjectDefinition(ObjectKind.Table, DataProviderConstants.ProcedureInformationSchemaService, "Procedures per data providers.");
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.ProviderType, "Type of the provider.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.Provider, "Specific mention of the provider.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.ProviderVersion, "Version of the using driver.", ColumnProperties.None);
            // TargetSchema appears only in this layout. No row producer in this class writes a
            // value for it.
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.TargetSchema, "Schema of the underlying target object represented by this table.", ColumnProperties.Mandatory);

            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.Path, "Path.", ColumnProperties.Key | ColumnProperties.InDetails);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.Technology, "Technology version of the underlying platform.", ColumnProperties.Mandatory);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.DescriptionName, "Description.", ColumnProperties.Mandatory);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.Parameters, "Available parameters.", ColumnProperties.None);

            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.OutputFields, "Output fields.", ColumnProperties.None);

            yield return objectDefinition;
          }

          {
            // This layout matches the five values written by GetProceduresFactory, which
            // FindInternal selects for this identifier.
            ObjectDefinition objectDefinition = new ObjectDefinition(ObjectKind.Table, DataProviderConstants.ProcedureInformationSchemaService,
              "Procedures per data provider.");
            // Service and ProcedureName together form the key, so procedure names need to be
            // distinct only within a service.
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.Service, "The service to which the procedure belongs.", ColumnProperties.Key);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.ProcedureName, "The name of the procedure.", ColumnProperties.Key);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.Syntax, "Syntax of the procedure", ColumnProperties.Mandatory);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.DescriptionName, "The description of the procedure.", ColumnProperties.Mandatory);
            // The only CanBeNull column in these definitions. It receives DBNull.Value when a
            // procedure has no internal user type.
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.InternalUserType, "the internal type of the procedure.", ColumnProperties.CanBeNull);
            yield return objectDefinition;
          }

          {
            // The UTC offset table, filled by GetUtcOffsetsFactory with one row per known offset.
            ObjectDefinition objectDefinition = new ObjectDefinition(ObjectKind.Table, DataProviderConstants.UtcOffsetService,
              "Set of utc offsets.");
            // The offset name alone is the key.
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.Name, "The name of the offset.", ColumnProperties.Key);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.UtcOffsetMinutes, "Number of minutes from utc.", ColumnProperties.Mandatory);
            yield return objectDefinition;
          }

          {
            // The user table layout. The 50 properties below must stay in the same order as the 50
            // values in GetUserDataFactory.
            ObjectDefinition objectDefinition = new ObjectDefinition(ObjectKind.Table, DataProviderConstants.UserService,
              "Data about the user of Draritix.");
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.LogOnCode, "The log on code the user uses to access the environment", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.FullNameCode, "The full name code of the user of this environment.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.EmailAddress, "The email address to contact the user of this environment.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.Title, "The preferred title for the user of this environment.", ColumnProperties.None);

            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.FirstName, "The first name.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.MiddleName, "The middle name.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.LastName, "The last name.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.Gender, "The gender of the user.", ColumnProperties.None);

            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.MobileNumber, "The mobile phone number to contact the user of this environment.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.PhoneNumber, "The phone number to contact the user of this environment.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.Language, "The preferred language of the user of this environment.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.Nationality, "The nationality of the user.", ColumnProperties.None);

            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.LinkedIn, "LinkedIn profile.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.Skype, "Skype identification.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.Twitter, "Twitter account.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.WebSite, "Website of the user.", ColumnProperties.None);

            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.PictureBlob, "The picture of the user.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.PictureMimeType, "The picture mime type.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.PictureUrl, "The picture url.", ColumnProperties.None);
            // The row builder always supplies null in this position.
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.UserRoles, "Roles available to the user.", ColumnProperties.None);

            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.LastLogonUtc, "Date of last logon.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CompanyId, "Company id.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CompanyName, "Company name.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CompanyPhone, "Phone number of the company.", ColumnProperties.None);

            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CompanyIban, "IBAN of the company.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CompanyBic, "BIC of the company.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CompanySiretNumber, "SIRET number of the company.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CompanyRsinNumber, "RSIN number of the company.", ColumnProperties.None);

            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CompanyVatNumber, "VAT number of the company.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CompanyCity, "City of the company.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CompanyCoCNumber, "Chamber of Commerce number of the company.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CompanyEmailAddress, "Email address of the company.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CompanyWebSite, "Web site of the company.", ColumnProperties.None);

            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CompanyFullTimeEmployees, "Number of full time employees.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CompanyDateEstablished, "Date the company was established.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CompanyLegalForm, "Legal form of the company.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CompanyPaypalIdentifier, "PayPal account identifier of the company.", ColumnProperties.None);

            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CompanyTradenames, "Tradenames of the company.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CompanyAddressLine1, "Address line 1 of the company.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CompanyAddressLine2, "Address line 2 of the company.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CompanyAddressLine3, "Address line 3 of the company.", ColumnProperties.None);

            // The row builder writes the constant 1 here, whatever user information is returned.
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.TenantId, "Tenant Id such as 1.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.UserId, "Id of the user.", ColumnProperties.None);
            // Holds the CognitoUserId property of the user information. UserId above takes its Id
            // property.
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CognitoUserId, "Id of the user.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CompanyWageTaxNumber, "Wage Tax Number.", ColumnProperties.None);

            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CompanyGlnNumber, "Global Location Number.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CompanyCurrencyCode, "Currency code.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CompanyPostalCode, "Postal code of the company.", ColumnProperties.None);
            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CompanyCountry, "Country of the company.", ColumnProperties.None);

            objectDefinition.AddProperty(owner, DataDictionaryProviderConstants.CompanyState, "State of the company.", ColumnProperties.None);

            // The user table is the last definition yielded.
            yield return objectDefinition;
          }
        }
      }
    }

    /// <summary>
    /// Finds data in a service.
    /// </summary>
    /// <param name="queryObject">Query.</param>
    /// <param name="sqlExecutionStep">Simple sql execution step.</param>
    /// <param name="manager">Related provider manager, e.g. for implicit catalog loading.</param>
    /// <param name="owner">Environment to own classes and objects.</param>
    /// <param name="executionOptions">Options used to execute.</param>
    /// <param name="objectDefinition">Used definition for data.</param>
    /// <param name="sparseArrayPool">Available sparse arrays for reuse.</param>
    public IEnumerable<ISparseArray> FindInternal(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, SqlExecutionStep sqlExecutionStep, IProviderManager manager, QueryObject queryObject, SparseArrayPool sparseArrayPool)
    {
      // The built-in identifiers are checked before the predefined-query lookup. A predefined
      // query whose path equals one of them is therefore never reached through this method.
      if (objectDefinition.Identifier == DataProviderConstants.UserInformationSchemaService)
      {
        // Each built-in branch returns a lazy iterator, so no data is fetched until the caller
        // enumerates it.
        return GetUserDataFactory(owner, executionOptions, manager, sparseArrayPool);
      }

      if (objectDefinition.Identifier == DataProviderConstants.UtcOffsetService)
      {
        return GetUtcOffsetsFactory(owner, executionOptions, sparseArrayPool);
      }

      // The identifier used for the translation table routes to the language rows.
      if (objectDefinition.Identifier == DataProviderConstants.OracleService)
      {
        return GetLanguagesFactory(owner, executionOptions, sparseArrayPool);
      }

      // The predefined-query identifier, and any matching query path further down, both go to the
      // same row builder. That builder lists the predefined queries of every registered data
      // provider.
      if (objectDefinition.Identifier == DataProviderConstants.PredefinedQueryFormalDefinitionService)
      {
        return FindWithQueryAndDefinition(owner, executionOptions, objectDefinition, sqlExecutionStep, manager, queryObject, sparseArrayPool);
      }

      if (objectDefinition.Identifier == DataProviderConstants.ProcedureInformationSchemaService)
      {
        return GetProceduresFactory(owner, executionOptions, manager, sparseArrayPool);
      }

      // Fallback for any other identifier: look for one of this provider's predefined queries
      // whose Path equals the identifier exactly, using an ordinal string comparison.
      List<PredefinedQueryDefinition> predefinedQueries = ProvidedPredefinedQueries(owner, executionOptions);

      PredefinedQueryDefinition predefinedQuery = predefinedQueries.FirstOrDefault(pq => pq.Path == objectDefinition.Identifier);

      if (predefinedQuery is not null)
      {
        return FindWithQueryAndDefinition(owner, executionOptions, objectDefinition, sqlExecutionStep, manager, queryObject, sparseArrayPool);
      }

      // No predefined query; possibly a view or synonym.
      IEnumerable<SqlViewSpec> sqlViews = queryObject.QueriesObject.Reservoir.GetEffectiveViews(objectDefinition.Identifier);

      // Only the first effective view is handled: the break after the inner loops leaves the
      // foreach once one view has been processed. With no views, the loop body never runs.
      foreach (SqlViewSpec sqlViewSpec in sqlViews)
      {
        // Only one top-level query.
        //
        SqlViewDefinition sqlViewDefinition = new SqlViewDefinition(objectDefinition.Identifier, SqlViewKind.View, "", sqlViewSpec.SqlSyntax);

        // Enumerating here forces the lazy row builder to run. For each row, the plan's columns
        // are inspected one by one.
        foreach (ISparseArray sparseArray in FindWithQueryAndDefinition(owner, executionOptions, objectDefinition, sqlExecutionStep, manager, queryObject, sparseArrayPool))
        {
          // Each field's TableView variable decides what gets written. The View value puts the
          // view definition's View into that column's offset, the Synonym value puts its Synonym,
          // and any other value leaves the column unchanged.
          foreach (SqlField field in sqlExecutionStep.Plan.GetProperties(owner, executionOptions))
          {
            // Only current data provider can do this; do not ask manager for provider; performance issues.
            switch (((IKeyIndexedPropertyCollection)field.Variables).GetValueIndexed(owner, executionOptions, DataDictionaryProviderConstants.TableView))
            {
              case DataProviderConstants.ViewTableViewValue:
                // The column offset comes from the plan by column name, so the write lands in the
                // column that matches this field.
                sparseArray.SetValueIndexed(owner, executionOptions, sqlExecutionStep.Plan.GetOffsetByColumnName(owner, executionOptions, field.ColumnName), sqlViewDefinition.View);
                break;
              case DataProviderConstants.SynonymTableViewValue:
                sparseArray.SetValueIndexed(owner, executionOptions, sqlExecutionStep.Plan.GetOffsetByColumnName(owner, executionOptions, field.ColumnName), sqlViewDefinition.Synonym);
                break;
            }
          }
        }

        // Stops after the first view spec, which keeps the handling to a single top-level query.
        break;
      }

      // This path always ends by returning an empty array, whether or not a view was processed
      // above.
      return new SparseArray[0];
    }
  }
}
