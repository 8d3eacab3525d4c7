/*
 * Translates a set of SQL scalar functions (URL encoding, current user, UTC offset, three VIES EU
 * VAT lookups, and XML comment, decode, element, encode, format and transform) into LINQ
 * expression trees for the surrounding visitor. Every handler first runs a license check, then an
 * argument-count check, and then takes one of two paths. If the arguments are constants, it
 * evaluates the function now and returns a constant expression. Otherwise it builds a call to a
 * reflected method field, passing the shared owner, options and step parameter expressions so the
 * call runs when the compiled tree executes. All handlers read the visitor's queryState field and
 * return the same four-part tuple: expression, optional boolean constant, folded value and the
 * may-have-effect flag.
 */
using System;
using System.Linq.Expressions;

using Antlr4.Runtime;
using Antlr4.Runtime.Misc;

using Draritix.Basics;
using Draritix.Data;

using CsvHelper;

using Antlr4.Runtime.Tree;



using Newtonsoft.Json;
using Draritix.Sql.V1.Debugging;
using System.Runtime;

namespace Draritix.Sql.V1
{
    internal partial class TransformToExpression: DraritixSQLBaseVisitor<ExpressionAndFilter>
    {
        /// <summary>
        /// Requires exactly one argument of any type. A constant argument is folded now: a null
        /// constant gives a null string constant without calling UrlEncode, and any other value is
        /// encoded once during translation. A non-constant argument becomes a runtime conditional
        /// that yields null for null input and otherwise calls the encoder. The second tuple
        /// element is always null here.
        /// </summary>
        private (Expression expression, bool? constantValueBool, object constantValue, bool mayHaveEffect) HandleFunctionUrlencode(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            Expression queryStateExpression;
            object constantValue = null;
            // Starts true and is cleared only on the constant-folding path, so a runtime call is
            // reported as possibly having an effect.
            bool mayHaveEffect = true;

            // The license check runs first, before any argument is inspected or any expression is
            // built.
            CheckIsLicensed(
                owner,
                executionOptions,
                sqlExecutionStep,
                "fenladex_sql_func_urlencode",
                sqlFunctionLowerCase);

            // Min and max are both 1, so exactly one argument is allowed. The else branch below
            // indexes expressions[0] without its own length test and relies on this validation.
            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                queryState!.Manager,
                "itgenttn160",
                expressions,
                1,
                1,
                sqlFunctionLowerCase);

            Type stringType = typeof(string);

            // Folding applies only when the single argument is already a ConstantExpression.
            // Column references and other computed arguments take the runtime path instead.
            if (expressions.Length == 1 && expressions[0] is ConstantExpression constantExpression)
            {
                object constantValueOfParameter = constantExpression.Value;

                // A null literal short-circuits to a null result, matching the null test in the
                // runtime branch, so null in gives null out on both paths.
                if (constantValueOfParameter == null)
                {
                    constantValue = null;
                    // No constant value. SimpleExpression won't work.
                }
                else
                {
                    constantValue =
                        UrlEncode(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            constantValueOfParameter);
                }

                // The constant is typed as string explicitly so that a null result still carries
                // the string type for whatever consumes the expression.
                queryStateExpression = Expression.Constant(constantValue, stringType);
                mayHaveEffect = false;
            }
            else
            {
                // Converting to object gives a reference type. Expression.Constant(null, T) throws
                // for non-nullable value types, so this conversion keeps the null comparison below
                // valid for numeric and date arguments too.
                Expression uncoercedExpression = Coerce.Convert(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    queryState!.Manager,
                    expressions[0],
                    typeof(object));

                // Expression.Condition requires both branches to share a type, so the reflected
                // encoder must return string to match the null string constant in the true branch.
                queryStateExpression = Expression.Condition(
                    Expression.Equal(
                        uncoercedExpression,
                        Expression.Constant(null, uncoercedExpression.Type)),
                    Expression.Constant(null, stringType),
                    Expression.Call(
                        stringUrlEncodeMethodInfo,
                        OwnerParameterExpression,
                        ExecutionOptionsParameterExpression,
                        SqlExecutionStepParameterExpression,
                        uncoercedExpression
                    )
                );
            }

