/*
 * Builds a GROUP BY stage over a source result set, in which each aggregate output column gets its
 * own delegate that reduces the rows of one group to a single value. The constructor records the
 * source, the grouping columns and the constant projections. It then calls AddAggregates, which
 * checks the licence for each aggregate function and dispatches on the lowercased function name to
 * a builder such as Max. Each builder picks a value conversion from the column's .NET type name,
 * wraps it in a GroupAggregator and stores that in aggregatesByIndex under the output position.
 * The dictionary must exist before AddAggregates runs, and a builder failure gets context attached
 * to the exception before it is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V2;

/// <summary>
/// Group By Iterator - groups the result set with aggregate functions.
/// </summary>
public partial class GroupByIterator
  : FirehoseResultSet
{
  /// <summary>
  /// Input result set whose rows are grouped; the same instance is handed to the base class.
  /// </summary>
  private FirehoseResultSet                        source;
  /// <summary>
  /// Comma-separated full names of the grouping columns, built from the aliased names such as
  /// "L_1.I, L_2.K".
  /// </summary>
  private string                                   groupByColumnNames;
  /// <summary>
  /// Positions of the grouping columns in this result set, in GROUP BY order; stays null when no
  /// grouping columns were passed.
  /// </summary>
  private int[]?                                   groupByColumnIndexes;
  /// <summary>
  /// Aggregator per output column position, filled by the builders that AddAggregates calls; the
  /// key is the aggregate's Position, not its order in the metadata.
  /// </summary>
  private Dictionary< int, GroupAggregator>        aggregatesByIndex;
  private int                                      aggregateCount;

  /// <summary>
  /// Constant la projections. They are constant within a group so we take the first value.
  /// </summary>
  private AggregationMetadata[]? aggregations = null;

  /// <summary>
  /// Creates a GROUP BY iterator on the source result set.
  /// </summary>
  /// <param name="owner">Owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">SQL execution step.</param>
  /// <param name="queryStatePerExecution">Variables.</param>
  /// <param name="manager">Database manager.</param>
  /// <param name="sourceFirehoseResultSet">Source firehose result set.</param>
  /// <param name="groupByColumns">Group by columns names with table alias.</param>
  /// <param name="aggMetadata">Metadata for the aggregations.</param>
  /// <param name="constantProjections">Metadata for the projections which are initialized from the first record.</param>
  public GroupByIterator( GlobalState           owner
                        , ExecutionOptions      executionOptions
                        , SqlExecutionStep      sqlExecutionStep
                        , IQueryStatePerExecution queryStatePerExecution
                        , IProviderManager      manager
                        , FirehoseResultSet     sourceFirehoseResultSet
                        , AliasedColumn[]?      groupByColumns
                        , AggregationMetadata[] aggMetadata
                        , AggregationMetadata[]? constantProjections
                        )
    : base( owner
          , executionOptions
          , manager
          , sourceFirehoseResultSet.Alias
          , sourceFirehoseResultSet
          )
  {
    this.source               = sourceFirehoseResultSet;
    // The null-conditional call keeps a null column list from throwing here and passes null on to
    // JoinNull.
    this.groupByColumnNames   = StringifyFormat.JoinNull( ", ", groupByColumns?.Select( c => c.FullName ) );
    // IndexOfColumn is applied to each grouping column in turn, so the array order matches the
    // GROUP BY order; a null list leaves the array null.
    this.groupByColumnIndexes = groupByColumns?.Select( IndexOfColumn ).ToArray();
    // Created before AddAggregates runs, because every builder adds its aggregator to this
    // dictionary.
    aggregatesByIndex         = new Dictionary< int, GroupAggregator>( 4 );

    // SELECT L_1.I, SUM(L_1.J), count(*), L_2.K FROM Table1 L_1, Table2 L_2 WHERE L_1.ID = L_2.ID AND L_1.K in ( 0, 1) GROUP BY L_1.I, L_2.K
    // no addition to constant columns

    // SELECT L_1.I, SUM(L_1.J), count(*), L_2.K FROM Table1 L_1, Table2 L_2 WHERE L_1.ID = L_2.ID AND L_1.K in ( 0, 1) GROUP BY L_1.I
    // L_2.K <- static addition

    // SELECT L_1.I, SUM(L_1.J) FROM Table1 L_1, Table2 L_2 WHERE L_1.ID = L_2.ID AND L_1.K in ( 0, 1) GROUP BY L_1.I
    // L_2.K <- static addition, L_3.L <- static addition because of join

    // SELECT I, SUM(J), count(*) FROM Table1 L_1 WHERE ID = -2 GROUP BY K
    // K <- static addition

    // SELECT L_1.I, SUM(L_1.J), count(*) FROM Table1 WHERE L_1.ID = -2 GROUP BY K1
    // Erroneous. Non-nested use by IFNULL.

    this.aggregations = constantProjections;

    // Runs last so the dictionary and the constant projections are already set when the aggregates
    // are registered.
    AddAggregates( owner
                 , executionOptions
                 , sqlExecutionStep
                 , queryStatePerExecution
                 , aggMetadata
                 );
  }

  /// <summary>
  /// Registers one aggregator per aggregate entry. Each entry first gets a licence check for its
  /// function and is then passed, with its position, type and name, to the matching builder. An
  /// unrecognised name skips the licence check and ends in a system exception.
  /// </summary>
  private void AddAggregates( GlobalState      owner
                            , ExecutionOptions executionOptions
                            , SqlExecutionStep sqlExecutionStep
                            , IQueryStatePerExecution queryStatePerExecution
                            , AggregationMetadata[] aggMetadata
                            )
  {
    // Only entries flagged as aggregates are processed; non-aggregate entries get no aggregator
    // here.
    foreach ( var agg in aggMetadata.Where( j => j.Meta.IsAggregate ) )
    {
      // Do some translation of the function name to check whether the license is valid.

      var aggregateLower = agg.Meta.Aggregate?.ToLower( );

      // Maps the lowercased function name to its licence key, so "SUM" and "sum" both give the sum
      // key; any other name, or a null name, yields null.
      var functionLookupKey =
        aggregateLower switch {
          "max"      => "fenladex_sql_func_group_max"
        , "min"      => "fenladex_sql_func_group_min"
        , "first"    => "fenladex_sql_func_group_first"
        , "last"     => "fenladex_sql_func_group_last"
        , "sum"      => "fenladex_sql_func_group_sum"
        , "product"  => "fenladex_sql_func_group_product"
        , "count"    => "fenladex_sql_func_group_count"
        , "avg"      => "fenladex_sql_func_group_avg"
        , "stddev"   => "fenladex_sql_func_group_stddev"
        , "listagg"  => "fenladex_sql_func_group_listagg"
        , "zip"      => "fenladex_sql_func_group_zip"

        // Fire the correct application error here.
        , _ => null
        };

      // A null key means the name is unknown, so there is no licence to check; the switch below
      // then reports the unknown function instead.
      if ( functionLookupKey != null )
      {
        // The lowercased name is passed as the function name shown in the licence error message.
        CheckFunctionLicense( owner
                            , executionOptions
                            , sqlExecutionStep
                            , functionLookupKey
                            , aggregateLower
                            );
      }

      // Dispatches on the same lowercased name as the licence mapping, so each name that passed
      // the licence check has a builder here.
      switch ( aggregateLower )
      {
        case "max":
          // MAX takes no DISTINCT flag, because repeated values cannot change a maximum.
          Max( owner, executionOptions, agg.Position, agg.Meta.ExprType, agg.Meta.FullName );
          break;
        case "min":
          // MIN takes no DISTINCT flag either; like MAX, it gets the type and name as fallbacks
          // for when no column metadata exists at that position.
          Min( owner, executionOptions, agg.Position, agg.Meta.ExprType, agg.Meta.FullName );
          break;
        case "first":
          // FIRST is built with a constant false as its last argument rather than a value from the
          // metadata.
          First( owner, executionOptions, agg.Position, agg.Meta.ExprType, agg.Meta.FullName, false );
          break;
        case "last":
          // LAST gets the same constant false as FIRST.
          Last( owner, executionOptions, agg.Position, agg.Meta.ExprType, agg.Meta.FullName, false );
          break;
        case "sum":
          // SUM, unlike MAX and MIN, receives the DISTINCT flag, because duplicate values change
          // the total.
          Sum( owner, executionOptions, agg.Position, agg.Meta.IsDistinct, agg.Meta.ExprType, agg.Meta.FullName );
          break;
        case "product":
          // PRODUCT also receives the DISTINCT flag, for the same reason as SUM.
          Product( owner, executionOptions, agg.Position, agg.Meta.IsDistinct, agg.Meta.ExprType, agg.Meta.FullName );
          break;
        case "count":
          // COUNT additionally needs the count-all flag and the raw arguments, plus the execution
          // step and per-execution state, which the simpler builders do not receive.
          Count
            ( owner
            , executionOptions
            , sqlExecutionStep
            , queryStatePerExecution
            , agg.Position
            , agg.Meta.IsDistinct
            , agg.Meta.IsCountAll
            , agg.Meta.ExprType
            , agg.Meta.FullName
            , agg.Meta.Arguments
            );
          break;
        case "avg":
          // AVG receives the DISTINCT flag, as SUM does.
          Average( owner, executionOptions, agg.Position, agg.Meta.IsDistinct, agg.Meta.ExprType, agg.Meta.FullName );
          break;
        case "stddev":
          // STDDEV receives the DISTINCT flag, as SUM does.
          StandardDeviation( owner, executionOptions, agg.Position, agg.Meta.IsDistinct, agg.Meta.ExprType, agg.Meta.FullName );
          break;
        case "listagg":
          // LISTAGG is the only builder that receives the aggregate's ORDER BY columns, along with
          // its arguments and DISTINCT flag.
          ListAggregate
            ( owner
            , executionOptions
            , sqlExecutionStep
            , queryStatePerExecution
            , agg.Position
            , agg.Meta.ExprType
            , agg.Meta.FullName
            , agg.Meta.Arguments
            , agg.Meta.IsDistinct
            , agg.OrderByColumns
            );
          break;
        case "zip":
          // ZIP receives the arguments and execution context but no DISTINCT flag.
          Zip
            ( owner
            , executionOptions
            , sqlExecutionStep
            , queryStatePerExecution
            , agg.Position
            , agg.Meta.ExprType
            , agg.Meta.FullName
            , agg.Meta.Arguments
            );
          break;
        default:
          // Reached for names outside the mapping, including a null name; the message shows the
          // original, un-lowercased name.
          throw new DraritixSystemException
                      ( owner
                      , executionOptions
                      , "itgensst007"
                      , StringifyFormat.FormatSafe( "Unknown group function '{0}'.", agg.Meta.Aggregate )
                      );
      }
    }
  }

  /// <summary>
  /// Throws a licence exception only when two things hold together: the current licence
  /// requirements report the function key as unlicensed for the running application, and the
  /// manager says application limits apply to the providers used in this execution step. If either
  /// test fails, the function runs normally.
  /// </summary>
  private void CheckFunctionLicense( GlobalState      owner
                                   , ExecutionOptions executionOptions
                                   , SqlExecutionStep sqlExecutionStep
                                   , string           licenseKey
                                   , string?          customized_function
                                   )
  {
      // Asks the current licence requirements whether the running application may use this
      // function key.
      var licensed =
        FunctionLicenseRequirementsBase
          .GetCurrent
            ( owner
            , executionOptions
            )
          .IsLicensed
             ( owner
             , executionOptions
             , Draritix.Basics.Application.GetMyApp( owner
                                                    , executionOptions
                                                    )
             , licenseKey
             );

      // An unlicensed function is rejected only when limits apply for the providers in this step;
      // otherwise the aggregate is still built.
      if ( !licensed
           && Manager.GetApplyApplicationLimitsDueToProvidersUsed
                     ( owner
                     , executionOptions
                       , sqlExecutionStep
                     )
         )
      {
        // The user message is filled with the function name first and the licence key second. Keep
        // that argument order in line with the translated text
        // "fenladex_sql_lic769_user_message_par2".
        throw new DraritixLicenseException
                    ( owner
                    , executionOptions
                    , "itgenlic769"
                    , Helpers.Translations.GetTranslationOfKey( owner, executionOptions, "fenladex_sql_lic769_user_message_par2" )
                                       .FormatSafe
                                          ( customized_function
                                          , licenseKey
                                          )
                    , Helpers.Translations.GetTranslationOfKey( owner, executionOptions, "fenladex_sql_lic769_hint" )
                    );
      }
    }

  /// <summary>
  /// Performs the aggregate function MAX for a number of input rows.
  /// </summary>
  /// <param name="owner">Owner.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="index">Column to apply the aggregation on in the data set.</param>
  /// <param name="backupDataType">In case column metadata is not available, the backup data type.</param>
  /// <param name="backupColumnName">In case column metadata is not available, the backup column name.</param>
  public void Max(
    GlobalState     owner
  , ExecutionOptions executionOptions
  , int              index
  , Type?            backupDataType
  , string?          backupColumnName
  )
  {
    // Both values are declared outside the try block so the catch handler can attach them to the
    // exception.
    string dotnetDataType;
    string columnName;

    // A position inside the known fields uses that field's metadata; otherwise the fallback type
    // and name are used, for example index 4 with four fields.
    if ( index < Fields.Count )
    {
      // Metadata is looked up by the name of the field at that position.
      var columnForPosition = ColumnMetadata( Fields[ index ].Name );

      // Lowercased so that a type name such as "Int32" matches the "int32" case below.
      dotnetDataType = columnForPosition.DotnetDataType!.ToLower( );
      columnName     = columnForPosition?.Name;
    }
    else
    {
      // Turns the fallback CLR type into a .NET type name for the switch below.
      dotnetDataType = DotnetDataType.GetDotnetDataTypeFromType( owner, executionOptions, backupDataType );
      columnName     = backupColumnName;
    }

    // Wraps both the type switch and the registration, so failures from either get the diagnostic
    // data added below.
    try
    {
      // Each case assigns this or throws, so it is always set before registration.
      GroupAggregator groupFunctionResult;

      // Each case builds a delegate that converts the value at the captured position of every row
      // in the group and takes the LINQ maximum of the results. The delegate ignores its own owner
      // and options parameters and uses those captured from this call.
      switch ( dotnetDataType )
      {
        case "boolean":
          // Booleans compare with false below true, so the maximum is true when any row in the
          // group holds true.
          groupFunctionResult =
            new GroupAggregator
              ( ( _owner
                , _executionOptions
                , _sqlExecutionStep
                , pool
                , group
                , isAscending
                , rowPosition
                , sortByColumns
                , sortByColumnsSparse
                , targetRow
                , aggregateByColumns
                , aggregateByColumnsSparse
                )
                 => group.Max( k
                             => DataUtility.ConvertToBoolean
                                  ( owner
                                  , executionOptions
                                  , k[ index ]!
                                  )
                             )
              );
          break;
        // Each value is converted to a byte array before the group's rows are compared.
        case "byte[]":
          groupFunctionResult =
            new GroupAggregator
              ( ( _owner
                , _executionOptions
                , _sqlExecutionStep
                , pool
                , group
                , isAscending
                , rowPosition
                , sortByColumns
                , sortByColumnsSparse
                , targetRow
                , aggregateByColumns
                , aggregateByColumnsSparse
                )
                 => group.Max( k
                             => DataUtility.ConvertToByteArr
                                  ( owner
                                  , executionOptions
                                  , k[ index ]!
                                  )
                             )
              );
          break;
        // Characters compare by their numeric code, so the maximum is the character with the
        // highest code.
        case "char":
          groupFunctionResult =
            new GroupAggregator(
              ( _owner
                , _executionOptions
                , _sqlExecutionStep
                , pool
                , group
                , isAscending
                , rowPosition
                , sortByColumns
                , sortByColumnsSparse
                , targetRow
                , aggregateByColumns
                , aggregateByColumnsSparse
                )
                 => group.Max( k
                             => DataUtility.ConvertToChar
                                  ( owner
                                  , executionOptions
                                  , k[ index ]!
                                  )
                             )
            );
          break;
        // Both datetime and datetimeoffset columns are converted to DateTime, so offset values are
        // compared as DateTime.
        case "datetime":
        case "datetimeoffset":
          groupFunctionResult =
            new GroupAggregator
              ( ( _owner
                , _executionOptions
                , _sqlExecutionStep
                , pool
                , group
                , isAscending
                , rowPosition
                , sortByColumns
                , sortByColumnsSparse
                , targetRow
                , aggregateByColumns
                , aggregateByColumnsSparse
                )
                 => group.Max( k
                             => DataUtility.ConvertToDateTime
                                  ( owner
                                  , executionOptions
                                  , k[ index ]!
                                  )
                             )
              );

          break;
        // Decimal values are converted and compared as decimal.
        case "decimal":
          groupFunctionResult =
            new GroupAggregator
              ( ( _owner
                , _executionOptions
                , _sqlExecutionStep
                , pool
                , group
                , isAscending
                , rowPosition
                , sortByColumns
                , sortByColumnsSparse
                , targetRow
                , aggregateByColumns
                , aggregateByColumnsSparse
                )
                 => group.Max( k =>
                                 DataUtility.ConvertToDecimal
                                   ( owner
                                   , executionOptions
                                   , k[ index ]!
                                   )
                             )
              );

          break;
        // Double values are converted and compared as double.
        case "double":
          groupFunctionResult =
            new GroupAggregator
              ( ( _owner
                , _executionOptions
                , _sqlExecutionStep
                , pool
                , group
                , isAscending
                , rowPosition
                , sortByColumns
                , sortByColumnsSparse
                , targetRow
                , aggregateByColumns
                , aggregateByColumnsSparse
                )
                 => group.Max( k
                             => DataUtility.ConvertToDouble
                                  ( owner
                                  , executionOptions
                                  , k[ index ]!
                                  )
                             )
              );

          break;
        // Float values are converted and compared as float.
        case "float":
          groupFunctionResult =
            new GroupAggregator
              ( ( _owner
                , _executionOptions
                , _sqlExecutionStep
                , pool
                , group
                , isAscending
                , rowPosition
                , sortByColumns
                , sortByColumnsSparse
                , targetRow
                , aggregateByColumns
                , aggregateByColumnsSparse
                )
                 => group.Max( k
                             => DataUtility.ConvertToFloat
                                  ( owner
                                  , executionOptions
                                  , k[ index ]!
                                  )
                             )
              );
          break;
        // Guids are compared through their own ordering, not as text.
        case "guid":
          groupFunctionResult =
            new GroupAggregator
              ( ( _owner
                , _executionOptions
                , _sqlExecutionStep
                , pool
                , group
                , isAscending
                , rowPosition
                , sortByColumns
                , sortByColumnsSparse
                , targetRow
                , aggregateByColumns
                , aggregateByColumnsSparse
                )
                 => group.Max( k
                             => DataUtility.ConvertToGuid
                                  ( owner
                                  , executionOptions
                                  , k[ index ]!
                                  )
                             )
              );
          break;
        // Int16 values are converted to short before they are compared.
        case "int16":
          groupFunctionResult =
            new GroupAggregator
              ( ( _owner
                , _executionOptions
                , _sqlExecutionStep
                , pool
                , group
                , isAscending
                , rowPosition
                , sortByColumns
                , sortByColumnsSparse
                , targetRow
                , aggregateByColumns
                , aggregateByColumnsSparse
                )
                 => group.Max( k
                             => DataUtility.ConvertToShort
                                  ( owner
                                  , executionOptions
                                  , k[ index ]!
                                  )
                             )
              );

          break;
        // Int32 values are converted to int before they are compared.
        case "int32":
          groupFunctionResult =
            new GroupAggregator
              ( ( _owner
                , _executionOptions
                , _sqlExecutionStep
                , pool
                , group
                , isAscending
                , rowPosition
                , sortByColumns
                , sortByColumnsSparse
                , targetRow
                , aggregateByColumns
                , aggregateByColumnsSparse
                )
                 => group.Max( k
                             => DataUtility.ConvertToInt32
                                  ( owner
                                  , executionOptions
                                  , k[ index ]!
                                  )
                             )
              );
          break;
        // Int64 values are converted to long before they are compared.
        case "int64":
          groupFunctionResult =
            new GroupAggregator
              ( ( _owner
                , _executionOptions
                , _sqlExecutionStep
                , pool
                , group
                , isAscending
                , rowPosition
                , sortByColumns
                , sortByColumnsSparse
                , targetRow
                , aggregateByColumns
                , aggregateByColumnsSparse
                )
                 => group.Max( k
                             => DataUtility.ConvertToLong
                                  ( owner
                                  , executionOptions
                                  , k[ index ]!
                                  )
                             )
              );
          break;
        // Signed bytes are converted to sbyte before they are compared.
        case "sbyte":
          groupFunctionResult =
            new GroupAggregator
              ( ( _owner
                , _executionOptions
                , _sqlExecutionStep
                , pool
                , group
                , isAscending
                , rowPosition
                , sortByColumns
                , sortByColumnsSparse
                , targetRow
                , aggregateByColumns
                , aggregateByColumnsSparse
                )
                 => group.Max( k
                             => DataUtility.ConvertToSByte
                                  ( owner
                                  , executionOptions
                                  , k[ index ]!
                                  )
                             )
              );
          break;
        // Unsigned bytes are converted to byte before they are compared.
        case "byte":
          groupFunctionResult =
            new GroupAggregator
              ( ( _owner
                , _executionOptions
                , _sqlExecutionStep
                , pool
                , group
                , isAscending
                , rowPosition
                , sortByColumns
                , sortByColumnsSparse
                , targetRow
                , aggregateByColumns
                , aggregateByColumnsSparse
                )
                 => group.Max( k
                             => DataUtility.ConvertToByte
                                  ( owner
                                  , executionOptions
                                  , k[ index ]!
                                  )
                             )
              );
          break;
        // Strings use the default string comparer. Because string is a reference type, LINQ Max
        // skips null values and returns null when all values are null. The raw value is passed
        // without the null-forgiving operator.
        case "string":
          groupFunctionResult =
            new GroupAggregator
              ( ( _owner
                , _executionOptions
                , _sqlExecutionStep
                , pool
                , group
                , isAscending
                , rowPosition
                , sortByColumns
                , sortByColumnsSparse
                , targetRow
                , aggregateByColumns
                , aggregateByColumnsSparse
                )
                 => group.Max( k
                             => DataBasicUtility.ConvertToString
                                  ( owner
                                  , executionOptions
                                  , k[ index ]
                                  )
                             )
              );
          break;
        // Time spans are converted to TimeSpan and compared by duration.
        case "timespan":
          groupFunctionResult =
            new GroupAggregator
              ( ( _owner
                , _executionOptions
                , _sqlExecutionStep
                , pool
                , group
                , isAscending
                , rowPosition
                , sortByColumns
                , sortByColumnsSparse
                , targetRow
                , aggregateByColumns
                , aggregateByColumnsSparse
                )
                 => group.Max( k
                             => DataUtility.ConvertToTimeSpan
                                  ( owner
                                  , executionOptions
                                  , k[ index ]!
                                  )
                             )
              );
          break;

        // For a column typed as null, every row maps to a null int?; LINQ Max skips nulls, so the
        // group result is always null.
        case "null":
          groupFunctionResult =
            new GroupAggregator
              ( ( _owner
                , _executionOptions
                , _sqlExecutionStep
                , pool
                , group
                , isAscending
                , rowPosition
                , sortByColumns
                , sortByColumnsSparse
                , targetRow
                , aggregateByColumns
                , aggregateByColumnsSparse
                )
                 => group.Max
                      ( k => default(int?)
                      )
              );
          break;

        default:
          // Any other type name is rejected; the translated message is filled with the type name
          // first and the column name second.
          throw new ValidationException
                     ( owner
                     , executionOptions
                     , "itgensql006"
                     , Helpers.Translations.GetTranslationOfKey( owner
                                     , executionOptions
                                     , "fenladex_sql_sql006_user_message_par2" )
                             .FormatSafe
                                ( dotnetDataType
                                , columnName
                                )
                     );
      }

      // Registered under the output position, so the result for this column is found by the same
      // index it was built for.
      aggregatesByIndex.AddSafe
        ( owner
        , executionOptions
        , index
        , groupFunctionResult
        );
    }
    catch ( Exception e )
    {
      // The position and the other values below are attached to the exception's data dictionary so
      // they travel with the rethrown exception, including validation errors from the switch.
      e.Data.AddOrKeepUntyped( owner
                     , executionOptions
                     , "draritix-group-by-max-index"
                     , index
                     );
      // Only the type's name is stored, and it is null when no fallback type was given.
      e.Data.AddOrKeepUntyped( owner
                     , executionOptions
                     , "draritix-group-by-max-backup-data-type"
                     , backupDataType?.Name
                     );
      e.Data.AddOrKeepUntyped( owner
                     , executionOptions
                     , "draritix-group-by-max-backup-column-name"
                     , backupColumnName
                     );
      // The resolved type name shows which switch case was chosen or why none matched.
      e.Data.AddOrKeepUntyped( owner
                     , executionOptions
                     , "draritix-group-by-max-dotnet-data-type"
                     , dotnetDataType
                     );
      e.Data.AddOrKeepUntyped( owner
                     , executionOptions
                     , "draritix-group-by-max-column-name"
                     , columnName
                     );

      // A bare rethrow keeps the original stack trace and exception type.
      throw;
    }
  }
}
