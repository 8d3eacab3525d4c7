using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Sql;
using Draritix.Sql.V1;

namespace Draritix.Data;

/// <summary>
/// Inmemory based dictionary provider.
/// This provider gives the ability to store dictionary information.
/// </summary>
internal class InMemoryDataDictionaryProvider : GenericConnectionDataProvider, IDataDictionarySpecificationLanguage, IBackingDatabase
{
  #region Implementation of IDataProvider

  /// <summary>
  /// Name of this provider and the dictionary database.
  /// </summary>
  private const string CATALOG =
    "DataDictionaryInMemory";

  /// <summary>
  /// Dictionary of p-SQL function specifications by function name, with case insensitive matching of the function name.
  /// </summary>
  private readonly Dictionary<string, PSqlFunctionSpec> pSqlFunctions;
  
  /// <summary>
  /// Dictionary of p-SQL procedure specifications by procedure name, with case insensitive matching of the procedure name.
  /// </summary>
  private readonly Dictionary<string, PSqlProcedureSpec> pSqlProcedures;
    
  /// <summary>
  /// Dictionary of SQL view specifications by view name, with case insensitive matching of the view name.
  /// </summary>
  private readonly Dictionary<string, SqlViewSpec> sqlViews;

  /// <summary>
  /// The name of the main catalog/database/container in this data source.
  /// </summary>
  protected override string MainCatalog => CATALOG;

  /// <summary>
  /// Category of the main (first) catalog. Depending on the support for categories, this method has sense or not.
  /// </summary>
  public override string MainCategory => 
    "Internal";

  /// <summary>
  /// ID of the user or null if not applicable.
  /// </summary>
  public override string GetUserLogOnCode(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    // This provider has no user identity, so no logon code is reported.
    return null;
  }

  /// <summary>
  /// Language code of the user or null/default if not applicable.
  /// </summary>
  public override string GetUserLanguageCode(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    // With no user, the default language is always reported.
    return KnownLanguages.DefaultLanguageCode;
  }

  /// <summary>
  /// Name of this driver.
  /// </summary>
  public override string Name =>
    CATALOG;
  
  /// <summary>
  /// Display name of this driver.
  /// </summary>
  public override string DisplayName =>
    "Data Dictionary In-memory storage";
  
  /// <summary>
  /// Short name of this driver.
  /// </summary>
  public override string ShortName =>
    "ddi";
  
  /// <summary>
  /// Abbreviation of this driver.
  /// </summary>
  public override string Abbreviation =>
    "ddi";
  
  /// <summary>
  /// Description of this driver.
  /// </summary>
  public override string Description =>
    "{res:fenladex_inmemdd_provider_description_text}";
  
  /// <summary>
  /// URL of the documentation of this driver.
  /// </summary>
  public override string Documentation =>
    null;  // no cloud documentation support.

  /// <summary>
  /// URL of the technical manual.
  /// </summary>
  public override string PlatformTechnicalDocumentationURL =>
    "https://cloud.vendor.example/product-manuals";

  /// <summary>
  /// Email address to reach for technical support.
  /// </summary>
  public override string PlatformTechnicalSupportEmailAddress =>
    null;

  /// <summary>
  /// URL of the support forum.
  /// </summary>
  public override string PlatformTechnicalSupportUrl =>
    "https://forums.vendor.example";

  /// <summary>
  /// Phone number to reach for technical support.
  /// </summary>
  public override string PlatformTechnicalSupportPhoneNumber =>
    null;

  /// <summary>
  /// Link to the technical support Discord channel.
  /// </summary>
  public override string PlatformTechnicalSupportDiscordCommunity =>
    null;

  /// <summary>
  /// URL of the functional documentation.
  /// </summary>
  public override string PlatformFunctionalDocumentationURL =>
    "https://cloud.vendor.example/data-models";

  /// <summary>
  /// Email address to reach for functional support.
  /// </summary>
  public override string PlatformFunctionalSupportEmailAddress =>
    null;

  /// <summary>
  /// URL of the support forum.
  /// </summary>
  public override string PlatformFunctionalSupportUrl =>
    "https://forums.vendor.example";

  /// <summary>
  /// Phone number to reach for functional support.
  /// </summary>
  public override string PlatformFunctionalSupportPhoneNumber =>
    null;

  /// <summary>
  /// Link to the functional support Discord channel.
  /// </summary>
  public override string PlatformFunctionalSupportDiscordCommunity =>
    null;

  /// <summary>
  /// URL of the marketplace.
  /// </summary>
  public override string PlatformMarketplaceUrl =>
    null;

