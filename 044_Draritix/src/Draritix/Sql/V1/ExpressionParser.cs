/*
 * Compiles parsed SQL where clauses, value expressions and PSQL variable reads into Projection
 * delegates, and reuses earlier compilations at two levels. Transform turns the tree into a lambda
 * and calls back into this class to resolve symbols, parameters, PSQL variables and trigger
 * variables. While a node compiles, the recorder field captures each question and its answer.
 * GetCacheKey and GetOrAddVerified share compiled delegates by key, optionally with constants
 * lifted out into a values array. ExpressionNodeCache also remembers whole parse-tree nodes, and
 * AnswersAlike re-asks their recorded questions before a remembered variant is replayed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;

using Antlr4.Runtime;
using Antlr4.Runtime.Tree;

using Draritix.Data;

using Draritix.Basics;
using Draritix.Sql.V2;

using static Draritix.Sql.DraritixSQL;

namespace Draritix.Sql.V1
{
    /// <summary>
    /// The constructor is private, so instances come from CreateExpressionParser, which is also the
    /// only place hasDecorrelatedTerms gets set.
    /// </summary>
    internal class ExpressionParser
    {
        /// <summary>
        /// Used to form the node key and to check that a lambda holds only sharable constants.
        /// ParseWhere and ParseExpression have a manager parameter that shadows this field, so
        /// their sharability checks name this.manager explicitly.
        /// </summary>
        private readonly IProviderManager manager;
        /// <summary>
        /// May be null. Parameter lookups then throw itgendid039 or yield null, depending on
        /// raiseErrorWhenNotFound.
        /// </summary>
        private readonly ParameterList parameters;
        /// <summary>
        /// May be null. IsSymbol then answers true, GetSymbolNameAlternatives returns null, and
        /// LookupSymbolInScope, MakeSymbolQualified and MakeSymbolUnqualified throw.
        /// </summary>
        private readonly ISymbolTable symbolTable;

        public static readonly SqlSymbolTable EmptySymbolTable = new SqlSymbolTable();

        /// <summary>
        /// Supplies the PSQL scope for variable and trigger lookups. It also supplies the query
        /// mode and the per-execution query state, which GetNodeKey checks before a node may be
        /// remembered.
        /// </summary>
        private readonly ExecutionEnvironment executionEnvironment;

        /// <summary>
        /// When true, GetNodeKey refuses a node key, so no tree parsed by this parser is remembered
        /// or replayed at node level.
        /// </summary>
        private bool hasDecorrelatedTerms;

        /// <summary>
        /// The cache-reuse observer for the hierarchy currently being compiled; <c>null</c> whenever
        /// the hierarchy can not be remembered.
        /// </summary>
        private ExpressionNodeCache.Recorder recorder;

        /// <summary>
        /// Stores the lookup sources and builds Transform. Transform gets method groups of this
        /// instance, so every resolution it needs passes through the recording methods below.
        /// </summary>
        private ExpressionParser(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ParameterList parameters, ISymbolTable symbolTable, ExecutionEnvironment executionEnvironment, QueryPlanState queryPlanState, Func<TriggerVariableType, ISparseArray> tryGetTriggerVariableRow)
        {
            this.manager    = manager;
            this.parameters = parameters;
            this.symbolTable = symbolTable;

            this.executionEnvironment = executionEnvironment;

            // Owner, options and step reach the callbacks per call. The trigger row accessor is
            // fixed here by the closure and only reaches TryGetTriggerVariableValue.
            Transform = new TransformToExpression
            (
                  owner
                , this
                , manager
                , parameters
                , MakeSymbolQualified
                , MakeSymbolUnqualified
                , LookupSymbol
                , IsSymbol
                , IsPSqlVariable
                , GetParameterByName
                , LookupVariable
                , LookupTriggerVariable
                , (_owner, _executionOptions, _sqlExecutionStep, name, triggerVariableType) => TryGetTriggerVariableValue(_owner, _executionOptions, _sqlExecutionStep, name, triggerVariableType, tryGetTriggerVariableRow)
                , executionEnvironment
                , queryPlanState
            );
        }

        /// <summary>
        /// The decorrelated-term map is applied to Transform before the parser is returned, so it
        /// is in place before any parse call. A null or empty map leaves hasDecorrelatedTerms
        /// false; a map with even one entry sets it to true.
        /// </summary>
        internal static ExpressionParser CreateExpressionParser(
              GlobalState                                                owner
            , ExecutionOptions                                           executionOptions
            , SqlExecutionStep                                           sqlExecutionStep
            , IProviderManager                                           manager
            , ISymbolTable                                            symbolTable
            , ParameterList                                              parameters
            , ExecutionEnvironment                                       executionEnvironment
            , QueryPlanState                        queryPlanState
            , Func<TriggerVariableType, ISparseArray>                    tryGetTriggerVariableRow   = null
            , Dictionary<DraritixSQL.ExpressionContext, int>            decorrelatedTerms          = null)
        {
            ExpressionParser expressionParser = new ExpressionParser(owner, executionOptions, sqlExecutionStep, manager, parameters, symbolTable, executionEnvironment, queryPlanState, tryGetTriggerVariableRow);

            expressionParser.Transform.SetDecorrelatedTerms(owner, executionOptions, decorrelatedTerms);

            // For example, a map holding one term gives true, which turns off node-level
            // remembering in GetNodeKey for every later parse.
            expressionParser.hasDecorrelatedTerms = decorrelatedTerms != null && decorrelatedTerms.Count > 0;

            return expressionParser;
        }

        public TransformToExpression Transform { get; private set; }

        /// <summary>
        /// Null when there is no table or the table is another ISymbolTable kind. IsSourceAlias
        /// then answers false.
        /// </summary>
        internal SqlSymbolTable SymbolTable => symbolTable as SqlSymbolTable;

        /// <summary>
        /// Whether the qualifier is the alias of a data source of the query the names are resolved in.
        /// </summary>
        internal bool IsSourceAlias(string qualifier)
            => !string.IsNullOrEmpty(qualifier) && SymbolTable != null && SymbolTable.TryGetValue(qualifier, out _);

        internal HashSet<DatabaseColumn>                                     ColumnsNeverNull { get; set; }
        internal Dictionary<string, (int Index, Type Type, bool NullDefaulted)> HavingAggregates      { get; set; }
        internal Dictionary<string, (int Index, Type Type, bool NullDefaulted)> HavingAliases         { get; set; }
        internal Dictionary<string, string>                                  HavingColumnQualifiers { get; set; }
        /// <summary>
        /// Answers whether alias.name is a PSQL variable in scope, and false when there is no
        /// environment or scope. The recorded answer is only the boolean, not the variable's value.
        /// </summary>
        public bool IsPSqlVariable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string alias, string name)
        {
            var result =
                (executionEnvironment?.PSqlScope?.TryGetVariable(owner, executionOptions, alias, name, out _)) ?? false;

            // A positive answer makes the hierarchy unreusable. A negative one is still recorded,
            // so a replay checks that the name has not become a variable since.
            if (recorder is not null)
            {
                if (result)
                {
                    recorder.MarkNotReusable();
                }

                recorder.Record(ExpressionNodeCache.QuestionKind.IsPSqlVariable, alias, name, false, result);
            }

            return result;
        }

        /// <summary>
        /// Without a symbol table every name counts as a symbol. AnswersAlike applies the same
        /// default when it re-asks an IsSymbol question.
        /// </summary>
        public bool IsSymbol(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string alias, string name)
        {
            var result =  symbolTable?.HasSymbol(owner, executionOptions, alias, name) ?? true;

            recorder?.Record(ExpressionNodeCache.QuestionKind.IsSymbol, alias, name, false, result);

            return result;
        }

        /// <summary>
        /// No answer is recorded for the list of alternatives, so asking for it stops the hierarchy
        /// from being remembered.
        /// </summary>
        public string GetSymbolNameAlternatives(GlobalState owner, ExecutionOptions executionOptions, string alias, string name)
        {
            recorder?.MarkNotReusable();

            return symbolTable?.GetSymbolNameAlternatives(owner, executionOptions, alias, name);
        }

        /// <summary>
        /// Resolves through LookupSymbolInScope and records type, position, depth and column.
        /// AnswersAlike compares these on replay, and TryGetFieldsUsedQuestions finds the column by
        /// reference among them.
        /// </summary>
        public (Type type, int position, DatabaseColumn field, int depth) LookupSymbol(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string alias, string name)
        {
            var answer = LookupSymbolInScope(owner, executionOptions, alias, name);

            recorder?.Record(ExpressionNodeCache.QuestionKind.LookupSymbol, alias, name, false, new ExpressionNodeCache.ColumnAnswer(answer.type, answer.position, answer.depth, answer.field));

            return answer;
        }

        /// <summary>
        /// Shared by LookupSymbol and AnswersAlike. It records nothing itself, so replaying
        /// questions does not add new ones.
        /// </summary>
        private (Type type, int position, DatabaseColumn field, int depth) LookupSymbolInScope(GlobalState owner, ExecutionOptions executionOptions, string alias, string name)
        {
            // A missing table throws here, passing the alias as the extra exception parameter.
            if (symbolTable is null)
            {
                throw new DraritixSqlException(
                    owner, executionOptions,
                    "itgensql511",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pen002_user_message_par1").FormatSafe(name),
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pen002_hint"),
                    parameter1: alias
                );
            }

            ColumnInfo columnInfo;
            int depth;

            // A SqlSymbolTable first searches its scope chain, which also reports the depth the
            // name resolved at. If that fails, GetSymbol on the table itself answers with depth 0,
            // and GetSymbol's own handling of an unknown name applies.
            if (symbolTable is SqlSymbolTable sqlSymbolTable)
            {
                if (!sqlSymbolTable.TryGetSymbolInScopeChain(owner, executionOptions, alias, name, out var resolved, out depth))
                {
                    columnInfo = sqlSymbolTable.GetSymbol(owner, executionOptions, alias, name);
                    depth = 0;
                }
                else
                {
                    columnInfo = resolved;
                }
            }
            else
            {
                columnInfo = symbolTable.GetSymbol(owner, executionOptions, alias, name);
                depth = 0;
            }

            var field = columnInfo.Field;

            // The stored .NET type name is lower-cased before mapping and combined with
            // NullableDefaulted. A column without a type name is typed object.
            var dotnetDataType = field.DotnetDataType?.ToLower();

            Type type;

            if (!string.IsNullOrEmpty(dotnetDataType))
            {
                type = DotnetDataType.GetType(owner, executionOptions, dotnetDataType, field.NullableDefaulted);
            }
            else
            {
                type = typeof(object);
            }

            var position = columnInfo.Position;

            return (type, position, field, depth);
        }

        /// <summary>
        /// Returns the trigger variable from the PSQL scope, or throws itgensql534; it never
        /// returns null. Every call marks the hierarchy unreusable, because no answer is recorded
        /// for trigger variables.
        /// </summary>
        public PSqlTriggerVariable LookupTriggerVariable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string name, TriggerVariableType triggerVariableType)
        {
            recorder?.MarkNotReusable();

            var psqlScope = executionEnvironment?.PSqlScope;

            if (psqlScope is not null && psqlScope.TryGetTriggerVariable(owner, executionOptions, sqlExecutionStep, name, triggerVariableType, out var result))
            {
                return result;
            }

            // The error names the trigger variable kind. When the scope lists fields and a similar
            // name exists, the hint suggests it; without a scope, or without a similar name, the
            // general hint is used.
            var label = triggerVariableType.GetName(owner, executionOptions);

            var names = psqlScope?.GetAllTriggerVariableFields(owner, executionOptions, sqlExecutionStep, triggerVariableType)
                .Select(f => f.Name)
                .ToArray();

            var validAlternatives = names != null
                ? name.GetSimilarAlternatives(owner, executionOptions, names, 256)
                : null;

            var hint = !string.IsNullOrEmpty(validAlternatives) ?
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql534_hint_var1_par1").FormatSafe(validAlternatives)
                : Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql534_hint_var2");

            throw new DraritixSqlException(
                owner, executionOptions,
                "itgensql534",
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql534_msg_par2").FormatSafe(name, label),
                hint,
                parameter1: name
            );
        }

        /// <summary>
        /// Yields (true, value) only when a row accessor was supplied and it returns a row for this
        /// kind; otherwise it yields (false, null).
        /// </summary>
        private (bool, object) TryGetTriggerVariableValue(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string name, TriggerVariableType triggerVariableType, Func<TriggerVariableType, ISparseArray> tryGetTriggerVariableRow)
        {
            recorder?.MarkNotReusable();

            if (tryGetTriggerVariableRow is not null)
            {
                // The name is resolved before the row is fetched, so an unknown name throws even
                // when no row is available.
                var psqlTriggerVariable = LookupTriggerVariable(owner, executionOptions, sqlExecutionStep, name, triggerVariableType);

                var sparseArray = tryGetTriggerVariableRow(triggerVariableType);

                if (sparseArray != null)
                {
                    // The variable's Index selects the slot; for example, Index 3 reads
                    // sparseArray[3]. No range check is made here.
                    return (true, sparseArray[psqlTriggerVariable.Index]);
                }
                else
                {
                    return (false, null);
                }
            }
            else
            {
                return (false, null);
            }
        }

        /// <summary>
        /// Returns and records the UnqualifiedName that GetSymbol gives. AnswersAlike compares it
        /// ordinally on replay.
        /// </summary>
        public string MakeSymbolUnqualified(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string alias, string name)
        {
            if (symbolTable is null)
            {
                throw new DraritixSqlException(
                    owner, executionOptions,
                    "itgensql512",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pen002_user_message_par1").FormatSafe(name),
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pen002_hint")
                );
            }

            var answer = symbolTable.GetSymbol(owner, executionOptions, alias, name);

            recorder?.Record(ExpressionNodeCache.QuestionKind.MakeSymbolUnqualified, alias, name, false, answer.UnqualifiedName);

            return answer.UnqualifiedName;
        }

        /// <summary>
        /// Returns and records the ReferenceName of the symbol. The table is checked before the
        /// name, so a missing table is reported even when the name is null.
        /// </summary>
        public string MakeSymbolQualified(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ParserRuleContext context, string alias, string name)
        {
            if (symbolTable is null)
            {
                throw new DraritixSqlException(owner, executionOptions, "itgenpen002",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pen002_user_message_par1").FormatSafe(name),
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pen002_hint")
                );
            }

            // A null name only gets this far when a table exists, and it is rejected before
            // GetSymbol is asked.
            if (name == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenpen001", "An identifier name is required to determine alternative columns for.");
            }

            var answer = symbolTable.GetSymbol(owner, executionOptions, alias, name);

            recorder?.Record(ExpressionNodeCache.QuestionKind.MakeSymbolQualified, alias, name, false, answer.ReferenceName);

            return answer.ReferenceName;
        }

        /// <summary>
        /// Unlike IsPSqlVariable, this throws itgensql158 when the name is not a variable in scope.
        /// It always marks the hierarchy unreusable, since the variable object itself is not
        /// recorded.
        /// </summary>
        public PSqlVariable LookupVariable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string alias, string name)
        {
            recorder?.MarkNotReusable();

            if (executionEnvironment?.PSqlScope != null && executionEnvironment.PSqlScope.TryGetVariable(owner, executionOptions, alias, name, out var variable))
            {
                return variable;
            }
            else
            {
                throw new DraritixSqlException(owner, executionOptions, "itgensql158",
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql158_msg_par1").FormatSafe(name),
                    parameter1: name);
            }
        }

        /// <summary>
        /// Resolves through GetParameterByNameInList and records the parameter's data type and
        /// value, or null when it is absent. On replay, AnswersAlike then demands a matching
        /// parameter, or again none.
        /// </summary>
        public Parameter GetParameterByName(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string alias, string name, bool raiseErrorWhenNotFound)
        {
            var parameter = GetParameterByNameInList(owner, executionOptions, alias, name, raiseErrorWhenNotFound);

            if (recorder is not null)
            {
                // A parameter changes value between repeated use of the same query; the compiled shape only
                // survives when the value it supplies is one a recompilation would be certain to produce too.

                if (parameter is not null && !ExpressionNodeCache.IsSharableValue(parameter.Value))
                {
                    recorder.MarkNotReusable();
                }

                recorder.Record(ExpressionNodeCache.QuestionKind.GetParameterByName, alias, name, raiseErrorWhenNotFound, parameter is null ? null : new ExpressionNodeCache.ParameterAnswer(parameter.DotnetDataType, parameter.Value));
            }

            return parameter;
        }

        /// <summary>
        /// With raiseErrorWhenNotFound false, a missing list and a missing name both yield null.
        /// With true, a missing list throws itgendid039 and a missing name throws itgendid040.
        /// </summary>
        private Parameter GetParameterByNameInList(GlobalState owner, ExecutionOptions executionOptions, string alias, string name, bool raiseErrorWhenNotFound)
        {
            if (parameters == null!)
            {
                if (raiseErrorWhenNotFound)
                {
                    throw new DraritixSqlException(
                        owner, executionOptions,
                        "itgendid039",
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did039_user_message_par1").FormatSafe(name),
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did039_hint"),
                        parameter1: name
                    );
                }
                else
                {
                    return null;
                }
            }

            // Lookup and error messages use the alias-qualified name, not the bare name passed in.
            var qualifiedName = name.MakeQualified(owner, executionOptions, alias);

            var result = parameters.GetParameterOrDefault(owner, executionOptions, qualifiedName);

            if (result == null!)
            {
                if (raiseErrorWhenNotFound)
                {
                    // Alternatives are searched among all parameter names of the list. If any are
                    // similar, the hint lists them; otherwise it suggests adding the parameter.
                    var validAlternatives = qualifiedName.GetSimilarAlternatives(owner, executionOptions, parameters.Select(p => p.Name), 128);

                    var hint = !string.IsNullOrEmpty(validAlternatives) ?
                          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_valid_alternatives_par1").FormatSafe(validAlternatives)
                        : Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_add_to_parameters_dot");
                    
                    throw new DraritixSqlException(
                        owner, executionOptions,
                        "itgendid040",
                        Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_no_parameter_name_par1_msg").FormatSafe(qualifiedName),
                        hint,
                        parameter1: qualifiedName
                    );
                }
                else
                {
                    return null;
                }
            }

            return result;
        }

        #region Cache

        /// <summary>
        /// Computes the cache key for a parsed tree.
        /// </summary>
        /// <remarks>
        /// When constants are lifted, neither the fields used nor the nullability take part in the structural key.<br />
        /// When no structural key can be computed, a checksum of the textual rendering is used instead.
        /// </remarks>
        private static string GetCacheKey(
              GlobalState                 owner
            , ExecutionOptions            executionOptions
            , LambdaExpression            lambdaExpression
            , char                        origin
            , DatabaseColumn[]            fieldsUsed
            , bool?                       isNullable
            , List<object>                liftedValues
            , out ExpressionCacheKey.Structure keyStructure)
        {
            // A lifted constant is a data value, not engine behaviour: its value must be
            // excluded from the key exactly the way a bind variable is.

            bool lifted = liftedValues is not null && !PlanReuseControl.DisableShapeOnlyKey;

            // keyStructure comes from TryCompute, and GetOrAddVerified later compares it against a
            // stored entry. When DisableShapeOnlyKey is set, the lifted list is still passed, but
            // fields and nullability stay in the key.
            var structural = ExpressionCacheKey.TryCompute
            (
                lambdaExpression
              , origin
              , lifted ? null                     : fieldsUsed
              , lifted ? default(bool?)           : isNullable
              , liftedValues
              , out keyStructure
            );

            // A structural key is returned as it is, without the T prefix used for the textual
            // fallback below.
            if (structural is not null)
            {
                return structural;
            }

            // Fallback text is built from the origin letter, the debug view plus date and time
            // constants, the used fields, and nullability. For example, origin 'W' with no fields
            // and isNullable null ends in "|nullable=unknown". keyStructure stays whatever
            // TryCompute set.
            var cacheKeyDetail =
                origin +
                GetCacheKeyText
                              (
                                  lambdaExpression
                                , lambdaExpression.GetDebugView()
                              ) +
                GetFieldsUsedKeyText(fieldsUsed) +
                "|nullable=" + (isNullable?.ToString() ?? "unknown");

            var cacheKeyHash =
                Encryption.DetermineChecksum(owner, executionOptions, cacheKeyDetail);

            // A null checksum yields a null key. Each of the three callers turns that into a
            // system exception.
            return
                cacheKeyHash == null
                    ? null
                    : $"T{cacheKeyHash}";
        }

        /// <summary>
        /// Gets the entry for <paramref name="key"/> from <paramref name="sqlEngine" />, verifying that an existing
        /// entry is the same shape as the one being compiled.
        /// </summary>
        /// <remarks>
        /// Two structures could in principle claim the same key. A claim is only honoured when the recorded structure
        /// matches the current one; otherwise the tree is compiled now (via <paramref name="valueFactory"/>) and the
        /// predecessor is left in place.
        /// </remarks>
        private static ExpressionToProjectionCacheEntry GetOrAddVerified
        (
              GlobalState            owner
            , ExecutionOptions       executionOptions
            , SqlEngine              sqlEngine
            , string                 key
            , ExpressionCacheKey.Structure keyStructure
            , Func<string, ExpressionToProjectionCacheEntry> valueFactory
        )
        {
            // Callers detect a newly created entry because their factory clears their cacheHit
            // flag.
            var entry = sqlEngine.z_.GetOrAdd(owner, executionOptions, key, k =>
            {
                // The structure bytes are taken before compiling and stamped on the new entry, so
                // a later lookup under the same key can compare shapes.
                var keyStructureBytes = keyStructure.ToArray();

                var result = valueFactory(k);

                result.KeyStructure = keyStructureBytes;

                return result;
            });

            // An unknown structure skips the check. On a mismatch the factory runs again, outside
            // the store, so the caller counts a miss and gets a compilation of its own tree.
            if (keyStructure.IsKnown && !keyStructure.Matches(entry.KeyStructure))
            {
                return valueFactory(key);
            }

            return entry;
        }

        /// <summary>
        /// Gets the list in which lifted constants are gathered, or <c>null</c> when no constants are to be lifted.
        /// </summary>
        private List<object> GetLiftedValuesCollector(System.Nullable<ExpressionNodeCache.Key> nodeKey, LambdaExpression lambdaExpression)
        {
            // Lifting is done only for Projection lambdas and can be switched off globally.
            // Outside PSQL it also needs statement lifting enabled and every constant sharable.
            if (PlanReuseControl.DisableConstantLifting || lambdaExpression.Type != typeof(Projection))
            {
                return null;
            }

            if (executionEnvironment.PSqlScope is null && PlanReuseControl.DisableStatementConstantLifting)
            {
                return null;
            }

            if (nodeKey.HasValue && executionEnvironment.PSqlScope is not null)
            {
                return null;
            }

            // The returned list starts empty. GetCacheKey hands it to
            // ExpressionCacheKey.TryCompute, and ToLiftedValuesArray reads it back afterwards, so
            // the key must be computed before the values array is taken.
            if (executionEnvironment.PSqlScope is null && !ExpressionNodeCache.HoldsSharableConstantsOnly(lambdaExpression, manager))
            {
                return null;
            }

            return new List<object>();
        }

        /// <summary>
        /// Compiles the projection, taking the lifted constant values in through the parameter array when
        /// <paramref name="liftedValues"/> is given.
        /// </summary>
        /// <param name="projectionOfValues">The delegate which rebinds the compiled projection to a set of lifted values.</param>
        private static Projection CompileProjection(LambdaExpression lambdaExpression, object[] liftedValues, out LambdaExpression compiledExpression, out Func<object[], Projection> projectionOfValues)
        {
            // With values, constants are turned into parameters. The parameterized form is used
            // only when the number of constants found equals the number lifted. Otherwise
            // compilation falls back to the tree with constants inline, and projectionOfValues
            // stays null.
            if (liftedValues is not null)
            {
                var parameterized = ExpressionConstantParameterizer.ParameterizeProjection(lambdaExpression, out var count);

                // Tiered path: one ExpressionTier holds the parameterized tree. Each call of
                // projectionOfValues wraps it with a values array, so later users of the shared
                // entry bind their own constants to the same tier.
                if (count == liftedValues.Length && TieredCompileSettings.Enabled)
                {
                    var projectionTier = new ExpressionTier(parameterized);

                    projectionOfValues = v => new TierWithInitialLambda(projectionTier, v).CarryOutDataLogic();

                    compiledExpression = parameterized;

                    return projectionOfValues(liftedValues);
                }

                // Plain path: the parameterized lambda compiles to a Func over the values array.
                // For example, lifted values [5, "x"] arrive as its single array argument.
                if (count == liftedValues.Length)
                {
                    projectionOfValues = parameterized.Compile();

                    compiledExpression = parameterized;

                    return projectionOfValues(liftedValues);
                }
            }

            // No rebinding delegate is kept. GetProjection then compiles the caller's own tree
            // whenever it has values.
            projectionOfValues = null;

            compiledExpression = lambdaExpression;

            // Without lifting, the tiered path is still chosen when tiered compilation is enabled,
            // with a null values array.
            if (TieredCompileSettings.Enabled)
            {
                return new TierWithInitialLambda(new ExpressionTier(lambdaExpression), null).CarryOutDataLogic();
            }

            return (Projection)lambdaExpression.Compile();
        }

        /// <summary>
        /// Without values, the shared compiled projection is returned. With values, the entry's
        /// rebinding delegate is applied to this call's constants.
        /// </summary>
        private static Projection GetProjection(ExpressionToProjectionCacheEntry entry, LambdaExpression lambdaExpression, object[] liftedValues)
        {
            if (liftedValues is null)
            {
                return entry.ProjectionMeta.Projection;
            }

            var projectionOfValues = entry.ProjectionOfValues;

            // An entry compiled without parameterization has no rebinding delegate. The current
            // tree, whose constants are inline, is then compiled on every such call.
            if (projectionOfValues is null)
            {
                return (Projection)lambdaExpression.Compile();
            }

            return projectionOfValues(liftedValues);
        }

        /// <summary>
        /// Without values, the shared entry itself is remembered by the node. With values, a new
        /// entry with the same id, key, source text and origin carries this call's projectionMeta.
        /// </summary>
        private static ExpressionToProjectionCacheEntry GetNodeEntry(GlobalState owner, ExpressionToProjectionCacheEntry entry, ProjectionMeta projectionMeta, object[] liftedValues)
        {
            if (liftedValues is null)
            {
                return entry;
            }

            // The shared entry holds the parameterized compilation; a remembered node keeps its own
            // tree, in which its constants are inline again.

            return new ExpressionToProjectionCacheEntry(owner, entry.Id, entry.CacheKey, entry.FirstSourceCode, entry.Origin, projectionMeta, e => e.GetDebugView());
        }

        /// <summary>
        /// Converts the gathered constant values into a values array for
        /// <see cref="CompileProjection(LambdaExpression,object[],out LambdaExpression,out Func{object[], Projection})"/>,
        /// collapsing an empty list to <b><c>null</c></b>.
        /// </summary>
        private static object[] ToLiftedValuesArray(List<object> liftedValues)
        {
            // For example, an empty list gives null, so CompileProjection and GetProjection take
            // their paths without lifting.
            return liftedValues is { Count: > 0 } ? liftedValues.ToArray() : null;
        }

        /// <summary>
        /// Provides additional cache key information to distinguish executions of the same
        /// expression text with different date and/or time constants.
        /// </summary>
        private static string GetCacheKeyText(LambdaExpression lambdaExpression, string textRepresentationExpression)
        {
            // The collector walks the whole tree. A null Constants means no date or time constants
            // were found, and nothing is appended to the text.
            var dateTimeConstantSerializer = new DateTimeConstantCollector();

            dateTimeConstantSerializer.Visit(lambdaExpression);

            var dateTimes =
                dateTimeConstantSerializer.Constants?.ToString();
            
            return
                textRepresentationExpression +
                (dateTimes != null
                    ? "\n#date-time-constants: " + dateTimes
                    : "");
        }

        /// <summary>
        /// For example, two columns render as "\n#fields-used: " followed by their
        /// NameWithSourceAlias values joined by ", ". A null array and an empty one add nothing, so
        /// they give the same text.
        /// </summary>
        private static string GetFieldsUsedKeyText(DatabaseColumn[] fieldsUsed)
        {
            if (fieldsUsed == null || fieldsUsed.Length == 0)
            {
                return string.Empty;
            }

            return "\n#fields-used: " + string.Join(", ", fieldsUsed.Select(f => f.NameWithSourceAlias));
        }

        /// <summary>
        /// The node-level entry for the tree about to be compiled, or <c>null</c> when the node can not be remembered:
        /// while already being recorded for an enclosing hierarchy, for the execution modes without a stable result,
        /// inside a PSQL function, with a query state per execution of the tree, or while an outer query correlates.
        /// </summary>
        private System.Nullable<ExpressionNodeCache.Key> GetNodeKey(SqlEngine sqlEngine)
        {
            // A hierarchy already being recorded: its resolutions must not be remembered a second time.

            if (ExpressionNodeCache.Recorder.Current is not null)
            {
                // The enclosing recorder is marked not reusable too, so neither the nested node
                // nor the hierarchy around it is stored.
                ExpressionNodeCache.Recorder.Current.MarkNotReusable();

                return null;
            }

            if (PlanReuseControl.DisableExpressionKey)
            {
                return null;
            }

            // Replay is refused with decorrelated terms, outside plain SQL mode, inside a PSQL
            // scope, and when query state exists per execution of the tree.
            if (hasDecorrelatedTerms || executionEnvironment.Mode != QueryMode.SQL || executionEnvironment.PSqlScope is not null || executionEnvironment.QueryStatePerExecutionOfThisTree is not null)
            {
                return null;
            }

            // The key is formed from the engine and this parser's manager. The same key is later
            // passed to Find and Store.
            return ExpressionNodeCache.Key.Of(sqlEngine, manager);
        }

        /// <summary>
        /// Counts the use of a remembered compilation.
        /// </summary>
        private static void UseRemembered(SqlExecutionStep sqlExecutionStep, ExpressionNodeCache.Variant variant)
        {
            // A replay counts as a cache hit and as an expression-key hit. It also re-counts each
            // simplification the original compilation applied, so the counters match what a fresh
            // compilation would have registered.
            variant.Entry.RegisterUsage();
            
            CountCacheUse(sqlExecutionStep, compiled: false);
            PlanReuseControl.CountExpressionKeyHit();

            // The guarded simplifications which were applied at compilation: a replayed variant performs
            // no syntax simplification of its own.

            if (variant.SimplificationsApplied is not null)
            {
                foreach (var simplificationKey in variant.SimplificationsApplied)
                {
                    ExpressionSimplificationControl.CountApplication(simplificationKey);
                }
            }
        }

        /// <summary>
        /// Translates the source columns which were used into the questions recorded for them, so they get answered
        /// when a remembered compilation is replayed. <c>False</c> when a source column is not among the observations.
        /// </summary>
        private static bool TryGetFieldsUsedQuestions(ExpressionNodeCache.Question[] questions, DatabaseColumn[] fieldsUsed, out int[] fieldsUsedQuestions)
        {
            fieldsUsedQuestions = null;

            // A null fieldsUsed needs no mapping and succeeds with a null result, so the variant
            // stores no field questions.
            if (fieldsUsed == null)
            {
                return true;
            }

            var result = new int[fieldsUsed.Length];

            for (var i = 0; i < fieldsUsed.Length; i++)
            {
                result[i] = GetQuestionAnswering(questions, fieldsUsed[i]);

                // For example, fieldsUsed [c1, c2] gives [0, 3] when c1 answered question 0 and c2
                // answered question 3. One column that no LookupSymbol answered by reference
                // aborts, and the node is then not stored.
                if (result[i] < 0)
                {
                    return false;
                }
            }

            fieldsUsedQuestions = result;

            return true;
        }

        /// <summary>
        /// Searches linearly for the first question whose ColumnAnswer holds exactly this column
        /// object, comparing by reference. Returns -1 when none does.
        /// </summary>
        private static int GetQuestionAnswering(ExpressionNodeCache.Question[] questions, DatabaseColumn field)
        {
            for (var i = 0; i < questions.Length; i++)
            {
                if (questions[i].Answer is ExpressionNodeCache.ColumnAnswer column && ReferenceEquals(column.Field, field))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// A null comparisons object needs no mapping. Otherwise every left and right column must
        /// map to a recorded column question, or the node is not stored.
        /// </summary>
        private static bool TryGetFieldEqualityQuestions(ExpressionNodeCache.Question[] questions, FieldEqualityComparisons fieldEqualityComparisons, out int[] fieldEqualityQuestions)
        {
            fieldEqualityQuestions = null;

            if (fieldEqualityComparisons == null)
            {
                return true;
            }

            // Two slots per comparison: the left column at 2i and the right at 2i+1. For example,
            // two comparisons fill four slots.
            var result = new int[fieldEqualityComparisons.Count * 2];

            for (var i = 0; i < fieldEqualityComparisons.Count; i++)
            {
                result[2 * i]     = GetQuestionAnswering(questions, fieldEqualityComparisons[i].LeftField);
                result[2 * i + 1] = GetQuestionAnswering(questions, fieldEqualityComparisons[i].RightField);

                if (result[2 * i] < 0 || result[2 * i + 1] < 0)
                {
                    return false;
                }
            }

            fieldEqualityQuestions = result;

            return true;
        }

        /// <summary>
        /// Replays the field-equality comparisons gathered at compilation from the questions still answerable.
        /// </summary>
        private static bool TryGetFieldEqualityComparisons(ExpressionNodeCache.Variant variant, DatabaseColumn[] answeredFields, out FieldEqualityComparisons fieldEqualityComparisons)
        {
            fieldEqualityComparisons = null;

            var questions = variant.FieldEqualityQuestions;

            if (questions == null)
            {
                return true;
            }

            // Reverses TryGetFieldEqualityQuestions: each pair of question indexes picks the
            // re-answered columns out of answeredFields.
            var comparisons = new FieldEqualityComparison[questions.Length / 2];

            for (var i = 0; i < comparisons.Length; i++)
            {
                var leftField  = answeredFields[questions[2 * i]];
                var rightField = answeredFields[questions[2 * i + 1]];

                // A slot without a column fails the replay, and the caller compiles afresh.
                if (leftField is null || rightField is null)
                {
                    return false;
                }

                comparisons[i] = new FieldEqualityComparison(leftField, rightField);
            }

            // The completeness flag is taken from the variant as recorded, not computed again.
            fieldEqualityComparisons = new FieldEqualityComparisons(comparisons, variant.FieldEqualityFiltersComplete);

            return true;
        }

        /// <summary>
        /// Replays the source columns used at compilation from the questions still answerable.
        /// </summary>
        private static bool TryGetFieldsUsed(ExpressionNodeCache.Variant variant, DatabaseColumn[] answeredFields, out DatabaseColumn[] fieldsUsed)
        {
            fieldsUsed = null;

            if (variant.FieldsUsedQuestions == null)
            {
                return true;
            }

            var result = new DatabaseColumn[variant.FieldsUsedQuestions.Length];

            for (var i = 0; i < result.Length; i++)
            {
                // Question indexes point into answeredFields, which AnswersAlike fills only at
                // LookupSymbol positions. A null slot fails the replay.
                var field = answeredFields[variant.FieldsUsedQuestions[i]];

                if (field is null)
                {
                    return false;
                }

                result[i] = field;
            }

            fieldsUsed = result;

            return true;
        }

        /// <summary>
        /// Re-asks the questions, now against this state: <c>true</c> when the symbol table, the psql variables and
        /// the parameters give the same answers as the first compilation. The source columns which must get used are
        /// the answers to the column questions.
        /// </summary>
        internal bool AnswersAlike(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExpressionNodeCache.Question[] questions, DatabaseColumn[] answeredFields)
        {
            // Questions are re-asked in recorded order with the same lookups, but nothing is
            // recorded. Any differing answer, an unknown kind or an exception gives false.
            try
            {
                for (var i = 0; i < questions.Length; i++)
                {
                    var question = questions[i];

                    switch (question.Kind)
                    {
                        case ExpressionNodeCache.QuestionKind.LookupSymbol:
                            if (symbolTable is null || question.Answer is not ExpressionNodeCache.ColumnAnswer column)
                            {
                                return false;
                            }

                            // The column must match in type, position, depth and field. The fresh
                            // column is kept at the question's index, so TryGetFieldsUsed and
                            // TryGetFieldEqualityComparisons rebuild the replay from the current
                            // state.
                            var (type, position, field, depth) = LookupSymbolInScope(owner, executionOptions, question.Alias, question.Name);

                            if (!column.IsAlike(type, position, depth, field))
                            {
                                return false;
                            }

                            answeredFields[i] = field;

                            break;

                        case ExpressionNodeCache.QuestionKind.IsSymbol:
                            {
                                // A missing symbol table counts as true, as in IsSymbol.
                                var isSymbolAgain = symbolTable?.HasSymbol(owner, executionOptions, question.Alias, question.Name) ?? true;

                                if (!(question.Answer is bool isSymbol) || isSymbol != isSymbolAgain)
                                {
                                    return false;
                                }

                                break;
                            }

                        case ExpressionNodeCache.QuestionKind.IsPSqlVariable:
                            {
                                var isPSqlVariableAgain = executionEnvironment?.PSqlScope?.TryGetVariable(owner, executionOptions, question.Alias, question.Name, out _) ?? false;

                                if (!(question.Answer is bool isPSqlVariable) || isPSqlVariable != isPSqlVariableAgain)
                                {
                                    return false;
                                }

                                break;
                            }

                        case ExpressionNodeCache.QuestionKind.GetParameterByName:
                            {
                                var parameterAgain = parameters is null ? null : GetParameterByNameInList(owner, executionOptions, question.Alias, question.Name, false);

                                // A recorded null answer requires the parameter to be absent
                                // still. Otherwise ParameterAnswer.IsAlike decides against the
                                // current parameter, which may be null. The lookup passes false
                                // for raiseErrorWhenNotFound, so a missing parameter yields null
                                // instead of the not-found error.
                                if (question.Answer is not ExpressionNodeCache.ParameterAnswer parameterAnswer ? parameterAgain is not null : !parameterAnswer.IsAlike(parameterAgain))
                                {
                                    return false;
                                }

                                break;
                            }

                        case ExpressionNodeCache.QuestionKind.MakeSymbolQualified:
                            // Names are compared ordinally, so a difference in case alone counts
                            // as a change.
                            if (symbolTable is null
                                || !string.Equals(question.Answer as string, symbolTable.GetSymbol(owner, executionOptions, question.Alias, question.Name).ReferenceName, StringComparison.Ordinal))
                            {
                                return false;
                            }

                            break;

                        case ExpressionNodeCache.QuestionKind.MakeSymbolUnqualified:
                            if (symbolTable is null
                                || !string.Equals(question.Answer as string, symbolTable.GetSymbol(owner, executionOptions, question.Alias, question.Name).UnqualifiedName, StringComparison.Ordinal))
                            {
                                return false;
                            }

                            break;

                        // A kind with no replay check here never passes, so its node is always
                        // compiled afresh.
                        default:
                            return false;
                    }
                }

                return true;
            }
            catch (Exception exception)
            {
                // A lookup that throws while re-asking ends here. The message is traced at debug
                // level, and the caller compiles afresh.
                DraritixTrace.WriteLine(owner, executionOptions, $"A remembered compilation does not apply, since a question of it can not be answered: {exception.Message}", "itgensql940", LoggingLevel.Debug);

                return false;
            }
        }

        /// <summary>
        /// compiled true counts a cache miss, and false counts a hit.
        /// </summary>
        private static void CountCacheUse(SqlExecutionStep sqlExecutionStep, bool compiled)
        {
            sqlExecutionStep.Counters.Increment(compiled ? SqlExecutionCounterKind.ExpressionCacheMisses : SqlExecutionCounterKind.ExpressionCacheHits);
        }

        /// <summary>
        /// Factory used by ParseWhere. It captures the source text, optionally traces the debug
        /// view, compiles through CompileProjection, and wraps the result in a new entry with a
        /// fresh id, origin "ParseWhere" and the rebinding delegate.
        /// </summary>
        private ExpressionToProjectionCacheEntry GetCompiledCode(GlobalState owner, ExecutionOptions executionOptions, SqlEngine sqlEngine, IParseTree expression, LambdaExpression lambdaExpression, string precompiledLambdaExpressionCacheKey, Type exprType, bool isConstant, bool? result, bool? isNullable, bool usesFields, DatabaseColumn[] fieldsUsed, object[] liftedValues)
        {
            string originalText;

            if (expression is ParserRuleContext expressionWithText)
            {
                var startIndex = expressionWithText.Start.StartIndex;
                var endIndex = expressionWithText.Stop.StopIndex;

                // The Antlr interval is inclusive, so the text runs from the first character of
                // the start token through the last character of the stop token, exactly as written
                // in the input.
                originalText = expressionWithText.Start.InputStream.GetText(new Antlr4.Runtime.Misc.Interval(startIndex, endIndex));
            }
            else
            {
                throw new DraritixSystemException(owner, executionOptions, "itgensql584", "Unexpected expression type '" + expression.GetType().FullName + ".");
            }

            // Tracing happens only on a miss, because this method runs inside the cache factory.
            if (DraritixTrace.GetAddSqlPerformanceInfoToTrace(owner, executionOptions))
            {
                var expressionString = lambdaExpression.GetDebugView();

                DraritixTrace.WriteLine(owner, executionOptions, $"Compile where clause with length {expressionString?.Length:N0} into cache slot '{precompiledLambdaExpressionCacheKey}': {expressionString}", "itgensql596", LoggingLevel.Debug, null, null, null, expressionString?.Length);
            }

            // projectionOfValues is null unless a parameterized compilation took place.
            var compiled =
                  CompileProjection(lambdaExpression, liftedValues, out var compiledExpression, out var projectionOfValues);

            return new ExpressionToProjectionCacheEntry
            (
                  owner
                , sqlEngine.z_.NewId
                , precompiledLambdaExpressionCacheKey
                , originalText
                , "ParseWhere"
                , new ProjectionMeta
                  (
                        compiled
                      , compiledExpression
                      , exprType
                      , isConstant
                      , result
                      , isNullable
                      , usesFields
                      , fieldsUsed
                  )
                , e => e.GetDebugView()
            )
            {
                ProjectionOfValues = projectionOfValues
            };
        }
        #endregion
        #region Parse IParseTree

        /// <summary>
        /// Replays a remembered node variant when its questions still get the same answers.
        /// Otherwise Transform builds the lambda under a recorder, the compiled delegate is fetched
        /// or created by key, and the node is stored when all recorded answers allow it. The out
        /// values come either from the variant or from Transform.
        /// </summary>
        public ProjectionMeta ParseWhere(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, SqlEngine sqlEngine, IParseTree expression,
            out QueryObject queryObject,
            out bool simpleFiltersOnly,
            out FieldEqualityComparisons fieldEqualityComparisons)
        {
            LambdaExpression lambdaExpression = null;

            try
            {
                var _ = new[] { typeof(DraritixSQL.ExpressionContext) };

                // This check runs before any cache lookup, so replays pass through it as well.
                DiscretionGuard.CheckCondition(owner, executionOptions, sqlExecutionStep, SymbolTable, expression);

                // A null node key means this where clause is neither replayed nor stored, but it
                // still uses the shared compiled entries.
                var nodeKey = GetNodeKey(sqlEngine);

                // Replay needs three things: a variant with answered fields, the used columns
                // rebuilt from them, and the equality comparisons rebuilt from them. Any failure
                // falls through to a fresh compile.
                if (nodeKey.HasValue && ExpressionNodeCache.Find(owner, executionOptions, sqlExecutionStep, this, expression, 2, nodeKey.Value, out var whereAnsweredFields) is { } whereVariant && whereAnsweredFields is not null
                     && TryGetFieldsUsed(whereVariant, whereAnsweredFields, out var whereFieldsUsedAnswered)
                     && TryGetFieldEqualityComparisons(whereVariant, whereAnsweredFields, out var whereFieldEqualityComparisons))
                {
                    // The stored query object is cloned on each replay, so callers never share one
                    // instance.
                    queryObject            = whereVariant.QueryObjectTemplate?.Clone(owner, executionOptions);
                    simpleFiltersOnly      = whereVariant.SimpleFiltersOnly;
                    fieldEqualityComparisons = whereFieldEqualityComparisons;

                    UseRemembered(sqlExecutionStep, whereVariant);

                    // The variant's Data stands in when there is no query object, the same way the
                    // boolean result does on the fresh path.
                    return new ProjectionMeta(whereVariant.Entry.ProjectionMeta.Projection, whereVariant.Entry.ProjectionMeta.Expression, whereVariant.Entry.ProjectionMeta.ExpressionType, whereVariant.IsConstant, queryObject ?? (object)whereVariant.Data, whereVariant.IsNullable, whereVariant.UsesFields, whereFieldsUsedAnswered);
                }

                // A recorder exists only when the node could be remembered. Assigning it to the
                // field makes every callback from Transform record into it.
                var whereRecorder = nodeKey.HasValue ? new ExpressionNodeCache.Recorder() : null;
                var whereGroup = whereRecorder?.Enter();

                // While this field is set, IsPSqlVariable, LookupSymbol and the other callbacks
                // record their questions into this clause's recorder.
                recorder = whereRecorder;

                Type exprType;
                bool isConstant;
                bool? result;
                bool? isNullable;
                bool usesFields;
                DatabaseColumn[] fieldsUsed;

                try
                {
                    lambdaExpression = Transform.ParseWhere(owner, executionOptions, sqlExecutionStep, expression, out exprType, out queryObject, out isConstant, out result, out simpleFiltersOnly, out fieldEqualityComparisons, out isNullable, out usesFields, out fieldsUsed);
                }
                finally
                {
                    // Cleared in finally, so no later callback records into this node, even after
                    // a failed parse, and Leave always pairs with Enter.
                    recorder = null;

                    if (whereRecorder is not null)
                    {
                        ExpressionNodeCache.Recorder.Leave(whereGroup);
                    }
                }

                // Must follow Transform, because it inspects the finished lambda, and precede
                // GetCacheKey, which fills the list.
                var whereLiftedValues     = GetLiftedValuesCollector(nodeKey, lambdaExpression);
                // Origin 'W' and a null field list: where keys never include the used columns.
                var precompiledLambdaExpressionCacheKey = GetCacheKey(owner, executionOptions, lambdaExpression, 'W', null, isNullable, whereLiftedValues, out var whereKeyStructure);

                var whereValuesArray = ToLiftedValuesArray(whereLiftedValues);

                // Unlike the other two parse methods, an empty key is rejected here as well as a
                // null one.
                if (string.IsNullOrEmpty(precompiledLambdaExpressionCacheKey))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgensql715", "Could not determine cache key.");
                }

                // Stays true unless the factory below runs.
                var cacheHit = true;

                var entry = GetOrAddVerified
                (
                      owner
                    , executionOptions
                    , sqlEngine
                    , precompiledLambdaExpressionCacheKey
                    , whereKeyStructure,
                      k =>
                      { 
                          cacheHit = false;

                          return GetCompiledCode(owner, executionOptions, sqlEngine, expression, lambdaExpression, precompiledLambdaExpressionCacheKey, exprType, isConstant, result, isNullable, usesFields, fieldsUsed, whereValuesArray); 
                      }
                );

                // Usage is registered on the entry whether it was found or just created.
                entry.RegisterUsage();

                CountCacheUse(sqlExecutionStep, cacheHit == false);

                // With lifted values, the expression and type come from this call's tree and
                // exprType, since the shared entry holds the parameterized tree. The data slot
                // carries queryObject, or else the boolean result.
                var projectionMeta =
                    new ProjectionMeta
                    (
                          GetProjection(entry, lambdaExpression, whereValuesArray)
                        , whereValuesArray is null ? entry.ProjectionMeta.Expression : lambdaExpression
                        , whereValuesArray is null ? entry.ProjectionMeta.ExpressionType : exprType
                        , isConstant
                        , queryObject ?? (object)result
                        , isNullable
                        , usesFields
                        , fieldsUsed
                    );

                // Stored only when no question forbade it, the query object and every constant are
                // sharable, and both fieldsUsed and the equality comparisons map onto recorded
                // questions.
                if (whereRecorder is { IsReusable: true } && nodeKey.HasValue
                    && (queryObject is null || ExpressionNodeCache.IsSharableQueryObject(queryObject))
                    && ExpressionNodeCache.HoldsSharableConstantsOnly(lambdaExpression, this.manager))
                {
                    var whereQuestions = whereRecorder.GetQuestions();

                    if (TryGetFieldsUsedQuestions(whereQuestions, fieldsUsed, out var whereFieldsUsedQuestions)
                        && TryGetFieldEqualityQuestions(whereQuestions, fieldEqualityComparisons, out var whereFieldEqualityQuestions))
                    {
                        // The same number 2 is passed to Find above. The query object is cloned
                        // again, so the variant owns its copy. The -1 is the value ParseExpression
                        // fills with the question index of a column answer.
                        ExpressionNodeCache.Store(expression, new ExpressionNodeCache.Variant
                        (
                              2
                            , (ExpressionNodeCache.Key)nodeKey
                            , whereQuestions
                            , whereRecorder.GetSimplificationsApplied()
                            , GetNodeEntry(owner, entry, projectionMeta, whereValuesArray)
                            , exprType
                            , isConstant
                            , result
                            , isNullable
                            , usesFields
                            , whereFieldsUsedQuestions
                            , false
                            , simpleFiltersOnly
                            , -1
                            , queryObject?.Clone(owner, executionOptions)
                            , whereFieldEqualityQuestions
                            , fieldEqualityComparisons?.FiltersComplete ?? false
                        ));
                    }
                }

                return projectionMeta;
            }
            catch (Exception exception)
            {
                // Adds the lambda's debug view and the clause's original text to the exception's
                // Data, keeping existing values, then rethrows with the original stack.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-parse-where-debug-view", lambdaExpression.GetDebugView(), false);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-parse-where-clause", expression.GetOriginalText(), false);

                throw;
            }
        }

        /// <summary>
        /// Parses an expression for value extraction and compiles it, reusing a cached compilation when possible.
        /// </summary>
        public ProjectionMeta ParseExpression(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, SqlEngine sqlEngine, IParseTree expression)
        {
            // Checked before the try, so the catch block below always has an expression to
            // describe.
            if (expression == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgensql320", "Missing expression to parse.");
            }

            LambdaExpression lambdaExpression = null;

            try
            {
                var _ = new[] { typeof(DraritixSQL.ExpressionContext) };

                var nodeKey = GetNodeKey(sqlEngine);

                // Replay here only needs answered fields. The used columns are taken unchanged
                // from the remembered meta, not rebuilt.
                if (nodeKey.HasValue && ExpressionNodeCache.Find(owner, executionOptions, sqlExecutionStep, this, expression, 1, nodeKey.Value, out var answeredFields) is { } expressionVariant && answeredFields is not null)
                {
                    UseRemembered(sqlExecutionStep, expressionVariant);

                    var rememberedMeta = expressionVariant.Entry.ProjectionMeta;

                    // The remembered meta supplies everything except data and IsLocalMoment, which
                    // come from the variant. The variant receives the re-answered columns, so a
                    // column stored by index can be taken from the current state.
                    return new ProjectionMeta(rememberedMeta.Projection, rememberedMeta.Expression, rememberedMeta.ExpressionType, rememberedMeta.IsConstant, expressionVariant.GetData(answeredFields), rememberedMeta.IsNullable, rememberedMeta.UsesFields, rememberedMeta.FieldsUsed)
                    {
                        IsLocalMoment = expressionVariant.IsLocalMoment
                    };
                }

                // Recording works as in ParseWhere: the field is set for the duration of
                // Transform.ParseExpression and cleared in finally.
                var group = nodeKey.HasValue ? new ExpressionNodeCache.Recorder() : null;
                var enteredGroup = group?.Enter();

                recorder = group;

                Type exprType;
                bool isConstant;
                object data;
                bool? isNullable;
                bool usesFields;
                DatabaseColumn[] fieldsUsed;
                bool isLocalMoment;

                try
                {
                    lambdaExpression = Transform.ParseExpression(owner, executionOptions, sqlExecutionStep, expression, out exprType, out isConstant, out data, out isNullable, out usesFields, out fieldsUsed, out isLocalMoment);
                }
                finally
                {
                    recorder = null;

                    if (group is not null)
                    {
                        ExpressionNodeCache.Recorder.Leave(enteredGroup);
                    }
                }

                // As in ParseWhere, the lifted list must exist before the key is computed and is
                // read only afterwards.
                var liftedValues = GetLiftedValuesCollector(nodeKey, lambdaExpression);
                // Origin 'E', and fields are always passed, as an empty array when null. Without
                // lifting, expressions that differ only in source columns therefore get different
                // keys.
                var precompiledLambdaExpressionCacheKey = GetCacheKey(owner, executionOptions, lambdaExpression, 'E', fieldsUsed ?? Array.Empty<DatabaseColumn>(), isNullable, liftedValues, out var keyStructure);

                if (precompiledLambdaExpressionCacheKey == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgensql896", "Missing cache key.");
                }

                var valuesArray = ToLiftedValuesArray(liftedValues);
                var cacheHit    = true;

                var entry = GetOrAddVerified
                (
                      owner
                    , executionOptions
                    , sqlEngine
                    , precompiledLambdaExpressionCacheKey
                    , keyStructure,
                      k =>
                      {
                          // Everything below runs only when an entry has to be created, so source
                          // text capture and tracing cost nothing on a hit.
                          cacheHit = false;

                          // Same inclusive Antlr interval as in GetCompiledCode. A tree that is
                          // not a ParserRuleContext throws, but only on a miss.
                          var originalText = expression is ParserRuleContext expressionWithText
                              ? expressionWithText.Start.InputStream.GetText(new Antlr4.Runtime.Misc.Interval(expressionWithText.Start.StartIndex, expressionWithText.Stop.StopIndex))
                              : throw new DraritixSystemException(owner, executionOptions, "itgensql585", "Unexpected expression type '" + expression.GetType().FullName + ".");

                          if (DraritixTrace.GetAddSqlPerformanceInfoToTrace(owner, executionOptions))
                          {
                              var expressionString = lambdaExpression.GetDebugView();

                              DraritixTrace.WriteLine(owner, executionOptions, $"Compile expression with length {expressionString?.Length:N0} into cache slot '{precompiledLambdaExpressionCacheKey}': {expressionString}", "itgensql597", LoggingLevel.Debug, null, null, null, expressionString?.Length);
                          }

                          var compiled =
                              CompileProjection(lambdaExpression, valuesArray, out var compiledExpression, out var projectionOfValues);

                          return new ExpressionToProjectionCacheEntry
                          (
                                owner
                              , sqlEngine.z_.NewId
                              , precompiledLambdaExpressionCacheKey
                              , originalText
                              , "ParseExpression"
                              , new ProjectionMeta
                                (
                                      compiled
                                    , compiledExpression
                                    , exprType
                                    , isConstant
                                    , data
                                    , isNullable
                                    , usesFields
                                    , fieldsUsed
                                )
                              , e => e.GetDebugView()
                          )
                          {
                              ProjectionOfValues = projectionOfValues
                          };
                      }
                );

                entry.RegisterUsage();

                CountCacheUse(sqlExecutionStep, cacheHit == false);

                // Without values, the shared meta is reused as it is. With values, a new meta
                // carries this call's tree, type and data.
                var projectionMeta =
                    valuesArray is null ? entry.ProjectionMeta
                    : new ProjectionMeta(GetProjection(entry, lambdaExpression, valuesArray), lambdaExpression, exprType, isConstant, data, isNullable, usesFields, fieldsUsed);

                // A variant is stored only when the recorder stayed reusable and all constants are
                // sharable.
                if (group is { IsReusable: true } && nodeKey.HasValue && ExpressionNodeCache.HoldsSharableConstantsOnly(lambdaExpression, this.manager))
                {
                    var expressionQuestions = group.GetQuestions();
                    // When data is a column that answered a recorded question, its index is kept
                    // instead of the column object, so a replay can take the column current at
                    // that time.
                    var answer = data is DatabaseColumn answeredField ? GetQuestionAnswering(expressionQuestions, answeredField) : -1;

                    // Otherwise the data value itself must be sharable. For example, a column no
                    // question answered, carried as data, prevents storing.
                    if (answer >= 0 || ExpressionNodeCache.IsSharableValue(data))
                    {
                        // Data is stored as null when an index is kept. The null values stand for
                        // where-only content: no field questions, query object or equality
                        // questions.
                        ExpressionNodeCache.Store(expression, new ExpressionNodeCache.Variant
                        (
                              1
                            , (ExpressionNodeCache.Key)nodeKey
                            , expressionQuestions
                            , group.GetSimplificationsApplied()
                            , GetNodeEntry(owner, entry, projectionMeta, valuesArray)
                            , exprType
                            , isConstant
                            , answer >= 0 ? null : data
                            , isNullable
                            , usesFields
                            , null
                            , isLocalMoment
                            , false
                            , answer
                            , null
                            , null
                            , false
                        ));
                    }
                }

                // data and IsLocalMoment always come from this call, even when the shared meta was
                // created by another expression with the same key.
                return new ProjectionMeta(projectionMeta.Projection, projectionMeta.Expression, projectionMeta.ExpressionType, projectionMeta.IsConstant, data, projectionMeta.IsNullable, projectionMeta.UsesFields, projectionMeta.FieldsUsed)
                {
                    IsLocalMoment = isLocalMoment
                };
            }
            catch (Exception exception)
            {
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-parse-expression-debug-view", lambdaExpression.GetDebugView(), false);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-parse-expression-EXPRESSION", expression.GetOriginalText(), false);

                throw;
            }
        }
        #endregion

        #region Parse PSQL variable
        /// <summary>
        /// Compiles the expression which reads the value of a PSQL variable into a projection, reusing a cached
        /// compilation when possible.
        /// </summary>
        public ProjectionMeta ParsePSqlVariableGetExpression(
                GlobalState          owner
            , ExecutionOptions     executionOptions
            , SqlExecutionStep     sqlExecutionStep
            , IProviderManager     manager
            , SqlEngine            sqlEngine
            , PSqlVariable         pSqlVariable
        )
        {
            // Checked before the try, so the catch block below never sees a missing variable.
            if (pSqlVariable == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgensql358", "Missing expression to parse.");
            }

            LambdaExpression lambdaExpression = default(LambdaExpression);

            try
            {
                var _ = new[] { typeof(DraritixSQL.ExpressionContext) };

                // The variable supplies a ready expression tree, so no parse or recording takes
                // place here. A constant tree also yields isConstant and its value as data.
                var expression = pSqlVariable.GetExpression;

                bool isConstant;
                object data;

                if (expression is ConstantExpression constantExpression)
                {
                    // Get the value of the constant expression

                    isConstant = true;
                    data = constantExpression.Value;
                }
                else
                {
                    isConstant = false;
                    data = null;
                }

                var sqlContext = DataUtility.GetSqlContext
                                  (owner, executionOptions, "LambaExpressionForPsql", pSqlVariable.QualifiedName);

                // The body is converted to object by Coerce.ConvertToObject before it becomes the
                // Projection body. The parameter order must match the Projection delegate, or
                // Expression.Lambda throws an ArgumentException.
                lambdaExpression = Expression.Lambda<Projection>
                (
                      Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, expression)
                    , sqlContext
                    , new ParameterExpression[]
                      {
                            TransformToExpression.OwnerParameterExpression
                          , TransformToExpression.ExecutionOptionsParameterExpression
                          , TransformToExpression.SqlExecutionStepParameterExpression
                          , TransformToExpression.SparseArrayPoolParameterExpression
                          , TransformToExpression.QueryStateParameterExpression
                          , TransformToExpression.RowParameterExpression
                          , ExpressionParameters.PSqlVariableRow
                          , ExpressionParameters.OldNewTriggerFields
                          , ExpressionParameters.OldTriggerRow
                          , ExpressionParameters.NewTriggerRow
                          , ExpressionParameters.SourceTriggerFields
                          , ExpressionParameters.SourceTriggerRow
                      }
                );

                // Origin 'P', with no fields, no nullability and no lifting, so any constant stays
                // in the tree and, for the textual fallback, in the debug view.
                var precompiledLambdaExpressionCacheKey = GetCacheKey(owner, executionOptions, lambdaExpression, 'P', null, null, null, out var keyStructure);

                if (precompiledLambdaExpressionCacheKey == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgensql897", "Missing cache key.");
                }

                var cacheHit = true;

                var entry = GetOrAddVerified
                (
                      owner
                    , executionOptions
                    , sqlEngine
                    , precompiledLambdaExpressionCacheKey
                    , keyStructure,
                      k =>
                      {
                          cacheHit = false;

                          var originalText = pSqlVariable.QualifiedName;

                          if (DraritixTrace.GetAddSqlPerformanceInfoToTrace(owner, executionOptions))
                          {
                              var expressionString = lambdaExpression.GetDebugView();

                              DraritixTrace.WriteLine(owner, executionOptions, $"Compile PSQL variable expression with length {expressionString?.Length:N0} into cache slot '{precompiledLambdaExpressionCacheKey}': {expressionString}",
                                  "itgensql598", LoggingLevel.Debug, null, null, null, expressionString?.Length);
                          }

                          // Compiled directly, not through CompileProjection, so neither tiered
                          // compilation nor value rebinding applies. Nullability is unknown and
                          // usesFields is false.
                          return new ExpressionToProjectionCacheEntry
                          (
                                owner
                              , sqlEngine.z_.NewId
                              , precompiledLambdaExpressionCacheKey
                              , originalText
                              , "ParsePSqlVariableGetExpression"
                              , new ProjectionMeta
                                (
                                    (Projection)lambdaExpression.Compile(),
                                    lambdaExpression,
                                    expression.Type,
                                    isConstant,
                                    data,
                                    null,
                                    false,
                                    null
                                )
                              , e => e.GetDebugView()
                          );
                      }
                );

                entry.RegisterUsage();

                CountCacheUse(sqlExecutionStep, cacheHit == false);

                // The entry's meta is returned as it is, with no per-call copy, unlike
                // ParseExpression.
                return
                    entry.ProjectionMeta;
            }
            catch (Exception exception)
            {
                // Only the debug view is attached, because there is no parse tree whose source
                // text could be added.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-sql-parse-psql-variable-get-expression-debug-view", lambdaExpression.GetDebugView(), false);

                throw;
            }
        }
        #endregion

        /// <summary>
        /// Collects the date and time constants of an expression tree.
        /// </summary>
        private sealed class DateTimeConstantCollector :
            ExpressionVisitor
        {
            /// <summary>
            /// Null until the first date or time constant is met, and GetCacheKeyText appends only
            /// when it is not null. Constants are appended in visiting order.
            /// </summary>
            internal StringBuilder Constants { get; private set; }

            protected override Expression VisitConstant(ConstantExpression node)
            {
                DateTime dateTimeCheckpoint;

                // For example, a Utc DateTime appends its ticks, '/', 1 and ';'. Kind is included,
                // so values with the same ticks but different kinds give different keys.
                if (node.Value is DateTime dateTimeConstant)
                {
                    dateTimeCheckpoint = dateTimeConstant;

                    (Constants ??= new StringBuilder())
                        .Append(dateTimeCheckpoint.Ticks.ToString(CultureInfo.InvariantCulture))
                        .Append('/')
                        .Append((int)dateTimeCheckpoint.Kind)
                        .Append(';');
                }
                else if (node.Value is DateTimeOffset dateTimeOffsetConstant)
                {
                    // The offset ticks are written too. For example, one hour is 36000000000
                    // ticks, so the same ticks at +01:00 and at +00:00 give different keys.
                    var dateTimeOffsetCheckpoint = dateTimeOffsetConstant;

                    (Constants ??= new StringBuilder())
                        .Append(dateTimeOffsetCheckpoint.Ticks.ToString(CultureInfo.InvariantCulture))
                        .Append('+')
                        .Append(dateTimeOffsetCheckpoint.Offset.Ticks.ToString(CultureInfo.InvariantCulture))
                        .Append(';');
                }

                // The node is returned unchanged, because the visitor only collects and never
                // rewrites.
                return node;
            }

            /// <summary>
            /// The base handling visits children through VisitChildren, which throws for a node
            /// that cannot reduce. Such nodes are therefore returned unvisited, and constants
            /// inside them are not collected.
            /// </summary>
            protected override Expression VisitExtension(Expression node)
            {
                if (!node.CanReduce)
                {
                    // Extensions which can not be reduced are left as they are.

                    return node;
                }

                return
                    base.VisitExtension(node);
            }
        }
    }
}
