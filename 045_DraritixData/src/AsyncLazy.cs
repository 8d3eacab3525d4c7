/*
 * Runs a factory once and lazily on the task scheduler, and lets the instance be awaited directly,
 * so every awaiter shares the same task, result or exception.
 */
using System;
using System.Threading.Tasks;

namespace Draritix.Data
{
    public class AsyncLazy<T> : Lazy<Task<T>>
    {
        public AsyncLazy(Func<T> valueFactory)
        : base(() => Task.Factory.StartNew(valueFactory))
        {
        }

        public AsyncLazy(Func<T> valueFactory,
            TaskCreationOptions creationOptions)
        : base(() => Task.Factory.StartNew(valueFactory, creationOptions))
        {
        }

        /// <summary>
        /// Unwrap turns the nested task into the factory's own task, so awaiting it yields T.
        /// </summary>
        public AsyncLazy(Func<Task<T>> taskFactory)
        : base(() => Task.Factory.StartNew(taskFactory)
                                 .Unwrap())
        {
        }

        public System.Runtime.CompilerServices.TaskAwaiter<T> GetAwaiter() { return this.Value.GetAwaiter(); }
    }
}
