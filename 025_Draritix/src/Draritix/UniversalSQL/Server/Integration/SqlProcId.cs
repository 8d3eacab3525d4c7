/*
 * Numbers stored-procedure identifiers as 16-bit values.
 */
namespace Draritix.UniversalSQL.Server.Integration;

public enum SqlProcId : ushort
{
    /// <summary>
    /// Counting up by one from 1, Sp_Unprepare is 15.
    /// </summary>
    Sp_Cursor = 1,
    Sp_CursorOpen,
    Sp_CursorPrepare,
    Sp_CursorExecute,
    Sp_CursorPrepExec,
    Sp_CursorUnprepare,
    Sp_CursorFetch,
    Sp_CursorOption,
    Sp_CursorClose,
    Sp_ExecuteSql,
    Sp_Prepare,
    Sp_Execute,
    Sp_PrepExec,
    Sp_PrepExecRpc,
    Sp_Unprepare
}
