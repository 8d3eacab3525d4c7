/*
 * An MVC action result that holds an ErrorAnswer together with its owner and options, and writes
 * the answer through ErrorAnswerWriter only when MVC executes the result.
 */
using System.Threading.Tasks;

using Draritix.Basics;

using Microsoft.AspNetCore.Mvc;

namespace Draritix.Web.Core
{
    public class ErrorAnswerResult : IActionResult
    {
        private readonly GlobalState owner;
        private readonly ExecutionOptions executionOptions;
        private readonly ErrorAnswer answer;

        public ErrorAnswerResult(GlobalState owner, ExecutionOptions executionOptions, ErrorAnswer answer)
        {
            this.owner = owner;
            this.executionOptions = executionOptions;
            this.answer = answer;
        }

        public ErrorAnswer Answer => answer;

        public Task ExecuteResultAsync(ActionContext context)
        {
            return ErrorAnswerWriter.WriteAsync(owner, executionOptions, context.HttpContext, Answer);
        }
    }
}
