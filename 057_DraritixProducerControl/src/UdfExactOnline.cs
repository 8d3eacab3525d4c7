/*
 * Looks up one field of account-related records (accounts, addresses, bank accounts,
 * classifications and contacts) by building a one-column query and handing it to
 * UdfUtilities.GetResults. Every public Get method takes the same path: parse the execution hint,
 * check installation, validate the field name, the division code and the numeric account code,
 * resolve the entity's field map, add equality filters for the account and any optional arguments,
 * split the division specification, add division row filters, then fetch. A failed check returns
 * an N/A wrapper instead of throwing. Any exception inside the try block goes to
 * HandleUdfException and comes back as an error-value wrapper that carries a code specific to that
 * method. A lazily created shared instance is exposed through Current, and static counters and a
 * flag are exposed through internal properties.
 */
using System;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Interfaces;
using Draritix.Producer.Base;
using Draritix.Producer.Data;

namespace Draritix.Producer.Control
{
  /// <summary>
  /// Implementation of generic Exact Online functions.
  /// </summary>
  public partial class UdfExactOnline : UdfBase
  {
    #region Private constants

    // Account.
    private const int _columncountAccountAddress     = 5;
    
    private const string _fieldNAccountAddressAccountCode       = "ACT";
    private const string _fieldNAccountAddressAsset       = "ASSET";
    private const string _fieldNAccountAddressCostCenter       = "COST_CENTRE";
    private const string _fieldNAccountAddressCostUnit       = "COST_UNIT";
    private const string _fieldNAccountAddressCreditAmount       = "CREDIT_AMT";
    private const string _fieldNAccountAddressDebitAmount       = "DEBIT_AMT";
    private const string _fieldNAccountAddressDescription       = "DESC";
    private const string _fieldNAccountAddressDivisionCode       = "DIVISION_CODE";
    private const string _fieldNAccountAddressEntryNumber       = "ENTRY_NR";
    private const string _fieldNAccountAddressFinancialDate       = "FIN_DATE";
    private const string _fieldNAccountAddressFinPeriod       = "FIN_PERIOD";
    private const string _fieldNAccountAddressFinYear       = "FIN_YEAR";
    private const string _fieldNAccountAddressGlAccount = "GL_ACT_CODE";
    private const string _fieldNAccountAddressGlAccountInternal       = "GL_ACT_INT";
    private const string _fieldNAccountAddressJournalCode       = "JOURNAL_CODE";
    private const string _fieldNAccountAddressNote       = "NOTE";
    private const string _fieldNAccountAddressOurRef       = "OUR_REF";
    private const string _fieldNAccountAddressProject       = "PROJECT";
    private const string _fieldNAccountAddressQuantity       = "QTY";
    /// <summary>
    /// A custom numeric format made only of digit placeholders, so a formatted value is rounded to
    /// a whole number and leading zeros are dropped: 12.6 gives "13", and 0 gives an empty string.
    /// </summary>
    private const string _formatDecimal       = "#####";


    /// <summary>
    /// These backing fields are static, so every instance and the Current singleton share their
    /// values; the internal properties below read and assign them directly, with no lock and no
    /// range check.
    /// </summary>
    private static int _countAccountAddress;
    private static int _countAccountBankAccount;
    private static int _countAccountClassification;
    private static int _countAccountContact;
    private static bool _hasTableAccountAddressesTested;

    private const int _factoryItemGroupIdDefault = 0;
    private const int _factorySubcriptionTypeIdDefault = 0;
    private const int _factoryAccountClassIdDefault = 0;
    private const int _factoryPriceListClassIdDefault = 0;
    private const int _factoryCurrencyClassIdDefault = 0;

    #endregion Private constants

    #region Private static readonly variables

    /// <summary>
    /// Being static readonly, these can only be assigned by a field initializer or the static
    /// constructor, and they keep that value for the lifetime of the type.
    /// </summary>
    private static readonly string _envAppName;
    private static readonly GlobalState _globalStateVoid;
    private static readonly ExecutionOptions _executionOptionsDefault;

    #endregion

    #region Database fields

