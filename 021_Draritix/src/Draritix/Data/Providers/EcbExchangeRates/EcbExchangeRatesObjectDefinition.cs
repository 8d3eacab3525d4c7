/*
 * Defines the metadata for one database object offered through the ECB exchange rates provider.
 * The constructor passes every descriptive, capability and performance argument unchanged to
 * ObjectDefinition. It keeps the one provider-specific value, the service URL, in
 * ServiceUrlForSelect after the base constructor has run.
 */
using System;

using Draritix.Basics;

namespace Draritix.Data.Providers.EcbExchangeRates
{
    /// <summary>
    /// Database table (or other database object) definition.
    /// </summary>
    public class EcbExchangeRatesObjectDefinition : ObjectDefinition
    {
        /// <summary>
        /// The base call keeps the same argument order, except that serviceUrl is held back and a
        /// null is inserted after parameters, so technicalDocumentation lands in the base's last
        /// slot. Reordering these parameters without matching the base call would silently shift
        /// values between same-typed arguments, such as the many strings.
        /// </summary>
        public EcbExchangeRatesObjectDefinition(
            GlobalState            owner,
            ExecutionOptions       executionOptions,
            string                 serviceUrl,
            string                 catalog,
            string                 schema,
            string                 name,
            string                 type,
            string                 description,
            string                 callSafeName,
            string                 primaryKeyField,
            string                 documentation,
            string                 labelSingular,
            string                 labelPlural,
            DateTime?              creationDate,
            DateTime?              lastUpdateDate,
            long?                  estimatedNumberOfRows,
            long?                  estimatedSizeBytes,
            bool                   canSelect,
            bool                   canInsert,
            bool                   canUpdate,
            bool                   canDelete,
            string                 shortName,
            string                 example,
            bool?                  valid,
            bool                   isPartitionSpecific,
            string                 labelList,
            double?                staticAverageAccessLatencyMs, 
            int?                   staticAverageFullScanRowsPerMinute, 
            int?                   staticAveragePointQueryRowsPerMinute, 
            int?                   staticAverageWriteRowsPerMinute,
            TableFunctionParameterList parameters,
            string                 technicalDocumentation
          )
          : base(owner, executionOptions, catalog, schema, name, type, description, callSafeName, primaryKeyField, documentation, labelSingular, labelPlural, creationDate, lastUpdateDate, estimatedNumberOfRows, estimatedSizeBytes, canSelect, canInsert, canUpdate, canDelete, shortName, example, valid, isPartitionSpecific, labelList, staticAverageAccessLatencyMs, staticAverageFullScanRowsPerMinute, staticAveragePointQueryRowsPerMinute, staticAverageWriteRowsPerMinute, parameters, null, technicalDocumentation)
        {
            // Runs after the base constructor, so base setup never sees this value; serviceUrl is
            // stored as given, including null.
            ServiceUrlForSelect = serviceUrl;
        }

        /// <summary>
        /// The private setter makes this class the only writer, and here it is assigned solely in
        /// the constructor.
        /// </summary>
        public string ServiceUrlForSelect { get; private set; }
    }
}
