/*
 * Fetches the rows of one Twinfield browse object as raw SOAP responses, one response per request,
 * and hands them to the caller lazily. GetRows first reads the browse metadata and groups the
 * query's filters by SQL column, but only when all filters are ANDed. It then decides which browse
 * columns to make visible. For definition-based browses that carry a year-period field, it splits
 * the work into period and journal buckets, built from the partition's financial period summaries
 * and narrowed by any period or year filters. When a count verdict is passed, it may stop before
 * sending any data request and record why the engine must count instead. Otherwise, for each
 * bucket it builds a columns XML request with visibility flags, bucket filters, definition
 * defaults and forwardable SQL filters, then posts it, validates the reply and yields it with its
 * statistics.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Security;
using System.Text;
using System.Text.Json;
using System.Xml.Serialization;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Soap;
using Draritix.Data.Providers.Twinfield.ProcessXml;
using Draritix.Data.Providers.Twinfield.ProcessXml.Browse;
using Draritix.Sql;

using Microsoft.Extensions.ObjectPool;
using Microsoft.OData.Edm;
using Microsoft.Win32;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Twinfield;

using ExtensionMethods = Draritix.Basics.ExtensionMethods;

/// <summary>
/// Implementation of provider to the Twinfield SOAP services.
/// </summary>
public partial class TwinfieldProvider : SoapWithOAuthProvider
{
	/// <summary>
	/// Runs as an iterator, so nothing below happens until the caller starts enumerating, and each
	/// bucket's SOAP request is sent only when the caller asks for the next item. Each yielded pair
	/// is the raw browse XML of one request and the statistics of that call. With countOnly set,
	/// the visible columns may be trimmed to one. With countVerdict given, the iterator may end
	/// without yielding and set the verdict's Reason instead.
	/// </summary>
	private IEnumerable<(string Response, ExecutionStatistics ExecutionStatistics)> GetRows(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, ServiceRequest serviceRequest, CacheSettings cacheSettings, XmlObjectDefinition objectDefinition, QueryObject? queryObject, ParameterList parameterList, bool countOnly, BrowseRowSink? countVerdict = null)
	{
		// Computed before the try so the catch below can attach it to any exception as context.
		string objectDefinitionFullQualifiedName =
			objectDefinition.GetFullQualifiedName(
		             owner,
		             executionOptions,
		             sqlExecutionStep);

		// Declared outside the try because the count check and the request loop after it read
		// them; every path through the try either assigns them or throws, so they are definitely
		// assigned afterwards.
		browseColumnsColumn[]? twinfieldColumns;

		string partitionCode =
			serviceRequest.PartitionCode;

		// A null query counts as not all-AND, which later stops SQL filters from being forwarded
		// to asked columns.
		bool areAllFiltersAnd =
			queryObject?.AreAllFiltersAnd ?? false;

		// Becomes true only when buckets are built from the financial period summaries; it is
		// passed to the count check.
		bool ask = false;

		// Maps each SQL column name, ignoring case, to all filters on that column; stays empty
		// unless all filters are ANDed, so nothing is forwarded for OR queries.
		Dictionary<string, SimpleFilter[]> filteringFieldsOk;

		StringComparer stringComparerColumnNameOrdinalIgnoreCase =
			SqlUtility.ColumnNameComparer;

		// Keyed by the Twinfield field path of each defined column; used to go from a browse
		// column back to its SQL column name and XML type.
		Dictionary<string, DatabaseColumn> fieldsBySourcePath;

		bool objectDefinitionUsesDefinitions;

		bool isCodeDerivedFromDefinition;

		// When not null, the SQL column names that should stay visible in the browse request; null
		// leaves the metadata visibility as it is.
		HashSet<string>? fieldNamesFromQueryForFiltering = null;

		(string?, string?, string?)[] twinfieldCombinations;

		// Totals over all financial periods of the partition, not just the filtered ones; they
		// only feed trace messages and stay null when no bucketing is done.
		long? totalRowCountHeaders;
		long? totalRowCountLines;
		long? totalPeriodCount;

		try
		{
			// First request: the browse definition, whose column list drives visibility, filtering
			// and bucketing for every request after it.
			ProcessXml.Browse.browse? browse =
				this.RequestBrowseMetadata(
				                           owner,
				                           executionOptions,
				                           sqlExecutionStep,
				                           serviceRequest,
				                           objectDefinition,
				                           queryObject,
				                           parameterList);

			twinfieldColumns =
				browse?.columns?.Column;

			if (twinfieldColumns == null)
			{
				throw
					new DraritixSystemException(owner,
					                             executionOptions,
					                             "itgentfr041",
					                             $"Could not retrieve browse metadata for '{objectDefinitionFullQualifiedName}'.");
			}

			// Under OR, a filter sent to Twinfield would drop rows that only match another branch,
			// so filters are grouped per column only for all-AND queries. Filters without a field
			// are skipped. For example, two filters on one column and one on another give two
			// keys, the first holding an array of two filters.
			if (queryObject != null && queryObject.AreAllFiltersAnd)
			{
				filteringFieldsOk =
					queryObject.GetAllFilters().
						Where(f => f.Field != null).
						GroupBy(f => f.Field!.Name, stringComparerColumnNameOrdinalIgnoreCase).
						ToDictionarySafe(owner,
						                 executionOptions,
						                 g => g.Key,
						                 g => g.ToArray(),
						                 stringComparerColumnNameOrdinalIgnoreCase);
			}
			else
			{
				filteringFieldsOk =
					new Dictionary<string, SimpleFilter[]>();
			}

			// Browse codes in this set get the column trimming and the period and journal
			// bucketing below; any other object is requested once, with the visibility from its
			// metadata.
			objectDefinitionUsesDefinitions =
				twinfieldObjectsUsingDefinitions.Contains(
					objectDefinition.TableName);

			// The object's defined columns; they feed the source-path lookup and the check for a
			// year-period column.
			DatabaseColumnDefinitionCollection twinfieldBrowseFields =
				objectDefinition.GetFields(
				                           owner, executionOptions, sqlExecutionStep);

			// Columns without a source path cannot be matched to a browse field, so they are left
			// out of the lookup.
			fieldsBySourcePath =
				twinfieldBrowseFields.
					Where(c => !string.IsNullOrEmpty(c.SourcePath)).
					ToDictionarySafe(owner,
					                 executionOptions,
					                 c => c.SourcePath!,
					                 c => c);

			bool isTransactionSummary =
				objectDefinition.TableName == TransactionSummary;

			// An empty Topic never counts as a code derived from the definition.
			isCodeDerivedFromDefinition =
				!string.IsNullOrEmpty(objectDefinition.Topic) &&
				twinfieldObjectsUsingCodeFromDefinition.Contains(
					objectDefinition.Topic);

			// For a count-only query, only the first column that maps to a SQL column is made
			// visible. This keeps the response small while still returning one row per record.
			// Browse codes that derive their code from the definition are excluded because they
			// group and sum. For them, the visible columns decide how rows are combined, and so
			// how many rows come back.
			if (countOnly & objectDefinitionUsesDefinitions && isCodeDerivedFromDefinition == false)
			{
				// Takes the first browse column whose field maps to a defined SQL column that has
				// a name. Columns with no field name or no mapping give null and are passed over.
				// If none qualifies, the set stays null and every column keeps its metadata
				// visibility.
				string? singleColumnName =
					twinfieldColumns
					.Select(c => string.IsNullOrEmpty(c.FieldName) ? null : fieldsBySourcePath.TryGetValueOrDefault(c.FieldName)?.Name)
					.FirstOrDefault(c => !string.IsNullOrEmpty(c));

				if (!string.IsNullOrEmpty(singleColumnName))
				{
					fieldNamesFromQueryForFiltering =
						new HashSet<string>(stringComparerColumnNameOrdinalIgnoreCase)
						{
							singleColumnName
						};

					DraritixTrace.WriteLine(
					                         owner,
					                         executionOptions,
					                         $"Asking Twinfield for 1 of {twinfieldColumns.Length:N0} columns of '{objectDefinitionFullQualifiedName}': the statement wants the number of rows and not their values.",
					                         "itgentfr317",
					                         LoggingLevel.Debug,
					                         null,
					                         singleColumnName,
					                         null, null, null, null,
					                         objectDefinitionFullQualifiedName,
					                         partitionCode);
				}
			}
			else
			{
				// Outside a count, a definition-based browse whose code is not derived from the
				// definition shows only the columns the query uses; with no query or no fields in
				// use, visibility is left to the metadata.
				if (objectDefinitionUsesDefinitions && isCodeDerivedFromDefinition == false &&
					queryObject?.FieldsInUse?.Count > 0)
				{
					fieldNamesFromQueryForFiltering =
						new HashSet<string>(
											queryObject.FieldsInUse.Select(
				                             c => c.Name),
				                         stringComparerColumnNameOrdinalIgnoreCase);

					DraritixTrace.WriteLine(
					                         owner,
					                         executionOptions,
					                         $"Asking Twinfield for {fieldNamesFromQueryForFiltering.Count:N0} of {twinfieldColumns.Length:N0} columns of '{objectDefinitionFullQualifiedName}'.",
					                         "itgentfr299",
					                         LoggingLevel.Debug);
				}
				else
				{
					// This branch only traces; the set stays null, so every displayed column is
					// asked for.
					if (objectDefinitionUsesDefinitions && isCodeDerivedFromDefinition)
					{
						DraritixTrace.WriteLine(
						                         owner,
						                         executionOptions,
						                         $"Asking Twinfield for every column of '{objectDefinitionFullQualifiedName}': browse code {objectDefinition.Topic} groups and sums, so the columns asked for decide what is added together.",
						                         "itgentfr310",
						                         LoggingLevel.Debug,
						                         null,
						                         objectDefinition.Topic,
						                         null, null, null, null,
						                         objectDefinitionFullQualifiedName);
					}
				}
			}

			// Keeps related columns visible together once the visible set has been narrowed.
			// Asking for any of year, period or year-period brings in all three, and the bank code
			// column brings in the code column.
			if ((!countOnly && fieldNamesFromQueryForFiltering != null) & objectDefinitionUsesDefinitions)
			{
				if (fieldNamesFromQueryForFiltering.Contains("fin_trs_head_year") ||
				    fieldNamesFromQueryForFiltering.Contains(FinTrsHeadPeriodColumn) ||
				    fieldNamesFromQueryForFiltering.Contains(FinTrsHeadYearPeriodColumn))
				{
					fieldNamesFromQueryForFiltering.Add("fin_trs_head_year");
					fieldNamesFromQueryForFiltering.Add(FinTrsHeadPeriodColumn);
					fieldNamesFromQueryForFiltering.Add(FinTrsHeadYearPeriodColumn);
				}

				if (fieldNamesFromQueryForFiltering.Contains(FinTrsHeadBankCodeColumn))
				{
					fieldNamesFromQueryForFiltering.Add(FinTrsHeadCodeColumn);
				}
			}

			// Bucketing applies only to definition-based browses other than the transaction
			// summary whose metadata carries the year-period field; all other cases get one
			// request with no bucket filters.
			if (!isTransactionSummary & objectDefinitionUsesDefinitions &&
			    twinfieldColumns.Any(c => c.FieldName == FinTrsHeadYearPeriodField))
			{
				// Without a year-period column in the object definition, a single unsplit bucket
				// is used and the totals stay null.
				if (twinfieldBrowseFields.GetDatabaseColumnDefinitionByColumnNameUnsafe(
				                                                                      owner,
				                                                                      executionOptions,
				                                                                      FinTrsHeadYearPeriodColumn,
				                                                                      true) is
				    null)
				{
					twinfieldCombinations =
						new (string?, string?, string?)[] { (null, null, null) };

					totalRowCountHeaders = null;
					totalRowCountLines   = null;
					totalPeriodCount     = null;
				}
				else
				{
					// Per-period summaries of the partition, each with header and line counts; the
					// buckets are built from these.
					FinancialPeriodSummary[] twinfieldFinancialPeriods =
						this.GetFinancialPeriodSummaries(
						                                 owner,
						                                 executionOptions,
						                                 sqlExecutionStep,
						                                 sparseArrayPool,
						                                 cacheSettings,
						                                 partitionCode
						                                 );

					totalRowCountHeaders =
						twinfieldFinancialPeriods.
							Sum(p => p.HeaderRowCount);

					totalRowCountLines =
						twinfieldFinancialPeriods.
							Sum(p => p.LineRowCount);

					// Several summaries may share one financial period, so only distinct values
					// are counted.
					totalPeriodCount =
						twinfieldFinancialPeriods.Select(p => p.FinancialPeriod).Distinct().Count();

					DraritixTrace.WriteLine(
					                         owner,
					                         executionOptions,
					                         $"Partition '{partitionCode}' has {totalRowCountHeaders:N0} headers and {totalRowCountLines:N0} lines in total.",
					                         "itgentfr263",
					                         LoggingLevel.Debug,
					                         null, null, null,
					                         totalRowCountLines,
					                         null, null, null,
					                         partitionCode);

					string? periodFrom;
					string? periodTo;

					// Exact period bounds come from a single filter on the period column. With two
					// or more filters, the full range from PeriodZero to FiftySixCode is used.
					// With none, both bounds stay null.
					if (filteringFieldsOk.TryGetValue(FinTrsHeadPeriodColumn,
					                                  out SimpleFilter[]? financialYearFilters))
					{
						if (financialYearFilters is { Length: 1 })
						{
							SimpleFilter filter =
								financialYearFilters[0];

							switch (filter.CompareOperator)
							{
								case CompareOperator.Equals:
									string? periodFromAndTo =
										DataBasicUtility.
											ConvertToString(
														owner,
														executionOptions,
														filter.Value);

									periodFrom = periodFromAndTo;
									periodTo   = periodFromAndTo;

									break;
								case CompareOperator.In:
									// For IN, the range spans the smallest to the largest listed
									// period, and values that do not convert to an integer are
									// dropped. For example, IN (7, 3, 5) gives from 3 and to 7,
									// padded below to 03 and 07. An empty or non-list value falls
									// back to the full range.
									if (filter.Value is IEnumerable financialYearFilterObjectArray)
									{
										int[] periodNumbers =
											financialYearFilterObjectArray.
												Cast<object>().
												Select(o => DataUtility.ConvertToInt32(owner, executionOptions, o)).
												WhereNotNull().
												ToArray();

										if (periodNumbers.Length > 0)
										{
											periodFrom =
												periodNumbers.Min().ToString();

											periodTo   =
												periodNumbers.Max().ToString();
										}
										else
										{
											periodFrom =
												PeriodZero;

											periodTo   =
												FiftySixCode;
										}
									}
									else
									{
										periodFrom =
											PeriodZero;

										periodTo   =
											FiftySixCode;
									}
									break;

								case CompareOperator.Between:
									periodFrom =
										DataBasicUtility.
											ConvertToString(
															owner,
															executionOptions,
															filter.Value);
									periodTo   =
										DataBasicUtility.
											ConvertToString(
															owner,
															executionOptions,
															filter.Value2);

									break;

								// A strict lower bound becomes inclusive by adding one: > 4 gives
								// from 5, padded to 05, and to FiftySixCode. A value that is not
								// an integer falls back to the full range.
								case CompareOperator.MoreThan:
									string? periodGreaterThanString =
										DataBasicUtility.
											ConvertToString(
															owner,
															executionOptions,
															filter.Value);

									if (int.TryParse(periodGreaterThanString,
									                 out int periodGreaterThanNumber))
									{
										int periodFromNumeric =
											periodGreaterThanNumber + 1;

										periodFrom = periodFromNumeric.ToString();
										periodTo   =
											FiftySixCode;
									}
									else
									{
										periodFrom =
											PeriodZero;
										periodTo   =
											FiftySixCode;
									}

									break;

								// Inclusive bounds keep the converted filter value as it is,
								// without parsing it.
								case CompareOperator.MoreThanOrEqual:
									periodFrom =
										DataBasicUtility.
											ConvertToString(
															owner,
															executionOptions,
															filter.Value);

									periodTo   =
										FiftySixCode;

									break;

								// < 4 gives to 3, padded to 03, with from at PeriodZero; a value
								// that is not an integer falls back to the full range.
								case CompareOperator.LessThan:
									string? periodLessThanString =
										DataBasicUtility.
											ConvertToString(
															owner,
															executionOptions,
															filter.Value);

									if (int.TryParse(periodLessThanString,
									                 out int periodLessThanNumber))
									{
										periodFrom = PeriodZero;

										int periodToNumeric =
											periodLessThanNumber - 1;

										periodTo   = periodToNumeric.ToString();
									}
									else
									{
										periodFrom =
											PeriodZero;
										periodTo   =
											FiftySixCode;
									}

									break;

								case CompareOperator.LessThanOrEqual:
									periodFrom =
											PeriodZero;

									periodTo   =
										DataBasicUtility.
											ConvertToString(
															owner,
															executionOptions,
															filter.Value);
									break;

								// Operators not handled above ask for the full period range.
								default:
									periodFrom =
											PeriodZero;

									periodTo   =
											FiftySixCode;
									break;
							}

							// Left-pads with zeros to two characters so periods compare correctly
							// as text: 3 becomes 03, which sorts after 02 and before 10.
							periodFrom =
								periodFrom?.PadLeft(2, '0');
							periodTo   =
								periodTo?.PadLeft(2, '0');
						}
						else
						{
							periodFrom =
								PeriodZero;

							periodTo   =
								FiftySixCode;
						}
					}
					else
					{
						periodFrom = null;
						periodTo   = null;
					}

					string? yearPeriodFrom;
					string? yearPeriodTo;

					// A filter on the year-period column takes precedence over year filters. Its
					// bounds are taken as text and later compared as strings with the financial
					// periods of the summaries.
					if (filteringFieldsOk.TryGetValue(FinTrsHeadYearPeriodColumn,
					                                  out SimpleFilter[]? financialPeriods))
					{
						yearPeriodFrom = null;
						yearPeriodTo   = null;

						// Filters are tried in order, and the loop stops at the first one that
						// gives a non-empty lower bound, so later filters on the same column do
						// not narrow further. Value and Value2 are formatted by interpolation, so
						// a null becomes an empty string and skips most cases.
						foreach (SimpleFilter filter in financialPeriods)
						{
							string? filterValueFrom =
								$"{filter.Value}";
							string? filterValueTo   =
								$"{filter.Value2}";

							switch (filter.CompareOperator)
							{
								case CompareOperator.Equals:
									if (!string.IsNullOrEmpty(filterValueFrom))
									{
										yearPeriodFrom = filterValueFrom;
										yearPeriodTo   = filterValueFrom;
									}
									break;
								case CompareOperator.Between:
									if (!string.IsNullOrEmpty(filterValueFrom))
									{
										yearPeriodFrom = filterValueFrom;
										yearPeriodTo   = filterValueTo;
									}
									break;

								case CompareOperator.In:
									if (filter.Value is IEnumerable filterValueArray)
									{
										string?[] filterValueArrayStrings =
											filterValueArray.Cast<object>().
											                Select(o => DataBasicUtility.ConvertToString(owner, executionOptions, o)).
											                WhereNotNullOrEmpty().
											                ToArray();

										// Min and Max use string ordering. An empty list leaves
										// both bounds null, and the loop goes on to the next
										// filter.
										yearPeriodFrom =
											filterValueArrayStrings.Min();
										yearPeriodTo =
											filterValueArrayStrings.Max();
									}
									break;

								// Open-ended comparisons use the literal 9999/56 or 1900/00 as the
								// far bound and keep the given value as the near bound.
								case CompareOperator.MoreThanOrEqual:
									if (!string.IsNullOrEmpty(filterValueFrom))
									{
										yearPeriodFrom =
											filterValueFrom;

										yearPeriodTo   =
											"9999/56";
									}
									break;

								case CompareOperator.MoreThan:
									if (!string.IsNullOrEmpty(filterValueFrom) &&
									    !string.IsNullOrEmpty(filterValueFrom))
									{
										yearPeriodFrom =
											filterValueFrom;

										yearPeriodTo   =
											"9999/56";
									}
									break;

								case CompareOperator.LessThanOrEqual:
									if (!string.IsNullOrEmpty(filterValueFrom))
									{
										yearPeriodFrom =
											"1900/00";
										yearPeriodTo =
											filterValueFrom;
									}
									break;

								case CompareOperator.LessThan:
									if (!string.IsNullOrEmpty(filterValueFrom) &&
									    !string.IsNullOrEmpty(filterValueFrom))
									{
										yearPeriodFrom =
											"1900/00";
										yearPeriodTo =
											filterValueFrom;
									}
									break;
								default:
									yearPeriodFrom = null;
									yearPeriodTo   = null;
									break;
							}

							if (!string.IsNullOrEmpty(yearPeriodFrom))
							{ break; }
						}
					}
					else if (filteringFieldsOk.TryGetValue("fin_trs_head_year",
					                                       out SimpleFilter[]? years))
					{
						// Year filters are joined with the period bounds found above into
						// year/period strings. Missing period bounds default to PeriodZero and
						// FiftySixCode so that each string has a period part. For example, year =
						// 2023 with periods 03 to 07 gives 2023/03 to 2023/07.
						yearPeriodFrom = null;
						yearPeriodTo   = null;

						if (string.IsNullOrEmpty(periodFrom))
						{
							periodFrom = PeriodZero;
						}

						if (string.IsNullOrEmpty(periodTo))
						{
							periodTo = FiftySixCode;
						}

						foreach (SimpleFilter filter in years)
						{
							string filterValueFrom =
								$"{filter.Value}";
							string filterValueTo   =
								$"{filter.Value2}";

							switch (filter.CompareOperator)
							{
								case CompareOperator.Equals:
									if (!string.IsNullOrEmpty(filterValueFrom))
									{
										yearPeriodFrom =
											$"{filterValueFrom}/{periodFrom}";
										yearPeriodTo   =
											$"{filterValueFrom}/{periodTo}";
									}
									break;

								case CompareOperator.Between:
									if (!string.IsNullOrEmpty(filterValueFrom))
									{
										yearPeriodFrom =
											$"{filterValueFrom}/{periodFrom}";
										yearPeriodTo   =
											$"{filterValueTo}/{periodTo}";
									}
									break;

								// IN takes the smallest and largest year. Values that do not
								// convert to an integer become null, and Min and Max on nullable
								// ints skip nulls. IN (2021, 2023) gives 2021 joined with the
								// lower period, up to 2023 joined with the upper period.
								case CompareOperator.In:
									if (filter.Value is IEnumerable filterValueArray)
									{
										int?[] filterValueArrayInts =
											filterValueArray.
												Cast<object>().
												Select(o => DataUtility.ConvertToInt32(owner, executionOptions, o)).
												ToArray();

										yearPeriodFrom =
											$"{filterValueArrayInts.Min()}/{periodFrom}";
										yearPeriodTo =
											$"{filterValueArrayInts.Max()}/{periodTo}";
									}
									break;

								case CompareOperator.MoreThanOrEqual:
									if (!string.IsNullOrEmpty(filterValueFrom))
									{
										yearPeriodFrom =
											$"{filterValueFrom}/{periodFrom}";

										yearPeriodTo =
											$"9999/{periodTo}";
									}
									break;

								// A strict year bound moves by a whole year: > 2022 starts at 2023
								// with the lower period and runs to 9999. A value that is not an
								// integer leaves the bounds unset for this filter.
								case CompareOperator.MoreThan:
									if (!string.IsNullOrEmpty(filterValueFrom))
									{
										if (Int32.TryParse(filterValueFrom, out int fromInteger)) {
											string fromIntegerString = $"{fromInteger + 1}";

											yearPeriodFrom =
												$"{fromIntegerString}/{periodFrom}";

											yearPeriodTo =
												$"9999/{periodTo}";
										}
									}
									break;

								case CompareOperator.LessThanOrEqual:
									if (!string.IsNullOrEmpty(filterValueFrom))
									{
										yearPeriodFrom =
											$"1900/{periodFrom}";

										yearPeriodTo =
											$"{filterValueFrom}/{periodTo}";
									}
									break;

								// < 2024 ends at 2023 with the upper period and starts at 1900
								// with the lower period.
								case CompareOperator.LessThan:
									if (!string.IsNullOrEmpty(filterValueFrom))
									{
										if (Int32.TryParse(filterValueFrom, out int toInteger)) {
											string toIntegerString = $"{toInteger - 1}";

											yearPeriodFrom =
												$"1900/{periodFrom}";

											yearPeriodTo =
												$"{toIntegerString}/{periodTo}";
										}
									}
									break;
								default:
									yearPeriodFrom = null;
									yearPeriodTo   = null;
									break;
							}

							if (!string.IsNullOrEmpty(yearPeriodFrom))
							{ break; }
						}
					}
					else
					{
						yearPeriodFrom = null;
						yearPeriodTo   = null;
					}

					IEnumerable<FinancialPeriodSummary> filteredFinancialPeriods;

					// Year-period bounds win over period-only bounds, and with neither every
					// summary is kept. Both bounds are inclusive and are compared with string
					// CompareTo, which relies on the period parts having equal width.
					if (!string.IsNullOrEmpty(yearPeriodFrom) &&
					    !string.IsNullOrEmpty(yearPeriodTo))
					{
						filteredFinancialPeriods =
							twinfieldFinancialPeriods.Where(
							                                ff => ff.FinancialPeriod.CompareTo(yearPeriodFrom) >= 0 &&
							                                      ff.FinancialPeriod.CompareTo(yearPeriodTo) <= 0);
					}
					else if (!string.IsNullOrEmpty(periodFrom) &&
					         !string.IsNullOrEmpty(periodTo))
					{
						// Without a year, only the period part is matched, so periods 03 to 07 are
						// kept in every year.
						filteredFinancialPeriods =
							twinfieldFinancialPeriods.Where(
							                                ff => ff.Period.CompareTo(periodFrom) >= 0 &&
							                                      ff.Period.CompareTo(periodTo) <= 0);
					}
					else
					{
						filteredFinancialPeriods =
							twinfieldFinancialPeriods;
					}

					// Checks whether this browse accepts a journal filter by building one for
					// ProbeValue and discarding the XML; the outcome is passed to GetBuckets as
					// canBeAsked.
					browseColumnsColumn? askJournalColumn =
						twinfieldColumns.FirstOrDefault(
							c => c.FieldName == FinTrsHeadCodeField);

					bool canBeAsked =
						askJournalColumn != null &&
						this.BuildFilterXml(
											  owner,
						                      executionOptions,
						                      sqlExecutionStep,
						                      objectDefinition,
						                      partitionCode,
						                      askJournalColumn,
						                      fieldsBySourcePath.TryGetValueOrDefault(FinTrsHeadCodeField) as XmlDatabaseColumnDefinition,
						                      CompareOperator.Equals,
						                      ProbeValue,
						                      null,
						                      out _);

					// Each bucket is a lower period, an upper period and a journal, any of which
					// may be null; the elements are cast to nullable strings to match
					// twinfieldCombinations.
					twinfieldCombinations =
						this.GetBuckets(
						                owner,
						                executionOptions,
						                partitionCode,
						                filteredFinancialPeriods,
						                canBeAsked)
							.Select(p => ((string?)p.Item1, (string?)p.Item2, (string?)p.Item3)).
							ToArray();

					ask = true;
				}
			}
			else
			{
				// A single bucket of nulls gives exactly one request for the whole object.
				twinfieldCombinations =
					new (string?, string?, string?)[] { (null, null, null) };

				totalRowCountHeaders = null;
				totalRowCountLines   = null;
				totalPeriodCount     = null;
			}
		}
		catch (Exception e)
		{
			// Adds the object name and service URL to the exception data, then rethrows with a
			// bare throw so the original stack trace is kept.
			ExtensionMethods.AddOrKeepUntyped(
			                                  e.Data,
			                                  owner,
			                                  executionOptions,
			                                  "draritix-twinfield-get-rows-process-object-name",
			                                  objectDefinitionFullQualifiedName);

			ExtensionMethods.AddOrKeepUntyped(
			                                  e.Data,
			                                  owner,
			                                  executionOptions,
			                                  "draritix-twinfield-get-rows-process-service-url",
			                                  serviceRequest?.ServiceUrl);

			throw;
		}

		// The count check runs only when the caller wants a verdict and the query has filters. A
		// non-null reason means the engine must count the rows, so no data request is sent and the
		// iterator ends empty.
		if (countVerdict != null)
		{
			if ((queryObject?.FilterCount ?? 0) > 0)
			{
				string? textCount =
					this.GetCountBlockReason(owner,
					                         executionOptions,
					                         sqlExecutionStep,
					                         objectDefinition,
					                         partitionCode,
					                         areAllFiltersAnd,
					                         isCodeDerivedFromDefinition,
					                         objectDefinitionUsesDefinitions,
					                         ask,
					                         twinfieldColumns,
					                         filteringFieldsOk,
					                         fieldsBySourcePath,
					                         twinfieldCombinations);

				if (textCount != null)
				{
					countVerdict.Reason =
						textCount;

					DraritixTrace.WriteLine(
					                         owner,
					                         executionOptions,
					                         $"The rows of '{objectDefinitionFullQualifiedName}' are counted by the engine and not by Twinfield: {textCount}",
					                         "itgentfr589",
					                         LoggingLevel.Debug,
					                         null, null, null, null, null, null,
					                         objectDefinitionFullQualifiedName,
					                         partitionCode);

					yield break;
				}
			}
		}

		// Null totals are printed empty here when no bucketing was done.
		DraritixTrace.WriteLine(
		                         owner,
		                         executionOptions,
		                         $"Retrieve {objectDefinitionFullQualifiedName} rows using {twinfieldCombinations.Length:N0} API calls for {totalPeriodCount:N0} financial periods, {totalRowCountLines:N0} lines and {totalRowCountHeaders:N0} headers.",
		                         "itgentfr265",
		                         LoggingLevel.Debug,
		                         null, null, null,
		                         twinfieldCombinations.Length,
		                         null, null,
		                         objectDefinitionFullQualifiedName,
		                         partitionCode,
		                         null, null,
		                         totalPeriodCount,
		                         totalRowCountHeaders,
		                         totalRowCountLines);

		// One browse request per bucket; the bucket's period bounds and journal become filters on
		// the matching columns below.
		foreach ((string? twinfieldCombinationPeriodFrom, string? twinfieldCombinationPeriodTo, string? twinfieldCombinationJournal) in
		         twinfieldCombinations)
		{
			// Declared outside the try so the catch can attach whatever was built so far. Because
			// yield return cannot appear inside a try that has a catch, the response leaves the
			// try through these locals.
			string? firstRequestMessageBody = null;
			string? secondRequestMessageBodyStringBuilderString = null;
			string? data = null;
			int firstResponseMessageBodyLength = 0;
			ExecutionStatistics? executionStatistics = null;

			try
			{
				// For this request, records which SQL filter columns matched an asked browse
				// column and which of those had at least one filter sent; the traces after the
				// column loop use both.
				HashSet<string> fieldNamesFromFiltersFound =
					new(stringComparerColumnNameOrdinalIgnoreCase);

				HashSet<string> fieldNamesFromFiltersForwarded =
					new(stringComparerColumnNameOrdinalIgnoreCase);

				// Collects notes on filters that could not be sent; it is traced and also passed
				// as the call's action detail.
				StringBuilder filterInfo =
					new StringBuilder(1_024);

				StringBuilder secondRequestMessageBodyStringBuilder =
					new StringBuilder(1_024);

				StringBuilder publicQueryParameters2StringBuilder =
					new StringBuilder(1_024);

				string topic =
					SecurityElement.Escape(objectDefinition.Topic);

				// A readable summary of what this request asks for, built up as filters are
				// written; it is passed as the call's action.
				publicQueryParameters2StringBuilder.AppendSeparated(
				                                                    $"Topic={objectDefinition.Topic}",
				                                                    ", ");

				// The request body is a columns element for the XML-escaped browse code, with one
				// column element per metadata column, in metadata order.
				secondRequestMessageBodyStringBuilder.AppendLine(
				                                                 $"    <columns {readAttributes} code=\"{topic}\" optimize=\"true\">");

				foreach (browseColumnsColumn column in
				         twinfieldColumns)
				{
					string sourcePath =
						SecurityElement.Escape(column.FieldName)!;

					secondRequestMessageBodyStringBuilder.AppendLine(
					                                        "      <column>");

					secondRequestMessageBodyStringBuilder.Append(
					   "        <field>");

					secondRequestMessageBodyStringBuilder.Append(sourcePath);

					secondRequestMessageBodyStringBuilder.Append(
					   "</field>");

					secondRequestMessageBodyStringBuilder.AppendLine();

					secondRequestMessageBodyStringBuilder.Append(
					   "        <visible>");

					// Visibility starts from the metadata. Mandatory columns listed for this
					// object are always visible, and the query trimming below never hides them.
					bool columnIsVisible;

					bool columnIsMandatory = false;

					if (twinfieldTablesWithMandatoryFields.
					        TryGetValue(objectDefinitionFullQualifiedName,
					                    out HashSet<string>? mandatoryTwinfieldColumns))
					{
						if (!string.IsNullOrEmpty(column.FieldName) &&
						    mandatoryTwinfieldColumns.Contains(column.FieldName))
						{
							columnIsVisible = true;
							columnIsMandatory = true;
						}
						else
						{
							columnIsVisible = column.IsDisplayed;
						}
					}
					else
					{
						columnIsVisible = column.IsDisplayed;
					}

					// Hides a displayed column when a visible set is known and the column maps to
					// a named SQL column outside that set. Columns without a mapping keep their
					// displayed state.
					if (columnIsVisible && !columnIsMandatory && fieldNamesFromQueryForFiltering != null &&
					    !string.IsNullOrEmpty(column.FieldName))
					{
						DatabaseColumn? sqlDatabaseColumnFromTwinfield =
							fieldsBySourcePath.
								TryGetValueOrDefault(column.FieldName);

						if (sqlDatabaseColumnFromTwinfield != null &&
						    !string.IsNullOrEmpty(
						                          sqlDatabaseColumnFromTwinfield.
							                          Name) &&
						    !fieldNamesFromQueryForFiltering.Contains(
						                                              sqlDatabaseColumnFromTwinfield.Name))
						{
							columnIsVisible = false;
						}
					}

					secondRequestMessageBodyStringBuilder.Append(columnIsVisible ? "true": "false");

					secondRequestMessageBodyStringBuilder.Append(
					   "</visible>");

					secondRequestMessageBodyStringBuilder.AppendLine();

					// The defined column for this field if it is an XML column definition; null
					// when the field name is empty or has no mapping. It is passed to
					// BuildFilterXml.
					XmlDatabaseColumnDefinition? xsdTypeForBrowse;

					if (!string.IsNullOrEmpty(column.FieldName))
					{
						xsdTypeForBrowse =
							fieldsBySourcePath.
								TryGetValueOrDefault(column.FieldName) as
								XmlDatabaseColumnDefinition;
					}
					else
					{
						xsdTypeForBrowse = null;
					}

					// Writes a Between filter for this column into the request and the summary.
					// Returns false without writing anything when BuildFilterXml rejects the
					// range.
					bool TryForwardFilter(string rangeFrom, string rangeTo)
					{
						if (!this.BuildFilterXml(
						                         owner,
						                         executionOptions,
						                         sqlExecutionStep,
						                         objectDefinition,
						                         partitionCode,
						                         column,
						                         xsdTypeForBrowse,
						                         CompareOperator.Between,
						                         rangeFrom,
						                         rangeTo,
						                         out string? periodFilterLine))
						{
							return false;
						}

						secondRequestMessageBodyStringBuilder.Append("        ");

						secondRequestMessageBodyStringBuilder.AppendLine(periodFilterLine);

						publicQueryParameters2StringBuilder.AppendSeparated(
						                                                    $"{column.FieldName} {column.FilterOperator} {rangeFrom} - {rangeTo}",
						                                                    ", ");

						return true;
					}

					// For the annual report objects, the balance regime prompt column gets a
					// filter whose from value depends on the report family, sent with the column's
					// own operator.
					switch (objectDefinition.TableName)
					{
						case AnnualReportTotals:
						case AnnualReportYtd:
						case AnnualReportTotalsMulticurrency:
						case FiscalAnnualReportTotals:
						case FiscalAnnualReportYtd:
						case FiscalAnnualReportTotalsMulticurrency:
						case EconomicAnnualReportTotals:
						case EconomicAnnualReportYtd:
						case EconomicAnnualReportTotalsMulticurrency:
						case CommercialAnnualReportTotals:
						case CommercialAnnualReportYtd:
						case CommercialAnnualReportTotalsMulticurrency:
							if (column.FieldName == FinTrsHeadBalanceRegimePromptField)
							{
								string value;

								switch (objectDefinition.TableName)
								{
									case AnnualReportTotals:
									case AnnualReportYtd:
									case AnnualReportTotalsMulticurrency:
										value = "Generic";
										break;
									case FiscalAnnualReportTotals:
									case FiscalAnnualReportYtd:
									case FiscalAnnualReportTotalsMulticurrency:
										value = "Fiscal";
										break;
									case EconomicAnnualReportTotals:
									case EconomicAnnualReportYtd:
									case EconomicAnnualReportTotalsMulticurrency:
										value = "Economic";
										break;
									case CommercialAnnualReportTotals:
									case CommercialAnnualReportYtd:
									case CommercialAnnualReportTotalsMulticurrency:
										value = "Commercial";
										break;
									default:
										throw new DraritixSystemException(
											owner,
											executionOptions,
											"itgentfr205",
											"Unknown table name.");
								}

								StringBuilder stringBuilder =
									new StringBuilder(128);

								stringBuilder.Append("<operator>");

								stringBuilder.Append(column.FilterOperator);

								stringBuilder.AppendLine("</operator>");

								stringBuilder.Append(
								   "<from>");

								stringBuilder.Append(value);

								stringBuilder.AppendLine("</from>");

								DraritixTrace.WriteLine(
								                         owner,
								                         executionOptions,
								                         $"Filter for Generic regime on {column.FieldName}.",
								                         "itgentfr204",
								                         LoggingLevel.Debug,
								                         null, null, null, null, null, null,
								                         objectDefinition.TableName,
								                         partitionCode);

								secondRequestMessageBodyStringBuilder.
									Append(stringBuilder.ToString());
							}

							break;
					}

					// False when a bucket or definition filter has already been written for this
					// column, so the SQL and default filters below do not add a second filter
					// block to it.
					bool applyColumnFilters;

					if (objectDefinitionUsesDefinitions)
					{
						switch (column.FieldName)
						{
							case FinTrsHeadYearPeriodField:
								// The bucket range is sent as a Between filter when the bucket has
								// a lower bound or lacks an upper bound. An empty side becomes
								// 1900/00 or 9999/56, so the single bucket of nulls is sent as
								// 1900/00 to 9999/56. If the filter cannot be built, the usual
								// filters apply instead.
								if (!string.IsNullOrEmpty(twinfieldCombinationPeriodFrom) ||
								    string.IsNullOrEmpty(twinfieldCombinationPeriodTo))
								{
									string periodFilterFrom;

									if (!string.IsNullOrEmpty(twinfieldCombinationPeriodFrom))
									{
										periodFilterFrom =
											twinfieldCombinationPeriodFrom;
									}
									else
									{
										periodFilterFrom =
											"1900/00";
									}

									string periodFilterTo;

									if (!string.IsNullOrEmpty(twinfieldCombinationPeriodTo))
									{
										periodFilterTo =
											twinfieldCombinationPeriodTo;
									}
									else
									{
										periodFilterTo =
											"9999/56";
									}

									applyColumnFilters =
										!TryForwardFilter(periodFilterFrom, periodFilterTo);
								}
								else
								{
									applyColumnFilters = true;
								}

								break;

							// When the bucket has a journal, an Equals filter on the code column
							// is required; if it cannot be built, the request fails with
							// itgentfr322 instead of being sent without it.
							case FinTrsHeadCodeField:
								if (string.IsNullOrEmpty(twinfieldCombinationJournal))
								{
									applyColumnFilters = true;
								}
								else if (this.BuildFilterXml(
								                             owner,
								                             executionOptions,
								                             sqlExecutionStep,
								                             objectDefinition,
								                             partitionCode,
								                             column,
								                             xsdTypeForBrowse,
								                             CompareOperator.Equals,
								                             twinfieldCombinationJournal,
								                             null,
								                             out string? filterLine))
								{
									secondRequestMessageBodyStringBuilder.Append("        ");

									secondRequestMessageBodyStringBuilder.AppendLine(filterLine);

									publicQueryParameters2StringBuilder.AppendSeparated($"{column.FieldName} {column.FilterOperator} {twinfieldCombinationJournal}", ", ");

									applyColumnFilters = false;
								}
								else
								{
									throw new DraritixSystemException(
									   owner,
									   executionOptions,
									   "itgentfr322",
									   $"A filter on journal '{twinfieldCombinationJournal}' is needed to divide a financial period of '{objectDefinitionFullQualifiedName}', but this browse does not accept one.",
									   null,
									   null,
									   twinfieldCombinationJournal,
									   partitionCode: partitionCode);
								}

								break;

							// For bank transactions, a default value from the definition on the
							// bank type column is sent, XML-escaped, and takes the place of any
							// SQL filter on that column.
							case FinTrsHeadBankTypeField:
								if (objectDefinition.TableName == BankTransactions &&
								    !string.IsNullOrEmpty(column.ValueFrom))
								{
									StringBuilder secondRequestMessageBodyStringBuilderFilter =
										new StringBuilder(128);

									secondRequestMessageBodyStringBuilderFilter.Append(
									 "<operator>");

									secondRequestMessageBodyStringBuilderFilter.Append(
									 SecurityElement.Escape(column.FilterOperator));

									secondRequestMessageBodyStringBuilderFilter.AppendLine(
									 "</operator>");

									secondRequestMessageBodyStringBuilderFilter.Append(
									 "<from>");

									secondRequestMessageBodyStringBuilderFilter.Append(
									 SecurityElement.Escape(column.ValueFrom));

									secondRequestMessageBodyStringBuilderFilter.AppendLine(
									 "</from>");

									secondRequestMessageBodyStringBuilder.
										Append(secondRequestMessageBodyStringBuilderFilter.ToString());

									publicQueryParameters2StringBuilder.
										AppendSeparated(
										                $"{column.FieldName} {column.FilterOperator} {column.ValueFrom}",
										                ", ");

									DraritixTrace.WriteLine(
									                         owner,
									                         executionOptions,
									                         $"Filter '{column.FieldName} {column.FilterOperator} {column.ValueFrom}' of the definition of browse code {objectDefinition.Topic} is sent.",
									                         "itgentfr570",
									                         LoggingLevel.Debug,
									                         null,
									                         column.FieldName,
									                         null, null, null, null,
									                         objectDefinitionFullQualifiedName,
									                         partitionCode);

									applyColumnFilters = false;
								}
								else
								{
									applyColumnFilters = true;
								}

								break;

							default:
								applyColumnFilters = true;
								break;
						}
					}
					else
					{
						applyColumnFilters = true;
					}

					// Asked columns take forwarded SQL filters; all other columns take the
					// metadata's default filter, if there is one.
					if (applyColumnFilters)
					{
						if (column.Ask)
						{
							// Applies only to all-AND queries and to columns whose operator is not
							// none. The field path becomes a SQL name by replacing dots with
							// underscores, so a.b.c becomes a_b_c, which is then looked up among
							// the grouped filters.
							if (areAllFiltersAnd && column.FilterOperator != "none")
							{
								string? idModuleSqlName =
									column.FieldName?.Replace(".", "_");

								if (!string.IsNullOrEmpty(idModuleSqlName) && filteringFieldsOk.TryGetValue(idModuleSqlName, out SimpleFilter[]? idModuleSqlOffendingFilters))
								{
									DraritixTrace.WriteLine(
									                         owner,
									                         executionOptions,
									                         $"The Twinfield column '{idModuleSqlName}' is used in {idModuleSqlOffendingFilters.Length:N0} filters from SQL.",
									                         "itgentfr136",
									                         LoggingLevel.Debug,
									                         null, null, null,
									                         idModuleSqlOffendingFilters.Length,
									                         null, null,
									                         objectDefinitionFullQualifiedName,
									                         serviceRequest.PartitionCode);

									fieldNamesFromFiltersFound.Add(idModuleSqlName);

									// Each filter on the column is tried on its own. It is
									// forwarded when BuildFilterXml accepts its operator and
									// values; otherwise it is only noted in filterInfo.
									foreach (SimpleFilter idModuleSqlOffendingFilter in idModuleSqlOffendingFilters)
									{
										if (idModuleSqlOffendingFilter.Field is not null &&
										    this.BuildFilterXml(
										                        owner,
										                        executionOptions,
										                        sqlExecutionStep,
										                        objectDefinition,
										                        partitionCode,
										                        column,
										                        xsdTypeForBrowse,
										                        idModuleSqlOffendingFilter.CompareOperator,
										                        idModuleSqlOffendingFilter.Value,
										                        idModuleSqlOffendingFilter.Value2,
										                        out string? offendingFilterLine))
										{
											fieldNamesFromFiltersForwarded.Add(idModuleSqlName);

											// Once any SQL filter shapes the request, the request
											// is marked as not cacheable on the client side.
											serviceRequest.ClientSideCacheable = false;

											secondRequestMessageBodyStringBuilder.
												Append(offendingFilterLine);

											string? idModuleSqlOffendingFilterValueText;

											// A HashSet value, as an IN list gives, appears in the
											// summary as a parenthesized list; a second value is
											// appended after a dash.
											HashSet<object>? hash =
												idModuleSqlOffendingFilter.Value as HashSet<object>;

											if (hash is not null)
											{
												idModuleSqlOffendingFilterValueText =
													"(" +
													StringifyFormat.JoinNull(", ", hash)
														+ ")";
											}
											else
											{
												idModuleSqlOffendingFilterValueText =
													DataBasicUtility.
														ConvertToString(
															owner, executionOptions, idModuleSqlOffendingFilter.Value);
											}

											publicQueryParameters2StringBuilder
												.AppendSeparated(
												   $"{idModuleSqlOffendingFilter.Field.Name} {idModuleSqlOffendingFilter.CompareOperator} {idModuleSqlOffendingFilterValueText}",
												   ", ");

											if (idModuleSqlOffendingFilter.Value2 is not null)
											{
												publicQueryParameters2StringBuilder
													.Append(
													 $" - {idModuleSqlOffendingFilter.Value2}");
											}

											DraritixTrace.WriteLine(
											                         owner,
											                         executionOptions,
											                         $"Filter on '{idModuleSqlName}' is forwarded: {idModuleSqlOffendingFilter}",
											                         "itgentfr137",
											                         LoggingLevel.Debug,
											                         null, null, null, null, null, null,
											                         objectDefinitionFullQualifiedName,
											                         serviceRequest.PartitionCode);
										}
										else
										{
											DraritixTrace.WriteLine(
											                         owner,
											                         executionOptions,
											                         $"Filter on '{idModuleSqlName}' is NOT forwarded: {idModuleSqlOffendingFilter}",
											                         "itgentfr138",
											                         LoggingLevel.Debug,
											                         null, null, null, null, null, null,
											                         objectDefinitionFullQualifiedName,
											                         serviceRequest.PartitionCode);

											filterInfo
												.AppendLine(
												 $"To improve performance, the Twinfield column {column.FieldName} could also be filtered using the SQL column '{idModuleSqlName}' and filter '{idModuleSqlOffendingFilter}'.");
										}
									}
								}
							}
						}
						else if (column.FilterOperator != "none")
						{
							// Default filters from the metadata: equal and between are sent only
							// when their values are present and BuildFilterXml accepts them.
							// lessthan and every other operator throw, each with its own code.
							if (column.FilterOperator == "equal")
							{
								if (!string.IsNullOrEmpty(column.ValueFrom) &&
								    this.BuildFilterXml(
								                        owner,
								                        executionOptions,
								                        sqlExecutionStep,
								                        objectDefinition,
								                        partitionCode,
								                        column,
								                        xsdTypeForBrowse,
								                        CompareOperator.Equals,
								                        column.ValueFrom,
								                        null,
								                        out string? columnFilterLine))
								{
									secondRequestMessageBodyStringBuilder.Append("        ");

									secondRequestMessageBodyStringBuilder.
										AppendLine(columnFilterLine);

									publicQueryParameters2StringBuilder.
										AppendSeparated(
										                $"{column.FieldName} {column.FilterOperator} {column.ValueFrom}",
										                ", ");
								}
							}
							else if (column.FilterOperator == "between")
							{
								if (!string.IsNullOrEmpty(column.ValueFrom) &&
								    !string.IsNullOrEmpty(column.ValueTo) &&
								    this.BuildFilterXml(
								                        owner,
								                        executionOptions,
								                        sqlExecutionStep,
								                        objectDefinition,
								                        partitionCode,
								                        column,
								                        xsdTypeForBrowse,
								                        CompareOperator.Between,
								                        column.ValueFrom,
								                        column.ValueTo,
								                        out string? columnFilterLine))
								{
									secondRequestMessageBodyStringBuilder.Append("        ");

									secondRequestMessageBodyStringBuilder.
										AppendLine(columnFilterLine);

									publicQueryParameters2StringBuilder.
										AppendSeparated(
										                $"{column.FieldName} {column.FilterOperator} {column.ValueFrom} - {column.ValueTo}",
										                ", ");
								}
							}
							else if (column.FilterOperator == "lessthan")
							{
								throw
									new DraritixSystemException(
										owner,
										executionOptions,
										"itgentfr198",
										$"Unsupported filter operator for defaults: {column.FilterOperator} ({column.ValueFrom}/{column.ValueTo}).");
							}
							else
							{
								throw
									new DraritixSystemException(
										owner,
										executionOptions,
										"itgentfr054",
										$"Unsupported filter operator for defaults: {column.FilterOperator} ({column.ValueFrom}/{column.ValueTo}).");
							}
						}
					}

					secondRequestMessageBodyStringBuilder.AppendLine("      </column>");
				}

				// Traces the SQL filter columns that no asked browse column matched.
				foreach (var unusedFilterInSql in
				         filteringFieldsOk.
					         Where(kvp => !fieldNamesFromFiltersFound.Contains(kvp.Key)))
				{
					string unusedFilterInSqlText =
						StringifyFormat.JoinNull<SimpleFilter>(", ", unusedFilterInSql.Value);

					DraritixTrace.WriteLine(
					                         owner,
					                         executionOptions,
					                         $"{unusedFilterInSql.Value.Length:N0} filters on {unusedFilterInSql.Key} not forwardable to Twinfield since the column does not allow filtering on Twinfield: {unusedFilterInSqlText}",
					                         "itgentfr139",
					                         LoggingLevel.Debug,
					                         null, null, null,
					                         unusedFilterInSql.Value.Length,
					                         null, null,
					                         objectDefinitionFullQualifiedName,
					                         serviceRequest.PartitionCode);
				}

				// Traces the columns that matched an asked browse column but had none of their
				// filters sent.
				foreach (var unusedFilterInSql in
				         filteringFieldsOk.
					         Where(kvp => fieldNamesFromFiltersFound.Contains(kvp.Key)).
					         Where(kvp => !fieldNamesFromFiltersForwarded.Contains(kvp.Key)))
				{
					string unusedFilterInSqlText =
						StringifyFormat.JoinNull<SimpleFilter>(", ", unusedFilterInSql.Value);

					DraritixTrace.WriteLine(
					                         owner,
					                         executionOptions,
					                         $"{unusedFilterInSql.Value.Length:N0} filters on {unusedFilterInSql.Key} not forwarded to Twinfield despite filtering could be possible: {unusedFilterInSqlText}",
					                         "itgentfr140",
					                         LoggingLevel.Debug,
					                         null, null, null,
					                         unusedFilterInSql.Value.Length,
					                         null, null,
					                         objectDefinitionFullQualifiedName,
					                         serviceRequest.PartitionCode);
				}

				string filterInfoString =
					filterInfo.ToString();

				DraritixTrace.WriteLine(
				                         owner,
				                         executionOptions,
				                         filterInfoString,
				                         "itgentfr141",
				                         LoggingLevel.Debug,
				                         null, null, null, null, null, null,
				                         objectDefinitionFullQualifiedName,
				                         serviceRequest.PartitionCode);

				secondRequestMessageBodyStringBuilder.
					AppendLine("    </columns>");

				secondRequestMessageBodyStringBuilderString =
					secondRequestMessageBodyStringBuilder.ToString();

				// Detail text for the call: the notes on unsent filters, followed by the composed
				// columns XML.
				string filter =
					$"Filter options:\n{filterInfoString}\nXML included:\n{secondRequestMessageBodyStringBuilderString}";

				DraritixTrace.WriteLine(
				                         owner,
				                         executionOptions,
				                         $"Composed request text of {secondRequestMessageBodyStringBuilderString.Length:N0} characters:\n{secondRequestMessageBodyStringBuilderString}",
				                         "itgentfr142",
				                         LoggingLevel.Debug,
				                         null, null, null, null, null, null,
				                         objectDefinitionFullQualifiedName,
				                         serviceRequest.PartitionCode);

				// Wraps the columns element in the ProcessXmlDocument envelope; the extra 150
				// characters of capacity cover the wrapper lines.
				StringBuilder xmlBuilder = new StringBuilder(secondRequestMessageBodyStringBuilderString.Length + 150);
				xmlBuilder.AppendLine("<ProcessXmlDocument xmlns=\"http://www.twinfield.com/\">");
				xmlBuilder.AppendLine("  <xmlRequest>");
				xmlBuilder.AppendLine(secondRequestMessageBodyStringBuilderString);
				xmlBuilder.AppendLine("  </xmlRequest>");
				xmlBuilder.AppendLine("</ProcessXmlDocument>");

				string firstRequestBody =
					xmlBuilder.ToString();

				string publicQueryParameters2string =
					publicQueryParameters2StringBuilder.ToString();

				// Start time used to log the duration if the call fails.
				DateTime started = DateTime.UtcNow;

				try
				{
					// Posts the READ request for the browse code, passing the readable summary as
					// action and the filter notes as actionDetail; executionStatistics is filled
					// through the out parameter and yielded along with the data.
					data = this.PostSoapProcessXml(owner,
					                    executionOptions,
					                    sqlExecutionStep,
					                    "READ",
					                    serviceRequest.ServiceUrl,
					                    objectDefinition.Topic,
					                    firstRequestBody,
					                    objectDefinition,
					                    queryObject,
					                    cacheSettings,
					                    out executionStatistics,
					                    mimeType: "application/soap+xml, text/xml;q=0.9",
					                    contentType: null,
					                    authenticate: true,
					                    preventRetry: false,
					                    partitionCode: serviceRequest.PartitionCode,
					                    method: null,
					                    parameters: parameterList,
					                    action:
					                    publicQueryParameters2string,
					                    actionDetail:
					                    filter
					                   );
				}
				catch (Exception e)
				{
					// Logs the failure with its duration as a warning and rethrows, so the outer
					// catch still adds its context.
					double duration =
						(DateTime.UtcNow - started).TotalMilliseconds;

					DraritixTrace.WriteLine(
					                         owner,
					                         executionOptions,
					                         $"Could not download partition '{serviceRequest.PartitionCode}': {e}",
					                         "itgentfr103",
					                         LoggingLevel.Warning,
					                         null,
					                         null,
					                         duration,
					                         null, null, null,
					                         objectDefinitionFullQualifiedName,
					                         serviceRequest.PartitionCode);

					throw;
				}

				// An empty reply is treated as an error, not as zero rows; the length recorded in
				// the exception data stays 0.
				if (string.IsNullOrEmpty(data))
				{
					firstResponseMessageBodyLength =
						0;

					throw
						new DraritixSystemException(owner,
						                             executionOptions,
						                             "itgentfr250",
						                             $"Could not retrieve browse data for '{objectDefinitionFullQualifiedName}'.");
				}

				firstResponseMessageBodyLength =
					data.Length;

				// The reply passes through ValidateXmlResponse before it is yielded, so if that
				// call throws, the caller never receives the reply.
				this.ValidateXmlResponse(owner,
				                         executionOptions,
				                         data,
				                         true);

				DraritixTrace.WriteLine(
				                         owner,
				                         executionOptions,
				                         $"Retrieved {data.Length:N0} characters of browse data for '{objectDefinitionFullQualifiedName}'.",
				                         "itgentfr298",
				                         LoggingLevel.Debug,
				                         null, null, null,
				                         data.Length,
				                         null, null,
				                         objectDefinitionFullQualifiedName,
				                         serviceRequest.PartitionCode);
			}
			catch (Exception e)
			{
				// Attaches the object name, service URL, request text, reply length and, when
				// present, the start of the reply cut to 512 characters, to the exception data
				// before rethrowing.
				ExtensionMethods.AddOrKeepUntyped(
				                                  e.Data,
				                                  owner,
				                                  executionOptions,
				                                  "draritix-twinfield-get-rows-process-object-name",
				                                  objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

				ExtensionMethods.AddOrKeepUntyped(
				                                  e.Data,
				                                  owner,
				                                  executionOptions,
				                                  "draritix-twinfield-get-rows-process-service-url",
				                                  serviceRequest?.ServiceUrl);

				ExtensionMethods.AddOrKeepUntyped(
				                                  e.Data,
				                                  owner, executionOptions,
				                                  "draritix-twinfield-get-rows-process-first-request-message",
				                                  firstRequestMessageBody);

				ExtensionMethods.AddOrKeepUntyped(
				                                  e.Data,
				                                  owner,
				                                  executionOptions,
				                                  "draritix-twinfield-get-rows-process-second-request-body",
				                                  secondRequestMessageBodyStringBuilderString);

				ExtensionMethods.AddOrKeepUntyped(
				                                  e.Data, owner, executionOptions,
				                                  "draritix-twinfield-get-rows-process-xml-response-data-length",
				                                  firstResponseMessageBodyLength);

				if (!string.IsNullOrEmpty(data))
				{
					ExtensionMethods.AddOrKeepUntyped(
					                                  e.Data,
					                                  owner,
					                                  executionOptions,
					                                  "draritix-twinfield-get-rows-process-data-response-xml",
					                                  data.CutOutWithEllipsis(512));
				}
				throw;
			}

			// Yielded outside the try, since yield return is not allowed in a try block that has a
			// catch. A caller that stops enumerating here sends no requests for the remaining
			// buckets.
			yield return (data, executionStatistics!);
		}
	}
}
