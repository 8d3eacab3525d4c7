using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// The action procedures' passthrough DML on an object's entity fields, which the hooks' mediator (HookMediator.2.cs)
    /// calls and which no version of the action procedures in the build holds (044's connection manager runs SQL text
    /// only); written from those calls, each refuses with its message, which the mediator reports as it reports any
    /// failure of the call. The synchronisation (SyncToDatabaseForm.Upload.cs and .Download.cs) runs its upload and download in a
    /// transaction of the current data context's connection manager, and re-fetches a row by its key after a conflict
    /// (refused as the DML above).
    /// </summary>
    internal static class ActionProceduresWritten
    {
        public static void BeginTransaction(this Draritix.Data.ActionProcedures actionProcedures, GlobalState owner, ExecutionOptions executionOptions)
        {
            DataContextBase.GetCurrent(owner, executionOptions).GetConnectionManager(owner, executionOptions).BeginTransaction(owner, executionOptions);
        }

        public static void EndTransaction(this Draritix.Data.ActionProcedures actionProcedures, GlobalState owner, ExecutionOptions executionOptions,
            TransactionCompletion transactionCompletion)
        {
            DataContextBase.GetCurrent(owner, executionOptions).GetConnectionManager(owner, executionOptions).EndTransaction(owner, executionOptions, transactionCompletion);
        }

        public static ResultSet PassthroughFetch(this Draritix.Data.ActionProcedures actionProcedures, GlobalState owner, ExecutionOptions executionOptions,
            EntityFieldCollection entityFields, QueryObject queryObject, ParameterList values)
        {
            throw Refusal(owner, executionOptions, "fetch");
        }

        public static long? PassthroughDelete(this Draritix.Data.ActionProcedures actionProcedures, GlobalState owner, ExecutionOptions executionOptions,
            EntityFieldCollection entityFields, QueryObject queryObject)
        {
            throw Refusal(owner, executionOptions, "delete");
        }

        public static InsertResponse PassthroughInsert(this Draritix.Data.ActionProcedures actionProcedures, GlobalState owner, ExecutionOptions executionOptions,
            EntityFieldCollection entityFields, ParameterList values)
        {
            throw Refusal(owner, executionOptions, "insert");
        }

        public static long? PassthroughUpdate(this Draritix.Data.ActionProcedures actionProcedures, GlobalState owner, ExecutionOptions executionOptions,
            EntityFieldCollection entityFields, QueryObject queryObject, ParameterList values, ResultSet sourceContext)
        {
            throw Refusal(owner, executionOptions, "update");
        }

        private static DraritixSystemException Refusal(GlobalState owner, ExecutionOptions executionOptions, string action)
        {
            return new DraritixSystemException(owner, executionOptions, "itgenhmr050", $"The action procedures hold no passthrough {action} of an object's entity fields.");
        }
    }
}
