using System;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Control
{
  /// <summary>
  ///   UDFs that support the Draritix Exact Online Cloud Excel API (formerly Easyfie Pro).
  /// </summary>
  public partial class UdfExactOnline : UdfBase
  {
    /// <summary>
    ///   Current AP outstanding item from the Draritix Exact Online Cloud Excel API (formerly Easyfie Pro).
    /// </summary>
    /// <param name="owner">
    ///   Browse current execution state.
    /// </param>
    /// <param name="executionOptions">
    ///   Execution options.
    /// </param>
    /// <param name="fieldName">
    ///   Name of the field to be retrieved.
    /// </param>
    /// <param name="divisionCode">
    ///   Financial institution.      On the AP outstanding item this field is mandatory. It refers to field Exact.Cloud.DEBTOR.DIVISION_CODE_ATTR.
    /// </param>
    /// <param name="accountCode">
    ///   Accountnummer.      It refers to field Exact.Cloud.OUTSTANDINGAPITEM.ACCOUNT_CODE_ATTR.
    /// </param>
    /// <param name="refDate">
    ///   Peildatum.      It refers to field Exact.Cloud.OUTSTANDINGAPITEM.REF_DATE_ATTR.
    /// </param>
    /// <param name="entryNumberFrom">
    ///   Boekstuk van.      It refers to field Exact.Cloud.OUTSTANDINGITEM.NUMBER_ATTR.
    /// </param>
    /// <param name="entryNumberTo">
    ///   Boekstuk t/m.      It refers to field Exact.Cloud.OUTSTANDINGITEM.NUMBER_ATTR.
    /// </param>
    /// <param name="invoiceDateFrom">
    ///   Factuurdatum van.      It refers to field Exact.Cloud.OUTSTANDINGITEM.VOUCHERDATE.
    /// </param>
    /// <param name="invoiceDateTo">
    ///   Factuurdatum t/m.      It refers to field Exact.Cloud.OUTSTANDINGITEM.VOUCHERDATE.
    /// </param>
    /// <param name="dueDateFrom">
    ///   Factuurvervaldatum van.      It refers to field Exact.Cloud.OUTSTANDINGITEM.DUEDATE.
    /// </param>
    /// <param name="dueDateTo">
    ///   Factuurvervaldatum t/m.      It refers to field Exact.Cloud.OUTSTANDINGITEM.DUEDATE.
    /// </param>
    /// <param name="currencyCode">
    ///   Valuta.      It refers to field Exact.Cloud.OUTSTANDINGITEM.CURRENCY_CODE_ATTR.
    /// </param>
    /// <param name="executionHint">
    ///   Hints to influence the behaviour of the UDF, separated by whitespace. 'ALL_ROWS' for non interactive result sets.
    /// </param>
    /// <param name="isNoValueNA">
    ///   Leave empty instead of show "Not available".
    /// </param>
    /// <param name="resultAggregationMethod">
    ///   In case of multiple values the aggregation method to use: minimum',
    ///   'L', 'maximum', 'M', 'sum', 'S', 'count', 'C', 'average', 'A', 'averageTimeSpan', 'T', 'standardDeviation', 'D', 'mostFrequent', 'X.
    /// </param>
    /// <returns>
    ///   Result from the UDF call.
    /// </returns>
    public object GetEolXmlAPOutstandingItemInformation(GlobalState owner, ExecutionOptions executionOptions, string fieldName, string divisionCode, string accountCode, DateTime refDate, long entryNumberFrom, long entryNumberTo, DateTime invoiceDateFrom, DateTime invoiceDateTo, DateTime dueDateFrom, DateTime dueDateTo, string currencyCode, string executionHint, bool isNoValueNA, ResultAggregationMethod resultAggregationMethod)
    {
      // Hints are parsed before the try block, so the error path in the catch block can still use
      // them.
      var executionHints = ExecutionHints.Parse(
        owner,
        executionOptions,
        executionHint);

      try
      {
        // The expiration check runs first, so an expired state yields "not available" before any
        // input is checked.
        var expirationAnswer =
          this.IsInstalled(
            owner,
            executionOptions);

        if (!expirationAnswer.IsSuccess)
        {
          return
            UdfUtilities.GetExcelErrorWrapperNA(
              owner,
              executionOptions,
              NAOrigin.NoModelAndOpenConnection,
              executionHints,
              expirationAnswer);
        }

        if (string.IsNullOrEmpty(fieldName))
        {
          return
            UdfUtilities.GetExcelErrorWrapperNA(
              owner,
              executionOptions,
              NAOrigin.MissingFieldName,
              executionHints);
        }

        if (!IsValidDivisionCode(
              owner,
              executionOptions,
              divisionCode))
        {
          return
            UdfUtilities.GetExcelErrorWrapperNA(
              owner,
              executionOptions,
              NAOrigin.InvalidExactOnlineDivisionSpecification,
              executionHints,
              null,
              divisionCode);
        }

        // The account code is optional. If it is given it must parse as a whole number, so a value
        // such as "12A" returns "not available" before any query is built.
        if (!string.IsNullOrEmpty(accountCode) &&
            !UdfUtilities.IsLong(owner, executionOptions, accountCode))
        {
          return
            UdfUtilities.GetExcelErrorWrapperNA(
              owner,
              executionOptions,
              NAOrigin.InvalidExactOnlineAccountCode,
              executionHints,
              null,
              accountCode);
        }

        // Fixed region: General constants
        var entityName =
          QueryTableSoap("APOutstandingItems");

        // Field metadata is looked up for the entity; null means the entity is unknown to the
        // connection, and the call returns "not available" instead of indexing into it.
        var entityFields =
          UdfUtilities.GetEntityFieldsOfTable(
            owner,
            executionOptions,
            null,
            DataContext.Current.GetConnectionManager(
              owner,
              executionOptions),
            entityName,
            null);

        if (entityFields == null)
        {
          return
            UdfUtilities.GetExcelErrorWrapperNA(
              owner,
              executionOptions,
              NAOrigin.MissingEntityFields,
              executionHints);
        }

        // Fixed region: Instance constants
        var filterExactOnlineField =
          entityFields["OUTSTANDINGITEMS_AP_ACCOUNT_CODE_ATTR"];

        // Fixed region: Instance constants
        var filterCurrencyFields =
          entityFields["CURRENCY_CODE_ATTR"];

        // Fixed region: Instance constants
        var numberFields =
          entityFields["NUMBER_ATTR"];

        // Fixed region: Instance constants
        var invoiceDateFields =
          entityFields["INVOICEDATE"];

        // Fixed region: Instance constants
        var dueDateFields =
          entityFields["DUEDATE"];

        var qo =
          new QueryObject();

        // Will produce an error if not available.
        UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

        // Exactly one column, the requested field, is selected. If several rows match, the
        // aggregation method reduces them to a single value.
        qo.SelectFields =
          new DatabaseColumnList
          {
            new DatabaseColumn(owner, executionOptions, fieldName, null, null, default(bool?))
          };

        // An empty account code adds no filter, so outstanding items across all accounts are
        // included.
        if (!string.IsNullOrEmpty(accountCode))
        {
          qo.AddFilter(
            owner,
            executionOptions,
            filterExactOnlineField,
            CompareOperator.Equals,
            accountCode);
        }

        // An empty currency code adds no filter, so items in every currency are included.
        if (!string.IsNullOrEmpty(currencyCode))
        {
          qo.AddFilter(
            owner,
            executionOptions,
            filterCurrencyFields,
            CompareOperator.Equals,
            currencyCode);
        }

        if (!IsZeroNullOrInvalidDate(refDate))
        {
          // Unlike the other dates, the reference date goes in as a query parameter, not as a row
          // filter. It is passed as a day-month-year string, e.g. 5 March 2024 becomes
          // "05-03-2024".
          AddEqualsFilter(
            owner,
            executionOptions,
            qo,
            ReferenceDateParameter,
            StringifyFormat.FormatSafe("{0:dd-MM-yyyy}", refDate));
        }

        // Zero means no lower bound, so entry number 0 itself cannot be used as a bound. The two
        // bounds are independent: with only "to" set, every entry up to that number matches.
        if (entryNumberFrom != 0L)
        {
          qo.AddFilter(
            owner,
            executionOptions,
            numberFields,
            CompareOperator.MoreThanOrEqual,
            entryNumberFrom);
        }

        if (entryNumberTo != 0L)
        {
          qo.AddFilter(
            owner,
            executionOptions,
            numberFields,
            CompareOperator.LessThanOrEqual,
            entryNumberTo);
        }

        // A date equal to the minimum date value counts as "not given" and adds no filter. Both
        // ends are inclusive, and a "from" later than "to" is not rejected.
        if (!IsZeroNullOrInvalidDate(invoiceDateFrom))
        {
          qo.AddFilter(
            owner,
            executionOptions,
            invoiceDateFields,
            CompareOperator.MoreThanOrEqual,
            invoiceDateFrom);
        }

        if (!IsZeroNullOrInvalidDate(invoiceDateTo))
        {
          qo.AddFilter(
            owner,
            executionOptions,
            invoiceDateFields,
            CompareOperator.LessThanOrEqual,
            invoiceDateTo);
        }

        if (!IsZeroNullOrInvalidDate(dueDateFrom))
        {
          qo.AddFilter(
            owner,
            executionOptions,
            dueDateFields,
            CompareOperator.MoreThanOrEqual,
            dueDateFrom);
        }

        if (!IsZeroNullOrInvalidDate(dueDateTo))
        {
          qo.AddFilter(
            owner,
            executionOptions,
            dueDateFields,
            CompareOperator.LessThanOrEqual,
            dueDateTo);
        }

        // The division code is passed by reference and may come back changed. The partition step
        // below must get this returned value, so these two calls must stay in this order.
        var providerNameInDatabaseDictionary =
          SplitPartitionAndProvider(
            owner,
            executionOptions,
            ref divisionCode);

        AddDivisionRowFilters(
          owner,
          executionOptions,
          divisionCode,
          entityFields,
          qo);

        return
          UdfUtilities.GetResults(
            owner,
            executionOptions,
            providerNameInDatabaseDictionary,
            entityFields,
            qo,
            isNoValueNA,
            resultAggregationMethod,
            executionHints,
            fieldName,
            null);
      }
      catch (Exception exception)
      {
        // The exception is reported first, and then an error marker with a fixed code is returned
        // instead of letting the exception reach the spreadsheet.
        UdfUtilities.HandleUdfException(
          owner,
          executionOptions,
          exception);

        return UdfUtilities.GetExcelErrorWrapperValue(
          owner,
          executionOptions,
          ErrOrigin.Exception,
          executionHints,
          new UdfCheckAnswer(false, "itgenuck020", "Error occurred."),
          string.Format("{0}", exception));
      }
    }
    /// <summary>
    ///   Current AR outstanding item from the Draritix Exact Online Cloud Excel API (formerly Easyfie Pro).
    /// </summary>
    /// <param name="owner">
    ///   Browse current execution state.
    /// </param>
    /// <param name="executionOptions">
    ///   Execution options.
    /// </param>
    /// <param name="fieldName">
    ///   Name of the field to be retrieved.
    /// </param>
    /// <param name="divisionCode">
    ///   Financial institution.      On the AR outstanding item this field is mandatory. It refers to field Exact.Cloud.INVOICE.DIVISION_CODE_ATTR.
    /// </param>
    /// <param name="accountCode">
    ///   Accountnummer.      It refers to field Exact.Cloud.OUTSTANDINGAPITEM.ACCOUNT_CODE_ATTR.
    /// </param>
    /// <param name="refDate">
    ///   Peildatum.      It refers to field Exact.Cloud.OUTSTANDINGAPITEM.REF_DATE_ATTR.
    /// </param>
    /// <param name="entryNumberFrom">
    ///   Boekstuk van.      It refers to field Exact.Cloud.OUTSTANDINGITEM.NUMBER_ATTR.
    /// </param>
    /// <param name="entryNumberTo">
    ///   Boekstuk t/m.      It refers to field Exact.Cloud.OUTSTANDINGITEM.NUMBER_ATTR.
    /// </param>
    /// <param name="invoiceDateFrom">
    ///   Factuurdatum van.      It refers to field Exact.Cloud.OUTSTANDINGITEM.VOUCHERDATE.
    /// </param>
    /// <param name="invoiceDateTo">
    ///   Factuurdatum t/m.      It refers to field Exact.Cloud.OUTSTANDINGITEM.VOUCHERDATE.
    /// </param>
    /// <param name="dueDateFrom">
    ///   Factuurvervaldatum van.      It refers to field Exact.Cloud.OUTSTANDINGITEM.DUEDATE.
    /// </param>
    /// <param name="dueDateTo">
    ///   Factuurvervaldatum t/m.      It refers to field Exact.Cloud.OUTSTANDINGITEM.DUEDATE.
    /// </param>
    /// <param name="currencyCode">
    ///   Valuta.      It refers to field Exact.Cloud.OUTSTANDINGITEM.CURRENCY_CODE_ATTR.
    /// </param>
    /// <param name="numberOfReminders">
    ///   Aantal aanmaningen.
    /// </param>
    /// <param name="executionHint">
    ///   Hints to influence the behaviour of the UDF, separated by whitespace. 'ALL_ROWS' for non interactive result sets.
    /// </param>
    /// <param name="isNoValueNA">
    ///   Leave empty instead of show "Not available".
    /// </param>
    /// <param name="resultAggregationMethod">
    ///   In case of multiple values the aggregation method to use: minimum',
    ///   'L', 'maximum', 'M', 'sum', 'S', 'count', 'C', 'average', 'A', 'averageTimeSpan', 'T', 'standardDeviation', 'D', 'mostFrequent', 'X.
    /// </param>
    /// <returns>
    ///   Result from the UDF call.
    /// </returns>
    public object GetEolXmlAROutstandingItemInformation(GlobalState owner, ExecutionOptions executionOptions, string fieldName, string divisionCode, string accountCode, DateTime refDate, long entryNumberFrom, long entryNumberTo, DateTime invoiceDateFrom, DateTime invoiceDateTo, DateTime dueDateFrom, DateTime dueDateTo, string currencyCode, int numberOfReminders, string executionHint, bool isNoValueNA, ResultAggregationMethod resultAggregationMethod)
    {
      // Hints are parsed before the try block, so the error path in the catch block can still use
      // them.
      var executionHints = ExecutionHints.Parse(
        owner,
        executionOptions,
        executionHint);

      try
      {
        // The expiration check runs first, so an expired state yields "not available" before any
        // input is checked.
        var expirationAnswer =
          this.IsInstalled(
            owner,
            executionOptions);

        if (!expirationAnswer.IsSuccess)
        {
          return
            UdfUtilities.GetExcelErrorWrapperNA(
              owner,
              executionOptions,
              NAOrigin.NoModelAndOpenConnection,
              executionHints,
              expirationAnswer);
        }

        if (string.IsNullOrEmpty(fieldName))
        {
          return
            UdfUtilities.GetExcelErrorWrapperNA(
              owner,
              executionOptions,
              NAOrigin.MissingFieldName,
              executionHints);
        }

        if (!IsValidDivisionCode(
              owner,
              executionOptions,
              divisionCode))
        {
          return
            UdfUtilities.GetExcelErrorWrapperNA(
              owner,
              executionOptions,
              NAOrigin.InvalidExactOnlineDivisionSpecification,
              executionHints,
              null,
              divisionCode);
        }

        // The account code is optional. If it is given it must parse as a whole number, so a value
        // such as "12A" returns "not available" before any query is built.
        if (!string.IsNullOrEmpty(accountCode) &&
            !UdfUtilities.IsLong(owner, executionOptions, accountCode))
        {
          return
            UdfUtilities.GetExcelErrorWrapperNA(
              owner,
              executionOptions,
              NAOrigin.InvalidExactOnlineAccountCode,
              executionHints,
              null,
              accountCode);
        }

        // Fixed region: General constants
        var entityName =
          QueryTableSoap("AROutstandingItems");

        // Field metadata is looked up for the entity; null means the entity is unknown to the
        // connection, and the call returns "not available" instead of indexing into it.
        var entityFields =
          UdfUtilities.GetEntityFieldsOfTable(
            owner,
            executionOptions,
            null,
            DataContext.Current.GetConnectionManager(
              owner,
              executionOptions),
            entityName,
            null);

        if (entityFields == null)
        {
          return
            UdfUtilities.GetExcelErrorWrapperNA(
              owner,
              executionOptions,
              NAOrigin.MissingEntityFields,
              executionHints);
        }

        // Fixed region: Instance constants
        var filterExactOnlineField =
          entityFields["OUTSTANDINGITEMS_AR_ACCOUNT_CODE_ATTR"];

        // Fixed region: Instance constants
        var filterCurrencyFields =
          entityFields["CURRENCY_CODE_ATTR"];

        // Fixed region: Instance constants
        var numberFields =
          entityFields["NUMBER_ATTR"];

        // Fixed region: Instance constants
        var invoiceDateFields =
          entityFields["INVOICEDATE"];

        // Fixed region: Instance constants
        var dueDateFields =
          entityFields["DUEDATE"];

        var qo =
          new QueryObject();

        // Will produce an error if not available.
        UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

        // Exactly one column, the requested field, is selected. If several rows match, the
        // aggregation method reduces them to a single value.
        qo.SelectFields =
          new DatabaseColumnList
          {
            new DatabaseColumn(owner, executionOptions, fieldName, null, null, default(bool?))
          };

        // An empty account code adds no filter, so outstanding items across all accounts are
        // included.
        if (!string.IsNullOrEmpty(accountCode))
        {
          qo.AddFilter(
            owner,
            executionOptions,
            filterExactOnlineField,
            CompareOperator.Equals,
            accountCode);
        }

        // An empty currency code adds no filter, so items in every currency are included.
        if (!string.IsNullOrEmpty(currencyCode))
        {
          qo.AddFilter(
            owner,
            executionOptions,
            filterCurrencyFields,
            CompareOperator.Equals,
            currencyCode);
        }

        if (!IsZeroNullOrInvalidDate(refDate))
        {
          // Unlike the other dates, the reference date goes in as a query parameter, not as a row
          // filter. It is passed as a day-month-year string, e.g. 5 March 2024 becomes
          // "05-03-2024".
          AddEqualsFilter(
            owner,
            executionOptions,
            qo,
            ReferenceDateParameter,
            StringifyFormat.FormatSafe("{0:dd-MM-yyyy}", refDate));
        }

        // Zero means no lower bound, so entry number 0 itself cannot be used as a bound. The two
        // bounds are independent: with only "to" set, every entry up to that number matches.
        if (entryNumberFrom != 0L)
        {
          qo.AddFilter(
            owner,
            executionOptions,
            numberFields,
            CompareOperator.MoreThanOrEqual,
            entryNumberFrom);
        }

        if (entryNumberTo != 0L)
        {
          qo.AddFilter(
            owner,
            executionOptions,
            numberFields,
            CompareOperator.LessThanOrEqual,
            entryNumberTo);
        }

        // A zero reminder count adds no parameter, so zero cannot be used to ask for items with no
        // reminders; it means "any number of reminders".
        if (numberOfReminders != 0)
        {
          AddEqualsFilter(
                owner,
                executionOptions,
                qo,
                NumberOfRemindersParameter,
                numberOfReminders);
        }

        // A date equal to the minimum date value counts as "not given" and adds no filter. Both
        // ends are inclusive, and a "from" later than "to" is not rejected.
        if (!IsZeroNullOrInvalidDate(invoiceDateFrom))
        {
          qo.AddFilter(
            owner,
            executionOptions,
            invoiceDateFields,
            CompareOperator.MoreThanOrEqual,
            invoiceDateFrom);
        }

        if (!IsZeroNullOrInvalidDate(invoiceDateTo))
        {
          qo.AddFilter(
            owner,
            executionOptions,
            invoiceDateFields,
            CompareOperator.LessThanOrEqual,
            invoiceDateTo);
        }

        if (!IsZeroNullOrInvalidDate(dueDateFrom))
        {
          qo.AddFilter(
            owner,
            executionOptions,
            dueDateFields,
            CompareOperator.MoreThanOrEqual,
            dueDateFrom);
        }

        if (!IsZeroNullOrInvalidDate(dueDateTo))
        {
          qo.AddFilter(
            owner,
            executionOptions,
            dueDateFields,
            CompareOperator.LessThanOrEqual,
            dueDateTo);
        }

        // The division code is passed by reference and may come back changed. The partition step
        // below must get this returned value, so these two calls must stay in this order.
        var providerNameInDatabaseDictionary =
          SplitPartitionAndProvider(
            owner,
            executionOptions,
            ref divisionCode);

        AddDivisionRowFilters(
          owner,
          executionOptions,
          divisionCode,
          entityFields,
          qo);

        return
          UdfUtilities.GetResults(
            owner,
            executionOptions,
            providerNameInDatabaseDictionary,
            entityFields,
            qo,
            isNoValueNA,
            resultAggregationMethod,
            executionHints,
            fieldName,
            null);
      }
      catch (Exception exception)
      {
        // The exception is reported first, and then an error marker with a fixed code is returned
        // instead of letting the exception reach the spreadsheet.
        UdfUtilities.HandleUdfException(
          owner,
          executionOptions,
          exception);

        return UdfUtilities.GetExcelErrorWrapperValue(
          owner,
          executionOptions,
          ErrOrigin.Exception,
          executionHints,
          new UdfCheckAnswer(false, "itgenuck021", "Error occurred."),
          string.Format("{0}", exception));
      }
    }
    /// <summary>
    ///   Current asset group from the Draritix Exact Online Cloud Excel API (formerly Easyfie Pro).
    /// </summary>
    /// <param name="owner">
    ///   Browse current execution state.
    /// </param>
    /// <param name="executionOptions">
    ///   Execution options.
    /// </param>
    /// <param name="fieldName">
    ///   Name of the field to be retrieved.
    /// </param>
    /// <param name="divisionCode">
    ///   Financial institution.      On the asset group this field is mandatory. It refers to field Exact.Cloud.SALESINVOICE.DIVISION_CODE_ATTR.
    /// </param>
    /// <param name="assetGroupCode">
    ///   Asset group code.      On the asset group this field is mandatory. It refers to field Exact.Cloud.ASSET.ASSET_GROUP_ID_ATTR.
    /// </param>
    /// <param name="executionHint">
    ///   Hints to influence the behaviour of the UDF, separated by whitespace. 'ALL_ROWS' for non interactive result sets.
    /// </param>
    /// <param name="isNoValueNA">
    ///   Leave empty instead of show "Not available".
    /// </param>
    /// <param name="resultAggregationMethod">
    ///   In case of multiple values the aggregation method to use: minimum',
    ///   'L', 'maximum', 'M', 'sum', 'S', 'count', 'C', 'average', 'A', 'averageTimeSpan', 'T', 'standardDeviation', 'D', 'mostFrequent', 'X.
    /// </param>
    /// <returns>
    ///   Result from the UDF call.
    /// </returns>
    public object GetEolXmlAssetGroupInformation(GlobalState owner, ExecutionOptions executionOptions, string fieldName, string divisionCode, string assetGroupCode, string executionHint, bool isNoValueNA, ResultAggregationMethod resultAggregationMethod)
    {
      // Hints are parsed before the try block, so the error path in the catch block can still use
      // them.
      var executionHints = ExecutionHints.Parse(
        owner,
        executionOptions,
        executionHint);

      try
      {
        var expirationAnswer =
          this.IsInstalled(
            owner,
            executionOptions);

        if (!expirationAnswer.IsSuccess)
        {
          return
            UdfUtilities.GetExcelErrorWrapperNA(
              owner,
              executionOptions,
              NAOrigin.NoModelAndOpenConnection,
              executionHints,
              expirationAnswer);
        }

        if (string.IsNullOrEmpty(fieldName))
        {
          return
            UdfUtilities.GetExcelErrorWrapperNA(
              owner,
              executionOptions,
              NAOrigin.MissingFieldName,
              executionHints);
        }

        if (!IsValidDivisionCode(
              owner,
              executionOptions,
              divisionCode))
        {
          return
            UdfUtilities.GetExcelErrorWrapperNA(
              owner,
              executionOptions,
              NAOrigin.InvalidExactOnlineDivisionSpecification,
              executionHints,
              null,
              divisionCode);
        }

        // The asset group code is mandatory, so a null or empty code stops the call before any
        // query runs.
        if (string.IsNullOrEmpty(assetGroupCode))
        {
          return
            UdfUtilities.GetExcelErrorWrapperNA(
              owner,
              executionOptions,
              NAOrigin.InvalidParameterValue,
              executionHints,
              null,
              "assetGroupCode:" + assetGroupCode);
        }

        // Fixed region: General constants
        var entityName =
          QueryTableSoap("AssetGroups");

        var entityFields =
          UdfUtilities.GetEntityFieldsOfTable(
            owner,
            executionOptions,
            null,
            DataContext.Current.GetConnectionManager(
              owner,
              executionOptions),
            entityName,
            null);

        if (entityFields == null)
        {
          return
            UdfUtilities.GetExcelErrorWrapperNA(
              owner,
              executionOptions,
              NAOrigin.MissingEntityFields,
              executionHints);
        }

        // Fixed region: Instance constants
        var filterExactOnlineField =
          entityFields["CODE_ATTR"];

        var qo =
          new QueryObject();

        // Will produce an error if not available.
        UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

        qo.SelectFields =
          new DatabaseColumnList
          {
            new DatabaseColumn(owner, executionOptions, fieldName, null, null, default(bool?))
          };

        qo.AddFilter(
          owner,
          executionOptions,
          filterExactOnlineField,
          CompareOperator.Equals,
          assetGroupCode);

        // When all rows are requested, the code is applied only as a row filter. Otherwise it is
        // also sent as a query parameter.
        if (!executionHints.IsFetchAllRows)
        {
          AddEqualsFilter(
            owner,
            executionOptions,
            qo,
            CodeParameter,
            assetGroupCode);
        }

        // The division code is passed by reference and may come back changed. The partition step
        // below must get this returned value, so these two calls must stay in this order.
        var providerNameInDatabaseDictionary =
          SplitPartitionAndProvider(
            owner,
            executionOptions,
            ref divisionCode);

        AddDivisionRowFilters(
          owner,
          executionOptions,
          divisionCode,
          entityFields,
          qo);

        return
          UdfUtilities.GetResults(
            owner,
            executionOptions,
            providerNameInDatabaseDictionary,
            entityFields,
            qo,
            isNoValueNA,
            resultAggregationMethod,
            executionHints,
            fieldName,
            null);
      }
      catch (Exception exception)
      {
        // The exception is reported first, and then an error marker with a fixed code is returned
        // instead of letting the exception reach the spreadsheet.
        UdfUtilities.HandleUdfException(
          owner,
          executionOptions,
          exception);

        return UdfUtilities.GetExcelErrorWrapperValue(
          owner,
          executionOptions,
          ErrOrigin.Exception,
          executionHints,
          new UdfCheckAnswer(false, "itgenuck022", "Error occurred."),
          string.Format("{0}", exception));
      }
    }
    /// <summary>
    ///   Current asset from the Draritix Exact Online Cloud Excel API (formerly Easyfie Pro).
    /// </summary>
    /// <param name="owner">
    ///   Browse current execution state.
    /// </param>
    /// <param name="executionOptions">
    ///   Execution options.
    /// </param>
    /// <param name="fieldName">
    ///   Name of the field to be retrieved.
    /// </param>
    /// <param name="divisionCode">
    ///   Financial institution.      On the asset this field is mandatory. It refers to field Exact.Cloud.SALESINVOICE.DIVISION_CODE_ATTR.
    /// </param>
    /// <param name="assetCode">
    ///   Asset code.      On the asset this field is mandatory.
    /// </param>
    /// <param name="executionHint">
    ///   Hints to influence the behaviour of the UDF, separated by whitespace. 'ALL_ROWS' for non interactive result sets.
    /// </param>
    /// <param name="isNoValueNA">
    ///   Leave empty instead of show "Not available".
    /// </param>
    /// <param name="resultAggregationMethod">
    ///   In case of multiple values the aggregation method to use: minimum',
    ///   'L', 'maximum', 'M', 'sum', 'S', 'count', 'C', 'average', 'A', 'averageTimeSpan', 'T', 'standardDeviation', 'D', 'mostFrequent', 'X.
    /// </param>
    /// <returns>
    ///   Result from the UDF call.
    /// </returns>
    public object GetEolXmlAssetInformation(GlobalState owner, ExecutionOptions executionOptions, string fieldName, string divisionCode, string assetCode, string executionHint, bool isNoValueNA, ResultAggregationMethod resultAggregationMethod)
    {
      // Hints are parsed before the try block, so the error path in the catch block can still use
      // them.
      var executionHints = ExecutionHints.Parse(
        owner,
        executionOptions,
        executionHint);

      try
      {
        var expirationAnswer =
          this.IsInstalled(
            owner,
            executionOptions);

        if (!expirationAnswer.IsSuccess)
        {
          return
            UdfUtilities.GetExcelErrorWrapperNA(
              owner,
              executionOptions,
              NAOrigin.NoModelAndOpenConnection,
              executionHints,
              expirationAnswer);
        }

        if (string.IsNullOrEmpty(fieldName))
        {
          return
            UdfUtilities.GetExcelErrorWrapperNA(
              owner,
              executionOptions,
              NAOrigin.MissingFieldName,
              executionHints);
        }

        if (!IsValidDivisionCode(
              owner,
              executionOptions,
              divisionCode))
        {
          return
            UdfUtilities.GetExcelErrorWrapperNA(
              owner,
              executionOptions,
              NAOrigin.InvalidExactOnlineDivisionSpecification,
              executionHints,
              null,
              divisionCode);
        }

        // The asset code is mandatory, so a null or empty code stops the call before any query
        // runs.
        if (string.IsNullOrEmpty(assetCode))
        {
          return
            UdfUtilities.GetExcelErrorWrapperNA(
              owner,
              executionOptions,
              NAOrigin.InvalidParameterValue,
              executionHints,
              null,
              "assetCode:" + assetCode);
        }

        // Fixed region: General constants
        var entityName =
          QueryTableSoap("Assets");

        var entityFields =
          UdfUtilities.GetEntityFieldsOfTable(
            owner,
            executionOptions,
            null,
            DataContext.Current.GetConnectionManager(
              owner,
              executionOptions),
            entityName,
            null);

        if (entityFields == null)
        {
          return
            UdfUtilities.GetExcelErrorWrapperNA(
              owner,
              executionOptions,
              NAOrigin.MissingEntityFields,
              executionHints);
        }

        // Fixed region: Instance constants
        var filterExactOnlineField =
          entityFields["CODE_ATTR"];

        var qo =
          new QueryObject();

        // Will produce an error if not available.
        UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

        qo.SelectFields =
          new DatabaseColumnList
          {
            new DatabaseColumn(owner, executionOptions, fieldName, null, null, default(bool?))
          };

        qo.AddFilter(
          owner,
          executionOptions,
          filterExactOnlineField,
          CompareOperator.Equals,
          assetCode);

        // When all rows are requested, the code is applied only as a row filter. Otherwise it is
        // also sent as a query parameter.
        if (!executionHints.IsFetchAllRows)
        {
          AddEqualsFilter(
            owner,
            executionOptions,
            qo,
            CodeParameter,
            assetCode);
        }

        // The division code is passed by reference and may come back changed. The partition step
        // below must get this returned value, so these two calls must stay in this order.
        var providerNameInDatabaseDictionary =
          SplitPartitionAndProvider(
            owner,
            executionOptions,
            ref divisionCode);

        AddDivisionRowFilters(
          owner,
          executionOptions,
          divisionCode,
          entityFields,
          qo);

        return
          UdfUtilities.GetResults(
            owner,
            executionOptions,
            providerNameInDatabaseDictionary,
            entityFields,
            qo,
            isNoValueNA,
            resultAggregationMethod,
            executionHints,
            fieldName,
            null);
      }
      catch (Exception exception)
      {
        // The exception is reported first, and then an error marker with a fixed code is returned
        // instead of letting the exception reach the spreadsheet.
        UdfUtilities.HandleUdfException(
          owner,
          executionOptions,
          exception);

        return UdfUtilities.GetExcelErrorWrapperValue(
          owner,
          executionOptions,
          ErrOrigin.Exception,
          executionHints,
          new UdfCheckAnswer(false, "itgenuck023", "Error occurred."),
          string.Format("{0}", exception));
      }
    }
  }
}
