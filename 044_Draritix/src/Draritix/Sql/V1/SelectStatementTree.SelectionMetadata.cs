/*
 * Turns a SELECT list's projection metadata into the query's output column list. Each entry holds
 * a source position, the source column, a new DatabaseColumn, a changed flag and the user alias.
 * Projections flagged having-only are skipped. Select-all projections are expanded over the raw
 * metadata columns: optionally only those of one source alias, minus an EXCEPT list, and renamed
 * or relabelled by prefixes and postfixes. Every other projection goes through its aggregation
 * metadata entry to an existing result field or a newly typed column. A shared counter numbers the
 * new columns in output order, and a second pass then makes all field names unique.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Draritix.Basics;
using Draritix.Data;

using static Draritix.Sql.DraritixSQL;

namespace Draritix.Sql.V1;

internal partial class SelectStatementTree : StatementTree<SelectStatementContext>
{
	/// <summary>
	/// Fills the out list with one tuple per output column: the source index or aggregation
	/// position, the original column (may be null), the column to emit, whether it was renamed or
	/// relabelled, and the user-specified alias if any. Errors are rethrown with context added to
	/// their Data.
	/// </summary>
	internal static void GetSelectionMetadata(
		GlobalState                                       owner,
		ExecutionOptions                                  executionOptions,
		IProviderManager                                  manager,
		FirehoseResultSet                                 dataToReturn,
		List<ProjectionMetadata>                          projMetadata,
		SqlColumnDefinitionCollection                     rawMetadata,
		AggregationMetadata[]                             aggMetadata,
		out List<(int, DatabaseColumn, DatabaseColumn,
			bool, string)> columns)
	{
		columns = new();

		// Shared by every column in the uniqueness pass, so a name taken by an earlier column
		// forces later ones to change, whichever projection they came from.
		HashSet<string> usedFieldNames = new(SqlUtility.ColumnNameComparer);

		// Running position for each emitted column across all projections. Three projections a, *,
		// b over a two-column source give a=0, the expanded columns 1 and 2, and b=3.
		int positionCnt = 0;

		try
		{
			for (int pos = 0;
			     pos < projMetadata.Count;
			     pos++)
			{
				ProjectionMetadata meta = projMetadata[pos];

				// Having-only projections exist for HAVING evaluation and produce no output
				// column.
				if (meta.IsHavingOnly)
				{
					continue;
				}

				try
				{
					// A select-all projection cannot carry an alias or label of its own, because
					// it stands for many columns; either one is rejected here.
					if (meta.IsSelectAll)
					{
						if (!String.IsNullOrEmpty(meta.UserSpecifiedAlias))
						{
							throw new DraritixSqlException(owner, executionOptions, "itgensql393",
								((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql393_user_message"),
								StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql393_hint_par1"), meta.Alias),
								null, meta.FullName);
						}

						if (!String.IsNullOrEmpty(meta.LabelSingular))
						{
							throw new DraritixSqlException(owner, executionOptions, "itgensql388",
								((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql388_user_message"),
								StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql388_hint_par1"), meta.LabelSingular),
								null, meta.FullName);
						}

						List<string> selectAllExceptHandled = [];

						// Rejects an EXCEPT list that names a column twice, e.g. EXCEPT (id, id),
						// reporting the repeated names joined by commas.
						if (meta.SelectAllExcept != null)
						{
							// Are all unique?
							string[] duplicates = meta
								.SelectAllExcept
								.GroupBy(x => x)
								.Select(group => new
								{
									ColumnName = group.Key,
									Count      = group.Count()
								})
								.Where(grp => grp.Count > 1)
								.Select(x => x.ColumnName)
								.ToArray();

							if (duplicates.Any())
							{
								String duplicatesString = StringifyFormat.JoinNull(", ", duplicates);
								throw new DraritixSqlException(owner, executionOptions, "itgensql387",
									((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql387_user_message"),
									StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql387_hint_par1"), duplicatesString));
							}
						}

						Dictionary<string, string> selectAllExceptDictionary;

						if (meta.SelectAllExcept != null)
						{
							try
							{
								// Keys and values are the EXCEPT entries as written, compared with
								// the column-name comparer. Lookups below therefore return the
								// user's own spelling, which is what the handled list records.
								selectAllExceptDictionary = meta.SelectAllExcept
								                                .ToDictionary(k => k, v => v, SqlUtility.ColumnNameComparer);
							}
							catch (Exception)
							{
								throw;
							}
						}
						else
						{
							selectAllExceptDictionary = null;
						}

						// With a source alias only that source's columns are expanded (e.g. t.*);
						// otherwise every raw column is expanded.
						if (!string.IsNullOrEmpty(meta.SourceAlias))
						{
							string tableScope = meta.SourceAlias;

							// Keeps each raw column's index in the raw metadata, because that
							// index, not the new position, becomes the tuple's first item.
							var datasetFieldsInTable
								= rawMetadata
									.Select((a, i) => new
									        {
										        Meta  = a,
										        Index = i
									        })
									.Where(m => string.Equals(m.Meta.SourceAlias, tableScope, StringComparison.OrdinalIgnoreCase))
									.ToArray();

							// A scope alias that matches no column is a validation error rather
							// than an empty expansion.
							if (!datasetFieldsInTable
								.Any())
							{
								throw new ValidationException(owner, executionOptions, "itgensst006",
									StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sst006_user_message_par1"), tableScope));
							}

							foreach (var colKvp in datasetFieldsInTable)
							{
								// Pseudo columns are never expanded. They still count as handled
								// when named in EXCEPT, so excluding one raises no unknown-column
								// error.
								if (colKvp.Meta.IsPseudoColumn)
								{
									// Pseudo columns are not part of 'SELECT *' at all.

									if (selectAllExceptDictionary != null)
									{
										if (selectAllExceptDictionary.TryGetValue(colKvp.Meta.NameWithSourceAlias, out string handledSelectAllColumnName)
										 || selectAllExceptDictionary.TryGetValue(colKvp.Meta.Name,                out handledSelectAllColumnName))
										{
											selectAllExceptHandled.Add(handledSelectAllColumnName);
										}
									}

									continue;
								}

								// Decorrelated scalar columns are left out of the expansion and
								// are not marked as handled.
								if (IsDecorrelatedScalarColumn(colKvp.Meta))
								{
									continue;
								}

								if (selectAllExceptDictionary != null)
								{
									// An EXCEPT entry may name the column qualified (t.id) or
									// plain (id); the qualified form is tried first. A match is
									// recorded and the column is skipped.
									if (selectAllExceptDictionary.TryGetValue(colKvp.Meta.NameWithSourceAlias, out string handledSelectAllColumnName)
									 || selectAllExceptDictionary.TryGetValue(colKvp.Meta.Name,                out handledSelectAllColumnName))
									{
										selectAllExceptHandled.Add(handledSelectAllColumnName);
										continue;
									}
								}

								// Clones the raw column so renaming or relabelling never changes
								// the shared raw metadata. The clone takes the next output
								// position.
								DatabaseColumn selectAllColumnTemplate = colKvp.Meta.Clone(owner, executionOptions, positionCnt++);

								bool hasColumnChanged = false;

								if (!String.IsNullOrEmpty(meta.SelectAllColumnNamePrefix)
								 || !String.IsNullOrEmpty(meta.SelectAllColumnNamePostfix))
								{
									// The prefix and postfix wrap the column's most unqualified
									// name. Prefix "a_" and postfix "_b" on id give "a_id_b", set
									// with a null last argument.
									string mostUnqualifiedName = selectAllColumnTemplate.MostUnqualifiedName;

									selectAllColumnTemplate.SetName(
										owner, executionOptions,
										meta.SelectAllColumnNamePrefix + mostUnqualifiedName + meta.SelectAllColumnNamePostfix,
										null);
									hasColumnChanged = true;
								}

								if (!string.IsNullOrEmpty(meta.SelectAllColumnLabelPrefix))
								{
									// Label prefixes are prepended ahead of any existing label
									// prefix, and label postfixes appended after any existing one,
									// so nested expansions stack outward.
									selectAllColumnTemplate.LabelSingularPrefix = meta.SelectAllColumnLabelPrefix + selectAllColumnTemplate.LabelSingularPrefix;
									hasColumnChanged                            = true;
								}

								if (!string.IsNullOrEmpty(meta.SelectAllColumnLabelPostfix))
								{
									selectAllColumnTemplate.LabelSingularPostfix = selectAllColumnTemplate.LabelSingularPostfix + meta.SelectAllColumnLabelPostfix;
									hasColumnChanged                             = true;
								}

								string userSpecifiedAlias = null;

								// Only this scoped path reports a changed flag for select-all
								// columns. No user alias applies to expanded columns.
								columns.Add((colKvp.Index, colKvp.Meta, selectAllColumnTemplate, hasColumnChanged, userSpecifiedAlias));
							}

							if (selectAllExceptDictionary != null)
							{
								// EXCEPT entries that matched no column of this source are errors.
								// The comparison uses the column-name comparer so differently
								// cased spellings still count as handled.
								string[] selectAllExceptNotHandled = selectAllExceptDictionary
								                                     .Keys
								                                     .Where(k => !selectAllExceptHandled.Contains(k, SqlUtility.ColumnNameComparer))
								                                     .ToArray();

								if (selectAllExceptNotHandled.Length > 0)
								{
									// Maps the source's names to their qualified alternatives, so
									// suggestions for an unknown EXCEPT entry come only from this
									// source's columns.
									Dictionary<string, SortedSet<string>> symbolsQualifiedAllWithDupletes = new(SqlUtility.ColumnNameComparer);

									foreach (var colKvp in datasetFieldsInTable)
									{
										SqlSymbolTable.AddQualifiedAlternative(symbolsQualifiedAllWithDupletes, colKvp.Meta.Name, colKvp.Meta.NameWithSourceAlias);
									}

									string[] symbolsQualifiedAllDistinct = symbolsQualifiedAllWithDupletes.Values.SelectMany(x => x).Distinct(SqlUtility.ColumnNameComparer).ToArray();

									StringBuilder selectAllExceptNotHandledAlternatives = new (selectAllExceptNotHandled.Length * 128);

									foreach (string symbolNotHandled in selectAllExceptNotHandled)
									{
										string alternatives;

										// A dotted entry is compared against the distinct
										// qualified names. A plain entry goes through the symbol
										// table helper, which shows qualified suggestions. Both
										// use the same limits.
										if (symbolNotHandled.Contains('.'))
										{
											alternatives = symbolNotHandled.GetSimilarAlternatives(owner, executionOptions, symbolsQualifiedAllDistinct, 128, 4);
										}
										else
										{
											alternatives = SqlSymbolTable.GetSimilarAlternativesShownQualified(owner, executionOptions, symbolNotHandled, symbolsQualifiedAllWithDupletes, 128, 4);
										}

										// For a one-character entry only the suggestions are
										// appended. Longer entries are written as "entry:
										// suggestions" after AppendSeparated.
										if (symbolNotHandled.Length == 1)
										{
											selectAllExceptNotHandledAlternatives
												.Append(alternatives);
										}
										else
										{
											selectAllExceptNotHandledAlternatives
												.AppendSeparated(symbolNotHandled);

											selectAllExceptNotHandledAlternatives.Append(": ");

											selectAllExceptNotHandledAlternatives
												.Append(alternatives);
										}
									}

									string alternatives_ = selectAllExceptNotHandledAlternatives.ToString();

									// Uses the parameterised hint when any suggestions were found,
									// and the plain hint otherwise.
									string hint = !string.IsNullOrEmpty(alternatives_)
									              ? StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql272_hint_par1"), alternatives_)
									              : ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql272_hint");

									throw new DraritixSqlException(owner, executionOptions, "itgensql272",
										StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql272_user_message_par1"), selectAllExceptNotHandled),
										hint);
								}
							}
						}
						else
						{
							// Select all columns - nonaliased.
							foreach (var colKvp in rawMetadata
								.Select((a, i) => new
								        {
									        Meta  = a,
									        Index = i
								        }))
							{
								// Same pseudo-column and decorrelated-scalar rules as in the
								// scoped expansion, applied to every raw column.
								if (colKvp.Meta.IsPseudoColumn)
								{
									// Pseudo columns are not part of 'SELECT *' at all.

									if (selectAllExceptDictionary != null)
									{
										if (selectAllExceptDictionary.TryGetValue(colKvp.Meta.NameWithSourceAlias, out string handledSelectAllColumnName)
										 || selectAllExceptDictionary.TryGetValue(colKvp.Meta.Name,                out handledSelectAllColumnName))
										{
											selectAllExceptHandled.Add(handledSelectAllColumnName);
										}
									}

									continue;
								}

								if (IsDecorrelatedScalarColumn(colKvp.Meta))
								{
									continue;
								}

								if (selectAllExceptDictionary != null)
								{
									if (selectAllExceptDictionary.TryGetValue(colKvp.Meta.NameWithSourceAlias, out string handledSelectAllColumnName)
									 || selectAllExceptDictionary.TryGetValue(colKvp.Meta.Name,                out handledSelectAllColumnName))
									{
										selectAllExceptHandled.Add(handledSelectAllColumnName);
										continue;
									}
								}

								DatabaseColumn selectAllColumnTemplate = colKvp.Meta.Clone(owner, executionOptions, positionCnt++);

								if (!string.IsNullOrEmpty(meta.SelectAllColumnNamePrefix)
								 || !string.IsNullOrEmpty(meta.SelectAllColumnNamePostfix))
								{
									// In the unscoped path a prefix or postfix renames the plain
									// Name and passes the column's own SourceAlias as the last
									// argument.
									string tableScope = selectAllColumnTemplate.SourceAlias;
									string name       = selectAllColumnTemplate.Name;

									selectAllColumnTemplate.SetName(
										owner, executionOptions,
										meta.SelectAllColumnNamePrefix + name + meta.SelectAllColumnNamePostfix,
										tableScope);
								}
								else
								{
									// Without a prefix or postfix, the same name is set again with
									// null as the last argument, unlike the prefixed case above.
									selectAllColumnTemplate.SetName(owner, executionOptions, selectAllColumnTemplate.Name, null);
								}

								if (!string.IsNullOrEmpty(meta.SelectAllColumnLabelPrefix))
								{
									selectAllColumnTemplate.LabelSingularPrefix = meta.SelectAllColumnLabelPrefix + selectAllColumnTemplate.LabelSingularPrefix;
								}

								if (!string.IsNullOrEmpty(meta.SelectAllColumnLabelPostfix))
								{
									selectAllColumnTemplate.LabelSingularPostfix = selectAllColumnTemplate.LabelSingularPostfix + meta.SelectAllColumnLabelPostfix;
								}

								// Unscoped expansion always reports the column as unchanged and
								// without a user alias.
								columns.Add((colKvp.Index, colKvp.Meta, selectAllColumnTemplate, false, null));
							}

							if (selectAllExceptDictionary != null)
							{
								// Check those not handled.
								string[] selectAllExceptNotHandled = selectAllExceptDictionary
								                                     .Keys
								                                     .Where(k => !selectAllExceptHandled.Contains(k))
								                                     .ToArray();

								if (selectAllExceptNotHandled.Length > 0)
								{
									String selectAllExceptNotHandledString = StringifyFormat.JoinNull(", ", selectAllExceptNotHandled);

									throw new DraritixSqlException(owner, executionOptions, "itgensql273",
										StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql273_user_message_par1"), selectAllExceptNotHandledString),
										((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql273_hint"));
								}
							}
						}

						// A select-all projection has produced all its columns; the single-column
						// handling below does not apply.
						continue;
					}

					// The aggregation entry is found by exact, case-sensitive alias equality.
					// First throws if no entry has that alias.
					var colData = aggMetadata.First(col => col.Meta.Alias == meta.Alias);

					// Only plain field projections look for an existing result field. The first
					// choice is the first field with the same name, and with the same source alias
					// when one is given.
					var dbCol = meta.IsField
						? dataToReturn.Fields.FirstOrDefault(f => SqlUtility.ColumnNameComparer
							.Equals(f.Name,        colData.Meta.Name)
						 && (string.IsNullOrEmpty(colData.Meta.SourceAlias)
						  || SqlUtility.ColumnNameComparer
							  .Equals(f.SourceAlias, colData.Meta.SourceAlias)))
						  ?? dataToReturn.Fields.LastOrDefault(f =>
						  {
							  // Unqualify the name.
							  string unquafiedName = f.Name[(f.Name.LastIndexOf(".") + 1)..];
							  return SqlUtility.ColumnNameComparer
								  .Equals(unquafiedName, colData.Meta.Alias);
						  })
						: null;

					DatabaseColumn castToRegularColumn;

					if (dbCol != null)
					{
						// Field does exist in underlying datasets.
						castToRegularColumn = dbCol
							.Clone(owner, executionOptions, positionCnt++);

						if (!String.IsNullOrEmpty(colData.Meta.UserSpecifiedAlias))
						{
							castToRegularColumn.SetName(owner, executionOptions, colData.Meta.UserSpecifiedAlias, null);
						}

						castToRegularColumn.LabelSingular = colData.Meta.LabelSingular
						                                 ?? castToRegularColumn.LabelSingular;
					}
					else
					{
						string                            dotnetDataType;
						string                            databaseDataType;
						bool                              isNullable;
						(string name, string displayName) details;

						// Known aggregates get fixed types. Non-aggregates and other aggregates
						// fall to the default, which types the column from its expression.
						switch (colData.Meta.IsAggregate ? colData.Meta.Aggregate : null)
						{
							// COUNT always yields a non-null int64. LISTAGG, zip and standard
							// deviation results may be null.
							case SqlGroupFunction.CountAggregateName:
								details = (name: colData.Meta.Alias, displayName: colData.Meta.LabelSingular);
								dotnetDataType   = "int64";
								databaseDataType = DotnetDataType.DotnetDataTypeToDatabaseDataType(dotnetDataType);
								isNullable       = false;
								break;
							case SqlGroupFunction.ListAggAggregateName:
								details = (name: colData.Meta.Alias, displayName: colData.Meta.LabelSingular);
								dotnetDataType   = "string";
								databaseDataType = DotnetDataType.DotnetDataTypeToDatabaseDataType(dotnetDataType);
								isNullable       = true;
								break;
							case SqlGroupFunction.ZipAggregateName:
								details = (name: colData.Meta.Alias, displayName: colData.Meta.LabelSingular);
								dotnetDataType   = "byte[]";
								databaseDataType = DotnetDataType.DotnetDataTypeToDatabaseDataType(dotnetDataType);
								isNullable       = true;
								break;
							case SqlGroupFunction.StdDevAggregateName:
								details = (name: colData.Meta.Alias, displayName: colData.Meta.LabelSingular);
								dotnetDataType   = "decimal";
								databaseDataType = DotnetDataType.DotnetDataTypeToDatabaseDataType(dotnetDataType);
								isNullable       = true;
								break;
							default:
								Type elementType = colData.Meta.ExprType;

								// A Nullable<T> type is unwrapped to T. Nullability then comes
								// from the expression, or defaults to true for Nullable<T> and to
								// false otherwise; int? gives int, nullable unless the expression
								// says not.
								if (
									elementType != null
									&& elementType.IsGenericType
									&& elementType.GetGenericTypeDefinition() == typeof(Nullable<>))
								{
									isNullable  = colData.Meta.Expr?.IsNullable ?? true;
									elementType = Nullable.GetUnderlyingType(elementType);
								}
								else
								{
									isNullable = colData.Meta.Expr?.IsNullable ?? false;
								}

								if (elementType != null)
								{
									dotnetDataType   = DotnetDataType.GetDotnetDataTypeFromType(owner, executionOptions, elementType);
									databaseDataType = DatabaseDataType.GetDatabaseDataType(owner, executionOptions, elementType);
								}
								else
								{
									// Without an expression type, the column falls back to object
									// with database type raw.
									dotnetDataType   = "object";
									databaseDataType = "raw";
								}

								details = (
									name: colData.Meta.Alias,
									displayName: colData.Meta.LabelSingular
								);
								break;
						}

						// The new column takes the next position, the alias as name and the label
						// as display name. It holds a local moment only when the expression says
						// so.
						castToRegularColumn = new(owner, executionOptions, positionCnt++, details.name,
							dotnetDataType, databaseDataType, labelSingular: details.displayName, nullable: isNullable)
						{
							HoldsLocalMoment = colData.Meta.Expr?.IsLocalMoment ?? false
						};
					}

					// Label and name prefixes and postfixes are only meaningful for select-all, so
					// a single-column projection carrying any of them is rejected, naming the
					// column.
					if (!String.IsNullOrEmpty(meta.SelectAllColumnLabelPrefix))
					{
						throw new DraritixSqlException(owner, executionOptions, "itgensql389",
							((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql389_user_message"),
							StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql389_hint_par1"), meta.SelectAllColumnLabelPrefix), null, castToRegularColumn.NameWithSourceAlias);
					}

					if (!String.IsNullOrEmpty(meta.SelectAllColumnLabelPostfix))
					{
						throw new DraritixSqlException(owner, executionOptions, "itgensql390",
							((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql390_user_message"),
							StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql390_hint_par1"), meta.SelectAllColumnLabelPostfix), null, castToRegularColumn.NameWithSourceAlias);
					}

					if (!String.IsNullOrEmpty(meta.SelectAllColumnNamePrefix))
					{
						throw new DraritixSqlException(owner, executionOptions, "itgensql391",
							((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql391_user_message"),
							StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql391_hint_par1"), meta.SelectAllColumnNamePrefix), null, castToRegularColumn.NameWithSourceAlias);
					}

					if (!String.IsNullOrEmpty(meta.SelectAllColumnNamePostfix))
					{
						throw new DraritixSqlException(owner, executionOptions, "itgensql392",
							((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql392_user_message"),
							StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql392_hint_par1"), meta.SelectAllColumnNamePostfix), null, castToRegularColumn.NameWithSourceAlias);
					}

					// Only an explicit user alias marks a single column as changed. A label alone
					// does not.
					bool columnChanged = !String.IsNullOrEmpty(colData.Meta.UserSpecifiedAlias);

					// OR-ed so that a column already masked in its source stays masked even if the
					// projection is not.
					castToRegularColumn.IsDiscretionMasked |= colData.Meta.IsDiscretionMasked;

					if (colData.Meta.DiscretionType != null)
					{
						castToRegularColumn.DiscretionType = colData.Meta.DiscretionType;
					}

					// Uses the aggregation entry's position as the first item. The original column
					// is the expression's data, or null when that data is no DatabaseColumn.
					columns.Add((colData.Position, colData.Meta.Expr?.Data as DatabaseColumn, castToRegularColumn, columnChanged, colData.Meta.UserSpecifiedAlias));
				}
				catch (Exception exception)
				{
					// Adds the failing projection's details to the exception before rethrowing
					// with throw, which keeps the stack trace.
					exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-selection-metadata-meta-full-name", meta.FullName);
					exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-selection-metadata-meta-alias", meta.Alias);
					exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-selection-metadata-meta-is-aggregate", meta.IsAggregate);
					exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-selection-metadata-meta-is-select-all", meta.IsSelectAll);
					exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-selection-metadata-meta-query-object", meta.QueryObject?.ToString());

					throw;
				}
			}

			// Runs only after every projection has been expanded. Uniqueness is therefore decided
			// in final output order over all columns, including select-all expansions.
			for (int pos = 0;
			     pos < columns.Count;
			     pos++)
			{
				var column = columns[pos]
					.Item3;

				try
				{
					// Adjusts the column's name against the names already taken in usedFieldNames.
					MakeFieldNameUnique(owner, executionOptions, usedFieldNames, column);
				}
				catch (Exception exception)
				{
					// Adds the failing column's name, list index and .NET type before rethrowing.
					exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-selection-metadata-meta-column-name", column.Name);
					exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-selection-metadata-meta-column-pos", pos);
					exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-selection-metadata-meta-column-type", column.DotnetDataType);

					throw;
				}
			}
		}
		catch (Exception exception)
		{
			// Outer context shared by both passes: the projection count and the raw metadata text.
			// The null-conditional operators let this step run even when an input is null.
			exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-selection-metadata-meta-projection-cnt", projMetadata?.Count);
			exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-selection-metadata-meta-raw-metadata-fields", rawMetadata?.ToString());

			throw;
		}
	}
}
