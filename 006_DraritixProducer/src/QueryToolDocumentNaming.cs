using Draritix.Basics;
using Draritix.Producer.Data;
using System.Collections.Generic;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer
{
	/// <summary>
	/// Provides unique titles for new Query Tool documents.
	/// </summary>
	public static class QueryToolDocumentNaming
	{
		/// <summary>
		/// Proposes the next unused title for a new document, e.g. "New.sql", "New 2.sql", "New 3.sql".
		/// </summary>
		/// <param name="existingTitles">Titles of all already open documents.</param>
		/// <param name="fileNameExtension">File name extension, e.g. "sql".</param>
		/// <param name="documentNameFormat">
		/// Title format containing "{0}" for an optional suffix and "{1}" for the file name extension.
		/// Defaults to the translated "fenladex_new_file_par2".
		/// </param>
		/// <returns>The first title starting at "New.*" that is not yet in use.</returns>
		public static string ProposeNewName(
			IEnumerable<string> existingTitles,
			string fileNameExtension,
			string documentNameFormat = null)
		{
			// The caller's format wins, then the translation, then a built-in English format. An
			// empty translation counts as a format and is not replaced.
			var format = documentNameFormat ?? DataContext.Current.Translations.fenladex_new_file_par2 ?? "New{0}.{1}";

			// Ordinal comparison, so "new.sql" does not block "New.sql". Duplicate titles collapse
			// in the set. A null existingTitles makes the HashSet constructor throw.
			var used = new HashSet<string>(existingTitles, System.StringComparer.Ordinal);

			// The first candidate passes null for the suffix, which gives "New.sql" with the
			// default format.
			var candidate = StringifyFormat.FormatSafe(format, null, fileNameExtension);

			// Numbering starts at 2, so the unnumbered name stands for the first document. If
			// "New.sql" and "New 2.sql" are in use, the result is "New 3.sql".
			int suffix = 2;

			// The first gap wins. With "New.sql" and "New 3.sql" taken, the result is "New 2.sql".
			// A format without "{0}" gives the same candidate every time, so the loop never ends
			// once that name is taken.
			while (used.Contains(candidate))
			{
				candidate = StringifyFormat.FormatSafe(format, $" {suffix}", fileNameExtension);
				suffix++;
			}

			return candidate;
		}
	}
}