  /// <summary>
  /// Default user logon code.
  /// </summary>
  public override string DefaultUserLogonCode =>
    null;
  
  /// <summary>
  /// Default password of the login.
  /// </summary>
  public override string DefaultPassword =>
    null;

  /// <summary>
  /// Definition of when the user logon code can be modified (added/changed/removed).
  /// </summary>
  public override Editability UserLogonCodeMode =>
    Editability.ReadOnly;

  /// <summary>
  /// Definition of when the password can be modified (added/changed/removed).
  /// </summary>
  public override Editability PasswordMode =>
    Editability.ReadOnly;

  /// <summary>
  /// ID of the default connection.
  /// </summary>
  public override Guid DefaultConnectionId =>
    new ("34a6bc9c-b845-4c5a-ada8-72afea4bf923");

  /// <summary>
  /// Label used for the user logon code in graphical interfaces.
  /// When null, a default is used which is probably not what you want.
  /// </summary>
  public override string UserLogOnCodeLabel =>
    null;
  
  /// <summary>
  /// Label used for the password logon code in graphical interfaces.
  /// When null, a default is used which is probably not what you want.
  /// </summary>
  public override string PasswordLabel =>
    null;
  
  /// <summary>
  /// Hint used for the logon code in graphical interfaces.
  /// </summary>
  public override string PasswordHint =>
    null;

  /// <summary>
  /// Name of the icon for the driver of size 16x16.
  /// </summary>
  public override string IconResourceName16 =>
    null;

  /// <summary>
  /// Name of the icon for the driver of size 32x32.
  /// </summary>
  public override string IconResourceName32 =>
    null;
  
  /// <summary>
  /// Hint used for the user logon code in graphical interfaces.
  /// </summary>
  public override string UserLogonCodeHint =>
    null;
  
  /// <summary>
  /// URL of the documentation on how to use the provider.
  /// This URL will not be used in case Documentation is set (or when that method yields an value).
  /// </summary>
  public override string DocumentationURL =>
    null;
  
  /// <summary>
  /// URL to user the implementation.
  /// When clear or blank, the default implementation (Draritix Data) is used.
  /// </summary>
  public override string DownloadImplementationURL =>
    null;
  
  /// <summary>
  /// When true, the result of queries on this provider may be used for production use.
  /// When false (default), commercial use is not allowed.
  /// </summary>
  public override bool IsProductionUseAllowed =>
    true;

  /// <summary>
  /// Determines whether this is a public data source which does not require specification of a password.
  /// </summary>
  public override bool IsPublicDataSource =>
    false;

  /// <summary>
  /// Determines whether this is community edition. Community editions are not fully verified, tested, unit tested and reviewed for secure coding when using 
  /// guidelines of the OWASP Secure Coding Practices - Quick Checklist as described in https://www.owasp.org/index.php/OWASP_Secure_Coding_Practices_-_Quick_Checklist. 
  /// Community editions are subject to SLA plan B.
  /// Community editions are also not available for on-premise use and only available for use in the Draritix Cloud.
  /// The community edition is subject to review and can be updated once per two weeks. Draritix Cloud runs the new version in shadow mode for two weeks without informing the 
  /// user. When a user requests it, the old version is used for another two weeks to allow for a transition. In the meantime, the log file with all changes and known errors are
  /// sent so the user might indicate whether there is an issue being an error. The log file does not include user data and is only available to the person reviewing the changed 
  /// community edition.
  /// 
  /// The review and testing results will be updated once per two weeks on our portal before the general update takes place.
  /// </summary>
  public override bool IsCommunityEdition => 
    false;

  /// <summary>
  /// Determines whether the maximum number of joins is influencer, e.g., when writing a result before the database is available.
  /// </summary>
  public override bool IsInfluencerMaximumNumberOfJoins => false;

  #endregion

  /// <summary>
  /// Returns the resulting attributes of this provider using the core configuration and the optional configuration used for unit tester support.
  /// </summary>
  public override ProviderAttributes GetProviderAttributes(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep)
  {
    // No provider-specific attributes are added; the base result is returned as is.
    return base.GetProviderAttributes(
      owner,
      executionOptions,
      sqlExecutionStep);
  }

  /// <summary>
  /// Object to have at least one method that can lock the shared connection access to prevent simultaneous close and other access.
  /// </summary>
  private readonly object dictionaryLock =
    new();
  
