using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Mail;
using NJsonSchema;
using NSwag;

using Draritix.Basics;
using Draritix.Cryptography;
using Draritix.Threading;
using Draritix.Util;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Provider for a collection of back-end systems.
/// </summary>
public partial class ExactOnlineProvider : IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider, ISupportsOAuth, IDocumentManagement
{

  #region Public and Internal Methods

  /// <summary>
  /// Retourneert een verzameling met provider attributen die voor deze connector mogen worden gebruikt.
  /// </summary>
  /// <param name="owner">The global state for all statements on a connection.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">Partial SQL statement to use in parallel processing.</param>
  public ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    // The attributes that belong to this provider itself are added first. Attributes collected
    // from the embedded providers follow after them.
    ProviderAttributes result = new ProviderAttributes();

    // Each setter below finds the ExactOnlineProvider through the manager by its class name rather
    // than using this instance. It then writes a setting under a different code on one embedded
    // provider: hide-empty-columns goes to hideemptycolumns on the XML provider.
    result.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(ExactOnlineProvider), "hide-empty-columns", null, "{res:fenladex_pae_hide_empty_columns_desc}", "{res:fenladex_pae_hide_empty_columns_hint}", 
      (c, o, s) => false, // Default
      (c, o, s) => c.BasicProviderManager.GetProviderSettingValue<bool>(c, o, s, (a) => a.Code.EqualsIgnoreCase("hide-empty-columns"), true),
      (c, o, s, v) => ((ExactOnlineProvider)c.BasicProviderManager.GetDataProviderByName(o, s, typeof(ExactOnlineProvider).Name)).XmlProvider.ProviderAttributes.SetOneSetting(c, o, s, c.BasicProviderManager, "hideemptycolumns", v, ProviderAttributeNewValueOrigin.ProgramChange, true),
      true,
      true,
      true,
      false,
      ProviderAttributeValueDisplaySecurityLevel.None,
      null,
      null,
      null
      ));

    // use-rest-api writes usedefaultscope on the REST provider.
    result.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(ExactOnlineProvider), "use-rest-api", "{res:fenladex_eol_use_rest_api}", "{res:fenladex_pae_use_rest_api_desc}", null,
      (c, o, s) => false, // Default
      (c, o, s) => c.BasicProviderManager.GetProviderSettingValue<bool>(c, o, s, (a) => a.Code.EqualsIgnoreCase("use-rest-api"), true),
      (c, o, s, v) => ((ExactOnlineProvider)c.BasicProviderManager.GetDataProviderByName(o, s, typeof(ExactOnlineProvider).Name)).RestProvider.ProviderAttributes.SetOneSetting(c, o, s, c.BasicProviderManager, "usedefaultscope", v, ProviderAttributeNewValueOrigin.ProgramChange, true),
      true,
      true,
      true,
      true,
      ProviderAttributeValueDisplaySecurityLevel.None,
      null,
      10,
      ProviderAttributeCategories.Advanced
      ));

    // use-xml-api writes xmlutilization on the XML provider.
    result.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(ExactOnlineProvider), "use-xml-api", "{res:fenladex_eol_use_xml_api}", "{res:fenladex_pae_use_xml_api_desc}", null,
      (c, o, s) => false, // Default
      (c, o, s) => c.BasicProviderManager.GetProviderSettingValue<bool>(c, o, s, (a) => a.Code.EqualsIgnoreCase("use-xml-api"), true),
      (c, o, s, v) => ((ExactOnlineProvider)c.BasicProviderManager.GetDataProviderByName(o, s, typeof(ExactOnlineProvider).Name)).XmlProvider.ProviderAttributes.SetOneSetting(c, o, s, c.BasicProviderManager, "xmlutilization", v, ProviderAttributeNewValueOrigin.ProgramChange, true),
      true,
      true,
      true,
      true,
      ProviderAttributeValueDisplaySecurityLevel.None,
      null,
      20,
      ProviderAttributeCategories.Advanced
      ));

    // Both license flags must be true; one of them alone is not enough.
    bool allowPremium = Draritix.Basics.SoftLicenseValidation.AllowConnectToExactOnlineSubscriptionPremium && Draritix.Basics.SoftLicenseValidation.AllowConnectToExactOnlinePremiumAzureDatabase;

    // use-premium-api also writes xmlutilization, but on the premium provider. allowPremium stands
    // where the other attributes pass true, so both license checks must pass.
    result.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(ExactOnlineProvider), "use-premium-api", "{res:fenladex_eol_use_premium_api}", "{res:fenladex_pae_use_premium_api_desc}", null,
      (c, o, s) => false, // Default
      (c, o, s) => c.BasicProviderManager.GetProviderSettingValue<bool>(c, o, s, (a) => a.Code.EqualsIgnoreCase("use-premium-api"), true),
      (c, o, s, v) => ((ExactOnlineProvider)c.BasicProviderManager.GetDataProviderByName(o, s, typeof(ExactOnlineProvider).Name)).PremiumProvider.ProviderAttributes.SetOneSetting(c, o, s, c.BasicProviderManager, "xmlutilization", v, ProviderAttributeNewValueOrigin.ProgramChange, true),
      allowPremium,
      allowPremium,
      allowPremium,
      allowPremium,
      ProviderAttributeValueDisplaySecurityLevel.None,
      null,
      30,
      ProviderAttributeCategories.Advanced
      ));

    HashSet<string> uniqueCodesInSpecializedProviderAttributes = new HashSet<string>(result.UniqueCodes);

    // Every attribute of every embedded provider is paired with its provider and grouped by code.
    // A code offered by several embedded providers thus becomes a single combined attribute here.
    // ToArray builds all groups before the loop starts adding to the result.
    foreach (IGrouping<string, (IConnectionDataProvider, IProviderAttribute Attribute)> attributeWithCodeGroup in this.GetEmbeddedProviders(owner, executionOptions).SelectMany(
      (x) => x.GetProviderAttributes(owner, executionOptions, sqlExecutionStep).UniqueCodes.Select(
      (c) => (x, x.GetProviderAttributes(owner, executionOptions, sqlExecutionStep)[c])
      )).GroupBy(x => x.Attribute.Code).ToArray())
    {
      // A code that only one embedded provider offers is added as that provider's own attribute
      // object, or as a clone of it.
      if(attributeWithCodeGroup.Count()==1)
      {
        IProviderAttribute providerAttribute = attributeWithCodeGroup.First().Attribute;

        // If provider specific, actually the direct ancestor 
        if(providerAttribute.DefiningType == typeof(ExactOnlineXmlProvider) || providerAttribute.DefiningType == typeof(ExactOnlineRestProvider))
        {
          // The attribute is cloned before its defining type is changed, so the change lands on
          // the copy and not on the instance the embedded provider handed out. Only the XML and
          // REST provider types are remapped to this provider; attributes with any other defining
          // type are added as returned.
          providerAttribute = providerAttribute.Clone(owner, executionOptions, sqlExecutionStep); // Issue 2095: set the defining type to correct one.
          providerAttribute.DefiningType = typeof(ExactOnlineProvider);
        }

        result.Add(owner, executionOptions, providerAttribute);
      }
      else // 2 providers with same code
      {
        // Prefer a source attribute whose DisableClone is false. When every attribute in the group
        // has it set, the first one is used anyway, so a shared code is never dropped.
        IProviderAttribute thatToCopyFrom = attributeWithCodeGroup.FirstOrDefault(x=> x.Attribute.DisableClone==false)?.Attribute;

        if (thatToCopyFrom == null)
        {
          thatToCopyFrom = attributeWithCodeGroup.First().Attribute;
        }

        // If provider specific, actually the direct ancestor 
        Type definingType;

        // Same remapping as for a single attribute: an XML or REST defining type is reported as
        // this combined provider, and any other defining type is kept.
        if (thatToCopyFrom.DefiningType == typeof(ExactOnlineXmlProvider) || thatToCopyFrom.DefiningType == typeof(ExactOnlineRestProvider))
        {
          definingType = typeof(ExactOnlineProvider);
        }
        else
        {
          definingType = thatToCopyFrom.DefiningType;
        }

        // The combined attribute takes its default from the first provider that
        // GetEmbeddedProviders returns and reads its value from the stored provider settings. On
        // write it pushes the value to every embedded provider. A provider without this code
        // raises KeyNotFoundException, which is caught so the remaining providers still receive
        // the value; any other exception escapes the loop. All other properties are copied from
        // the chosen source attribute.
        IProviderAttribute providerAttribute = new GenericProviderAttribute(owner, executionOptions, sqlExecutionStep,
          definingType,
          thatToCopyFrom.Type,
          thatToCopyFrom.Code,
          thatToCopyFrom.Label,
          thatToCopyFrom.Description,
          thatToCopyFrom.Explanation,
          (c, o, s) => ((ExactOnlineProvider)c.BasicProviderManager.GetDataProviderByName(o, s, typeof(ExactOnlineProvider).Name)).GetEmbeddedProviders(owner, executionOptions)[0].GetProviderAttributes(c, o, s)[thatToCopyFrom.Code].Value, // Default
          (c, o, s) => c.BasicProviderManager.GetProviderSettingValue<object>(c, o, s, attribute => attribute.Code.EqualsIgnoreCase(thatToCopyFrom.Code), showAll: true),
          (c, o, s, v) => { ((ExactOnlineProvider)c.BasicProviderManager.GetDataProviderByName(o, s, typeof(ExactOnlineProvider).Name)).GetEmbeddedProviders(owner, executionOptions).ForEach(p => { try { p.GetProviderAttributes(c, o, s)[thatToCopyFrom.Code].Value = v; } catch (KeyNotFoundException) {/* We want to set all providers, but some might not have this flag. */} }); },
          thatToCopyFrom.AllowSetFromSetStatement,
          thatToCopyFrom.AllowSetFromConnectionString,
          thatToCopyFrom.AllowSetFromProviderFile,
          thatToCopyFrom.AllowSetFromLogOn,
          thatToCopyFrom.ValueDisplaySecurityLevel,
          thatToCopyFrom.AlternativeCodes,
          thatToCopyFrom.DisplayOrder,
          thatToCopyFrom.Category,
          thatToCopyFrom.IncludeInDraritixConnectionString,
          thatToCopyFrom.IncludeInDatabaseConnectionString,
          thatToCopyFrom.ValueRevealsOsProperties
        );

        result.Add(owner, executionOptions, providerAttribute);
      }
    }

    return result;
  }

  /// <summary>
  /// Initializes the discovered provider. This method can raise an exception when there are issues with the connection.
  /// </summary>
  /// <param name="owner">The global state for all statements on a connection.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">Partial SQL statement to use in parallel processing.</param>
  /// <param name="manager">Reference to connection manager.</param>
  /// <param name="attributeValues">The attribute values to use for an database alias.</param>
  /// <exception cref="DraritixSystemException"></exception>
  public void Initialize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ConnectionStringAttributes attributeValues)
  {
    // This check comes before any embedded provider is touched. A missing manager therefore leaves
    // all of them uninitialized.
    if (manager == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgeneor009", "The connection manager has not been provided.");
    }

    // The manager is stored before the embedded providers are initialized, because they are handed
    // Manager.
    this.khm = manager;

    // The embedded providers receive the attribute values that OnBeforeInitialize stored, not the
    // attributeValues argument. OnBeforeInitialize has to run first for them to see the values
    // from the connection.
    RestProvider.Initialize(owner, executionOptions, sqlExecutionStep, Manager, this.khn);
    XmlProvider.Initialize(owner, executionOptions, sqlExecutionStep, Manager, this.khn);
    PremiumProvider.Initialize(owner, executionOptions, sqlExecutionStep, Manager, this.khn);

    // The list is rebuilt only after the embedded providers are initialized, because the combined
    // list is drawn from their attributes.
    ProviderAttributes = GetProviderAttributes(owner, executionOptions, sqlExecutionStep);
  }

  /// <summary>
  /// Returns whether the provider can discover databases for automatic connection configuration.
  /// </summary>
  /// <returns>Returns <code>true</code> for discovery, <code>false</code> otherwise.</returns>
  public bool Discoverable
  {
    get {
      // Discover returns a fixed list and needs no connection, so discovery is always offered.
      return true;
    }
  }

  public virtual Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupExactDefaultId;

  public virtual string DiscoveryGroupName => "Exact";

  public virtual int DiscoveryGroupSortingOrder => 1000;

  public virtual string DiscoveryGroupIconResourceName16 => "exact_online_16.png";

  public virtual string DiscoveryGroupIconResourceName32 => "exact_online_32.png";

  public virtual int DiscoveryDatabaseSortingOrder => 0;

  /// <summary>
  /// Discover databases on a given host.
  /// </summary>
  /// <param name="owner">The global state for all statements on a connection.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">Partial SQL statement to use in parallel processing.</param>
  /// <returns>Serializable groups of serializable databases, typically just one serializable group.</returns>
  public virtual SerializableDatabaseGroup[] Discover(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    ObservableCollection<SerializableDatabase> serializableDatabases = new ObservableCollection<SerializableDatabase>();

    // There is one entry per regional start URL. The GUID is passed as the database id, and the
    // second value is the sorting order, running from 10 to 70 in steps of 10.
    foreach (var database in new[] {
      ( new Guid("C149BECF-01D3-4A58-9EE7-7369F34BDFF5"), 10, "Exact Online (nl)", "{res:fenladex_demo_exact_online_combined_nl}", "https://start.exactonline.nl"),
      ( new Guid("49318B91-FEC3-47BE-B0CB-A77AC0C7C7DB"), 20, "Exact Online (be)", "{res:fenladex_demo_exact_online_combined_be}", "https://start.exactonline.be"),
      ( new Guid("87567140-E934-45BB-8D0E-09DD3F0FB2D0"), 30, "Exact Online (fr)", "{res:fenladex_demo_exact_online_combined_fr}", "https://start.exactonline.fr"),
      ( new Guid("E57222E8-61A3-436F-86C3-1FF92CF026FE"), 40, "Exact Online (es)", "{res:fenladex_demo_exact_online_combined_es}", "https://start.exactonline.es"),
      ( new Guid("87061140-E934-45BB-8D0E-09DD3F0FB2D0"), 50, "Exact Online (uk)", "{res:fenladex_demo_exact_online_combined_uk}", "https://start.exactonline.co.uk"),
      ( new Guid("25D64D9B-C437-4E5D-BBD9-3D1438A9E400"), 60, "Exact Online (de)", "{res:fenladex_demo_exact_online_combined_de}", "https://start.exactonline.de"),
      ( new Guid("EBD6219C-4F2D-4C74-AD58-8325CF3530C5"), 70, "Exact Online (us)", "{res:fenladex_demo_exact_online_combined_us}", "https://start.exactonline.com")
      })
    {
      // The start URL is used twice. It is the database URL, and it is also the api-url in the
      // connection string of the single data container, which is named after this provider.
      SerializableDatabase serializableDatabase =
        new SerializableDatabase(owner, executionOptions,
          database.Item1,
          database.Item2,
          database.Item3,
          null,
          UserLogonCodeMode,
          null,
          PasswordMode,
          null,
          database.Item5,
          AuthenticationMode.Current,
          AuthenticationMode.Current,
          false,
          false,
          new List<DataContainer>(1)
          {
            new SerializableDataContainer(owner, executionOptions,
              10,
              Name,
              $"api-url={database.Item5}",
              true,
              false,
              null,
              null,
              UserLogonCodeMode,
              PasswordMode,
              null,
              null,
              null,
              null
              )
          },
          null,
          null,
          UserLogOnCodeLabel,
          PasswordLabel,
          UserLogonCodeHint,
          PasswordHint,
          null,
          null,
          IconResourceName16,
          false,
          null,
          null,
          SerializableDefinedDatabases.GetDiscoverySettingsFileNamePath(owner, executionOptions)
          );

      serializableDatabases.Add(serializableDatabase);
    }

    // All regions go into one group under the discovery group id, so the returned array always has
    // exactly one element.
    SerializableDatabaseGroup result = new SerializableDatabaseGroup(owner, executionOptions, DiscoveryGroupId, DiscoveryGroupName, DiscoveryGroupSortingOrder, null, null, Description, DiscoveryGroupIconResourceName16, DiscoveryGroupIconResourceName32, serializableDatabases);

    return new SerializableDatabaseGroup[] { result };
  }

  /// <summary>
  /// Will be called before a provider will be opened (possibly as part of discovery).
  /// 
  /// Can be used to merge external settings such as Excel addins, Kubernetes secrets, SnowSQL config.
  /// </summary>
  /// <param name="owner">The global state for all statements on a connection.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">Partial SQL statement to use in parallel processing.</param>
  /// <param name="attributeValues">Values proposed for the database. They can be merged with values from OS cleartext configuration files.</param>
    public void OnBeforeInitialize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ConnectionStringAttributes attributeValues)
  {
    // These values are saved for Initialize, which hands them to every embedded provider.
    this.khn = attributeValues;
    
    // The values are merged with origin ProviderPathOrConnectionString into the current combined
    // attributes. The setters of those attributes forward them to the embedded providers.
    ProviderAttributes.MergeSettings(owner, executionOptions, sqlExecutionStep, Manager, attributeValues, ProviderAttributeNewValueOrigin.ProviderPathOrConnectionString, true);
  }

    public void OnAfterInitialize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    // On every initialization the XML provider's hideemptycolumns is set to false with origin
    // ConnectionStringAmendment.
    XmlProvider.ProviderAttributes.SetOneSetting(owner, executionOptions, sqlExecutionStep, Manager, "hideemptycolumns", false, ProviderAttributeNewValueOrigin.ConnectionStringAmendment, true);
  }

  public void Uninitialize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
  }
  #endregion

  #region Public and Internal Properties

  /// <summary>
  /// Name for the provider
  /// </summary>
  public virtual string Name => "ExactOnlineAll";

  /// <summary>
  /// Commercial name, typically including vendors.
  /// </summary>
  public string CommercialName => DisplayName;

  /// <summary>
  /// Short name for the provider.
  /// </summary>
  public string ShortName => "eol";

  /// <summary>
  /// Short name key into resource for localization.
  /// </summary>
  public string ShortNameResource => ShortName;

  /// <summary>
  /// Official abbreviation
  /// </summary>
  public virtual string Abbreviation => "eol";

  /// <summary>
  /// Description
  /// </summary>
  public virtual string Description => "{res:fenladex_eol_provider_description_text}";

  /// <summary>
  /// Provider technical details text.
  /// </summary>
  public virtual string Documentation => "For Exact Online apps it was discouraged to use the CSV APIs and starting 2019 the use is almost impossible and requires techniques that can lead to delisting or app blocks. Therefore Draritix SQL includes the XML APIs and REST APIs. Both documented as the many undocumented Exact Online APIs are included.\n\nA graphical representation of the essential Exact Online API tables available with Draritix SQL is at https://docs.example/eolerd. It includes individual entity relationship data models per area and industry and includes manufacturing, PSA, trade, accounting and accountancy.\n\n# API Authentication\n\nThe Draritix SQL driver for Exact Online allows multiple authentication models:\n\n- OAuth Code Grant Flow\n\n- OAuth Implicit Grant Flow without MFA\n\n- OAuth Implicit Grant Flow with MFA\n\n# Scraping\n\nThe functionality of all APIs is identical independent of the chosen authentication models. Business professionals, finance professionals and developers can choose the authentication model most suitable for API access.\n\nAll Draritix products include \"OAuth client\" settings such as client ID. In compliance with OAuth security recommendation, the code grant flow with an Draritix-controlled client ID and client secret is only used when the software runs on a device controlled by Draritix, such as on the Exact Online Power BI driver on Draritix Cloud.\n\nThe OAuth Implicit Grant Flow is used for interactive products such as the Excel add-in: Draritix Control for Excel. By default, a re-authentication is necessary every ten minutes. The user password is automatically provided when \"Remember Password\" was checked on log in. The MFA verification code (also known as \"TOTP\") must be entered every ten minutes. You can specify the secret key used for MFA verification process in the client software for an auto-generated verification code, but this reduces the security.\n\nThe OAuth security rules require the Implicit Grant Flow for deployment on a device not under control of the client app owner. However, you or a your developers can register your own company client on apps.exactonline.com. Use the client ID and client secret generated by Exact and use the form \"Pre-authenticate\" on Draritix Cloud to generate a refresh token. Optionally, you can request through Draritix Support that obsoletion of the refresh tokens is disabled for your client.\n\nAuthentication using scraping is possible, for instance for non-browser logins from a console application, but is highly discouraged and might be obsoleted without further notice.\n\n# Exact Online REST API and Popular Tables\n\nThe Exact Online REST API is most commonly used. Some of the most popular tables from the REST API are:\n\n- TransactionLinesBulk: financial transaction accounting details\n\n- AccountsBulk: customers and suppliers\n\n- GLAccountsBulk: general ledger accounts\n\n- ItemsBulk: articles.\n\n- DocumentAttachmentFilesBulk: documents in binary format such as accounting documents\n\nThe REST API has in general great download performance. Additionally, the Exact REST API has filter capabilities on many columns, allowing use of server-side filtering in an translation of where-clauses in Draritix SQL leading to highly optimized REST API calls. Also the REST API allows complex join optimizations leading to highly reduced execution times compared to full downloads of multiple tables and joining them on the client. Incremental download facilities are available for further reducing the number of API calls and meeting Exact's strict rate limit policies.\n\n# Exact Online XML API and Popular Tables\n\nDespite that the REST API was introduced by Exact in 2016, the XML API is still thriving and especially for accounting offers many high performance and scalable APIs. Also many APIs are not available in the REST API yet, the XML API offers them nonetheless. The most popular tables from the XML API are:\n\n- BalanceLinesPerPeriod: balances per financial year and period and general ledger account\n\n- AROutstandingItems: open invoices in accounts receivables\n\n- APOutstandingItems: open invoices in account payables\n\n- Settings: Exact Online company settings\n\n- MatchSetLines: bank reconciliation details\n\nTables based on the XML API typically offer many columns which are mostly empty. This is due to the design chosen for the XML API by Exact developers with a very flexible XSD.\n\nThe XML API has even better download performance than the REST API. However, the XML API has limited filtering capabilities. For small environment a full download is acceptable but especially for the top 500 Exact Online customers an out-of-the-box great performance with Draritix SQL requires the use of the REST APIs.\n\n# API Rate Limits\n\nThe Exact Online APIs limit the number of API calls made in various ways. Draritix SQL has numerous optimizations specifically for Exact Online to achieve optimal API performance without manual fiddling of options or code.\n\nCalls to the XML API are typically limited to 60 calls per minute. Draritix SQL automatically throttles to meet the specified XML API reate limits. These division-specific throttles are also applied when using the UploadXMLTopics table to upload massive amounts of transaction data into one or hundreds of companies in parallel.\n\nCalls to the REST API are limited by minutely rate limits and daily limits. The daily limit per division (an Exact Online company) varies between 5.000 and 50.000 calls per day and client app, depending on agreement. The minute rate limit for the REST API varies between 60 and 300 calls per minute. Once the minute or daily API call rate limit has been reached, no more API calls can be made. Draritix SQL automatically throttles API calls to meet the rate limits reported by the Exact Online REST API. Developers can access the current rate limits and their reported API usage per division using the view RateLimits. The contents of the view RateLimits are automatically updated on every Exact Online API call.\n\n# Division and Data Scoping\n\nStarting december 2020, the REST APIs apply division and data scoping. Division scoping means that an API call of an app can only access specific Exact Online companies or all companies granted to the user used to authenticate the app with. After an app was approved for use with Exact Online, the top-level menu \"Import/Export\" allows changing the division scope using the form \"App privileges\".\n\nData scoping means that an API call of an app is first compared to the registered and approved list of APIs for that app on apps.exactonline.com. Data scoping is never active for customer-specific app registrations. However, published apps always must undergo a security check including data scoping for REST APIs.\n\nXML APIs are covered on division scoping, but currently the XML API is not subjected to data scoping.\n\nAll Draritix SQL products support division and data scoping for custom and published apps.\n\n# Cross-division Queries (Companies)\n\nEvery Exact Online company is called a \"division\". Each division in an Exact Online country has a unique number called the \"division code\". The column \"divisioncode\" (REST API tables) or \"division_code\" (XML API tables) contains the division code. Most REST API tables on Draritix SQL have columns not present in the REST API and added by Draritix SQL for additional data on the division, such as VAT number. This is for use with large accounting or accountancy environments which typically run across thousands of divisions.\n\nFor use and billing purposes, each division maps onto one partition. It does not matter whether data is retrieved on the REST API, XML API or from both Exact Online APIs on the division.\n\nDraritix SQL API access to Exact Online is not possible for an archived division or a division of a accountancy customer which has been blocked due to dunning. The last scenario only applies for accountancy use; each accountant can access the divisions of associated customers.\n\nDraritix SQL executes all queries without changes on one division or multiple divisions. The get results from multiple Exact Online divisions are merged into one large table with data from multiple divisions. The retrieval of data is performed in parallel as specified through connector attributes; the default maximum number of divisions queried in parallel is 8 per SQL engine instance.\n\nGraphical products typically contain a division selector, allowing a finance professional to choose all divisions, a specific one or a sub-selection such as on division classification setup (account manager, accountancy office, monthly or quarterly VAT).\n\nA developer can specify the division(s) to use with the Draritix SQL statement \"use\".  The default division can be set using \"use default\" and all using \"use all\". Division segmentation across a larger population such as all divisions from the accountancy branch office \"Amsterdam\" can be selected using \"use\" with a selection query such as \"use select ... from\". At all times, at least one division must be selected. For details see the SQL grammar.";

  /// <summary>
  /// URL for technical documentation.
  /// </summary>
  public virtual string TechnicalDocumentationURL => "https://developers.exactonline.com";

  /// <summary>
  /// URL for technical documentation.
  /// </summary>
  public virtual string DocumentationURL => null;

  /// <summary>
  /// URL to download rest specification.
  /// </summary>
  public virtual string DownloadImplementationURL => null;

  /// <summary>
  /// The provider name for Draritix products for report publication.
  /// </summary>
  /// <returns>PSql package name.</returns>
  public string PSqlPackageName => Name;

  /// <summary>
  /// Is production use allowed?
  /// </summary>
  public virtual bool IsProductionUseAllowed => true;

  /// <summary>
  /// Returns the default (read-only) user name.
  /// </summary>
  /// <returns>User logon code (user name).</returns>
  public virtual string DefaultUserLogonCode {
    get {
      return null;
    }
  }

  /// <summary>
  /// Returns the default (read-only) password.
  /// </summary>
  /// <returns>Password.</returns>
  public virtual string DefaultPassword {
    get {
      return null;
    }
  }

  /// <summary>
  /// When user logon code can be changed by user.
  /// </summary>
  /// <returns>User logon code (user name).</returns>
  public virtual Editability UserLogonCodeMode {
    get {
      return Editability.Hide;
    }
  }

  /// <summary>
  /// When password can be changed by user.
  /// </summary>
  /// <returns>Password.</returns>
  public virtual Editability PasswordMode {
    get {
      return Editability.Hide;
    }
  }

  /// <summary>
  /// The GUID for the key into the SerializableDatabases as presented by Discover on discovery.
  /// </summary>
  /// <returns>GUID for the SerializableDatabase that will be added on discovery.</returns>
  public virtual Guid DefaultConnectionId
  {
    get
    {
      // The value is the same on every call, even though a new Guid is built each time.
      return new Guid("A6937371-4277-432E-A91F-851457A75C97");
    }
  }

  public virtual string UserLogOnCodeLabel {
    get
    {
      return null;
    }
  }

  public virtual string PasswordLabel
  {
    get
    {
      return null;
    }
  }

  public virtual string PasswordHint
  {
    get
    {
      return null;
    }
  }

  public virtual string IconResourceName16 => "exact_online_16.png";

  public virtual string IconResourceName32 => "exact_online_32.png";

  public virtual string UserLogonCodeHint
  {
    get
    {
      return null;
    }
  }


  /// <summary>
  /// Returns whether a public data source is being addressed.
  /// 
  /// Used for data sources which need a loading percentage.
  /// </summary>
  /// <returns><code>true</code> for public data sources like sazrdata.gov.az and <code>false</code> for proprietary data sources.</returns>
  public virtual bool IsPublicDataSource
  {
    get
    {
      return false;
    }
  }

  /// <summary>
  /// Returns whether the actual connection is for working with Community.
  /// </summary>
  /// <returns><code>true</code> if community provider, <code>false</code> otherwise.</returns>
  public virtual bool IsCommunityEdition
  {
    get
    {
      return false;
    }
  }

  /// <summary>
  /// Indication whether the maximimumnamberofjoins provider attribute can be influenced.
  /// </summary>
  /// <returns><code>true</code> when attribute may be influenced, <code>false</code> when not.</returns>
  public virtual bool IsInfluencerMaximumNumberOfJoins
  {
    get
    {
      return true;
    }
  }

  /// <summary>
  /// Whether UPDATE with constant value is supported.
  /// </summary>
  public virtual bool SupportsSimpleFilterUpdate => true;

  /// <summary>
  /// Whether DELETE with constant value is supported.
  /// </summary>
  public virtual bool SupportsSimpleFilterDelete => true;

  /// <summary>
  /// Access to the statistics of all DataContainers combined for this provider.
  /// </summary>
  public SessionIOStatistic SessionIOStatistic
  {
    get {
      // The REST, XML and premium statistics are merged in that order, so every call reflects all
      // three embedded providers. The Read, Write and Other totals below use the same order.
      return RestProvider.SessionIOStatistic.Merge(XmlProvider.SessionIOStatistic).Merge(PremiumProvider.SessionIOStatistic);
    }
  }

  /// <summary>
  /// Access to the statistics of all DataContainers combined for this provider.
  /// </summary>
  public SessionIOStatistic SessionIOStatisticRead
  {
    get {
      return RestProvider.SessionIOStatisticRead.Merge(XmlProvider.SessionIOStatisticRead).Merge(PremiumProvider.SessionIOStatisticRead);
    }
  }

  /// <summary>
  /// Access to the statistics of all DataContainers combined for this provider.
  /// </summary>
  public SessionIOStatistic SessionIOStatisticWrite
  {
    get {
      return RestProvider.SessionIOStatisticWrite.Merge(XmlProvider.SessionIOStatisticWrite).Merge(PremiumProvider.SessionIOStatisticWrite);
    }
  }

  /// <summary>
  /// Access to the statistics of all DataContainers combined for this provider.
  /// </summary>
  public SessionIOStatistic SessionIOStatisticOther
  {
    get {
      return RestProvider.SessionIOStatisticOther.Merge(XmlProvider.SessionIOStatisticOther).Merge(PremiumProvider.SessionIOStatisticOther);
    }
  }

  /// <summary>
  /// Merges per-partition dictionaries by key. A key found in one source keeps that source's value,
  /// and a key found in several sources gets their values merged in argument order. The result is
  /// always a new dictionary, so adding or removing keys in it leaves the embedded providers'
  /// dictionaries unchanged. With no sources, or only empty ones, the result is empty.
  /// </summary>
  private ConcurrentDictionary<string, SessionIOStatistic> AggregateStatistics(params ConcurrentDictionary<string, SessionIOStatistic>[] allStatistics)
  {
    var combined = new ConcurrentDictionary<string, SessionIOStatistic>();

    foreach (var kvp in allStatistics.SelectMany(d => d))
    {
#pragma warning disable CS0168
      if (!combined.TryGetValue(kvp.Key, out var existing))
#pragma warning restore CS0168
        combined.TryAdd(kvp.Key, kvp.Value);
      else
      {
        // The merged statistic replaces the stored entry. For example, partitions {A, B} from REST
        // and {B, C} from XML give A and C as they were and B merged from both. A third source for
        // B is then merged onto that result.
        SessionIOStatistic statistic = ((SessionIOStatistic)existing).Merge(kvp.Value);

        combined[kvp.Key] = statistic;
      }
    }

    return combined;
  }

  /// <summary>
  /// Access to the statistics of all data containers combined for this provider per data container name.
  /// </summary>
  public ConcurrentDictionary<string, SessionIOStatistic> SessionIOStatisticByPartition
  {
    get {
      // A partition reported by more than one embedded provider ends up as a single merged entry.
      // The Read, Write and Other variants below follow the same rule.
      return AggregateStatistics(RestProvider.SessionIOStatisticByPartition, XmlProvider.SessionIOStatisticByPartition, PremiumProvider.SessionIOStatisticByPartition);
  }
  }

  /// <summary>
  /// Access to the statistics of all data containers combined for this provider per data container name.
  /// </summary>
  public ConcurrentDictionary<string, SessionIOStatistic> SessionIOStatisticReadByPartition
  {
    get {
      return AggregateStatistics(RestProvider.SessionIOStatisticReadByPartition, XmlProvider.SessionIOStatisticReadByPartition, PremiumProvider.SessionIOStatisticReadByPartition);
  }
  }

  /// <summary>
  /// Access to the statistics of all data containers combined for this provider per data container name.
  /// </summary>
  public ConcurrentDictionary<string, SessionIOStatistic> SessionIOStatisticWriteByPartition
  {
    get {
      return AggregateStatistics(RestProvider.SessionIOStatisticWriteByPartition, XmlProvider.SessionIOStatisticWriteByPartition, PremiumProvider.SessionIOStatisticWriteByPartition);
  }
  }

  /// <summary>
  /// Access to the statistics of all data containers combined for this provider per data container name.
  /// </summary>
  public ConcurrentDictionary<string, SessionIOStatistic> SessionIOStatisticOtherByPartition
  {
    get {
      return AggregateStatistics(RestProvider.SessionIOStatisticOtherByPartition, XmlProvider.SessionIOStatisticOtherByPartition, PremiumProvider.SessionIOStatisticOtherByPartition);
  }
  }

  /// <summary>
  /// Serializable database for the instance after networking is established.
  /// </summary>
  public SerializableDatabase Database
  {
    get { return khx; }
    private set { khx = value; }
  }

  /// <summary>
  /// Contains the default data container for optionally connecting to multiple partitions, such as Exact Online multiple divisions.
  /// </summary>
  public DataContainer DataContainer
  {
    get { return khy; }
    private set { khy = value; }
  }

  /// <summary>
  /// Alias for the default data container.
  /// </summary>
  public string DataContainerAlias => RestProvider.DataContainerAlias;

  /// <summary>
  /// Non-NULL alias for the default data container for display purposes; '*' when not available.
  /// </summary>
  public string DataContainerAliasNotNull => RestProvider.DataContainerAliasNotNull;

  /// <summary>
  ///   Indicates whether the provider has been opened.
  /// </summary>
  public bool IsOpened {
    get {
      return khz;
    }
    protected set {
      khz = value;
    }
  }

  /// <summary>
  ///   Indicates whether the provider AfterOpen function has been called.
  /// </summary>
  public bool IsAfterOpened {
    get {
      return kia;
    }
    protected set {
      kia = value;
    }
  }

  #endregion

  /// <summary>
  /// Specifies whether the provider supports pure Native SQL or the DrabeDex variant.
  /// </summary>
  public bool SupportsNativeSql => false;
}
