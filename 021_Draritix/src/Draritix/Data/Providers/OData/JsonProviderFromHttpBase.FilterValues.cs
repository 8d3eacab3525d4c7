using System;
using System.Data.Common;
using System.Linq;
using System.Text.Json;
using System.Security;

using Draritix.Basics;

using Draritix.Data.Core;
using Draritix.Data.Providers;
using Draritix.Data.Providers.Http;

namespace Draritix.Data.Providers.OData
{
    /// <summary>
    ///   Provides access to a JSON REST service accessed over HTTP.
    ///   Upper layers use abstract base methods implemented by e.g. JsonProviderFromHttp.
    /// </summary>
    public abstract partial class JsonProviderFromHttpBase
                        : HttpBasedProvider
                        , IJsonConsumingProvider
    {
        /// <summary>
        /// Gives the value to send for a filter. valueReady false means the filter cannot be
        /// handled server side and has been logged. edmValue is null for IsNull, IsNotNull and
        /// IsEmpty.
        /// </summary>
        private (bool valueReady, string edmValue) GetODataEdmValueStringForFilter(
                GlobalState                            owner
              , ExecutionOptions                       executionOptions
              , SimpleFilter                           filter
              , JsonDatabaseColumnDefinition           fieldDefinition
              , JsonDatabaseColumnDefinitionCollection fields
              , string                                 dataObject
              )
        {
            bool   valueReady;
            string edmValue;

            // These operators have no comparison value, so a null edmValue still counts as ready.
            if (filter.CompareOperator == CompareOperator.IsNull ||
                filter.CompareOperator == CompareOperator.IsNull ||
                filter.CompareOperator == CompareOperator.NullOrWhiteSpace)
            {
                edmValue   = null;
                valueReady = true;
            }
            else
            {
                // The compared value may itself be a column, as in a field-to-field comparison.
                // Then the service gets a field name instead of a literal.
                DatabaseColumn filterAsEntityField = filter.Value as DatabaseColumn;

                if (filterAsEntityField != null)
                {
                    // The match is on the unqualified name, ignoring case. If several fields
                    // match, the first one wins.
                    DatabaseColumn referencedEntityField = fields.Fields

                                                                 .FirstOrDefault(i => String.Equals(i.Name, filterAsEntityField.MostUnqualifiedName, StringComparison.OrdinalIgnoreCase))
                                                             as DatabaseColumn;

                    // An unknown field does not throw. The filter is left out of the server-side
                    // query and a warning is logged.
                    if (referencedEntityField == null)
                    {
                        DraritixTrace
                            .WriteLine(owner, executionOptions,
                                             $"Skipping field '{filterAsEntityField.MostUnqualifiedName}' for server-side filtering, since the associated entity field can not be found in the object '{dataObject}'.",
                                       "itgenoda685",
                                       LoggingLevel.Warning,
                                       providerName: this.Name
                                      );


                        edmValue   = null;
                        valueReady = false;
                    }
                    else if (!referencedEntityField.CanFilterServerSide)
                    {
                        DraritixTrace
                            .WriteLine(owner, executionOptions,
                                             $"Skipping field '{filterAsEntityField.MostUnqualifiedName}' for server-side filtering, since the associated entity field can not be used for filtering on the object '{dataObject}'.",
                                       "itgenoda686",
                                       LoggingLevel.Warning,
                                       providerName: this.Name
                                      );

                        edmValue   = null;
                        valueReady = false;
                    }
                    else
                    {
                        // Returns the name as spelled in the fields collection, not as written in
                        // the filter.
                        edmValue   = referencedEntityField.Name;
                        valueReady = true;
                    }
                }
                else
                {
                    // A literal is converted with the type, length, padding and format of the
                    // filtered field (fieldDefinition), not of any referenced column. valueReady
                    // is always true on this path.
                    edmValue = ConvertValueToEdmTypeValue(owner, executionOptions, filter.Value,
                                                          fieldDefinition.DotnetDataTypeChecked,
                                                          fieldDefinition.NameWithOrigin,
                                                          fieldDefinition.MinimumLengthCharacters,
                                                          fieldDefinition.MinimumLengthPadding,
                                                          fieldDefinition.DataFormat
                                                         );

                    valueReady = true;
                }
            }

            return (valueReady, edmValue);
        }

        /// <summary>
        ///   Indicates whether the field can be checked for being NULL server side.
        /// </summary>
        /// <param name="owner">Owner of the executor.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="fieldDefinition">Definition of a field.</param>
        /// <param name="dataObject">Data object (for logging purposes).</param>
        /// <returns>Whether a search is possible.</returns>
        protected virtual bool CanFilterAgainstNullServerSide(
                GlobalState                  owner
              , ExecutionOptions             executionOptions
              , JsonDatabaseColumnDefinition fieldDefinition
              , string                       dataObject
              )
        {
            // By default every field may be tested for NULL on the server. Providers whose service
            // cannot do this override it.
            return true;
        }

        /// <summary>
        ///   Indicates whether the simple filter can be converted into a server side filter given a field definition.
        /// </summary>
        /// <param name="owner">Owner of the executor.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="filter">Filter to roll using HTTP GET server side.</param>
        /// <param name="fieldDefinition">Definition of a field.</param>
        /// <param name="dataObject">Data object (for logging purposes).</param>
        /// <returns>Whether a search is possible.</returns>
        protected virtual bool CanFilterServerSide(
                GlobalState                  owner
              , ExecutionOptions             executionOptions
              , SimpleFilter                 filter
              , JsonDatabaseColumnDefinition fieldDefinition
              , string                       dataObject
              )
        {
            // The default decides on the field alone and ignores the filter's operator and value.
            return fieldDefinition.CanFilterServerSide;
        }

        /// <summary>
        ///   Indication whether the exception which was caused by aggregation should be answered by instead reading all
        ///   records.
        /// </summary>
        /// <param name="owner">Owner of the executor.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="exception">An exception raised while getting response from a server.</param>
        /// <returns>Whether to try again reading all records.</returns>
        protected virtual bool IsAggregateRefusalAnsweredByReadingRows(
                GlobalState      owner
              , ExecutionOptions executionOptions
              , Exception        exception
              )
        {
            // The default is false, so a refused aggregation is not retried by reading all records
            // unless a provider overrides this.
            return false;
        }
    }
}
