/*
 * Cleans pasted text down to a bare licence key and throws a ValidationException when the result
 * is empty or its length falls outside the bounds from GetLicenseKeyMinimumLength and
 * GetLicenseKeyMaximumLength. Whitespace is always stripped. When the maximum exceeds 40, the
 * header and footer markers, outer separator characters and line endings are also removed. A key
 * that is too short is matched against several recognisable shapes, so each shape gets its own
 * error code and translated hints before a generic code is used. Any input that passes every check
 * is returned in its cleaned form.
 */
namespace Draritix.Basics
{
   using Draritix.Basics;
   using Draritix.Basics.Licensing;
   using System;
   using System.Linq;

   internal partial class CryptoLicensingLicenceSystem : ILicenceSystem
   {
      /// <summary>
      /// Each rejection is an exception, so a returned value has passed every check below; all
      /// message texts come from TranslationsManual lookups keyed per error code.
      /// </summary>
      public string ExtractLicenseKeyFromText( GlobalState owner, ExecutionOptions executionOptions, string textWithLicenseKey )
      {
         // Whitespace is stripped first so that the emptiness test in the extended-format check
         // sees text without blanks.
         string trimmedHaveLicenseKey = textWithLicenseKey.TrimAllWhitespaces();

         // Both bounds are read once and reused. The minimum is quoted in the empty and too-short
         // hints, and the maximum in the too-long hint.
         int minimumMinimumRemoteLicenseKeyLength      = GetLicenseKeyMinimumLength( owner, executionOptions );
         int minimumMaximumRemoteLicenseKeyLength      = GetLicenseKeyMaximumLength( owner, executionOptions );

         // Check for extended license format.
         //
         if ( minimumMaximumRemoteLicenseKeyLength > 40
              && !string.IsNullOrEmpty( trimmedHaveLicenseKey ) )
         {
            // Remove studio/connection dialog related header.
            // 
            trimmedHaveLicenseKey              = trimmedHaveLicenseKey.TrimPrefix( "BEGIN LICENSE KEY", true, false, StringComparison.Ordinal );
            // Both marker strings are matched with ordinal comparison, so they must match exactly,
            // case included.
            trimmedHaveLicenseKey              = trimmedHaveLicenseKey.TrimSuffix( "END LICENSE KEY", true, true, StringComparison.Ordinal );

            // Just remove all whitespaces.
            // 
            trimmedHaveLicenseKey              = trimmedHaveLicenseKey.TrimAllWhitespaces();

            // Remove the remaining header/footer characters.
            //
            trimmedHaveLicenseKey              = trimmedHaveLicenseKey.Trim( KEY_PART_SEPARATOR );

            // Trim with KEY_PART_SEPARATOR only strips separators at the two ends of the string,
            // so separators inside the key stay part of it.
            trimmedHaveLicenseKey              = StringifyFormat.ReplaceLineEndings( trimmedHaveLicenseKey, string.Empty );
         }

         // Runs for every input so that both paths end in the same whitespace-free form; after the
         // extended-format branch it repeats earlier trimming.
         trimmedHaveLicenseKey                         = trimmedHaveLicenseKey.TrimAllWhitespaces();

         // Verify intermediate form: are we aware of an empty license?
         //
         if (string.IsNullOrEmpty(trimmedHaveLicenseKey))
         {
            // This is reached when the input held only whitespace, or, in the extended format,
            // only markers and separators.
            throw new ValidationException(owner, executionOptions,
                 "itgenlic777",
                 TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did777_user_message"),
                 TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did777_hint_par1").FormatSafe(
                     minimumMinimumRemoteLicenseKeyLength));
         }

