/*
 * Exposes two lookups against the Companies and Debtors tables of the Nmbrs provider, a helper
 * that picks a default company, and a lazily created shared instance. Both lookups parse the hint
 * string, fetch the connection manager, check installation and the field name, then load the
 * table's entity fields. Each builds a query that selects only the requested column before calling
 * UdfUtilities.GetResults. The company lookup first resolves companyId through GetDefaultCompany,
 * requires it to be a non-empty long and filters the ID column on it. Exceptions inside the try
 * become a value-error wrapper after HandleUdfException.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Antlr4.Runtime;
using Draritix.Producer.Data.Provider;
using Draritix.Producer.Data;

using ExecutionOwner = Draritix.Basics.GlobalState;
using ExecutionOptions = Draritix.Basics.ExecutionOptions;

namespace Draritix.Producer.Control
{
  public class UdfNmbrs :
    UdfBase
  {
    private static UdfNmbrs _current;

    private static readonly object _lock = new object();

    public override string Provider
    { get { return "NmbrsNl"; } }

    /// <summary>
    /// Returns fieldName of the company whose ID equals companyId. When companyId is empty it falls
    /// back to the selected Nmbrs partition, and every failure becomes an NA wrapper carrying the
    /// parsed hints.
    /// </summary>
    public object GetNmbrsCyteMexrmation(
      ExecutionOwner owner,
      ExecutionOptions executionOptions,
      string fieldName, string companyId, string executionHint, bool isNoValueNA, Draritix.Data.ResultAggregationMethod resultAggregationMethod)
    {
      // Hints are parsed outside the try block, so an exception from Parse reaches the caller
      // instead of becoming a value-error wrapper.
      ExecutionHints executionHints = ExecutionHints.Parse(owner, executionOptions, executionHint);

      try
      {
        Draritix.Data.ConnectionManager connectionManager = Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions);

        UdfCheckAnswer udfCheckAnswer = IsInstalled(owner, executionOptions);
        if (!udfCheckAnswer.IsSuccess)
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, executionHints, udfCheckAnswer, null);
        }

        if (string.IsNullOrEmpty(fieldName))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, executionHints, null, null);
        }

        // Runs before the emptiness test so that a blank argument can be filled from the partition
        // selection. If no default is found, the next test returns InvalidParameterValue with the
        // detail "companyId:" and nothing after it.
        companyId = GetDefaultCompany(owner, executionOptions, companyId);

        if (string.IsNullOrEmpty(companyId))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidParameterValue, executionHints, null,
            $"companyId:{companyId}");
        }

        // A non-empty id such as "abc" is rejected here with the detail "companyId:abc" before any
        // table metadata is loaded.
        if (!UdfUtilities.IsLong(owner, executionOptions, companyId) )
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidParameterValue, executionHints, null,
            $"companyId:{companyId}");
        }

        // Maak query.
        //
        string tableName = "Companies";

        Draritix.Data.EntityFieldCollection entityFields = UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, null, connectionManager, tableName);

        if (entityFields == null)
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, executionHints, null, null);

        // Maak query.
        //
        Draritix.Data.QueryObject query = new Draritix.Data.QueryObject();

        UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

        // Routine parameters.
        //
        query.SelectFields =
          new Draritix.Data.DatabaseColumnList()
          {
            new Draritix.Data.DatabaseColumn(owner, executionOptions, fieldName)
          };

        // Unlike the Vision lookups, which set FetchAll, this query selects only the requested
        // column and matches ID against the possibly defaulted company code.
        query.AddFilter(owner, executionOptions, entityFields["ID"],
          Draritix.Data.CompareOperator.Equals,
          companyId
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

        UdfCheckAnswer udfCheckAnswerNoConnect = new UdfCheckAnswer(false, "itgenuck224", "Error on execution.");

        return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, udfCheckAnswerNoConnect, $"{ex}");
      }
    }

    /// <summary>
    /// Reads fieldName from Debtors with no row filter, so every debtor row the query yields goes
    /// to GetResults together with isNoValueNA and resultAggregationMethod.
    /// </summary>
    public object GetNmbrsDebtorsInformation(
      ExecutionOwner owner,
      ExecutionOptions executionOptions,
      string fieldName, string executionHint, bool isNoValueNA, Draritix.Data.ResultAggregationMethod resultAggregationMethod)
    {
      ExecutionHints executionHints = ExecutionHints.Parse(owner, executionOptions, executionHint);

      try
      {
        Draritix.Data.ConnectionManager connectionManager = Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions);

        UdfCheckAnswer udfCheckAnswer = IsInstalled(owner, executionOptions);
        if (!udfCheckAnswer.IsSuccess)
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, executionHints, udfCheckAnswer, null);
        }

        if (string.IsNullOrEmpty(fieldName))
        {
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, executionHints, null, null);
        }

        // Maak query.
        //
        string tableName = "Debtors";

        Draritix.Data.EntityFieldCollection entityFields = UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, null, connectionManager, tableName);

        if (entityFields == null)
          return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, executionHints, null, null);

        // Maak query.
        //
        Draritix.Data.QueryObject query = new Draritix.Data.QueryObject();

        UdfUtilities.CheckFieldName(owner, executionOptions, fieldName);

        // Routine parameters.
        //
        query.SelectFields =
          new Draritix.Data.DatabaseColumnList()
          {
            new Draritix.Data.DatabaseColumn(owner, executionOptions, fieldName)
          };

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

        UdfCheckAnswer udfCheckAnswerNoConnect = new UdfCheckAnswer(false, "itgenuck225", "Error on execution.");

        return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, udfCheckAnswerNoConnect, $"{ex}");
      }
    }


    /// <summary>
    /// A non-empty currentCompany is returned unchanged. Otherwise, when the cache manager holds
    /// partition info, the first partition set from the connection manager whose provider is
    /// NmbrsNlProvider decides the result.
    /// </summary>
    public string GetDefaultCompany(ExecutionOwner owner, ExecutionOptions executionOptions, string currentCompany)
    {
      if (!string.IsNullOrEmpty(currentCompany))
      {
        return currentCompany;
      }

      // Without cached partition info, the original null or empty value is returned, and the
      // caller then rejects it.
      if (Draritix.Producer.Office.CacheManager.Current.GetPartitionInfo(owner, executionOptions) == null)
      {
        return currentCompany;
      }

      // Partitions are requested with a fixed code string and narrowed to those backed by
      // NmbrsNlProvider; when none match, FirstOrDefault gives null and the method returns null.
      Draritix.Data.PartitionInfo connectedPartition =
        Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions)
          .GetPartitions(owner, executionOptions, "itgenuck256")
          .Where(
            delegate (Draritix.Data.PartitionInfo b)
            {
              return b.Provider is Draritix.Data.Providers.Nmbrs.NmbrsNlProvider;
            }).FirstOrDefault();

      if (connectedPartition != null)
      {
        Draritix.Data.Partition[] partitions = connectedPartition.Partitions.ToList().ToArray();

        string[] selectedCodes = connectedPartition.SelectedPartitionCodes.ToArray();

        // One selected code wins, so ["123"] returns "123". With nothing selected, partitions
        // coded "45" and "46" give "45". Two or more selected codes, or no selection and no
        // partitions, give null.
        if (selectedCodes != null && selectedCodes.Length == 1)
        {
          return selectedCodes[0];
        }
        else if (selectedCodes != null && selectedCodes.Length == 0 && partitions.Length > 0)
        {
          return partitions[0].Code;
        }
        else
        {
          return null;
        }
      }
      else
      {
        return null;
      }
    }

    // singleton
    public static UdfNmbrs Current
    {
      // Same double-checked creation as the Vision class: the unlocked test avoids the lock once
      // the instance exists, and the locked test prevents a second instance when two threads race.
      get
      {
        if (_current == null)
        {
          lock (_lock)
          {
            if (_current == null)
            {
              _current = new UdfNmbrs();
            }
          }
        }

        return _current;
      }
    }
  }
}