    // Account.
    private static readonly DatabaseColumn ColumnAccountFinYear;             
    private static readonly DatabaseColumn ColumnAccountGlAccount;
    private static readonly DatabaseColumn ColumnAccountGlAccountInternal;
    private static readonly DatabaseColumn ColumnAccountNote;       
    private static readonly DatabaseColumn ColumnAccountOurRef;       
    private static readonly DatabaseColumn ColumnAccountProject;
    private static readonly DatabaseColumn ColumnAccountQuantity;       
    /// <summary>
    /// Every Get method passes this column to AddEqualsFilter whenever the execution hints do not
    /// ask for all rows. Being static readonly, it must be set by an initializer or the static
    /// constructor before any such call.
    /// </summary>
    private static readonly DatabaseColumn ColumnAccountAccountCode;
    private static readonly DatabaseColumn ColumnAccountAsset;       
    private static readonly DatabaseColumn ColumnAccountCostCenter;
    private static readonly DatabaseColumn ColumnAccountCostUnit;       
    private static readonly DatabaseColumn ColumnAccountCreditAmount;
    private static readonly DatabaseColumn ColumnAccountDebitAmount;
    private static readonly DatabaseColumn ColumnAccountDescription;       
    private static readonly DatabaseColumn ColumnAccountDivisionCode;
    private static readonly DatabaseColumn ColumnAccountEntryNumber;
    private static readonly DatabaseColumn ColumnAccountFinancialDate;
    private static readonly DatabaseColumn ColumnAccountFinPeriod;       
    private static readonly DatabaseColumn ColumnAccountJournalCode;
    private static readonly DatabaseColumn ColumnAccountAddressType;
    private static readonly DatabaseColumn ColumnAccountAddressDefault;
    private static readonly DatabaseColumn ColumnAccountBankAccountFormat;
    private static readonly DatabaseColumn ColumnAccountBankAccountCurrency;
    private static readonly DatabaseColumn ColumnAccountBankAccountCountry;
    private static readonly DatabaseColumn ColumnAccountContactNumber;

    #endregion Database fields

    #region Private constants

    private const string _typeCodeB = "B";
    private const string _typeCodeW = "W";
    /// <summary>
    /// The comma, unlike the hyphen, underscore and asterisk markers, is not a member of
    /// PathCharacters, so a membership test against that set returns false for it.
    /// </summary>
    private const char _xmlSeparatorNameStack = ',';
    private const char _xmlNameSeparator = '-';
    private const char _xmlValueBlank = '_';
    private const char _xmlValueMask = '*';

    #endregion Private constants

    #region Private static readonly objects

    /// <summary>
    /// The set holds the three marker characters plus the ASCII letters a to z and A to Z and the
    /// digits 0 to 9; a HashSet gives constant-time membership tests, so "a-b_*" passes character
    /// by character while a space or a comma does not.
    /// </summary>
    private static readonly HashSet<char> PathCharacters = new HashSet<char>
    {
      _xmlNameSeparator        , _xmlValueBlank          , _xmlValueMask         , 'a',  'b',  'c',  'd'  
    , 'e'                      , 'f'                     , 'g'                   , 'h',  'i',  'j',  'k',  'l'
    , 'm'                      , 'n'                     , 'o'                   , 'p',  'q',  'r',  's',  't' 
    , 'u'                      , 'v'                     , 'w'                   , 'x',  'y',  'z',  'A'
    , 'B'                      , 'C'                     , 'D'                   , 'E',  'F',  'G',  'H',  'I'
    , 'J'                      , 'K'                     , 'L'                   , 'M',  'N',  'O',  'P',  'Q'
    , 'R'                      , 'S'                     , 'T'                   , 'U',  'V',  'W',  'X',  'Y'
    , 'Z'                      , '0'                     , '1'                   , '2',  '3',  '4',  '5',  '6'
    , '7'                      , '8'                     , '9'
    };

    #endregion Private static readonly objects

    #region Public static properties

    /// <summary>
    /// The current instance.
    /// </summary>
    public static UdfExactOnline Current
    {
      // Double-checked creation: the outer null test skips the lock on every call after the first,
      // and the lock makes concurrent first callers wait for one another.
      get
      {
        // No instance yet?

        if (_current == null)
        {
          // Inside the lock, ??= assigns only if _current is still null, so a thread that waited
          // while another created the instance reuses it instead of creating a second one.
          lock (_lockCurrentInstance)
          {
            // Check for false alarm.

            _current ??= new UdfExactOnline();
          }
        }

        // Return instance.

        return _current;
      }
    }

