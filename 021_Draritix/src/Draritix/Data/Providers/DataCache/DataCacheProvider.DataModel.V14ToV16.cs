/*
 * Declares the table specifications of the data cache for data model versions 14 to 17 and
 * installs versions 14, 15 and 16 in the backing SQL database. Each CreateXxxVnn builder returns a
 * TableSpecification. The V14 builders start from Version 12, Version 13 or date-trickle builders
 * and add columns. Each later version calls the same-named builder of the version before it and
 * adds only what changed, so a V16 or V17 table is its V14 table plus every later addition.
 * EnsureDataModelV14, V15 and V16 each pass eleven built specifications to EnsureTableExists
 * through Parallel.Invoke. They run up to sixteen at once when the database is empty and four
 * otherwise. Every builder and installer receives the same owner, execution options, SQL execution
 * step and backing provider.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using Draritix.Basics;

namespace Draritix.Data.Providers.DataCache
{
    /// <summary>
    /// Data Cache service.
    /// </summary>
    public partial class DataCacheProvider
        : GenericServiceDataProvider
    {
        /// <summary>
        /// Returns the index-table specification for V14 exactly as BuildVersion13Table11 produces
        /// it, with nothing added at V14. The V15, V16 and V17 builders of this table all chain
        /// back to this method, so a change made here reaches every later version, including the
        /// guid column and index that V16 adds on top.
        /// </summary>
        private TableSpecification CreateDataMapTableIndexesV14(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            // All four arguments are forwarded unchanged; this method adds no logic of its own
            // between the Version 13 builder and its callers.
            return BuildVersion13Table11(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Pass-through builder: the V14 specification for this table is whatever
        /// BuildVersion13Table10 returns, with no extra columns. CreateMetadataResourcefldV15, V16
        /// and V17 delegate back here, so this is the single point where the table's V14 shape is
        /// defined.
        /// </summary>
        private TableSpecification CreateMetadataResourcefldV14(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            // The Version 13 builder chosen here fixes the table's columns for every later
            // version, since none of the later fld builders adds anything.
            return BuildVersion13Table10(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Returns the BuildVersion13Table08 specification unchanged. The V15, V16 and V17 builders
        /// of this table only forward to it, so its shape is the same in every version this file
        /// covers.
        /// </summary>
        private TableSpecification CreateMetadataResourceHasErrorsV14(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return BuildVersion13Table08(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Returns the BuildVersion13Table07 specification unchanged; the later IsLocked builders
        /// forward here without adding columns or indexes.
        /// </summary>
        private TableSpecification CreateMetadataResourceIsLockedV14(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return BuildVersion13Table07(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Returns the BuildVersion13Table06 specification unchanged. Like the other pure
        /// pass-through builders, it exists so that each version has a builder of its own name to
        /// chain through and to list in its installer.
        /// </summary>
        private TableSpecification CreateMetadataResourceMetadataGeneratedColumnsV14(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return BuildVersion13Table06(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Builds the V14 data-views generation table by taking the BuildDateTrickleTable
        /// specification and adding three decimal columns, each with a default computed from a
        /// product of integers. CreateMetadataResourceMetadataV14 adds the same three columns with
        /// identical arguments, and CreateMetadataResourceResourcesV14 adds them with false in the
        /// boolean slot.
        /// </summary>
        private TableSpecification CreateDataViewsGenerationTableV14(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            // Unlike the other V14 builders, this base comes from BuildDateTrickleTable rather
            // than from a numbered BuildVersion builder. The spec object it returns is the one the
            // column steps below operate on and the one this method returns.
            TableSpecification table =
                BuildDateTrickleTable(
                    owner
                    , executionOptions
                    , sqlExecutionStep
                    , backingDatabaseProvider
                );

            // The default is 60 × 60 × 20 = 72000, the number of seconds in twenty hours. Because
            // the product is turned into text by ToString before the call, EnsureColumnExists
            // receives the default as the string "72000", not as a number. The decimal type is
            // given null, 15 and 0 in the three slots that follow the type name.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "sec_before_obsolete"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , (60 * 60 * 20).ToString()
                , bk
            );

            // The default is 60 × 60 × 8 = 28800, the number of seconds in eight hours, passed as
            // "28800". The other arguments match the column added above.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "sec_before_droppable"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , (60 * 60 * 8).ToString()
                , bk
            );

            // The default is 60 × 60 × 24 × 15 = 1296000, the number of seconds in fifteen days.
            // The product is formed as an int, and 1296000 lies far below the int limit of about
            // 2.1 billion, so no overflow arises before ToString turns it into "1296000".
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "sec_metadata_is_droppable"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , (60 * 60 * 24 * 15).ToString()
                , bk
            );
            // The object returned is the one received from BuildDateTrickleTable and handed to
            // each EnsureColumnExists call; this method creates no new specification.
            return table;
        }

        /// <summary>
        /// Returns the BuildVersion13Table03 specification unchanged. V15 and V16 forward to it,
        /// and CreateDataViewsGenerationTableApiCallIsLockedV17 starts from this result before
        /// adding five decimal columns.
        /// </summary>
        private TableSpecification CreateDataViewsGenerationTableApiCallIsLockedV14(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            // The Version 13 builder used here is the one that every version of this table in the
            // file ultimately rests on.
            return BuildVersion13Table03(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Builds the V14 resource-metadata table from the Version 12 builder BuildVersion12Table02
        /// rather than a Version 13 one, then adds the same three defaulted decimal columns as
        /// CreateDataViewsGenerationTableV14, with identical arguments that include true in the
        /// boolean slot.
        /// </summary>
        private TableSpecification CreateMetadataResourceMetadataV14(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            TableSpecification table =
                BuildVersion12Table02(
                    owner
                    , executionOptions
                    , sqlExecutionStep
                    , backingDatabaseProvider
                );

            // Same column name, type, size slots and default "72000" (60 × 60 × 20) as the
            // matching column on the data-views generation table.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "sec_before_obsolete"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , (60 * 60 * 20).ToString()
                , bk
            );

            // Default "28800" (60 × 60 × 8), matching the column of this name on the data-views
            // generation table.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "sec_before_droppable"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , (60 * 60 * 8).ToString()
                , bk
            );

            // Default "1296000" (60 × 60 × 24 × 15), matching the other two tables that carry this
            // column.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "sec_metadata_is_droppable"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , (60 * 60 * 24 * 15).ToString()
                , bk
            );
            // The returned specification is the BuildVersion12Table02 result after the three
            // column steps; V15, V16 and V17 return it unchanged.
            return table;
        }

        /// <summary>
        /// Builds the V14 resources table from BuildVersion12Table05 and adds four decimal columns.
        /// It differs from the two other tables that carry the sec_ columns in two ways: it passes
        /// false instead of true in the boolean slot, and it adds a fourth column,
        /// sec_retention_fwd_ime.
        /// </summary>
        private TableSpecification CreateMetadataResourceResourcesV14(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            TableSpecification table =
                BuildVersion12Table05(
                    owner
                    , executionOptions
                    , sqlExecutionStep
                    , backingDatabaseProvider
                );

            // The boolean argument is false here, where the columns of the same name on the other
            // two tables pass true. Whatever that flag controls inside EnsureColumnExists
            // therefore differs between this table's copy of the column and theirs, even though
            // the name, type and default match.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "sec_before_obsolete"
                , "decimal"
                , null
                , 15
                , 0
                , false
                , null
                , (60 * 60 * 20).ToString()
                , bk
            );

            // Default "28800" (60 × 60 × 8), with the same false flag as the column above.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "sec_before_droppable"
                , "decimal"
                , null
                , 15
                , 0
                , false
                , null
                , (60 * 60 * 8).ToString()
                , bk
            );

            // Default "1296000" (60 × 60 × 24 × 15), again with false in the boolean slot.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "sec_metadata_is_droppable"
                , "decimal"
                , null
                , 15
                , 0
                , false
                , null
                , (60 * 60 * 24 * 15).ToString()
                , bk
            );

            // The default is 8 × 24 × 60 × 60 = 691200, the number of seconds in eight days,
            // passed as "691200". The factors are written days-first, in the opposite order from
            // the other defaults, which does not change the product. This column appears only on
            // this table.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "sec_retention_fwd_ime"
                , "decimal"
                , null
                , 15
                , 0
                , false
                , null
                , (8 * 24 * 60 * 60).ToString()
                , bk
            );
            // The returned specification holds the BuildVersion12Table05 columns plus the four
            // additions, in the order the steps above ran.
            return table;
        }

        /// <summary>
        /// Returns the BuildVersion13Table01 specification unchanged. The V15, V16 and V17 steps
        /// builders forward here, so this table's shape is the same across all of them.
        /// </summary>
        private TableSpecification CreateDataViewsGenerationTableStepsV14(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return BuildVersion13Table01(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Installs the eleven V14 tables. It writes a trace line, picks a parallelism cap from
        /// databaseIsEmpty, then runs one EnsureTableExists per table through Parallel.Invoke. The
        /// method returns only after all eleven actions have finished. If an action throws,
        /// Parallel.Invoke still waits for the others and then throws an AggregateException holding
        /// every failure, so a single failing table does not stop the rest from being attempted.
        /// </summary>
        [Obfuscation(Exclude = true, Feature = "renaming")]
        private void EnsureDataModelV14(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , IProviderManager   manager
            , AnsiSqlProviderBase backingDatabaseProvider
            , bool                databaseIsEmpty
            , String              nonStandardizedPartitionCode
            , SqlExecutionStep   sqlExecutionStep
        )
        {
            // The last argument is a fixed trace code. V15 and V16 pass codes of their own, so
            // each version's start can be told apart in the trace.
            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , "Ensure data model V14 is installed."
            , "itgendci283"
            );

            // There are eleven actions. A cap of 16 lets all eleven be scheduled together when the
            // database is empty. A cap of 4 lets at most four run at the same time otherwise: four
            // start, and the fifth starts only when one of those finishes, and so on.
            int maximumParallelism = databaseIsEmpty
                ? 16
                : 4;

            // Each builder call sits inside its own lambda. So building a specification, including
            // its EnsureColumnExists calls, also runs on worker threads, concurrently with the
            // other builders and with other tables' EnsureTableExists calls. All of them share
            // owner, executionOptions, sqlExecutionStep and backingDatabaseProvider. The order in
            // which the lambdas are written is not the order in which they run.
            Parallel.Invoke(
                    new ParallelOptions { MaxDegreeOfParallelism = maximumParallelism }
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateDataMapTableIndexesV14(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateMetadataResourcefldV14(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateMetadataResourceHasErrorsV14(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateMetadataResourceIsLockedV14(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateMetadataResourceMetadataGeneratedColumnsV14(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateDataViewsGenerationTableV14(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateDataViewsGenerationTableApiCallIsLockedV14(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateMetadataResourceMetadataV14(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateMetadataResourceResourcesV14(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateDataViewsGenerationTableStepsV14(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateMetadataViewsGenerationV14(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
            );
        }

        /// <summary>
        /// Builds the V14 metadata-views generation table from BuildVersion13Table12 and adds two
        /// string columns. It is declared after EnsureDataModelV14 but is the eleventh table that
        /// method installs, and V15, V16 and V17 of this table forward to it.
        /// </summary>
        private TableSpecification CreateMetadataViewsGenerationV14(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            // The Version 13 builder supplies every column of this table except the two added
            // below.
            TableSpecification table =
                BuildVersion13Table12(
                    owner
                    , executionOptions
                    , sqlExecutionStep
                    , backingDatabaseProvider
                );

            // For this string column, 30 fills the slot that the decimal columns leave null, and
            // the two slots that hold 15 and 0 for decimals are null here. The slot that carries
            // the computed default strings elsewhere is null as well, so no default is supplied.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "lv_overall_view_name_prefix"
                , "string"
                , 30
                , null
                , null
                , true
                , null
                , null
                , bL
            );

            // Paired with the prefix column above; the two calls differ only in the column name.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "lv_overall_view_name_postfix"
                , "string"
                , 30
                , null
                , null
                , true
                , null
                , null
                , bL
            );
            // Returns the BuildVersion13Table12 specification after the two string-column steps.
            return table;
        }

        /// <summary>
        /// V15 changes no table. Every V15 builder, this one included, only returns its V14
        /// counterpart, so the specifications installed by EnsureDataModelV15 match those of V14.
        /// The V15 layer gives V16 builders a V15 name to chain from.
        /// </summary>
        private TableSpecification CreateDataMapTableIndexesV15(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            // Forwards unchanged to the V14 index-table builder, which in turn forwards to
            // BuildVersion13Table11.
            return CreateDataMapTableIndexesV14(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Pass-through to the V14 builder. CreateMetadataResourcefldV16 and V17 reach
        /// BuildVersion13Table10 through this call.
        /// </summary>
        private TableSpecification CreateMetadataResourcefldV15(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return CreateMetadataResourcefldV14(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Pass-through to the V14 builder, and from there to BuildVersion13Table08.
        /// </summary>
        private TableSpecification CreateMetadataResourceHasErrorsV15(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return CreateMetadataResourceHasErrorsV14(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Pass-through to the V14 builder, and from there to BuildVersion13Table07.
        /// </summary>
        private TableSpecification CreateMetadataResourceIsLockedV15(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return CreateMetadataResourceIsLockedV14(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Pass-through to the V14 builder, and from there to BuildVersion13Table06.
        /// </summary>
        private TableSpecification CreateMetadataResourceMetadataGeneratedColumnsV15(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return CreateMetadataResourceMetadataGeneratedColumnsV14(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Pass-through to the V14 data-views builder, so the result includes the three defaulted
        /// columns added there. V17 later adds its thirty-one columns on top of this chain.
        /// </summary>
        private TableSpecification CreateDataViewsGenerationTableV15(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return CreateDataViewsGenerationTableV14(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Pass-through to the V14 builder; the result is the BuildVersion13Table03 specification
        /// unchanged.
        /// </summary>
        private TableSpecification CreateDataViewsGenerationTableApiCallIsLockedV15(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return CreateDataViewsGenerationTableApiCallIsLockedV14(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Pass-through to the V14 resource-metadata builder, so the three sec_ columns with true
        /// in the boolean slot are included.
        /// </summary>
        private TableSpecification CreateMetadataResourceMetadataV15(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return CreateMetadataResourceMetadataV14(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Pass-through to the V14 resources builder, so the four sec_ columns with false in the
        /// boolean slot are included.
        /// </summary>
        private TableSpecification CreateMetadataResourceResourcesV15(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return CreateMetadataResourceResourcesV14(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Pass-through to the V14 steps builder, and from there to BuildVersion13Table01.
        /// </summary>
        private TableSpecification CreateDataViewsGenerationTableStepsV15(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return CreateDataViewsGenerationTableStepsV14(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Installs the V15 model in the same sequence as EnsureDataModelV14: a trace line, a
        /// parallelism cap, then eleven parallel EnsureTableExists calls fed by the V15 builders.
        /// Since every V15 builder returns its V14 specification unchanged, the tables requested
        /// here match the V14 ones. The call blocks until all eleven actions finish or have failed.
        /// </summary>
        [Obfuscation(Exclude = true, Feature = "renaming")]
        private void EnsureDataModelV15(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , IProviderManager   manager
            , AnsiSqlProviderBase backingDatabaseProvider
            , bool                databaseIsEmpty            
            , String              nonStandardizedPartitionCode
            , SqlExecutionStep   sqlExecutionStep
        )
        {
            // Uses a trace code distinct from V14 and V16, so a trace shows which installer ran.
            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , "Ensure data model V15 is installed."
            , "itgendci284"
            );

            // Same rule as V14: 16 lets all eleven tables run together on an empty database, and 4
            // limits the work to four at a time otherwise.
            int maximumParallelism = databaseIsEmpty
                ? 16
                : 4;

            // The list mirrors EnsureDataModelV14 entry for entry, with each V14 builder replaced
            // by its V15 name. A table is part of this version's installation only if a lambda for
            // it appears here.
            Parallel.Invoke(
                    new ParallelOptions { MaxDegreeOfParallelism = maximumParallelism }
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateDataMapTableIndexesV15(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateMetadataResourcefldV15(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateMetadataResourceHasErrorsV15(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateMetadataResourceIsLockedV15(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateMetadataResourceMetadataGeneratedColumnsV15(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateDataViewsGenerationTableV15(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateDataViewsGenerationTableApiCallIsLockedV15(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateMetadataResourceMetadataV15(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateMetadataResourceResourcesV15(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateDataViewsGenerationTableStepsV15(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateMetadataViewsGenerationV15(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
            );
        }

        /// <summary>
        /// Pass-through to the V14 metadata-views builder, so the two string columns added there
        /// are included. It is declared after the V15 installer that lists it.
        /// </summary>
        private TableSpecification CreateMetadataViewsGenerationV15(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return CreateMetadataViewsGenerationV14(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// V16 is the first version after V14 to change a table. The index table gains a guid
        /// string column and an index over that column, while every other V16 builder passes its
        /// V15 specification through. V17 of this table then forwards here unchanged.
        /// </summary>
        private TableSpecification CreateDataMapTableIndexesV16(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            // Starts from the V15 specification, which is ultimately the BuildVersion13Table11
            // one. The column step and the index addition below both act on this same object, and
            // the method returns it.
            TableSpecification result =
                CreateDataMapTableIndexesV15(
                    owner
                    , executionOptions
                    , sqlExecutionStep
                    , backingDatabaseProvider
                );

            // Unlike the other added columns, the default literal here carries its own single
            // quotes inside the C# string, while the numeric defaults elsewhere are bare digits.
            // The final argument is the literal "V015" where other calls pass a field. The boolean
            // slot is false, and 60 sits in the slot that the string columns of the metadata-views
            // table fill with 30.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "guid"
                , "string"
                , 60
                , null
                , null
                , false
                , null
                , @"'CCDDEEFF-0000-0000-AFC4-9AA822ABCFDF'"
                , "V015"
            );

            // The index is appended straight to result.Indexes. Its name is GetLocalIndexPrefix()
            // followed by a fixed suffix, it passes false as its second argument, and its only
            // column is guid. It is added after the column step above, and guid is the column it
            // names.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions
                                                          , GetLocalIndexPrefix() + "elg_n3"
                                                          , false
                                                          , new[]
                                                            {
                                                                "guid"
                                                            }));
            // The returned specification is the V15 index table plus the guid column and its
            // index.
            return result;
        }

        /// <summary>
        /// Pass-through to V15, so this table has the same shape in V14, V15 and V16.
        /// </summary>
        private TableSpecification CreateMetadataResourcefldV16(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            // Forwards the four shared arguments unchanged.
            return CreateMetadataResourcefldV15(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Pass-through to V15; the chain still ends at BuildVersion13Table08.
        /// </summary>
        private TableSpecification CreateMetadataResourceHasErrorsV16(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return CreateMetadataResourceHasErrorsV15(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Pass-through to V15; the chain still ends at BuildVersion13Table07.
        /// </summary>
        private TableSpecification CreateMetadataResourceIsLockedV16(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return CreateMetadataResourceIsLockedV15(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Pass-through to V15; the chain still ends at BuildVersion13Table06.
        /// </summary>
        private TableSpecification CreateMetadataResourceMetadataGeneratedColumnsV16(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return CreateMetadataResourceMetadataGeneratedColumnsV15(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Pass-through to V15. The result carries the V14 sec_ columns and is the base that
        /// CreateDataViewsGenerationTableV17 extends.
        /// </summary>
        private TableSpecification CreateDataViewsGenerationTableV16(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return CreateDataViewsGenerationTableV15(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Pass-through to V15. The result is the base that
        /// CreateDataViewsGenerationTableApiCallIsLockedV17 extends with five columns.
        /// </summary>
        private TableSpecification CreateDataViewsGenerationTableApiCallIsLockedV16(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return CreateDataViewsGenerationTableApiCallIsLockedV15(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Pass-through to V15, keeping the V14 resource-metadata shape.
        /// </summary>
        private TableSpecification CreateMetadataResourceMetadataV16(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return CreateMetadataResourceMetadataV15(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Pass-through to V15, keeping the V14 resources shape with its four sec_ columns.
        /// </summary>
        private TableSpecification CreateMetadataResourceResourcesV16(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return CreateMetadataResourceResourcesV15(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Pass-through to V15; the chain ends at BuildVersion13Table01.
        /// </summary>
        private TableSpecification CreateDataViewsGenerationTableStepsV16(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return CreateDataViewsGenerationTableStepsV15(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Installs the V16 model the same way as V14 and V15. Of its eleven specifications, only
        /// the index table differs from V15, by the guid column and its index. The method returns
        /// after Parallel.Invoke has waited for every EnsureTableExists call, rethrowing failures
        /// together as an AggregateException.
        /// </summary>
        [Obfuscation(Exclude = true, Feature = "renaming")]
        private void EnsureDataModelV16(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , IProviderManager   manager
            , AnsiSqlProviderBase backingDatabaseProvider
            , bool                databaseIsEmpty
            , String              nonStandardizedPartitionCode
            , SqlExecutionStep   sqlExecutionStep
        )
        {
            // Uses a trace code distinct from V14 and V15.
            DraritixTrace.WriteLine(
              owner
            , executionOptions
            , "Ensure data model V16 is installed."
            , "itgendci285"
            );

            // Same cap rule as the earlier installers: 16 on an empty database, otherwise 4, for
            // the eleven actions below.
            int maximumParallelism = databaseIsEmpty
                ? 16
                : 4;

            // The entries match the V15 list one for one with V16 builder names. The first lambda
            // is the one whose specification now carries the guid column and index.
            Parallel.Invoke(
                    new ParallelOptions { MaxDegreeOfParallelism = maximumParallelism }
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateDataMapTableIndexesV16(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateMetadataResourcefldV16(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateMetadataResourceHasErrorsV16(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateMetadataResourceIsLockedV16(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateMetadataResourceMetadataGeneratedColumnsV16(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateDataViewsGenerationTableV16(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateDataViewsGenerationTableApiCallIsLockedV16(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateMetadataResourceMetadataV16(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateMetadataResourceResourcesV16(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateDataViewsGenerationTableStepsV16(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                    ,
                    () => EnsureTableExists(owner, executionOptions, sqlExecutionStep, backingDatabaseProvider, nonStandardizedPartitionCode, CreateMetadataViewsGenerationV16(
                            owner
                            , executionOptions
                            , sqlExecutionStep
                            , backingDatabaseProvider
                        )
                    )
                );
            }

        /// <summary>
        /// Pass-through to V15, and from there to the V14 metadata-views builder with its two
        /// string columns.
        /// </summary>
        private TableSpecification CreateMetadataViewsGenerationV16(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return CreateMetadataViewsGenerationV15(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Starts the V17 builders. The index, fld, HasErrors, IsLocked, GeneratedColumns,
        /// resource-metadata-related and steps tables shown here pass V16 through, while the
        /// data-views and api-call-lock builders add columns. This one returns the V16 index table,
        /// guid column and index included.
        /// </summary>
        private TableSpecification CreateDataMapTableIndexesV17(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            // Forwards unchanged to CreateDataMapTableIndexesV16.
            return CreateDataMapTableIndexesV16(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Pass-through to V16; no change at V17.
        /// </summary>
        private TableSpecification CreateMetadataResourcefldV17(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return CreateMetadataResourcefldV16(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Pass-through to V16; no change at V17.
        /// </summary>
        private TableSpecification CreateMetadataResourceHasErrorsV17(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return CreateMetadataResourceHasErrorsV16(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Pass-through to V16; no change at V17.
        /// </summary>
        private TableSpecification CreateMetadataResourceIsLockedV17(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return CreateMetadataResourceIsLockedV16(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Pass-through to V16; no change at V17.
        /// </summary>
        private TableSpecification CreateMetadataResourceMetadataGeneratedColumnsV17(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            return CreateMetadataResourceMetadataGeneratedColumnsV16(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
            );
        }

        /// <summary>
        /// Builds the V17 data-views generation table from the V16 specification by adding
        /// thirty-one columns: thirty decimal columns and one datetime column. All of them pass
        /// true in the boolean slot and null in the default slot. For each of the five names added
        /// to the api-call-lock table in V17, this table has _min, _max, _first, _last and _total
        /// variants.
        /// </summary>
        private TableSpecification CreateDataViewsGenerationTableV17(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            // The V16 specification already carries the three sec_ columns from V14, so the
            // thirty-one additions come after those.
            TableSpecification table =
                CreateDataViewsGenerationTableV16(
                    owner
                    , executionOptions
                    , sqlExecutionStep
                    , backingDatabaseProvider
                );

            // First of a min/max pair. Like every addition in this method, it uses null, 15 and 0
            // in the size slots and null where the sec_ columns pass a default string.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "check_count_rows_min"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );

            // Second of the check_count_rows pair; its arguments match the min column except for
            // the name.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "check_count_rows_max"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // One of three single totals, along with the estimated size and seeding time columns
            // below, that have no min, max, first or last variants.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "count_rows_total"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // A single total with the same decimal arguments as the counters around it.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "estimated_size_chars_total"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // The last of the three single totals; the five-suffix groups start after it.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "seeding_time_sec_total"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Opens the group for previous counts: min, max, first, last, total. The delta,
            // deleted, inserted and updated groups below follow the same suffix order, giving 5
            // groups × 5 = 25 of the thirty-one columns.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "count_rows_previous_min"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Second column of the previous group.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "count_rows_previous_max"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Third column of the previous group.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "count_rows_previous_first"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Fourth column of the previous group.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "count_rows_previous_last"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Closes the previous group; its base name matches count_rows_previous on the V17
            // api-call-lock table.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "count_rows_previous_total"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Opens the delta group, in the same min, max, first, last, total order.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "count_rows_delta_min"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Second column of the delta group.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "count_rows_delta_max"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Third column of the delta group.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "count_rows_delta_first"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Fourth column of the delta group.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "count_rows_delta_last"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Closes the delta group; its base name matches count_rows_delta on the api-call-lock
            // table.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "count_rows_delta_total"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Opens the deleted group.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "count_rows_deleted_min"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Second column of the deleted group.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "count_rows_deleted_max"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Third column of the deleted group.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "count_rows_deleted_first"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Fourth column of the deleted group.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "count_rows_deleted_last"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Closes the deleted group; its base name matches count_rows_deleted on the
            // api-call-lock table.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "count_rows_deleted_total"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Opens the inserted group.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "count_rows_inserted_min"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Second column of the inserted group.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "count_rows_inserted_max"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Third column of the inserted group.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "count_rows_inserted_first"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Fourth column of the inserted group.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "count_rows_inserted_last"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Closes the inserted group; its base name matches count_rows_inserted on the
            // api-call-lock table.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "count_rows_inserted_total"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Opens the updated group, the last of the five.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "count_rows_updated_min"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Second column of the updated group.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "count_rows_updated_max"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Third column of the updated group.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "count_rows_updated_first"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Fourth column of the updated group.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "count_rows_updated_last"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Closes the updated group and the 25 grouped columns.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "count_rows_updated_total"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // The only non-decimal addition in this method. As a datetime it passes null in all
            // three slots that the decimal columns fill with null, 15 and 0, and, like the rest,
            // no default.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , table
                , "date_row_cnt_last_change"
                , "datetime"
                , null
                , null
                , null
                , true
                , null
                , null
                , bM
            );

            // Returns the object received from CreateDataViewsGenerationTableV16 after all
            // thirty-one column steps.
            return table;
        }

        /// <summary>
        /// Builds the V17 api-call-lock table from the V16 specification, which is the
        /// BuildVersion13Table03 one passed through V14 to V16. It then adds five decimal columns
        /// whose names are the base names of the five-column groups on the V17 data-views
        /// generation table. Each passes true in the boolean slot and has no default.
        /// </summary>
        private TableSpecification CreateDataViewsGenerationTableApiCallIsLockedV17(
            GlobalState          owner
            , ExecutionOptions   executionOptions
            , SqlExecutionStep   sqlExecutionStep
            , AnsiSqlProviderBase backingDatabaseProvider
        )
        {
            TableSpecification resultTable =
                CreateDataViewsGenerationTableApiCallIsLockedV16(
                    owner
                    , executionOptions
                    , sqlExecutionStep
                    , backingDatabaseProvider
                );
            
            // Same decimal arguments as the data-views V17 columns, with no suffix on the name.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , resultTable
                , "count_rows_previous"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );

            // Base name of the delta group on the data-views table.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , resultTable
                , "count_rows_delta"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );

            // Base name of the deleted group on the data-views table.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , resultTable
                , "count_rows_deleted"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Base name of the inserted group on the data-views table.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , resultTable
                , "count_rows_inserted"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );
            // Base name of the updated group on the data-views table; last of the five additions.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , resultTable
                , "count_rows_updated"
                , "decimal"
                , null
                , 15
                , 0
                , true
                , null
                , null
                , bM
            );

            // Returns the V16 specification object with the five columns applied by the steps
            // above.
            return resultTable;
        }
    }
}
