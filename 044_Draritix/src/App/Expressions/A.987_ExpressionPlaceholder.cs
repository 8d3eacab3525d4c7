/*
 * Represents a named query parameter inside an arithmetic expression tree. When Optimize runs with
 * the CompleteObjects flag, it looks up the parameter by name through the scope's engine and
 * replaces itself with a constant that holds the parameter's current value. In any other mode, and
 * in the two-argument Optimize, the node is returned unchanged. CreateMeta always throws, so
 * metadata for this node can only be produced after it has been swapped for a constant.
 */
using System;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Sql.Rewriting;
using Draritix.Sql.V2;

using Expressions;

namespace App.Expressions
{
    internal sealed class ParameterReference : ExpressionBase
    {
        public ParameterReference(GlobalState owner, ExecutionOptions executionOptions, String strSource, String parameter)
	       : base(owner, executionOptions, strSource)
        {
            this.ParameterName              = parameter;
        }

        public String ParameterName { get; }

        public override ArithmeticExpression Optimize(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep stmt, ExpressionScope parserState, OptimizerMode mode)
        {
            // All CompleteObjects bits must be set, so a mode that has only some of them skips
            // resolution and keeps the reference.
            if ((mode & OptimizerMode.CompleteObjects) == OptimizerMode.CompleteObjects)
            {
                var engine = parserState.Engine;

                // Without an engine there is no parameter list to search, so resolution fails with
                // an error that names the parameter.
                if (engine == null)
				{
                    throw new ValidationException(owner, executionOptions, "itgenepn006", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_epn006_user_message_par1"), ParameterName), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_epn006_hint"), null, ParameterName, null);
				}

                // A null result means no parameter with this name exists.
                Parameter parameter = engine.GetParameterOrDefault(owner, executionOptions, ParameterName);

                if (parameter == null)
				{
                    // If ParameterName is null or nothing similar is found, the hint falls back to
                    // asking the user to add the parameter first instead of listing alternatives.
                    String alternatives = ParameterName?.GetSimilarAlternatives(owner, executionOptions, engine.Names);

                    throw new ValidationException(owner, executionOptions, "itgenepn007", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_epn007_user_message_par1"), ParameterName), (!String.IsNullOrEmpty(alternatives) ? StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_valid_alternatives_par1"), alternatives) : ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_add_to_parameters_first")), null, ParameterName, null);
				}

                // The value is read now, during optimization, and the original source text is kept
                // on the new constant.
                return (new ConstantValueExpression(owner, executionOptions, Source, parameter.Value));
            }
            else
            {
                return this;
            }
        }

        public override ArithmeticExpression Optimize(GlobalState owner, ExecutionOptions executionOptions)
        {
            return this;
        }

        public override ExpressionMeta CreateMeta(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep stmt, CompilerState parserState)
        {
            // This always throws, whatever the arguments.
            throw new DraritixSystemException(owner, executionOptions, "itgensql614", "Not available.", null, null, GetType().FullName);
        }
    }
}
