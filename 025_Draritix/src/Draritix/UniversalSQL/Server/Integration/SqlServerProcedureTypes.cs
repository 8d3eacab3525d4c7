/*
 * Integer codes that classify a routine as unknown, procedure or function.
 */
namespace Draritix.UniversalSQL.Server.Integration;

public static class SqlServerProcedureTypes
{
    public const int SQL_PT_UNKNOWN   = 0;
    public const int SQL_PT_PROCEDURE = 1;
    public const int SQL_PT_FUNCTION  = 2;
}
