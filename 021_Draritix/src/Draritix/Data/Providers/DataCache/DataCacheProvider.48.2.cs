/*
 * Wraps scattered single-letter members of the partial class in named get/set accessors that all
 * share one parameter list of GlobalState, ExecutionOptions and SqlExecutionStep, plus the value
 * for setters. Each accessor ignores those three context arguments and simply forwards to a
 * backing member or, in one pair, to the UseOdsDefault property. The file also narrows
 * GetTablePartitionVersions by a status character, supplies two DateTime max/min helpers, and
 * defines RepositoryStep, a mutable descriptor built through one constructor with mostly optional
 * fields.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO.Compression;

using Draritix.Basics;

using Npgsql;

namespace Draritix.Data.Providers.DataCache
{
    public partial class DataCacheProvider : GenericServiceDataProvider
    {
        /// <summary>
        /// The owner, options and step arguments are not read; the value, null included, goes
        /// straight to c. The name c is also called with a bool in SetBoolSetting4, so which member
        /// runs depends on the static type of the argument, here int?.
        /// </summary>
        private void SetNullableIntSettingA(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, int? value)
        {
            this.c(value);
        }

        /// <summary>
        /// Pairs with SetNullableIntSettingB: what e stores when given an int? is expected to come
        /// back from aw, though only the call shapes are visible here.
        /// </summary>
        private int? GetNullableIntSettingB(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
        {
            return this.aw();
        }

        private void SetNullableIntSettingB(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, int? value)
        {
            // e also receives a plain int in SetIntSetting9, so this int? call and that one can
            // bind to different overloads of e.
            this.e(value);
        }

        /// <summary>
        /// Every integer setting follows this shape: a getter returning one single-letter member
        /// and a setter passing the value to a differently named one, here aX and D. Getter and
        /// setter names rarely match, so check both sides of a pair before changing one.
        /// </summary>
        private int GetIntSetting1(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
        {
            return this.aX();
        }

        private void SetIntSetting1(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, int value)
        {
            // D also takes a bool in SetBoolSetting5, so the int-typed value decides which
            // overload is bound.
            this.D(value);
        }

        private int GetIntSetting2(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
        {
            return this.ax();
        }

        private void SetIntSetting2(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, int value)
        {
            this.d(value);
        }

        private int GetIntSetting3(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
        {
            return this.Ba();
        }

        private void SetIntSetting3(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, int value)
        {
            this.g(value);
        }

        private int GetIntSetting4(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
        {
            return this.BB();
        }

        private void SetIntSetting4(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, int value)
        {
            this.H(value);
        }

        private int GetIntSetting5(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
        {
            return this.BG();
        }

        private void SetIntSetting5(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, int value)
        {
            this.I(value);
        }

        private int GetIntSetting6(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
        {
            return this.BH();
        }

        private void SetIntSetting6(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, int value)
        {
            this.J(value);
        }

        private int GetIntSetting7(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
        {
            return this.Bg();
        }

        private void SetIntSetting7(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, int value)
        {
            this.i(value);
        }

        private int GetIntSetting8(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
        {
            return this.aY();
        }

        private void SetIntSetting8(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, int value)
        {
            this.E(value);
        }

        private int GetIntSetting9(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
        {
            return this.ay();
        }

        /// <summary>
        /// This plain int binds to e separately from the int? call in SetNullableIntSettingB;
        /// changing either argument's type could move the call to the other overload.
        /// </summary>
        private void SetIntSetting9(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, int value)
        {
            this.e(value);
        }

        private int GetIntSetting10(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
        {
            return this.az();
        }

        private void SetIntSetting10(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, int value)
        {
            this.f(value);
        }

        private int GetIntSetting11(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
        {
            return this.BA();
        }

        private void SetIntSetting11(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, int value)
        {
            this.G(value);
        }

        private int GetIntSetting12(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
        {
            return this.Bh();
        }

        private void SetIntSetting12(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, int value)
        {
            this.j(value);
        }

        private int GetIntSetting13(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
        {
            return this.BI();
        }

        private void SetIntSetting13(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, int value)
        {
            this.K(value);
        }

        private int GetIntSetting14(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
        {
            return this.Bi();
        }

        private void SetIntSetting14(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, int value)
        {
            this.k(value);
        }

        private int GetIntSetting15(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
        {
            return this.Bf();
        }

        private void SetIntSetting15(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, int value)
        {
            this.h(value);
        }

        /// <summary>
        /// The string setting keeps the same forwarding pattern, reading Bb and writing through f,
        /// which is also called with an int in SetIntSetting10.
        /// </summary>
        private string GetStringSetting1(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
        {
            return this.Bb();
        }

        private void SetStringSetting1(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, string value)
        {
            this.f(value);
        }

        /// <summary>
        /// Unlike its neighbours, this pair reads and writes the public UseOdsDefault property
        /// directly, so any logic in that property's accessors runs here too.
        /// </summary>
        private bool GetUseOdsDefaultSetting(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
        {
            return this.UseOdsDefault;
        }

        private void SetUseOdsDefaultSetting(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, bool value)
        {
            this.UseOdsDefault = value;
        }

        /// <summary>
        /// Boolean settings repeat the pattern, and several setters reuse names that also have int
        /// overloads, such as c, d, D and E.
        /// </summary>
        private bool GetBoolSetting1(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
        {
            return this.BC();
        }

        private void SetBoolSetting1(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, bool value)
        {
            this.B(value);
        }

        private bool GetBoolSetting2(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
        {
            return this.Bc();
        }

        private void SetBoolSetting2(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, bool value)
        {
            this.b(value);
        }

        private bool GetBoolSetting3(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
        {
            return this.BD();
        }

        private void SetBoolSetting3(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, bool value)
        {
            this.C(value);
        }

        private bool GetBoolSetting4(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
        {
            return this.Bd();
        }

        private void SetBoolSetting4(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, bool value)
        {
            this.c(value);
        }

        private bool GetBoolSetting5(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
        {
            return this.BE();
        }

        private void SetBoolSetting5(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, bool value)
        {
            this.D(value);
        }

        private bool GetBoolSetting6(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
        {
            return this.Be();
        }

        private void SetBoolSetting6(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, bool value)
        {
            this.d(value);
        }

        private bool GetBoolSetting7(GlobalState owner, ExecutionOptions options, SqlExecutionStep step)
        {
            return this.BF();
        }

        private void SetBoolSetting7(GlobalState owner, ExecutionOptions options, SqlExecutionStep step, bool value)
        {
            this.E(value);
        }

        /// <summary>
        /// Selects partition versions by passing the literal status character 'O'; the filtering
        /// itself happens in GetTablePartitionVersions.
        /// </summary>
        private IEnumerable<DcTablePartitionVersion> GetTablePartitionVersionsWithStatusO(DcDataContainer container)
        {
            return this.GetTablePartitionVersions(container, 'O');
        }

        /// <summary>
        /// Passes null in place of a status character. GetAnyTablePartitionVersions makes exactly
        /// the same call, so the two methods return the same thing.
        /// </summary>
        private IEnumerable<DcTablePartitionVersion> GetAllTablePartitionVersions(DcDataContainer container)
        {
            return this.GetTablePartitionVersions(container, null);
        }

        /// <summary>
        /// Same lookup as the 'O' variant but with the status character 'R'.
        /// </summary>
        private IEnumerable<DcTablePartitionVersion> GetTablePartitionVersionsWithStatusR(DcDataContainer container)
        {
            return this.GetTablePartitionVersions(container, 'R');
        }

        private IEnumerable<DcTablePartitionVersion> GetAnyTablePartitionVersions(DcDataContainer container)
        {
            return this.GetTablePartitionVersions(container, null);
        }
        
        /// <summary>
        /// Returns first only when it is strictly later. On equal values the strict comparison is
        /// false and second is returned. DateTime comparison looks only at ticks and ignores Kind,
        /// so for two values with equal ticks but different Kind, the result carries second's Kind.
        /// </summary>
        internal static DateTime GreatestDateTime(
            DateTime first,
            DateTime second)
        {
            return first > second ? first : second;
        }

        /// <summary>
        /// Mirrors GreatestDateTime with the branches swapped, so on a tie first is returned. As
        /// before, Kind plays no part in the comparison.
        /// </summary>
        internal static DateTime LeastDateTime(
            DateTime first,
            DateTime second)
        {
            return first > second ? second : first;
        }

        internal partial class RepositoryStep
        {
            /// <summary>
            /// Lower-case type identifiers for repository steps. They are plain string constants,
            /// so any comparison against them is exact and case-sensitive unless the caller
            /// normalises the text.
            /// </summary>
            public const string TypeSqlStatement = "sqlstatement";
            public const string TypeDropRepositoryViews = "droprepositoryviews";
            public const string TypeDropFactsViews = "dropfactsviews";
            public const string TypeDropColumnIfExists = "dropcolumnifexists";
            public const string TypePurgeOrphanedFacts = "purgeorphanedfacts";
            public const string TypeSqlServerDisableLockEscalation = "sqlserverdisablelockescalation";

            /// <summary>
            /// Only category and flag must be supplied; name, description, details, code, count and
            /// remarks default to null. The constructor stores every argument unchanged, with no
            /// checks.
            /// </summary>
            public RepositoryStep(string category, bool flag, string name = null, string description = null, string details = null, string code = null,

                int? count = null, string remarks = null)
            {
                this.Flag = flag;
                this.Category = category;
                this.Name = name;
                this.Description = description;
                this.Details = details;
                this.Code = code;
                this.Count = count;
                this.Remarks = remarks;
            }

            public string Code { get; set; }

            public bool Flag { get; set; }

            public string Category { get; set; }

            public string Remarks { get; set; }

            /// <summary>
            /// Null means no count was given; EffectiveCount maps this, and any value below 1, to
            /// 1.
            /// </summary>
            public int? Count { get; set; }

            public string Name { get; set; }

            public string Description { get; set; }

            public string Details { get; set; }

            /// <summary>
            /// Returns Name as stored, so a step built without a name gives null here rather than a
            /// type name.
            /// </summary>
            public override string ToString()
            {
                return this.Name;
            }

            /// <summary>
            /// Gives a count of at least 1 whenever Count is missing or too small.
            /// </summary>
            private int EffectiveCount
            {
                get
                {
                    int? value = this.Count;

                    // A lifted comparison with a null int? yields false, so a null Count skips
                    // this branch. For example, a Count of null, 0 or -3 returns 1, while a Count
                    // of 5 passes and returns 5. Once the check passes, Count is non-null, so the
                    // default of 1 given to GetValueOrDefault is never used on this path.
                    if (value >= 1)
                        return this.Count.GetValueOrDefault(1);

                    return 1;
                }
            }
        }
    }
}
