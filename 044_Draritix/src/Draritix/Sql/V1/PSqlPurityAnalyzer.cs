using System;
using System.Collections.Generic;

using Antlr4.Runtime;
using Antlr4.Runtime.Tree;

namespace Draritix.Sql.V1;

/// <summary>
/// Tells whether the body of a PSQL function is pure: its value depends on its arguments alone
/// and a call acts on nothing outside it, so a call with constant arguments may be evaluated once
/// while the calling statement is compiled.
/// </summary>
internal static class PSqlPurityAnalyzer
{
    /// <summary>
    /// Built-in functions whose value depends on more than their arguments (the clock, chance, the
    /// session, the state of the statement, a data container or another server), or which raise an
    /// error on purpose.
    /// </summary>
    private static readonly HashSet<int> ImpureBuiltinFunctionRules =
        new()
        {
            DraritixSQL.RULE_now,
            DraritixSQL.RULE_utc,
            DraritixSQL.RULE_user,
            DraritixSQL.RULE_current_date,
            DraritixSQL.RULE_localtime,
            DraritixSQL.RULE_localtimestamp,
            DraritixSQL.RULE_sqlrowcount,
            DraritixSQL.RULE_sqlerrm,
            DraritixSQL.RULE_sqlcode,
            DraritixSQL.RULE_random,
            DraritixSQL.RULE_rand,
            DraritixSQL.RULE_random_blob,
            DraritixSQL.RULE_random_text,
            DraritixSQL.RULE_newid,
            DraritixSQL.RULE_sys_context,
            DraritixSQL.RULE_object_exists,
            DraritixSQL.RULE_clock_offset_avg,
            DraritixSQL.RULE_clock_offset_last,
            DraritixSQL.RULE_utcoffset,
            DraritixSQL.RULE_new_time,
            DraritixSQL.RULE_unix_timestamp,
            DraritixSQL.RULE_httpget,
            DraritixSQL.RULE_httpget_text,
            DraritixSQL.RULE_httppost,
            DraritixSQL.RULE_is_vies_eu_vat,
            DraritixSQL.RULE_vies_eu_vat_address,
            DraritixSQL.RULE_vies_eu_vat_country,
            DraritixSQL.RULE_vies_eu_vat_name,
            DraritixSQL.RULE_translate_resources,
            DraritixSQL.RULE_raise_error,
            DraritixSQL.RULE_row_number,
            DraritixSQL.RULE_rank,
            DraritixSQL.RULE_dense_rank,
        };

    /// <summary>
    /// Whether the body is pure, apart from the user-defined functions it calls.
    /// </summary>
    /// <param name="body">Parse tree of the body of the function.</param>
    /// <param name="functionsUsed">Names of the user-defined functions the body calls; the body is
    /// only pure when each of them is.</param>
    public static bool IsPure(IParseTree body, out HashSet<string> functionsUsed)
    {
        functionsUsed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        if (body == null)
        {
            return false;
        }

        var pending = new Stack<IParseTree>();

        pending.Push(body);

        while (pending.Count > 0)
        {
            var node = pending.Pop();

            switch (node)
            {
                // A statement reads or changes a data container, the session or other code.
                case DraritixSQL.SqlStatementContext:
                case DraritixSQL.SelectStatementContext:
                case DraritixSQL.PSqlExecuteImmediateStatementNSContext:
                case DraritixSQL.PSqlExecuteNativeStatementContext:
                case DraritixSQL.PSqlPackageProcedureStatementNSContext:
                case DraritixSQL.PSqlFunctionOrProcedureStatementNSContext:
                case DraritixSQL.PSqlParallelStatementContext:
                case DraritixSQL.PSqlCreateFunctionContext:
                case DraritixSQL.PSqlAlterFunctionContext:
                case DraritixSQL.PSqlDropFunctionContext:
                case DraritixSQL.PSqlCreateProcedureContext:
                case DraritixSQL.PSqlAlterProcedureContext:
                case DraritixSQL.PSqlDropProcedureContext:
                // A value from outside the arguments: parameters of the statement, bind variables,
                // rows of a trigger and aggregates over rows.
                case DraritixSQL.ParameterExpressionContext:
                case DraritixSQL.BindVariableContext:
                case DraritixSQL.TriggerRecordVariableExpressionContext:
                case DraritixSQL.AggregateFunctionContext:
                    return false;

                case DraritixSQL.FunctionExpressionContext functionExpression:
                    if (functionExpression.identifier() is { } userFunctionName)
                    {
                        functionsUsed.Add(userFunctionName.GetText());
                    }
                    else if (functionExpression.ChildCount > 0
                             && functionExpression.GetChild(0) is ParserRuleContext builtin
                             && ImpureBuiltinFunctionRules.Contains(builtin.RuleIndex))
                    {
                        return false;
                    }

                    break;
            }

            for (int i = 0; i < node.ChildCount; i++)
            {
                pending.Push(node.GetChild(i));
            }
        }

        return true;
    }
}
