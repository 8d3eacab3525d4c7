using System;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Data.Providers.Dummy
{
    /// <summary>
    /// Event data for a fetch, carrying the tracing owner and the query object. Both are set only
    /// by the constructor because their setters are private.
    /// </summary>
    public class FetchEventArgs : EventArgs
    {
        private GlobalState _owner;
        private QueryObject _queryObject;

        /// <summary>
        /// Construct an instance of the FetchEventArgs class.
        /// </summary>
        /// <param name="owner">Current owner for tracing.</param>
        /// <param name="executionOptions">Options for the current execution.</param>
        /// <param name="queryObject">Query object in execution.</param>
        public FetchEventArgs(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject)
        {
            Owner = owner;
            QueryObject = queryObject;
        }

        public GlobalState Owner
        {
            get => this._owner;

          private set => this._owner = value;
        }

        public QueryObject QueryObject
        {
            get => this._queryObject;

          private set => _queryObject = value;
        }
    }
}
