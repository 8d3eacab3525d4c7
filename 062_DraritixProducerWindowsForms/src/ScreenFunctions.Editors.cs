using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The function of the code value editor, under the name of its help topic that the editor passes and checks.
    /// </summary>
    internal static class Globals
    {
        internal const string TopicCveCodes = KnownFunctions.fenladex_code_value_details;
    }

    /// <summary>
    /// The function of the view editor, under the name that the editor passes and checks.
    /// </summary>
    internal static class ModuleFunctions
    {
        internal const string DetailsEditViews = KnownFunctions.fenladex_view_details;
    }

    /// <summary>
    /// The function of the preferences editor, under the label that the editor passes and checks.
    /// </summary>
    internal static class UserSpecificRf
    {
        internal const string Label = KnownFunctions.fenladex_preferences_details;
    }
}
