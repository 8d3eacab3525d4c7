/*
 * Refers to a query parameter by name and replaces itself with that parameter's value during
 * resolution. Resolve looks the name up in parserState.B only when CompleteObjects is set; without
 * that flag the reference is returned unchanged. If parserState.B is missing, or the name is
 * unknown, it throws a ValidationException with a translated message. For an unknown name it also
 * offers similar names as a hint. Reduce returns the same instance, and GetParameterMeta throws a
 * DraritixSystemException with code itgensql614.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.V2;
using A;
using Queries;
using Parameter = Draritix.Data.Parameter;

namespace Expressions
{
    /// <summary>
    /// A reference to a parameter.
    /// </summary>
    internal sealed partial class ParameterReference
      : ExpressionBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ParameterReference(GlobalState owner, ExecutionOptions executionOptions, string originalExpressionText, string parameter)
          : base(owner, executionOptions, originalExpressionText)
        { parameterName = parameter; }

        /// <summary>
        /// Read-only property for parameter.
        /// </summary>
        public string ParameterName => parameterName;

        /// <inheritdoc/>
        public override Expression2 Resolve(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ParserState parserState, OptimizerMode optimizerMode)
        {
            // The bitwise test isolates CompleteObjects, so other OptimizerMode flags may be set
            // alongside it.
            if ((optimizerMode & OptimizerMode.CompleteObjects) == OptimizerMode.CompleteObjects)
            {
                ITranslator translator = Helpers.Translations;

                // With no parameter collection at all, error itgenepn006 is raised whatever the
                // name is.
                if (parserState.B == null)
                {
                    throw new
                      ValidationException(
                        owner, executionOptions,
                        "itgenepn006",
                        translator.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_epn006_user_message_par1").
                          FormatSafe(ParameterName),
                        translator.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_epn006_hint"),
                        null,
                        ParameterName);
                }

                // A null result here is treated as an unknown name and leads to error itgenepn007.
                Parameter parameterOrDefault = parserState.B.GetParameterOrDefault(owner, executionOptions, ParameterName);

                if (parameterOrDefault == null)
                {
                    // Candidates are drawn from parserState.B.Names. If ParameterName is null, the
                    // null-conditional call leaves alternatives null.
                    string alternatives = ParameterName?.GetSimilarAlternatives(owner, executionOptions, parserState.B.Names, 128, 8, true, 0, 8, 75, true, true, null);

                    // A non-empty alternatives string is inserted into the valid-alternatives
                    // message. A null or empty one selects the hint to add the parameter first.
                    string hint =
                      !string.IsNullOrEmpty(alternatives)
                      ? translator.GetTranslationOfKey(owner, executionOptions, "fenladex_valid_alternatives_par1").
                          FormatSafe(alternatives)
                      : translator.GetTranslationOfKey(owner, executionOptions, "fenladex_add_to_parameters_first");

                    throw new
                      ValidationException(
                        owner, executionOptions,
                        "itgenepn007",
                        translator.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_epn007_user_message_par1").
                          FormatSafe(ParameterName),
                        hint,
                        null,
                        ParameterName);
                }

                // The reference becomes a constant holding the parameter's Value and carrying
                // base.A along.
                return
                  new ConstantValueExpression(
                    owner, executionOptions,
                    base.A, parameterOrDefault.Value);
            }

            // Without CompleteObjects the reference survives as it is.
            return
              this;
        }

        /// <inheritdoc/>
        public override Expression2 Reduce(GlobalState owner, ExecutionOptions executionOptions)
        { return this; }

        /// <inheritdoc/>
        public override ExpressionMeta GetParameterMeta(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EvaluationContext evaluationContext)
        { throw new DraritixSystemException(owner, executionOptions, "itgensql614", "Not available.", null, null, GetType().FullName); }
    }
}