            // A null second element signals that this function produces no boolean constant.
            return (queryStateExpression, null, constantValue, mayHaveEffect);
        }

        /// <summary>
        /// Takes no arguments and is always resolved during translation: the logon code of the
        /// application user known to the manager is embedded as a string constant. No runtime call
        /// is built.
        /// </summary>
        private (Expression expression, bool? constantValueBool, object constantValue, bool mayHaveEffect) HandleFunctionUser(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            object constantValue = null;
            bool mayHaveEffect = true;

            CheckIsLicensed(
                owner,
                executionOptions,
                sqlExecutionStep,
                "fenladex_sql_func_user",
                sqlFunctionLowerCase);

            // Min and max of 0 mean any argument at all is rejected.
            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                queryState!.Manager,
                "itgenttn434",
                expressions,
                0,
                0,
                sqlFunctionLowerCase);

            Type stringType = typeof(string);
            // The null-conditional access means missing user info gives a null logon code instead
            // of an exception at this point.
            string logonCode = queryState.Manager.GetApplicationUserInfo(owner, executionOptions)?.LogOnCode;

            // The value captured here is the user at translation time. A tree compiled once and
            // run later keeps that same value.
            ConstantExpression queryStateExpression = Expression.Constant(logonCode, stringType);
            mayHaveEffect = false;

            // Here the boolean element is true when the code is null or empty. Example: logon code
            // "" gives constantValueBool true and leaves constantValue null, while the expression
            // itself is the constant "".
            bool constantValueBool = string.IsNullOrEmpty(logonCode);
            if ( ! constantValueBool )
            {
                constantValue = logonCode;
            }

