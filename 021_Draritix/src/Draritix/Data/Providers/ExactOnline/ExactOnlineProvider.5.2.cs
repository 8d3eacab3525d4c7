/*
 * Queries two system endpoints of the Exact Online REST API for a given division.
 * GetAvailableFeatures builds an AvailableFeatures URL with an optional OData ID filter and
 * fetches it with metadata cache settings. If that call fails, it retries once with other cache
 * settings and returns the feature IDs. GetSystemDivisions first fetches the division count,
 * re-checking a cached count, then loads the full division map. It refetches the map without
 * caching when the map size disagrees with the count. It then logs totals per status, requires at
 * least one active division, and replaces an account's initial partitions that are not active with
 * the first active code in sort order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline
{
	/// <summary>
	/// ADO.NET data provider for Exact Online.
	/// </summary>
	public partial class ExactOnlineProvider : IConnectionDataProvider, ISupportsOAuth, IDocumentManagement
	{
		/// <summary>
		/// Returns the feature IDs enabled for the division. On any failure the exception gets the
		/// joined filter and the division code added to its Data and is rethrown.
		/// </summary>
		internal int[] GetAvailableFeatures(GlobalState owner, ExecutionOptions executionOptions,
			SqlExecutionStep sqlExecutionStep,
			string                                         divisionCode,
			int[]                                          filter = null)
		{
			try
			{
				// This throw is also caught by the outer catch, so even a missing division ends up
				// annotated.
				if (string.IsNullOrEmpty(divisionCode))
				{
					throw new DraritixSystemException(owner, executionOptions, "itgeneor147", "Missing division to determine features for.");
				}

				var sb = new StringBuilder(256);

				sb.Append($"/api/v1/{divisionCode}/system/AvailableFeatures");

				// Spaces are written as "+" in the query. For example, filter {10, 25} yields
				// "?$filter=ID+eq+10+or+ID+eq+25". A null or empty filter requests every feature
				// of the division.
				if (filter != null &&
				    filter.Length > 0)
				{
					sb.Append("?$filter=");

					// The flag puts "+or+" only between terms, never before the first.
					var first = true;

					foreach (var feature in filter)
					{
						if (first)
						{
							first = false;
						}
						else
						{
							sb.Append("+or+");
						}

						sb.Append("ID+eq+");
						sb.Append(feature);
					}
				}

				var url = sb.ToString();

				ParameterList        methodParameters = null;
				QueryObject          resultSetFilter = null;
				Exact.Web.Api.Models.SystemAvailableFeatures.RootObject
				                     featureModel;

				// The first attempt uses the provider's metadata cache settings merged with the
				// Permanent cache type.
				var predefineAsLarge =
					RestProvider.GetMetadataCacheSettings(owner, executionOptions)
					            .CloneAndMerge(owner, executionOptions, CacheType.Permanent, IsPublicDataSource);

				try
				{
					featureModel =
						RestProvider.GetAndDeserializeJson<Exact.Web.Api.Models.SystemAvailableFeatures.RootObject>(
							owner,
							executionOptions,
							sqlExecutionStep,
							url,
							null,
							resultSetFilter,
							divisionCode,
							predefineAsLarge,
							true,
							false,
							methodParameters,
							out _,
							"ExactOnlineREST.System.AvailableFeatures");
				}
				catch (Exception e)
				{
					// The retry uses the predefined metadata cache settings. If it fails too, the
					// ValidationException wraps the first attempt's exception e, not the retry's.
					try
					{
						var predefineAsLargerOnError = GetMetadataCachePredefinedAs(owner, executionOptions);

						featureModel =
							RestProvider.GetAndDeserializeJson<Exact.Web.Api.Models.SystemAvailableFeatures.RootObject>(
								owner,
								executionOptions,
								sqlExecutionStep,
								url,
								null,
								resultSetFilter,
								divisionCode,
								predefineAsLargerOnError,
								true,
								false,
								methodParameters, out var _,
								"ExactOnlineREST.System.AvailableFeatures");
					}
					catch (Exception)
					{
						throw new ValidationException(
							owner,
							executionOptions,
							"itgeneor232",
							Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor232_user_message"),
							innerException: e);
					}
				}

				// A null model gives an empty result instead of an error.
				if (featureModel == null)
				{
					return Array.Empty<int>();
				}

				// IDs are returned in the order the response rows arrive.
				return featureModel.Data.Rows.Select(r => r.ID).ToArray();
			}
			catch (Exception e)
			{
				// The rethrow keeps the original stack trace and also covers the
				// ValidationException raised above.
				var jsonFilter =
					StringifyFormat.JoinNull(", ", filter);

				e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-get-available-features-filters",
				                  jsonFilter);
				e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exact-get-available-features-division-code",
				                  divisionCode);

				throw;
			}
		}

		/// <summary>
		/// Returns the active divisions. When metadataCacheSettingsForced is non-null it replaces
		/// every cache setting below except the refetch after a count mismatch, which uses
		/// zero-minute settings.
		/// </summary>
		private List<Exact.Web.Api.Models.SystemDivision.Row> GetSystemDivisions(GlobalState owner,
			ExecutionOptions executionOptions,
			SqlExecutionStep sqlExecutionStep,
			string divisionCode,
			CacheSettings metadataCacheSettingsForced)
		{
			QueryObject resultSetFilter = null;
			string sqlTableNameOnError = null;

			var cloudName   = DataContainerId;
			// $top=0 with $inlinecount=allpages asks only for the total count, with no division
			// rows.
			var url         = "/api/v1/" + divisionCode + "/system/Divisions?$top=0&$inlinecount=allpages";
			var countRecord =
				RestProvider.GetAndDeserializeJson<Exact.Web.Api.Models.SystemDivisionCountOnly.RootObject>(owner,
					executionOptions,
					sqlExecutionStep,
					url,
					null,
					out var countStatistics,
					out var countErrorInstructions,
					null,
					resultSetFilter,
					divisionCode,
					metadataCacheSettingsForced ?? PredefinedCacheSettings.AllUserEnabledMax1HourSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Permanent, IsPublicDataSource),
					true,
					false,
					"application/json",
					"ExactOnlineREST.System.SystemDivisions.Count",
					sqlTableNameOnError,
					null,
					true,
					null);
			// A missing response or Data stops here, attaching any exception the error
			// instructions can build.
			if (countRecord == null || countRecord.Data == null) {
				throw new DraritixSystemException(owner, executionOptions, "itgeneor544", "Could not retrieve list of system divisions.", innerException: countErrorInstructions?.GetException(owner, executionOptions, null));
			}

			var expectedCount = countRecord.Data.Count;

			// A cached count is fetched again with at most five-minute caching only when it is 200
			// or fewer. For example, a cached 150 is re-requested while a cached 350 is used as
			// is.
			if (countStatistics != null && countStatistics.FromCache)
			{
				if (expectedCount <= 200)
				{
					var recountCacheSettings = metadataCacheSettingsForced ?? PredefinedCacheSettings.AllUserEnabledMax5MinuteSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Permanent, IsPublicDataSource);

					countRecord =
						RestProvider.GetAndDeserializeJson<Exact.Web.Api.Models.SystemDivisionCountOnly.RootObject>(owner,
							executionOptions,
							sqlExecutionStep,
							url,
							null,
							out var recountStatistics,
							out var recountErrorInstructions,
							null,
							resultSetFilter,
							divisionCode,
							recountCacheSettings,
							true,
							false,
							"application/json",
							"ExactOnlineREST.System.SystemDivisions.Count",
							sqlTableNameOnError,
							null,
							true,
							null);
					if (countRecord == null || countRecord.Data == null) {
						throw new DraritixSystemException(owner, executionOptions, "itgeneor632", "Could not retrieve list of system divisions.", innerException: recountErrorInstructions?.GetException(owner, executionOptions, null));
					}

					expectedCount = countRecord.Data.Count;

					// The trace is written only when the recount really came from the API rather
					// than a cache.
					if (recountStatistics != null && !recountStatistics.FromCache)
					{
						DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved count {expectedCount:N0} of system divisions directly from Exact Online without using caches.", "itgeneor633", null, cloudName, null, expectedCount, null, null, null, null, divisionCode, null, null, recountStatistics.FromDiskCache, recountStatistics.FromMemoryCache);
					}
				}
			}
			else if (countStatistics != null)
			{
				DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved count {expectedCount:N0} of system divisions directly from Exact Online without using caches.", "itgeneor540", null, cloudName, null, expectedCount, null, null, null, null, divisionCode, null, null, countStatistics.FromDiskCache, countStatistics.FromMemoryCache);
			}

			// A zero count is asked for once more under a separate ".OnError" label. An exception
			// from that call's error instructions is thrown; otherwise the count becomes the
			// response count, or 0 if the response or its Data is missing.
			if (expectedCount == 0)
			{
				var countRecordOnError =
					RestProvider.GetAndDeserializeJson<Exact.Web.Api.Models.SystemDivisionCountOnly.RootObject>(owner,
						executionOptions,
						sqlExecutionStep,
						url,
						null,
						out _,
						out var countOnErrorInstructions,
						null,
						resultSetFilter,
						divisionCode,
						metadataCacheSettingsForced ?? PredefinedCacheSettings.AllUserEnabledMax1HourSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Permanent, IsPublicDataSource),
						true,
						false,
						"application/json",
						"ExactOnlineREST.System.SystemDivisions.Count.OnError",
						sqlTableNameOnError,
						null,
						true,
						null);

				var countOnErrorException = countOnErrorInstructions?.GetException(owner, executionOptions, null);

				if (countOnErrorException != null)
				{
					throw countOnErrorException;
				}

				expectedCount = countRecordOnError?.Data?.Count ?? 0;
			}

			// The full list uses the forced settings if given, otherwise the metadata cache
			// settings.
			var divisionsCacheSettings =
				metadataCacheSettingsForced ?? RestProvider.GetMetadataCacheSettings(owner, executionOptions).CloneAndMerge(owner, executionOptions, CacheType.Permanent, IsPublicDataSource);

			var systemDivisionsMap =
				GetAndDeserializeDivisionsQuickly(owner,
					executionOptions,
					sqlExecutionStep,
					divisionCode,
					divisionsCacheSettings,
					sqlTableNameOnError);

			// A size mismatch means the cached map is stale or the count is off. For example, a
			// count of 12 with 11 cached divisions triggers a refetch with zero-minute caching.
			// The refetched map is used without checking the count again.
			if (expectedCount != systemDivisionsMap.Count)
			{
				var predefinedCacheSettings = PredefinedCacheSettings.AllUserEnabledMax0MinuteSettings
				                                                     .ClonePredefinedAndMerge(owner, executionOptions, CacheType.Permanent, IsPublicDataSource);

				systemDivisionsMap = GetAndDeserializeDivisionsQuickly(owner,
					executionOptions,
					sqlExecutionStep,
					divisionCode,
					predefinedCacheSettings,
					sqlTableNameOnError);

				DraritixTrace.WriteLine(owner, executionOptions, $"Retrieved complete list of {systemDivisionsMap.Count:N0} system divisions directly from Exact Online APIs.", "itgeneor541", null, cloudName, parameter1: systemDivisionsMap.Count, divisionCode: divisionCode);
			}

			var providedCount   = systemDivisionsMap.Values.Count;
			// Status 1 is counted as active, 2 as archived and 0 as inactive, matching the trace
			// texts below; other status values fall in none of these groups.
			var activeDivisions = systemDivisionsMap.Values.Where(d => d.Status == 1).ToList();
			var activeCount     = activeDivisions.Count;

			if (activeCount > 0)
			{
				DraritixTrace.WriteLine(owner, executionOptions, $"Extracted {activeCount:N0} active divisions from a total of {providedCount:N0}.", "itgeneor605", null, cloudName, null, activeCount);
			}
			else
			{
				DraritixTrace.WriteLine(owner, executionOptions, $"There are no active divisions from a total of {providedCount:N0}.", "itgeneor631", null, cloudName, null, activeCount);
			}

			var archivedDivisions = systemDivisionsMap.Values.Where(d => d.Status == 2).ToList();
			var archivedCount     = archivedDivisions.Count;

			if (archivedCount > 0)
			{
				// At most five archived divisions are joined into the trace as a sample.
				var sampleArchivedDivisions = StringifyFormat.JoinNull(", ", archivedDivisions.Take(5));
				DraritixTrace.WriteLine(owner, executionOptions, $"There are {archivedCount:N0} archived divisions from a total of {providedCount:N0}.", "itgeneor606", null, cloudName, null, archivedCount, null, null, null, null, null, null, null, sampleArchivedDivisions);
			}

			var inactiveDivisions = systemDivisionsMap.Values.Where(d => d.Status == 0).ToList();
			var inactiveCount     = inactiveDivisions.Count;

			if (inactiveCount > 0)
			{
				// At most five inactive divisions are sampled in the same way.
				var sampleInactiveDivisions = StringifyFormat.JoinNull(", ", inactiveDivisions.Take(5));
				DraritixTrace.WriteLine(owner, executionOptions, $"There are {inactiveCount:N0} inactive divisions from a total of {providedCount:N0}.", "itgeneor607", null, cloudName, null, inactiveCount, null, null, null, null, null, null, null, sampleInactiveDivisions);
			}

			// Having no active division at all is a user-facing error with a translated message
			// and hint.
			if (activeDivisions.Count == 0)
			{
				throw new DraritixSqlException(owner, executionOptions, "itgeneor012", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor012_user_message"), Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor012_hint"));
			}

			// Only non-empty codes of active divisions count as visible, and the set drops
			// duplicate codes.
			var visibleDivisions = new HashSet<string>(activeDivisions.Select(d => d.Code).WhereNotNullOrEmpty());

			// Each initial partition of the account must be an active division code. One that
			// isn't gets replaced by the visible code that sorts first.
			foreach (var requiredVisibleDivision in GetProviderSpecificAccount().UserInitialPartitions)
			{
				if (!visibleDivisions.Contains(requiredVisibleDivision))
				{
					var replacementDivision =
						visibleDivisions.OrderBy(d => d)
						                .FirstOrDefault();

					// This is empty only when no active division has a usable code.
					if (string.IsNullOrEmpty(replacementDivision))
					{
						throw new DraritixSqlException(owner, executionOptions, "itgeneor323", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor323_user_message"), Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor323_hint"));
					}

					DraritixTrace.WriteLine(owner, executionOptions, $"The division '{requiredVisibleDivision}' is not accessible. Replace it by the division '{replacementDivision}' accessible to the app.", "itgeneor322", null, cloudName, divisionCode: requiredVisibleDivision);

					// The whole initial partition list is replaced by this single code, not just
					// the missing entry.
					GetProviderSpecificAccount().UserInitialPartitions = new[] { replacementDivision };
				}
			}

			// The result holds the active divisions only, in the order of the map's values.
			return activeDivisions;
		}
	}
}
