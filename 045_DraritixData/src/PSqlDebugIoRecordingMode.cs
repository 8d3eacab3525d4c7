/*
 * Mode for debug IO recording; None is the first member and so the default value.
 */
namespace Draritix.Data;


public enum PSqlDebugIoRecordingMode
{
  None,
  Record,
  PlayBack
}
