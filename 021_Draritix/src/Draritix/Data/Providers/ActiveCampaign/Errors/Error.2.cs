/*
 * Turns an error returned by the service into one readable line. Known error codes become
 * sentences, the offending column is taken from the source pointer, and the title, details and
 * extra error text are appended when present. The text is rebuilt on every read and no state is
 * kept.
 */
using System.ComponentModel.DataAnnotations;
using System.Text;

namespace Draritix.Data.Providers.ActiveCampaign.Errors;

/// <summary>
/// However, if an error is encountered by validating against our schema after the request is made, you'll get a single
/// error in the response with all information anyway.
/// </summary>
public partial class Error
{
    /// <summary>
    /// Codes compared with Code in FormattedErrorMessage. A code that matches none of the cases
    /// falls to the default branch, which prints the raw code.
    /// </summary>
    internal const string ERROR_CODE_FIELD_MISSING = "field_missing";
    internal const string ERROR_CODE_FIELD_INVALID = "field_invalid";
    internal const string ERROR_CODE_DUPLICATE     = "duplicate";

    internal const string ERROR_CODE_EMAIL_INVALID = "email_invalid";

    public string FormattedErrorMessage
    {
        get
        {
            // Strips the JSON pointer prefix so only the attribute name remains, e.g.
            // '/data/attributes/email' becomes 'email'. A pointer of another shape is kept whole,
            // and a missing Source or empty pointer yields null.
            var column =
                string.IsNullOrEmpty(Source?.Pointer)
                    ? null
                    : Source.Pointer!.StartsWith("/data/attributes/")
                        ? Source.Pointer["/data/attributes/".Length..]
                        : Source.Pointer;

            var message = new StringBuilder(128);

            switch (Code)
            {
                // Example: code field_missing, pointer '/data/attributes/email' and title
                // 'Required' give "Value missing for required column 'email'. Required".
                case ERROR_CODE_FIELD_MISSING:
                    message.Append($"Value missing for required column '{column}'.");
                    break;

                case ERROR_CODE_FIELD_INVALID:
                    message.Append($"Value invalid for column '{column}'.");
                    break;

                case ERROR_CODE_DUPLICATE:
                // Duplicate and any unrecognised code share this branch: the code leads, and the
                // column follows only when one was found.
                default:
                    message.Append(Code);
                    if (!string.IsNullOrEmpty(column))
                    {
                        message.Append(" ");
                        message.Append(column);
                        message.Append(": ");
                    }
                    break;
            }

            message.Append(" ");
            message.Append(Title);

            // Details and ErrorText are optional and are skipped when null or empty, so no empty
            // parentheses or trailing text appear.
            if (!string.IsNullOrEmpty(Details))
            {
                message.Append(" (");
                message.Append(Details);
                message.Append(")");
            }

            if (!string.IsNullOrEmpty(ErrorText))
            {
                message.Append(" ");
                message.Append(ErrorText);
            }

            return message.ToString();
        }
    }
}
