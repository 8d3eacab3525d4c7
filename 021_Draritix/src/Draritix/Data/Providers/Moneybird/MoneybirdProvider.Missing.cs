using System.Collections.Generic;
using System.Text.Json.Nodes;
using System.Threading;
using Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Moneybird
{
    /// <summary>
    /// Members of the provider that its fragments use and that no file declares, written from their callers.
    /// </summary>
    public partial class MoneybirdProvider
    {
        /// <summary>
        /// The key:value terms of the filter parameter of a request, in the order they are sent (BuildFilterParameter, ReplaceTerm).
        /// </summary>
        private struct FilterTerms
        {
            internal List<KeyValuePair<string, string>> terms;
        }

        /// <summary>
        /// The descriptors of Moneybird's tables (schema, name, kind, path, parameters, keys, write commands, parent): in no
        /// file, so no table is registered. The columns of the tables (AddFieldFromDescriptor) are in no file either.
        /// </summary>
        private static readonly TableDescriptor[] tableDescriptors = [];

        /// <summary>
        /// Registers a table for each descriptor, parents before their nested tables (RegisterDataContainerMetadata).
        /// </summary>
        private void DeclareNestedTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
        {
            foreach (TableDescriptor descriptor in tableDescriptors)
            {
                RegisterObjectDefinition(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, descriptor);
            }
        }

        /// <summary>
        /// The rows of a table, a page at a time (FetchDataOnePartition): its records as EnumerateChildTable produces them.
        /// </summary>
        private IEnumerable<NamedArray> ReadRecords(Discretion.RequestContext request, List<JsonWalkInfo> allFieldTypes, JsonDatabaseColumnDefinitionCollection fields, string serviceUrl, string partitionCode, HashSet<string> selectFields, NamedArrayPool namedArrayPool)
        {
            List<JsonObject> records = new List<JsonObject>();

            foreach (JsonObject record in EnumerateChildTable(request))
            {
                records.Add(record.Parent == null ? record : record.DeepClone().AsObject());

                if (records.Count == PageSize)
                {
                    foreach (NamedArray namedArray in ConvertJsonToNamedArrays(request, records, allFieldTypes, fields, serviceUrl, partitionCode, selectFields, namedArrayPool))
                    {
                        yield return namedArray;
                    }

                    records = new List<JsonObject>();
                }
            }

            foreach (NamedArray namedArray in ConvertJsonToNamedArrays(request, records, allFieldTypes, fields, serviceUrl, partitionCode, selectFields, namedArrayPool))
            {
                yield return namedArray;
            }
        }

        /// <summary>
        /// The records of a table read one id at a time: which ids a table of this kind reads is in no file, so it fails
        /// with the error of a kind without producer (ProduceObjects).
        /// </summary>
        private IEnumerable<JsonObject> EnumerateForEachId(Discretion.RequestContext request)
        {
            throw new DraritixSystemException(request.GlobalState, request.ExecutionOptions, "itgenmbd022", $"The read kind '{request.Settings.Context}' of '{request.Settings.TableName}' has no producer.");
        }

        /// <summary>
        /// Requests of one kind (report requests or the others) wait until the moment Moneybird gives
        /// (DelayBeforeRequestWhenRequired reads it); a later moment already set stays.
        /// </summary>
        private static void PauseReportRequestsUntil(System.DateTime untilUtc, bool isReport)
        {
            ref long ticks = ref isReport ? ref nextAllowedTicks : ref lastRequestTicks;

            for (long current = Interlocked.Read(ref ticks); current < untilUtc.Ticks; current = Interlocked.Read(ref ticks))
            {
                if (Interlocked.CompareExchange(ref ticks, untilUtc.Ticks, current) == current)
                {
                    break;
                }
            }
        }
    }
}