  /// <summary>
  /// Constructs a new in-memory data dictionary provider with the specified input parameters.
  /// </summary>
  public InMemoryDataDictionaryProvider(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep)
    : base(
      owner,
      executionOptions,
      sqlExecutionStep)
  {
    // The engine version feeds both the display string and the version number. For a version
    // "1.2", the display reads "Data Dictionary in-memory 1.2".
    var sqlVersion =
      SqlEngine.GetVersion(
        owner,
        executionOptions);
    
    SetDatabaseVersion(
      owner,
      executionOptions,
      "Data Dictionary in-memory " + sqlVersion);
    SetDatabaseVersionNumber(
      owner,
      executionOptions,
      sqlVersion);
    
    // All three dictionaries compare names with OrdinalIgnoreCase, so "MyView" and "MYVIEW" are
    // one entry. The comparison is culture-independent, so the result does not depend on the
    // current locale.
    pSqlFunctions = new Dictionary<string, PSqlFunctionSpec>(
      StringComparer.OrdinalIgnoreCase);
    pSqlProcedures = new Dictionary<string, PSqlProcedureSpec>(
      StringComparer.OrdinalIgnoreCase);
    sqlViews = new Dictionary<string, SqlViewSpec>(
      StringComparer.OrdinalIgnoreCase);
  }
  
  private static readonly DateTime DRIVER_CREATED_ON =
    new(2018, 8, 7);

  private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON =
    new(2018, 8, 7);

  #region DiscoverableDataSource

  /// <summary>
  /// Whether this driver is discoverable by using the <see cref="GetAllDataProviders"/> method.
  /// </summary>
  public override bool Discoverable =>
    false;

  #endregion

  #region Implementation of Discoverable

  /// <summary>
  /// ID of the group this data source is part of.
  /// When this driver is part of multiple groups and has no main group assigned, this always results in an empty collection.
  /// When no group ID (mainly used for a sorting order), return SerializableDatabaseGroup.GroupVariousDefaultId.
  /// </summary>
  public override Guid DiscoveryGroupId =>
    SerializableDatabaseGroup.GroupVariousDefaultId;

  /// <summary>
  /// Name of the group this driver is part of.
  /// When this driver is part of multiple groups and has no main group assigned, this always results in an empty collection.
  /// </summary>
  public override string DiscoveryGroupName =>
    "{res:fenladex_various}";

  /// <summary>
  /// Sorting order of this discovery group, mainly used to group databases together.
  /// </summary>
  public override int DiscoveryGroupSortingOrder =>
    7000;

  /// <summary>
  /// Name of the icon for the driver of size 16x16.
  /// </summary>
  public override string DiscoveryGroupIconResourceName16 =>
    "various_16.png";

  /// <summary>
  /// Name of the icon for the driver of size 32x32.
  /// </summary>
  public override string DiscoveryGroupIconResourceName32 =>
    "various_32.png";

  /// <summary>
  /// Sorting order of this discovery database inside the group, mainly used to group databases together.
  /// </summary>
  public override int DiscoveryDatabaseSortingOrder =>
    0;

  /// <summary>
  /// Whether the data model of this provider is static.
  /// </summary>
  public override bool IsDataModelStatic =>
    false;

  #endregion
  
  #region Implementation of SqlProvider

  protected override void OnAfterOpenInternal(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string context)
  {
    // The base open runs first; the container id is then pinned to the catalog name, so the main
    // catalog always equals the provider name.
    base.OnAfterOpenInternal(
      owner,
      executionOptions,
      sqlExecutionStep,
      context);

    // Make the main catalog the same as this provider.

    SetDataContainerId(
        owner,
        executionOptions,
        () => CATALOG);
  }

  #endregion // SqlProvider implementation.

  /// <summary>
  /// These three flags match the partition result below, which never reports partitions.
  /// </summary>
  public override bool SupportsPartitions { get; } = false;
  public override bool SupportsNoSelectedPartitions { get; } = false;
  public override bool SupportsMultipleSelectedPartitions { get; } = false;

