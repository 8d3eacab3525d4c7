/*
 * Builds and stores the per-group delegates that compute a product or an average of one column,
 * choosing the delegate by the column's .NET type. Each public method first resolves a lowercase
 * type name and a column name. These come from the result set's field metadata when the index
 * falls inside Fields, and otherwise from a fallback type and name supplied by the caller. A
 * switch on that type name then picks a delegate that converts each row's value at the index to
 * the matching numeric type and aggregates the group, optionally over distinct values only. The
 * delegate is stored in aggregatesByIndex under the same index, so it runs only later when groups
 * are evaluated, and an unknown type raises a translated validation error. Any exception raised
 * inside the try block gets the method's inputs and the resolved type attached to its Data before
 * it is rethrown.
 */
using Antlr4.Runtime;

using DecimalEx;

using Draritix.Basics;
using Draritix.Basics.Query;
using Draritix.Data;
using Draritix.Sql;
using Draritix.Sql.Expressions;

using System;
using System.Collections.Concurrent;
using System.CodeDom.Compiler;
using System.Data;
using System.Linq;
using System.Linq.Expressions;

using static Draritix.Data.DotnetDataType;
using static Draritix.Basics.StringifyFormat;
using static Draritix.Data.DateTimeUtility;

#nullable enable

namespace Draritix.Sql.V2
{
    /// <summary>
    /// Rows iterator using SQL appl.
    /// </summary>
    public partial class GroupByIterator : FirehoseResultSet
    {
        /// <summary>
        /// Stores, for the column at index, a delegate that computes the product of a group's
        /// values by calling the group's own Product method. The distinct flag is passed straight
        /// through, so that method decides whether repeated values count. Nothing is computed when
        /// this method runs.
        /// </summary>
        public void
        Product(
            GlobalState                     owner,
            ExecutionOptions                executionOptions,
            int                             index,
            bool                            distinct,
            Type                            backupDataType,
            string?                         backupColumnName
        )
        {
            // Both locals are assigned before the try so the catch block can attach them to the
            // exception. Failures during this lookup happen outside the try, so they propagate
            // without those context entries.
            string dotnetDataType;
            string? columnName;

            // An index inside Fields is a real output column, and its metadata supplies the type.
            // An index past the end, for example 3 when Fields has three entries, uses
            // backupDataType and backupColumnName instead.
            if (index < Fields.Count)
            {
                DatabaseColumn? columnMetadata = ColumnMetadata(Fields[index].Name);
                // Lowercasing makes the metadata's type name match the lowercase case labels
                // below, so "Int32" and "int32" select the same branch.
                dotnetDataType = columnMetadata.DotnetDataType.ToLower();
                columnName = columnMetadata?.Name;
            }
            else
            {
                // This value is switched on without lowercasing, so it has to come back already in
                // the lowercase spellings the case labels use, or the default branch throws.
                dotnetDataType = GetDotnetDataTypeFromType(owner, executionOptions, backupDataType);
                columnName     = backupColumnName;
            }

            // The try covers the switch and the registration, including the deliberate throw in
            // the default branch, so every failure raised from here on is decorated with context
            // in the catch.
            try
            {
                GroupAggregator setter;

                // The branches differ only in the converter applied to k[index]. That converter
                // fixes the numeric type the product is computed in, so a decimal column
                // multiplies as decimal rather than as double.
                switch (dotnetDataType)
                {
                    case "decimal":
                        // The delegate ignores its own leading parameters. It uses the owner,
                        // executionOptions, index and distinct captured here when the delegate is
                        // built, and reads only the group argument it receives.
                        setter =
                            (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) =>
                            {
                                // Do NOT move to EnsureReady of result set, as the collection is not yet available.
                                //
                                return
                                    group
                                        .Product(owner, executionOptions,
                                            k => DataUtility.ConvertToDecimal(owner, executionOptions, k[index]),
                                            distinct
                                        );
                            };

                        break;

                    // Same shape as the decimal branch, with each value converted to double before
                    // it is multiplied.
                    case "double":
                        setter =
                            (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) =>
                            {
                                // Do NOT move to EnsureReady of result set, as the collection is not yet available.
                                //
                                return
                                    group
                                        .Product(owner, executionOptions,
                                            k => DataUtility.ConvertToDouble(owner, executionOptions, k[index]),
                                            distinct
                                        );
                            };

                        break;

                    // Each value is converted to float, so the product is computed in single
                    // precision.
                    case "float":
                        setter =
                            (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) =>
                            {
                                // Do NOT move to EnsureReady of result set, as the collection is not yet available.
                                //
                                return
                                    group
                                        .Product(owner, executionOptions,
                                            k => DataUtility.ConvertToFloat(owner, executionOptions, k[index]),
                                            distinct
                                        );
                            };

                        break;

                    // int16 columns convert each value to short before the group's Product method
                    // sees it.
                    case "int16":
                        setter =
                            (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) =>
                            {
                                // Do NOT move to EnsureReady of result set, as the collection is not yet available.
                                //
                                return
                                    group
                                        .Product(owner, executionOptions,
                                            k => DataUtility.ConvertToShort(owner, executionOptions, k[index]),
                                            distinct
                                        );
                            };

                        break;

                    // int32 columns convert each value with the Int32 converter.
                    case "int32":
                        setter =
                            (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) =>
                            {
                                // Do NOT move to EnsureReady of result set, as the collection is not yet available.
                                //
                                return
                                    group
                                        .Product(owner, executionOptions,
                                            k => DataUtility.ConvertToInt32(owner, executionOptions, k[index]),
                                            distinct
                                        );
                            };

                        break;

                    // int64 columns convert each value to long.
                    case "int64":
                        setter =
                            (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) =>
                            {
                                // Do NOT move to EnsureReady of result set, as the collection is not yet available.
                                //
                                return
                                    group
                                        .Product(owner, executionOptions,
                                            k => DataUtility.ConvertToLong(owner, executionOptions, k[index]),
                                            distinct
                                        );
                            };

                        break;

                    // A column typed null yields null for every row. The cast gives the lambda a
                    // concrete return type, because a bare null has no type that generic inference
                    // can use.
                    case "null":
                        setter =
                            (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) =>
                            {
                                // Do NOT move to EnsureReady of result set, as the collection is not yet available.
                                //
                                return
                                    group
                                        .Product(owner, executionOptions,
                                            k => (short?)null,
                                            distinct
                                        );
                            };

                        break;

                    // An unsupported type, such as a string column, is rejected with a validation
                    // error. Its translated message is formatted with the type name and the column
                    // name. The throw sits inside the try, so the catch below also adds its
                    // context entries.
                    default:
                        throw
                            new ValidationException(owner, executionOptions, "itgensql153",
                                FormatSafe(
                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql153_user_message_par2"),
                                    dotnetDataType, columnName));
                }

                // The delegate is keyed by the same index the rows are read with, so the
                // evaluation step finds the aggregate at the column position it fills.
                aggregatesByIndex.AddSafe(owner, executionOptions, index, setter);
            }
            catch(Exception exception)
            {
                // Every key carries the product prefix so these entries can be told apart from the
                // average ones. backupDataType?.Name keeps a null fallback type from failing here.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-product-index", index);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-product-distinct", distinct);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-product-backup-data-type", backupDataType?.Name);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-product-backup-column-name", backupColumnName);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-product-dotnet-data-type", dotnetDataType);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-product-column-name", columnName);

                // A bare throw rethrows the same exception object, with its original stack trace
                // and the Data entries just added.
                throw;
            }
        }

