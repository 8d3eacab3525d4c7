/*
 * Plain data describing a failed action, sent as ActionResponse.ErrorMessage: message, stack
 * trace, type, validation details and the SQL statement with its parameters; it does not derive
 * from Exception.
 */
using System;

namespace Draritix.Data
{
    public class ProcessingException
    {
        public ProcessingException()
        {
        }

        public string Message { get; set; }

        public string StackTrace { get; set; }

        public bool IsValidationException { get; set; }

        public string Type { get; set; }

        public string KindRequest { get; set; }

        public string ValidationName { get; set; }

        public string NK { get; set; }

        public string SqlStatement { get; set; }

        public string SqlParameters { get; set; }
    }
}
