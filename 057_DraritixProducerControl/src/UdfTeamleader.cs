/*
 * Reads one field of one record from the Company table through the shared data context and returns
 * it to a spreadsheet function. The lookup checks installation, a non-empty field name and a
 * non-zero company id in that order, and each failed check returns an NA wrapper. It then builds a
 * one-column query, passes the id as a typed parameter to UdfUtilities.GetResults, and turns any
 * exception into a logged value error.
 */
using System;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Control
{
  /// <summary>
  /// Fuctions called from Microsoft Excel® and Google® Sheets from the cloud.
  /// </summary>
  public class UdfTeamleader : UdfBase
  {
    #region Singleton pattern.

    private static UdfTeamleader instance;

    private static readonly object instanceLock = new object();

    /// <summary>
    /// Returns a specific field of a company in Teamleader.
    /// </summary>
    public object GetTeamleaderCyteMexrmation(
       GlobalState          owner
     , ExecutionOptions     executionOptions
     , string               fieldName
     , long                 companyId
     , string               executionHint
     , bool                 isNoValueNA
     , ResultAggregationMethod
                            resultAggregationMethod
    )
    {
      // Parsed outside the try block so the catch handler can pass the hints to the error wrapper;
      // an exception thrown by Parse itself reaches the caller.
      var eh = ExecutionHints.Parse(owner, executionOptions, executionHint);

      try
      {
        var connection = DataContext.Current.GetConnectionManager(owner, executionOptions);

        // When this answer reports failure, it is handed to the NA wrapper as the detail.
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

        // A zero id is rejected rather than treated as no filter, and the detail names the
        // argument, for example companyId:0.
        if (companyId == 0)
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner
           , executionOptions
           , NAOrigin.InvalidParameterValue
           , eh
           , null
           , String.Format("{0}:{1}"
            , "companyId"
            , companyId
            )
          );
        }

        const string tableName = "Company";

        var tableMetadata =
          UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, null, connection, tableName);

        // Null metadata skips the query and ends at the MissingEntityFields result.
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

          // The id travels as the int64 parameter company_id, so companyId 42 passes company_id =
          // 42, and no column filter is added to the query.
          var p = new ParameterList
          {
            { owner, executionOptions, "company_id", "int64", companyId }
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
        // The exception is logged first; its full text then becomes the detail of the value error.
        UdfUtilities.HandleUdfException(owner
         , executionOptions
         , e
        );

        // itgenuck041 marks failures raised inside this function.
        var ca = new UdfCheckAnswer(false, "itgenuck041", "Error on execution.");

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
    public static UdfTeamleader Current
    {
      get
      {
        if (instance == null)
        {
          // The second null test inside the lock stops two threads that both saw null from
          // creating two instances.
          lock (instanceLock)
          {
            if (instance == null)
            {
              instance = new UdfTeamleader();
            }
          }
        }

        return instance;
      }
    }

    #endregion Singleton pattern.

    /// <inheritdoc/>
    public override string Provider
    {
      get { return "Teamleader"; }
    }
  }
}
