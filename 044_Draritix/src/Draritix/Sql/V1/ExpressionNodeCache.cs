namespace Draritix.Sql.V1
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using Antlr4.Runtime;
    using Antlr4.Runtime.Tree;
    using Draritix.Basics;
    using Draritix.Data;

    /// <summary>
    ///     One-shot memo cache for expression nodes, shared across all ExpressionParser instances per
    ///     SqlExecutionStep. Keyed by the immutable ANTLR parse tree node.
    /// </summary>
    internal static class ExpressionNodeCache
    {
        internal const int KIND_EXPRESSION = 1;
        internal const int KIND_WHERE = 2;

        /// <summary>Question kinds replayed against the chosen instance on a cache hit.</summary>
        internal enum QuestionKind
        {
            LookupSymbol,
            IsSymbol,
            IsPSqlVariable,
            GetParameterByName,
            MakeSymbolQualified,
            MakeSymbolUnqualified
        }

        /// <summary>The part of ExpressionParser construction that influences reduction without being a user symbol.</summary>
        internal readonly struct Key : IEquatable<Key>
        {
            internal Key(SqlEngine sqlEngine, Draritix.Data.IProviderManager manager, string cultureName, bool comparerIsCaseSensitive, long simplificationVersion)
            {
                SqlEngine = sqlEngine;
                Manager = manager;
                CultureName = cultureName;
                ComparerIsCaseSensitive = comparerIsCaseSensitive;
                SimplificationVersion = simplificationVersion;
            }

            internal SqlEngine SqlEngine { get; }

            internal Draritix.Data.IProviderManager Manager { get; }

            internal string CultureName { get; }

            internal bool ComparerIsCaseSensitive { get; }

            internal long SimplificationVersion { get; }

            internal static Key Of(SqlEngine sqlEngine, Draritix.Data.IProviderManager manager)
            {
                // Culture, comparer case sensitivity and simplification version are captured at
                // creation. A change to any of them yields an unequal key, so variants reduced
                // under the old settings are skipped.
                return new Key(
                    sqlEngine,
                    manager,
                    System.Globalization.CultureInfo.CurrentCulture.Name,
                    sqlEngine.y_,
                    ExpressionSimplificationControl.Version);
            }

            public bool Equals(Key other)
            {
                // Engine and manager are compared by reference, not by value.
                return SqlEngine == other.SqlEngine
                    && Manager == other.Manager
                    && string.Equals(CultureName, other.CultureName, StringComparison.Ordinal)
                    && ComparerIsCaseSensitive == other.ComparerIsCaseSensitive
                    && SimplificationVersion == other.SimplificationVersion;
            }

            public override bool Equals(object obj)
            {
                return obj is Key other && Equals(other);
            }

            public override int GetHashCode()
            {
                // The hash uses only the reference identities of engine and manager, matching the
                // reference comparison in Equals. Keys that differ only in culture, case
                // sensitivity or version share a hash bucket and are told apart by Equals.
                return RuntimeHelpers.GetHashCode(SqlEngine) ^ RuntimeHelpers.GetHashCode(Manager);
            }
        }

        /// <summary>One recorded connector question with its answer.</summary>
        internal sealed class Question
        {
            internal Question(QuestionKind kind, string alias, string name, bool raiseErrorWhenNotFound, object answer)
            {
                Kind = kind;
                Alias = alias;
                Name = name;
                RaiseErrorWhenNotFound = raiseErrorWhenNotFound;
                Answer = answer;
            }

            internal QuestionKind Kind { get; }

            internal string Alias { get; }

            internal string Name { get; }

            internal bool RaiseErrorWhenNotFound { get; }

            internal object Answer { get; }
        }

        /// <summary>
        ///     A column symbol answer, alike-checked during replay: an alike column from the new
        ///     chosen instance is accepted even when it is a different instance, which allows cross-cursor
        ///     sharing to the depth of the database column metadata comparison.
        /// </summary>
        internal sealed class ColumnAnswer
        {
            internal ColumnAnswer(Type type, int index, int enclosingRowDepth, Draritix.Data.DatabaseColumn field)
            {
                Type = type;
                Index = index;
                EnclosingRowDepth = enclosingRowDepth;
                Field = field;

                // The metadata is snapshotted into private copies, so a later change to the same
                // DatabaseColumn instance does not make IsAlike compare that instance with itself.
                Name = field.Name;
                SourceAlias = field.SourceAlias;
                DotnetDataType = field.DotnetDataType;
                DatabaseDataType = field.DatabaseDataType;
                Nullable = field.Nullable;
                HoldsLocalMoment = field.HoldsLocalMoment;
                TextDateFormat = field.TextDateFormat;
                MaximumLengthCharacters = field.MaximumLengthCharacters;
                Precision = field.Precision;
                Scale = field.Scale;
                Position = field.Position;
                CanFilterServerSide = field.CanFilterServerSide;
            }

            internal Type Type { get; }

            internal int Index { get; }

            internal int EnclosingRowDepth { get; }

            internal Draritix.Data.DatabaseColumn Field { get; }

            private string Name { get; }

            private string SourceAlias { get; }

            private string DotnetDataType { get; }

            private string DatabaseDataType { get; }

            private bool? Nullable { get; }

            private bool HoldsLocalMoment { get; }

            private string TextDateFormat { get; }

            private int? MaximumLengthCharacters { get; }

            private int? Precision { get; }

            private int? Scale { get; }

            private int Position { get; }

            private bool CanFilterServerSide { get; }

            internal bool IsAlike(Type type, int index, int enclosingRowDepth, Draritix.Data.DatabaseColumn field)
            {
                // The comparison is by value against the metadata captured at record time. A
                // different DatabaseColumn instance with the same metadata still matches, while
                // any changed property, such as Precision or Position, rejects the variant.
                return Type == type
                    && Index == index
                    && EnclosingRowDepth == enclosingRowDepth
                    && string.Equals(Name, field.Name, StringComparison.Ordinal)
                    && string.Equals(SourceAlias, field.SourceAlias, StringComparison.Ordinal)
                    && string.Equals(DotnetDataType, field.DotnetDataType, StringComparison.Ordinal)
                    && string.Equals(DatabaseDataType, field.DatabaseDataType, StringComparison.Ordinal)
                    && Nullable == field.Nullable
                    && HoldsLocalMoment == field.HoldsLocalMoment
                    && string.Equals(TextDateFormat, field.TextDateFormat, StringComparison.Ordinal)
                    && MaximumLengthCharacters == field.MaximumLengthCharacters
                    && Precision == field.Precision
                    && Scale == field.Scale
                    && Position == field.Position
                    && CanFilterServerSide == field.CanFilterServerSide;
            }
        }

        /// <summary>The data type and value of a parameter referenced by the node, verified on replay.</summary>
        internal sealed class ParameterAnswer
        {
            internal ParameterAnswer(string dotnetDataType, object value)
            {
                DotnetDataType = dotnetDataType;
                Value = value;
            }

            internal string DotnetDataType { get; }

            internal object Value { get; }

            internal bool IsAlike(Draritix.Data.Parameter parameter)
            {
                // A missing parameter never matches a recorded answer.
                if (parameter == null
                    || !string.Equals(DotnetDataType, parameter.DotnetDataType, StringComparison.Ordinal)
                    || !Equals(Value, parameter.Value))
                {
                    return false;
                }

                // Equals already held, so a null recorded value means the new value is null too.
                if (Value == null)
                {
                    return true;
                }

                // Equals alone can treat values of different runtime types as equal, so the exact
                // runtime type is also required. For example, a recorded int 1 does not match a
                // new long 1.
                return Value.GetType() == parameter.Value?.GetType();
            }
        }

        // Number of variants kept per node; once full, the oldest variant is replaced in turn.
        private const int VARIANTS_PER_NODE = 4;

        /// <summary>
        ///     Per-node slot. Variant arrays are published by atomic replacement under the instance lock
        ///     (copy-on-write), so the read path stays lock-free even though a cursor on another thread
        ///     may store a variant while this cursor reads.
        /// </summary>
        private sealed class Slot
        {
            internal volatile Variant[] Variants = new Variant[VARIANTS_PER_NODE];

            internal int NextToReplace;
        }

        /// <summary>Slots per parse tree node, released together with the node.</summary>
        private static readonly ConditionalWeakTable<IParseTree, Slot> slots = new ConditionalWeakTable<IParseTree, Slot>();

        /// <summary>
        ///     Finds a reusable variant of the node, replaying and verifying its questions on the fly.
        ///     On a hit <paramref name="fields"/> carries the replayed column answers; otherwise it is null.
        /// </summary>
        internal static Variant Find(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ExpressionParser parser,
            IParseTree node,
            int kind,
            Key key,
            out Draritix.Data.DatabaseColumn[] fields)
        {
            fields = null;

            // The table is keyed by the parse tree node's reference. A node never stored has no
            // slot, and lookup must not create one, so GetValue is reserved for Store.
            if (!slots.TryGetValue(node, out Slot slot))
            {
                return null;
            }

            // Lock-free read of the volatile field: the array reference is read once and iterated,
            // so a Store running at the same time cannot change the entries seen here.
            foreach (Variant variant in slot.Variants)
            {
                if (variant == null || variant.Kind != kind || !variant.Key.Equals(key))
                {
                    continue;
                }

                // One position per recorded question. AnswersAlike fills the positions of column
                // answers, and GetData and the FieldsUsedQuestions indices read this array by
                // question index.
                Draritix.Data.DatabaseColumn[] answeredFields = new Draritix.Data.DatabaseColumn[variant.Questions.Length];

                // A variant counts as a hit only when every recorded question is answered alike by
                // the current parser. The first matching variant wins, and a failed check simply
                // tries the next variant.
                if (parser.AnswersAlike(owner, executionOptions, sqlExecutionStep, variant.Questions, answeredFields))
                {
                    fields = answeredFields;
                    return variant;
                }
            }

            return null;
        }

        internal static void Store(IParseTree node, Variant variant)
        {
            // ConditionalWeakTable ties the slot's lifetime to the node: once the parse tree is
            // collected, its slots and variants go with it.
            Slot slot = slots.GetValue(node, _ => new Slot());

            // Copy-on-write: readers in Find enumerate slot.Variants without the lock, so the
            // published array is never written in place. The clone is filled and then swapped in
            // whole, and a concurrent reader sees either the old or the new array.
            lock (slot)
            {
                Variant[] current = (Variant[])slot.Variants.Clone();

                // Empty positions are filled first. Only when all VARIANTS_PER_NODE positions are
                // taken does NextToReplace pick the victim, and it advances round-robin. For
                // example, with 4 variants stored, the fifth store replaces index 0, the sixth
                // index 1, and so on.
                int free = Array.IndexOf(current, null);
                // NextToReplace is used only when there is no free position, so filling free
                // positions leaves the round-robin order unchanged.
                int index = free >= 0 ? free : slot.NextToReplace;
                if (free < 0)
                {
                    slot.NextToReplace = (slot.NextToReplace + 1) % VARIANTS_PER_NODE;
                }

                current[index] = variant;
                slot.Variants = current;
            }

            // Counted outside the lock, once per store, including stores that replace an older
            // variant.
            PlanReuseControl.CountExpressionKeyStored();
        }

        /// <summary>
        ///     A stored reduction of a node together with the questions under which it is valid.
        /// </summary>
        internal sealed class Variant
        {
            internal Variant(
                int kind,
                Key key,
                Question[] questions,
                string[] simplificationsApplied,
                ExpressionToProjectionCacheEntry entry,
                Type expressionType,
                bool isConstant,
                object data,
                bool? isNullable,
                bool usesFields,
                int[] fieldsUsedQuestions,
                bool isLocalMoment,
                bool simpleFiltersOnly,
                int dataQuestion,
                Draritix.Data.QueryObject queryObjectTemplate = null,
                int[] fieldEqualityQuestions = null,
                bool fieldEqualityFiltersComplete = false)
            {
                Kind = kind;
                Key = key;
                Questions = questions;
                SimplificationsApplied = simplificationsApplied;
                Entry = entry;
                ExpressionType = expressionType;
                IsConstant = isConstant;
                Data = data;
                IsNullable = isNullable;
                UsesFields = usesFields;
                FieldsUsedQuestions = fieldsUsedQuestions;
                IsLocalMoment = isLocalMoment;
                SimpleFiltersOnly = simpleFiltersOnly;
                DataQuestion = dataQuestion;
                QueryObjectTemplate = queryObjectTemplate;
                FieldEqualityQuestions = fieldEqualityQuestions;
                FieldEqualityFiltersComplete = fieldEqualityFiltersComplete;
            }

            internal int Kind { get; }

            internal Key Key { get; }

            internal Question[] Questions { get; }

            internal string[] SimplificationsApplied { get; }

            internal ExpressionToProjectionCacheEntry Entry { get; }

            internal Type ExpressionType { get; }

            internal bool IsConstant { get; }

            /// <summary>The <see cref="DataQuestion"/> answer overrides this at hit time.</summary>
            internal object Data { get; }

            internal bool? IsNullable { get; }

            /// <summary>Whether the node referenced at least one column.</summary>
            internal bool UsesFields { get; }

            /// <summary>Question indices to re-feed into the record-time hooks.</summary>
            internal int[] FieldsUsedQuestions { get; }

            internal bool IsLocalMoment { get; }

            internal bool SimpleFiltersOnly { get; }

            /// <summary>Index of the answer holding the data; negative when <see cref="Data"/> is used.</summary>
            internal int DataQuestion { get; }

            /// <summary>
            ///     The equality filters kept for a folded filter node.
            /// </summary>
            internal QueryObject QueryObjectTemplate { get; }

            internal int[] FieldEqualityQuestions { get; }

            internal bool FieldEqualityFiltersComplete { get; }

            internal object GetData(Draritix.Data.DatabaseColumn[] answeredFields)
            {
                // A non-negative DataQuestion means the data is the column answered anew on this
                // hit, not the one stored at record time.
                return DataQuestion >= 0 ? answeredFields[DataQuestion] : Data;
            }
        }

        /// <summary>Per-thread recorder; the first non-reusable question ends recording.</summary>
        internal sealed class Recorder
        {
            /// <summary>
            /// Thread-static: each thread records independently, and Enter/Leave must be paired on
            /// the same thread.
            /// </summary>
            [ThreadStatic]
            private static Recorder current;

            private readonly List<Question> questions = new List<Question>();
            private List<string> simplificationsApplied;

            internal bool IsReusable { get; private set; } = true;

            internal static Recorder Current => current;

            internal Question[] GetQuestions()
            {
                return questions.ToArray();
            }

            internal string[] GetSimplificationsApplied()
            {
                return simplificationsApplied?.ToArray();
            }

            /// <summary>
            ///     Installs this recorder. An already-active recorder is marked not reusable: recording the
            ///     same node inside recording, including the parent's remaining resolve steps after it,
            ///     would store answers with cross answers unrecorded.
            /// </summary>
            internal Recorder Enter()
            {
                // A nested Enter marks the outer recorder not reusable, so an enclosing node is
                // never stored while an inner recording was active. Leave must be given the
                // returned value to restore the outer recorder on this thread.
                Recorder previous = current;
                previous?.MarkNotReusable();
                current = this;
                return previous;
            }

            internal static void Leave(Recorder previous)
            {
                current = previous;
            }

            internal void MarkNotReusable()
            {
                IsReusable = false;
            }

            internal void RecordFunction(string sqlFunctionLowerCase)
            {
                // Any function outside the pure set makes the whole recording non-reusable,
                // because its result may depend on more than the recorded answers.
                if (!IsPureFunction(sqlFunctionLowerCase))
                {
                    IsReusable = false;
                }
            }

            internal void RecordSimplification(string ruleGroup)
            {
                (simplificationsApplied ??= new List<string>()).Add(ruleGroup);
            }

            internal void Record(QuestionKind kind, string alias, string name, bool raiseErrorWhenNotFound, object answer)
            {
                questions.Add(new Question(kind, alias, name, raiseErrorWhenNotFound, answer));
            }
        }

        /// <summary>
        ///     Functions verified to be scalar, deterministic and side-effect free. Exact-match only.
        /// </summary>
        private static readonly HashSet<string> pureFunctions = new HashSet<string>(StringComparer.Ordinal)
        {
            "abs", "acos", "add_months", "ascii", "asin", "atan", "atan2",
            "base64_decode", "base64_encode", "basename", "bit_length",
            "ceil", "char", "charindex", "chr", "coalesce", "concat", "cos",
            "date_ceil", "date_floor", "date_round", "date_trunc", "dateadd", "datepart", "day", "dayofweek", "dayofyear",
            "decode", "exp",
            "floor",
            "greatest",
            "hex_to_blob", "hour", "htmldecode", "htmlencode",
            "initcap", "instr", "is_boolean", "is_date", "is_guid", "is_number",
            "least", "left", "length", "ln", "log", "lower", "lpad", "ltrim", "ltrimtext",
            "md5", "microsecond", "millisecond", "minute", "mod", "month", "months_between",
            "nvl",
            "octet_length",
            "power",
            "quarter", "quote_ident", "quote_literal", "quote_nullable",
            "regexp_count", "regexp_instr", "regexp_like", "regexp_replace", "regexp_substr", "remainder", "repeat", "replace",
            "reverse", "right", "round", "rpad", "rtrim", "rtrimtext",
            "second", "sha1", "sha256", "sha384", "sha512", "sign", "sin", "split_part", "sqrt", "substr",
            "tan", "to_binary", "to_boolean", "to_char", "to_date", "to_guid", "to_hex", "to_number", "translate", "trim", "trunc",
            "unistr", "upper", "urldecode", "urlencode",
            "xmldecode", "xmlencode", "year"
        };

        internal static bool IsPureFunction(string sqlFunctionLowerCase)
        {
            // Matching is exact and ordinal, so callers must pass the name already lower-cased.
            // For example, "ABS" is not found.
            return pureFunctions.Contains(sqlFunctionLowerCase);
        }

        /// <summary>
        ///     Whether a folded literal may be shared by reference between cursors. Immutable value types,
        ///     strings and types only: mutable literals (arrays, collections, connection objects, CLR
        ///     objects of unknown mutability) keep the per-fold GetSimpleExpressionFromExpression copy.
        /// </summary>
        internal static bool IsSharableValue(object value)
        {
            // Null counts as sharable. Any type not listed here, including DateTime and boxed
            // structs other than those listed, falls to default and is not shared.
            switch (value)
            {
                case null:
                case string _:
                case bool _:
                case char _:
                case sbyte _:
                case byte _:
                case short _:
                case ushort _:
                case int _:
                case uint _:
                case long _:
                case ulong _:
                case float _:
                case double _:
                case decimal _:
                case Guid _:
                case TimeSpan _:
                case Enum _:
                case Type _:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        ///     Whether a QueryObject is of the exact base type with filter groups present and only filters
        ///     without sub-query whose values are of sharable kind.
        /// </summary>
        internal static bool IsSharableQueryObject(Draritix.Data.QueryObject queryObject)
        {
            // Only the exact base type qualifies; subclasses may hold more state.
            if (queryObject.FilterGroups == null
                || queryObject.GetType() != typeof(Draritix.Data.QueryObject))
            {
                return false;
            }

            foreach (SimpleFilter filter in queryObject.GetAllFilters())
            {
                if (filter.SubQueryObject != null
                    || !IsSharableFilterValue(filter.Value)
                    || !IsSharableFilterValue(filter.Value2)
                    || !IsSharableValue(filter.Constant))
                {
                    return false;
                }
            }

            return true;
        }

        private static bool IsSharableFilterValue(object value)
        {
            // Column references are accepted as filter values without looking inside them.
            if (value is Draritix.Data.DatabaseColumn || IsSharableValue(value))
            {
                return true;
            }

            // Only the exact HashSet<object> type is inspected here, and every element must be
            // sharable. An empty set counts as sharable.
            if (value is HashSet<object> set)
            {
                foreach (object element in set)
                {
                    if (!IsSharableValue(element))
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        ///     Whether an expression tree is a pure literal tree: only constants of sharable kind (plus the
        ///     IProviderManager constant and comparers) and reducible extension nodes.
        /// </summary>
        internal static bool HoldsSharableConstantsOnly(System.Linq.Expressions.Expression expression, Draritix.Data.IProviderManager manager)
        {
            // One check is kept per call. The flag only ever moves from true to false, so a single
            // non-sharable constant anywhere decides the result.
            ConstantCheck checker = new ConstantCheck(manager);
            checker.Visit(expression);
            return checker.AllSharable;
        }

        private sealed class ConstantCheck : System.Linq.Expressions.ExpressionVisitor
        {
            private readonly Draritix.Data.IProviderManager manager;

            internal bool AllSharable { get; private set; } = true;

            internal ConstantCheck(Draritix.Data.IProviderManager manager)
            {
                this.manager = manager;
            }

            protected override System.Linq.Expressions.Expression VisitConstant(System.Linq.Expressions.ConstantExpression node)
            {
                // The manager is matched by reference, so only the manager passed in, not another
                // manager instance, is allowed as a constant.
                if (!ReferenceEquals(node.Value, manager)
                    && !(node.Value is Draritix.Data.GenericDataComparer)
                    && !IsSharableValue(node.Value))
                {
                    AllSharable = false;
                }

                return node;
            }

            protected override System.Linq.Expressions.Expression VisitExtension(System.Linq.Expressions.Expression node)
            {
                // Non-reducible extension nodes are not sharable; reducible ones are visited further.
                if (!node.CanReduce)
                {
                    AllSharable = false;
                    return node;
                }

                // The base visitor reduces the node and visits the result, so constants inside the
                // reduced form are checked too.
                return base.VisitExtension(node);
            }
        }
    }
}
