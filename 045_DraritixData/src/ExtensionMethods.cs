namespace Draritix.Data
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Extension methods.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// The digits, the characters of a positive integer.
        /// </summary>
        public static readonly char[] PositiveIntegerCharacters = "0123456789".ToCharArray();

        /// <summary>
        /// The time rounded down to a whole number of steps since the start of the calendar (a step of a week floors to the
        /// same day of the week).
        /// </summary>
        public static DateTime Floor(DateTime value, TimeSpan step)
            => new DateTime(value.Ticks - value.Ticks % step.Ticks, value.Kind);

        /// <summary>
        /// Whether the exception, or one of its inner exceptions, is an <see cref="OAuthException"/>.
        /// </summary>
        public static bool IsSelfOrInnerOAuthException(this Exception exception)
        {
            for (Exception current = exception; current != null; current = current.InnerException)
            {
                if (current is OAuthException)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Whether trying again may succeed: as the exception says, else by <see cref="Basics.FailureClassifier"/>; null when unknown.
        /// </summary>
        public static bool? IsRecoverable(this Exception exception)
            => (exception as Basics.ValidationException)?.IsRecoverable ?? Basics.FailureClassifier.ToIsRecoverable(Basics.FailureClassifier.Classify(null, null, exception));

        private static readonly System.Text.Json.JsonSerializerOptions jsonSerializerOptions = new System.Text.Json.JsonSerializerOptions
        {
            WriteIndented = true,
            ReadCommentHandling = System.Text.Json.JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
            PropertyNameCaseInsensitive = true,
            DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull
        };

        /// <summary>
        /// The options to write and read the settings (databases and their data containers) in JSON: indented, leaving
        /// out nulls, and reading comments, trailing commas and names in any case, as the settings files are read.
        /// </summary>
        public static System.Text.Json.JsonSerializerOptions GetJsonSerializerOptions(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            return jsonSerializerOptions;
        }

        /// <summary>
        /// The text cleaned for storage as an SQL text value: control characters other than tab, carriage return and
        /// line feed, and unpaired surrogates are removed. The same instance is returned when nothing is removed.
        /// </summary>
        public static string CleanStringAsSqlValue(this string text, Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            StringBuilder cleaned = null;

            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                bool keep;

                if (char.IsHighSurrogate(c))
                {
                    keep = i + 1 < text.Length && char.IsLowSurrogate(text[i + 1]);

                    if (keep)
                    {
                        cleaned?.Append(c);
                        c = text[++i];
                    }
                }
                else if (char.IsLowSurrogate(c))
                {
                    keep = false;
                }
                else
                {
                    keep = !char.IsControl(c) || c == '\t' || c == '\r' || c == '\n';
                }

                if (!keep && cleaned == null)
                {
                    cleaned = new StringBuilder(text, 0, i, text.Length);
                }
                else if (keep)
                {
                    cleaned?.Append(c);
                }
            }

            return cleaned == null ? text : cleaned.ToString();
        }

        /// <summary>
        /// The rows of the source that the ACL roles of the configuration may access.
        /// </summary>
        public static IRlsSecurityEnumerable<T> EnforceRowLevelSecurity<T>(this IEnumerable<T> source, Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, RlsEnumerableConfiguration rlsEnumerableConfiguration, string tableName)
            where T : ISparseArray
        {
            return new RlsSecurityEnumerable<T>(owner, executionOptions, source, rlsEnumerableConfiguration, tableName);
        }

        /// <summary>
        /// The rows of the asynchronous source that the ACL roles of the configuration may access.
        /// </summary>
        public static IAsyncRlsSecurityEnumerable<T> EnforceRowLevelSecurityAsync<T>(this IAsyncEnumerable<T> source, Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, RlsEnumerableConfiguration rlsEnumerableConfiguration, string tableName)
            where T : ISparseArray
        {
            return new RlsSecurityAsyncEnumerable<T>(owner, executionOptions, source, rlsEnumerableConfiguration, tableName);
        }

        /// <summary>
        /// The elements in a random order (Fisher-Yates), drawn from the given random generator.
        /// </summary>
        public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source, Random random)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (random == null)
            {
                throw new ArgumentNullException(nameof(random));
            }

            T[] items = source.ToArray();

            random.Shuffle(items);

            return items;
        }

        /// <summary>
        /// A random number from 0 up to, not including, the maximum; 0 for a maximum of 0 or less. Calls from several
        /// threads are serialized, since <see cref="Random"/> is not thread-safe.
        /// </summary>
        public static int Next(this Random random, Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, int maxValue)
        {
            if (maxValue <= 0)
            {
                return 0;
            }

            lock (random)
            {
                return random.Next(maxValue);
            }
        }

        /// <summary>
        /// A random number from 0 up to, not including, the maximum, as the overload for <see cref="int"/>.
        /// </summary>
        public static long Next(this Random random, Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, long maxValue)
        {
            if (maxValue <= 0)
            {
                return 0;
            }

            lock (random)
            {
                return random.NextInt64(maxValue);
            }
        }

        /// <summary>
        /// Add but with error information on error.
        /// </summary>
        public static void AddSafe<K, V>(this IDictionary<K, V> dictionary, K key, V val)
        {
            try
            {
                dictionary.Add(key, val);
            }
            catch (ArgumentException ae)
            {
                // The dictionary's own exception is kept as the inner exception, so its message
                // about the key stays available. The outer message shows the value's text.
                throw new ArgumentException($"value '{val}' is not unique", ae);
            }
        }

        /// <summary>
        /// Add a value to the dictionary if no entry exists yet with the same key.
        /// </summary>
        /// <param name="dictionary">Dictionary to update.</param>
        /// <param name="key">Key to add.</param>
        /// <param name="val">Value to add.</param>
        /// <returns>Whether the item was added.</returns>
        public static bool AddOrKeep<K, V>(this IDictionary<K, V> dictionary, K key, V val)
        {
            // An existing entry is left untouched and false is returned, so a duplicate key never
            // reaches AddSafe from here.
            if (!dictionary.ContainsKey(key))
            {
                dictionary.AddSafe(key, val);
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Clone a dictionary..
        /// </summary>
        public static Dictionary<K, V> Clone<K, V>(this Dictionary<K, V> dictionary)
        {
            // The copy uses the default equality comparer for K. A comparer set on the source
            // dictionary is not carried over.
            Dictionary<K, V> result = new Dictionary<K, V>();

            foreach (KeyValuePair<K, V> kvp in dictionary)
            {
                K key = kvp.Key;
                V  val = kvp.Value;

                // Only keys and values that implement ICloneable are copied. Any other reference
                // is shared with the source. The cast back assumes Clone returns a V or K and
                // throws InvalidCastException otherwise.
                if (val is ICloneable)
                {
                    val = (V)((ICloneable)val).Clone(); 
                }

                if (key is ICloneable)
                {
                    key = (K)((ICloneable)key).Clone(); 
                }

                result.Add(key, val);
            }

            return result;
        }

        /// <summary>
        /// Get first tree item or null.
        /// </summary>
        /// <param name="dictionary">Tree to extract first item from.</param>
        /// <returns>First item or <c>null</c> if empty.</returns>
        public static Tree<K, V> FirstOrDefault<K, V>(this Tree<K, V> dictionary)
        {
            if (dictionary == null)
            {
                return null;
            }

            // Trees enumerate in sorted key order, so this returns the child with the lowest key.
            // An empty tree gives null.
            foreach (KeyValuePair<K, Tree<K, V>> kvp in dictionary)
            {
                return kvp.Value;
            }

            return null;
        }

        /// <summary>
        /// Empty directory.
        /// </summary>
        /// <param name="directory">Directory to empty.</param>
        public static void Empty(this DirectoryInfo directory)
        {
            // Files are deleted first, then each subfolder with all its content. The folder itself
            // stays. An exception on any item stops the loops and leaves the remaining items in
            // place.
            foreach (FileInfo file in directory.GetFiles())
            {
                file.Delete();
            }

            foreach (DirectoryInfo subDirectory in directory.GetDirectories())
            {
                subDirectory.Delete(true);
            }
        }

        /// <summary>
        /// Append format line.
        /// </summary>
        /// <param name="sb">StringBuilder to extend.</param>
        /// <param name="format">Format string.</param>
        /// <param name="args">Format arguments.</param>
        public static void AppendFormatLine(this StringBuilder sb, string format, params object[] args)
        {
            sb.AppendFormat(format, args);
            sb.AppendLine();
        }

        /// <summary>
        /// Return a stack top value or the default if there is no item in the stack.
        /// </summary>
        /// <typeparam name="T">Type of items in the stack.</typeparam>
        /// <param name="stack">Stack to examine.</param>
        /// <returns>Stack top item or default(T) if there is no item.</returns>
        public static T PeekOrDefault<T>(this Stack<T> stack) 
        {
            // A null stack is treated as empty. For value types the result cannot be told apart
            // from a stored default, e.g. 0 for int.
            if (stack == null || stack.Count == 0)
            {
                return default(T);
            }
            else
            {
                return stack.Peek();
            }
        }

        /// <summary>
        /// The elements in a random order (Fisher-Yates), drawn from the given random generator, as
        /// <see cref="Shuffle{T}(IEnumerable{T}, Random)"/>: all elements are read before the first is given.
        /// </summary>
        public static async IAsyncEnumerable<T> ShuffleAsync<T>(this IAsyncEnumerable<T> source, Random random, [System.Runtime.CompilerServices.EnumeratorCancellation] System.Threading.CancellationToken cancellationToken = default)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (random == null)
            {
                throw new ArgumentNullException(nameof(random));
            }

            var items = new List<T>();

            await foreach (T item in source.WithCancellation(cancellationToken).ConfigureAwait(false))
            {
                items.Add(item);
            }

            T[] shuffled = items.ToArray();

            random.Shuffle(shuffled);

            foreach (T item in shuffled)
            {
                yield return item;
            }
        }

        /// <summary>
        /// The context of the actions running at the same time for the options, made on first use; the options cloned
        /// from them share their data and so the context, so nested calls see one recursion level.
        /// </summary>
        public static ConcurrentActionsContext GetOrAddConcurrentActions(this Basics.ExecutionOptions executionOptions)
        {
            return (ConcurrentActionsContext)executionOptions.Data.GetOrAdd(nameof(ConcurrentActionsContext), _ => new ConcurrentActionsContext());
        }

        /// <summary>
        /// Estimated number of bytes the rows take in memory with their values uncompressed.
        /// </summary>
        public static long GetEstimateSizeBytesUncompressed(this IEnumerable<ISparseArray> rows, Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            long result = 0;

            if (rows != null)
            {
                foreach (ISparseArray row in rows)
                {
                    if (row != null)
                    {
                        result += row.GetEstimateSizeBytes(owner, executionOptions);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The elements in a dictionary that accepts a null key, by the key and value of each; a key that occurs twice
        /// raises the exception of the function when given.
        /// </summary>
        public static NullAcceptingDictionary<TKey, TValue> ToNullAcceptingDictionarySafe<TSource, TKey, TValue>(this IEnumerable<TSource> source, Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, Func<TSource, TKey> key, Func<TSource, TValue> value, IEqualityComparer<TKey> comparer = null, Func<TKey, TSource, Exception> exceptionFunc = null)
        {
            var result = comparer == null ? new NullAcceptingDictionary<TKey, TValue>() : new NullAcceptingDictionary<TKey, TValue>(comparer);

            foreach (TSource element in source)
            {
                result.AddSafe(owner, executionOptions, key(element), value(element), exceptionFunc == null ? null : k => exceptionFunc(k, element));
            }

            return result;
        }

        /// <summary>
        /// The value in JSON, with the options to write the settings (<see cref="GetJsonSerializerOptions"/>).
        /// </summary>
        public static string ToJson<T>(this T value, Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            return System.Text.Json.JsonSerializer.Serialize(value, GetJsonSerializerOptions(owner, executionOptions));
        }

        /// <summary>
        /// The value of the JSON, read with the options to read the settings (<see cref="GetJsonSerializerOptions"/>);
        /// the default for empty text.
        /// </summary>
        public static T FromJson<T>(this string json, Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            return string.IsNullOrWhiteSpace(json) ? default : System.Text.Json.JsonSerializer.Deserialize<T>(json, GetJsonSerializerOptions(owner, executionOptions));
        }

        /// <summary>
        /// The value in XML (UTF-8), as <see cref="FromXml"/> reads it, with a comment on top when given.
        /// </summary>
        /// <param name="indent">Whether the elements are written on lines of their own, indented.</param>
        public static string ToXml<T>(this T value, Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, bool indent, string comment = null)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));

            using var stream = new MemoryStream();

            using (var writer = System.Xml.XmlWriter.Create(stream, new System.Xml.XmlWriterSettings { Indent = indent, Encoding = new System.Text.UTF8Encoding(false) }))
            {
                writer.WriteStartDocument();

                if (!string.IsNullOrEmpty(comment))
                {
                    writer.WriteComment(comment.Replace("--", "- -"));
                }

                serializer.Serialize(writer, value);
            }

            return System.Text.Encoding.UTF8.GetString(stream.ToArray());
        }

        /// <summary>
        /// The value of the XML, read without document type definitions; the default for empty text. With
        /// <paramref name="failOnUnknown"/>, an element or attribute the type does not know fails the reading.
        /// </summary>
        public static T FromXml<T>(this string xml, Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, bool failOnUnknown = false)
        {
            if (string.IsNullOrWhiteSpace(xml))
            {
                return default;
            }

            var serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));

            if (failOnUnknown)
            {
                serializer.UnknownElement += (_, e) => throw new Basics.ValidationException(owner, executionOptions, "itgenext001", $"The element '{e.Element.Name}' on line {e.LineNumber:N0} is unknown in a {typeof(T).Name}.");
                serializer.UnknownAttribute += (_, e) => throw new Basics.ValidationException(owner, executionOptions, "itgenext002", $"The attribute '{e.Attr.Name}' on line {e.LineNumber:N0} is unknown in a {typeof(T).Name}.");
            }

            using var reader = System.Xml.XmlReader.Create(new StringReader(xml), new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Prohibit });

            return (T)serializer.Deserialize(reader);
        }

        /// <summary>
        /// The value as a field of a file of the export settings, such as CSV: separators in the text removed or
        /// replaced as the settings tell, and quoted when it holds a separator, the quote or another text that needs
        /// quoting, with each quote within escaped.
        /// </summary>
        public static string ToCsv(this object value, Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, ExportSettings exportSettings)
        {
            if (value == null)
            {
                return null;
            }

            string text = value is IFormattable formattable ? formattable.ToString(null, System.Globalization.CultureInfo.InvariantCulture) : value.ToString();

            if (exportSettings == null || string.IsNullOrEmpty(text))
            {
                return text;
            }

            string[] recordSeparators = exportSettings.RecordSeparators?.Where(separator => !string.IsNullOrEmpty(separator)).ToArray() ?? Array.Empty<string>();

            if (!string.IsNullOrEmpty(exportSettings.FieldSeparator))
            {
                if (exportSettings.RemoveFieldSeparatorInContent)
                {
                    text = text.Replace(exportSettings.FieldSeparator, string.Empty);
                }
                else if (exportSettings.ReplaceFieldSeparatorInContent)
                {
                    text = text.Replace(exportSettings.FieldSeparator, exportSettings.ReplacementFieldSeparator ?? string.Empty);
                }
            }

            foreach (string recordSeparator in recordSeparators)
            {
                if (exportSettings.RemoveRecordSeparatorInContent)
                {
                    text = text.Replace(recordSeparator, string.Empty);
                }
                else if (exportSettings.ReplaceRecordSeparatorInContent)
                {
                    text = text.Replace(recordSeparator, exportSettings.ReplacementRecordSeparator ?? string.Empty);
                }
            }

            string quote = exportSettings.QuotingCharacter;

            if (string.IsNullOrEmpty(quote))
            {
                return text;
            }

            bool needsQuoting =
                (!string.IsNullOrEmpty(exportSettings.FieldSeparator) && text.Contains(exportSettings.FieldSeparator))
                || text.Contains(quote)
                || recordSeparators.Any(text.Contains)
                || (exportSettings.AdditionalNeedQuotingStrings?.Any(s => !string.IsNullOrEmpty(s) && text.Contains(s)) ?? false);

            return needsQuoting ? quote + text.Replace(quote, exportSettings.EscapedQuotingCharacter ?? quote + quote) + quote : text;
        }

        /// <summary>
        /// The value of a field of a file of the export settings, such as CSV: without its quotes and with each
        /// escaped quote within as the quote itself (<see cref="ToCsv"/>).
        /// </summary>
        public static string FromCsv(this string text, Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, ExportSettings exportSettings)
        {
            string quote = exportSettings?.QuotingCharacter;

            if (text == null || string.IsNullOrEmpty(quote) || text.Length < 2 * quote.Length || !text.StartsWith(quote, StringComparison.Ordinal) || !text.EndsWith(quote, StringComparison.Ordinal))
            {
                return text;
            }

            return text.Substring(quote.Length, text.Length - 2 * quote.Length).Replace(exportSettings.EscapedQuotingCharacter ?? quote + quote, quote);
        }
    }
}
