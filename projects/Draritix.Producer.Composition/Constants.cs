// Constants, in no file: how the model editor reports an unexpected error (ModelEditorForm's calls of
// HandleUnexpectedException with DIALOG_SHOW and DIALOG_CAUGHT), written from those calls: the error shown in a dialog,
// caught, the editor going on. INTEGRATED_VERSION_XPATH, the XPath of the version that a repository's XML holds (the
// stylesheet of Utility.GetIntegratedVersionNumber selects its value), is in no file and no file shows its value: it is
// declared absent and throws where it is read.
namespace Draritix.Producer.Composition
{
    internal static class Constants
    {
        internal const bool DIALOG_SHOW = true;

        internal const bool DIALOG_CAUGHT = true;

        internal static string INTEGRATED_VERSION_XPATH
        {
            get { throw new System.NotSupportedException("Constants.INTEGRATED_VERSION_XPATH, the XPath of a repository's version, is in no file."); }
        }
    }
}
