using System;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The texts of controls as shown: a text that refers to resources ("{res:...}") is translated into the user's
    /// language, as the advanced controls do with their texts; another text is shown as it is.
    /// </summary>
    public static class LanguageUtil
    {
        public static string ProcessControlParameters(GlobalState owner, ExecutionOptions executionOptions, string text)
        {
            if (string.IsNullOrEmpty(text) || !text.Contains("{res:"))
            {
                return text;
            }

            return ((Draritix.Basics.ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, text);
        }

        /// <summary>
        /// The text of a control as shown; a control without a text shows its accessible name.
        /// </summary>
        public static string ProcessControlParameters(GlobalState owner, ExecutionOptions executionOptions, string text, string accessibleName)
        {
            return ProcessControlParameters(owner, executionOptions, string.IsNullOrEmpty(text) ? accessibleName : text);
        }
    }
}
