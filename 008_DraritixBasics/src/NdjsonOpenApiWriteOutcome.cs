/*
 * Holds an immutable record of one NDJSON OpenAPI write attempt: its result value, the path used
 * and any exception. The values are set once through the internal constructor and exposed as
 * read-only properties.
 */
using System;


namespace Draritix.Basics
{
    public sealed class NdjsonOpenApiWriteOutcome
    {
        private readonly NdjsonOpenApiWriteResult _result;
        private readonly string _path;
        private readonly Exception _exception;

        internal NdjsonOpenApiWriteOutcome(NdjsonOpenApiWriteResult result, string path, Exception exception)
        {
            _result = result;
            _path = path;
            _exception = exception;
        }

        public NdjsonOpenApiWriteResult Result
        {
            get { return _result; }
        }

        public string Path
        {
            get { return _path; }
        }

        public Exception Exception
        {
            get { return _exception; }
        }
    }
}
