/*
 * Turns SQL calls to random text, random blob, rank and the regexp functions (instr, replace,
 * substr, like, count) into LINQ expression trees for the visitor. Each handler calls
 * CheckIsLicensed with a feature key, then checks the argument count against a minimum and
 * maximum. It then builds Expression.Call on a stored MethodInfo, whose leading arguments are the
 * shared owner and execution-options parameter expressions. The regexp handlers can instead run
 * the function once during translation when their arguments are constants. Every handler returns
 * the same four-part tuple: expression, optional conditional override, folded constant, and a flag
 * that is false only when a constant was folded.
 */
#nullable enable
using System;
using System.Linq;
using System.Linq.Expressions;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1
{
    internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
    {
        /// <summary>
        /// Handles the two-argument random text function by building a call to
        /// randomTextMethodInfo, with the first argument coerced to Int32 and the second to string.
        /// The result is never folded to a constant.
        /// </summary>
        private (Expression enhancedExpression, bool? conditionalOverride, object constantValue, bool dynamicExpression) HandleFunctionRandomText(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , IProviderManager manager
            , ExpressionAndFilter[] expressionAndFilters
            , Expression[] expressions
            , string sqlFunctionLowerCase)
        {

            // Stays null for the whole method; only the regexp handlers set it, and only when they
            // fold a constant.
            object? constantValue = default;
            // True tells the caller the expression depends on run-time parameters rather than
            // being a fixed value; this handler never changes it.
            var dynamicExpression = true;

            // The licence check runs before the argument-count check, so both run before any
            // argument is touched.
            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_random_blob", sqlFunctionLowerCase);

            // Exactly two arguments are allowed (minimum 2, maximum 2). The indexes 0 and 1 used
            // below assume this range, because a shorter array would throw
            // IndexOutOfRangeException.
            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner
                , executionOptions
                , queryState.Manager
                , "itgenttn473"
                , expressions
                , 2
                , 2
                , sqlFunctionLowerCase);

            // The argument list must match randomTextMethodInfo in count, order and type, or
            // Expression.Call throws ArgumentException. The owner and execution options come from
            // the shared parameter expressions, not from the local values passed to this method.
            Expression enhancedExpression =
                System.Linq.Expressions.Expression.Call(
                    randomTextMethodInfo,
                    TransformToExpression.OwnerParameterExpression,
                    TransformToExpression.ExecutionOptionsParameterExpression,
                    Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[0]),
                    Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1])
                );

            // The conditional override is returned as null, unlike rank, which returns false.
            return (enhancedExpression, default(bool?), constantValue, dynamicExpression);
        }


        /// <summary>
        /// Handles the one-argument random blob function by building a call to randomBlobMethodInfo
        /// with its single argument coerced to Int32. Like random text, it is always dynamic and
        /// never folded.
        /// </summary>
        private (Expression enhancedExpression, bool? conditionalOverride, object constantValue, bool dynamicExpression) HandleFunctionRandom_blob(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , IProviderManager manager
            , ExpressionAndFilter[] expressionAndFilters
            , Expression[] expressions
            , string sqlFunctionLowerCase)
        {

            // Never assigned in this handler, so the returned constant is always null.
            object? constantValue = default;
            var dynamicExpression = true;

            // Uses the random blob feature key for the licence check.
            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_random_blob", sqlFunctionLowerCase);

            // Exactly one argument is allowed. The only index read below is 0, which this range
            // guarantees.
            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner
                , executionOptions
                , queryState.Manager
                , "itgenttn474"
                , expressions
                , 1
                , 1
                , sqlFunctionLowerCase);

            // Unlike rank and the regexp calls, no execution-step parameter is passed, so
            // randomBlobMethodInfo must take exactly owner, execution options and the Int32
            // argument.
            Expression enhancedExpression =
                System.Linq.Expressions.Expression.Call(
                    randomBlobMethodInfo,
                    TransformToExpression.OwnerParameterExpression,
                    TransformToExpression.ExecutionOptionsParameterExpression,
                    Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[0]));

            // Returns the dynamic call with a null override and null constant.
            return (enhancedExpression, default(bool?), constantValue, dynamicExpression);
        }


        /// <summary>
        /// Handles rank with one or two arguments. It builds a call to rankMethodInfo that also
        /// receives the execution step and the query state parameter expressions, and reports any
        /// failure while building as a ValidationException.
        /// </summary>
        private (Expression enhancedExpression, bool? conditionalOverride, object constantValue, bool dynamicExpression) HandleFunctionRank(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , IProviderManager manager
            , ExpressionAndFilter[] expressionAndFilters
            , Expression[] expressions
            , string sqlFunctionLowerCase)
        {

            // Rank is never folded, so the returned constant stays null.
            object? constantValue = default;
            // Stays true because rank is always computed at run time.
            var dynamicExpression = true;

            // Uses the rank feature key for the licence check.
            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_rank", sqlFunctionLowerCase);

            // Allows one or two arguments. A second argument is optional, and its absence is
            // handled when expr2 is built.
            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner
                , executionOptions
                , queryState.Manager
                , "itgenttn475"
                , expressions
                , 1
                , 2
                , sqlFunctionLowerCase);

            // Assigned only inside the try block; the catch always throws, so the value is
            // definitely assigned when the return is reached.
            Expression enhancedExpression;
            // Covers both the coercions and Expression.Call, so a type mismatch from either is
            // reported through the same translated validation error.
            try
            {
                // The first argument is coerced to object, so rank takes a value of any type here.
                var expr1 = Coerce.ConvertToObject(owner, executionOptions, sqlExecutionStep, expressions[0]);
                // With one argument, the second slot becomes a typed empty-string constant. For
                // example, a rank call with only a value gets expr2 = Constant("") rather than
                // null.
                Expression expr2 = expressions.Length == 1
                    ? System.Linq.Expressions.Expression.Constant(string.Empty, typeof(string))
                    : Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]);
                // The query state parameter expression is passed as the fourth argument, after
                // owner, execution options and execution step.
                var expr3 = TransformToExpression.QueryStateParameterExpression;
                // The array order (owner, options, step, query state, value, string) must match
                // rankMethodInfo's parameters exactly.
                enhancedExpression =
                    System.Linq.Expressions.Expression.Call(
                        rankMethodInfo,
                        new System.Linq.Expressions.Expression[]
                        {
                    TransformToExpression.OwnerParameterExpression,
                    TransformToExpression.ExecutionOptionsParameterExpression,
                    TransformToExpression.SqlExecutionStepParameterExpression,
                    expr3,
                    expr1,
                    expr2
                        });
            }
            catch (Exception underlyingException)
            {
                // Wraps the underlying exception under the code itgenttn226. The user message is
                // the translated text for the ttn226 key, with the lower-cased function name
                // filled in by FormatSafe.
                throw new ValidationException(
                    owner
                    , executionOptions
                    , "itgenttn226"
                    , ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn226_user_message_par1")
                        .FormatSafe(sqlFunctionLowerCase)
                    , null
                    , null
                    , null
                    , underlyingException
                    , false
                    , default(Guid?)
                    , default(bool?)
                    , null
                    , null
                    , default(Guid?)
                    , null
                    , null
                    , null
                    , null
                    , null
                    , null
                    , null
                    , null);
            }

            // Rank is the only handler here that returns an explicit false override; all the
            // others return null.
            var conditionalOverride = false;

            // Returns the run-time call, the false override, a null constant and the dynamic flag
            // true.
            return (enhancedExpression, conditionalOverride, constantValue, dynamicExpression);
        }


        /// <summary>
        /// Handles regexp instr with two to six arguments. It either evaluates RegexpInstr during
        /// translation and returns an Int32? constant, or builds a call to regexpInstrMethodInfo.
        /// Missing optional arguments are filled with defaults in both paths: position 1,
        /// occurrence 1, return option 0 and empty match options.
        /// </summary>
        private (Expression enhancedExpression, bool? conditionalOverride, object constantValue, bool dynamicExpression) HandleFunctionRegexp_instr(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , IProviderManager manager
            , ExpressionAndFilter[] expressionAndFilters
            , Expression[] expressions
            , string sqlFunctionLowerCase)
        {

            // Set only in the folding branch, where it holds RegexpInstr's result.
            object? constantValue = default;
            // Switched to false only when the folding branch runs.
            var dynamicExpression = true;

            // Uses the regexp instr feature key for the licence check.
            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_regexp_instr", sqlFunctionLowerCase);

            // Allows two to six arguments, which matches the highest index read below, 5.
            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner
                , executionOptions
                , queryState.Manager
                , "itgenttn056"
                , expressions
                , 2
                , 6
                , sqlFunctionLowerCase);

            // Assigned in both branches of the if below.
            System.Linq.Expressions.Expression enhancedExpression;

            // Used as the type of the folded constant. Expression.Constant requires the value to
            // be null or a boxed Int32 here, or it throws ArgumentException.
            var enhancedDax = typeof(Int32?);

            // When this condition holds, every argument it inspects is a ConstantExpression, so
            // the casts in the branch are valid and the function runs once now instead of at run
            // time.
            if (expressions.Length >= 2
                && expressions.Length < 7
                && expressions[0] is ConstantExpression
                && expressions.Length == 2
                && expressions[1] is ConstantExpression
                && (expressions.Length == 2 || expressions[2] is ConstantExpression)
                && (expressions.Length == 2 || expressions[3] is ConstantExpression)
                && (expressions.Length == 2 || expressions[4] is ConstantExpression)
                && (expressions.Length == 2 || expressions[5] is ConstantExpression))
            {
                // In this branch, the first argument is read as the pattern and the second as the
                // source. They are passed to RegexpInstr in that order.
                var pattern = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);
                var source = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[1]).Value);
                // Position defaults to 1 when there is no third argument.
                Int32? position = expressions.Length > 2 ? DataUtility.ConvertToInt32(owner, executionOptions, ((ConstantExpression)expressions[2]).Value) : 1;
                // Occurrence defaults to 1 when there is no fourth argument.
                Int32? occurrence = expressions.Length > 3 ? DataUtility.ConvertToInt32(owner, executionOptions, ((ConstantExpression)expressions[3]).Value) : 1;
                // The return option defaults to 0 when there is no fifth argument.
                Int32? returnOption = expressions.Length > 4 ? DataUtility.ConvertToInt32(owner, executionOptions, ((ConstantExpression)expressions[4]).Value) : 0;

                // Match options default to the empty string when there is no sixth argument.
                var matchOptions = expressions.Length > 5 ? DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[5]).Value) : string.Empty;

                // Evaluates the function during translation, using the manager held in queryState
                // rather than the manager parameter.
                constantValue = RegexpInstr(owner, executionOptions, sqlExecutionStep, queryState.Manager, pattern, source, position, occurrence, returnOption, matchOptions);
                // Produces a typed constant so the caller sees Int32? whether or not folding
                // happened.
                enhancedExpression = System.Linq.Expressions.Expression.Constant(constantValue, enhancedDax);
                // Marks the result as fixed so the caller can treat it as a constant.
                dynamicExpression = false;
            }
            else
            {
                // In the dynamic path, the first two arguments are coerced to string and passed
                // through in order.
                Expression expr0 = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
                Expression expr1 = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]);
                // A missing position becomes Constant(1, Int32?), the same type the coerced
                // argument would have in the call.
                Expression expr2 = expressions.Length > 2 ? Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[2]) : System.Linq.Expressions.Expression.Constant(1, typeof(Int32?));
                // A missing occurrence likewise defaults to 1.
                Expression expr3 = expressions.Length > 3 ? Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[3]) : System.Linq.Expressions.Expression.Constant(1, typeof(Int32?));
                // A missing return option defaults to 0, matching the folding branch.
                Expression expr4 = expressions.Length > 4 ? Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[4]) : System.Linq.Expressions.Expression.Constant(0, typeof(Int32?));
                // Missing match options become an empty string constant.
                Expression expr5 = expressions.Length > 5 ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[5]) : System.Linq.Expressions.Expression.Constant(string.Empty, typeof(string));
                // The manager is embedded as a constant in the tree, so the built expression keeps
                // a reference to the same queryState.Manager object. The ten arguments must match
                // regexpInstrMethodInfo in order and type.
                enhancedExpression =
                    System.Linq.Expressions.Expression.Call(
                        regexpInstrMethodInfo,
                        new System.Linq.Expressions.Expression[]
                        {
                            TransformToExpression.OwnerParameterExpression,
                            TransformToExpression.ExecutionOptionsParameterExpression,
                            TransformToExpression.SqlExecutionStepParameterExpression,
                            System.Linq.Expressions.Expression.Constant(queryState.Manager),
                            expr0,
                            expr1,
                            expr2,
                            expr3,
                            expr4,
                            expr5
                        });
            }

            // The override is null. The constant is filled in only if folding ran, and the flag is
            // false in that case.
            return (enhancedExpression, default(bool?), constantValue, dynamicExpression);
        }


        /// <summary>
        /// Handles regexp replace with two to six arguments. It returns either a folded string
        /// constant from RegexpReplace or a call to regexpReplaceMethodInfo. The defaults are
        /// replacement "", occurrence 1, position 0 and options "".
        /// </summary>
        private (Expression enhancedExpression, bool? conditionalOverride, object constantValue, bool dynamicExpression) HandleFunctionRegexp_replace(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , IProviderManager manager
            , ExpressionAndFilter[] expressionAndFilters
            , Expression[] expressions
            , string sqlFunctionLowerCase)
        {

            // Holds RegexpReplace's result only when the folding branch runs.
            object? constantValue = default;
            var dynamicExpression = true;

            // Uses the regexp replace feature key for the licence check.
            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_regexp_replace", sqlFunctionLowerCase);

            // Allows two to six arguments, covering indexes 0 through 5.
            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner
                , executionOptions
                , queryState.Manager
                , "itgenttn057"
                , expressions
                , 2
                , 6
                , sqlFunctionLowerCase);

            Expression enhancedExpression;

            // The folded value is typed as string, so a null result from RegexpReplace is still
            // accepted by Expression.Constant.
            var enhancedDax = typeof(string);

            // Same constant-argument test as regexp instr. When it passes, the casts in the branch
            // are valid.
            if (expressions.Length >= 2
                && expressions.Length < 7
                && expressions[0] is ConstantExpression
                && expressions.Length == 2
                && expressions[1] is ConstantExpression
                && (expressions.Length == 2 || expressions[2] is ConstantExpression)
                && (expressions.Length == 2 || expressions[3] is ConstantExpression)
                && (expressions.Length == 2 || expressions[4] is ConstantExpression)
                && (expressions.Length == 2 || expressions[5] is ConstantExpression))
            {
                // Here the first argument is the source and the second the pattern, the reverse of
                // regexp instr's folding branch.
                var source = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);
                var pattern = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[1]).Value);
                // Uses >= comparisons, which mean the same as the > used elsewhere: a count of at
                // least 3 means index 2 exists.
                var replaceString = expressions.Length >= 3 ? DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[2]).Value) : string.Empty;
                // Replace takes occurrence before position, with defaults 1 and 0. Instr and
                // substr take position then occurrence, both defaulting to 1.
                Int32? occurrence = expressions.Length >= 4 ? DataUtility.ConvertToInt32(owner, executionOptions, ((ConstantExpression)expressions[3]).Value) : 1;
                Int32? position = expressions.Length >= 5 ? DataUtility.ConvertToInt32(owner, executionOptions, ((ConstantExpression)expressions[4]).Value) : 0;
                // Match options default to the empty string.
                var matchOptions = expressions.Length >= 6 ? DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[5]).Value) : string.Empty;

                // Evaluated once during translation, with the manager taken from queryState.
                constantValue = RegexpReplace(owner, executionOptions, sqlExecutionStep, queryState.Manager, source, pattern, replaceString, occurrence, position, matchOptions);
                enhancedExpression = System.Linq.Expressions.Expression.Constant(constantValue, enhancedDax);
                // A folded replace makes the result fixed, so the flag is cleared.
                dynamicExpression = false;
            }
            else
            {
                // In the dynamic path, the source and pattern are both coerced to string.
                Expression expr0 = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
                Expression expr1 = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]);
                // A missing replacement becomes an empty string constant, typed string so it fits
                // the call signature.
                Expression expr2 = expressions.Length >= 3 ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[2]) : System.Linq.Expressions.Expression.Constant(string.Empty, typeof(string));
                // Missing occurrence and position become the Int32? constants 1 and 0, the same
                // defaults as the folding branch.
                Expression expr3 = expressions.Length >= 4 ? Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[3]) : System.Linq.Expressions.Expression.Constant(1, typeof(Int32?));
                Expression expr4 = expressions.Length >= 5 ? Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[4]) : System.Linq.Expressions.Expression.Constant(0, typeof(Int32?));
                Expression expr5 = expressions.Length >= 6 ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[5]) : System.Linq.Expressions.Expression.Constant(string.Empty, typeof(string));
                // The ten arguments, with the manager as a tree constant, must line up with
                // regexpReplaceMethodInfo's parameters.
                enhancedExpression =
                    System.Linq.Expressions.Expression.Call(
                        regexpReplaceMethodInfo,
                        new System.Linq.Expressions.Expression[]
                        {
                            TransformToExpression.OwnerParameterExpression,
                            TransformToExpression.ExecutionOptionsParameterExpression,
                            TransformToExpression.SqlExecutionStepParameterExpression,
                            System.Linq.Expressions.Expression.Constant(queryState.Manager),
                            expr0,
                            expr1,
                            expr2,
                            expr3,
                            expr4,
                            expr5
                        });
            }

            // Returns a null override, plus the folded constant and false flag when folding ran.
            return (enhancedExpression, default(bool?), constantValue, dynamicExpression);
        }


        /// <summary>
        /// Handles regexp substr with two to five arguments. It folds to a string constant through
        /// RegexpSubstr or builds a call to regexpSubstrMethodInfo. The defaults are position 1,
        /// occurrence 1 and match options "".
        /// </summary>
        private (Expression enhancedExpression, bool? conditionalOverride, object constantValue, bool dynamicExpression) HandleFunctionRegexp_substr(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , IProviderManager manager
            , ExpressionAndFilter[] expressionAndFilters
            , Expression[] expressions
            , string sqlFunctionLowerCase)
        {

            // Filled only by the folding branch.
            object? constantValue = default;
            var dynamicExpression = true;

            // Uses the regexp substr feature key for the licence check.
            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_regexp_substr", sqlFunctionLowerCase);

            // Allows two to five arguments, so the highest index read below is 4.
            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner
                , executionOptions
                , queryState.Manager
                , "itgenttn055"
                , expressions
                , 2
                , 5
                , sqlFunctionLowerCase);

            Expression enhancedExpression;

            // The folded value is typed as string.
            var enhancedDax = typeof(string);

            // When this passes, every inspected argument is a ConstantExpression, so the casts
            // below are valid.
            if (expressions.Length >= 2
                && expressions.Length < 5
                && expressions[0] is ConstantExpression
                && expressions.Length == 2
                && expressions[1] is ConstantExpression
                && (expressions.Length == 2 || expressions[2] is ConstantExpression)
                && (expressions.Length == 2 || expressions[3] is ConstantExpression)
                && (expressions.Length == 2 || expressions[4] is ConstantExpression))
            {
                // Reads the source from the first argument and the pattern from the second.
                var source = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);
                var pattern = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[1]).Value);
                // Position defaults to 1 and occurrence, on the next line, to 1.
                Int32? position = expressions.Length > 2 ? DataUtility.ConvertToInt32(owner, executionOptions, ((ConstantExpression)expressions[2]).Value) : 1;
                Int32? occurrence = expressions.Length > 3 ? DataUtility.ConvertToInt32(owner, executionOptions, ((ConstantExpression)expressions[3]).Value) : 1;
                // Match options come from the fifth argument or default to the empty string.
                var matchOptions = expressions.Length > 4 ? DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[4]).Value) : string.Empty;

                // Runs RegexpSubstr during translation with queryState's manager.
                constantValue = RegexpSubstr(owner, executionOptions, sqlExecutionStep, queryState.Manager, source, pattern, position, occurrence, matchOptions);
                enhancedExpression = System.Linq.Expressions.Expression.Constant(constantValue, enhancedDax);
                dynamicExpression = false;
            }
            else
            {
                // The dynamic path coerces source and pattern to string.
                Expression expr0 = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
                Expression expr1 = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]);
                // Missing position and occurrence both become Constant(1, Int32?).
                Expression expr2 = expressions.Length > 2 ? Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[2]) : System.Linq.Expressions.Expression.Constant(1, typeof(Int32?));
                Expression expr3 = expressions.Length > 3 ? Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[3]) : System.Linq.Expressions.Expression.Constant(1, typeof(Int32?));
                // Missing match options become an empty string constant.
                Expression expr4 = expressions.Length > 4 ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[4]) : System.Linq.Expressions.Expression.Constant(string.Empty, typeof(string));
                // Nine arguments are passed; their order must match regexpSubstrMethodInfo.
                enhancedExpression =
                    System.Linq.Expressions.Expression.Call(
                        regexpSubstrMethodInfo,
                        new System.Linq.Expressions.Expression[]
                        {
                            TransformToExpression.OwnerParameterExpression,
                            TransformToExpression.ExecutionOptionsParameterExpression,
                            TransformToExpression.SqlExecutionStepParameterExpression,
                            System.Linq.Expressions.Expression.Constant(queryState.Manager),
                            expr0,
                            expr1,
                            expr2,
                            expr3,
                            expr4
                        });
            }

            // Returns a null override, and the constant with a false flag only when folded.
            return (enhancedExpression, default(bool?), constantValue, dynamicExpression);
        }


        /// <summary>
        /// Handles regexp like with two to four arguments and a bool? result. It folds whenever
        /// every argument is a constant; otherwise it builds a call to regexpLikeMethodInfo,
        /// defaulting position to 1 and options to "".
        /// </summary>
        private (Expression enhancedExpression, bool? conditionalOverride, object constantValue, bool dynamicExpression) HandleFunctionRegexp_like(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , IProviderManager manager
            , ExpressionAndFilter[] expressionAndFilters
            , Expression[] expressions
            , string sqlFunctionLowerCase)
        {

            // Holds RegexpLike's result when every argument was constant.
            object? constantValue = default;
            var dynamicExpression = true;

            // Uses the regexp like feature key for the licence check.
            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_regexp_like", sqlFunctionLowerCase);

            // Allows two to four arguments, covering indexes 0 to 3.
            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner
                , executionOptions
                , queryState.Manager
                , "itgenttn453"
                , expressions
                , 2
                , 4
                , sqlFunctionLowerCase);

            Expression enhancedExpression;

            // The folded value must be null or a boxed bool to fit this type in
            // Expression.Constant.
            var enhancedDax = typeof(bool?);

            // Folding requires every argument, however many, to be a ConstantExpression. For
            // example, with ('abc', 'b'), both literals pass, position becomes 1, options become
            // "" and RegexpLike runs once now.
            if (expressions.All(x => x is ConstantExpression))
            {
                var source = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);
                var pattern = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[1]).Value);
                // Position defaults to 1 when only the source and pattern are given.
                Int32? position = expressions.Length > 2 ? DataUtility.ConvertToInt32(owner, executionOptions, ((ConstantExpression)expressions[2]).Value) : 1;
                // Match options default to the empty string.
                var matchOptions = expressions.Length > 3 ? DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[3]).Value) : string.Empty;

                // Evaluated during translation with queryState's manager.
                constantValue = RegexpLike(owner, executionOptions, sqlExecutionStep, queryState.Manager, source, pattern, position, matchOptions);
                enhancedExpression = System.Linq.Expressions.Expression.Constant(constantValue, enhancedDax);
                // The result is fixed, so the caller receives a constant.
                dynamicExpression = false;
            }
            else
            {
                // Reached when any argument, such as a column reference, is not a constant. Source
                // and pattern are then coerced to string.
                Expression expr0 = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
                Expression expr1 = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]);
                // A missing position becomes Constant(1, Int32?).
                Expression expr2 = expressions.Length > 2 ? Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[2]) : System.Linq.Expressions.Expression.Constant(1, typeof(Int32?));
                // Missing match options become an empty string constant.
                Expression expr3 = expressions.Length > 3 ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[3]) : System.Linq.Expressions.Expression.Constant(string.Empty, typeof(string));
                // Eight arguments are passed; they must match regexpLikeMethodInfo in order and
                // type.
                enhancedExpression =
                    System.Linq.Expressions.Expression.Call(
                        regexpLikeMethodInfo,
                        new System.Linq.Expressions.Expression[]
                        {
                            TransformToExpression.OwnerParameterExpression,
                            TransformToExpression.ExecutionOptionsParameterExpression,
                            TransformToExpression.SqlExecutionStepParameterExpression,
                            System.Linq.Expressions.Expression.Constant(queryState.Manager),
                            expr0,
                            expr1,
                            expr2,
                            expr3
                        });
            }

            // Returns a null override, plus the constant and false flag when folded.
            return (enhancedExpression, default(bool?), constantValue, dynamicExpression);
        }

        /// <summary>
        /// Handles regexp count with two to four arguments and an Int32? result. It folds when all
        /// arguments are constants and otherwise builds a call to regexpCountMethodInfo, with the
        /// same defaults as regexp like: position 1 and options "".
        /// </summary>
        private (Expression enhancedExpression, bool? conditionalOverride, object constantValue, bool dynamicExpression) HandleFunctionRegexp_count(
            GlobalState owner
            , ExecutionOptions executionOptions
            , SqlExecutionStep sqlExecutionStep
            , IProviderManager manager
            , ExpressionAndFilter[] expressionAndFilters
            , Expression[] expressions
            , string sqlFunctionLowerCase)
        {

            // Holds RegexpCount's result when folding runs.
            object? constantValue = default;
            var dynamicExpression = true;

            // Uses the regexp count feature key for the licence check.
            CheckIsLicensed(owner, executionOptions, sqlExecutionStep, "fenladex_sql_func_regexp_count", sqlFunctionLowerCase);

            // Allows two to four arguments, so indexes up to 3 are read.
            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner
                , executionOptions
                , queryState.Manager
                , "itgenttn454"
                , expressions
                , 2
                , 4
                , sqlFunctionLowerCase);

            Expression enhancedExpression;

            // The folded count is typed Int32?, so a null result is accepted.
            var enhancedDax = typeof(Int32?);

            // Folding happens only if every supplied argument is a ConstantExpression. A single
            // non-constant argument sends the call to the run-time path.
            if (expressions.All(x => x is ConstantExpression))
            {
                var source = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[0]).Value);
                var pattern = DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[1]).Value);
                // Position defaults to 1 and match options, on the next line, to the empty string.
                Int32? position = expressions.Length > 2 ? DataUtility.ConvertToInt32(owner, executionOptions, ((ConstantExpression)expressions[2]).Value) : 1;
                var matchOptions = expressions.Length > 3 ? DataBasicUtility.ConvertToString(owner, executionOptions, ((ConstantExpression)expressions[3]).Value) : string.Empty;

                // Evaluated once during translation with queryState's manager, and the flag is
                // then cleared.
                constantValue = RegexpCount(owner, executionOptions, sqlExecutionStep, queryState.Manager, source, pattern, position, matchOptions);
                enhancedExpression = System.Linq.Expressions.Expression.Constant(constantValue, enhancedDax);
                dynamicExpression = false;
            }
            else
            {
                // The dynamic path coerces source and pattern to string and fills missing optional
                // arguments with constants.
                Expression expr0 = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
                Expression expr1 = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]);
                Expression expr2 = expressions.Length > 2 ? Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, expressions[2]) : System.Linq.Expressions.Expression.Constant(1, typeof(Int32?));
                Expression expr3 = expressions.Length > 3 ? Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[3]) : System.Linq.Expressions.Expression.Constant(string.Empty, typeof(string));
                // Eight arguments, with the manager as a tree constant, must match
                // regexpCountMethodInfo.
                enhancedExpression =
                    System.Linq.Expressions.Expression.Call(
                        regexpCountMethodInfo,
                        new System.Linq.Expressions.Expression[]
                        {
                            TransformToExpression.OwnerParameterExpression,
                            TransformToExpression.ExecutionOptionsParameterExpression,
                            TransformToExpression.SqlExecutionStepParameterExpression,
                            System.Linq.Expressions.Expression.Constant(queryState.Manager),
                            expr0,
                            expr1,
                            expr2,
                            expr3
                        });
            }

            // Returns a null override, plus the folded count and false flag only when folding ran.
            return (enhancedExpression, default(bool?), constantValue, dynamicExpression);
        }
    }
}