    #endregion Public static properties

    #region Private static variables

    /// <summary>
    /// Holds the shared instance that Current creates on first access.
    /// </summary>
    private static UdfExactOnline _current;
    /// <summary>
    /// The lock object that guards creation of _current; being static readonly, it stays the same
    /// object for the lifetime of the type.
    /// </summary>
    private static readonly object _lockCurrentInstance;

    #endregion

    #region Public methods

    /// <summary>
    /// The provider of administration information for this User Defined Functions set.
    /// </summary>
    public override string Provider
    {
      get
      {
        // A fixed provider name, returned the same way for every instance.
        return "ExactOnlineAll";
      }
    }

    /// <summary>
    /// Number of account addresses.
    /// </summary>
    internal static int CountAccountAddress
    {
      get
      {
        return _countAccountAddress;
      }
      // The setter stores any value, including negatives, because nothing here limits the count.
      set
      {
        _countAccountAddress = value;
      }
    }

    /// <summary>
    /// Number of account bank accounts.
    /// </summary>
    internal static int CountAccountBankAccount
    {
      get
      {
        return _countAccountBankAccount;
      }
      set
      {
        _countAccountBankAccount = value;
      }
    }

    /// <summary>
    /// Number of account classifications.
    /// </summary>
    internal static int CountAccountClassification
    {
      get
      {
        return _countAccountClassification;
      }
      set
      {
        _countAccountClassification = value;
      }
    }

    /// <summary>
    /// Number of account contacts.
    /// </summary>
    internal static int CountAccountContact
    {
      get
      {
        return _countAccountContact;
      }
      set
      {
        _countAccountContact = value;
      }
    }

    /// <summary>
    /// Whether the table with account addresses has been tested.
    /// </summary>
    internal static bool HasTableAccountAddressesTested
    {
      get
      {
        return _hasTableAccountAddressesTested;
      }
      // A plain static flag with no synchronization; the value most recently assigned by any
      // caller is the one every reader sees.
      set
      {
        _hasTableAccountAddressesTested = value;
      }
    }

    /// <summary>
    /// Returns Account Address information using specified parameters.
    /// </summary>
    public object GetEolXmlAccountAddressInformation(GlobalState                          owner
                                                    ,ExecutionOptions                     executionOptions
                                                    ,string                               fieldName
                                                    ,string                               divisionCode
                                                    ,string                               accountCode
                                                    ,string                               addressType               = null
                                                    ,bool                                 useDefault                = false
                                                    ,string                               executionHint             = null
                                                    ,bool                                 isNoValueNA               = true
                                                    ,ResultAggregationMethod              resultAggregationMethod   = ResultAggregationMethod.MoreThanOne
                                                    )
    {
      // Obtain execution hints.

      var executionHints = ExecutionHints.Parse(owner, executionOptions, executionHint);
      
      // The hints are parsed before this try block, so an exception from ExecutionHints.Parse
      // reaches the caller directly; everything below is caught and turned into an error value.
      try
      {
        // Models for the corporate administration available?

        var answerModelDataFlow = IsInstalled(owner, executionOptions);

        // Installation is checked before any argument, so a missing model gives the no-model N/A
        // even when the arguments are also invalid; the failed answer is passed along so its
        // details reach the wrapper.
        if (!answerModelDataFlow.IsSuccess)
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, executionHints, answerModelDataFlow);
        }

        // Must specify field name (for now).

