/*
 * An IPSqlDebugIoRecorder that can say, per request, whether the body text is wanted.
 */
namespace Draritix.Data;


public interface IPSqlDebugIoBodyRecorder : IPSqlDebugIoRecorder
{
  bool
    IsBodyTextWanted(PSqlDebugIoRequest request);
}
