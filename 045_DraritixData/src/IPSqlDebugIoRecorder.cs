/*
 * Records IO requests with their answers and plays answers back for requests; IoRecordingMode
 * reports whether recording, playback or neither applies.
 */
namespace Draritix.Data;


public interface IPSqlDebugIoRecorder
{
  PSqlDebugIoRecordingMode IoRecordingMode
  {
    get;
  }

  void Position(PSqlDebugIoRequest request);

  void Record
    ( GlobalState         owner
      , ExecutionOptions    executionOptions
    , PSqlDebugIoRequest request
    , PSqlDebugIoAnswer  answer
    );

  PSqlDebugIoAnswer PlayBack
    ( GlobalState         owner
      , ExecutionOptions    executionOptions
    , PSqlDebugIoRequest request);
}