  public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable)
  {
    // Partitions are not supported. The call completes with no partition collection and no
    // selected names, and it never fails even when failWhenPartitionListNotAvailable is true.
    return (
      ActionResultStatus.Successful,
      new PartitionInfo(
        owner,
        executionOptions,
        Manager,
        this,
        (PartitionCollection)null,
        (string[])null));
  }

  /// <summary>
  /// Add a function definition to the virtual database by inserting a function specification.
  /// </summary>
  bool IDataDictionarySpecificationLanguage.AddSpecificationFunction(
    GlobalState owner,
    ExecutionOptions executionOptions,
    PSqlFunctionSpec specification)
  {
    // Every read and write of the three dictionaries happens under this one lock. Dictionary is
    // not safe for concurrent writers, and the check-then-store steps must not interleave with
    // another call.
    lock (dictionaryLock)
      try
      {
        // Functions and procedures share one namespace, so a function cannot take a name already
        // used by a procedure. This check runs before the action switch, so even AddIfNotExists
        // throws on such a clash instead of returning false.
        if (pSqlProcedures.ContainsKey(specification.Name))
          throw new ValidationException(
            owner,
            executionOptions,
            "itgenidd001",
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd001_user_message_par1").
              FormatSafe(specification.Name));

        var exists = pSqlFunctions.ContainsKey(specification.Name);

        // Only Add and Replace can reject the request, and only AddIfNotExists can skip it.
        // AddOrReplace, and any action value not listed, falls through and stores the
        // specification.
        switch (specification.Action)
        {
          case CreateOrReplaceAction.CreateStrict:
            if (exists)
              throw new ValidationException(
                owner,
                executionOptions,
                "itgenidd002",
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd002_user_message_par1").
                  FormatSafe(specification.Name));

            break;

          case CreateOrReplaceAction.CreateOrReplace:
            // OK to replace.
            break;

          // The existing definition is left untouched and false tells the caller nothing was
          // stored.
          case CreateOrReplaceAction.CreateIfNotExists:
            if (exists)
              return false;

            break;

          // Replace requires an existing entry under the case-insensitive name.
          case CreateOrReplaceAction.Replace:
            if (!exists)
              throw new ValidationException(
                owner,
                executionOptions,
                "itgenidd031",
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd031_user_message_par1").
                  FormatSafe(specification.Name));

            break;
        }

        // The existence flag was read under the same lock, so it still holds here. It decides
        // between overwriting the entry and adding a new one.
        if (exists)
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Replace function.",
            "itgenidd020",
            LoggingLevel.Debug,
            null,
            null,
            null,
            null,
            null,
            null,
            specification.Name);

          // Indexer assignment keeps the key as first stored. A replace with different casing, for
          // example "MYFUNC" over "MyFunc", leaves the key "MyFunc" and stores the new
          // specification.
          pSqlFunctions[specification.Name] = specification;
        }
        else
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Create function.",
            "itgenidd021",
            LoggingLevel.Debug,
            null,
            null,
            null,
            null,
            null,
            null,
            specification.Name);

          // Reached only when the name is absent, so the add cannot meet a duplicate key while the
          // lock is held.
          pSqlFunctions.AddSafe(
            owner,
            executionOptions,
            specification.Name,
            specification);
        }

        return true;
      }
      catch (Exception e)
      {
        // Attaches the name to the exception data for diagnostics; an existing entry under this
        // key is kept. The bare throw rethrows with the original stack trace.
        e.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-datadict-inmem-add-function-name",
          specification.Name);

        // Rethrows validation errors and lookup failures alike; nothing is swallowed.
        throw;
      }
  }

  /// <summary>
  /// Add a procedure definition to the virtual database by inserting a procedure specification.
  /// </summary>
  bool IDataDictionarySpecificationLanguage.AddSpecificationProcedure(
    GlobalState owner,
    ExecutionOptions executionOptions,
    PSqlProcedureSpec specification)
  {
    lock (dictionaryLock)
      try
      {
        // Procedures and functions share one namespace, so a procedure cannot take a name already
        // used by a function. This check runs before the action switch, so AddIfNotExists also
        // throws here.
        if (pSqlFunctions.ContainsKey(specification.Name))
          throw new ValidationException(
            owner,
            executionOptions,
            "itgenidd003",
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd003_user_message_par1").
              FormatSafe(specification.Name));

        var exists = pSqlProcedures.ContainsKey(specification.Name);

        switch (specification.Action)
        {
          case CreateOrReplaceAction.CreateStrict:
            if (exists)
              throw new ValidationException(
                owner,
                executionOptions,
                "itgenidd004",
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd004_user_message_par1").
                  FormatSafe(specification.Name));

            break;

          case CreateOrReplaceAction.CreateOrReplace:
            // OK to replace.
            break;

          // The existing definition is left untouched and false tells the caller nothing was
          // stored.
          case CreateOrReplaceAction.CreateIfNotExists:
            if (exists)
              return false;

            break;

          case CreateOrReplaceAction.Replace:
            if (!exists)
              throw new ValidationException(
                owner,
                executionOptions,
                "itgenidd032",
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd032_user_message_par1").
                  FormatSafe(specification.Name));

            break;
        }

        if (exists)
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Replace procedure.",
            "itgenidd022",
            LoggingLevel.Debug,
            null,
            null,
            null,
            null,
            null,
            null,
            specification.Name);

          pSqlProcedures[specification.Name] = specification;
        }
        else
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Create procedure.",
            "itgenidd023",
            LoggingLevel.Debug,
            null,
            null,
            null,
            null,
            null,
            null,
            specification.Name);

          pSqlProcedures.AddSafe(
            owner,
            executionOptions,
            specification.Name,
            specification);
        }

        return true;
      }
      catch (Exception e)
      {
        e.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-datadict-inmem-add-procedure-name",
          specification.Name);

        throw;
      }
  }

  /// <summary>
  /// Add a view definition to the virtual database by inserting a SQL view specification.
  /// </summary>
  bool IDataDictionarySpecificationLanguage.AddSpecificationSqlView(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlViewSpec specification)
  {
    lock (dictionaryLock)
      try
      {
        // Views have their own namespace and are not checked against functions or procedures, so a
        // view may share a name with either.
        var exists = sqlViews.ContainsKey(specification.Name);

        switch (specification.Action)
        {
          case CreateOrReplaceAction.CreateStrict:
            if (exists)
              throw new ValidationException(
                owner,
                executionOptions,
                "itgenidd014",
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd014_user_message_par1").
                  FormatSafe(specification.Name));

            break;

          case CreateOrReplaceAction.CreateOrReplace:
            // OK to replace.
            break;

          // The existing view is left untouched and false tells the caller nothing was stored.
          case CreateOrReplaceAction.CreateIfNotExists:
            if (exists)
              return false;

            break;

          case CreateOrReplaceAction.Replace:
            if (!exists)
              throw new ValidationException(
                owner,
                executionOptions,
                "itgenidd033",
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd033_user_message_par1").
                  FormatSafe(specification.Name));

            break;
        }

        if (exists)
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Replace view.",
            "itgenidd034",
            LoggingLevel.Debug,
            null,
            null,
            null,
            null,
            null,
            null,
            specification.Name);

          sqlViews[specification.Name] = specification;
        }
        else
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Create view.",
            "itgenidd035",
            LoggingLevel.Debug,
            null,
            null,
            null,
            null,
            null,
            null,
            specification.Name);

          sqlViews.AddSafe(
            owner,
            executionOptions,
            specification.Name,
            specification);
        }

        return true;
      }
      catch (Exception e)
      {
        e.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-datadict-inmem-add-view-name",
          specification.Name);

        throw;
      }
  }

  /// <summary>
  /// Replace a function definition in the virtual database by inserting a function specification.
  /// Overwrites an existing function.
  /// </summary>
  bool IDataDictionarySpecificationLanguage.ReplaceSpecificationFunction(
    GlobalState owner,
    ExecutionOptions executionOptions,
    PSqlFunctionSpec specification)
  {
    lock (dictionaryLock)
      try
      {
        // The cross-kind clash is checked before the existence check. A name held by a procedure
        // therefore reports the clash error, not "function not found".
        if (pSqlProcedures.ContainsKey(specification.Name))
          throw new ValidationException(
            owner,
            executionOptions,
            "itgenidd005",
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd005_user_message_par1").
              FormatSafe(specification.Name),
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd005_hint"));

        if (!pSqlFunctions.ContainsKey(specification.Name))
          throw new ValidationException(
            owner,
            executionOptions,
            "itgenidd006",
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd006_user_message_par1").
              FormatSafe(specification.Name),
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd006_hint"));

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "Replace function.",
          "itgenidd025",
          LoggingLevel.Debug,
          null,
          null,
          null,
          null,
          null,
          null,
          specification.Name);

        pSqlFunctions[specification.Name] = specification;

        return true;
      }
      catch (Exception e)
      {
        e.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-datadict-inmem-replace-function-name",
          specification.Name);

        throw;
      }
  }

  /// <summary>
  /// Replace a procedure definition in the virtual database by inserting a procedure specification.
  /// Overwrites an existing procedure.
  /// </summary>
  bool IDataDictionarySpecificationLanguage.ReplaceSpecificationProcedure(
    GlobalState owner,
    ExecutionOptions executionOptions,
    PSqlProcedureSpec specification)
  {
    lock (dictionaryLock)
      try
      {
        // The cross-kind clash is checked before the existence check. A name held by a function
        // therefore reports the clash error, not "procedure not found".
        if (pSqlFunctions.ContainsKey(specification.Name))
          throw new ValidationException(
            owner,
            executionOptions,
            "itgenidd007",
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd007_user_message_par1").
              FormatSafe(specification.Name),
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd007_hint"));

        if (!pSqlProcedures.ContainsKey(specification.Name))
          throw new ValidationException(
            owner,
            executionOptions,
            "itgenidd008",
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd008_user_message_par1").
              FormatSafe(specification.Name),
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd008_hint"));

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "Replace procedure.",
          "itgenidd026",
          LoggingLevel.Debug,
          null,
          null,
          null,
          null,
          null,
          null,
          specification.Name);

        pSqlProcedures[specification.Name] = specification;

        return true;
      }
      catch (Exception e)
      {
        e.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-datadict-inmem-replace-procedure-name",
          specification.Name);

        throw;
      }
  }

  /// <summary>
  /// Replace a view definition in the virtual database by inserting a SQL view specification.
  /// Overwrites an existing view.
  /// </summary>
  bool IDataDictionarySpecificationLanguage.ReplaceSpecificationSqlView(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlViewSpec specification)
  {
    lock (dictionaryLock)
      try
      {
        if (!sqlViews.ContainsKey(specification.Name))
          throw new ValidationException(
            owner,
            executionOptions,
            "itgenidd015",
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd015_user_message_par1").
              FormatSafe(specification.Name),
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd015_hint"));

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "Replace view.",
          "itgenidd027",
          LoggingLevel.Debug,
          null,
          null,
          null,
          null,
          null,
          null,
          specification.Name);

        sqlViews[specification.Name] = specification;

        return true;
      }
      catch (Exception e)
      {
        e.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-datadict-inmem-replace-view-name",
          specification.Name);

        throw;
      }
  }

  /// <summary>
  /// Drop a function definition from the virtual database by removing a function specification.
  /// </summary>
  /// <param name="owner">Owner of the global state.</param>
  /// <param name="executionOptions">Options for execution.</param>
  /// <param name="name">Name of the function.</param>
  /// <param name="dropOnlyIfExists">True when this is a conditional drop.</param>
  /// <returns>True when the specification existed and is removed, false otherwise.</returns>
  bool IDataDictionarySpecificationLanguage.DropSpecificationFunctionIfExists(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string name,
    bool dropOnlyIfExists)
  {
    lock (dictionaryLock)
      try
      {
        // The name clash with a procedure throws even when dropOnlyIfExists is true. A conditional
        // drop never silently removes or ignores the other kind.
        if (pSqlProcedures.ContainsKey(name))
          throw new ValidationException(
            owner,
            executionOptions,
            "itgenidd009",
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd009_user_message_par1").
              FormatSafe(name),
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd009_hint"));

        if (!pSqlFunctions.ContainsKey(name))
        {
          // A missing name is an error only for an unconditional drop. The conditional form
          // reports it by returning false.
          if (!dropOnlyIfExists)
            throw new ValidationException(
              owner,
              executionOptions,
              "itgenidd010",
              ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd010_user_message_par1").
                FormatSafe(name),
              ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd010_hint"));

          return false;
        }

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "Drop function.",
          "itgenidd028",
          LoggingLevel.Debug,
          null,
          null,
          null,
          null,
          null,
          null,
          name);

        // Existence was confirmed under the lock, so Remove returns true on this path. False comes
        // only from the conditional drop above.
        return pSqlFunctions.Remove(name);
      }
      catch (Exception e)
      {
        e.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-datadict-inmem-drop-function-name",
          name);

        throw;
      }
  }

  /// <summary>
  /// Drop a procedure definition from the virtual database by removing a procedure specification.
  /// </summary>
  /// <param name="owner">Owner of the global state.</param>
  /// <param name="executionOptions">Options for execution.</param>
  /// <param name="name">Name of the procedure.</param>
  /// <param name="dropOnlyIfExists">True when this is a conditional drop.</param>
  /// <returns>True when the specification existed and is removed, false otherwise.</returns>
  bool IDataDictionarySpecificationLanguage.DropSpecificationProcedureIfExists(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string name,
    bool dropOnlyIfExists)
  {
    lock (dictionaryLock)
      try
      {
        // The name clash with a function throws even when dropOnlyIfExists is true.
        if (pSqlFunctions.ContainsKey(name))
          throw new ValidationException(
            owner,
            executionOptions,
            "itgenidd011",
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd011_user_message_par1").
              FormatSafe(name),
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd011_hint"));

        if (!pSqlProcedures.ContainsKey(name))
        {
          // A missing name is an error only for an unconditional drop.
          if (!dropOnlyIfExists)
            throw new ValidationException(
              owner,
              executionOptions,
              "itgenidd012",
              ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd012_user_message_par1").
                FormatSafe(name),
              ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd012_hint"));

          return false;
        }

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "Drop procedure.",
          "itgenidd029",
          LoggingLevel.Debug,
          null,
          null,
          null,
          null,
          null,
          null,
          name);

        // Existence was confirmed under the lock, so Remove returns true here.
        return pSqlProcedures.Remove(name);
      }
      catch (Exception e)
      {
        e.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-datadict-inmem-drop-procedure-name",
          name);

        throw;
      }
  }

  /// <summary>
  /// Drop a view definition from the virtual database by removing a view specification.
  /// </summary>
  /// <param name="owner">Owner of the global state.</param>
  /// <param name="executionOptions">Options for execution.</param>
  /// <param name="name">Name of the view.</param>
  /// <param name="dropOnlyIfExists">True when this is a conditional drop.</param>
  /// <returns>True when the specification existed and is removed, false otherwise.</returns>
  bool IDataDictionarySpecificationLanguage.DropSpecificationSqlViewIfExists(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string name,
    bool dropOnlyIfExists)
  {
    lock (dictionaryLock)
      try
      {
        if (!sqlViews.ContainsKey(name))
        {
          // A missing name is an error only for an unconditional drop.
          if (!dropOnlyIfExists)
            throw new ValidationException(
              owner,
              executionOptions,
              "itgenidd018",
              ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd018_user_message_par1").
                FormatSafe(name),
              ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_idd018_hint"));

          return false;
        }

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "Drop view.",
          "itgenidd030",
          LoggingLevel.Debug,
          null,
          null,
          null,
          null,
          null,
          null,
          name);

        // Existence was confirmed under the lock, so Remove returns true here.
        return sqlViews.Remove(name);
      }
      catch (Exception e)
      {
        e.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-datadict-inmem-drop-view-name",
          name);

        throw;
      }
  }

  /// <summary>
  /// Retrieves a function definition from the virtual database using the name.
  /// </summary>
  PSqlFunctionSpec IDataDictionarySpecificationLanguage.GetSpecificationFunctionByName(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string name)
  {
    lock (dictionaryLock)
      try
      {
        // Lookup ignores case. A missing name gives null rather than an exception.
        if (pSqlFunctions.TryGetValue(
          name,
          out PSqlFunctionSpec result))
          return result;

        return null;
      }
      catch (Exception e)
      {
        e.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-datadict-inmem-get-function-name",
          name);

        throw;
      }
  }

  /// <summary>
  /// Returns all function definitions.
  /// </summary>
  IEnumerable<PSqlFunctionSpec> IDataDictionarySpecificationLanguage.GetSpecificationFunctions(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    lock (dictionaryLock)
    {
      // The values are copied into a list while the lock is held. Callers enumerate a snapshot
      // that later adds, replaces or drops do not change, and that does not throw on concurrent
      // modification.
      var result =
        pSqlFunctions.Values.ToList();

      return result;
    }
  }

  /// <summary>
  /// Retrieves a procedure definition from the virtual database using the name.
  /// </summary>
  PSqlProcedureSpec IDataDictionarySpecificationLanguage.GetSpecificationProcedure(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string name)
  {
    lock (dictionaryLock)
      try
      {
        // Lookup ignores case. A missing name gives null.
        if (pSqlProcedures.TryGetValue(
          name,
          out PSqlProcedureSpec result))
          return result;

        return null;
      }
      catch (Exception e)
      {
        e.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-datadict-inmem-get-procedure-name",
          name);

        throw;
      }
  }

  /// <summary>
  /// Returns all procedure definitions.
  /// </summary>
  IEnumerable<PSqlProcedureSpec> IDataDictionarySpecificationLanguage.GetSpecificationProcedures(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    lock (dictionaryLock)
    {
      // A snapshot is taken under the lock, for the same reason as for functions.
      var result =
        pSqlProcedures.Values.ToList();

      return result;
    }
  }

  /// <summary>
  /// Retrieves a SQL view definition from the virtual database using the name.
  /// </summary>
  SqlViewSpec IDataDictionarySpecificationLanguage.GetSpecificationSqlView(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string name)
  {
    lock (dictionaryLock)
      try
      {
        // Lookup ignores case. A missing name gives null.
        if (sqlViews.TryGetValue(
          name,
          out SqlViewSpec result))
          return result;

        return null;
      }
      catch (Exception e)
      {
        e.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-datadict-inmem-get-view-name",
          name);

        throw;
      }
  }

  /// <summary>
  /// Returns all SQL view definitions.
  /// </summary>
  IEnumerable<SqlViewSpec> IDataDictionarySpecificationLanguage.GetSpecificationSqlViews(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    lock (dictionaryLock)
    {
      // A snapshot is taken under the lock, for the same reason as for functions.
      var result =
        sqlViews.Values.ToList();

      return result;
    }
  }
  #region Implementation of IBackingDatabase

  // As the database behind the data dictionary, the specifications are kept in the dictionaries above.

  bool IBackingDatabase.PersistFunction(GlobalState owner, ExecutionOptions executionOptions, PSqlFunctionSpec functionSpec)
    => ((IDataDictionarySpecificationLanguage)this).AddSpecificationFunction(owner, executionOptions, functionSpec);

  bool IBackingDatabase.PersistProcedure(GlobalState owner, ExecutionOptions executionOptions, PSqlProcedureSpec procedureSpec)
    => ((IDataDictionarySpecificationLanguage)this).AddSpecificationProcedure(owner, executionOptions, procedureSpec);

  bool IBackingDatabase.PersistSqlView(GlobalState owner, ExecutionOptions executionOptions, SqlViewSpec sqlViewSpec)
    => ((IDataDictionarySpecificationLanguage)this).ReplaceSpecificationSqlView(owner, executionOptions, sqlViewSpec);

  bool IBackingDatabase.RemoveFunction(GlobalState owner, ExecutionOptions executionOptions, PSqlFunctionSpec functionSpec)
    => ((IDataDictionarySpecificationLanguage)this).DropSpecificationFunctionIfExists(owner, executionOptions, functionSpec.Name, true);

  bool IBackingDatabase.RemoveProcedure(GlobalState owner, ExecutionOptions executionOptions, PSqlProcedureSpec procedureSpec)
    => ((IDataDictionarySpecificationLanguage)this).DropSpecificationProcedureIfExists(owner, executionOptions, procedureSpec.Name, true);

  bool IBackingDatabase.RemoveSqlView(GlobalState owner, ExecutionOptions executionOptions, SqlViewSpec sqlViewSpec)
    => ((IDataDictionarySpecificationLanguage)this).DropSpecificationSqlViewIfExists(owner, executionOptions, sqlViewSpec.Name, true);

  // Memory keeps no queries of an application, so nothing changes.

  bool IBackingDatabase.PersistInApplication(GlobalState owner, ExecutionOptions executionOptions, string selectStatement, bool includeView) => false;

  bool IBackingDatabase.RemoveFromApplication(GlobalState owner, ExecutionOptions executionOptions, string selectStatement, bool includeView) => false;

  bool IBackingDatabase.RefreshInApplication(GlobalState owner, ExecutionOptions executionOptions, string selectStatement, bool includeView) => false;

  PSqlFunctionSpec IBackingDatabase.GetFunction(GlobalState owner, ExecutionOptions executionOptions, string functionName)
    => ((IDataDictionarySpecificationLanguage)this).GetSpecificationFunctionByName(owner, executionOptions, functionName);

  IEnumerable<IDmlObjectSpec> IBackingDatabase.GetFunctions(GlobalState owner, ExecutionOptions executionOptions)
    => ((IDataDictionarySpecificationLanguage)this).GetSpecificationFunctions(owner, executionOptions);

  PSqlProcedureSpec IBackingDatabase.GetProcedure(GlobalState owner, ExecutionOptions executionOptions, string procedureName)
    => ((IDataDictionarySpecificationLanguage)this).GetSpecificationProcedure(owner, executionOptions, procedureName);

  IEnumerable<IDmlObjectSpec> IBackingDatabase.GetProcedures(GlobalState owner, ExecutionOptions executionOptions)
    => ((IDataDictionarySpecificationLanguage)this).GetSpecificationProcedures(owner, executionOptions);

  SqlViewSpec IBackingDatabase.GetSqlView(GlobalState owner, ExecutionOptions executionOptions, string sqlViewName)
    => ((IDataDictionarySpecificationLanguage)this).GetSpecificationSqlView(owner, executionOptions, sqlViewName);

  IEnumerable<IDmlObjectSpec> IBackingDatabase.GetSqlViews(GlobalState owner, ExecutionOptions executionOptions)
    => ((IDataDictionarySpecificationLanguage)this).GetSpecificationSqlViews(owner, executionOptions);

  #endregion
}