            return (queryStateExpression, constantValueBool, constantValue, mayHaveEffect);
        }

        /// <summary>
        /// Takes no arguments and yields the local time zone's offset from UTC in seconds as a
        /// decimal. In PSQL mode without per-execution state the offset is computed by a runtime
        /// call. In every other case it is computed now from a reference moment and embedded as a
        /// constant.
        /// </summary>
        private (Expression expression, bool? constantValueBool, object constantValue, bool mayHaveEffect) HandleFunctionUtcoffset(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            Expression queryStateExpression;
            object constantValue = null;
            bool mayHaveEffect = true;

            CheckIsLicensed(
                owner,
                executionOptions,
                sqlExecutionStep,
                "fenladex_sql_func_utcoffset",
                sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                queryState!.Manager,
                "itgenttn308",
                expressions,
                0,
                0,
                sqlFunctionLowerCase);

            // Despite its name, this variable holds decimal, the type of the offset in seconds.
            Type stringType = typeof(decimal);

            // Both conditions must hold for the runtime path: PSQL mode, and no per-execution
            // state from which a fixed current time could be taken during translation.
            if (queryState?.ExecutionEnvironment?.Mode == QueryMode.PSQL
                && queryState?.ExecutionEnvironment?.QueryStatePerExecutionOfThisTree == null
                )
            {
                constantValue = null;

                // A null instance argument makes this a static method call, so utcOffsetMethodInfo
                // must refer to a static method taking owner, options and step.
                queryStateExpression = Expression.Call(
                    null,
                    utcOffsetMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    SqlExecutionStepParameterExpression
                );
            }
            else
            {

                // The reference moment falls back in order: the fixed UTC now of the per-execution
                // state, then queryState.UtcNow, then the debug runtime's current time. The moment
                // matters because the local offset can differ across daylight-saving changes.
                DateTime now = queryState?.ExecutionEnvironment?.QueryStatePerExecutionOfThisTree?.GetFixedUtcNowDateTime(
                                   owner,
                                   executionOptions) ??
                               queryState?.UtcNow ??
                               PSqlDebugRuntime.GetUtcNow(executionOptions);

                // TotalSeconds is a double and is cast to decimal. Example: a local zone two hours
                // ahead of UTC gives a TimeSpan of 02:00:00, so the result is 7200.0, which
                // becomes 7200m.
                constantValue = (decimal)TimeZoneInfo.Local.GetUtcOffset(now).TotalSeconds;

                // Typed as decimal so the constant matches the runtime branch's result type.
                queryStateExpression = Expression.Constant(
                    constantValue,
                    stringType
                );
            }

            // Cleared on both paths, including the runtime call. Unlike most handlers here, the
            // boolean element is false rather than null.
            mayHaveEffect = false;
            bool constantValueBool = false;

            return (queryStateExpression, constantValueBool, constantValue, mayHaveEffect);
        }

        /// <summary>
        /// Takes one argument that is converted to string and passed, together with the manager, to
        /// the VIES address lookup. A constant argument is looked up once during translation. There
        /// is no null short-circuit on either path, so a null argument is handed to the lookup as
        /// it is.
        /// </summary>
        private (Expression expression, bool? constantValueBool, object constantValue, bool mayHaveEffect) HandleFunctionVies_eu_vat_address(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            Expression queryStateExpression;
            object constantValue = null;
            bool mayHaveEffect = true;

            CheckIsLicensed(
                owner,
                executionOptions,
                sqlExecutionStep,
                "fenladex_sql_func_vies_eu_vat_address",
                sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                queryState!.Manager,
                "itgenttn379",
                expressions,
                1,
                1,
                sqlFunctionLowerCase);

            Type stringType = typeof(string);

            if (expressions.Length == 1 && expressions[0] is ConstantExpression constantExpression)
            {
                // The constant is converted with DataBasicUtility.ConvertToString before the call,
                // so non-string literals reach the lookup as text.
                string constantValueOfParameter = DataBasicUtility.ConvertToString(owner, executionOptions, constantExpression.Value);
                // For a literal argument the lookup runs here, during translation, and its result
                // is frozen into the tree as a constant.
                constantValue =
                    ViesEuVatAddress(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        queryState.Manager,
                        constantValueOfParameter);

                queryStateExpression = Expression.Constant(constantValue, stringType);
                mayHaveEffect = false;
            }
            else
            {
                // Coerce.ConvertToString wraps the argument so the runtime call always receives a
                // string-typed expression.
                Expression uncoercedExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

                // The manager is embedded as a constant, so the compiled tree uses the manager
                // instance present at translation time and not one supplied when the tree runs.
                queryStateExpression = Expression.Call(
                    viesEuVatAddressMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    SqlExecutionStepParameterExpression,
                    Expression.Constant(queryState.Manager),
                    uncoercedExpression
                );
            }

            return (queryStateExpression, null, constantValue, mayHaveEffect);
        }

        /// <summary>
        /// Same pattern as the address lookup: one argument converted to string, folded through
        /// ViesEuVatCountry when constant, or otherwise called at run time with the manager
        /// captured as a constant. No null guard is added on either path.
        /// </summary>
        private (Expression expression, bool? constantValueBool, object constantValue, bool mayHaveEffect) HandleFunctionVies_eu_vat_country(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            Expression queryStateExpression;
            object constantValue = null;
            bool mayHaveEffect = true;

            CheckIsLicensed(
                owner,
                executionOptions,
                sqlExecutionStep,
                "fenladex_sql_func_vies_eu_vat_country",
                sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                queryState!.Manager,
                "itgenttn380",
                expressions,
                1,
                1,
                sqlFunctionLowerCase);

            Type stringType = typeof(string);

            if (expressions.Length == 1 && expressions[0] is ConstantExpression constantExpression)
            {
                // The literal is stringified before the lookup, as in the address handler.
                string constantValueOfParameter = DataBasicUtility.ConvertToString(owner, executionOptions, constantExpression.Value);
                constantValue =
                    ViesEuVatCountry(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        queryState.Manager,
                        constantValueOfParameter);

                queryStateExpression = Expression.Constant(constantValue, stringType);
                mayHaveEffect = false;
            }
            else
            {
                Expression uncoercedExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

                // Argument order must match viesEuVatCountryMethodInfo's parameters: owner,
                // options, step, manager, then the VAT number string.
                queryStateExpression = Expression.Call(
                    viesEuVatCountryMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    SqlExecutionStepParameterExpression,
                    Expression.Constant(queryState.Manager),
                    uncoercedExpression
                );
            }

            return (queryStateExpression, null, constantValue, mayHaveEffect);
        }

        /// <summary>
        /// Same pattern as the other two VIES handlers, using ViesEuVatName: one argument converted
        /// to string, folded when constant, otherwise called at run time with the translation-time
        /// manager.
        /// </summary>
        private (Expression expression, bool? constantValueBool, object constantValue, bool mayHaveEffect) HandleFunctionVies_eu_vat_name(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            Expression queryStateExpression;
            object constantValue = null;
            bool mayHaveEffect = true;

            CheckIsLicensed(
                owner,
                executionOptions,
                sqlExecutionStep,
                "fenladex_sql_func_vies_eu_vat_name",
                sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                queryState!.Manager,
                "itgenttn381",
                expressions,
                1,
                1,
                sqlFunctionLowerCase);

            Type stringType = typeof(string);

            if (expressions.Length == 1 && expressions[0] is ConstantExpression constantExpression)
            {
                // A literal is converted to text and looked up once here.
                string constantValueOfParameter = DataBasicUtility.ConvertToString(owner, executionOptions, constantExpression.Value);
                constantValue =
                    ViesEuVatName(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        queryState.Manager,
                        constantValueOfParameter);

                queryStateExpression = Expression.Constant(constantValue, stringType);
                mayHaveEffect = false;
            }
            else
            {
                Expression uncoercedExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

                // The reflected method must accept the same five parameters in this order.
                queryStateExpression = Expression.Call(
                    viesEuVatNameMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    SqlExecutionStepParameterExpression,
                    Expression.Constant(queryState.Manager),
                    uncoercedExpression
                );
            }

            return (queryStateExpression, null, constantValue, mayHaveEffect);
        }

        /// <summary>
        /// Takes one argument converted to string. A constant is folded: null gives null, and
        /// anything else gives the result of XmlComment computed now. A non-constant argument
        /// becomes a conditional that returns null for null input and otherwise calls the comment
        /// builder at run time.
        /// </summary>
        private (Expression expression, bool? constantValueBool, object constantValue, bool mayHaveEffect) HandleFunctionXmlcomment(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            Expression queryStateExpression;
            object constantValue = null;
            bool mayHaveEffect = true;

            CheckIsLicensed(
                owner,
                executionOptions,
                sqlExecutionStep,
                "fenladex_sql_func_xmlcomment",
                sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                queryState!.Manager,
                "itgenttn222",
                expressions,
                1,
                1,
                sqlFunctionLowerCase);

            Type stringType = typeof(string);

            if (expressions.Length == 1 && expressions[0] is ConstantExpression constantExpression)
            {
                string constantValueOfParameter = DataBasicUtility.ConvertToString(owner, executionOptions, constantExpression.Value);

                // Unlike the URL and XML encoders, the null test here is applied after conversion
                // to string, so it depends on what ConvertToString returns for the literal.
                if (constantValueOfParameter == null)
                {
                    constantValue = null;
                    // No constant value. SimpleExpression won't work.
                }
                else
                {
                    constantValue =
                        XmlComment(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            constantValueOfParameter);
                }

                queryStateExpression = Expression.Constant(constantValue, stringType);
                mayHaveEffect = false;
            }
            else
            {
                Expression uncoercedExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
                // After ConvertToString the argument's type is a reference type, so comparing it
                // with a typed null constant is valid. Both branches are string-typed, as
                // Expression.Condition requires.
                queryStateExpression =
                    Expression.Condition(
                        Expression.Equal(
                            uncoercedExpression,
                            Expression.Constant(null, uncoercedExpression.Type)),
                        Expression.Constant(null, stringType),
                        Expression.Call(
                            stringXmlCommentMethodInfo,
                            OwnerParameterExpression,
                            ExecutionOptionsParameterExpression,
                            SqlExecutionStepParameterExpression,
                            uncoercedExpression
                        )
                    );
            }

            return (queryStateExpression, null, constantValue, mayHaveEffect);
        }

        /// <summary>
        /// Same shape as the XML comment handler, using XmlDecode: one string argument, folded when
        /// constant, and null propagated to null on both paths.
        /// </summary>
        private (Expression expression, bool? constantValueBool, object constantValue, bool mayHaveEffect) HandleFunctionXmldecode(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            Expression queryStateExpression;
            object constantValue = null;
            bool mayHaveEffect = true;

            CheckIsLicensed(
                owner,
                executionOptions,
                sqlExecutionStep,
                "fenladex_sql_func_xmldecode",
                sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                queryState!.Manager,
                "itgenttn430",
                expressions,
                1,
                1,
                sqlFunctionLowerCase);

            Type stringType = typeof(string);

            if (expressions.Length == 1 && expressions[0] is ConstantExpression constantExpression)
            {
                // The literal is converted to string first. A null result skips XmlDecode
                // entirely.
                string constantValueOfParameter = DataBasicUtility.ConvertToString(owner, executionOptions, constantExpression.Value);

                if (constantValueOfParameter == null)
                {
                    constantValue = null;
                    // No constant value. SimpleExpression won't work.
                }
                else
                {
                    constantValue =
                        XmlDecode(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            constantValueOfParameter);
                }

                queryStateExpression = Expression.Constant(constantValue, stringType);
                mayHaveEffect = false;
            }
            else
            {
                Expression uncoercedExpression = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
                // Null input returns null without calling the decoder. Any other value calls
                // stringXmlDecodeMethodInfo when the tree runs.
                queryStateExpression =
                    Expression.Condition(
                        Expression.Equal(
                            uncoercedExpression,
                            Expression.Constant(null, uncoercedExpression.Type)),
                        Expression.Constant(null, stringType),
                        Expression.Call(
                            stringXmlDecodeMethodInfo,
                            OwnerParameterExpression,
                            ExecutionOptionsParameterExpression,
                            SqlExecutionStepParameterExpression,
                            uncoercedExpression
                        )
                    );
            }

            return (queryStateExpression, null, constantValue, mayHaveEffect);
        }

        /// <summary>
        /// Takes two or three arguments: an element name, a content value and an optional close
        /// flag. The call is folded only when every supplied argument is a constant. Otherwise a
        /// runtime call is built that returns null when the name is null.
        /// </summary>
        private (Expression expression, bool? constantValueBool, object constantValue, bool mayHaveEffect) HandleFunctionXmlelement(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            Expression queryStateExpression;
            object constantValue = null;
            bool mayHaveEffect = true;

            CheckIsLicensed(
                owner,
                executionOptions,
                sqlExecutionStep,
                "fenladex_sql_func_xmlelement",
                sqlFunctionLowerCase);

            // Min 2 and max 3 allow the third argument to be omitted.
            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                queryState!.Manager,
                "itgenttn223",
                expressions,
                2,
                3,
                sqlFunctionLowerCase);

            Type stringType = typeof(string);

            // The length bounds repeat the 2-to-3 validation so the indexing that follows stays in
            // range. The third argument only has to be constant when it is actually present.
            if (expressions.Length >= 2
                && expressions.Length < 4
                && expressions[0] is ConstantExpression constantExpressionName
                && expressions[1] is ConstantExpression constantExpressionElement
                && (expressions.Length == 2 || expressions[2] is ConstantExpression)
            )
            {
                // The cast cannot fail, because the condition above has already confirmed that a
                // present third argument is a ConstantExpression.
                ConstantExpression constantExpressionClose = (expressions.Length > 2
                    ? (ConstantExpression)expressions[2]
                    : null);

                string constantValueOfNameParameter = DataBasicUtility.ConvertToString(owner, executionOptions, constantExpressionName.Value);
                // The content value is kept as its raw object and not converted to string, so
                // XmlElement receives the literal's own type.
                object constantValueOfElementParameter = constantExpressionElement.Value;
                // An omitted close flag defaults to true on this constant path. A supplied one is
                // converted with ConvertToBoolean and may be null, since the result is a bool?.
                bool? constantValueClose = constantExpressionClose != null
                    ? DataUtility.ConvertToBoolean(owner, executionOptions, constantExpressionClose.Value)
                    : true;

                constantValue =
                    XmlElement(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        queryState.Manager,
                        constantValueOfNameParameter,
                        constantValueOfElementParameter,
                        constantValueClose
                    );

                queryStateExpression = Expression.Constant(constantValue, stringType);
                mayHaveEffect = false;
            }
            else
            {
                Expression uncoercedExpressionName = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
                Expression uncoercedExpressionElement = Coerce.Convert(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[1], typeof(object));
                // When the close flag is omitted, the runtime path passes a null bool? constant,
                // unlike the constant path, which passes true.
                Expression uncoercedExpressionClose = (expressions.Length > 2
                    ? Coerce.ConvertToBoolean(owner, executionOptions, sqlExecutionStep, queryState.Manager, expressions[2], true)
                    : Expression.Constant(null, typeof(bool?)));

                // Only the name is tested for null. A null content value still reaches the
                // reflected XmlElement method.
                queryStateExpression =
                    Expression.Condition(
                        Expression.Equal(
                            uncoercedExpressionName,
                            Expression.Constant(null, uncoercedExpressionName.Type)),
                        Expression.Constant(null, stringType),
                        Expression.Call(
                            stringXmlElementMethodInfo,
                            OwnerParameterExpression,
                            ExecutionOptionsParameterExpression,
                            SqlExecutionStepParameterExpression,
                            Expression.Constant(queryState.Manager),
                            uncoercedExpressionName,
                            uncoercedExpressionElement,
                            uncoercedExpressionClose
                        )
                    );
            }

            return (queryStateExpression, null, constantValue, mayHaveEffect);
        }

        /// <summary>
        /// Same shape as the URL encoder: one argument of any type, kept as object instead of
        /// converted to string. A null literal folds to null, another literal is encoded now, and a
        /// non-constant value is null-checked and encoded at run time.
        /// </summary>
        private (Expression expression, bool? constantValueBool, object constantValue, bool mayHaveEffect) HandleFunctionXmlencode(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExpressionAndFilter[] expressionAndFilters, Expression[] expressions, string sqlFunctionLowerCase)
        {
            Expression queryStateExpression;
            object constantValue = null;
            bool mayHaveEffect = true;

            CheckIsLicensed(
                owner,
                executionOptions,
                sqlExecutionStep,
                "fenladex_sql_func_xmlencode",
                sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                queryState!.Manager,
                "itgenttn031",
                expressions,
                1,
                1,
                sqlFunctionLowerCase);

            Type stringType = typeof(string);

            if (expressions.Length == 1 && expressions[0] is ConstantExpression constantExpression)
            {
                // The raw constant is passed without string conversion, so XmlEncode decides how
                // non-string values are rendered.
                object constantValueOfParameter = constantExpression.Value;

                if (constantValueOfParameter == null)
                {
                    constantValue = null;
                    // No constant value. SimpleExpression won't work.
                }
                else
                {
                    constantValue =
                        XmlEncode(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            constantValueOfParameter);
                }

                queryStateExpression = Expression.Constant(constantValue, stringType);
                mayHaveEffect = false;
            }
            else
            {
                // The conversion to object again makes the typed null constant below valid for
                // value-type arguments.
                Expression uncoercedExpression = Coerce.Convert(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    queryState!.Manager,
                    expressions[0],
                    typeof(object));

                // Null input returns a null string. Otherwise the encoder is called with the
                // owner, options and step parameters.
                queryStateExpression =
                    Expression.Condition(
                        Expression.Equal(
                            uncoercedExpression,
                            Expression.Constant(null, uncoercedExpression.Type)),
                        Expression.Constant(null, stringType),
                        Expression.Call(
                            stringXmlEncodeMethodInfo,
                            OwnerParameterExpression,
                            ExecutionOptionsParameterExpression,
                            SqlExecutionStepParameterExpression,
                            uncoercedExpression
                        )
                    );
            }

            return (queryStateExpression, null, constantValue, mayHaveEffect);
        }

        /// <summary>
        /// Takes exactly one argument, XML text, and reformats it. A literal is formatted once
        /// during translation through XmlUtility.XmlFormat, with no separate null branch. A
        /// non-constant value is converted to string and formatted at run time.
        /// </summary>
        private (Expression expression, bool? constantValueBool, object constantValue, bool mayHaveEffect) HandleFunctionXmlformat(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            Expression queryStateExpression;
            object constantValue = null;
            bool mayHaveEffect = true;

            CheckIsLicensed(
                owner,
                executionOptions,
                sqlExecutionStep,
                "fenladex_sql_func_xmlformat",
                sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                queryState!.Manager,
                "itgenttn134",
                expressions,
                1,
                1,
                sqlFunctionLowerCase);

            Type stringType = typeof(string);

            // There is no length test before the indexing, so this relies on the one-argument
            // validation above having rejected any other count.
            if (expressions[0] is ConstantExpression constantExpressionXml)
            {
                string xmlExpression = DataBasicUtility.ConvertToString(owner, executionOptions, constantExpressionXml.Value);
                constantValue = Draritix.Data.XmlUtility.XmlFormat(owner, executionOptions, xmlExpression);

                queryStateExpression = Expression.Constant(constantValue, stringType);
                mayHaveEffect = false;
            }
            else
            {
                Expression uncoercedExpressionXml = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);

                // Unlike the other runtime calls in this file, only the owner and options
                // parameters are passed, not the step, so xmlFormatMethodInfo must take exactly
                // owner, options and the string.
                queryStateExpression = Expression.Call(
                    xmlFormatMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    uncoercedExpressionXml
                );
            }

            return (queryStateExpression, null, constantValue, mayHaveEffect);
        }

        /// <summary>
        /// Takes exactly two arguments: XML text and an XSLT stylesheet text. The transform is
        /// folded only when both are constants. If either is non-constant, both are converted to
        /// string and transformed at run time.
        /// </summary>
        private (Expression expression, bool? constantValueBool, object constantValue, bool mayHaveEffect) HandleFunctionXmltransform(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            ExpressionAndFilter[] expressionAndFilters,
            Expression[] expressions,
            string sqlFunctionLowerCase)
        {
            Expression queryStateExpression;
            object constantValue = null;
            bool mayHaveEffect = true;

            CheckIsLicensed(
                owner,
                executionOptions,
                sqlExecutionStep,
                "fenladex_sql_func_xmltransform",
                sqlFunctionLowerCase);

            ExpressionUtility.CheckParametersMinMaxForFunction(
                owner,
                executionOptions,
                queryState!.Manager,
                "itgenttn062",
                expressions,
                2,
                2,
                sqlFunctionLowerCase);

            Type stringType = typeof(string);

            // Both arguments must be literals to fold. Example: a literal XML string with a
            // column-valued stylesheet goes to the runtime branch.
            if (expressions[0] is ConstantExpression constantExpressionXml
                && expressions[1] is ConstantExpression constantExpressionXslt)
            {
                string xmlExpression = DataBasicUtility.ConvertToString(owner, executionOptions, constantExpressionXml.Value);
                string xsltExpression = DataBasicUtility.ConvertToString(owner, executionOptions, constantExpressionXslt.Value);
                // The transform runs here once during translation, and its string result is
                // embedded as a constant.
                constantValue = Draritix.Data.DataUtility.XmlTransform(owner, executionOptions, xmlExpression, xsltExpression);

                queryStateExpression = Expression.Constant(constantValue, stringType);
                mayHaveEffect = false;
            }
            else
            {
                Expression uncoercedExpressionXml = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[0]);
                Expression uncoercedExpressionXslt = Coerce.ConvertToString(owner, executionOptions, sqlExecutionStep, expressions[1]);

                // Like the formatter, the call passes owner and options without the step, followed
                // by the XML and XSLT strings in that order.
                queryStateExpression = Expression.Call(
                    xmlTranformMethodInfo,
                    OwnerParameterExpression,
                    ExecutionOptionsParameterExpression,
                    uncoercedExpressionXml,
                    uncoercedExpressionXslt
                );
            }

            return (queryStateExpression, null, constantValue, mayHaveEffect);
        }
    }
}
