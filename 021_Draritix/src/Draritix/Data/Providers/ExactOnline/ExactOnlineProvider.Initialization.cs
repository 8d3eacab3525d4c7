/*
 * Sets up the Exact Online provider on top of three sub-providers (REST, XML and premium) and
 * describes it for discovery and documentation. During logon, OnBeforeInitialize keeps the raw
 * attributes in connectionStringAttributes and merges them into ProviderAttributes. Initialize
 * then stores the manager, hands that kept field to the REST, XML and premium sub-providers in
 * that order, and replaces ProviderAttributes. OnAfterInitialize finally forces one XML setting.
 * Discover builds a fixed catalogue of seven country sites inside a single discovery group. The
 * discretion members combine the three sub-providers, with HoldsLegalEntitiesOnly true only when
 * all three say so and the two level methods picking the lowest.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Provider for access to the Exact Online APIs.
/// </summary>
public partial class ExactOnlineProvider : IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider, ISupportsOAuth, IDocumentManagement, IPreemptiveLoadSource, IFileManagementProvider, IFileManagementWebAddressProvider
{

    /// <summary>
    ///     Initialize Provider with given credentials.
    /// </summary>
    public void Initialize(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ConnectionStringAttributes attributeValues)
    {
        // Rejected before any state is changed, so a failed call leaves the previous manager in
        // place.
        if (manager == null)
        {
            // Unlike the file-management errors of this provider, this message is fixed English
            // text and is not looked up through TranslationsUtility, so it is shown the same in
            // every language.
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor009",
                "The connection manager has not been provided.");
        }

        // Stored before the sub-providers are initialized. The setters of merged attributes built
        // later pass providerManager on.
        providerManager = manager;

        // Triggers validation!
        RestProvider.Initialize(
            owner,
            executionOptions,
            sqlExecutionStep,
            Manager,
            connectionStringAttributes);

        // All three sub-providers are always initialized, whatever the use-rest-api, use-xml-api
        // and use-premium-api switches say.
        XmlProvider.Initialize(
            owner,
            executionOptions,
            sqlExecutionStep,
            Manager,
            connectionStringAttributes);

        // Premium is initialized last. If the REST or XML call throws, premium stays uninitialized
        // and ProviderAttributes keeps its previous value, while providerManager already holds the
        // new manager.
        PremiumProvider.Initialize(
            owner,
            executionOptions,
            sqlExecutionStep,
            Manager,
            connectionStringAttributes);

        // Triggers cloning of shared attribute values.
        ProviderAttributes = GetProviderAttributes(owner, executionOptions, sqlExecutionStep);
    }


    /// <summary>
    ///  Create a native connection string builder; none is available.
    /// </summary>
    /// <param name="owner">State of the application providing globals.</param>
    /// <param name="executionOptions">Options controlling the pipeline(s) produced and returned.</param>
    public virtual DbConnectionStringBuilder CreateNativeConnectionStringBuilder(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Always null. Callers must cope with no native builder.
        return null;
    }

    /// <summary>
    ///  Discover in form of the overall group and of the specific database.
    /// </summary>
    /// <param name="owner">State of the application providing globals.</param>
    /// <param name="executionOptions">Options controlling the pipeline(s) produced and returned.</param>
    /// <param name="sqlExecutionStep">Current step in the SQL statement execution process.</param>
    public virtual SerializableDatabaseGroup[] Discover(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep)
    {
        // Holds the site databases in the order they are built. It becomes the database list of
        // the single group returned at the end.
        var sdbsOne = new ObservableCollection<SerializableDatabase>();

        // One entry per country site. The ids are literals, so each site keeps the same id on
        // every call. Sorting orders run from 10 to 70, listing the sites as written.
        foreach (var (databaseId, databaseSortingOrder, databaseName, databaseDescription, databaseUrl) in
                 new[]
                 {
                     (new Guid("C149BECF-01D3-4A58-9EE7-7369F34BDFF5"), 10, "Exact Online (nl)",
                         "{res:fenladex_demo_exact_online_combined_nl}", "https://start.exactonline.nl"),
                     (new Guid("49318B91-FEC3-47BE-B0CB-A77AC0C7C7DB"), 20, "Exact Online (be)",
                         "{res:fenladex_demo_exact_online_combined_be}", "https://start.exactonline.be"),
                     (new Guid("87567140-E934-45BB-8D0E-09DD3F0FB2D0"), 30, "Exact Online (fr)",
                         "{res:fenladex_demo_exact_online_combined_fr}", "https://start.exactonline.fr"),
                     (new Guid("E57222E8-61A3-436F-86C3-1FF92CF026FE"), 40, "Exact Online (es)",
                         "{res:fenladex_demo_exact_online_combined_es}", "https://start.exactonline.es"),
                     (new Guid("87061140-E934-45BB-8D0E-09DD3F0FB2D0"), 50, "Exact Online (uk)",
                         "{res:fenladex_demo_exact_online_combined_uk}", "https://start.exactonline.co.uk"),
                     (new Guid("25D64D9B-C437-4E5D-BBD9-3D1438A9E400"), 60, "Exact Online (de)",
                         "{res:fenladex_demo_exact_online_combined_de}", "https://start.exactonline.de"),
                     (new Guid("EBD6219C-4F2D-4C74-AD58-8325CF3530C5"), 70, "Exact Online (us)",
                         "{res:fenladex_demo_exact_online_combined_us}", "https://start.exactonline.com")
                 }
                )
        {
            // Each site becomes one database with a single data container at order 10 under the
            // provider's Name. The container's connection string is only the api-url attribute set
            // to that site's start address, so the nl site gets api-url followed by its .nl start
            // address. The logon code mode, password mode and 16-pixel icon come from this
            // provider's members. Every site shares the same discovery settings file path,
            // obtained from SerializableDefinedDatabases on each pass.
            var sdb = new SerializableDatabase
            (
                owner,
                executionOptions,
                databaseId,
                databaseName,
                databaseDescription,
                null,
                databaseSortingOrder,
                AuthenticationMode.Default,
                AuthenticationMode.Default,
                false,
                false,
                new List<DataContainer>
                {
                    new SerializableDataContainer
                    (
                        owner,
                        executionOptions,
                        10,
                        Name,
                        $"api-url={databaseUrl}",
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
                null,
                null,
                IconResourceName16,
                false,
                null,
                null,
                SerializableDefinedDatabases.GetDiscoverySettingsFileNamePath(
                    owner,
                    executionOptions
                )
            );

            // Sites are added in array order, which already follows their ascending sorting orders
            // of 10 to 70, so the collection order and the sorting order agree.
            sdbsOne.Add(sdb);
        }

        // Built from the virtual DiscoveryGroup members, so a subclass overriding them changes the
        // group without changing Discover.
        var sdbg = new SerializableDatabaseGroup
        (
            owner,
            executionOptions,
            DiscoveryGroupId,
            DiscoveryGroupName,
            DiscoveryGroupSortingOrder,
            null,
            null,
            Description,
            DiscoveryGroupIconResourceName16,
            DiscoveryGroupIconResourceName32,
            sdbsOne
        );

        // Always exactly one group, holding all seven sites.
        return new[]
        {
            sdbg
        };
    }

    /// <summary>
    ///     After reading all attribute values from all sources.
    /// </summary>
    public void OnBeforeInitialize(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ConnectionStringAttributes attributeValues)
    {
        // Kept before merging because Initialize passes this field, not its own attributeValues,
        // to the three sub-providers. OnBeforeInitialize must therefore run before Initialize.
        this.connectionStringAttributes = attributeValues;

        // Trigger updates of all.
        ProviderAttributes.MergeSettings(
            owner,
            executionOptions,
            sqlExecutionStep,
            Manager,
            attributeValues,
            ProviderAttributeNewValueOrigin.LogOn,
            true);
    }

    /// <inheritdoc />
    public void OnAfterInitialize(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep)
    {
        // To ensure that multiple collection options do not interfere.
        XmlProvider.ProviderAttributes.SetOneSetting(
            owner,
            executionOptions,
            sqlExecutionStep,
            Manager,
            "hideemptycolumns",
            false,
            ProviderAttributeNewValueOrigin.ProviderFile,
            true);
    }

    /// <summary>
    ///     Uninitialize Provider after logout.
    /// </summary>
    public void Uninitialize(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep)
    {
    }

    #region --------------------- IDataProvider ---------------------
    /// <summary />
    public virtual string Documentation =>
        """
         For Exact Online apps it was discouraged to use the CSV APIs and starting 2019 the use is almost impossible and requires techniques that can lead to delisting or app blocks. Therefore Draritix SQL includes the XML APIs and REST APIs. Both documented as the many undocumented Exact Online APIs are included.

         A graphical representation of the essential Exact Online API tables available with Draritix SQL is at https://go.example/eolerd. It includes individual entity relationship data models per area and industry and includes manufacturing, PSA, trade, accounting and accountancy.

         # API Authentication

         The Draritix SQL driver for Exact Online allows multiple authentication models:

         - OAuth Code Grant Flow

         - OAuth Implicit Grant Flow without MFA

         - OAuth Implicit Grant Flow with MFA

         # Scraping

         The functionality of all APIs is identical independent of the chosen authentication models. Business professionals, finance professionals and developers can choose the authentication model most suitable for API access.

         All Draritix products include "OAuth client" settings such as client ID. In compliance with OAuth security recommendation, the code grant flow with an Draritix-controlled client ID and client secret is only used when the software runs on a device controlled by Draritix, such as on the Exact Online Power BI driver on Draritix Cloud.

         The OAuth Implicit Grant Flow is used for interactive products such as the Excel add-in: Draritix Control for Excel. By default, a re-authentication is necessary every ten minutes. The user password is automatically provided when "Remember Password" was checked on log in. The MFA verification code (also known as "TOTP") must be entered every ten minutes. You can specify the secret key used for MFA verification process in the client software for an auto-generated verification code, but this reduces the security.

         The OAuth security rules require the Implicit Grant Flow for deployment on a device not under control of the client app owner. However, you or a your developers can register your own company client on apps.exactonline.com. Use the client ID and client secret generated by Exact and use the form "Pre-authenticate" on Draritix Cloud to generate a refresh token. Optionally, you can request through Draritix Support that obsoletion of the refresh tokens is disabled for your client.

         Authentication using scraping is possible, for instance for non-browser logins from a console application, but is highly discouraged and might be obsoleted without further notice.

         # Exact Online REST API and Popular Tables

         The Exact Online REST API is most commonly used. Some of the most popular tables from the REST API are:

         - TransactionLinesBulk: financial transaction accounting details

         - AccountsBulk: customers and suppliers

         - GLAccountsBulk: general ledger accounts

         - ItemsBulk: articles.

         - DocumentAttachmentFilesBulk: documents in binary format such as accounting documents

         The REST API has in general great download performance. Additionally, the Exact REST API has filter capabilities on many columns, allowing use of server-side filtering in an translation of where-clauses in Draritix SQL leading to highly optimized REST API calls. Also the REST API allows complex join optimizations leading to highly reduced execution times compared to full downloads of multiple tables and joining them on the client. Incremental download facilities are available for further reducing the number of API calls and meeting Exact's strict rate limit policies.

         # Exact Online XML API and Popular Tables

         Despite that the REST API was introduced by Exact in 2016, the XML API is still thriving and especially for accounting offers many high performance and scalable APIs. Also many APIs are not available in the REST API yet, the XML API offers them nonetheless. The most popular tables from the XML API are:

         - BalanceLinesPerPeriod: balances per financial year and period and general ledger account

         - AROutstandingItems: open invoices in accounts receivables

         - APOutstandingItems: open invoices in account payables

         - Settings: Exact Online company settings

         - MatchSetLines: bank reconciliation details

         Tables based on the XML API typically offer many columns which are mostly empty. This is due to the design chosen for the XML API by Exact developers with a very flexible XSD.

         The XML API has even better download performance than the REST API. However, the XML API has limited filtering capabilities. For small environment a full download is acceptable but especially for the top 500 Exact Online customers an out-of-the-box great performance with Draritix SQL requires the use of the REST APIs.

         # API Rate Limits

         The Exact Online APIs limit the number of API calls made in various ways. Draritix SQL has numerous optimizations specifically for Exact Online to achieve optimal API performance without manual fiddling of options or code.

         Calls to the XML API are typically limited to 60 calls per minute. Draritix SQL automatically throttles to meet the specified XML API reate limits. These division-specific throttles are also applied when using the UploadXMLTopics table to upload massive amounts of transaction data into one or hundreds of companies in parallel.

         Calls to the REST API are limited by minutely rate limits and daily limits. The daily limit per division (an Exact Online company) varies between 5.000 and 50.000 calls per day and client app, depending on agreement. The minute rate limit for the REST API varies between 60 and 300 calls per minute. Once the minute or daily API call rate limit has been reached, no more API calls can be made. Draritix SQL automatically throttles API calls to meet the rate limits reported by the Exact Online REST API. Developers can access the current rate limits and their reported API usage per division using the view RateLimits. The contents of the view RateLimits are automatically updated on every Exact Online API call.

         # Division and Data Scoping

         Starting december 2020, the REST APIs apply division and data scoping. Division scoping means that an API call of an app can only access specific Exact Online companies or all companies granted to the user used to authenticate the app with. After an app was approved for use with Exact Online, the top-level menu "Import/Export" allows changing the division scope using the form "App privileges".

         Data scoping means that an API call of an app is first compared to the registered and approved list of APIs for that app on apps.exactonline.com. Data scoping is never active for customer-specific app registrations. However, published apps always must undergo a security check including data scoping for REST APIs.

         XML APIs are covered on division scoping, but currently the XML API is not subjected to data scoping.

         All Draritix SQL products support division and data scoping for custom and published apps.

         # Cross-division Queries (Companies)

         Every Exact Online company is called a "division". Each division in an Exact Online country has a unique number called the "division code". The column "divisioncode" (REST API tables) or "division_code" (XML API tables) contains the division code. Most REST API tables on Draritix SQL have columns not present in the REST API and added by Draritix SQL for additional data on the division, such as VAT number. This is for use with large accounting or accountancy environments which typically run across thousands of divisions.

         For use and billing purposes, each division maps onto one partition. It does not matter whether data is retrieved on the REST API, XML API or from both Exact Online APIs on the division.

         Draritix SQL API access to Exact Online is not possible for an archived division or a division of a accountancy customer which has been blocked due to dunning. The last scenario only applies for accountancy use; each accountant can access the divisions of associated customers.

         Draritix SQL executes all queries without changes on one division or multiple divisions. The get results from multiple Exact Online divisions are merged into one large table with data from multiple divisions. The retrieval of data is performed in parallel as specified through connector attributes; the default maximum number of divisions queried in parallel is 8 per SQL engine instance.

         Graphical products typically contain a division selector, allowing a finance professional to choose all divisions, a specific one or a sub-selection such as on division classification setup (account manager, accountancy office, monthly or quarterly VAT).

         A developer can specify the division(s) to use with the Draritix SQL statement "use".  The default division can be set using "use default" and all using "use all". Division segmentation across a larger population such as all divisions from the accountancy branch office "Amsterdam" can be selected using "use" with a selection query such as "use select ... from". At all times, at least one division must be selected. For details see the SQL grammar.
         """;

    /// <summary />
    public virtual string PlatformTechnicalDocumentationURL => "https://developers.exactonline.com";

    /// <summary />
    public virtual string PlatformTechnicalSupportEmailAddress => null;

    /// <summary />
    public virtual string PlatformTechnicalSupportUrl => "https://support.exactonline.com/community/s/my-questions";

    /// <summary />
    public virtual string PlatformTechnicalSupportPhoneNumber => "+317115100";

    /// <summary />
    public virtual string PlatformTechnicalSupportDiscordCommunity => null;

    /// <summary />
    public virtual string PlatformFunctionalDocumentationURL =>
        "https://support.exactonline.com/community/s/knowledge-base";

    /// <summary />
    public virtual string PlatformFunctionalSupportEmailAddress => null;

    /// <summary />
    public virtual string PlatformFunctionalSupportUrl => "https://support.exactonline.com/community/s/my-questions";

    /// <summary />
    public virtual string PlatformFunctionalSupportPhoneNumber => "+317115100";

    /// <summary />
    public virtual string PlatformFunctionalSupportDiscordCommunity => null;

    /// <summary />
    public virtual string PlatformMarketplaceUrl => "https://apps.exactonline.com";

    /// <inheritdoc />
    public virtual IReadOnlyDictionary<string, DiscretionType> AssessedDiscretionTypes => global::Discretion2.ColumnDiscretionMap2.ColumnDiscretions;
    
    /// <inheritdoc />
    public virtual DateTime? DriverLastDiscretionReviewOn => ((GenericProvider)RestProvider).DriverLastDiscretionReviewOn;
 
    /// <inheritdoc />
    public virtual bool HoldsLegalEntitiesOnly => ((GenericProvider)RestProvider).HoldsLegalEntitiesOnly &&
                                                  ((GenericProvider)XmlProvider).HoldsLegalEntitiesOnly &&
                                                  ((GenericProvider)PremiumProvider).HoldsLegalEntitiesOnly;

    /// <inheritdoc />
    public virtual DiscretionLevel GetMaximumDiscretionLevel(ExecutionOptions executionOptions)
    {
        // Returns the lowest of the three levels. On a tie REST's level is kept, then XML's before
        // premium's. Example: if XML compares lower than both REST and premium, XML's level is
        // returned.
        var lokLevel = ((GenericProvider)RestProvider).GetMaximumDiscretionLevel(executionOptions);
        // Each line casts its sub-provider to GenericProvider, so a sub-provider of another type
        // makes this method throw InvalidCastException rather than being skipped. All three levels
        // are fetched before any comparison.
        var xmlLevel = ((GenericProvider)XmlProvider).GetMaximumDiscretionLevel(executionOptions);
        var premLevel = ((GenericProvider)PremiumProvider).GetMaximumDiscretionLevel(executionOptions);

        // The comparison is strict, so XML displaces REST only when it is strictly lower. Example
        // with levels ordered A < B < C: REST B, XML A and premium C make lokLevel A here, and
        // premium C is not lower, so A is returned.
        if (xmlLevel < lokLevel)
        {
            // From here lokLevel holds the running minimum of REST and XML, which premium is
            // compared against next.
            lokLevel = xmlLevel;
        }
        
        // Premium must also be strictly lower to win. With REST A, XML C and premium A, lokLevel
        // stays A after the XML check, and premium's equal A does not replace it, so REST's A is
        // returned.
        return premLevel < lokLevel ? premLevel : lokLevel;
    }

    /// <inheritdoc />
    public virtual DiscretionSettings GetDiscretionSettings(ExecutionOptions executionOptions)
    {
        // Same rule as the maximum discretion level, but the whole settings object of the provider
        // with the lowest Level is returned. Ties keep REST's, then XML's.
        var lokLevel = ((GenericProvider)RestProvider).GetDiscretionSettings(executionOptions);
        // The whole settings objects of all three sub-providers are fetched before comparing, so
        // each sub-provider's GetDiscretionSettings runs on every call, even when REST ends up
        // chosen.
        var xmlLevel = ((GenericProvider)XmlProvider).GetDiscretionSettings(executionOptions);
        var premLevel = ((GenericProvider)PremiumProvider).GetDiscretionSettings(executionOptions);

        // Only the Level property decides. Any other content of the settings objects plays no
        // part, so XML's settings are taken only when their Level is strictly below REST's.
        if (xmlLevel.Level < lokLevel.Level)
        {
            // lokLevel now refers to XML's settings object and serves as the running minimum for
            // the premium check.
            lokLevel = xmlLevel;
        }
        
        // The result is the object the chosen sub-provider returned, with nothing merged in from
        // the other two. This method compares the Level of each settings object, while
        // GetMaximumDiscretionLevel compares each sub-provider's own maximum-level result. If
        // those values disagree for some sub-provider, the two methods can pick different
        // sub-providers.
        return premLevel.Level < lokLevel.Level ? premLevel : lokLevel;
    }

    #endregion --------------------- IDataProvider ---------------------
}
