using System;
using System.Collections.Generic;
using System.Xml.Schema;

using Draritix.Basics;
using Draritix.Data.Providers.Properties;


namespace Draritix.Data.Providers.XmlAuditFile
{
  /// <summary>
  /// Driver to work with <a href="http://www.softwarepakket.nl/upload/auditfiles/xaa/XmlAuditfileAfrekensystemen_3.1.zip">the XAA 3.1 specification</a>.
  /// </summary>
  public class Xaa31Provider
    : XaaProvider
  {
    /// <summary>
    /// The most recent date xaa driver has been created/extended.
    /// </summary>
    private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2017, 12, 27);

    /// <summary>
    /// The most recent date xaa driver has been fully reviewed on structure and attention points of connecting to domain.
    /// </summary>
    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2017, 12, 27);

    /// <summary>
    /// The most recent date the discretion of the xaa driver has been reviewed.
    /// </summary>
    private static readonly DateTime DRIVER_LAST_DISCRETION_REVIEW_ON = new DateTime(2026, 12, 5);

    /// <summary>
    /// The download of the XAA 3.1 zip is one zip file.
    /// </summary>
    private readonly string IMPLEMENTATION_DOWNLOAD = "http://www.softwarepakket.nl/upload/auditfiles/xaa/XmlAuditfileAfrekensystemen_3.1.zip";

    /// <summary>
    /// URL for documentation on the driver.
    /// </summary>
    private readonly string DOCUMENTATION_URL = "http://www.softwarepakket.nl/swpakketten/auditfiles/auditfile_afrekensystemen.php?bronw=6";

    /// <summary>
    /// Assigned once in the constructor and returned by Documentation.
    /// </summary>
    private readonly string _DOCUMENTATION;

    /// <summary>
    /// The table-name constants are protected so subclasses can use the same names. Changing a
    /// value renames the SQL table that users query.
    /// </summary>
    protected const string TABLE_COMPANY_STREET_ADDRESSES = "CompanyStreetAddresses";
    protected const string TABLE_COMPANY_POSTAL_ADDRESSES = "CompanyPostalAddresses";

    protected const string TABLE_TRANSACTION_REGISTER = "TransactionRegisters";
    protected const string TABLE_VAT_CODES = "VatCodes";
    protected const string TABLE_HEADERS = "Headers";
    protected const string TABLE_COMPANIES = "Companies";

    /// <summary>
    /// Predefined domains to retrieve not in the XAA service yet.
    /// </summary>
    private volatile PredefinedDomains _predefinedDomains;

    /// <summary>
    /// Lock guarding the creation of the predefined domains.
    /// </summary>
    private readonly object _predefinedDomainsLock = new object();

    /// <summary>
    /// Static throughput figures of the driver.
    /// </summary>
    private static readonly StaticThroughputTable _staticThroughput =
      new StaticThroughputTable(
        new StaticThroughputFigures(null, null, null, null),
        "XAA..Headers\t8.0\t\t7500\t\n"
      );

    /// <summary>
    /// Constructor for creating a new database connection driver to XAA audit files.
    /// </summary>
    /// <param name="owner">Global state owning this object.</param>
    /// <param name="executionOptions">Execution options when full execution is allowed.</param>
    /// <param name="sqlExecutionStep">Step in which the execution is performed, or a dummy step when metadata is inquired.</param>
    public Xaa31Provider(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep
    )
      : base(
        owner,
        executionOptions,
        sqlExecutionStep
      )
    {
      // Field initializers run before the constructor body, so IMPLEMENTATION_DOWNLOAD is already
      // set when PlatformTechnicalDocumentationURL reads it here. The URL appears twice, as the
      // link target and as the link text.
      _DOCUMENTATION =
      $@"The specification of the XAA export is available on <a href='{PlatformTechnicalDocumentationURL}'>{
          PlatformTechnicalDocumentationURL
        }</a>.<br/><br/>

