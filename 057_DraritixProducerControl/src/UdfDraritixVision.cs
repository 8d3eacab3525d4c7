/*
 * Exposes two lookups, one against the BUBS project view and one against the BUBS task view, plus
 * a connection check and a lazily created shared instance. Each lookup follows the same steps. It
 * confirms installation through IsInstalled and rejects an empty field name or code with an NA
 * error wrapper. It then loads the view's entity fields through the DataContext connection
 * manager, builds a query filtered on the code column and hands it to UdfUtilities.GetResults. Any
 * exception inside a lookup goes to HandleUdfException and is returned as a value-error wrapper
 * instead of propagating.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Antlr4.Runtime;
using Draritix.Producer.Data.Provider;
using Draritix.Producer.Data;

using ExecutionOwner = Draritix.Basics.GlobalState;
using ExecutionOptions = Draritix.Basics.ExecutionOptions;

namespace Draritix.Producer.Control
{
  public class UdfDraritixVision :
    UdfBase
  {
    /// <summary>
    /// Shared instance returned by Current; it stays null until the first read of that property.
    /// </summary>
    private static UdfDraritixVision _current;

    /// <summary>
    /// Guards creation of _current so that concurrent first reads of Current build only one
    /// instance.
    /// </summary>
    private static readonly object _lock = new object();

    /// <summary>
    /// Returns null here, while the sibling classes in this document return a fixed provider name.
    /// </summary>
    public override string Provider
    { get { return null; } }

    /// <summary>
    /// Returns fieldName for the project whose PJT_CODE equals projectCode. It returns an NA
    /// wrapper when the installation check fails, an argument is empty or the view's fields cannot
    /// be loaded. isNoValueNA and resultAggregationMethod are passed unchanged to GetResults.
    /// </summary>
    public object GetVisionProjectInformation(
      ExecutionOwner owner,
      ExecutionOptions executionOptions,
      string fieldName, string projectCode, bool isNoValueNA, Draritix.Data.ResultAggregationMethod resultAggregationMethod)
    {
      // No hint string is parsed in this class, so every wrapper call and GetResults receive null
      // hints, unlike the Nmbrs lookups.
      ExecutionHints executionHints = null;

      try
      {
        // Installation is checked before any argument, and its failed answer is passed into the NA
        // wrapper.
        UdfCheckAnswer udfCheckAnswer = IsInstalled(owner, executionOptions);
        if (!udfCheckAnswer.IsSuccess)
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, executionHints, udfCheckAnswer, null);
        }

        // An empty field name is rejected before any table metadata is loaded.
        if (string.IsNullOrEmpty(fieldName))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, executionHints, null, null);
        }

        // Verification project code.
        //
        if (string.IsNullOrEmpty(projectCode))
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingParameterValue, executionHints, null,
            $"projectCode");

        // Maak query.
        //
        string tableName = "BUBS_PROJECTEN_V";

        // Column metadata for the view comes through the current DataContext's connection manager;
        // a null result ends the lookup with a MissingEntityFields NA.
        Draritix.Data.EntityFieldCollection entityFields = UdfUtilities.GetEntityFieldsOfTable(
          owner,
          executionOptions,
          null,
          Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions), tableName);

        if (entityFields == null)
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, executionHints, null, null);

        // Maak query.
        //
        Draritix.Data.QueryObject query = new Draritix.Data.QueryObject();

        UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

        // Routine parameters.
        //
        query.FetchAll = true;

        // The earlier return already guarantees a non-empty projectCode, so every query that
        // reaches GetResults carries the PJT_CODE equality filter.
        if (!string.IsNullOrEmpty(projectCode))
          query.AddFilter(owner, executionOptions, entityFields["PJT_CODE"],
            Draritix.Data.CompareOperator.Equals,
            projectCode
          );

        string packageName = null;

        return UdfUtilities.GetResults(
          owner,
          executionOptions,
          packageName,
          entityFields,
          query,
          isNoValueNA,
          resultAggregationMethod,
          executionHints, fieldName
        );
      }
      catch (Exception ex)
      {
        UdfUtilities.HandleUdfException(owner, executionOptions, ex);

        // The failed check answer carries a code string that differs between the lookups in this
        // document, and the exception's full text goes along as detail.
        UdfCheckAnswer udfCheckAnswerNoConnect = new UdfCheckAnswer(false, "itgenuck222", "Error on execution.");

        return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, udfCheckAnswerNoConnect, $"{ex}");
      }
    }

    /// <summary>
    /// Same flow as GetVisionProjectInformation, but it reads BUBS_TAKEN_V and filters TAK_CODE on
    /// processCode, with a different code string in its catch.
    /// </summary>
    public object GetVisionProcessInformation(
      ExecutionOwner owner,
      ExecutionOptions executionOptions,
      string fieldName, string processCode, bool isNoValueNA, Draritix.Data.ResultAggregationMethod resultAggregationMethod)
    {
      ExecutionHints executionHints = null;

      try
      {
        UdfCheckAnswer udfCheckAnswer = IsInstalled(owner, executionOptions);
        if (!udfCheckAnswer.IsSuccess)
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, executionHints, udfCheckAnswer, null);
        }

        if (string.IsNullOrEmpty(fieldName))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, executionHints, null, null);
        }

        // Verification process code.
        //
        if (string.IsNullOrEmpty(processCode))
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingParameterValue, executionHints, null,
            $"processCode");

        // Maak query.
        //
        string tableName = "BUBS_TAKEN_V";

        Draritix.Data.EntityFieldCollection entityFields = UdfUtilities.GetEntityFieldsOfTable(
          owner,
          executionOptions,
          null,
          Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions), tableName);

        if (entityFields == null)
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, executionHints, null, null);

        // Maak query.
        //
        Draritix.Data.QueryObject query = new Draritix.Data.QueryObject();

        UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

        // Routine parameters.
        //
        query.FetchAll = true;

        if (!string.IsNullOrEmpty(processCode))
          query.AddFilter(owner, executionOptions, entityFields["TAK_CODE"],
            Draritix.Data.CompareOperator.Equals,
            processCode
          );

        string packageName = null;

        return UdfUtilities.GetResults(
          owner,
          executionOptions,
          packageName,
          entityFields,
          query,
          isNoValueNA,
          resultAggregationMethod,
          executionHints, fieldName
        );
      }
      catch (Exception ex)
      {
        UdfUtilities.HandleUdfException(owner, executionOptions, ex);

        UdfCheckAnswer udfCheckAnswerNoConnect = new UdfCheckAnswer(false, "itgenuck223", "Error on execution.");

        return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, udfCheckAnswerNoConnect, $"{ex}");
      }
    }

    /// <summary>
    /// True only when a DataContext and a connection manager exist, the manager is logged on, and
    /// its ultimate provider name is "OracleManaged". A null context or manager makes the ?. chain
    /// yield null, and == true turns that into false.
    /// </summary>
    public override bool IsUltimatelyConnected(ExecutionOwner owner, ExecutionOptions executionOptions)
    {
      Draritix.Data.ConnectionManager connectionManager = Draritix.Producer.Data.DataContext.Current?.GetConnectionManager(owner, executionOptions);

      return connectionManager?.IsLoggedOn == true &&
        (connectionManager.GetUltimateConnectionProviderName(owner, executionOptions) == "OracleManaged"
         || connectionManager.GetUltimateConnectionProviderName(owner, executionOptions) == "OracleManaged");
    }

    // singleton
    public static UdfDraritixVision Current
    {
      // Double-checked creation: the outer test skips the lock once the instance exists, and the
      // inner test stops a thread that waited on the lock from building a second instance.
      get
      {
        if (_current == null)
        {
          lock (_lock)
          {
            if (_current == null)
            {
              _current = new UdfDraritixVision();
            }
          }
        }

        return _current;
      }
    }
  }
}
