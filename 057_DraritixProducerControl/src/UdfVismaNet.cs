/*
 * Exposes five spreadsheet functions, each reading one field from one table (AvailableContexts,
 * Customers, Branches, Accounts or GeneralLedgerBalances) through the shared data context. Every
 * function follows the same sequence: parse the execution hint, confirm installation, reject an
 * empty field name, load the table's metadata, then build a one-column query and hand it to
 * UdfUtilities.GetResults with a null predicate and an empty parameter list. Key arguments narrow
 * the rows only when they are non-zero or non-empty, using static column descriptors built once
 * from a shared automatic owner. Checks that fail return NA wrappers, and exceptions are logged
 * and returned as value errors tagged with a per-function code.
 */
using System;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Control
{
  /// <summary>
  /// Functions called from Microsoft Excel® and Google® Sheets from the Visma.Net(tm) ERP cloud.
  /// </summary>
  public class UdfVismaNet : UdfBase
  {
    /// <summary>
    /// The static column descriptors are created before any caller's options exist, so they receive
    /// these null execution options.
    /// </summary>
    private const ExecutionOptions executionOptionsStatic = null;

    /// <summary>
    /// Static initializers run in declaration order, so this owner must stay above the column
    /// fields that read it; moved below them, those fields would be built with a null owner.
    /// </summary>
    private static readonly GlobalState ownerStatic = GlobalState.ForAuto();

    /// <summary>
    /// Each descriptor pairs a column name with a declared type string; this int64 id column is
    /// used only for the company filter of the context lookup.
    /// </summary>
    private static readonly DatabaseColumn idColumn =
      new DatabaseColumn(ownerStatic, executionOptionsStatic, 1, "id", "int64", null);

    private static readonly DatabaseColumn companyCodeColumn =
      new DatabaseColumn(ownerStatic, executionOptionsStatic, 1, "company_code", "int64", null);

    private static readonly DatabaseColumn numberColumn =
      new DatabaseColumn(ownerStatic, executionOptionsStatic, 1, "number", "int64", null);

    private static readonly DatabaseColumn branchNumberColumn =
      new DatabaseColumn(ownerStatic, executionOptionsStatic, 1, "branch_number", "int64", null);

    /// <summary>
    /// This descriptor reuses the column name number from numberColumn but declares it as string,
    /// matching the string customer code it is compared with in the customer lookup.
    /// </summary>
    private static readonly DatabaseColumn customerCodeColumn =
      new DatabaseColumn(ownerStatic, executionOptionsStatic, 1, "number", "string", null);

    /// <summary>
    /// accountCD filters the Accounts table, while account_number below filters the general ledger
    /// balances; both receive the same glAccountCode argument.
    /// </summary>
    private static readonly DatabaseColumn accountCdColumn =
      new DatabaseColumn(ownerStatic, executionOptionsStatic, 1, "accountCD", "string", null);

    private static readonly DatabaseColumn accountNumberColumn =
      new DatabaseColumn(ownerStatic, executionOptionsStatic, 1, "account_number", "string", null);

    /// <summary>
    /// The ledger, balance type and financial period descriptors are used only by the balance
    /// lookup.
    /// </summary>
    private static readonly DatabaseColumn ledgerIdColumn =
      new DatabaseColumn(ownerStatic, executionOptionsStatic, 1, "ledger_id", "string", null);

    private static readonly DatabaseColumn balanceTypeColumn =
      new DatabaseColumn(ownerStatic, executionOptionsStatic, 1, "balanceType", "string", null);

    private static readonly DatabaseColumn financialPeriodColumn =
      new DatabaseColumn(ownerStatic, executionOptionsStatic, 1, "financialPeriod", "string", null);

    #region Singleton pattern.

    /// <summary>
    /// Holds the lazily created singleton and is assigned only inside the lock in Current.
    /// </summary>
    private static UdfVismaNet instance;

    private static readonly object instanceLock = new object();

    /// <summary>
    /// Returns a specific field for a Visma.Net(tm) company.
    /// </summary>
    public object GetVismaNetCyteMexrmation(
       GlobalState          owner
     , ExecutionOptions     executionOptions
     , string               fieldName
     , long                 companyCode
     , string               executionHint
     , bool                 isNoValueNA
     , ResultAggregationMethod
                            resultAggregationMethod
    )
    {
      // Parsed before the try block so the catch handler can hand the hints to the error wrapper;
      // an exception thrown by Parse itself is not caught here.
      var eh = ExecutionHints.Parse(owner, executionOptions, executionHint);

      try
      {
        // The connection manager is fetched before the installation check, so a failure to obtain
        // it ends in the catch block as a value error, not as an NA result.
        var connection = DataContext.Current.GetConnectionManager(owner, executionOptions);

        var ca = IsInstalled(owner, executionOptions);

        // The failed installation answer is passed into the NA wrapper together with the
        // NoModelAndOpenConnection origin.
        if (!ca.IsSuccess)
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner
           , executionOptions
           , NAOrigin.NoModelAndOpenConnection
           , eh
           , ca
          );
        } // if.

        // Null and empty field names both end the call here, before any metadata is loaded.
        if (String.IsNullOrEmpty(fieldName))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner
           , executionOptions
           , NAOrigin.MissingFieldName
           , eh
          );
        } // if.

        // Each lookup in this class names its own table in a local constant like this one.
        const string tableName = "AvailableContexts";

        var tableMetadata =
          UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, null, connection, tableName);

        // Null metadata means the table's fields were not found; control then falls through to the
        // MissingEntityFields result after this block.
        if (tableMetadata != null)
        {
          var q = new QueryObject();

          // Nothing is read back from CheckFieldName, so it can stop the call only by throwing,
          // and the catch block turns that into a value error.
          UdfUtilities.CheckFieldName(owner
            , executionOptions
            , fieldName
          );

          q.SelectFields = 
            new DatabaseColumnList
              () { new DatabaseColumn(owner, executionOptions, fieldName) };

          // Zero means no company restriction: companyCode 0 queries every available context,
          // while companyCode 5 adds id = 5 as the query's only filter.
          if (companyCode != 0)
          {
            q.AddFilter(
                owner
              , executionOptions
              , idColumn
              , CompareOperator.Equals
              , companyCode
            );
          }

          // The filter values are held by the query object, so the parameter list stays empty.
          var p = new ParameterList
          {
          };

          string predicate = null;

          // isNoValueNA and the aggregation method are passed through, so the reporting of no
          // match or several matching rows is decided inside GetResults.
          return UdfUtilities
            .GetResults(
               owner
             , executionOptions
             , predicate
             , tableMetadata
             , q
             , isNoValueNA
             , resultAggregationMethod
             , eh
             , fieldName
             , p
            );
        } // if.

        // With missing metadata no query is built and the field name is never checked.
        return UdfUtilities.GetExcelErrorWrapperNA(owner
         , executionOptions
         , NAOrigin.MissingEntityFields
         , eh
        );
      }
      catch (System.Exception e)
      {
        // The exception is logged first; its full text then becomes the detail of the value error.
        UdfUtilities.HandleUdfException(owner
         , executionOptions
         , e
        );

        // itgenuck051 identifies this function in the error answer; each function in the class
        // passes its own code.
        var ca = new UdfCheckAnswer(false, "itgenuck051", "Error on execution.");

        return UdfUtilities.GetExcelErrorWrapperValue(owner
         , executionOptions
         , ErrOrigin.Exception
         , eh
         , ca
         , String.Format("{0}", e)
        );
      }
    }

    /// <summary>
    /// Returns a specific field for a customer in a company.
    /// </summary>
    public object GetVismaNetCustomerInformation(
       GlobalState          owner
     , ExecutionOptions     executionOptions
     , string               fieldName
     , long                 companyCode
     , string               customerCode
     , string               executionHint
     , bool                 isNoValueNA
     , ResultAggregationMethod
                            resultAggregationMethod
    )
    {
      var eh = ExecutionHints.Parse(owner, executionOptions, executionHint);

      try
      {
        var connection = DataContext.Current.GetConnectionManager(owner, executionOptions);

        var ca = IsInstalled(owner, executionOptions);

        if (!ca.IsSuccess)
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner
           , executionOptions
           , NAOrigin.NoModelAndOpenConnection
           , eh
           , ca
          );
        } // if.

        if (String.IsNullOrEmpty(fieldName))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner
           , executionOptions
           , NAOrigin.MissingFieldName
           , eh
          );
        } // if.

        // Customer rows come from the Customers table and are narrowed by company code and
        // customer code.
        const string tableName = "Customers";

        var tableMetadata =
          UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, null, connection, tableName);

        if (tableMetadata != null)
        {
          var q = new QueryObject();

          UdfUtilities.CheckFieldName(owner
            , executionOptions
            , fieldName
          );

          q.SelectFields = 
            new DatabaseColumnList
              () { new DatabaseColumn(owner, executionOptions, fieldName) };

          // Here the company is matched on company_code, not on id as in the context lookup; a
          // zero value skips the filter.
          if (companyCode != 0)
          {
            q.AddFilter(
                owner
              , executionOptions
              , companyCodeColumn
              , CompareOperator.Equals
              , companyCode
            );
          }

          // Null and empty customer codes add no filter; with companyCode 0 and customerCode
          // "10001" the query carries one filter, number = "10001".
          if (!String.IsNullOrEmpty(customerCode))
          {
            q.AddFilter(
                owner
              , executionOptions
              , customerCodeColumn
              , CompareOperator.Equals
              , customerCode
            );
          }

          var p = new ParameterList
          {
            // no: parameters.
          };

          string predicate = null;

          return UdfUtilities
            .GetResults(
               owner
             , executionOptions
             , predicate
             , tableMetadata
             , q
             , isNoValueNA
             , resultAggregationMethod
             , eh
             , fieldName
             , p
            );
        } // if.

        return UdfUtilities.GetExcelErrorWrapperNA(owner
         , executionOptions
         , NAOrigin.MissingEntityFields
         , eh
        );
      }
      catch (System.Exception e)
      {
        UdfUtilities.HandleUdfException(owner
         , executionOptions
         , e
        );

        // This function reports Error occurred. with code itgenuck093, not the execution message
        // used by the context and branch lookups.
        var ca = new UdfCheckAnswer(false, "itgenuck093", "Error occurred.");

        return UdfUtilities.GetExcelErrorWrapperValue(owner
         , executionOptions
         , ErrOrigin.Exception
         , eh
         , ca
         , String.Format("{0}", e)
        );
      }
    }

    /// <summary>
    /// Returns a specific field for a company branch.
    /// </summary>
    public object GetVismaNetBranchInformation(
       GlobalState          owner
     , ExecutionOptions     executionOptions
     , string               fieldName
     , long                 companyCode
     , long                 branchNumber
     , string               executionHint
     , bool                 isNoValueNA
     , ResultAggregationMethod
                            resultAggregationMethod
    )
    {
      var eh = ExecutionHints.Parse(owner, executionOptions, executionHint);

      try
      {
        var connection = DataContext.Current.GetConnectionManager(owner, executionOptions);

        var ca = IsInstalled(owner, executionOptions);

        if (!ca.IsSuccess)
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner
           , executionOptions
           , NAOrigin.NoModelAndOpenConnection
           , eh
           , ca
          );
        } // if.

        if (String.IsNullOrEmpty(fieldName))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner
           , executionOptions
           , NAOrigin.MissingFieldName
           , eh
          );
        } // if.

        // Branch rows come from the Branches table, where branchNumber is matched against the
        // int64 column number.
        const string tableName = "Branches";

        var tableMetadata =
          UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, null, connection, tableName);

        if (tableMetadata != null)
        {
          var q = new QueryObject();

          UdfUtilities.CheckFieldName(owner
            , executionOptions
            , fieldName
          );

          q.SelectFields = 
            new DatabaseColumnList
              () { new DatabaseColumn(owner, executionOptions, fieldName) };

          // As in the customer and account lookups, the company is matched on company_code.
          if (companyCode != 0)
          {
            q.AddFilter(
                owner
              , executionOptions
              , companyCodeColumn
              , CompareOperator.Equals
              , companyCode
            );
          }

          // Each non-zero key adds its own equality filter: companyCode 3 with branchNumber 7
          // yields company_code = 3 and number = 7, while zero for both adds none.
          if (branchNumber != 0)
          {
            q.AddFilter(
                owner
              , executionOptions
              , numberColumn
              , CompareOperator.Equals
              , branchNumber
            );
          }

          var p = new ParameterList
          {
            // no: parameters.
          };

          string predicate = null;

          return UdfUtilities
            .GetResults(
               owner
             , executionOptions
             , predicate
             , tableMetadata
             , q
             , isNoValueNA
             , resultAggregationMethod
             , eh
             , fieldName
             , p
            );
        } // if.

        return UdfUtilities.GetExcelErrorWrapperNA(owner
         , executionOptions
         , NAOrigin.MissingEntityFields
         , eh
        );
      }
      catch (System.Exception e)
      {
        UdfUtilities.HandleUdfException(owner
         , executionOptions
         , e
        );

        var ca = new UdfCheckAnswer(false, "itgenuck052", "Error on execution.");

        return UdfUtilities.GetExcelErrorWrapperValue(owner
         , executionOptions
         , ErrOrigin.Exception
         , eh
         , ca
         , String.Format("{0}", e)
        );
      }
    }

    /// <summary>
    /// Returns a specific field for a general ledger account.
    /// </summary>
    public object GetVismaNetGeneralLedgerAccountInformation(
       GlobalState          owner
     , ExecutionOptions     executionOptions
     , string               fieldName
     , long                 companyCode
     , string               glAccountCode
     , string               executionHint
     , bool                 isNoValueNA
     , ResultAggregationMethod
                            resultAggregationMethod
    )
    {
      var eh = ExecutionHints.Parse(owner, executionOptions, executionHint);

      try
      {
        var connection = DataContext.Current.GetConnectionManager(owner, executionOptions);

        var ca = IsInstalled(owner, executionOptions);

        if (!ca.IsSuccess)
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner
           , executionOptions
           , NAOrigin.NoModelAndOpenConnection
           , eh
           , ca
          );
        } // if.

        if (String.IsNullOrEmpty(fieldName))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner
           , executionOptions
           , NAOrigin.MissingFieldName
           , eh
          );
        } // if.

        // General ledger accounts are read from the Accounts table.
        const string tableName = "Accounts";

        var tableMetadata =
          UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, null, connection, tableName);

        if (tableMetadata != null)
        {
          var q = new QueryObject();

          UdfUtilities.CheckFieldName(owner
            , executionOptions
            , fieldName
          );

          q.SelectFields = 
            new DatabaseColumnList
              () { new DatabaseColumn(owner, executionOptions, fieldName) };

          if (companyCode != 0)
          {
            q.AddFilter(
                owner
              , executionOptions
              , companyCodeColumn
              , CompareOperator.Equals
              , companyCode
            );
          }

          // The account code is compared with the string column accountCD; an empty code leaves
          // the rows restricted by company alone, or not at all when companyCode is 0.
          if (!String.IsNullOrEmpty(glAccountCode))
          {
            q.AddFilter(
               owner
             , executionOptions
             , accountCdColumn
             , CompareOperator.Equals
             , glAccountCode
            );
          }

          var p = new ParameterList
          {
            // no: parameters.
          };

          string predicate = null;

          return UdfUtilities
            .GetResults(
               owner
             , executionOptions
             , predicate
             , tableMetadata
             , q
             , isNoValueNA
             , resultAggregationMethod
             , eh
             , fieldName
             , p
            );
        } // if.

        return UdfUtilities.GetExcelErrorWrapperNA(owner
         , executionOptions
         , NAOrigin.MissingEntityFields
         , eh
        );
      }
      catch (System.Exception e)
      {
        UdfUtilities.HandleUdfException(owner
         , executionOptions
         , e
        );

        var ca = new UdfCheckAnswer(false, "itgenuck092", "Error occurred.");

        return UdfUtilities.GetExcelErrorWrapperValue(owner
         , executionOptions
         , ErrOrigin.Exception
         , eh
         , ca
         , String.Format("{0}", e)
        );
      }
    }

    /// <summary>
    /// Returns a specific field for a balance in the general ledger.
    /// </summary>
    public object GetVismaNetGeneralLedgerBalanceInformation(
       GlobalState          owner
     , ExecutionOptions     executionOptions
     , string               fieldName
     , long                 companyCode
     , long                 branchNumber
     , string               ledgerId
     , string               balanceType
     , string               financialPeriod
     , string               glAccountCode
     , string               executionHint
     , bool                 isNoValueNA
     , ResultAggregationMethod
                            resultAggregationMethod
    )
    {
      var eh = ExecutionHints.Parse(owner, executionOptions, executionHint);

      try
      {
        var connection = DataContext.Current.GetConnectionManager(owner, executionOptions);

        var ca = IsInstalled(owner, executionOptions);

        if (!ca.IsSuccess)
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner
           , executionOptions
           , NAOrigin.NoModelAndOpenConnection
           , eh
           , ca
          );
        } // if.

        if (String.IsNullOrEmpty(fieldName))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner
           , executionOptions
           , NAOrigin.MissingFieldName
           , eh
          );
        } // if.

        // Balances are read from GeneralLedgerBalances, the only lookup here with six optional
        // keys.
        const string tableName = "GeneralLedgerBalances";

        var tableMetadata =
          UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, null, connection, tableName);

        if (tableMetadata != null)
        {
          var q = new QueryObject();

          UdfUtilities.CheckFieldName(owner
            , executionOptions
            , fieldName
          );

          q.SelectFields = 
            new DatabaseColumnList
              () { new DatabaseColumn(owner, executionOptions, fieldName) };

          // Filters are added in the order company, branch, balance type, financial period,
          // ledger, account, which differs from the parameter order; each key is skipped when it
          // is zero or empty.
          if (companyCode != 0)
          {
            q.AddFilter(
                owner
              , executionOptions
              , companyCodeColumn
              , CompareOperator.Equals
              , companyCode
            );
          }

          // The branch is matched on branch_number here, whereas the branch lookup uses number.
          if (branchNumber != 0)
          {
            q.AddFilter(
                owner
              , executionOptions
              , branchNumberColumn
              , CompareOperator.Equals
              , branchNumber
            );
          }

          // String.IsNullOrEmpty skips only null and empty strings, so a whitespace-only value is
          // still applied as a filter.
          if (!String.IsNullOrEmpty(balanceType))
          {
            q.AddFilter(
                owner
              , executionOptions
              , balanceTypeColumn
              , CompareOperator.Equals
              , balanceType
            );
          }

          if (!String.IsNullOrEmpty(financialPeriod))
          {
            q.AddFilter(
                owner
              , executionOptions
              , financialPeriodColumn
              , CompareOperator.Equals
              , financialPeriod
            );
          }

          if (!String.IsNullOrEmpty(ledgerId))
          {
            q.AddFilter(
                owner
              , executionOptions
              , ledgerIdColumn
              , CompareOperator.Equals
              , ledgerId
            );
          }

          // Unlike in the account lookup, the account code here is matched against account_number.
          if (!String.IsNullOrEmpty(glAccountCode))
          {
            q.AddFilter(
                owner
              , executionOptions
              , accountNumberColumn
              , CompareOperator.Equals
              , glAccountCode
            );
          }

          var p = new ParameterList
          {
            // no: parameters.
          };

          string predicate = null;

          return UdfUtilities
            .GetResults(
               owner
             , executionOptions
             , predicate
             , tableMetadata
             , q
             , isNoValueNA
             , resultAggregationMethod
             , eh
             , fieldName
             , p
            );
        } // if.

        // Reached only when the balance table's metadata is null.
        return UdfUtilities.GetExcelErrorWrapperNA(owner
         , executionOptions
         , NAOrigin.MissingEntityFields
         , eh
        );
      }
      catch (System.Exception e)
      {
        UdfUtilities.HandleUdfException(owner
         , executionOptions
         , e
        );

        var ca = new UdfCheckAnswer(false, "itgenuck091", "Error occurred.");

        // Formatting the exception with {0} gives its full ToString text, including the stack
        // trace, as the error detail.
        return UdfUtilities.GetExcelErrorWrapperValue(owner
         , executionOptions
         , ErrOrigin.Exception
         , eh
         , ca
         , String.Format("{0}", e)
        );
      }
    }

    /// <summary>
    /// Retrieves the current singleton instance of this class.
    /// </summary>
    public static UdfVismaNet Current
    {
      get
      {
        // With double-checked locking, the unlocked test avoids the lock once the instance exists,
        // and the test inside the lock stops two threads that both saw null from creating two
        // instances.
        if (instance == null)
        {
          lock (instanceLock)
          {
            if (instance == null)
            {
              instance = new UdfVismaNet();
            }
          }
        }

        return instance;
      }
    }

    #endregion Singleton pattern.

    /// <inheritdoc />
    public override string Provider
    {
      get { return "VismaNet"; }
    }
  }
}