This data driver for the point of sale systems is supported by Draritix.";
    }

    /// <summary>
    /// When discovering data providers to register automatically or to perform discovery on, this value determines the order
    /// of the providers in the discovery list.
    ///
    /// If order does not matter, return 0.
    /// </summary>
    public override int DiscoveryDatabaseSortingOrder => 2150;

    /// <summary>
    /// Specification version implemented.
    /// </summary>
    protected override string SpecificationVersion => "3.1";

    /// <summary>
    /// Name space URL to use when checking XML data.
    /// The version number is will be appended at the end of the default namespace URL.
    /// </summary>
    protected override string NamespaceUrl => "http://www.auditfiles.nl/XAA/3.1";

    /// <summary>
    /// Driver name.
    /// </summary>
    public override string Name => "Xaa31";

    /// <summary>
    /// Display name of the driver.
    /// </summary>
    public override string DisplayName => "XAA 3.1";

    public override Boolean IsProductionUseAllowed =>
      true;

    public override Boolean IsPublicDataSource =>
      false;

    /// <summary>
    /// The lookup is keyed on Xaa31Provider, so a subclass reports this class's assessment unless
    /// it overrides the property.
    /// </summary>
    public override IReadOnlyDictionary<string, DiscretionType> AssessedDiscretionTypes =>
      AssessedDiscretionTypesInG.AssessedDiscretionsInG<Xaa31Provider>();

    public override Boolean IsCommunityEdition =>
      false;

    /// <summary>
    /// Assess whether the metadata retrieval is limited in the maximum number of tables joined. This means
    /// even more reductions are required to use the discovery less intensely, for example for metadata influencers.
    /// </summary>
    public override Boolean IsInfluencerMaximumNumberOfJoins => true;    

    /// <summary>
    /// Returns the XML schema used for an endpoint without metadata snapshot or connection details,
    /// for example for autocompletion.
    /// </summary>
    /// <param name="owner">Global state owning this object.</param>
    /// <param name="executionOptions">Execution options when full execution is allowed.</param>
    /// <param name="sqlExecutionStep">Step in which the execution is performed, or a dummy step when metadata is inquired.</param>
    /// <param name="xmlObjectDefinition">XML object (definition or path) to get schema for.</param>
    public override XmlSchema GetXmlSchema(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      XmlObjectDefinition xmlObjectDefinition
    ) =>
      GetSingleXmlSchema(
        owner,
        executionOptions,
        sqlExecutionStep,
        Resources.xaa31,
        true
      );

    /// <summary>
    /// Short name of the driver.
    /// </summary>
    public override String ShortName => 
      "xaa";

    /// <summary>
    /// Abbreviation of the driver.
    /// </summary>
    public override String Abbreviation => 
      "xa2";

    /// <summary>
    /// URL for technical website of the platform.
    /// </summary>
    public override String? PlatformTechnicalDocumentationURL =>
      IMPLEMENTATION_DOWNLOAD;

    /// <summary>
    /// Support e-mail address to have the software provider doing technical support on request.
    /// </summary>
    public override String? PlatformTechnicalSupportEmailAddress =>
      null;

    /// <summary>
    /// Support URL, to be entered at 'Get it from' when not to contact the software developer.
    /// </summary>
    public override String? PlatformTechnicalSupportUrl =>
      null;

    /// <summary>
    /// Support phone number to have the software provider doing technical support on request.
    /// </summary>
    public override String? PlatformTechnicalSupportPhoneNumber =>
      null;

    /// <summary>
    /// Support Discord community to request technical support on request.
    /// </summary>
    public override String? PlatformTechnicalSupportDiscordCommunity =>
      null;

    /// <summary>
    /// URL for functional website of the platform.
    /// </summary>
    public override String? PlatformFunctionalDocumentationURL =>
      null;

    /// <summary>
    /// Support e-mail address to have the software provider doing functional support on request.
    /// </summary>
    public override String? PlatformFunctionalSupportEmailAddress =>
      null;

    /// <summary>
    /// Support URL, to be entered at 'Get it from' when not to contact the software developer.
    /// </summary>
    public override String? PlatformFunctionalSupportUrl =>
      null;

    /// <summary>
    /// Support phone number to have the software provider doing functional support on request.
    /// </summary>
    public override String? PlatformFunctionalSupportPhoneNumber =>
      null;

    /// <summary>
    /// Support Discord community to request functional support on request.
    /// </summary>
    public override String? PlatformFunctionalSupportDiscordCommunity =>
      null;
    
    /// <summary>
    /// URL for documentation on service published.
    /// </summary>
    public override String DocumentationURL =>
      DOCUMENTATION_URL;

    /// <summary>
    /// Documentation on the service published.
    /// </summary>
    public override String Documentation =>
      _DOCUMENTATION;

    /// <summary>
    /// URL for download documentation for the service published.
    /// </summary>
    public override String DownloadImplementationURL =>
      IMPLEMENTATION_DOWNLOAD;

    /// <summary>
    /// Default logon code.
    /// </summary>
    public override String DefaultUserLogonCode =>
      "";

    /// <summary>
    /// Default password.
    /// </summary>
    public override String DefaultPassword =>
      "";

    /// <summary>
    /// Is the User Logon Code editable?
    /// </summary>
    public override Editability UserLogonCodeMode =>
      Editability.ReadOnly;

    /// <summary>
    /// Is the Password editable?
    /// </summary>
    public override Editability PasswordMode =>
      Editability.ReadOnly;

    /// <summary>
    /// Default ID to be used for a connection.
    /// </summary>
    public override Guid DefaultConnectionId =>
      new Guid("48DFD128-6D7D-4878-ADC1-F6551E4C5FB4");

    /// <summary>
    /// Label for the user logon on.
    /// </summary>
    public override String UserLogOnCodeLabel =>
      "";

    /// <summary>
    /// Label for the password.
    /// </summary>
    public override String PasswordLabel =>
      "";

    /// <summary>
    /// Hint below for the provider for the password.
    /// </summary>
    public override String PasswordHint =>
      "";

    /// <summary>
    /// Icon resource for this database type used as 16x16 px icons.
    /// </summary>
    public override string IconResourceName16 => "xaa_16.png";

    /// <summary>
    /// Icon resource for this database type used as 32x32 px icons.
    /// </summary>
    public override string IconResourceName32 => "xaa_32.png";

    /// <summary>
    /// Hint below the entry field for logon code..
    /// </summary>
    public override string UserLogonCodeHint =>
      "";

    /// <summary>
    /// Top-level name space.
    /// </summary>
    public override string TopLevelDefaultNamespacePrefix =>
      "xaa";

    /// <summary>
    /// Register code value tables because the microservice needs some additional predefined domains.
    /// </summary>
    /// <param name="owner">Global state owning this object.</param>
    /// <param name="executionOptions">Execution options when full execution is allowed.</param>
    public override PredefinedDomains GetPredefinedCodeValueTables(
      GlobalState owner,
      ExecutionOptions executionOptions
    )
    {
      // The first check runs without the lock, so once the domains exist every later call returns
      // the cached instance at no locking cost. Only the owner and executionOptions of the first
      // caller are used to build the lists; later callers' arguments are ignored.
      if (_predefinedDomains == null)
      {
        // The lock makes concurrent first callers build one after another, so they do not each
        // create and fill their own instance.
        lock (_predefinedDomainsLock)
        {
          // Checked again under the lock because another thread may have finished building while
          // this one waited. Without this check the domains would be built a second time and the
          // field replaced.
          if (_predefinedDomains == null)
          {
            // Both code lists below are added to this one instance, which is tied to MainCatalog.
            var predefinedDomains = new PredefinedDomains(owner, executionOptions, MainCatalog);

            {
              // These are the two-digit type codes. Each code is the prefix of the five-digit IDs
              // in PredefinedBasicID. For example, "16" Transaction codes groups 16001 "Sales"
              // through 16999, and "17" Payment codes groups 17001 through 17999. Keys are strings
              // so that the leading zero in "02" through "09" is kept.
              var codeValuePairs = new PredefinedDomainValues
              {
                {
                  "02", "Cost codes / Cost ID"
                },
                {
                  "03", "Product codes / Product ID"
                },
                {
                  "04", "Project codes / Project ID"
                },
                {
                  "05", "Article Group codes / Article Group ID"
                },
                {
                  "06", "Ticketline codes"
                },
                {
                  "07", "Logging codes"
                },
                {
                  "08", "Payable codes"
                },
                {
                  "09", "Savings codes"
                },
                {
                  "10", "Discount codes"
                },
                {
                  "11", "Employee Role codes"
                },
                {
                  "12", "Journal codes / Journal ID"
                },
                {
                  "13", "General Ledger codes"
                },
                {
                  "14", "Quantity codes / Quantity ID"
                },
                {
                  "15", "Raise codes"
                },
                {
                  "16", "Transaction codes"
                },
                {
                  "17", "Payment codes"
                },
                {
                  "18", "Event codes"
                },
                {
                  "19", "Service code"
                },
                {
                  "20", "Charge codes"
                },
                {
                  "21", "Buffer codes"
                },
                {
                  "22", "Corporation Model codes"
                },
                {
                  "23", "Relationship codes / Relationship ID"
                },
                {
                  "24", "Object codes"
                },
                {
                  "25", "Usage codes"
                },
                {
                  "26", "Measure codes"
                },
                {
                  "27", "Value Type codes"
                },
                {
                  "28", "Fiscal status codes"
                },
                {
                  "29", "Source codes / Source ID"
                },
                {
                  "30", "User codes / User ID"
                },
                {
                  "31", "Movement type codes / Movement ID"
                },
                {
                  "32", "Compacting codes / Compacting ID"
                },
              };

              // Registered under the domain name BasicTypeCodes on the shared instance.
              predefinedDomains.Add(
                owner,
                executionOptions,
                "BasicTypeCodes",
                codeValuePairs
              );
            }

            {
              // Each five-digit ID is built from a two-digit type code in BasicTypeCodes plus a
              // three-digit sequence number. For example, 18007 is event type 18 with sequence
              // 007. Within a type, the sequence 999 holds the catch-all entry, as in 16999,
              // 17999, 18999 and 23999. Keys are strings so they match the values exactly as they
              // appear in the file. Descriptions are kept as given, in English or Dutch.
              var codeValuePairs = new PredefinedDomainValues
              {
                {
                  "16001", "Sales"
                },
                {
                  "16002", "Purchase"
                },
                {
                  "16003", "Payment"
                },
                {
                  "16004", "Receiving Payment"
                },
                {
                  "16005", "Cash"
                },
                {
                  "16006", "Return payment"
                },
                {
                  "16007", "Inventory, stock"
                },
                {
                  "16008", "Packing"
                },
                {
                  "16009", "Cash difference"
                },
                {
                  "16010", "Price changement"
                },
                {
                  "16011", "Correction"
                },
                {
                  "16012", "Out Payment"
                },
                {
                  "16013", "Trade-in, exchange"
                },
                {
                  "16014", "Return products"
                },
                {
                  "16999", "Other"
                },
                {
                  "17001", "Means of payment cash"
                },
                {
                  "17002", "Means of payment electronic PIN"
                },
                {
                  "17003", "Means of payment Chipknip"
                },
                {
                  "17004", "Means of payment creditcard"
                },
                {
                  "17005", "Cross entry"
                },
                {
                  "17006", "Means of payment by bankaccount"
                },
                {
                  "17007", "Means of payment gift token"
                },
                {
                  "17008", "Customer card"
                },
                {
                  "17009", "Loyalty, stamps"
                },
                {
                  "17999", "Other"
                },
                {
                  "18001", "Starting the POS application (to log in)"
                },
                {
                  "18002", "Finishing working on the POS (to log off)"
                },
                {
                  "18003", "Opening cashdrawer"
                },
                {
                  "18004", "Closing cashdrawer"
                },
                {
                  "18005", "Change employee"
                },
                {
                  "18006", "Change of installation  (eventText mandatory)"
                },
                {
                  "18007", "X-report or counting"
                },
                {
                  "18008", "Z-report or counting"
                },
                {
                  "18009", "Pause on"
                },
                {
                  "18010", "Pause off"
                },
                {
                  "18999", "Other"
                },
                {
                  "22001", "Model 1"
                },
                {
                  "22002", "Model 2"
                },
                {
                  "23001", "Huurder"
                },
                {
                  "23999", "Overig"
                },
                {
                  "26001", "Vierkante meter"
                },
                {
                  "27001", "WOZ waarde"
                },
                {
                  "27002", "Verkoopwaarde"
                },
                {
                  "27003", "Bruto waarde"
                },
                {
                  "27004", "Netto waarde"
                },
                {
                  "28001", "Fiscaal belast"
                },
                {
                  "28002", "Fiscaal onbelast"
                },
                {
                  "31001", "Voorraad neemt toe"
                },
                {
                  "31002", "Voorraad neemt af"
                },
                {
                  "31003", "Absolute voorraad export voor uitwisselen voorraadstand"
                },
                {
                  "31004", "Ontvangs goederen"
                },
                {
                  "31005", "Inslag goederen"
                },
                {
                  "31006", "Uitslag goederen"
                },
                {
                  "31007", "Verplaatsing goederen"
                },
                {
                  "31008", "Mutatie toename"
                },
                {
                  "31009", "Mutatie afname"
                },
                {
                  "32001", "Onverdicht"
                },
                {
                  "32002", "Verdicht"
                },
              };

              // Added to the same instance as BasicTypeCodes, so every caller gets both lists from
              // one object.
              predefinedDomains.Add(
                owner,
                executionOptions,
                "PredefinedBasicID",
                codeValuePairs
              );
            }

            // Published only after both code lists are added.
            _predefinedDomains = predefinedDomains;
          }
        }
      }

      // Every call returns the same shared instance, so callers must not expect a separate copy.
      return _predefinedDomains;
    }

    /// <summary>
    /// Because only a metadata snapshot is used for metadata a method specific for
    /// registration is called.
    /// </summary>
    /// <param name="owner">Global state owning this object.</param>
    /// <param name="executionOptions">Execution options when full execution is allowed.</param>
    /// <param name="sqlExecutionStep">Step in which the execution is performed, or a dummy step when metadata is inquired.</param>
    /// <param name="connection">Current connection used to query (query stack may differ with connections.</param>
    /// <param name="dataContainerMetadata">The meta daqta to which the tables can be added.</param>
    protected override void RegisterDataContainerMetadata(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IConnection connection,
      DataContainerMetadata dataContainerMetadata
    )
    {
      // The base registrations run first, and this driver's entities are then added to the same
      // metadata.
      base.RegisterDataContainerMetadata(
        owner,
        executionOptions,
        sqlExecutionStep,
        connection,
        dataContainerMetadata
      );

      // No server-side filters.
      ServerSideFilters serverSideFilters = null;

      // Each AddEntity call maps one XML element to one table. The row path ("/xaa:article") is
      // read relative to the parent path, so each article element under company/articles becomes
      // one row. No primary key column and no select-by-key template are given, so rows are not
      // looked up by key. moreRowsCanExist is true for every table here. Server-side filters are
      // null because nothing is filtered before the rows are read.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        "Articles",
        "table",
        "{res:fenladex_xaa_articles}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:article",
        $"/xaa:auditfile/xaa:company/xaa:articles",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // Each customerSupplier element under company/customersSuppliers is one row.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        "CounterParties",
        "table",
        "{res:fenladex_xaa_counter_parties}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:customerSupplier",
        $"/xaa:auditfile/xaa:company/xaa:customersSuppliers",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // The parent is a single customerSupplier rather than the customersSuppliers list. Each
      // postalAddress is therefore read as a row nested inside its counter party.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        "CounterPartyPostalAddresses",
        "table",
        "{res:fenladex_xaa_counter_party_postal_addresses}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:postalAddress",
        $"/xaa:auditfile/xaa:company/xaa:customersSuppliers/xaa:customerSupplier",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // The row element streetAddress is read under the same counter-party parent as the postal
      // addresses, but it is a separate table.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        "CounterPartyStreetAddresses",
        "table",
        "{res:fenladex_xaa_counter_party_street_addresses}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:streetAddress",
        $"/xaa:auditfile/xaa:company/xaa:customersSuppliers/xaa:customerSupplier",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // Employee roles are nested one level below employees. The parent is each employee element.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        "EmployeeRoles",
        "table",
        "{res:fenladex_xaa_employee_roles}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:employeeRole",
        $"/xaa:auditfile/xaa:company/xaa:employees/xaa:employee",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // The parent is the employees list, so each employee element is one row.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        "Employees",
        "table",
        "{res:fenladex_xaa_employees}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:employee",
        $"/xaa:auditfile/xaa:company/xaa:employees",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // The row element is ledgerAccount, which sits directly inside generalLedger.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        "GeneralLedgerAccounts",
        "table",
        "{res:fenladex_xaa_general_ledger_accounts}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:ledgerAccount",
        $"/xaa:auditfile/xaa:company/xaa:generalLedger",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // The row element "/xaa:basic" also serves LocationBasics. Only the parent path,
      // generalLedger/basics here, decides which table a basic element belongs to.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        "GeneralLedgerBasics",
        "table",
        "{res:fenladex_xaa_general_ledger_basics}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:basic",
        $"/xaa:auditfile/xaa:company/xaa:generalLedger/xaa:basics",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // Each generalLedger element directly under company becomes one row.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        "GeneralLedgers",
        "table",
        "{res:fenladex_xaa_general_ledgers}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:generalLedger",
        $"/xaa:auditfile/xaa:company",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // Shares the row element "/xaa:basic" with GeneralLedgerBasics. The parent location/basics
      // keeps the two tables apart.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        "LocationBasics",
        "table",
        "{res:fenladex_xaa_location_basics}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:basic",
        $"/xaa:auditfile/xaa:company/xaa:location/xaa:basics",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // The row element "/xaa:discount" is also used for line discounts. Here the parent is
      // cashtransaction, so only discounts on the transaction itself are read, not those inside a
      // ctLine.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        "LocationCashRegisterCashTransactionDiscounts",
        "table",
        "{res:fenladex_xaa_location_cash_register_cash_transaction_vats}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:discount",
        $"/xaa:auditfile/xaa:company/xaa:location/xaa:cashregister/xaa:cashtransaction",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // The parent is ctLine, one level below cashtransaction, so only discounts given on a
      // transaction line are read.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        "LocationCashRegisterCashTransactionLineDiscounts",
        "table",
        "{res:fenladex_xaa_location_cash_register_cash_transaction_line_discounts}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:discount",
        $"/xaa:auditfile/xaa:company/xaa:location/xaa:cashregister/xaa:cashtransaction/xaa:ctLine",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // These are raises on a transaction line. Raises on the transaction itself are read by
      // LocationCashRegisterCashTransactionRaises.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        "LocationCashRegisterCashTransactionLineRaises",
        "table",
        "{res:fenladex_xaa_location_cash_register_cash_transaction_line_raises}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:raise",
        $"/xaa:auditfile/xaa:company/xaa:location/xaa:cashregister/xaa:cashtransaction/xaa:ctLine",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // Each ctLine inside a cashtransaction is one row. The line discounts, raises and savings
      // tables take ctLine as their parent.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        "LocationCashRegisterCashTransactionLines",
        "table",
        "{res:fenladex_xaa_location_cash_register_cash_transaction_lines}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:ctLine",
        $"/xaa:auditfile/xaa:company/xaa:location/xaa:cashregister/xaa:cashtransaction",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // These are savings on a transaction line. Savings on the transaction itself are read by
      // LocationCashRegisterCashTransactionSavings.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        "LocationCashRegisterCashTransactionLineSavings",
        "table",
        "{res:fenladex_xaa_location_cash_register_cash_transaction_line_savings}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:savings",
        $"/xaa:auditfile/xaa:company/xaa:location/xaa:cashregister/xaa:cashtransaction/xaa:ctLine",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // Logistics entries are read directly under cashtransaction.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        "LocationCashRegisterCashTransactionLogistics",
        "table",
        "{res:fenladex_xaa_location_cash_register_cash_transaction_logistics}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:logistics",
        $"/xaa:auditfile/xaa:company/xaa:location/xaa:cashregister/xaa:cashtransaction",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // Payments are read directly under cashtransaction, not per line.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        "LocationCashRegisterCashTransactionPayments",
        "table",
        "{res:fenladex_xaa_location_cash_register_cash_transaction_payments}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:payment",
        $"/xaa:auditfile/xaa:company/xaa:location/xaa:cashregister/xaa:cashtransaction",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // The row element "/xaa:raise" also appears under ctLine. Here the parent is
      // cashtransaction, so only raises on the transaction itself are read.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        "LocationCashRegisterCashTransactionRaises",
        "table",
        "{res:fenladex_xaa_location_cash_register_cash_transaction_vats}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:raise",
        $"/xaa:auditfile/xaa:company/xaa:location/xaa:cashregister/xaa:cashtransaction",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // Each cashtransaction inside a cashregister is one row. All the transaction-level tables
      // above use this element as their parent.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        "LocationCashRegisterCashTransactions",
        "table",
        "{res:fenladex_xaa_location_cash_register_cash_transactions}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:cashtransaction",
        $"/xaa:auditfile/xaa:company/xaa:location/xaa:cashregister",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // The row element "/xaa:savings" also appears under ctLine. Here the parent is
      // cashtransaction, so only savings on the transaction itself are read.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        "LocationCashRegisterCashTransactionSavings",
        "table",
        "{res:fenladex_xaa_location_cash_register_cash_transaction_vats}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:savings",
        $"/xaa:auditfile/xaa:company/xaa:location/xaa:cashregister/xaa:cashtransaction",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // VAT entries are read directly under cashtransaction.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        "LocationCashRegisterCashTransactionVATs",
        "table",
        "{res:fenladex_xaa_location_cash_register_cash_transaction_vats}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:vat",
        $"/xaa:auditfile/xaa:company/xaa:location/xaa:cashregister/xaa:cashtransaction",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // Events sit directly under cashregister, next to the cash transactions, not inside them.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        "LocationCashRegisterEvents",
        "table",
        "{res:fenladex_xaa_location_cash_register_events}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:event",
        $"/xaa:auditfile/xaa:company/xaa:location/xaa:cashregister",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // Each cashregister inside a location is one row. The events and cash transactions tables
      // take it as their parent.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        "LocationCashRegisters",
        "table",
        "{res:fenladex_xaa_location_cash_registers}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:cashregister",
        $"/xaa:auditfile/xaa:company/xaa:location",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // Each location directly under company is one row. Location basics and cash registers are
      // nested below it.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        "Locations",
        "table",
        "{res:fenladex_xaa_locations}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:location",
        $"/xaa:auditfile/xaa:company",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // Each period element under company/periods is one row.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        "Periods",
        "table",
        "{res:fenladex_xaa_periods}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:period",
        $"/xaa:auditfile/xaa:company/xaa:periods",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // Companies sit directly under the auditfile root. Most other paths pass through company, so
      // this is the top-level business table.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        TABLE_COMPANIES,
        "table",
        "{res:fenladex_xaa_companies}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:company",
        $"/xaa:auditfile",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // The parent is company itself. Company addresses are therefore kept apart from the
      // counter-party addresses, which use the same postalAddress element under customerSupplier.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        TABLE_COMPANY_POSTAL_ADDRESSES,
        "table",
        "{res:fenladex_xaa_company_postal_addresses}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:postalAddress",
        $"/xaa:auditfile/xaa:company",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // The parent is company itself. This keeps company street addresses apart from the
      // counter-party street addresses, which use the same streetAddress element.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        TABLE_COMPANY_STREET_ADDRESSES,
        "table",
        "{res:fenladex_xaa_company_street_addresses}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:streetAddress",
        $"/xaa:auditfile/xaa:company",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // The header sits directly under the auditfile root, beside company. Headers is also the
      // only table named in the static throughput figures.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        TABLE_HEADERS,
        "table",
        "{res:fenladex_xaa_headers}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:header",
        $"/xaa:auditfile",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );

      // Each vatCode under company/vatCodes is one row. This is the company's list of VAT codes,
      // apart from the VAT amounts on cash transactions.
      AddEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        TABLE_VAT_CODES,
        "table",
        "{res:fenladex_xaa_vat_codes}",
        null, // primaryKeyColumnName
        "auditfile",
        "/xaa:vatCode",
        $"/xaa:auditfile/xaa:company/xaa:vatCodes",
        null, // selectByKeyTemplate, 
        serverSideFilters, // serverSideFilters_r138
        true, // moreRowsCanExist_r159
        null
      );
    }

    /// <summary>
    /// Get the static throughput spread (keep in sync with AssessedDiscretion.cross-check-discretion-review-date.sh)
    /// </summary>
    public static StaticThroughputTable StaticThroughputOfXaa31Provider =>
      _staticThroughput;

    /// <summary>
    /// Driver static throughput (keep in sync with AssessedDiscretion.cross-check-discretion-review-date.sh)
    /// </summary>
    public override StaticThroughputTable StaticThroughput =>
      StaticThroughputOfXaa31Provider;
  }
}