        if (string.IsNullOrEmpty(fieldName))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, executionHints);
        }

        // IsValidDivisionCode rejects null, empty or invisible divisions and, when there is no
        // at-sign, codes that are not numeric; the raw divisionCode goes into the N/A so the
        // caller sees which value was refused.
        if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, executionHints, null, divisionCode);
        }

        // An empty account code and one that IsLong rejects both report the same
        // InvalidExactOnlineAccountCode origin; only a code that passes both checks reaches the
        // query.
        if (string.IsNullOrEmpty(accountCode))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineAccountCode, executionHints, null, accountCode);
        }

        if (!UdfUtilities.IsLong(owner, executionOptions, accountCode))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineAccountCode, executionHints, null, accountCode);
        }

        // QueryTableSoap turns the logical table name into the entity name, and the field map
        // comes from the current data context's connection manager; a null map falls through to
        // the MissingEntityFields N/A in the else branch.
        var entityName = QueryTableSoap("AccountAddresses");
        var entityFields  = UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, null, ((DataContext)DataContext.Current).GetConnectionManager(owner, executionOptions), entityName);

        if (entityFields != null)
        {
          // The attribute keys here belong to this entity; the other lookups use different keys,
          // such as ACCOUNTCLASSIFICATIONS_ACCOUNT_CODE_ATTR or CODE_ATTR, for their account
          // column.
          var columnAccount = entityFields["ACCOUNT_CODE_ATTR"];
          var columnDefault = entityFields["DEFAULT_ATTR"];
          var columnType = entityFields["TYPE_ATTR"];

          // Construct the query to perform.

          var query = new QueryObject();

          // The field name is checked inside the try, so if CheckFieldName throws, the caller gets
          // an error-value result instead of an N/A.
          UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

          // Only the requested field is selected, so each call fetches a single column no matter
          // how many fields the entity has.
          query.SelectFields = new DatabaseColumnList { new DatabaseColumn(owner, executionOptions, fieldName) };

          // The account filter uses the entity's own column. When the hints do not ask for all
          // rows, a second equality filter on ColumnAccountAccountCode is added as well, and both
          // test the same account code.
          query.AddFilter(owner, executionOptions, columnAccount, CompareOperator.Equals, accountCode);

          if (!executionHints.IsFetchAllRows)
          {
            AddEqualsFilter(owner, executionOptions, query, ColumnAccountAccountCode, accountCode);
          }

          // ReSharper disable once MergeConditionalExpression

          if (useDefault)
          {
            // useDefault narrows the result only when it is true. With false no filter is added,
            // so rows with either default flag come back, not only the non-default ones.
            query.AddFilter(owner, executionOptions, columnDefault, CompareOperator.Equals, useDefault);
          }

          if (!string.IsNullOrEmpty(addressType))
          {
            // A null or empty addressType adds no filter, so every address type for the account
            // stays in the result.
            query.AddFilter(owner, executionOptions, columnType, CompareOperator.Equals, addressType);
          }

          // Check division with filter options.

          var divisionNameOnly = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

          // SplitPartitionAndProvider takes divisionCode by reference and may rewrite it. The row
          // filters must therefore be added after that call so they use the updated value, while
          // the returned divisionNameOnly goes to GetResults.
          AddDivisionRowFilters(owner, executionOptions, divisionCode, entityFields, query);

          // Determine results.

          var result =
            UdfUtilities.GetResults
            (owner
            , executionOptions
            , divisionNameOnly
            , entityFields
            , query
            , isNoValueNA
            , resultAggregationMethod
            , executionHints
            , fieldName
            );

          // GetResults runs the query and applies isNoValueNA and the aggregation method, so what
          // the caller gets for zero rows or for several rows is decided there, not in this
          // method.
          return
            result;
        }
        else
        {
          // A null field map for the entity ends here, after every argument has already passed
          // validation.
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, executionHints);
        }
      }
      catch (Exception problem)
      {
        // The exception goes to HandleUdfException first. It is then returned as a value error
        // whose detail text is the exception's ToString output: type, message and stack trace.
        UdfUtilities.HandleUdfException(owner, executionOptions, problem);

        // Report the error.

        var answerUnexpected = new UdfCheckAnswer(false, "itgenuck015", "Error occurred.");

        return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, answerUnexpected, $"{problem}");
      }
    }

    /// <summary>
    /// Returns Account Bank Account information using specified parameters.
    /// </summary>
    public object GetEolXmlAccountBankAccountInformation(GlobalState                          owner
                                                        ,ExecutionOptions                     executionOptions
                                                        ,string                               fieldName
                                                        ,string                               divisionCode
                                                        ,string                               accountCode
                                                        ,bool                                 useDefault                = false
                                                        ,string                               formatCode                = null
                                                        ,string                               currencyCode              = null
                                                        ,string                               countryCode               = null
                                                        ,string                               executionHint             = null
                                                        ,bool                                 isNoValueNA               = true
                                                        ,ResultAggregationMethod              resultAggregationMethod   = ResultAggregationMethod.MoreThanOne
                                                        )
    {
      // Obtain execution hints.

      var executionHints = ExecutionHints.Parse(owner, executionOptions, executionHint);
      
      try
      {
        // Unlike the address, contact and account lookups, this one fetches the connection manager
        // before the installation check, so a failure in getting it is caught below and reported
        // as an error value instead of the no-model N/A.
        var connectionManager = ((DataContext)DataContext.Current).GetConnectionManager(owner, executionOptions);

        // Models for the corporate administration available?

        var answerModelDataFlow = IsInstalled(owner, executionOptions);

        if (!answerModelDataFlow.IsSuccess)
        {
          // The same validation order as the other lookups follows: installation, field name,
          // division, then account code, each returning its own N/A origin at the first failure.
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, executionHints, answerModelDataFlow);
        }

        // Must specify field name (for now).

        if (string.IsNullOrEmpty(fieldName))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, executionHints);
        }

        if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, executionHints, null, divisionCode);
        }

        if (string.IsNullOrEmpty(accountCode))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineAccountCode, executionHints, null, accountCode);
        }

        if (!UdfUtilities.IsLong(owner, executionOptions, accountCode))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineAccountCode, executionHints, null, accountCode);
        }

        var entityName = QueryTableSoap("AccountBankAccounts");
        var entityFields  = UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, null, connectionManager, entityName);

        if (entityFields != null)
        {
          // Five attribute keys are read from the bank account entity: one for the account, one
          // for the default flag and three for the optional format, currency and country filters
          // below.
          var columnAccount = entityFields["ACCOUNT_CODE_ATTR"      ];
          var columnDefault = entityFields["DEFAULT_ATTR"           ];
          var columnFormat  = entityFields["FORMAT_ATTR"            ];
          var columnCurrency  = entityFields["CURRENCY_CODE_ATTR"   ];
          var columnCountry  = entityFields["COUNTRY_CODE_ATTR"     ];

          // Construct the query to perform.

          var query = new QueryObject();

          UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

          query.SelectFields = new DatabaseColumnList { new DatabaseColumn(owner, executionOptions, fieldName) };

          // Here the hint-dependent account filter is added before the entity-column filter, the
          // reverse of the address lookup; both still test the same account code.
          if (!executionHints.IsFetchAllRows)
          {
            AddEqualsFilter(owner, executionOptions, query, ColumnAccountAccountCode    , accountCode);
          }

          query.AddFilter(owner, executionOptions, columnAccount, CompareOperator.Equals, accountCode);
          
          // ReSharper disable once MergeConditionalExpression

          if (useDefault)
          {
            // As in the address lookup, false adds no default filter, so it means "any default
            // flag" rather than "not default".
            query.AddFilter(owner, executionOptions, columnDefault, CompareOperator.Equals, useDefault);
          }

          // The format, currency and country filters are independent: each non-empty argument adds
          // one equality test, so passing a currencyCode and a countryCode keeps only rows that
          // match both.
          if (!string.IsNullOrEmpty(formatCode))
          {
            // ReSharper disable once MergeConditionalExpression

            query.AddFilter(owner, executionOptions, columnFormat, CompareOperator.Equals, formatCode);
          }

          if (!string.IsNullOrEmpty(currencyCode))
          {
            // ReSharper disable once MergeConditionalExpression

            query.AddFilter(owner, executionOptions, columnCurrency, CompareOperator.Equals, currencyCode);
          }

          if (!string.IsNullOrEmpty(countryCode))
          {
            // ReSharper disable once MergeConditionalExpression

            query.AddFilter(owner, executionOptions, columnCountry, CompareOperator.Equals, countryCode);
          }

          // Check division with filter options.

          var divisionNameOnly = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

          // The division row filters come after the optional filters and after the division code
          // has been split, matching the order the other lookups use.
          AddDivisionRowFilters(owner, executionOptions, divisionCode, entityFields, query);

          // Determine results.

          var result =
            UdfUtilities.GetResults
            (owner
            , executionOptions
            , divisionNameOnly
            , entityFields
            , query
            , isNoValueNA
            , resultAggregationMethod
            , executionHints
            , fieldName
            );

          return
            result;
        }
        else
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, executionHints);
        }
      }
      catch (Exception problem)
      {
        UdfUtilities.HandleUdfException(owner, executionOptions, problem);

        // Report the error.

        var answerUnexpected = new UdfCheckAnswer(false, "itgenuck016", "Error occurred.");

        // The code itgenuck016 tells this method's failures apart from those of the address,
        // classification, contact and account lookups, which use 015, 017, 018 and 019.
        return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, answerUnexpected, $"{problem}");
      }
    }

    /// <summary>
    /// Returns Account Classification information using specified parameters.
    /// </summary>
    public object GetEolXmlAccountClassificationInformation(GlobalState                          owner
                                                           ,ExecutionOptions                     executionOptions
                                                           ,string                               fieldName
                                                           ,string                               divisionCode
                                                           ,string                               accountCode
                                                           ,int                                  classificationNumber = 1
                                                           ,string                               executionHint             = null
                                                           ,bool                                 isNoValueNA               = true
                                                           ,ResultAggregationMethod              resultAggregationMethod   = ResultAggregationMethod.MoreThanOne
                                                           )
    {
      // Obtain execution hints.

      var executionHints = ExecutionHints.Parse(owner, executionOptions, executionHint);
      
      try
      {
        // The connection manager is fetched inside the try and before the installation check, so a
        // failure here becomes an error value instead of an N/A.
        var connectionManager = ((DataContext)DataContext.Current).GetConnectionManager(owner, executionOptions);

        // Models for the corporate administration available?

        var answerModelDataFlow = IsInstalled(owner, executionOptions);

        if (!answerModelDataFlow.IsSuccess)
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, executionHints, answerModelDataFlow);
        }

        // Must specify field name (for now).

        if (string.IsNullOrEmpty(fieldName))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, executionHints);
        }

        if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, executionHints, null, divisionCode);
        }

        if (string.IsNullOrEmpty(accountCode))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineAccountCode, executionHints, null, accountCode);
        }

        if (!UdfUtilities.IsLong(owner, executionOptions, accountCode))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineAccountCode, executionHints, null, accountCode);
        }

        var entityName = QueryTableSoap("AccountClassifications");
        var entityFields  = UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, null, connectionManager, entityName);

        if (entityFields != null)
        {
          // This entity names its account attribute ACCOUNTCLASSIFICATIONS_ACCOUNT_CODE_ATTR, and
          // the classification is matched through its sequence-number attribute.
          var columnAccount = entityFields["ACCOUNTCLASSIFICATIONS_ACCOUNT_CODE_ATTR"];
          var columnClassification = entityFields["SEQUENCENUMBER_ATTR"];

          // Construct the query to perform.

          var query = new QueryObject();

          UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

          query.SelectFields = new DatabaseColumnList { new DatabaseColumn(owner, executionOptions, fieldName) };

          if (!executionHints.IsFetchAllRows)
          {
            AddEqualsFilter(owner, executionOptions, query, ColumnAccountAccountCode    , accountCode);
          }

          query.AddFilter(owner, executionOptions, columnAccount, CompareOperator.Equals, accountCode);
          // Unlike the optional arguments of the other lookups, classificationNumber is always
          // filtered: the default of 1 matches sequence number 1, and 0 or a negative value is
          // passed through unchanged and matches only rows carrying that number.
          query.AddFilter(owner, executionOptions, columnClassification, CompareOperator.Equals, classificationNumber);

          // Check division with filter options.

          var divisionNameOnly = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

          // divisionCode may have been rewritten by the split just above, and that rewritten value
          // is the one the row filters receive.
          AddDivisionRowFilters(owner, executionOptions, divisionCode, entityFields, query);

          // Determine results.

          var result =
            UdfUtilities.GetResults
            (owner
            , executionOptions
            , divisionNameOnly
            , entityFields
            , query
            , isNoValueNA
            , resultAggregationMethod
            , executionHints
            , fieldName
            );

          return
            result;
        }
        else
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, executionHints);
        }
      }
      catch (Exception problem)
      {
        UdfUtilities.HandleUdfException(owner, executionOptions, problem);

        // Report the error.

        var answerUnexpected = new UdfCheckAnswer(false, "itgenuck017", "Error occurred.");

        // The exception text is passed as detail after HandleUdfException has processed it, under
        // the code itgenuck017.
        return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, answerUnexpected, $"{problem}");
      }
    }

    /// <summary>
    /// Returns Account Contact information using specified parameters.
    /// </summary>
    public object GetEolXmlAccountContactInformation(GlobalState                          owner
                                                    ,ExecutionOptions                     executionOptions
                                                    ,string                               fieldName
                                                    ,string                               divisionCode
                                                    ,string                               accountCode
                                                    ,long                                 contactNumber = 0
                                                    ,bool                                 useDefault                = false
                                                    ,string                               executionHint             = null
                                                    ,bool                                 isNoValueNA               = true
                                                    ,ResultAggregationMethod              resultAggregationMethod   = ResultAggregationMethod.MoreThanOne
                                                    )
    {
      // Obtain execution hints.

      var executionHints = ExecutionHints.Parse(owner, executionOptions, executionHint);
      
      try
      {
        // Models for the corporate administration available?

        var answerModelDataFlow = IsInstalled(owner, executionOptions);

        if (!answerModelDataFlow.IsSuccess)
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, executionHints, answerModelDataFlow);
        }

        // Must specify field name (for now).

        if (string.IsNullOrEmpty(fieldName))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, executionHints);
        }

        if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, executionHints, null, divisionCode);
        }

        if (string.IsNullOrEmpty(accountCode))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineAccountCode, executionHints, null, accountCode);
        }

        if (!UdfUtilities.IsLong(owner, executionOptions, accountCode))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineAccountCode, executionHints, null, accountCode);
        }

        var entityName = QueryTableSoap("AccountContacts");
        // The connection manager is fetched inline while the field map is resolved, after all
        // argument checks, so it is never requested when validation fails.
        var entityFields  = UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, null, ((DataContext)DataContext.Current).GetConnectionManager(owner, executionOptions), entityName);

        if (entityFields != null)
        {
          // The account, default flag and contact number columns all come from the AccountContacts
          // field map.
          var columnAccount = entityFields["ACCOUNT_CODE_ATTR"];
          var columnDefault = entityFields["DEFAULT_ATTR"];
          var columnNumber = entityFields["NUMBER_ATTR"];

          // Construct the query to perform.

          var query = new QueryObject();

          UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

          query.SelectFields = new DatabaseColumnList { new DatabaseColumn(owner, executionOptions, fieldName) };

          if (!executionHints.IsFetchAllRows)
          {
            AddEqualsFilter(owner, executionOptions, query, ColumnAccountAccountCode    , accountCode);
          }

          query.AddFilter(owner, executionOptions, columnAccount, CompareOperator.Equals, accountCode);

          // ReSharper disable once MergeConditionalExpression

          if (useDefault)
          {
            // A true useDefault keeps only rows whose default attribute equals true; false leaves
            // the default flag unfiltered.
            query.AddFilter(owner, executionOptions, columnDefault, CompareOperator.Equals, useDefault);
          }

          // A contactNumber of 0 is the default and means "no number filter", so this lookup
          // cannot select a contact whose number is zero; any other value, negatives included,
          // adds an equality test.
          if (contactNumber != 0)
          {
            // ReSharper disable once MergeConditionalExpression

            query.AddFilter(owner, executionOptions, columnNumber, CompareOperator.Equals, contactNumber);
          }

          // Check division with filter options.

          var divisionNameOnly = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

          // The division filters are added last, after the account, default and number filters.
          AddDivisionRowFilters(owner, executionOptions, divisionCode, entityFields, query);

          // Determine results.

          var result =
            UdfUtilities.GetResults
            (owner
            , executionOptions
            , divisionNameOnly
            , entityFields
            , query
            , isNoValueNA
            , resultAggregationMethod
            , executionHints
            , fieldName
            );

          return
            result;
        }
        else
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, executionHints);
        }
      }
      catch (Exception problem)
      {
        UdfUtilities.HandleUdfException(owner, executionOptions, problem);

        // Report the error.

        var answerUnexpected = new UdfCheckAnswer(false, "itgenuck018", "Error occurred.");

        // The catch returns a value error, not an N/A, so a caller can tell an unexpected
        // exception from a failed argument check.
        return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, answerUnexpected, $"{problem}");
      }
    }

    /// <summary>
    /// Returns Account information using specified parameters.
    /// </summary>
    public object GetEolXmlAccountInformation(GlobalState                          owner
                                       ,ExecutionOptions                     executionOptions
                                       ,string                               fieldName
                                       ,string                               divisionCode
                                       ,string                               accountCode
                                       ,string                               executionHint             = null
                                       ,bool                                 isNoValueNA               = true
                                       ,ResultAggregationMethod              resultAggregationMethod   = ResultAggregationMethod.MoreThanOne
                                       )
    {
      // Obtain execution hints.

      var executionHints = ExecutionHints.Parse(owner, executionOptions, executionHint);
      
      try
      {
        // Models for the corporate administration available?

        var answerModelDataFlow = IsInstalled(owner, executionOptions);

        if (!answerModelDataFlow.IsSuccess)
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, executionHints, answerModelDataFlow);
        }

        // Must specify field name (for now).

        if (string.IsNullOrEmpty(fieldName))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, executionHints);
        }

        if (!IsValidDivisionCode(owner, executionOptions, divisionCode))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineDivisionSpecification, executionHints, null, divisionCode);
        }

        if (string.IsNullOrEmpty(accountCode))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineAccountCode, executionHints, null, accountCode);
        }

        if (!UdfUtilities.IsLong(owner, executionOptions, accountCode))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidExactOnlineAccountCode, executionHints, null, accountCode);
        }

        var entityName = QueryTableSoap("Accounts");
        var entityFields  = UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, null, ((DataContext)DataContext.Current).GetConnectionManager(owner, executionOptions), entityName);

        if (entityFields != null)
        {
          // Accounts keys its account column as CODE_ATTR, not the ACCOUNT_CODE_ATTR used by the
          // address, bank account and contact entities.
          var columnAccount = entityFields["CODE_ATTR"];

          // Construct the query to perform.

          var query = new QueryObject();

          UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

          query.SelectFields = new DatabaseColumnList { new DatabaseColumn(owner, executionOptions, fieldName) };

          // With no optional arguments, the account filters and the division filters are the only
          // limits on this query.
          query.AddFilter(owner, executionOptions, columnAccount, CompareOperator.Equals, accountCode);

          if (!executionHints.IsFetchAllRows)
          {
            AddEqualsFilter(owner, executionOptions, query, ColumnAccountAccountCode    , accountCode);
          }

          // Check division with filter options.

          var divisionNameOnly = SplitPartitionAndProvider(owner, executionOptions, ref divisionCode);

          // As in the other lookups, the division filters use the divisionCode value left after
          // SplitPartitionAndProvider.
          AddDivisionRowFilters(owner, executionOptions, divisionCode, entityFields, query);

          // Determine results.

          var result =
            UdfUtilities.GetResults
            (owner
            , executionOptions
            , divisionNameOnly
            , entityFields
            , query
            , isNoValueNA
            , resultAggregationMethod
            , executionHints
            , fieldName
            );

          return
            result;
        }
        else
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, executionHints);
        }
      }
      catch (Exception problem)
      {
        UdfUtilities.HandleUdfException(owner, executionOptions, problem);

        // Report the error.

        var answerUnexpected = new UdfCheckAnswer(false, "itgenuck019", "Error occurred.");

        // The code itgenuck019 marks exceptions raised in this account lookup.
        return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, answerUnexpected, $"{problem}");
      }
    }

    #endregion Public methods

    #region Private methods

    /// <summary>
    /// Checks whether the division code refers to a visible division.
    /// </summary>
    private bool IsValidDivisionCode(GlobalState owner, ExecutionOptions executionOptions, string divisionCode)
    {
      // A division must be specified and visible.

      if (string.IsNullOrEmpty(divisionCode) || !IsPartitionVisible(owner, executionOptions, divisionCode))
      {
        // A null or empty code is rejected before IsPartitionVisible runs, so that method never
        // receives an empty division code from here.
        return false;
      }

      // Division with provider specification.

      if (divisionCode.Contains("@"))
      {
        // A code that contains an at-sign skips the numeric check, so its parts are not validated
        // here; each Get method splits it later through SplitPartitionAndProvider.
        return true;
      }

      // With no at-sign, the whole code must pass IsLong, so a visible but non-numeric code still
      // returns false.
      return UdfUtilities.IsLong(owner, executionOptions, divisionCode);
    }

    #endregion Private methods
  }
}
