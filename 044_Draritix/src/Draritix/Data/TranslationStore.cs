/*
 * Keeps one language's translations in a key-to-value dictionary. The dictionary can be loaded
 * from a file, a stream or text in a tag format, a <hash> element followed by
 * <k>key</k><v>value</v> pairs. It can be written back to the file it came from. Every loader
 * purges first, and Read clears the changed flag, so freshly loaded content is saved only after
 * something changes. Translate fetches unknown keys from the database and adds them, and
 * RefreshTranslations merges a newer set when the database reports a different hash. Text holding
 * {res:...} markers goes through TranslationScanner, which calls back into this store.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Web;

using Draritix.Basics;

namespace Draritix.Data
{
    public class TranslationStore : ITranslator
    {
        private const string HASH_START = "<hash>";
        private const string HASH_END = "</hash>";
        private const string KEY_START = "<k>";
        private const string KEY_END = "</k>";
        private const string VALUE_START = "<v>";
        private const string VALUE_END = "</v>";
        /// <summary>
        /// These are the characters of the encoded angle brackets. A value holding any of them (an
        /// ampersand, a semicolon, or even the letters l, t or g) is HTML-decoded on read.
        /// </summary>
        private static readonly char[] HTML_ENCODED_CHAR_HINT = "&lt;&gt;".ToCharArray();

        /// <summary>
        /// Set when the store gains content that is not in its source. SaveTranslations writes only
        /// while this is set, and Purge and Read(text) clear it.
        /// </summary>
        private bool hasTranslationsChanged = false;

        public TranslationStore()
        {
            Translations = new Dictionary<string, string>();
        }

        /// <summary>
        /// Set only by LoadTranslations(filename), even when that file does not exist, so a later
        /// save creates it. Stream and text loads set it null, so their content is never written
        /// out.
        /// </summary>
        public string TranslationStoreFileLocation { get; private set; }

        /// <summary>
        /// Version tag of the loaded set. It is sent to the database on refresh and compared to
        /// decide whether to re-read.
        /// </summary>
        public string Hash { get; private set; }

        public Dictionary<string, string> Translations { get; private set; }

        public void LoadTranslations(string filename)
        {
            // Purging first means a missing file leaves an empty store rather than the previous
            // content.
            Purge();

            TranslationStoreFileLocation = filename;

            if (!string.IsNullOrEmpty(TranslationStoreFileLocation))
            {
                if (File.Exists(TranslationStoreFileLocation))
                {
                    Trace.WriteLine(string.Format("Reading translations from file '{0}'.", TranslationStoreFileLocation));

                    var serialized = File.ReadAllText(TranslationStoreFileLocation);
                    Read(serialized);

                    Trace.WriteLine(string.Format("{0} translation(s) from {1} character(s) read.", Translations.Count, serialized.Length));

                    return;
                }
            }

            Trace.WriteLine(string.Format("Not reading from file '{0}' since filename does not exist.", TranslationStoreFileLocation));
        }

        public void LoadTranslations(System.IO.Stream stream)
        {
            Purge();

            TranslationStoreFileLocation = null;

            if (stream != null)
            {
                Trace.WriteLine("Reading translations from stream.");

                var serialized = "";
                // Disposing the reader also closes the caller's stream.
                using (StreamReader sr = new StreamReader(stream))
                {
                    serialized = sr.ReadToEnd();
                }

                Read(serialized);

                Trace.WriteLine(string.Format("Stream containing {0} character(s) read.", serialized.Length));
            }
            else
            {
                Trace.WriteLine("Stream is null; not reading translations.");
            }
        }

        public void LoadTranslationsFromText(string text)
        {
            Purge();

            TranslationStoreFileLocation = null;

            if (!string.IsNullOrEmpty(text))
            {
                Trace.WriteLine("Reading translations from text.");

                Read(text);

                Trace.WriteLine(string.Format("Text containing {0} character(s) read.", text.Length));
            }
            else
            {
                Trace.WriteLine("Text is null or empty; not reading translations.");
            }
        }

        public void SaveTranslations()
        {
            if (hasTranslationsChanged)
            {
                if (!string.IsNullOrEmpty(TranslationStoreFileLocation))
                {
                    Trace.WriteLine(string.Format("Writing translations to file '{0}'.", TranslationStoreFileLocation));

                    File.WriteAllText(TranslationStoreFileLocation, Write());
                }
            }
        }

        public void RefreshTranslations()
        {
            Trace.WriteLine(string.Format("Getting all translations from RheosDB profile API; existing hash '{0}'.", Hash));
            string newHash, newTranslations;
            // The database gets the current hash and returns a new hash with the full serialized
            // set. An empty or unchanged hash leaves the store as it is.
            DataContextProvider.Current.DataContext.ActionProcedures.GetAllTranslations(Hash, out newHash, out newTranslations);

            Trace.WriteLine(string.Format("New hash '{0}'.", newHash));
            if (!string.IsNullOrEmpty(newHash))
            {
                if (!string.Equals(Hash, newHash))
                {
                    Hash = newHash;
                    // Merges into the existing dictionary: keys in the new set overwrite old
                    // values, and keys absent from it are kept.
                    ReadTranslationsOnly(newTranslations);
                    hasTranslationsChanged = true;
                }
            }
        }

        public string GetTranslation(string key)
        {
            // The store looks keys up by itself, so the scan needs no owner or execution options.
            return GetTranslation(null, null, key, out _);
        }

        /// <summary>
        /// Translates the keys {res:key?parameter&amp;parameter} in a text.
        /// </summary>
        public string GetTranslation(GlobalState owner, ExecutionOptions executionOptions, string text)
        {
            return GetTranslation(owner, executionOptions, text, out _);
        }

        /// <summary>
        /// Translates the keys {res:key?parameter&amp;parameter} in a text and tells whether any was translated.
        /// </summary>
        public string GetTranslation(GlobalState owner, ExecutionOptions executionOptions, string text, out bool foundTranslation)
        {
            // Text without '{' cannot hold a {res:...} marker, so it is returned unchanged without
            // scanning; for example, Save comes back as Save.
            if (string.IsNullOrEmpty(text) || !text.Contains("{"))
            {
                foundTranslation = false;
                return text;
            }

            return TranslationScanner.Parse(owner, executionOptions, this, text, null, out foundTranslation);
        }

        /// <summary>
        /// Gets the translation of the key and tells whether there is one. The store holds one language, so the
        /// language code is not looked at.
        /// </summary>
        public string GetTranslationOfKey(GlobalState owner, ExecutionOptions executionOptions, string key, string languageCode, out bool foundTranslation)
        {
            if (string.IsNullOrEmpty(key))
            {
                foundTranslation = false;
                return key;
            }

            // Translate may return null when the database has no translation. The key is then
            // returned with foundTranslation false; for example, MODULE.X gives MODULE.X.
            string translation = Translate(key);

            foundTranslation = translation != null;

            return translation ?? key;
        }

        /// <summary>
        /// Resets hash, content and changed flag together so the store matches an empty source.
        /// </summary>
        public void Purge()
        {
            Hash = null;
            Translations.Clear();

            hasTranslationsChanged = false;
        }

        public void Read(string text)
        {
            var startTime = DateTime.Now;
            Trace.WriteLine(string.Format("Reading translation(s) from {0} character(s).", text == null ? 0 : text.Length));

            if (!string.IsNullOrEmpty(text))
            {
                string hash, translations;
                ExtractHashAndTranslations(text, out hash, out translations);

                // The hash is replaced even when the text holds no pairs, so a later refresh
                // compares against the loaded version.
                Hash = hash;

                ReadTranslationsOnly(translations);
            }

            // The content now matches its source, so nothing is pending to save.
            hasTranslationsChanged = false;

            var stopTime = DateTime.Now;
            Trace.WriteLine("Done.");

            Trace.WriteLine(string.Format("Took {0} ms.", (stopTime - startTime).TotalMilliseconds));
        }

        public static void ExtractHashAndTranslations(string text, out string hash, out string translations)
        {
            if (!string.IsNullOrEmpty(text))
            {
                // Worked example with <hash>ab</hash><k>…: hashStart is 6, and </hash> is found at
                // 8, so hashEnd is 15. The hash is then Substring(6, 15-6-7), which is ab, and the
                // translations are everything from index 15.
                int hashStart = text.IndexOf(HASH_START) + HASH_START.Length;
                int hashEnd = text.IndexOf(HASH_END, hashStart) + HASH_END.Length;

                hash = text.Substring(hashStart, hashEnd - hashStart - HASH_END.Length);

                translations = text.Substring(hashEnd);
            }
            else
            {
                hash = null;
                translations = null;
            }
        }

        public void Read(string hash, string translations)
        {
            var startTime = DateTime.Now;
            Trace.WriteLine(string.Format("Reading translation(s) from {0} character(s); hash '{1}'.", translations.Length, hash));

            // An equal hash means the same set is already loaded, so the text is not parsed. A
            // different hash replaces the hash, merges the pairs and marks the store for saving.
            if (!string.Equals(hash, Hash))
            {
                Hash = hash;

                ReadTranslationsOnly(translations);

                hasTranslationsChanged = true;
            }

            var stopTime = DateTime.Now;
            Trace.WriteLine("Done.");

            Trace.WriteLine(string.Format("Took {0} ms.", (stopTime - startTime).TotalMilliseconds));
        }

        /// <summary>
        /// Worked example with &lt;k&gt;A&lt;/k&gt;&lt;v&gt;B&lt;/v&gt;: the key spans indexes 3 to
        /// 4 and is A. &lt;v&gt; is searched from index 8, so the value starts at 11, ends at 12
        /// and is B. The next scan starts at 16, finds no &lt;k&gt;, and the loop ends.
        /// </summary>
        private void ReadTranslationsOnly(string translations)
        {
            // <k>MODULE.MYTEXT</k>

            lock (Translations)
            {
                var key = "";
                var value = "";

                int startFrom = 0;
                int startPos = 0;
                int endPos = 0;
                int keyStartLen = KEY_START.Length;
                int keyEndLen = KEY_END.Length;
                int valueStartLen = VALUE_START.Length;
                int valueEndLen = VALUE_END.Length;

                while (startFrom >= 0)
                {
                    startFrom = translations.IndexOf(KEY_START, startFrom);

                    if (startFrom >= 0)
                    {
                        startPos = startFrom + keyStartLen;

                        endPos = translations.IndexOf(KEY_END, startPos);

                        key = translations.Substring(startPos, endPos - startPos);

                        // Anything between </k> and the next <v> is skipped.
                        startPos = translations.IndexOf(VALUE_START, endPos + keyEndLen) + valueStartLen;

                        endPos = translations.IndexOf(VALUE_END, startPos);

                        value = translations.Substring(startPos, endPos - startPos);
                        if (value.IndexOfAny(HTML_ENCODED_CHAR_HINT) >= 0)
                        {
                            value = HttpUtility.HtmlDecode(value);
                        }

                        // The indexer lets a later duplicate key overwrite an earlier one instead
                        // of throwing.
                        Translations[key] = value;

                        if (key.Length >= 4)
                        {
                            Trace.WriteLine(string.Format("Debug: '{0}'.", key));
                        }

                        startFrom = endPos + valueEndLen;
                    }
                }
            }
        }

        /// <summary>
        /// Produces the format that Read parses. The hash comes first on its own line, then each
        /// pair. Keys are written raw.
        /// </summary>
        public string Write()
        {
            var sb = new StringBuilder();

            sb.Append(HASH_START);
            sb.Append(Hash);
            sb.Append(HASH_END);
            sb.AppendLine();

            foreach (KeyValuePair<string, string> kvp in Translations)
            {
                sb.Append(KEY_START);
                sb.Append(kvp.Key);
                sb.Append(KEY_END);
                
                sb.Append(VALUE_START);
                // Encoding turns < into &lt;, so a value cannot end its own <v> element early.
                // Read decodes it again because the encoded form contains the hint characters.
                sb.Append(HttpUtility.HtmlEncode(kvp.Value));
                sb.Append(VALUE_END);
            }

            Trace.WriteLine(string.Format("Translations.Write wrote {0} character(s)", sb.Length));

            return sb.ToString();
        }

        /// <summary>
        /// Gets the translation of the key, the key itself when it is not known.
        /// </summary>
        public string GetTranslationOfKey(GlobalState owner, ExecutionOptions executionOptions, string key)
        {
            // Returns whatever Translate gives, unchanged; unlike the five-argument overload, it
            // does not fall back to the key here.
            return Translate(key);
        }

        /// <summary>
        /// Gets the translation of the key, looked up in the database when it is not in the store.
        /// </summary>
        public string Translate(string key)
        {
            string translation;
            bool found;
            // The lock covers only dictionary access, not the database call. Two concurrent misses
            // on one key may therefore both query the database.
            lock (Translations)
            {
                found = Translations.TryGetValue(key, out translation);
            }
            if (!found)
            {
                // lookup database
                Trace.WriteLine(string.Format("Looking up translation '{0}.", key));

                translation = DataContextProvider.Current.DataContext.ActionProcedures.GetTranslation(key);

                lock (Translations)
                {
                    // Re-checked under the lock so that the first stored result wins and Add does
                    // not throw when another thread added the key meanwhile.
                    if (!Translations.ContainsKey(key))
                    {
                        Translations.Add(key, translation);
                        // A key learned from the database is not yet in the file, so the next
                        // SaveTranslations writes it.
                        hasTranslationsChanged = true;
                    }
                }
            }

            return translation;
        }
    }
}
