/*
 * Represents a named parameter reference in an expression tree. When the optimizer mode includes
 * CompleteObjects, Optimize looks the name up in the optimizer context's parameters and replaces
 * the node with a ConstantValueExpression holding the parameter's value. In that mode, a missing
 * parameter collection or an unknown name raises a ValidationException with a translated message
 * and hint. In any other mode, and in Resolve, the node is returned unchanged, and
 * GetExpressionMeta always throws.
 */
using Draritix.Basics;
using Draritix.Sql.V2;

using A;

using App.Firehose;

namespace Draritix.Sql.Transform;

internal sealed class ParameterExpression
    :
        ExpressionBase
{
    public ParameterExpression(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string                originalExpressionText,
        string                parameter
    )
        :
            base(
                owner,
                executionOptions,
                originalExpressionText
            )
    {
        // The name is stored as given. A null name is accepted here and is handled later only
        // where the code uses the null-conditional operator.
        ParameterName = parameter;
    }

    /// <summary>
    /// The name of the parameter.
    /// </summary>
    public string ParameterName { get; }

    #region Overrides of ExpressionBase

    /// <inheritdoc />
    public override FirehoseSettings Optimize(
        GlobalState       owner
        , ExecutionOptions executionOptions
        , SqlExecutionStep?       sqlExecutionStep
        , OptimizerContext         executionEnvironment
        , OptimizerMode       optimizer
    )
    {
        // Substitution happens only under the CompleteObjects flag. Without it the parameter stays
        // symbolic, and the last return hands back this node.
        if (optimizer.HasFlag(OptimizerMode.CompleteObjects))
        {
            // When no parameter collection exists at all, the lookup cannot run, so validation
            // fails with a message formatted with the parameter name. The name is also passed as
            // the SQL text, which points the error at the reference.
            if (executionEnvironment.Parameters == null)
            {
                throw new ValidationException(
                        owner
                        , executionOptions
                        , "itgenepn006"
                        , StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_epn006_user_message_par1"
                            ),
                            ParameterName
                        )
                        , Helpers.Translations.GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sql_epn006_hint"
                        )
                        , sqlText : ParameterName
                );
            }

            // GetParameterOrDefault is expected to give null for an unknown name, and the
            // following check turns that null into a validation error instead of a null
            // dereference.
            var parameterComplete =
                executionEnvironment.Parameters.GetParameterOrDefault(owner, executionOptions, ParameterName);

            if (parameterComplete == null)
            {
                // Similar names are looked up among the collection's Names. With a null
                // ParameterName the null-conditional call gives null, which leads to the generic
                // hint below.
                var alternatives =
                    ParameterName?.GetSimilarAlternatives(owner, executionOptions, executionEnvironment.Parameters.Names);

                // A non-empty list of alternatives is formatted into the hint. When no
                // alternatives are found, the hint falls back to a translated message asking that
                // the parameter be added first.
                var hint = !string.IsNullOrEmpty(alternatives)
                    ? StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_valid_alternatives_par1"), alternatives)
                    : Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_add_to_parameters_first");

                throw new ValidationException(
                        owner
                        , executionOptions
                        , "itgenepn007"
                        , StringifyFormat.FormatSafe(
                            Helpers.Translations.GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_epn007_user_message_par1"
                            ),
                            ParameterName
                        )
                        , hint
                        , sqlText : ParameterName
                );
            }

            // The parameter's Value is wrapped unchanged, so the constant keeps the parameter's
            // own runtime type, and the original text still points at the reference.
            return
                new ConstantValueExpression(
                    owner,
                    executionOptions,
                    OriginalExpressionText,
                    // Parameters are represented by their native type.
                    parameterComplete.Value
                );
        }

        // Reached only when CompleteObjects is not set, leaving the name for a later pass.
        return this;
    } /* Optimize */

    /// <inheritdoc />
    public override FirehoseSettings Resolve(
        GlobalState       owner
        , ExecutionOptions executionOptions
    )
    {
        return this;
    } /* Resolve */

    /// <inheritdoc />
    public override ExpressionMeta GetExpressionMeta(
        GlobalState       owner
        , ExecutionOptions executionOptions
        , SqlExecutionStep?       sqlExecutionStep
        , ExpressionContext         executionEnvironment
    )
    {
        // Parameter references cannot give metadata, so this call always fails with a system
        // exception naming this type.
        throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgensql614",
            $"Not available.",
            null,
            null,
            GetType().FullName
        );
    } /* GetExpressionMeta */

    #endregion
}
