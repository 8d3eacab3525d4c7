using System;
using System.Collections.Generic;
using System.Threading;
using Draritix.Basics;
using Draritix.Sql.V1.Debugging;

namespace Draritix.Data.Debugging
{
    public sealed partial class PSqlDebugSession
    {
        /// <summary>
        /// The values shown at the last reading of the scope of each frame, by frame id, so that the next reading
        /// marks what changed.
        /// </summary>
        private readonly Dictionary<long, Dictionary<string, string>> valueHistory = new Dictionary<long, Dictionary<string, string>>();

        /// <summary>
        /// Evaluates a text of the console against a frame of the paused run: a query gives its rows, any other text
        /// is evaluated as an expression in the scope of the frame. A failure is an evaluation that did not succeed.
        /// </summary>
        /// <param name="state">The paused run.</param>
        /// <param name="text">Query or expression.</param>
        /// <param name="frameId">Frame to evaluate in; null for the paused frame.</param>
        /// <param name="rememberUsage">Whether the I/O of the evaluation is charged to the budget of the session.</param>
        private PSqlDebugEvaluation EvaluateNow(PausedState state, string text, long? frameId, bool rememberUsage)
        {
            (PSqlDebugFrame? frame, PSqlStepPoint? stepPoint) = FindFrame(state, frameId);

            if (frame == null || stepPoint == null)
            {
                return Refusal(text, "itgendbg221", "There is no frame with this id in the paused run.");
            }

            if (!rememberUsage)
            {
                Volatile.Write(ref evaluatingThreadId, 0);
            }

            try
            {
                if (query.IsMatch(text))
                {
                    return ToGrid(text, PSqlDebugEvaluator.RunStatement(state.Owner, frame, stepPoint, state.SqlExecutionStep, text));
                }

                object? value = PSqlDebugEvaluator.Evaluate(state.Owner, frame, stepPoint, state.SqlExecutionStep, text);

                return new PSqlDebugEvaluation
                {
                    Text = text,
                    Succeeded = true,
                    Value = PSqlDebugValueFormatter.FormatLiteral(value),
                    Type = value?.GetType().Name,
                };
            }
            catch (Exception exception) when (exception is not OperationCanceledException)
            {
                return Refusal(text, exception.GetMessageCode(state.Owner, frame.ExecutionOptions, "itgendbg222"), exception.Message);
            }
        }
    }
}
