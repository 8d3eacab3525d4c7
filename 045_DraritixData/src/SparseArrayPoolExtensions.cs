using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// The pool of sparse arrays of an execution, kept in the data of its execution options and
    /// shared with the options cloned from them.
    /// </summary>
    public static class SparseArrayPoolExtensions
    {
        private const string DataKey = "Draritix.Data.SparseArrayPool";

        /// <summary>
        /// At most this many free sparse arrays are retained per execution.
        /// </summary>
        private const int MaximumRetained = 1024;

        public static SparseArrayPool GetSparseArrayObjectPool(this ExecutionOptions executionOptions)
        {
            return (SparseArrayPool)executionOptions.Data.GetOrAdd(DataKey, _ => new SparseArrayPool(MaximumRetained));
        }
    }
}