         // Verify intermediate form: are we aware of a too short license?
         // 
         if (trimmedHaveLicenseKey.Length < minimumMinimumRemoteLicenseKeyLength)
         {
            // The shape checks run only when the key is shorter than the minimum, and each one
            // throws, so the first match wins. Example: "L12345" has length 6, starts with "L" and
            // the rest is numeric, so it gets itgenlic828. char.IsNumber also accepts non-ASCII
            // numeric characters.
            if (trimmedHaveLicenseKey.Length >= 4
                && trimmedHaveLicenseKey.Length <= 10
                && trimmedHaveLicenseKey.StartsWith( "L" )
                && trimmedHaveLicenseKey.Substring( 1 )
                                        .All( char.IsNumber ) )
            {
               // The user message shows the offending text cut to 128 characters, and the hint is
               // four translated parts joined by spaces.
               throw new ValidationException(owner, executionOptions,
                    "itgenlic828",
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did828_user_message_par1").FormatSafe(
                        trimmedHaveLicenseKey.CutOutWithEllipsis(128)),
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did828a_hint")
                    + " "
                    + TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did828b_hint").FormatSafe(
                        minimumMinimumRemoteLicenseKeyLength)
                    + " "
                    + TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did828c_hint")
                    + " "
                    + TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did828d_hint")
               );
            }
            // Example: "130000000000000001" has 18 characters, starts with "13" and parses to a
            // value inside [130_000_000_000_000_000, 140_000_000_000_000_000), so it gets
            // itgenlic829. This branch can only fire when the minimum exceeds 18.
            if (trimmedHaveLicenseKey.Length == 18
                && trimmedHaveLicenseKey.StartsWith( "13" )
                && decimal.TryParse(trimmedHaveLicenseKey, out decimal parsedStudioLicenseKey )
                && parsedStudioLicenseKey >= 130_000_000_000_000_000M
                && parsedStudioLicenseKey < 140_000_000_000_000_000M
               )
            {
               throw new ValidationException(owner, executionOptions,
                    "itgenlic829",
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did829_user_message_par1").FormatSafe(
                        trimmedHaveLicenseKey.CutOutWithEllipsis(128)),
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did829a_hint")
                    + " "
                    + TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did829b_hint").FormatSafe(
                        minimumMinimumRemoteLicenseKeyLength)
                    + " "
                    + TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did829c_hint")
                    + " "
                    + TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did829d_hint")
               );
            }
            // This matches eight four-character groups joined by seven hyphens, for example
            // "ABCD-EFGH-IJKL-MNOP-QRST-UVWX-YZ12-3456". The characters inside the groups are not
            // checked.
            if (trimmedHaveLicenseKey.Length == 39
                && trimmedHaveLicenseKey.Count( character => character == '-' ) == 7
                && trimmedHaveLicenseKey[ 4 ] == '-' 
                && trimmedHaveLicenseKey[ 9 ] == '-' 
                && trimmedHaveLicenseKey[ 14 ] == '-' 
                && trimmedHaveLicenseKey[ 19 ] == '-' 
                && trimmedHaveLicenseKey[ 24 ] == '-' 
                && trimmedHaveLicenseKey[ 29 ] == '-' 
                && trimmedHaveLicenseKey[ 34 ] == '-' 
            )
            {
               // This follows the same message layout as the other shape errors, with its own code
               // and hint keys.
               throw new ValidationException(owner, executionOptions,
                    "itgenlic830",
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did830_user_message_par1").FormatSafe(
                        trimmedHaveLicenseKey.CutOutWithEllipsis(128)),
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did830a_hint")
                    + " "
                    + TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did830b_hint").FormatSafe(
                        minimumMinimumRemoteLicenseKeyLength)
                    + " "
                    + TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did830c_hint")
                    + " "
                    + TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did830d_hint")
               );
            }

            // We were not able to detect why this license is rejected.
            //

            if (DraritixLicenceSystem.IsPossibleDraritixLicenseKey(owner, executionOptions, trimmedHaveLicenseKey))
            {
               // DraritixLicenceSystem.IsPossibleDraritixLicenseKey decides on one more
               // recognisable form, which gets its own code and a hint that quotes the minimum
               // length.
               throw new ValidationException(owner, executionOptions,
                    "itgenlic962",
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_lic962_msg"),
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_lic962_hint_par1").FormatSafe(
                        minimumMinimumRemoteLicenseKeyLength));
            }

            // This generic short-key error is thrown when no shape matched. Because every
            // too-short branch throws, the code after this block sees only keys of at least the
            // minimum length.
            throw new ValidationException(owner, executionOptions,
                 "itgenlic365",
                 TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did365_user_message_par1").FormatSafe(
                     trimmedHaveLicenseKey.CutOutWithEllipsis(128)),
                 TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did365b_hint").FormatSafe(
                     minimumMinimumRemoteLicenseKeyLength)
               + " " + TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did365c_hint")
                 + " " + TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did365d_hint")
            );
         }

         // Verify intermediate form: are we aware of a too long license?
         // 
         if (trimmedHaveLicenseKey.Length > minimumMaximumRemoteLicenseKeyLength)
         {
            // Length is measured after all cleaning. When the maximum is 40 or less, marker text
            // is not removed and counts toward the length.
            throw new ValidationException(owner, executionOptions,
                 "itgenlic366",
                 TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did366_user_message_par1").FormatSafe(
                     trimmedHaveLicenseKey.CutOutWithEllipsis(128)),
                 TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_did366_hint_par1").FormatSafe(
                     minimumMaximumRemoteLicenseKeyLength)
               );
         }

         // The returned key has no whitespace and a length between the minimum and maximum, both
         // inclusive.
         return trimmedHaveLicenseKey;
      }
   }
}
