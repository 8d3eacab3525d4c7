using System.Globalization;
using System.Text;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// A text in 7-bit US ASCII, as the licence window reads a licence key pasted from the clipboard: letters lose their
/// accents, and the other characters beyond ASCII go.
/// </summary>
public static class StringAsciiExtensions
{
    public static string ToUs7Ascii(this string text)
    {
        if (text == null)
        {
            return null;
        }

        var builder = new StringBuilder(text.Length);

        foreach (char character in text.Normalize(NormalizationForm.FormD))
        {
            if (character < 128 && CharUnicodeInfo.GetUnicodeCategory(character) != UnicodeCategory.NonSpacingMark)
            {
                builder.Append(character);
            }
        }

        return builder.ToString();
    }
}
