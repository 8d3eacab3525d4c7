// Constants, in no file: how the model editor reports an unexpected error (ModelEditorForm's calls of
// HandleUnexpectedException with DIALOG_SHOW and DIALOG_CAUGHT), written from those calls: the error shown in a dialog,
// caught, the editor going on.
namespace Draritix.Producer.Composition
{
    internal static class Constants
    {
        internal const bool DIALOG_SHOW = true;

        internal const bool DIALOG_CAUGHT = true;
    }
}
