using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The check of a field's content by its display control, as the details editors run it on every change: an e-mail
    /// address must have the form of one, with a top level domain that exists.
    /// </summary>
    public static class DisplayControlValidation
    {
        /// <summary>
        /// Whether the content of a field with the display control is checked.
        /// </summary>
        public static bool IsValidated(string displayControl)
        {
            return displayControl == DisplayControls.EmailAddress;
        }

        /// <summary>
        /// Whether the content is not valid for the display control, with the reason for the log and for the user; an empty
        /// content is valid here (whether it is required is checked apart).
        /// </summary>
        public static bool IsContentInvalid(GlobalState owner, ExecutionOptions executionOptions, string displayControl, object value, out string reasonError, out string reasonHuman)
        {
            reasonError = null;
            reasonHuman = null;

            string text = value?.ToString();

            if (displayControl == DisplayControls.EmailAddress && !string.IsNullOrEmpty(text) && !EmailUtility.IsValidEmailAddressFormat(owner, executionOptions, text))
            {
                reasonError = StringifyFormat.FormatSafe("'{0}' is not a valid e-mail address.", text);
                reasonHuman = StringifyFormat.FormatSafe(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_email_address_is_invalid_par1, text);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Reads the list of top level domains that the e-mail check uses ahead, away from the screen's thread, so that the
        /// check of each change does not wait for it.
        /// </summary>
        public static void RefreshEmailAddressValidation(GlobalState owner, ExecutionOptions executionOptions)
        {
            Task.Run(() => HttpHelper.IsOnTldPreloadListCached(owner, executionOptions, "com", null, true));
        }
    }
}
