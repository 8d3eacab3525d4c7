/*
 * Defines two enumerations with no logic: a public list of named Exact Online feature identifiers
 * with explicit integer values, and an internal four-state verdict on an incrementally determined
 * row count. The feature enum has no member with value 0. As a result,
 * default(ExactOnlineAvailableFeatures), or a field never assigned, holds an unnamed value whose
 * ToString() returns "0". The verdict enum uses implicit numbering, so Precise is 0 and also its
 * default, then WithinBand 1, BelowMinimum 2 and AboveMaximum 3. Inserting a verdict before the
 * end renumbers every member after it.
 */
namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// Features identifiers from the Exact Online Help Center.
    /// </summary>
    public enum ExactOnlineAvailableFeatures
    {
        /// <summary>
        /// No underlying type is declared, so it is int. Members are listed by name, not by value,
        /// and each has an explicit number, so reordering these lines changes nothing at run time.
        /// The enum has no [Flags] attribute, and the values are not bit masks. For example,
        /// Account (2) | Assets (3) gives 3, which reads back as Assets, so combining members with
        /// | loses information.
        /// </summary>
        AcceptQuotationProject = 10007,

        /// <summary>
        /// Account.
        /// </summary>
        Account = 2,

        /// <summary>
        /// A cast such as (ExactOnlineAvailableFeatures)12345 compiles and runs even though no
        /// member has that number. Enum.IsDefined returns false for it and ToString() returns the
        /// digits. Code that turns numbers received from outside into this enum has to check before
        /// relying on a name.
        /// </summary>
        AccountClassifications = 2011,
        AccountCompanyLink = 62000,
        AccountMailMerge = 2009,
        AccountMasterDataChanges = 9096,
        AccountMasterDataNewAccount = 9097,
        AccountOverviews = 54,
        AccountPro = 51,
        AccountTemplateEntries = 61,
        AccountancyBeyond = 70000,
        AccountancyCenter = 68,
        AccountancyCompanyType = 62033,
        AccountancyDashboard = 70,
        AccountancyDashboardTemplates = 62021,
        AccountancyEndorsement = 71,
        AccountancyImportDeclarationFiles = 62034,
        AccountancyManagement = 67,
        AccountancyPracticeManagement = 62009,
        AccountancyPreRelease = 62007,
        AccountancyProcesses = 62001,
        /// <summary>
        /// Accountant (26) sits next to AccountantAccess (21), so position in this list says
        /// nothing about value. Enum.GetValues and Enum.GetNames return members sorted by value, so
        /// their order differs from the source order here.
        /// </summary>
        Accountant = 26,

        /// <summary>
        /// Accountant access.
        /// </summary>
        AccountantAccess = 21,

        AccountantClientInformation = 62002,
        /// <summary>
        /// AccountantsDashboardV2 and DashboardV2 are separate members with their own numbers, as
        /// are the other ...DashboardV2 entries further down. None implies another, so a check for
        /// one of these features does not cover the rest.
        /// </summary>
        AccountantsDashboardV2 = 65001,
        Accounting = 9020,

        /// <summary>
        /// Address webservice (Netherlands).
        /// </summary>
        AddressWebServices = 28,

        AllocateMatchInfo = 8041,
        AllocateMatchService = 8029,
        AppCenterPartner = 50000,
        AppConnectivity = 63004,
        AssemblyOrder = 1800,

        /// <summary>
        /// Assets.
        /// </summary>
        Assets = 3,

        /// <summary>
        /// HasFlag still works on this enum but tests bits, not equality. Assets
        /// (3).HasFlag(Account (2)) is true because 3 &amp; 2 == 2. Testing whether a value is a
        /// given feature therefore needs ==.
        /// </summary>
        AuditTrail = 9005,
        AutomaticImportStatements = 8043,
        AutomaticallyMatchPurchaseEntries = 9088,
        BackToBackOrder = 59,

        /// <summary>
        /// Backflush.
        /// </summary>
        Backflush = 2001,

        BankAccountCategory = 8027,
        BankAccountSetup = 8022,
        BankImportAllocateOwnBankaccounts = 8065,
        BankImportAutomationLevel = 9079,
        /// <summary>
        /// The lowercase i in BankimportSuggestMultipleLines is part of the name. Enum.Parse and
        /// Enum.TryParse match names case-sensitively unless ignoreCase is passed, so
        /// "BankImportSuggestMultipleLines" would not parse to this member.
        /// </summary>
        BankimportSuggestMultipleLines = 8055,

        /// <summary>
        /// Banking.
        /// </summary>
        Banking = 6,

        Barcode = 7010,

        /// <summary>
        /// Base.
        /// </summary>
        Base = 1,

        /// <summary>
        /// Batch numbers.
        /// </summary>
        BatchNumbers = 7821,

        Benchmarking = 62039,
        BgwBunqConsent = 8053,
        BgwIngSftp = 8048,
        BgwKnabSftp = 8049,
        BgwNonPsd2 = 8060,
        BgwPilot = 8062,
        BgwPsd2 = 8061,

        /// <summary>
        /// Bill of materials.
        /// </summary>
        BillOfMaterial = 13,

        /// <summary>
        /// Bill of materials: Where Used.
        /// </summary>
        BillOfMaterialWhereUsed = 7880,

        BillOfMaterialsIndentedBOM = 46008,
        BillOfMaterialsIndentedPhantomBOM = 46028,
        BillOfMaterialsMultipleActive = 46007,
        BillOfMaterialsWastePercentage = 46026,

        /// <summary>
        /// Budget.
        /// </summary>
        Budget = 7,

        /// <summary>
        /// Names keep their capitalisation exactly as written, so ToString() returns "CRM". In
        /// ordinal order upper-case letters come before lower-case ones, which is why CRM precedes
        /// ClientPortal in this list.
        /// </summary>
        CRM = 10004,
        CRMDivisionManagement = 10008,
        CRMMain = 2005,
        ClientPortal = 104,
        ClientPortalReviewedPeriods = 62050,
        ClientUserAdvancedPayment = 62046,
        CloudCommunitySuggestionProvider = 8042,
        ClusterPickingListLayouts = 7211,
        CollaborateTimesheet = 57002,
        Collaboration = 57000,
        CollaborationStatusOverview = 57001,

        /// <summary>
        /// Collection management.
        /// </summary>
        Collection = 16,

        CollectivePKICertificate = 38019,
        CommunicatePlanning = 21022,
        CompanyCars = 4016,
        CompanyEmailAddresses = 4011,
        CompanyEmailValidation = 4010,
        ConfigureUpgrade = 31003,
        ContinuousMonitoring = 102,
        ContractManagement = 53009,
        ControlAndUpdateRelations = 39,

        /// <summary>
        /// Cost Analysis.
        /// </summary>
        CostAnalysis = 8,

        CostAnalysisEndDate = 4006,
        CostAnalysisPlus = 9004,
        CreateAssetFromChecklist = 22002,

        /// <summary>
        /// Credit invoicing.
        /// </summary>
        CreditInvoice = 45,

        CreditTransferInBatch = 8033,
        Currency = 1001,
        DashboardAPI = 65003,
        DashboardV2 = 65000,
        DeferredCostRevenue = 9010,
        DeferredCostRevenueReport = 9099,
        DeferredPerDaySalesPurchaseEntry = 9101,
        DeliverMoreThanOrdered = 7215,
        DeliveryAdvice = 7212,
        /// <summary>
        /// DigitalEfficiencyBundle and DigitalEfficiencyBundleNoHands are separate values. The enum
        /// records no bundle membership, so nothing here tells which other features a bundle
        /// contains.
        /// </summary>
        DigitalEfficiencyBundle = 4009,
        DigitalEfficiencyBundleNoHands = 4012,
        DigitalInvoicing = 62012,
        DigitalOrderPicking = 7214,
        DimensionalCalculators = 2002,
        DirectPurchaseInvoice = 7700,
        DirectSalesInvoice = 7300,
        DivisionRights = 62006,
        Docs2EOL = 39001,
        DocumentManagement = 62003,
        DocumentStorage = 2012,

        /// <summary>
        /// Drop shipment.
        /// </summary>
        DropShipment = 9,

        /// <summary>
        /// ESSDashboardV2 (40009) lies outside the 65000 to 65009 run used by the other DashboardV2
        /// members in this list. Selecting dashboards by numeric range would miss it, so select
        /// them by name.
        /// </summary>
        ESSDashboardV2 = 40009,
        EUSalesList = 27,
        EarlyAccess = 10014,
        EditMyPlanning = 21025,
        ElectronicInvoicingViaPEPPOLNL = 62030,
        EmployeeCostRegulation = 9023,
        EmployeeSelfService = 40006,
        Employees = 10003,
        Evergage = 10013,
        ExactOnlineStarterPayments = 9013,
        FederatedSSO = 1015,
        FeeHandling = 21034,
        FenceSalesInvoice = 31011,
        FinInvoiceEntry = 9008,
        FinancialDashboardEnhanced = 9118,
        FindAndCorrect = 9071,
        FreeFields = 1010,
        GAccount = 8024,
        GAccountSales = 8032,
        GLAccountFlipSideClassification = 9104,
        GLAccountSuggestions = 9065,
        GLAccountSuggestionsDirectEntry = 9075,
        GLAccountSuggestionsOneClickEntry = 9074,
        GLAccountSuggestionsSBIandRGS = 9109,
        GLAccountSuggestionsScanAndRecognize = 9070,
        GLNnumber = 8046,
        GLSchemeMonitoring = 62043,

        /// <summary>
        /// GL Stock valuation.
        /// </summary>
        GLStockRevaluation = 7081,

        GLStockRevaluationConsistencyCheck = 7082,
        GdprAccountContact = 2019,
        GdprEmployeeUser = 4007,
        GdprOptIn = 31010,
        GdprUser = 4008,
        GeneralPro = 52,
        GettingStarted = 66001,
        GettingStartedPackageEfficiency = 66002,
        HRM = 55,
        INGBankLink = 8004,
        INGBankPayments = 8023,
        InContextQA = 62032,
        InContextQAPurchaseSales = 62040,
        IntercompanyAccounting = 9093,
        IntercompanyPurchase = 9106,

        /// <summary>
        /// IntraStat.
        /// </summary>
        IntraStat = 18,

        /// <summary>
        /// IntraStatExtended, IntraStatPurchase and IntraStatSales have their own numbers, distinct
        /// from IntraStat (18). Code that must react to any IntraStat feature has to test each
        /// member, because no bitwise or range relation links them.
        /// </summary>
        IntraStatExtended = 7852,
        IntraStatPurchase = 7851,
        IntraStatSales = 7850,

        /// <summary>
        /// Inventory.
        /// </summary>
        Inventory = 43,

        InventoryDashboardV2 = 65006,
        InventoryMenu = 7008,
        InventoryValuationMethodAverageCost = 7080,
        InvitationCompanyLink = 62008,
        InviteClientExistingSubscription = 62080,
        InviteClientLite = 62058,
        InviteClientWizard = 62023,
        InviteESSWizard = 40010,
        InvoiceDocumentProcessing = 9102,
        InvoiceGatewayWizard = 62028,
        InvoiceProcessing = 62013,
        InvoiceProcessingSend = 62025,
        ItemCard = 7800,
        ItemCharge = 7805,
        ItemFreeFields = 7803,
        ItemHarmonizedSystem = 7801,
        ItemNetWeightUnit = 46014,
        ItemReorderPolicy = 7804,
        ItemTransportData = 7802,
        /// <summary>
        /// Renaming a member keeps its number, so integers that are stored, cast or serialized as
        /// numbers still map to it. Text made by ToString(), or read back by Enum.Parse, changes
        /// with the new name. Changing a number does the opposite and silently remaps every stored
        /// or received integer.
        /// </summary>
        Items = 10001,
        Kirean = 53,
        Layout2dBarcodeFonts = 46023,
        LayoutAllowsNegativeDiscount = 7900,
        LayoutBarcodeFonts = 46020,
        LayoutDefaultAttachment = 20003,
        LayoutEmailSubject = 20002,
        LayoutMergePDF = 20005,

        /// <summary>
        /// Layout use templates.
        /// </summary>
        LayoutUseTemplates = 7901,

        /// <summary>
        /// Leave build up.
        /// </summary>
        LeaveBuildUp = 4005,

        LeaveEntry = 21007,
        LinkedInIntegration = 321,
        MRPAdvice = 7862,
        MRPCalculation = 7863,
        MRPOrderGeneration = 7864,
        MRPSalesForecast = 7865,
        MadCapHelp = 1003,
        MailChimpIntegration = 2006,

        /// <summary>
        /// Mailbox.
        /// </summary>
        Mailbox = 31,

        /// <summary>
        /// Manufacturing.
        /// </summary>
        Manufacturing = 32,

        ManufacturingByProducts = 46009,
        ManufacturingCostRollUp = 46005,
        ManufacturingDashboardV2 = 65008,
        ManufacturingDataCollectionItemTransactions = 46013,
        ManufacturingDataCollectionTime = 46010,
        ManufacturingPriorityLogic = 46025,
        ManufacturingSSFSharedTimeEntry = 46016,
        ManufacturingSSFTimeEntry = 46015,
        ManufacturingShopManagerConsole = 46024,
        ManufacturingShopOrderPriorityList = 46018,
        ManufacturingShopOrderScheduling = 46017,
        ManufacturingStockReceiptV2 = 46012,
        ManufacturingSubOrders = 46004,

        /// <summary>
        /// Marketing.
        /// </summary>
        Marketing = 36,

        MergeAccounts = 2024,
        MergeDuplicateBankAccounts = 8019,
        MollieSettlements = 8064,

        /// <summary>
        /// Multi admin management.
        /// </summary>
        MultiAdminManagement = 17,

        /// <summary>
        /// Multi currency.
        /// </summary>
        MultiCurrency = 5,

        MultiGLSchemes = 9009,

        /// <summary>
        /// Multi language. (country listed)
        /// </summary>
        MultiLanguage = 23,

        /// <summary>
        /// Multiple warehouses.
        /// </summary>
        MultiWarehouse = 48,

        MultipleGoodsDeliveries = 7205,

        /// <summary>
        /// Multiple storage locations per item.
        /// </summary>
        MultipleStoragelocationsPerItem = 7812,

        MultipleStoragelocationsSplitting = 7813,
        MyApps = 63000,
        MyCustomers = 62004,
        MyInvoiceOverview = 31013,
        MyInvoices = 31005,
        /// <summary>
        /// NLReferenceGLAccountScheme and its V3, V31 and V32 forms are four separate members.
        /// Holding one does not imply another, so a caller that accepts any version must list all
        /// four.
        /// </summary>
        NLReferenceGLAccountScheme = 9026,
        NLReferenceGLAccountSchemeV3 = 9083,
        NLReferenceGLAccountSchemeV31 = 9094,
        NLReferenceGLAccountSchemeV32 = 9108,
        NationalHolidays = 4001,
        NegativeStockCheck = 7866,
        NewAccountantsCenter = 62018,
        NewBuyWizard = 53004,
        NewCompanySetupWizard = 53001,
        NewScanningService = 9006,

        /// <summary>
        /// Notes.
        /// </summary>
        Notes = 76000,

        NotesSalesEntry = 76002,
        OAuth = 1000,
        OEPScanningService = 9089,
        OINNumber = 8031,
        OnboardingChecklist = 9043,
        OnboardingCompanySetupWizard = 53011,
        PEPPOLIRMMessages = 62042,
        PEPPOLSendInBatch = 62041,
        PEPPOLSendOnly = 62035,
        PSA = 101,
        PSADemoTemplate = 21009,
        PSP = 21011,

        /// <summary>
        /// Partner sales.
        /// </summary>
        PartnerSales = 62,

        /// <summary>
        /// Partner support.
        /// </summary>
        PartnerSupport = 63,

        PaymentServices = 8018,
        Payroll = 11,
        PayrollDashboardV2 = 65009,
        PayrollMinimumWage = 40017,
        PayrollProcessManagement = 40008,
        PayrollSendAPGDeclarations = 40016,
        PayrollSignalMonitoring = 40011,
        PayrollSlip = 40014,

        /// <summary>
        /// Picking List.
        /// </summary>
        PickingList = 7201,

        PickingListLayouts = 7210,
        /// <summary>
        /// The Premium members fill a run of values from 75012 to 75029, but the enum defines no
        /// range check. A test such as value &gt;= PremiumExtensionDeveloper would also catch any
        /// member later given a larger number, so list the members explicitly.
        /// </summary>
        PremiumBusinessProcessAutomation = 75021,
        PremiumCentralHub = 75018,
        PremiumExtensionDeveloper = 75012,
        PremiumExtensions = 75013,
        PremiumExtensionsRESTAPI = 75020,
        PremiumGoogleSheets = 75029,
        PremiumMSTeams = 75015,
        PremiumPowerBI = 75014,
        PremiumSharePoint = 75016,
        PremiumWidgets = 75017,
        Prepaid = 21000,
        PriceManagement = 60,
        PricePrecision = 10006,

        /// <summary>
        /// Project.
        /// </summary>
        Project = 19,

        ProjectAdditionalInvoicing = 21008,
        ProjectAdjustAccount = 21037,
        ProjectBasic = 21019,
        ProjectBillingMilestones = 21003,
        ProjectDashboard = 21021,
        ProjectEntryCorrection = 21026,
        ProjectHourTypeRestriction = 21038,
        ProjectInvoiceAI = 21039,
        ProjectInvoiceAsQuoted = 21024,
        ProjectInvoiceProposalReasons = 21029,
        ProjectInvoiceSpecification = 2000,
        ProjectLayoutLink = 21015,
        ProjectLeaveAbsence = 21016,
        ProjectMargin = 21004,
        ProjectPlanning = 21014,
        ProjectPreventBudgetOverrun = 21033,
        ProjectPurchaseControl = 21006,
        ProjectTimeCostDailyEntry = 21028,
        ProjectTimeCostEntry = 21027,
        ProjectedStock = 7861,
        ProposedEntriesCounter = 9090,
        ProposedEntriesInsights = 9114,
        PurchaseAnalysis = 7660,
        PurchaseDashboardV2 = 65005,
        /// <summary>
        /// The Enhanced, EnhancedV2 and EnhancedV3 approval features are independent values, and
        /// PurchaseEntryApprovalForPayment is yet another. None is derived from the others.
        /// </summary>
        PurchaseEntryApprovalEnhanced = 9095,
        PurchaseEntryApprovalEnhancedV2 = 9100,
        PurchaseEntryApprovalEnhancedV3 = 9107,
        PurchaseEntryApprovalForPayment = 62022,
        PurchaseInvoice = 41,
        PurchaseInvoiceGatewayList = 7701,
        PurchaseMenu = 7006,

        /// <summary>
        /// Purchase order.
        /// </summary>
        PurchaseOrder = 42,

        PurchaseOrderEmail = 7603,
        PurchaseOrderMerge = 7607,
        PurchasePriceLists = 7400,

        /// <summary>
        /// Order and purchase return.
        /// </summary>
        PurchaseReturn = 49,

        Quantity = 10002,
        QuarantinedEmail = 39006,

        /// <summary>
        /// Quotation.
        /// </summary>
        Quotation = 34,

        QuotationEmail = 2015,
        QuotationProject = 3400,
        RealTimeBanking = 63002,
        RebillableExpense = 21001,
        ReceiveMoreThanOrdered = 7601,
        /// <summary>
        /// RecognitionServiceAdvanced and RecognitionServiceAdvanced2 are distinct numbers; the
        /// suffix 2 is only part of the name.
        /// </summary>
        RecognitionServiceAdvanced = 62016,
        RecognitionServiceAdvanced2 = 62026,
        RecurringPlanning = 21018,
        RedirectF1ToSalesforceCommunity = 4003,
        RefreshMyAccountData = 53012,

        /// <summary>
        /// Reminders.
        /// </summary>
        Reminders = 4,

        RemindersEmail = 9069,
        RgsBasedWidgets = 9098,
        RgsMappingPrediction = 9092,

        /// <summary>
        /// SEPA.
        /// </summary>
        SEPA = 29,

        SalesAllowNegativeQuantity = 7320,
        SalesCustomerItemCode = 46027,
        SalesDashboardV2 = 65004,
        SalesFinancialInsight = 7011,

        /// <summary>
        /// Sales force.
        /// </summary>
        SalesForce = 33,

        /// <summary>
        /// Sales invoice.
        /// </summary>
        SalesInvoice = 10,

        SalesInvoiceBISV3 = 7322,
        SalesInvoiceBasedOnAccount = 7308,
        SalesInvoiceCollaboration = 7310,
        SalesInvoiceCompressionOnLayout = 7304,
        SalesInvoiceDeliveryInfo = 7020,
        SalesInvoiceDigitalPostBox = 7307,
        SalesInvoiceDigitalPostBoxPreCheck = 7324,
        SalesInvoiceDiscount = 7302,
        SalesInvoiceDocument = 7309,
        SalesInvoiceEMail = 7306,
        SalesInvoicePEPPOL = 7315,
        SalesInvoicePaymentReference = 7313,
        SalesInvoicePrint = 7305,
        SalesInvoiceShippingMethod = 7312,
        /// <summary>
        /// The plain SimplerInvoicing member and its V11, V12 and V20 forms each have their own
        /// value, as with the other versioned names in this enum.
        /// </summary>
        SalesInvoiceSimplerInvoicing = 7311,
        SalesInvoiceSimplerInvoicingV11 = 7317,
        SalesInvoiceSimplerInvoicingV12 = 7321,
        SalesInvoiceSimplerInvoicingV20 = 7323,
        SalesInvoiceVariableGLAccount = 7303,
        SalesInvoicesDaysToCash = 9103,
        SalesMargin = 7004,
        SalesMenu = 7002,

        /// <summary>
        /// Sales order.
        /// </summary>
        SalesOrder = 38,

        SalesOrderApproval = 7200,
        SalesOrderDeliveryDebtor = 7207,
        SalesOrderDiscount = 7202,
        SalesOrderEmail = 7206,
        SalesOrderExplosion = 1201,
        SalesOrderPaymentReference = 7204,
        SalesPaymentLink = 7319,
        SalesPriceListMethodNewPrice = 7050,
        SalesQuotationApproval = 7100,
        SalesQuotationDiscount = 7101,
        SalesReturnPlanning = 42004,
        Schedule = 4000,
        SelectionCode = 7012,
        SepaBbanToIban = 8002,
        SepaDirectDebit = 8001,

        /// <summary>
        /// Serial numbers.
        /// </summary>
        SerialNumbers = 7820,

        SerialNumbersMandatory = 7822,
        SimpleInvoice = 31007,
        SingleStorageLocationPerItem = 7811,
        SmartMatching = 8038,
        SmartMatchingWriteOff = 8044,
        SmartMaxPageSize = 1023,
        SmartPartialMatching = 8050,
        SplitUBLInvoicesToMultipleLines = 9086,
        StatementsToBeCompletedCounter = 8051,
        StatementsToBeCompletedShowCounter = 8052,
        StockAgingAnalysis = 7860,
        StockCount = 7830,
        StockCountList = 7831,

        /// <summary>
        /// Storage location.
        /// </summary>
        StorageLocation = 7810,

        /// <summary>
        /// Subscriptions.
        /// </summary>
        Subscription = 47,

        SubscriptionAddOn = 53008,
        SubscriptionCancellationReason = 53005,
        SubscriptionEaseOfUse = 53013,
        SubscriptionMRR = 53003,
        SubscriptionMidtermChanges = 53010,
        SubscriptionOneTimeFee = 53007,
        SubscriptionTemplate = 53002,
        SubscriptionTimeCostEntry = 53006,
        SubscriptionWeeklyInvoicing = 53014,
        SummarizeInvoiceLines = 21032,
        TOTP = 1009,
        TimeAndBilling = 103,
        Timesheet = 21010,
        TransferDivision = 31001,
        TransferDivisionAutomation = 31002,
        /// <summary>
        /// Transsmart and TranssmartV2 are far apart numerically (1901 and 7213), so numeric
        /// closeness says nothing about which members belong together.
        /// </summary>
        Transsmart = 1901,
        TranssmartV2 = 7213,
        TwitterAdvanced = 2013,
        TwitterIntegration = 2003,
        UseCloudCommunitySuggestions = 8054,

        /// <summary>
        /// Users.
        /// </summary>
        Users = 14,

        /// <summary>
        /// VAT.
        /// </summary>
        VAT = 20,

        /// <summary>
        /// VAT number ZZP.
        /// </summary>
        VATNumberZZP = 38025,

        /// <summary>
        /// The language allows two members to share one number. If a new member reused an existing
        /// value, ToString() on that value could return either name, so each added member needs a
        /// number not already in the list.
        /// </summary>
        VATPercentage = 65,

        /// <summary>
        /// VAT Return Corrections.
        /// </summary>
        VATReturnCorrection = 38016,

        /// <summary>
        /// Cash accounting.
        /// </summary>
        VatSystemCash = 38008,

        /// <summary>
        /// WBS.
        /// </summary>
        WBS = 100,

        WBSOnInvoice = 21031,
        WageScales = 40013,
        Warehouse = 10005,
        WarehouseTransfer = 7806,
        WholesaleTemplateData = 7910,
        /// <summary>
        /// Members can be added anywhere because each has an explicit number. The trailing comma
        /// after the last member is legal, so appending needs no change to existing lines.
        /// </summary>
        WordMerge = 2008,

        /// <summary>
        /// XBRL.
        /// </summary>
        XBRL = 24,
    }

    /// <summary>
    /// Verdict on an incrementally determined row count.
    /// </summary>
    internal enum IncrementalRowCountVerdict
    {
        /// <summary>
        /// Precise.
        /// </summary>
        Precise,

        /// <summary>
        /// Within band.
        /// </summary>
        WithinBand,

        /// <summary>
        /// Below minimum.
        /// </summary>
        BelowMinimum,

        /// <summary>
        /// Above maximum.
        /// </summary>
        AboveMaximum,
    }
}
