/*
 * Exposes spreadsheet functions about the producer itself through one lazily created shared
 * instance. GetProducerApplicationInformation first requires a loaded model and an open
 * connection. It then validates its field name and application code, loads the field list of an
 * applications entity, and filters that entity on the code. UdfUtilities.GetResults turns the
 * query into a value, and any failure becomes an NA or value error wrapper rather than a thrown
 * exception. IsUltimatelyConnected reports whether the current connection is logged on and ends at
 * an OracleManaged provider.
 */
using System;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Control.Integration;
using Draritix.Producer.Data;

namespace Draritix.Producer.Control;

/// <summary>
/// User-defined functions for Draritix Producer on itself.
/// </summary>
public class UdfDraritixProducer
    : UdfBase
{
    /// <summary>
    /// Backing field for Current; stays null until Current is first read, then holds the single
    /// shared instance.
    /// </summary>
    private static UdfDraritixProducer instance;

    /// <summary>
    /// Guards creation of the instance so that threads reading Current at the same moment build
    /// only one object.
    /// </summary>
    private static readonly Object _lock = new Object();

    /// <summary>
    /// Gets the provider for which the UDFs are useful.
    /// </summary>
    public override string Provider
    {
        get
        {
            // Returns null, so this family reports no provider name, whereas UdfGeneric names one.
            return null;
        }
    }

    /// <summary>
    /// Gets the producer application information.
    /// </summary>
    public object GetProducerApplicationInformation(GlobalState owner, ExecutionOptions executionOptions, string fieldName, string applicationCode, bool isNoValueNA, ResultAggregationMethod resultAggregationMethod)
    {
        // Never assigned, so every error wrapper and GetResults below receive null hints.
        ExecutionHints executionHints = null;

        try
        {
            // Checked before any argument, so a missing model or connection wins over a bad field
            // name; the check result is forwarded so its failure details travel with the NA.
            var model = UdfUtilities.HasModelDataContextAndConnected(owner, executionOptions);

            if (!model.IsSuccess)
            {
                return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.NoModelAndOpenConnection, executionHints, model);
            }

            if (String.IsNullOrEmpty(fieldName))
            {
                return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingFieldName, executionHints);
            }

            if (String.IsNullOrEmpty(applicationCode))
            {
                return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.InvalidParameterValue, executionHints, null, "applicationCode:" + applicationCode);
            }

            // The entity whose fields are loaded; the filter below needs it to have an APN_CODE
            // field.
            string entityName = "FENLADEX_APPLICATIONS_V";

            // A null field collection sends control to the MissingEntityFields NA in the else
            // branch.
            EntityFieldCollection pb = UdfUtilities.GetEntityFieldsOfTable(owner, executionOptions, null,DataContext.Current.GetConnectionManager(owner, executionOptions), entityName);

            if (pb is not null)
            {
                var fo = new QueryObject();


                // Any exception raised while checking the field name lands in the catch below and
                // becomes a value error.
                UdfUtilities.CheckFieldName(owner, executionOptions,fieldName);

                fo.FetchAll = true; // Don't perform an arbarary selection.

                if (!String.IsNullOrEmpty(applicationCode))
                {
                    // Equality filter, so an application code of "X1" keeps only rows whose
                    // APN_CODE is "X1"; GetResults then reduces the matching rows using
                    // isNoValueNA and resultAggregationMethod.
                    fo.AddFilter(owner, executionOptions, pb["APN_CODE"], CompareOperator.Equals, applicationCode);
                }


                // No extra SQL condition is passed, so the query object alone filters the rows.
                string? sqlWhereClauseCondition = null;

                return UdfUtilities.GetResults(owner, executionOptions, sqlWhereClauseCondition, pb, fo, isNoValueNA, resultAggregationMethod, executionHints, fieldName, null);
            }
            else
            {
                return UdfUtilities.GetExcelErrorWrapperNA(owner, executionOptions, NAOrigin.MissingEntityFields, executionHints);
            }
        }
        catch (Exception ex)
        {
            // The exception is logged first, then returned as a value error that carries the full
            // exception text, so the caller never sees a thrown exception.
            UdfUtilities.HandleUdfException(owner, executionOptions, ex);

            return UdfUtilities.GetExcelErrorWrapperValue(owner, executionOptions, ErrOrigin.Exception, executionHints, new UdfCheckAnswer(false, "itgenuck221", "Error on execution."), string.Format("{0}", ex));
        }
    }

    /// <summary>
    /// Gets whether the producer is ultimately connected to an Oracle database.
    /// </summary>
    public bool IsUltimatelyConnected(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The null-conditional chain yields a null manager when there is no data context, and the
        // method then returns false instead of throwing.
        ConnectionManager? cm = DataContext.Current?.GetConnectionManager(owner, executionOptions);

        // Short-circuit order matters: the provider name is only requested once IsLoggedOn is
        // true, and at that point cm is known to be non-null.
        return (cm?.IsLoggedOn ?? false) &&
               (cm.GetUltimateConnectionProviderName(owner, executionOptions) == "OracleManaged" ||
                cm.GetUltimateConnectionProviderName(owner, executionOptions) == "OracleManaged");
    }

    /// <summary>
    /// Gets the singleton of this UDF family.
    /// </summary>
    public static UdfDraritixProducer Current
    {
        get
        {
            // Double-checked locking: this outer test skips the lock once the instance exists, and
            // the inner test inside the lock stops a second thread from creating another one.
            if (instance == null)
            {
                lock (_lock)
                {
                    if (instance == null)
                    {
                        instance = new UdfDraritixProducer();
                    }
                }
            }
            return instance;
        }
    }
}
