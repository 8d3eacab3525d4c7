/*
 * Looks up which feature ids an Exact Online division has enabled and loads, once per provider
 * instance, the list of system divisions. Both methods fetch data through RestProvider, add the
 * division code and other context to any exception's Data before rethrowing it, and report empty
 * results differently. The feature lookup builds an OData filter from the requested ids and
 * retries once with minimum cache settings. The division list is loaded under partitionLock by
 * trying fixed partitions and then the preferred division, sorted by code, and reused on later
 * calls.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.ExactOnline;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Padi.Vies;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// Data providers for Exact Online via its HTTP(S) REST.
    /// </summary>
    public partial class ExactOnlineProvider : IConnectionDataProvider, IDataProvider, DrabeDexProvider, Draritix.Basics.IBasicProviderInfo, IDmlProvider, ISupportsOAuth, IDocumentManagement, IPreemptiveLoadSource, IFileManagementProvider, IFileManagementWebAddressProvider
    {
        /// <summary>
        /// Turns each id into "id (enum name)" joined by commas, and a null array into an empty
        /// string; an id without a matching enum member prints its number twice, such as "42 (42)".
        /// </summary>
        private static string FormatFeatureIds(int[] features) => 
            string.Join(", ", (features ?? Array.Empty<int>()).Select(u => $"{u} ({((ExactOnlineAvailableFeatures)u)})"));

        /// <summary>
        /// Determines the available features for the given division.
        /// </summary>
        /// <remarks>
        /// Use features filter for targeted selection (see https://start.exactonline.nl/docs/HlpRestAPIResourcesDetails.aspx?name=System-AvailableFeatures).
        /// </remarks>
        /// <param name="divisionCode">The division to determine the features for.</param>
        /// <param name="filter">Features to determine. Pass null to retrieve all features.</param>
        /// <returns>Features available for the given division.</returns>
        internal int[] GetAvailableFeatureIds(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string divisionCode, int[] filter = null)
        {
            // Everything below, including exceptions thrown here on purpose, passes through the
            // catch at the end, which tags the exception with the filter and division code.
            try
            {
                // The division code becomes a path segment of the URI, so a null or empty code
                // would produce an invalid path.
                if (string.IsNullOrEmpty(divisionCode))
                {
                    throw new DraritixSystemException(owner,executionOptions,"itgeneor147", "Missing division to determine features for.");
                }

                StringBuilder sbFeaturesExpression = new StringBuilder(256);
                sbFeaturesExpression.Append($"/api/v1/{divisionCode}/system/AvailableFeatures");

                // A null or empty filter leaves the query string off, so every feature of the
                // division is returned.
                if (filter != null 
                  && filter.Length > 0
                   ) {
                    sbFeaturesExpression.Append("?$filter=");

                    // Ids are joined with "+or+" (URL-encoded spaces), so filter [1020, 1030]
                    // gives "?$filter=ID+eq+1020+or+ID+eq+1030".
                    bool isFirst = true;

                    foreach (int feature in filter)
                    {
                        if (isFirst)
                        {
                            isFirst = false;
                        }
                        else
                        {
                            sbFeaturesExpression.Append("+or+");
                        }

                        sbFeaturesExpression.Append("ID+eq+");
                        sbFeaturesExpression.Append(feature);
                    }
                }

                string uri = 
                    sbFeaturesExpression.ToString();

                ParameterList parameters = null;

                QueryObject query = null;

                // The first attempt uses the provider's metadata cache settings merged into a
                // temporary cache that honours whether the source is public.
                CacheSettings metadataCacheSettings =
                    RestProvider.GetMetadataCacheSettings(owner, executionOptions).CloneAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource);

                Exact.Web.Api.Models.SystemAvailableFeatures.RootObject rootObject;

                try
                {
                    rootObject = RestProvider
                        .GetAndDeserializeJson<Exact.Web.Api.Models.SystemAvailableFeatures.RootObject>(owner, executionOptions, sqlExecutionStep, uri, null,
                             query, divisionCode, metadataCacheSettings, true, false, parameters, out ExecutionStatistics _, 
                             "ExactOnlineREST.System.AvailableFeatures");
                }
                catch (Exception ex)
                {
                    try
                    {
                        // On any failure the call is repeated once with the minimum metadata cache
                        // settings instead of the merged ones.
                        metadataCacheSettings =
                            GetMinimumMetadataCacheSettings(owner, executionOptions);

                        rootObject = RestProvider
                            .GetAndDeserializeJson<Exact.Web.Api.Models.SystemAvailableFeatures.RootObject>(owner, executionOptions, sqlExecutionStep, uri, null,
                                 query, divisionCode, metadataCacheSettings, true, false, parameters, out ExecutionStatistics _, 
                                 "ExactOnlineREST.System.AvailableFeatures");
                    }
                    catch (Exception)
                    {
                        // If the retry also fails, the user gets a translated validation message,
                        // and the inner exception is the first failure, not the retry's.
                        throw new ValidationException(owner,executionOptions,"itgeneor232", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor232_user_message"), innerException: ex);
                    }
                }

                // A null response counts as "no features" and returns an empty array.
                if (rootObject == null)
                {
                    return Array.Empty<int>();
                }

                // By contrast, a response without Data or Rows counts as malformed and throws.
                List<Exact.Web.Api.Models.SystemAvailableFeatures.Result> rows = rootObject.Data?.Rows;

                if (rows == null)
                {
                    throw new DraritixSystemException(owner,executionOptions,"itgeneor912","Missing rows of system available features.");

                }

                // Only the ids are returned, in the order the service sent them.
                return rows.Select(u => u.ID).ToArray();

            }
            catch (Exception e)
            {
                string featureCodes = StringifyFormat.JoinNull(", ", filter);
                
                // AddOrKeepUntyped is used, so a key already set deeper in the call chain is kept
                // rather than replaced.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-get-available-features-filters", featureCodes);
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-get-available-features-division-code", divisionCode);
                
                // A bare throw rethrows the original exception with its stack trace intact.
                throw;
            }
        }
        
        /// <summary>
        /// Returns the shared, sorted division list, loading it on the first call only; on later
        /// calls preferredDivisionCode and metadataCacheSettingsForced have no effect on the
        /// result.
        /// </summary>
        private List<Exact.Web.Api.Models.SystemDivision.Row> GetSystemDivisions(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            ObjectDefinition objectDefinition, string preferredDivisionCode, CacheSettings metadataCacheSettingsForced)
        {
            try
            {
                // Double-checked locking: the unlocked check skips the lock once the list is
                // loaded, and the second check inside stops a thread that waited on the lock from
                // loading it again.
                if (SystemDivisionRows == null)
                {
                    lock (partitionLock)
                    {
                        if (SystemDivisionRows == null)
                        {
                            // First partition 1, then 25370, then 241070.
                            IEnumerable<string> partitions =
                                new System.Collections.ObjectModel.ReadOnlyCollection<string>(new[] { "1", "25370", "241070" });

                            // Append returns a new sequence, so the preferred division is tried
                            // last, after the fixed partitions.
                            if (!String.IsNullOrEmpty(preferredDivisionCode))
                            {
                                partitions = partitions.Append(preferredDivisionCode);
                            }

                            Exception lastException = null;
                            List<Exact.Web.Api.Models.SystemDivision.Row> systemDivisionsList = null;

                            // Partitions are tried in order until one returns a non-null list; a
                            // failure on one partition only moves on to the next.
                            foreach (string currentPartitionCode in partitions)
                            {
                                try
                                {
                                    systemDivisionsList = GetSystemDivisionsUnlocked(owner, executionOptions,
                                        sqlExecutionStep,
                                        currentPartitionCode, metadataCacheSettingsForced);
                                }
                                catch (Exception e)
                                {
                                    // A failed partition is logged at Info level only, because a
                                    // later partition may still succeed.
                                    DraritixTrace.WriteLine(owner, executionOptions,
                                        $"Retrieval of system divisions through partition failed: {e}",
                                        "itgeneor550", LoggingLevel.Info, partitionCode:currentPartitionCode);
                                    
                                    lastException =
                                        e;

                                }

                                if (systemDivisionsList != null)
                                {
                                    // Success.
                                    break;
                                }
                            }
                            
                            // When every attempt failed, the most recent exception is thrown; the
                            // translated SQL exception covers the case where each attempt returned
                            // null without throwing.
                            if (systemDivisionsList == null)
                            {
                                if (lastException != null)
                                {
                                    throw lastException;
                                }
                                
                                throw new DraritixSqlException(owner,executionOptions,"itgeneor561", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor561_msg"));
                            }

                            // Sorting by Code happens before the field is assigned, so readers
                            // outside the lock never see the list in its unsorted order.
                            systemDivisionsList.Sort((u, v) => Comparer<int>.Default.Compare(u.Code, v.Code));

                            SystemDivisionRows =
                                systemDivisionsList;
                        }
                    }
                }

                // Shareable properties of all rows are registered on every call, not only on the
                // call that loads the list.
                SparseArraySharedObjects.RegisterCommonObjects(
                    owner,executionOptions,
                    SystemDivisionRows
                        .SelectMany(u => u.ShareableProperties)
                    );

                return
                    SystemDivisionRows;
            } 
            catch (Exception e)
            {
                // The table name is added only when an object definition is supplied; otherwise a
                // null value is attached.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-get-system-divisions-table-name", objectDefinition?.GetFullQualifiedName(owner,executionOptions,sqlExecutionStep));
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-get-system-divisions-division-code", preferredDivisionCode);

                throw;
            }
        }
    }
}