        /// <summary>
        /// Stores, for the column at index, a delegate that averages the group's converted values
        /// with LINQ's Average. It resolves the type and the column name exactly as the product
        /// method does. Here, however, distinct is handled inside the delegate rather than passed
        /// on.
        /// </summary>
        public void
        Average(
            GlobalState                     owner,
            ExecutionOptions                executionOptions,
            int                             index,
            bool                            distinct,
            Type                            backupDataType,
            string?                         backupColumnName
        )
        {
            string dotnetDataType;
            string? columnName;

            // Same choice between field metadata and the caller's fallback as in the product
            // method, for example index 5 with only two fields uses backupDataType.
            if (index < Fields.Count)
            {
                DatabaseColumn? columnMetadata = ColumnMetadata(Fields[index].Name);
                dotnetDataType = columnMetadata.DotnetDataType.ToLower();
                columnName = columnMetadata?.Name;
            }
            else
            {
                dotnetDataType = GetDotnetDataTypeFromType(owner, executionOptions, backupDataType);
                columnName     = backupColumnName;
            }

            try
            {
                GroupAggregator setter;

                // Each numeric branch builds one of two delegates depending on distinct, so the
                // flag is checked once when the delegate is built, not once per group.
                switch (dotnetDataType)
                {
                    case "decimal":
                        // With distinct, values are de-duplicated before averaging. For the values
                        // 2, 2 and 4, the distinct path averages 2 and 4 to get 3, while the plain
                        // path gives 8 / 3, about 2.67.
                        if (distinct)
                        {
                            setter =
                                (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) =>
                                {
                                    // Do NOT move to EnsureReady of result set, as the collection is not yet available.
                                    //
                                    return
                                        group
                                            .Select(k => DataUtility.ConvertToDecimal(owner, executionOptions, k[index])).Distinct().Average();
                                };
                        }
                        else
                        {
                            // Without distinct, Average takes the selector directly and every row
                            // contributes, repeats included. The decimal overload keeps the mean
                            // in decimal.
                            setter =
                                (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) =>
                                {
                                    // Do NOT move to EnsureReady of result set, as the collection is not yet available.
                                    //
                                    return
                                        group
                                            .Average(k => DataUtility.ConvertToDecimal(owner, executionOptions, k[index]));
                                };
                        }

                        break;

                    // Double values average with the double overload, so the result stays a
                    // double.
                    case "double":
                        if (distinct)
                        {
                            setter =
                                (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) =>
                                {
                                    // Do NOT move to EnsureReady of result set, as the collection is not yet available.
                                    //
                                    return
                                        group
                                            .Select(k => DataUtility.ConvertToDouble(owner, executionOptions, k[index])).Distinct().Average();
                                };
                        }
                        else
                        {
                            setter =
                                (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) =>
                                {
                                    // Do NOT move to EnsureReady of result set, as the collection is not yet available.
                                    //
                                    return
                                        group
                                            .Average(k => DataUtility.ConvertToDouble(owner, executionOptions, k[index]));
                                };
                        }

                        break;

                    // Float values use the float overload, which returns a float mean rather than
                    // a double.
                    case "float":
                        if (distinct)
                        {
                            setter =
                                (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) =>
                                {
                                    // Do NOT move to EnsureReady of result set, as the collection is not yet available.
                                    //
                                    return
                                        group
                                            .Select(k => DataUtility.ConvertToFloat(owner, executionOptions, k[index])).Distinct().Average();
                                };
                        }
                        else
                        {
                            setter =
                                (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) =>
                                {
                                    // Do NOT move to EnsureReady of result set, as the collection is not yet available.
                                    //
                                    return
                                        group
                                            .Average(k => DataUtility.ConvertToFloat(owner, executionOptions, k[index]));
                                };
                        }

                        break;

                    case "int16":
                        if (distinct)
                        {
                            // LINQ has no Average overload for short, so each value is widened to
                            // int? to use the nullable int overload, which returns a double? mean.
                            setter =
                                (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) =>
                                {
                                    // Do NOT move to EnsureReady of result set, as the collection is not yet available.
                                    //
                                    return
                                        group
                                            .Select(k => (int?)DataUtility.ConvertToShort(owner, executionOptions, k[index])).Distinct().Average();
                                };
                        }
                        else
                        {
                            // The same widening to int? is needed here so the selector matches an
                            // existing Average overload.
                            setter =
                                (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) =>
                                {
                                    // Do NOT move to EnsureReady of result set, as the collection is not yet available.
                                    //
                                    return
                                        group
                                            .Average(k => (int?)DataUtility.ConvertToShort(owner, executionOptions, k[index]));
                                };
                        }

                        break;

                    // int32 values use the int overload, so the mean comes back as a double: 1 and
                    // 2 average to 1.5 rather than being truncated.
                    case "int32":
                        if (distinct)
                        {
                            setter =
                                (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) =>
                                {
                                    // Do NOT move to EnsureReady of result set, as the collection is not yet available.
                                    //
                                    return
                            				group
						                        .Select(k => DataUtility.ConvertToInt32(owner, executionOptions, k[index])).Distinct().Average();
                                };
                        }
                        else
                        {
                            setter =
                                (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) =>
                                {
                                    // Do NOT move to EnsureReady of result set, as the collection is not yet available.
                                    //
                                    return
                            				group
                                                .Average(k => DataUtility.ConvertToInt32(owner, executionOptions, k[index]));
                                };
                        }

                        break;

                    // int64 values use the long overload, which also returns a double mean.
                    case "int64":
                        if (distinct)
                        {
                            setter =
                                (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) =>
                                {
                                    // Do NOT move to EnsureReady of result set, as the collection is not yet available.
                                    //
                                    return
                                        		group
					                                .Select(k => DataUtility.ConvertToLong(owner, executionOptions, k[index])).Distinct().Average();
                                };
                        }
                        else
                        {
                            setter =
                                (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) =>
                                {
                                    // Do NOT move to EnsureReady of result set, as the collection is not yet available.
                                    //
                                    return
                                        		group
                                                .Average(k => DataUtility.ConvertToLong(owner, executionOptions, k[index]));
                                };
                        }

                        break;

                    // For a null-typed column every selected value is null. The nullable Average
                    // overload skips nulls, so the result is null for any group.
                    case "null":
                        setter =
                            (_owner, _executionOptions, _sqlExecutionStep, _, group, _, _, _, _, _, _, _) =>
                            {
                                // Do NOT move to EnsureReady of result set, as the collection is not yet available.
                                //
                                return
                                    group
                                        .Average(k => (int?)null);
                            };

                        break;

                    // Same rejection as in the product method, with its own error code and
                    // translation key, and caught below like any other failure.
                    default:
                        throw
                            new ValidationException(owner, executionOptions, "itgensql009",
                                FormatSafe(
                                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_sql009_user_message_par2"),
                                    dotnetDataType, columnName));
                }

                // Same index-keyed registration as for the product, so one index holds either
                // delegate depending on which method was called.
                aggregatesByIndex.AddSafe(owner, executionOptions, index, setter);
            }
            catch(Exception exception)
            {
                // These keys use the avg prefix, mirroring the product keys so both aggregates
                // report the same set of inputs.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-avg-index", index);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-avg-distinct", distinct);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-avg-backup-data-type", backupDataType?.Name);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-avg-backup-column-name", backupColumnName);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-avg-dotnet-data-type", dotnetDataType);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-group-by-avg-column-name", columnName);

                // Rethrown unchanged, with the context entries attached.
                throw;
            }
        }
    }
}
