using Draritix.Basics;

using Newtonsoft.Json;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;

namespace Draritix.Data
{
    /// <summary>
    /// Provides translation facilities for the end-user, which does not need to call <code>SetTranslationRequest</code> explicitly.
    /// The GUI language is taken from <code>New ExecutionOptions().GuiLanguage</code>. If left empty, <code>New KnownLanguages().DefaultLanguageCode</code>.
    /// When begin-user support is insufficient, handle with care due to inefficiencies regarding <code>ExecutionOptions</code>.
    /// </summary>
    public abstract class BaseTranslationsHelper
        : ITranslationsHelper, ISignedHelper, ITranslator
    {

        /// <summary>
        /// Tagged translations format: each entry is &lt;k&gt;key&lt;/k&gt; followed by
        /// &lt;v&gt;value&lt;/v&gt;, and &lt;c&gt;...&lt;/c&gt; blocks are skipped. Entries follow
        /// each other directly or after a single line break.
        /// </summary>
        private const string KeyStartTag = "<k>";
        private const string KeyEndTag = "</k>";
        private const string CommentStartTag = "<c>";
        private const string CommentEndTag = "</c>";
        private const string ValueStartTag = "<v>";
        private const string ValueEndTag = "</v>";
        /// <summary>
        /// A reference inside a text reads {res:key}; ResourceStart and ResourceEnd delimit the
        /// key.
        /// </summary>
        private const string ResourceStart = "{res:";

        /// <summary>
        /// End of a resource reference.
        /// </summary>
        private const string ResourceEnd = "}";
        /// <summary>
        /// Character which forces the composed translation algorithm.
        /// </summary>
        private const string ComplexMarker = "?";

        /// <summary>
        /// One minute: the shortest gap between two missing-key reports of one instance.
        /// </summary>
        private const int MissingTranslationReportIntervalMs = 60000;

        private DateTime? lastMissingTranslationReportUtc;
        private int missingTranslationsNotReportedCount;

        #region Diagnostics counters.
        /// <summary>
        /// Plain counters, only read by the trace written every 1000 translations in
        /// GetTranslation.
        /// </summary>
        private long TranslationsStartedCount
        {
            get
            {
                return translationsStartedCount;
            }

            set
            {
                translationsStartedCount = value;
            }
        }

        private long SimpleUnknownCount
        {
            get
            {
                return simpleUnknownCount;
            }

            set
            {
                simpleUnknownCount = value;
            }
        }

        private long SimpleKnownCount
        {
            get
            {
                return simpleKnownCount;
            }

            set
            {
                simpleKnownCount = value;
            }
        }

        private long NoResourceCount
        {
            get
            {
                return noResourceCount;
            }

            set
            {
                noResourceCount = value;
            }
        }

        private long NoTextCount
        {
            get
            {
                return noTextCount;
            }

            set
            {
                noTextCount = value;
            }
        }

        private long ComplexFromCacheCount
        {
            get
            {
                return complexFromCacheCount;
            }

            set
            {
                complexFromCacheCount = value;
            }
        }

        private long ComplexCalculatedCount
        {
            get
            {
                return complexCalculatedCount;
            }

            set
            {
                complexCalculatedCount = value;
            }
        }

        #endregion

        private long translationsStartedCount = 0;
        private long simpleUnknownCount = 0;
        private long simpleKnownCount = 0;
        private long noResourceCount = 0;
        private long noTextCount = 0;
        private long complexFromCacheCount = 0;
        private long complexCalculatedCount = 0;

        /// <summary>
        /// Indicates whether the translations in memory are,
        /// as known, not saved yet to a file located in the run-time folder.
        /// </summary>
        public bool TranslationsHaveChanged
        {
            get
            {
                return translationsHaveChanged;
            }

            set
            {
                translationsHaveChanged = value;
            }
        }

        private bool translationsHaveChanged;

        /// <summary>
        /// Static, so these load statistics cover all instances in the process.
        /// </summary>
        private static int loadCount = 0;

        private static DateTime firstLoadUtc;

        private static DateTime lastLoadUtc;

        private static int cumulativeLoadDurationMs = 0;

        /// <summary>
        /// Only '&amp;' triggers HTML decoding of tagged values.
        /// </summary>
        private static readonly char[] htmlEntityStartCharacters = new char[] { '&' };

        /// <summary>
        /// Used for the JSON translations files and for the usage counts file; Indented puts each
        /// counted key on its own line.
        /// </summary>
        private static JsonSerializerSettings jsonSerializerSettings = new JsonSerializerSettings()
        {
            NullValueHandling = NullValueHandling.Ignore,
            Formatting = Formatting.Indented,
            Converters = new List<JsonConverter>() { new NSJIPAddressConverter() }
        };

        private ConcurrentDictionary<string, ComposedTranslationCache> composedTranslationCaches;

        private ReaderWriterLockSlim translationsLock;

        private static bool? isWithinNetwork = null;

        private static object isWithinNetworkLock = new object();

        private Translations translations;

        private static bool? noTranslate = null;

        private static readonly object noTranslateLock = new object();

        /// <summary>
        /// Replaced by the file contents on the first counted use, and also serves as the lock
        /// object for counting.
        /// </summary>
        private static Dictionary<string, long> translationUseCounts = new Dictionary<string, long>(0);

        private static long translationUseCount;

        private static bool? measureTranslationsActive = null;

        private static readonly object measureTranslationsActiveLock = new object();

        private static string? measureTranslationsFileNamePath = null;

        private static readonly object measureTranslationsFileNamePathLock = new object();

        /// <summary>
        /// Thread-safe provision of the translations by language code and from text to translated text for the owner.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <param name="languageCode">Language code for which to provide the translations.</param>
        /// <returns>Translations by translated text as dictionary.</returns>
        public Dictionary<string, List<string>> GetTranslationsByTranslatedText(
            GlobalState owner, ExecutionOptions executionOptions, string? languageCode = null)
        {
            // The language falls back to the GUI language and then to "en". It does not use
            // KnownLanguages.DefaultLanguageCode the way GetLanguageCode does.
            if (string.IsNullOrEmpty(languageCode))
            {
                languageCode = executionOptions.GuiLanguage;
            }

            if (string.IsNullOrEmpty(languageCode))
            {
                languageCode = "en";
            }

            Dictionary<string, List<string>> byTranslatedText = null;

            LanguageTranslations translations = GetTranslationsStoreByLanguageCode(
                owner, executionOptions, languageCode);

            if (translations != null)
            {
                byTranslatedText = new Dictionary<string, List<string>>(translations.TranslationsCount);

                // Inverse map from translated text to keys. Entries with empty values are skipped,
                // and keys sharing the same text are all listed under it. Example: fenladex_ok and
                // fenladex_cloud_ok, both "OK", end up in one list under "OK".
                foreach (var entry in translations.Translations)
                {
                    var key = entry.Key;
                    var value = entry.Value;

                    if (!string.IsNullOrEmpty(value))
                    {
                        if (!byTranslatedText.ContainsKey(value))
                        {                            
                            byTranslatedText.AddSafe(
                                    owner, executionOptions,
                                    value, [key]);
                        }
                        else
                        {
                            byTranslatedText[value].Add(key);
                        }
                    }
                }

                return byTranslatedText;
            }
            else
            {
                return new Dictionary<string, List<string>>(0);
            }
        }

        private bool IsWithinNetwork(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // Computed once per process and shared by all instances. The second check under
            // isWithinNetworkLock makes concurrent first callers run the license check only once.
            if (!isWithinNetwork.HasValue)
            {
                lock (isWithinNetworkLock)
                {
                    if (!isWithinNetwork.HasValue)
                    {
                        string draretro = DraretroUtility.GetDraretro(owner, executionOptions);

                        string iuid = IuidUtility.GetIuid(
                            owner, executionOptions,
                            sqlExecutionStep, basicManager: null, draretro);

                        isWithinNetwork = LicenseUtility.IsWithinDraritixNetwork(
                            owner, executionOptions,
                            null, draretro, iuid);
                    }
                }
            }

            return isWithinNetwork.Value;
        }

        /// <summary>
        /// Keys missing since the last report, listed in the next one.
        /// </summary>
        private HashSet<string> ignoredMissingTranslationKeys = new HashSet<string>();

        /// <summary>
        /// Constructor which initializes the fields.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        public BaseTranslationsHelper(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Default ReaderWriterLockSlim without recursion: a thread that already holds it gets
            // LockRecursionException when it enters again. GetTranslationOfKey catches that case,
            // and InternalLoadTranslations passes doWriteLock false to Purge to avoid it.
            translationsLock = new ReaderWriterLockSlim();
            Translations = new Translations();

            // Initial size deliberately tiny: for a console application, only one language is typically used.
            composedTranslationCaches = new ConcurrentDictionary<string, ComposedTranslationCache>(
                concurrencyLevel: 1, capacity: 4);
        }

        /// <summary>
        /// Language code for the current GUI language setting, defaults to 'en'.
        /// When assistance on a different level is needed, consider using the overloaded methods
        /// which provide the desired language code explicitly instead.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <returns>Found language code.</returns>
        public virtual string GetLanguageCode(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Decides the language for the overloads of GetTranslation and GetTranslationOfKey
            // that take no language code. An empty GuiLanguage falls back to the default.
            if (!string.IsNullOrEmpty(executionOptions.GuiLanguage))
            {
                return executionOptions.GuiLanguage;
            }

            return KnownLanguages.DefaultLanguageCode;
        }

        /// <summary>
        /// Provides the translations per language.
        /// </summary>
        public Translations Translations
        {
            get
            {
                return translations;
            }

            private set
            {
                translations = value;
            }
        }

        /// <summary>
        /// Gets the translations for the given language code. When the language code is unknown, an empty translations store is created.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <param name="languageCode">Expected language code for the returned translations.</param>
        /// <returns>Translations for the given language code.</returns>
        public LanguageTranslations GetLanguageTranslations(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string languageCode)
        {
            return GetTranslationsStoreByLanguageCode(
                owner, executionOptions, languageCode);
        }

        /// <summary>
        /// Gets the translation count for the default language.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <returns>Translation count for the default language.</returns>
        public int GetTranslationCountDefaultLanguage(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            var translationsLanguageTranslations = GetTranslationsStoreByLanguageCode(
                owner, executionOptions, GetLanguageCode(owner, executionOptions));

            return translationsLanguageTranslations.TranslationsCount;
        }

        /// <summary>
        /// Loads translations for a language.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <param name="text">Translations provided as JSON, possibly loaded from a translations file on disk.</param>
        /// <param name="expectedLanguageCode">Expected language code to be used when loading translations from the text.</param>
        /// <param name="originatingFileName">Optional file name of the file from which the text came, like a disk file name.</param>
        public void LoadTranslationsFromText(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string text, string expectedLanguageCode,
            string originatingFileName)
        {
            DraritixTrace.WriteLine(
                owner, executionOptions,
                $"Loading translations in the language '{expectedLanguageCode}' from string with {text.IfNullOrEmpty(string.Empty).Length:N0} characters.",
                "itgentse030", LoggingLevel.Debug,
                null, null, null, text.IfNullOrEmpty(string.Empty).Length);

            var loadedTranslations = Read(
                owner, executionOptions,
                text, expectedLanguageCode: expectedLanguageCode,
                null);

            lock (Translations)
            {
                Translations[expectedLanguageCode] = loadedTranslations;
            }

            GetLanguageComposedTranslationsCache(
                owner, executionOptions,
                expectedLanguageCode)
                .Purge(applyLock: true);

            DraritixTrace.WriteLine(
                owner, executionOptions,
                $"Translations in the language '{expectedLanguageCode}' have been loaded from text, size is {text.IfNullOrEmpty(string.Empty).Length:N0} characters.",
                "itgentse031", LoggingLevel.Debug,
                null, null, null, text.IfNullOrEmpty(string.Empty).Length);
        }

        /// <summary>
        /// Gets a translation of the provided text.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <param name="text">Text to return the translation for, or to return verbatim when not found.</param>
        /// <returns>Translated text or the text itself.</returns>
        [return: NotNullIfNotNull("text")]
        public string GetTranslation(
            GlobalState owner,
            ExecutionOptions executionOptions, string text)
        {
            var language = GetLanguageCode(owner, executionOptions);

            var result = GetTranslation(
                owner, executionOptions,
                text,
                language, out bool foundTranslation);

            // A fast-path unknown key yields the bare key from the inner call. Returning text here
            // gives the caller the original "{res:...}" form instead.
            if (foundTranslation)
            {
                return result;
            }

            return text;
        }

        /// <summary>
        /// Gets a translation of the provided text.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <param name="text">Text to return the translation for, or to return verbatim when not found.</param>
        /// <param name="languageCode">Language code for which to look for translations.</param>
        /// <returns>Found translated text or the text itself.</returns>
        [return: NotNullIfNotNull("text")]
        public string GetTranslation(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string text, string languageCode)
        {
            var result = GetTranslation(
                owner, executionOptions,
                text,
                languageCode, out bool foundTranslation);

            if (foundTranslation)
            {
                return result;
                }

                return text;
            }

        /// <summary>
        /// Gets a translation of the provided text, and allow checking whether the translation is not the text itself.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <param name="text">Text to return the translation for, or to return verbatim when not found.</param>
        /// <param name="foundTranslation">Found translation.</param>
        /// <returns>The translated text.</returns>
        public string GetTranslation(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string text, out bool foundTranslation)
        {
            var language = GetLanguageCode(owner, executionOptions);

            return GetTranslation(
                owner, executionOptions,
                text,
                language,
                out foundTranslation);
        }

        /// <summary>
        /// Gets a translation of the provided text, and allow checking whether the translation is not the text itself.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <param name="text">Text to return the translation for, or to return verbatim when not found.</param>
        /// <param name="languageCode">Language code for which to look for translations.</param>
        /// <param name="foundTranslation">Found translation.</param>
        /// <returns>The translated text.</returns>
        public string? GetTranslation(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string? text, string languageCode,
            [NotNullWhen(true)] out bool foundTranslation)
        {
            // The trace uses the count from before this call. It therefore appears at the start of
            // the 1001st, 2001st, ... call and reports how the earlier calls were split over the
            // buckets.
            if (TranslationsStartedCount % 1000 == 0 && TranslationsStartedCount > 0)
            {
                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"Starting new translation #{TranslationsStartedCount:N0} after {NoTextCount:N0} no text, {NoResourceCount:N0} no resource, {SimpleUnknownCount:N0} simple but unknown, {SimpleKnownCount:N0} simple known, {ComplexFromCacheCount:N0} complex from cache and {ComplexCalculatedCount:N0} complex calculated.",
                    "itgentse038", LoggingLevel.Debug);
            }

            TranslationsStartedCount++;

            // Null or empty text counts as found and is returned as is. Every call lands in
            // exactly one of the diagnostic counters.
            if (string.IsNullOrEmpty(text))
            {
                foundTranslation = true;
                NoTextCount++;
                return text;
            }

            var indexResourceStart = text.IndexOf(ResourceStart);
            if (indexResourceStart == -1)
            {
                NoResourceCount++;

                foundTranslation = true;
                // No possible resource definition.
                return text;
            }

            // LastIndexOf finds the last '}'. For "{res:a} and {res:b}" the end index therefore
            // points at the close of the second reference.
            var indexResourceEnd = text.LastIndexOf(ResourceEnd);
            if (indexResourceEnd == -1)
            {
                NoResourceCount++;

                foundTranslation = true;
                // Incorrect input.
                return text;
            }

            // The language is only resolved once a reference may be present, so plain text never
            // needs a language code.
            if (string.IsNullOrEmpty(languageCode))
            {
                languageCode = GetLanguageCode(owner, executionOptions);
            }

            if (string.IsNullOrEmpty(languageCode))
            {
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgentln016",
                    "Missing language code.");
            }

            // A '?' anywhere in the text, not only inside a reference, sends it to the composed
            // path.
            var indexComplexCalculation = text.IndexOf(ComplexMarker);
            string result;

            // The fast path only applies when the whole text is exactly one reference. It must
            // start with "{res:", its only '}' must be the last character, and it must hold no
            // '?'. Worked example: "{res:fenladex_ok}" has length 14 and end index 13, and the key is
            // Substring(5, 8), "fenladex_ok". A text such as "{res:a}." or "{res:a} {res:b}" takes
            // the composed path below.
            if (indexResourceStart == 0
                && indexResourceEnd == text.Length - 1
                && indexComplexCalculation == -1
                && text.IndexOf(ResourceEnd) == indexResourceEnd)
            {
                // No complex calculation, one single translation.
                var translationKey = text.Substring(indexResourceStart + ResourceStart.Length, indexResourceEnd - indexResourceStart - ResourceStart.Length);

                var singleResult = GetTranslationOfKey(
                    owner, executionOptions,
                    translationKey,
                    languageCode,
                    out foundTranslation);

                // For an unknown key this overload returns the bare key, without "{res:" and "}",
                // with foundTranslation false. The overloads without the out parameter return the
                // original text instead.
                if (!foundTranslation)
                {
                    SimpleUnknownCount++;

                    return translationKey;
                }

                SimpleKnownCount++;

                // Result can be null for incorrectly entered translations, like objects which should be arrays.
                if (singleResult != null)
                {
                    return singleResult;
                }

                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgentse013",
                    "Translation is not allowed to be null");
            }

            // On incomplete match or none at all, continue with complex algorithm.

            var composedTranslationCache = GetLanguageComposedTranslationsCache(owner, executionOptions, languageCode);

            // Composed results are cached per language on the whole input text, including texts
            // whose references were not all resolved. A cache hit always reports foundTranslation
            // true.
            if (composedTranslationCache.TryGetTranslation(
                    owner, executionOptions,
                    text, out result))
            {
                // Retrieve from cache.
                ComplexFromCacheCount++;

                foundTranslation = true;
                return result;
            }

            string iteratedResult;

            try
            {
                // Complex but not found yet.

                ComplexCalculatedCount++;

                iteratedResult = TranslationScanner.Parse(
                    owner, executionOptions,
                    this,
                    text,
                    languageCode,
                    out foundTranslation);

                if (foundTranslation)
                {
                    // Was fully able to resolve everything.
                    // Protect against situation where translation resolution falls into loop like:
                    //
                    // fenladex_acknowledge_agreement: We acknowledge our agreement with {res:fenladex_contract_licensor} on date {res:fenladex_license_acks_head_by} times {res:fenladex_license_acks_head_by}.
                    // fenladex_license_acks_head_by: You have acknowledged your agreement on {res:fenladex_license_acks}.
                    // fenladex_license_acks: the agreement with {res:fenladex_contract_licensor} on the {res:fenladex_date}th of {res:fenladex_month}, in the year {res:fenladex_year} as follows: {res:fenladex_license_aks_body}

                    while (!string.IsNullOrEmpty(iteratedResult)
                            && iteratedResult.Contains(ResourceStart))
                    {
                        var evenMoreResult = TranslationScanner.Parse(
                            owner, executionOptions,
                            this,
                            iteratedResult,
                            languageCode,
                            out var independentFoundTranslation);

                        if (evenMoreResult != iteratedResult)
                        {
                            iteratedResult = evenMoreResult;
                        }
                        else
                        {
                            // Give up: no progress.
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure while parsing is wrapped as itgentln001, with the original exception
                // as the inner one. The composed cache is not updated in that case.
                throw new DraritixSystemException(
                    owner, executionOptions,
                    "itgentln001",
                    "Translation failed.",
                    innerException: e);
            }

            // Memorized even when foundTranslation is false. Later calls with the same text and
            // language then return this result from the cache, reported as found.
            composedTranslationCache.MemorizeTranslation(
                owner, executionOptions,
                text, iteratedResult);

            return iteratedResult;
        }

        /// <summary>
        /// Purges the memory cache by language and leaves the files alone.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <param name="languageCode">The language code.</param>
        public void Purge(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string languageCode)
        {
            Purge(
                owner, executionOptions,
                languageCode,
                true);
        }

        /// <summary>
        /// Purges the memory cache by language under a write lock (when requested) and leaves the files alone.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <param name="languageCode">Language code to purge.</param>
        /// <param name="doWriteLock">Indicates whether a write lock needs to be taken.</param>
        private void Purge(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string languageCode,
            bool doWriteLock)
        {
            // Stores are only cleared once some language is in memory, but the language's composed
            // cache is emptied in every case.
            if (Translations != null && Translations.Count > 0)
            {
                if (doWriteLock)
                {
                    translationsLock.EnterWriteLock();
                }

                try
                {
                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        "Purge translations for '" + languageCode + "'.",
                        "itgentse039", LoggingLevel.Debug);

                    // For a language not in memory yet, this first loads its default file and then
                    // empties it.
                    GetTranslationsStoreByLanguageCode(
                        owner, executionOptions,
                        languageCode).Clear();

                    TranslationsHaveChanged = true;
                }
                finally
                {
                    if (doWriteLock)
                    {
                        translationsLock.ExitWriteLock();
                    }
                }
            }

            // Every composed cache was built with translationsLock, so triggerLock follows
            // doWriteLock. When the caller already holds the write lock, the cache is asked not to
            // lock either.
            GetLanguageComposedTranslationsCache(
                owner, executionOptions,
                languageCode)
                .Purge(applyLock: doWriteLock);
        }

        /// <summary>
        /// Purges the memory cache for all languages and leaves the files alone.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        public void PurgeAll(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            if (Translations != null && Translations.Count > 0)
            {
                translationsLock.EnterWriteLock();

                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    "Purge translations.", "itgentse040",
                    LoggingLevel.Debug);

                try
                {
                    Translations.Clear();

                    TranslationsHaveChanged = true;
                }
                finally
                {
                    translationsLock.ExitWriteLock();
                }
            }

            // The composed caches are cleared after the write lock has been released.
            composedTranslationCaches.Clear();
        }

        /// <summary>
        /// Reads and memorizes translations from the provided string content.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <param name="text">Contents to use for updating the local translations store.</param>
        /// <param name="expectedLanguageCode">Expected language code for the translation. When different, an exception is thrown.</param>
        /// <param name="originatingFileName">Originating file name, if any. Added as diagnostical information.</param>
        /// <returns>Loaded language translations.</returns>
        public LanguageTranslations Read(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string text,
            string expectedLanguageCode,
            string? originatingFileName)
        {
            using (var activityReadTranslations = TraceActivity.Start(owner, executionOptions, "read translations", kind: ActivityKind.Internal, originCode: "itgentse041"))
            {
                var englishReadAt = DateTime.UtcNow;

                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"Start of reading translations from string with {text.IfNullOrEmpty(string.Empty).Length:N0} characters.",
                    "itgentse077", LoggingLevel.Debug,
                    null, null, null, text.IfNullOrEmpty(string.Empty).Length);

                if (!string.IsNullOrEmpty(originatingFileName))
                {
                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        "Originally originates from the file '" + originatingFileName + "'..",
                        "itgentse042", LoggingLevel.Debug);
                }

                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    "Expected language is '" + expectedLanguageCode + "'.",
                    "itgentse043", LoggingLevel.Debug);

                // Checked before parsing, so an empty code fails without reading the text.
                if (string.IsNullOrEmpty(expectedLanguageCode))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgentln010",
                        "Language code missing.");
                }

                var reader = TranslationsUtility.GetLanguageTranslations(
                    owner, executionOptions,
                    text,
                    originatingFileName);

                // A mismatch is only found after parsing. The exception carries the file info when
                // a file name is known, and the generation timestamp formatted as
                // yyyyMMddHHmmssfff.
                if (reader.LanguageCode != expectedLanguageCode)
                {
                    // This typically only happens for software in development.

                    var exception =
                        new DraritixSystemException(owner,
                            executionOptions, "itgentln002",
                            $"The language '{expectedLanguageCode}' in the file '{originatingFileName}' is different from the requested language '{reader.LanguageCode}'.");

                    exception.Data.AddOrKeepUntyped(owner, executionOptions,
                        "draritix-translationstore-read-file-info",
                        string.IsNullOrEmpty(originatingFileName) ?
                            null :
                            FileBasicUtility.GetFileInfo(owner, executionOptions, originatingFileName)
                        );

                    exception.Data.AddOrKeepUntyped(owner, executionOptions,
                        "draritix-translationstore-read-file-generated",
                        reader.GenerationTimestampUtc?.ToString("yyyyMMddHHmmssfff")
                        );

                    throw exception;
                }

                var milliseconds = (DateTime.UtcNow - englishReadAt).TotalMilliseconds;

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"End of reading translations for '{expectedLanguageCode}' generated {reader.GenerationTimestampUtc}.",
                    "itgentse044",
                    LoggingLevel.Debug);

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Time spent reading {reader.TranslationsCount:N0} translations for '{expectedLanguageCode}': {milliseconds:N0} ms.",
                    "itgentse045",
                    LoggingLevel.Debug,
                    null, null, milliseconds, reader.TranslationsCount);

                return reader;
            }
        }

        /// <summary>
        /// Thread-safely returns the translations store for the provided language code by combining data from a translations file 
        /// located in the runtime folder and from the database.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <param name="languageCode">Code for which to return the translations store.</param>
        /// <returns>Translations store for the specified language code.</returns>
        private LanguageTranslations GetTranslationsStoreByLanguageCode(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string languageCode)
        {
            if (string.IsNullOrEmpty(languageCode))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgentln014",
                    "Missing language code.");
            }

            // The unlocked TryGetValue serves the common case. The second check under lock
            // (Translations) makes only one thread load the default file for a new language. This
            // lock is separate from translationsLock.
            if (!Translations.TryGetValue(languageCode, out var commonTranslations))
            {
                lock (Translations)
                {
                    if (!Translations.TryGetValue(languageCode, out commonTranslations))
                    {
                        var file = DefaultTranslationFiles.GetDefaultTranslationsFile(
                            owner, executionOptions,
                            languageCode, null);

                        var translationsText = file.Item1;
                        var originatingFileName = file.Item2;

                        commonTranslations = TranslationsUtility.GetLanguageTranslations(
                            owner, executionOptions,
                            translationsText,
                            originatingFileName);

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"Add translations store for language '{languageCode}' from '{originatingFileName}'.",
                            "itgentln019", LoggingLevel.Debug,
                            tags: LoggingTags.I18n);

                        Translations.AddSafe(
                            owner, executionOptions,
                            languageCode,
                            commonTranslations);
                    }
                }
            }

            return commonTranslations;
        }

        /// <summary>
        /// Thread-safely returns the complex translations cache for the provided language code.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <param name="languageCode">Code for which to return the complex translations cache.</param>
        /// <returns>Complex translations cache for the specified language code.</returns>
        private ComposedTranslationCache GetLanguageComposedTranslationsCache(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string languageCode)
        {
            // Same double-checked pattern as for the stores. Every cache is given the shared
            // translationsLock, so purging a cache and writing the store coordinate on one lock.
            if (!composedTranslationCaches.TryGetValue(languageCode, out var composedTranslationCache))
            {
                lock (composedTranslationCaches)
                {
                    if (!composedTranslationCaches.TryGetValue(languageCode, out composedTranslationCache))
                    {
                        composedTranslationCache = new ComposedTranslationCache(translationsLock);

                        composedTranslationCaches.AddSafe(
                            owner, executionOptions,
                            languageCode,
                            composedTranslationCache);
                    }
                }
            }

            return composedTranslationCache;
        }

        /// <summary>
        /// Ensures that the statics are initialized after the assignment of the 'in memory' translations.
        /// </summary>
        private void EnsureStaticsAreInitialized(
            GlobalState owner, ExecutionOptions executionOptions,
            string languageCode)
        {
            if (Translations.TryGetValue(languageCode, out var commonTranslation))
            {
                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"Memory contains {commonTranslation.TranslationsCount:N0} translations for language '{languageCode}' after load #{loadCount:N0}.",
                    "itgentse049", LoggingLevel.Debug,
                    null, null, null, commonTranslation.TranslationsCount);


                // Needs at least two loads. Worked example: 3 loads, the first at 10:00 and the
                // last at 11:30 UTC, give 3 / 1.5 = 2 loads per hour.
                if (loadCount > 1)
                {
                    var loadsPerHour = loadCount / (lastLoadUtc - firstLoadUtc).TotalHours;

                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        $"Loads per hour: {loadsPerHour:N0}, first load {firstLoadUtc} (UTC), last load {lastLoadUtc} (UTC).",
                        "itgentse050", LoggingLevel.Debug,
                        null, null, null, (long)loadsPerHour);
                }

                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"Cumulative translation load duration is {cumulativeLoadDurationMs:N0} ms.",
                    "itgentse051", LoggingLevel.Debug,
                    null, null, cumulativeLoadDurationMs);                

                return;
            }

            DraritixTrace.WriteLine(
                owner, executionOptions,
                "No translations loaded.",
                "itgentse053", LoggingLevel.Debug);
        }

        private static bool IsNoTranslateActive(
            GlobalState owner, ExecutionOptions executionOptions)
        {
            // Read once per process and kept. Any non-null value of the variable switches
            // translating off for all instances.
            if (!noTranslate.HasValue)
            {
                lock (noTranslateLock)
                {
                    if (!noTranslate.HasValue)
                    {
                        noTranslate = BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(
                            owner, executionOptions,
                            "DRARITIX_NO_TRANSLATE") != null;

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"Default translations enforced by environment variable DRARITIX_NO_TRANSLATE: {noTranslate}.",
                            "itgentse055", LoggingLevel.Debug);
                    }
                }
            }

            return noTranslate.Value;
        }

        private static bool IsMeasureTranslationsActive(
            GlobalState owner, ExecutionOptions executionOptions)
        {
            // Read once per process and kept. Any non-null value turns usage counting on for all
            // instances.
            if (!measureTranslationsActive.HasValue)
            {
                lock (measureTranslationsActiveLock)
                {
                    if (!measureTranslationsActive.HasValue)
                    {
                        measureTranslationsActive = BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(
                            owner, executionOptions,
                            "DRARITIX_MEASURE_TRANSLATIONS_ACTIVE") != null;

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"Measure translation use by environment variable DRARITIX_MEASURE_TRANSLATIONS_ACTIVE: {measureTranslationsActive}.",
                            "itgentse064", LoggingLevel.Debug);
                    }
                }
            }

            return measureTranslationsActive.Value;
        }

        private static string? GetMeasureTranslationsFileNamePath(
            GlobalState owner, ExecutionOptions executionOptions)
        {
            if (measureTranslationsFileNamePath == null)
            {
                lock (measureTranslationsFileNamePathLock)
                {
                    if (measureTranslationsFileNamePath == null)
                    {
                        measureTranslationsFileNamePath = BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(
                            owner, executionOptions,
                            "DRARITIX_MEASURE_TRANSLATIONS_FILE_NAME_PATH");

                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"Measure translation use to file by environment variable DRARITIX_MEASURE_TRANSLATIONS_FILE_NAME_PATH: {measureTranslationsFileNamePath}.",
                            "itgentse078", LoggingLevel.Debug);
                    }
                }
            }

            return measureTranslationsFileNamePath;
        }

        /// <summary>
        /// Gets the translation of the key from the parameters store.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <param name="key">Translation key to search.</param>
        /// <param name="foundTranslation">Indicates whether a translation was found, optionally returning an empty string.</param>
        /// <returns>Translated text, the key itself if the key is not known.</returns>
        public string GetTranslationOfKey(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string key, out bool foundTranslation)
        {
            // Dependency on Environment.Settings may cause infinite
            // recursion when Environment.Settings will use resource strings
            // that rely on the Environment.Settings again.

            var language = GetLanguageCode(owner, executionOptions);

            var isLanguageUndefined = string.IsNullOrEmpty(language);

            string languageCode;

            if (isLanguageUndefined)
            {
                languageCode = KnownLanguages.DefaultLanguageCode;
            }
            else
            {
                languageCode = language;
            }

            return GetTranslationOfKey(
                owner, executionOptions,
                key,
                languageCode,
                out foundTranslation);
        }

        /// <summary>
        /// Gets the translation of the key from the parameters store for the provided boot language code.
        /// For the boot process and early application start ups.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <param name="key">Translation key to search.</param>
        /// <returns>Translated text, the key itself if the key is not known.</returns>
        public string GetTranslationOfKeyBoot(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string key)
        {
            var language = GetLanguageCode(owner, executionOptions);

            var isLanguageUndefined = string.IsNullOrEmpty(language);

            var languageCode = isLanguageUndefined ? KnownLanguages.DefaultLanguageCode : language;

            string? bootResult;

            var kNotFound = key;

            var kResultValue = GetTranslationOfKey(
                    owner, executionOptions,
                    key,
                    languageCode,
                    out var foundTheTranslation);

            // An unknown key returns the key itself. A found key whose text is null throws
            // itgentse009.
            if (!foundTheTranslation)
            {
                return kNotFound;
            }

            bootResult = kResultValue;

            if (bootResult != null)
            {
                return bootResult;
            }

            throw new DraritixSystemException(owner, executionOptions, "itgentse009",
                "Translation can not be null");
        }

        /// <summary>
        /// Gets the translation for a key or the key itself when not found using the provided language code.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <param name="key">Key to return the translation for.</param>
        /// <param name="languageCode">Language code to use.</param>
        /// <returns>Translation as known, else the key itself.</returns>
        public string GetTranslationOfKey(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string key, string languageCode)
        {
            string result;

            // Only a null languageCode falls back to the default. An empty string is passed on,
            // and the lookup then throws itgentln015.
            result = GetTranslationOfKey(
                owner, executionOptions,
                key, languageCode ?? KnownLanguages.DefaultLanguageCode,
                out var foundTranslation);

            if (foundTranslation)
            {
                var translationValue = result;

                if (result == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgentse280",
                        "Missing translation of a found key.");
                }

                return translationValue;
            }

            return key;
        }

        /// <summary>
        /// Gets the translation for a key or the key itself when not found.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <param name="key">Key to return the translation for.</param>
        /// <returns>Translation as known, else the key itself.</returns>
        [return: System.Diagnostics.CodeAnalysis.NotNull]
        public string GetTranslationOfKey(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string key)
        {
            string result;

            result = GetTranslationOfKey(
                owner, executionOptions,
                key,
                out var foundTranslation);

            if (foundTranslation)
            {
                string translationValue = result;

                if (result == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgentse281",
                        "Missing translation of a found key.");
                }

                return translationValue;
            }

            return key;
        }

        /// <summary>
        /// Gets a translation of the provided text with formatting placeholders.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <param name="text">Text to return the translation for, or to return verbatim when not found.</param>
        /// <param name="foundTranslation">Found translation.</param>
        /// <param name="args">Arguments like environment goes to, and service line.</param>
        /// <returns>Translated text or arguments when not found.</returns>
        public virtual string GetTranslation(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string text, [NotNullWhen(true)] out bool foundTranslation, params object[] args)
        {
            var translation = GetTranslation(
                owner, executionOptions,
                text, out foundTranslation);

            string? parameterizedTranslation;

            // An empty string is NOT null and is a valid result.
            if (!string.IsNullOrEmpty(translation))
            {
                // Formatting only happens for a non-empty translation. An empty or null
                // translation falls back to the raw text, which is returned unformatted.
                if (args != null)
                {
                    parameterizedTranslation = translation.FormatSafe(args);
                }
                else
                {
                    parameterizedTranslation = translation;
                }
            }
            else
            {
                parameterizedTranslation = text;
            }

            // When formatting left the text unchanged, for instance because it has no
            // placeholders, the arguments are appended, each after a space. Worked example:
            // "Connect" with args "db1" and 5 gives "Connect db1 5". "Connection '{0}' can not be
            // found." with "db1" is formatted instead and returned without appending.
            if (string.Equals(parameterizedTranslation, translation)
                && args != null && args.Length > 0)
            {
                StringBuilder sb;

                if (!string.IsNullOrEmpty(parameterizedTranslation))
                {
                    // The capacity allows 32 characters per argument; the builder grows when an
                    // argument is longer.
                    sb = new StringBuilder(parameterizedTranslation.Length + args.Length * 32);
                    sb.Append(parameterizedTranslation);
                }
                else
                {
                    sb = new StringBuilder(args.Length * 32);
                }

                foreach (var arg in args)
                {
                    sb.Append(" ");
                    sb.Append(arg);
                }

                return sb.ToString();
            }

            return parameterizedTranslation;
        }

        /// <summary>
        /// Gets a translation of the provided text.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <param name="text">Text to return the translation for, or to return verbatim when not found.</param>
        /// <param name="args">Arguments to insert into the result string.</param>
        /// <returns>Translated text or the text itself.</returns>
        public string GetTranslation(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string text, params object[] args)
        {
            return GetTranslation(
                owner, executionOptions,
                text, out bool foundTranslation, args);
        }

        /// <summary>
        /// Gets a translation of the provided text.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <param name="text">Text to return the translation for, or to return verbatim when not found.</param>
        /// <param name="languageCode">Language code for which to look for translations.</param>
        /// <param name="foundTranslation">Found translation.</param>
        /// <param name="args">Arguments to insert into the result string.</param>
        /// <returns>Found translated text or the text itself.</returns>
        public string GetTranslation(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string text, string languageCode, out bool foundTranslation, params object[] args)
        {
            var translation = GetTranslation(
                owner, executionOptions,
                text, languageCode, out foundTranslation);

            // An empty string is NOT null and is a valid result.
            string parameterizedTranslation;

            if (!string.IsNullOrEmpty(translation))
            {
                if (args != null)
                {
                    parameterizedTranslation = translation.FormatSafe(args);
                }
                else
                {
                    parameterizedTranslation = translation;
                }
            }
            else
            {
                parameterizedTranslation = text;
            }

            // Same appending rule as in the overload without a language code.
            if (string.Equals(parameterizedTranslation, translation)
                && args != null && args.Length > 0)
            {
                StringBuilder sb;

                if (!string.IsNullOrEmpty(parameterizedTranslation))
                {
                    sb = new StringBuilder(parameterizedTranslation.Length + args.Length * 32);
                    sb.Append(parameterizedTranslation);
                }
                else
                {
                    sb = new StringBuilder(args.Length * 32);
                }

                foreach (var arg in args)
                {
                    sb.Append(" ");
                    sb.Append(arg);
                }

                return sb.ToString();
            }

            return parameterizedTranslation;
        }

        /// <summary>
        /// Gets the translation of the key from the parameters store.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <param name="key">Translation key to search.</param>
        /// <param name="languageCode">Language code to base the result for.</param>
        /// <param name="foundTranslation">Indicates whether a translation was found, optionally returning an empty string.</param>
        /// <returns>Translated text, null if the key is not known. which is different from an empty translation.</returns>
        public string GetTranslationOfKey(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string key, string languageCode,
            [NotNullWhen(true)] out bool foundTranslation)
        {
            // Order of the checks: empty key, the no-translate switch, the language code, usage
            // counting, brand overrides, the in-memory store, TranslationsManual and finally the
            // built-in English defaults. A null result with foundTranslation false means the key
            // is unknown everywhere; the wrappers turn that into the key itself.
            try
            {
                if (string.IsNullOrEmpty(key))
                {
                    foundTranslation = true;
                    return key;
                }

                // With DRARITIX_NO_TRANSLATE set, every non-empty key is answered as ">key<" and
                // counted as found. This happens even when languageCode is empty, and no store,
                // brand override or usage count is touched.
                if (IsNoTranslateActive(owner, executionOptions))
                {
                    foundTranslation = true;
                    return ">" + key + "<";
                }

                if (string.IsNullOrEmpty(languageCode))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgentln015",
                        "Missing language code.");
                }

                // Usage counting is static and shared by all instances. While
                // DRARITIX_MEASURE_TRANSLATIONS_ACTIVE is set, this whole block, including reading
                // and writing the file, runs under lock (translationUseCounts) on every key
                // lookup.
                if (IsMeasureTranslationsActive(owner, executionOptions))
                {
                    lock (translationUseCounts)
                    {
                        var fileName = GetMeasureTranslationsFileNamePath(owner, executionOptions);

                        // Only on the first counted use in this process are the counts from an
                        // existing file loaded, so the totals carry on across runs instead of
                        // restarting at zero. An unreadable file throws, with a cut of its JSON
                        // attached to the exception data.
                        if (translationUseCount == 0 && !string.IsNullOrEmpty(fileName) && FileBasicUtility.CheckFileExists(owner,
                                executionOptions, fileName))
                        {
                            var json = FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, fileName);

                            if (!string.IsNullOrEmpty(json))
                            {
                                Dictionary<string, long>? first;

                                try
                                {
                                    first = JsonConvert.DeserializeObject<Dictionary<string, long>>(json,
                                        BasicJsonUtility.DefaultJsonSerializerSettings);
                                }
                                catch (Exception e)
                                {
                                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-translations-json",
                                        json?.CutOutWithEllipsis(4096)
                                    );

                                    throw;
                                }

                                if (first != null)
                                {
                                    translationUseCounts = first;
                                }
                            }
                        }

                        if (!translationUseCounts.TryGetValue(key, out var elementsSoFar))
                        {
                            elementsSoFar = 0;
                        }

                        translationUseCounts[key] = elementsSoFar + 1;

                        translationUseCount++;

                        if (!string.IsNullOrEmpty(fileName))
                        {
                            // && binds tighter than ||. The file is therefore written at the
                            // 256th, 512th and 768th use, and then at every multiple of 16384
                            // (16384, 32768, ...). The 1024th use is not written because 1024 is
                            // not below 1024.
                            if (translationUseCount % 16384 == 0 || translationUseCount < 1024 && translationUseCount % 256 == 0)
                            {
                                var json = JsonConvert.SerializeObject(translationUseCounts, jsonSerializerSettings);

                                FileBasicUtility.WriteAllTextToFile(owner, executionOptions,
                                    fileName, json);
                            }
                        }
                    }
                }

                string result;

                // Brand overrides are asked before the store, so they win over any loaded file. An
                // empty or not-found override falls through to the normal lookup.
                if (IsOemSpecificTranslation(key))
                {
                    result = GetOemSpecificTranslation(
                        owner, executionOptions,
                        key, languageCode,
                        out foundTranslation);

                    if (!string.IsNullOrEmpty(result))
                    {
                        if (foundTranslation)
                        {
                            return result;
                        }
                    }
                }

                // Fetched outside translationsLock, because loading a new language takes lock
                // (Translations) instead.
                var languageTranslations = GetTranslationsStoreByLanguageCode(
                        owner, executionOptions,
                        languageCode);

                try
                {
                    // EnterReadLock sits inside the try that catches LockRecursionException. A
                    // lookup made while this thread already holds translationsLock in a
                    // conflicting mode is answered from the built-in English defaults instead of
                    // failing.
                    translationsLock.EnterReadLock();

                    bool foundInStore;

                    try
                    {
                        foundInStore = languageTranslations.Translations.TryGetValue(key, out result);
                    }
                    finally
                    {
                        translationsLock.ExitReadLock();
                    }

                    if (foundInStore)
                    {
                        // A stored null counts as not found, in line with the rule below that null
                        // stands for an explicitly empty translation.
                        foundTranslation = result != null;
                    }
                    else
                    {
                        // The read lock was released above, so the lookup is repeated under the
                        // upgradeable read lock. Only one thread can hold that lock at a time.
                        // When it cannot be entered within 2500 ms, the key comes back unresolved
                        // with foundTranslation false.
                        if (!translationsLock.TryEnterUpgradeableReadLock(2500))
                        {
                            foundTranslation = false;
                            return key;
                        }

                        try
                        {
                            // Checked again because another thread may have added the key between
                            // leaving the read lock and entering the upgradeable read lock.
                            if (!languageTranslations.Translations.TryGetValue(key, out result))
                            {
                                if (TranslationsManual.GetTranslationOfKey(owner, executionOptions,
                                        key, out result))
                                {
                                    // An empty text from TranslationsManual is not returned.
                                    // foundTranslation is reset below, and the lookup goes on to
                                    // the built-in defaults.
                                    foundTranslation = true;

                                    if (!string.IsNullOrEmpty(result))
                                    {
                                        // Advice, comes from code.
                                        return result;
                                    }
                                }

                                foundTranslation = false;

                                // Missing keys are only reported when the network check passes;
                                // that check runs once per process.
                                if (IsWithinNetwork(owner, executionOptions, sqlExecutionStep: null))
                                {
                                    var currentTimestamp = DateTime.UtcNow;

                                    // At most one report per 60000 ms for this instance. Keys that
                                    // go missing in between are counted and collected, and the
                                    // next report lists them sorted. These fields are only touched
                                    // while this thread holds the upgradeable read lock, so one
                                    // thread at a time updates them.
                                    if (lastMissingTranslationReportUtc == null
                                        || (currentTimestamp - lastMissingTranslationReportUtc.GetValueOrDefault(currentTimestamp)).TotalMilliseconds > MissingTranslationReportIntervalMs)
                                    {
                                        string note;

                                        if (missingTranslationsNotReportedCount != 0)
                                        {
                                            var ignoredPreviousProblemsString = StringifyFormat.JoinNull(", ", ignoredMissingTranslationKeys.OrderBy(f => f));

                                            // Same .NET exception might be a different key; thus, know the specific key.
                                            note = $"Ignored {missingTranslationsNotReportedCount:N0} previous problems in the last {MissingTranslationReportIntervalMs:N0} ms: {ignoredPreviousProblemsString}.";
                                        }
                                        else
                                        {
                                            note = $"No other problems in the last {MissingTranslationReportIntervalMs:N0} ms.";
                                        }

                                        Exception exception;

                                        if (!foundTranslation)
                                        {
                                            // No report is built for keys longer than 40
                                            // characters, or when the application domain name
                                            // starts with "UnitTestAdapter:".
                                            if (!AppDomain.CurrentDomain.FriendlyName.StartsWith("UnitTestAdapter:")
                                                && key != null
                                                && key.Length <= 40)
                                            {
                                                exception = new DraritixSystemException(owner,
                                                    executionOptions, "itgentln006",
                                                    $"Translation key '{key}' is unknown on client, {languageTranslations.TranslationsCount:N0} translations. Database had no tips either. {note}",
                                                    naturalKey: key);

                                                ValidationException.SetNaturalKey(owner, executionOptions, exception, key, true);

                                                exception.Data.AddOrKeepUntyped(owner, executionOptions,
                                                    "draritix-translations-missing-key-language-code", languageCode
                                                );

                                                exception.Data.AddOrKeepUntyped(owner, executionOptions,
                                                    "draritix-translations-missing-key-translations-count",
                                                    languageTranslations.TranslationsCount
                                                );

                                                exception.Data.AddOrKeepUntyped(owner, executionOptions,
                                                    "draritix-translations-missing-key-not-reported-count", missingTranslationsNotReportedCount
                                                );

                                                exception.Data.AddOrKeepUntyped(owner, executionOptions,
                                                    "draritix-translations-missing-key-gui-language",
                                                    executionOptions.GuiLanguage
                                                );
                                            }
                                        }
                                        else
                                        {
                                            // Incomplete translation set.
                                            exception = new DraritixSystemException(owner,
                                                executionOptions, "itgentse007",
                                                $"Translation key '{key}' is unknown on client (loaded from file '{languageTranslations.TranslationsCount:N0} translations. Database came to the rescue by providing the text '{result}'. {note}.",
                                                naturalKey: key);
                                        }

                                        // A report restarts the window and drops the collected
                                        // keys. A new set is only allocated when the old one has
                                        // entries.
                                        lastMissingTranslationReportUtc = currentTimestamp;
                                        missingTranslationsNotReportedCount = 0;
                                        if (ignoredMissingTranslationKeys == null || ignoredMissingTranslationKeys.Count > 0)
                                        {
                                            ignoredMissingTranslationKeys = new HashSet<string>();
                                        }
                                    }
                                    else
                                    {
                                        missingTranslationsNotReportedCount++;
                                        ignoredMissingTranslationKeys.Add(key);
                                    }
                                }

                                if (foundTranslation)
                                {
                                    AddTranslation(owner, executionOptions,
                                        languageTranslations,
                                        key, result);
                                }

                                // Last resort: the built-in English defaults, whatever
                                // languageCode asks for. The result stays null when the key is
                                // unknown there too.
                                if (!foundTranslation && key != null)
                                {
                                    result = GetTranslationOfKeyFromDefaultWhenBootFailsToLoadTranslationsDisk(
                                        key,
                                        out foundTranslation);
                                }
                            }
                            else
                            {
                                // Null means explicitly empty translation.
                                if (result == null)
                                {
                                    foundTranslation = false;
                                }
                                else
                                {
                                    foundTranslation = true;
                                }
                            }
                        }
                        finally
                        {
                            translationsLock.ExitUpgradeableReadLock();
                        }
                    }

                    var hadToParse = false;

                    // Nested references inside a resolved value are expanded here, after every
                    // lock on translationsLock has been released. TranslationScanner.Parse
                    // receives this instance, so a nested lookup can take the read lock again
                    // without recursion. The loop ends when no "{res:" remains or when a pass
                    // changes nothing. A value that refers to itself therefore stops after one
                    // unchanged pass.
                    while (!string.IsNullOrEmpty(result)
                            && result.Contains(ResourceStart))
                    {
                        // Basic translations available from C# code.
                        var parsedResult = TranslationScanner.Parse(
                            owner, executionOptions,
                            this,
                            result,
                            languageCode,
                            out var independentFoundTranslation);

                        if (parsedResult != result)
                        {
                            result = parsedResult;
                            hadToParse = true;
                        }
                        else
                        {
                            // Give up: no progress.
                            break;
                        }
                    }

                    // AddTranslation never replaces an existing entry. This call therefore only
                    // stores the expanded text for a key not yet in the store, such as one
                    // answered by the built-in defaults. A stored value that holds references
                    // keeps its raw form and is expanded again on every lookup.
                    if (hadToParse)
                    {
                        AddTranslation(owner, executionOptions,
                            languageTranslations,
                            key, result);
                    }
                }
                catch (LockRecursionException)
                {
                    try
                    {
                        return GetTranslationOfKeyFromDefaultWhenBootFailsToLoadTranslationsDisk(key, out foundTranslation);
                    }
                    catch (Exception)
                    {
                        foundTranslation = false;
                        return key;
                    }
                }

                return result;
            }
            catch (Exception e)
            {
                // The key is added to the exception data and the exception is rethrown with its
                // original stack.
                e.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-translationstore-get-translation-key", key);

                throw;
            }
        }

        /// <summary>
        /// Used when a key is missing everywhere else, and when translationsLock cannot be entered
        /// because of recursion. It takes no lock and returns English whatever the requested
        /// language.
        /// </summary>
        private static string? GetTranslationOfKeyFromDefaultWhenBootFailsToLoadTranslationsDisk(
            string key, [NotNullWhen(true)] out bool foundTranslation)
        {
            {
                // Values keep their {0}-style placeholders for the callers that format them. An
                // empty default, such as fenladex_error_window_header_no_continue, is a found empty
                // text.
                if (defaultTranslations.TryGetValue(key, out var value))
                {
                    foundTranslation = true;

                    // Text from backup, e.g. when the disk can't be read.
                    return value;
                }
                else
                {
                    foundTranslation = false;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the translation of a key during boot, falling back to the built-in default translations while the translations are not yet available.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <param name="key">Key for the translation to get.</param>
        /// <returns>Translated text, or—as a fallback when a parameter is missing from the parameters store—the requested key.</returns>
        public static string GetDefaultTranslationDuringBoot(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string key)
        {
            // Once the shared translations helper is resolved, lookups go through it. Before that
            // only the built-in English defaults answer, whatever the GUI language.
            if (Helpers.TranslationsIsResolved)
            {
                return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, key);
            }

            // Translations not loaded yet but default translation known.
            if (defaultTranslations.TryGetValue(key, out var result))
            {
                return result;
            }

            return key;
        }

        /// <summary>
        /// Gets a translation specific for the OEM, if any.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <param name="key">Translation key to search.</param>
        /// <param name="languageCode">Language code to base the result for.</param>
        /// <param name="foundTranslation">Indicates whether a translation was found, optionally returning an empty string.</param>
        /// <returns>OEM-specific result.</returns>
        public string GetOemSpecificTranslation(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string key, string languageCode, out bool foundTranslation)
        {
            // Only OEM brands get overrides. Any other brand gets null with foundTranslation
            // false.
            if (ProductBrand.GetApplicationBrand(owner, executionOptions).Oem)
            {
                if (ProductBrand.GetApplicationBrand(owner, executionOptions) == ProductBrand.Zenlalix)
                {
                    if (key == "fenladex_draritix_control")
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            "Translation of '" + key + "' is Zenlalix-specific.",
                             "itgentse057", LoggingLevel.Debug);

                        foundTranslation = true;
                        return "Zenlalix Excel Add-In";
                    }
                }
                else
                {
                    // fenladex_draritix_control is only overridden for the two brands checked here.
                    // For any other OEM brand it falls through to the store.
                    if (key == "fenladex_draritix_control")
                    {
                        if (ProductBrand.GetApplicationBrand(owner, executionOptions) == ProductBrand.CyteMex)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions,
                                "Translation of '" + key + "' is CyteMex-specific.",
                                "itgentse058", LoggingLevel.Debug);

                            foundTranslation = true;
                            return "CyteMex Excel Add-In";
                        }
                    }
                }

                // These support keys are replaced for every OEM brand by the contact message for
                // the requested language.
                if (key == "fenladex_to_report_error_goto_inv_support"
                    || key == "fenladex_to_report_error_goto_inv_support2"
                    || key == "fenladex_help_tip"
                    || key == "fenladex_help2_tip")
                {
                    foundTranslation = true;
                    return LicenseUtility.GetMsgContactSupportAllChannels(owner, executionOptions, languageCode);
                }
            }

            foundTranslation = false;
            return null;
        }

        /// <summary>
        /// Indicates whether the provided key is indeed a key for an OEM-specific translation.
        /// </summary>
        /// <param name="key">The key which is analyzed.</param>
        /// <returns>Indicator whether the key belongs to an OEM-specific translation key.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool IsOemSpecificTranslation(string key)
        {
            // Must list every key that GetOemSpecificTranslation handles; a key left out here is
            // never sent there.
            if (key == "fenladex_draritix_control"
                || key == "fenladex_to_report_error_goto_inv_support"
                || key == "fenladex_help_tip"
                || key == "fenladex_to_report_error_goto_inv_support2"
                || key == "fenladex_help2_tip")
            {
                // Ingekapseld code overschrijft soms de standaard vertaling.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Thread-safe addition of a translation to the translations store.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <param name="languageTranslations">Translations store to add the translation to.</param>
        /// <param name="key">Translation key of the translation to add.</param>
        /// <param name="val">Translation value.</param>
        private void AddTranslation(
            GlobalState owner,
            ExecutionOptions executionOptions,
            LanguageTranslations languageTranslations, string key, string val)
        {
            // This can be called while this thread holds the upgradeable read lock, and
            // ReaderWriterLockSlim lets that holder enter the write lock. The null check sits
            // inside the try, so the write lock is released when it throws.
            // TranslationsHaveChanged is only set when an entry was actually added.
            translationsLock.EnterWriteLock();

            try
            {
                if (key == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgentse010",
                        "Key can not be null");
                }

                // Possibly a proper text is already available in original format;
                // don't replace those with parameters replaced by the old 2010 format.

                if (!languageTranslations.Translations.ContainsKey(key))
                {
                    languageTranslations.Translations.AddSafe(
                        owner, executionOptions,
                        key, TranslationsUtility.ReplaceLegacyParameters(val));

                    TranslationsHaveChanged = true;
                }
            }
            finally
            {
                translationsLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Thread-safe read and merge into memory of a content string containing translations, by language code.
        /// The translations have priority over all other translations results!
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <param name="languageCode">Language code for the translations.</param>
        /// <param name="translationsText">Translations as JSON content.</param>
        /// <param name="translationsHaveChanged">Indicates whether the existing translations were changed.</param>
        /// <param name="countTranslations">Number of translations in the provided text, useful for traces.</param>
        /// <returns>Language translations store loaded from the provided text.</returns>
        private LanguageTranslations InternalLoadTranslations(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string languageCode,
            string translationsText, bool translationsHaveChanged,
            out int countTranslations)
        {
            if (string.IsNullOrEmpty(languageCode))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgentln008",
                    "Language code missing.");
            }

            // An empty text is an error here, while a non-empty text with no entries keeps the
            // current store.
            if (string.IsNullOrEmpty(translationsText))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgentln009",
                    "Translations missing.");
            }

            // Quick check for empty translations file.

            var countTranslationsInText = 0;

            var index = 0;

            // Worked example: a text with three entries and one comment block gives 3, provided
            // the comment block itself holds no <k>.
            while ((index = translationsText.IndexOf(KeyStartTag, index, StringComparison.Ordinal)) != -1)
            {
                countTranslationsInText++;
                index += KeyStartTag.Length;
            }

            DraritixTrace.WriteLine(
                owner, executionOptions,
                $"Received {countTranslationsInText:N0} translation entries for '{languageCode}' in a text of {translationsText.Length:N0} characters, before merging into the client cache.",
                "itgentse070", LoggingLevel.Debug,
                null, null, null, countTranslationsInText);

            // The JSON representation begins with a left curly brace, which is not allowed
            // by English grammar as first char!
            var useJsonParsing = translationsText.StartsWith("{", StringComparison.Ordinal);

            Dictionary<string, string?>? newTranslations = null;

            // Only the first character decides the format. Text starting with '{' must deserialize
            // into a TranslationsFileFormat with a non-null Translations member, otherwise it
            // throws or raises itgentse011. All other text goes to the tagged parser.
            if (useJsonParsing)
            {
                TranslationsFileFormat? newTranslationsFileFormat;

                try
                {
                    newTranslationsFileFormat =
                        JsonConvert.DeserializeObject<TranslationsFileFormat>(
                            translationsText, jsonSerializerSettings);
                }
                catch (Exception e)
                {
                    e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-translations-json",
                        translationsText?.CutOutWithEllipsis(4096)
                    );
                    throw;
                }

                newTranslations = newTranslationsFileFormat?.Translations;

                if (newTranslations == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgentse011",
                        "Deserialized object is null");
                }
            }

            // For JSON the count is the number of deserialized entries. For the tagged format it
            // is the number of <k> occurrences counted above, which also includes any <k> inside
            // comment blocks.
            countTranslations = newTranslations?.Count ?? countTranslationsInText;

            // A text with no entries does not purge. This covers tagged text without any <k> and
            // JSON with an empty Translations object. The store currently held for the language is
            // returned untouched, so such a text cannot wipe a loaded language.
            if (countTranslations == 0)
            {
                var existingEmptyCodeTranslations = GetTranslationsStoreByLanguageCode(
                    owner, executionOptions, languageCode);

                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"Received no translation entries for '{languageCode}'; kept the {existingEmptyCodeTranslations.Translations.Count:N0} translations already in the client cache for that language.",
                    "itgentse075", LoggingLevel.Debug,
                    null, null, null, existingEmptyCodeTranslations.Translations.Count);

                return existingEmptyCodeTranslations;
            }

            var loadStartedAtUtc = DateTime.UtcNow;

            // Track diagnostics of load.
            loadCount++;
            // Load statistics are static and shared by every instance, and only
            // EnsureStaticsAreInitialized reads them. firstLoadUtc is set once, on the first load
            // that has entries.
            lastLoadUtc = loadStartedAtUtc;
            if (firstLoadUtc == default)
            {
                firstLoadUtc = loadStartedAtUtc;
            }

            // The store is fetched before the write lock is taken. For a language not yet in
            // memory this loads its default file under lock (Translations), and that work stays
            // outside translationsLock.
            var commonTranslations = GetTranslationsStoreByLanguageCode(
                owner, executionOptions,
                languageCode);

            // The write lock is taken here and Purge is told not to lock, because this
            // ReaderWriterLockSlim uses the default no-recursion policy. A second entry into the
            // write lock by the same thread would throw LockRecursionException. Purge empties this
            // language's store, so the entries read below replace the previous set instead of
            // adding to it. It also empties the language's composed cache, so no result built from
            // the old texts survives the load.
            translationsLock.EnterWriteLock();

            Purge(
                owner, executionOptions,
                languageCode,
                false);

            try
            {
                // Purge has just set TranslationsHaveChanged to true. This assignment comes after
                // it so that the flag passed by the caller is the value that remains.
                TranslationsHaveChanged = translationsHaveChanged;

                if (newTranslations != null)
                {
                    foreach (var entry in newTranslations)
                    {
                        var key = entry.Key;
                        var val = TranslationsUtility.ReplaceLegacyParameters(entry.Value);

                        commonTranslations.Translations.AddSafe(
                            owner, executionOptions,
                            key, val);
                    }
                }
                else
                {
                    // Cheap version assuming valid input.
                    var keyIndexStartPattern = KeyStartTag.Length;
                    var keyIndexEndPattern = KeyEndTag.Length;

                    var valIndexStartPattern = ValueStartTag.Length;
                    var valIndexEndPattern = ValueEndTag.Length;

                    var commentIndexStartLength = CommentStartTag.Length;
                    var commentIndexEndLength = CommentEndTag.Length;

                    var parsePointer = 0;
                    var translationsTextLength = translationsText.Length;

                    // Only < (3C), & (26H) and / (2FH) are HTML control characters.
                    // Since entities begin with an & (e.g. &amp; and &#xa5;), only that is encoded.
                    // https://www.w3.org/TR/2006/WD-html5-20060913/section-semantics.html#the-base-element-0

                    while (parsePointer < translationsTextLength)
                    {
                        int indexTranslationStart;
                        int indexCommentBlockStart;

                        // After an optional line break, the next marker must begin within the
                        // following 4 characters, since a tag is 3 characters long. Any other text
                        // between entries, such as a second line break or leading spaces, ends the
                        // scan in the last else branch below. Only when fewer than 4 characters
                        // remain is the rest of the text searched without that window.
                        if (parsePointer + 4 > translationsTextLength)
                        {
                            // Near the end: search the remainder.
                            indexTranslationStart = translationsText.IndexOf(KeyStartTag, parsePointer, StringComparison.Ordinal);
                            indexCommentBlockStart = translationsText.IndexOf(CommentStartTag, parsePointer, StringComparison.Ordinal);
                        }
                        else
                        {
                            // Skip a line break and expect the next marker right after it.

                            if (translationsText[parsePointer] == '\r')
                            {
                                parsePointer++;
                            }

                            if (translationsText[parsePointer] == '\n')
                            {
                                parsePointer++;
                            }

                            // Worked example: after an entry "<k>fenladex_ok</k><v>OK</v>" starting
                            // at 0, parsePointer is 24. A following "\r\n<c>" moves it to 26, and
                            // the window covers positions 26 to 29.
                            var lookAheadLength = Math.Min(4, translationsTextLength - parsePointer);

                            indexTranslationStart = translationsText.IndexOf(KeyStartTag, parsePointer, lookAheadLength, StringComparison.Ordinal);
                            indexCommentBlockStart = translationsText.IndexOf(CommentStartTag, parsePointer, lookAheadLength, StringComparison.Ordinal);
                        }

                        if (indexTranslationStart != -1
                                && (indexCommentBlockStart == -1
                                    || indexTranslationStart < indexCommentBlockStart))
                        {
                            // Start by marker for translation.

                            var keyIndexStart = indexTranslationStart + keyIndexStartPattern;
                            // Worked example: for "<k>fenladex_ok</k><v>OK</v>" at position 0,
                            // keyIndexStart is 3, keyIndexEnd is 11 and the key is "fenladex_ok". The
                            // value starts at 18, ends at 20 and reads "OK". Anything between </k>
                            // and <v> is skipped by the forward search. A missing </k> or </v>
                            // gives -1, and Substring then throws ArgumentOutOfRangeException.
                            var keyIndexEnd = translationsText.IndexOf(KeyEndTag, keyIndexStart, StringComparison.Ordinal);
                            var key = translationsText.Substring(keyIndexStart, keyIndexEnd - keyIndexStart);

                            var valIndexStart = translationsText.IndexOf(ValueStartTag, keyIndexEnd + keyIndexEndPattern, StringComparison.Ordinal) + valIndexStartPattern;
                            var valIndexEnd = translationsText.IndexOf(ValueEndTag, valIndexStart, StringComparison.Ordinal);
                            var val = translationsText.Substring(valIndexStart, valIndexEnd - valIndexStart);

                            // HTML decoding only runs when the value holds an '&', turning
                            // sequences like &amp; or &#xa5; into their characters. A value
                            // without '&' is stored as written, except that the first "</v>"
                            // always ends it.
                            if (val.IndexOfAny(htmlEntityStartCharacters) != -1)
                            {
                                val = WebUtility.HtmlDecode(val);
                            }

                            commonTranslations.Translations.AddSafe(
                                owner, executionOptions,
                                key, TranslationsUtility.ReplaceLegacyParameters(val));

                            // Continue after this translation, there are no comment blocks in here.
                            parsePointer = valIndexEnd + valIndexEndPattern;
                        }
                        else if (indexCommentBlockStart != -1
                                && (indexTranslationStart == -1
                                    || indexCommentBlockStart < indexTranslationStart))
                        {
                            // Start of comment block.
                            var commentBlockIndexStart = indexCommentBlockStart + commentIndexStartLength;
                            // Everything up to the next </c> is skipped, including any <k> inside
                            // the comment block.
                            parsePointer = translationsText.IndexOf(CommentEndTag, commentBlockIndexStart, StringComparison.Ordinal) + commentIndexEndLength;
                        }
                        else
                        {
                            var remainder = translationsTextLength - parsePointer;

                            // Up to 16 trailing characters are dropped silently. A longer
                            // remainder is traced at primary level because that part of the text
                            // is not loaded at all.
                            if (remainder > 16)
                            {
                                // Ignore trailing newlines and such.
                                DraritixTrace.WriteLine(
                                    owner, executionOptions,
                                    $"Stopped scanning translations for '{languageCode}' at position {parsePointer:N0} of {translationsTextLength:N0}: neither '{KeyStartTag}' nor '{CommentStartTag}' found ahead. Skipped {remainder:N0} characters unparsed.",
                                    "itgentse071", LoggingLevel.Debug,
                                    null, null, null, remainder);
                            }

                            parsePointer = translationsTextLength;
                        }
                    }
                }
            }
            finally
            {
                translationsLock.ExitWriteLock();
            }

            // Truncated to whole milliseconds per load; the total is static and covers all
            // instances.
            cumulativeLoadDurationMs += (int)(DateTime.UtcNow - loadStartedAtUtc).TotalMilliseconds;

            DraritixTrace.WriteLine(
                owner, executionOptions,
                $"Merged translations for '{languageCode}' into the client cache: {commonTranslations.Translations.Count:N0} entries now in the cache for that language.",
                "itgentse072", LoggingLevel.Debug,
                null, null, null, commonTranslations.Translations.Count);

            return commonTranslations;
        }

        /// <summary>
        /// Adds or replaces translations with the provided new translations for the language code specified.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Optional components influencing the execution, like timeouts, traces and language.</param>
        /// <param name="languageCode">Language code to add the translations for.</param>
        /// <param name="newTranslations">Text with new translations, must be JSON object containing Translations.</param>
        /// <param name="translationsHaveChanged">Indicates whether the translations have changed compared to other existing ones.</param>
        /// <returns>Number of translations added or replaced.</returns>
        public int AddOrReplaceProductSpecificTranslations(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string languageCode,
            string newTranslations,
            bool translationsHaveChanged)
        {
            var loadedTranslations = InternalLoadTranslations(
                owner, executionOptions,
                languageCode,
                newTranslations, translationsHaveChanged,
                out var countTranslations);

            // Logging of the count is within 'InternalLoadTranslations', but a merged total might also be useful.

            DraritixTrace.WriteLine(
                owner, executionOptions,
                $"Read {loadedTranslations.AllTranslationsCount:N0} translations from translations file.",
                "itgentse065", LoggingLevel.Debug,
                null, null, null, loadedTranslations.AllTranslationsCount);

            // This is the number of entries in the text, not the size of the store after loading.
            return countTranslations;
        }

        /// <summary>
        /// Built-in English texts, used when the translations can not be loaded.
        /// </summary>
        private static readonly Dictionary<string, string> defaultTranslations = new Dictionary<string, string>()
        {
            { "fenladex_about", "About" },
            { "fenladex_acknowledgements", "Acknowledgments" },
            { "fenladex_accepted_license_par2", "Agreement variant '{0}' accepted at {1}." },
            { "fenladex_accounts", "Accounts" },
            { "fenladex_acknowledge_agreement", "Acknowledge agreement" },
            { "fenladex_acquire_agreement", "Acquire Agreement" },
            { "fenladex_action_garbage_collection", ".NET Garbage Collection" },
            { "fenladex_actions", "Actions" },
            { "fenladex_agree_and_continue", "Agree and continue" },
            { "fenladex_agreed_agreement_on_datetime_par2", "You have agreed with the '{1}' agreement on {0} (UTC time zone)." },
            { "fenladex_agreement", "Agreement" },
            { "fenladex_agreement_expires_days_par1", "Your agreement expires in {0} days." },
            { "fenladex_agreement_expires_today", "Your agreement expires today." },
            { "fenladex_agreement_expires_tomorrow", "Your agreement expires tomorrow." },
            { "fenladex_agreement_is_not_perpetual_valid_par1", "Your agreement is valid. It expires in {0} days." },
            { "fenladex_agreement_is_perpetual_valid", "Your agreement is valid. The agreement does not expire." },
            { "fenladex_agreement_key_has_been_replaced", "Agreement key has been replaced." },
            { "fenladex_agreement_key_paste_from_clipboard", "Paste agreement key from clipboard" },
            { "fenladex_agreement_key_validated_success", "Successfully validated the agreement key." },
            { "fenladex_agreement_not_configured_yet", "Your agreement has not been configured yet." },
            { "fenladex_agreement_only_agree_in_preferred_language_par1", "You can only agree with the agreement in {0}." },
            { "fenladex_an_error_occured", "An error occurred." },
            { "fenladex_an_error_occurred", "An error occurred while processing your request." },
            { "fenladex_appl_not_usable_user_message_disable_par1", "{0} can not be used due to the previously shown message(s)." },
            { "fenladex_appl_not_usable_user_message_par1", "{0} can not be used due to the previously shown message(s)." },
            { "fenladex_authorizations", "Authorizations" },
            { "fenladex_auto_connect", "Automatically Connect" },
            { "fenladex_build_date", "Build Date" },
            { "fenladex_build_tag", "Build Tag" },
            { "fenladex_cannot_read_settings", "Cannot read settings from location '{0}'. Please contact your administrator." },
            { "fenladex_choose_a_connection", "Choose a connection." },
            { "fenladex_clock_deviation_atomic", "System clock deviates too much from atomic clock." },
            { "fenladex_clock_failure", "System clock failure." },
            { "fenladex_close", "Close" },
            { "fenladex_cloud_book_consultant", "Book a Consultant" },
            { "fenladex_cloud_community_ideas", "Community Ideas" },
            { "fenladex_cloud_community_questions", "Community Questions" },
            { "fenladex_cloud_error", "Error" },
            { "fenladex_cloud_error_occurred", "An error occurred" },
            { "fenladex_cloud_error_occurred_dot", "An error occurred while processing your request." },
            { "fenladex_cloud_find_dealer", "Find a Dealer" },
            { "fenladex_cloud_find_dealer_url", "https://draritix.example/support/dealers" },
            { "fenladex_cloud_get_insight_text", "Draritix Cloud is an online and real-time solution to optimize your business processes. Not only within a company or application, but also across common boundaries such as across cloud applications and companies within your enterprise." },
            { "fenladex_cloud_go_to_start_page_dot_par1", "Maybe you want to go the <a href=\"{0}\">Draritix Cloud start page</a>?" },
            { "fenladex_cloud_go_to_support_page_dot_par1", "Please contact our <a href=\"{0}\">support</a> when you think this page should work." },
            { "fenladex_cloud_help2_tip", "For support go to https://forums.draritix.example." },
            { "fenladex_cloud_help_tip", "For support go to forums.draritix.example." },
            { "fenladex_cloud_draritix_cloud", "Draritix Cloud" },
            { "fenladex_cloud_draritix_cloud_lc", "draritix cloud" },
            { "fenladex_cloud_knowledge_base", "Knowledge Base" },
            { "fenladex_cloud_leave_public_review", "Leave Public Review" },
            { "fenladex_cloud_lic335_hint_par2", "Please contact your application administrator for a license key generated on or after {0:dd-MM-yyyy}. When you are using an Public Data or Trial license, please use the button in the license window to load a new license key.{1}" },
            { "fenladex_cloud_lic335_user_message", "The current license key misses essential features for use with this version of the application." },
            { "fenladex_cloud_ok", "OK" },
            { "fenladex_cloud_online_assistance", "Online Assistance" },
            { "fenladex_cloud_product_documentation", "Product Documentation" },
            { "fenladex_cloud_remote_assistance", "Remote Assistance" },
            { "fenladex_cloud_service_tickets", "Service Tickets" },
            { "fenladex_cloud_session_expired_redirected", "Session Expired. You will be redirected." },
            { "fenladex_cloud_show_all", "Show All" },
            { "fenladex_cloud_show_mine", "Show Mine" },
            { "fenladex_cloud_software_downloads", "Software Downloads" },
            { "fenladex_cloud_undef_error_got_no_error", "An undefined error occurred. Could not extract the error from the server response." },
            { "fenladex_cloud_undef_error_no_response", "An undefined error occurred. There is no server response to extract the error from." },
            { "fenladex_clr_platform_bits", "Microsoft .NET (bits)" },
            { "fenladex_clr_platform_version", "Microsoft .NET (version)" },
            { "fenladex_colon_as_separator", ":" },
            { "fenladex_connect", "Connect" },
            { "fenladex_connect_autorisation_missing_par1", "An autorisation on the function '{0}' is missing to log on." },
            { "fenladex_connected_with_timing", "Connected! Connecting took {0:N0} ms." },
            { "fenladex_connecting", "Logging on" },
            { "fenladex_connection_duplicate_processing_order", "Two providers can not share the same processing order. Provider '{1}' can not be loaded in processing order {0}. That one is already taken by '{2}'. Please contact your application administrator." },
            { "fenladex_connection_specified_cannot_be_found_par1", "Connection '{0}' can not be found." },
            { "fenladex_continue_to_log_on_window", "Continue to Log On window" },
            { "fenladex_control_connect", "Connect" },
            { "fenladex_control_connection", "Connection" },
            { "fenladex_control_debug_and_analysis", "Debug and Analysis" },
            { "fenladex_control_help", "Help" },
            { "fenladex_control_preferences", "Preferences" },
            { "fenladex_control_publishing", "Publishing" },
            { "fenladex_control_ribbon_modeler", "Modeler" },
            { "fenladex_control_tools", "Tools" },
            { "fenladex_copy", "Copy" },
            { "fenladex_copy_message_to_clipboard", "Copy the message to the clipboard" },
            { "fenladex_could_not_connect_reasons", "Could not connect due to the following reasons: {0}" },
            { "fenladex_create_dump", "Create Dump" },
            { "fenladex_csy020_hint", "Please try again later." },
            { "fenladex_csy020_msg", "Could not determine device information such as external IP and clock drift from the Internet." },
            { "fenladex_csy047_hint", "Please try again later." },
            { "fenladex_csy047_msg_par1", "Could not validate device information such as external IP and clock drift from the Internet from context '{0}'." },
            { "fenladex_ctt_support_license_hint", "Please contact support regarding license contract code '{0}'." },
            { "fenladex_data", "Data" },
            { "fenladex_data_cache", "Data Cache" },
            { "fenladex_database", "Database" },
            { "fenladex_decline_and_close", "Decline and close" },
            { "fenladex_dev_domain_diff", "The device is member of a Windows domain other than those specified by the license." },
            { "fenladex_dev_domain_wrong", "The device is member of a Windows domain other than those specified by the license." },
            { "fenladex_device_diff_name_lickey", "The device has a different name than specified by the license key." },
            { "fenladex_diagnostics", "Diagnostics" },
            { "fenladex_diagnostics_ellipsis", "Diagnostics..." },
            { "fenladex_discovering_ellipsis", "Discovering..." },
            { "fenladex_discovery_title", "Discover Databases" },
            { "fenladex_dutch", "Dutch" },
            { "fenladex_early_compatibility_issues", "Early checks indicated compatibility issues." },
            { "fenladex_edit_agreement", "Edit Agreement" },
            { "fenladex_email_address_is_invalid_par1", "One or more of the provided email addresses '{0}' are invalid. In order to use the application you need to provide a valid email address." },
            { "fenladex_enable", "Enable" },
            { "fenladex_end_of_message_dot", "End of message." },
            { "fenladex_end_of_messages", "End of messages." },
            { "fenladex_english", "English" },
            { "fenladex_error", "Error" },
            { "fenladex_error_window_header_no_continue", string.Empty },
            { "fenladex_errors_during_start_up", "Several errors occurred during start up." },
            { "fenladex_eval_period_expired", "The evaluation period as specified by the license key has expired." },
            { "fenladex_event_log", "Event Log" },
            { "fenladex_exclamation", "Exclamation" },
            { "fenladex_full_copyright", "(C) Copyright 2004-2026 Draritix Software BV, the Netherlands. All rights reserved." },
            { "fenladex_generic_software_failure_nullreferenceexception", "Generic software failure. Required data missing." },
            { "fenladex_global_user_config_not_loaded_disabled_investigate_par1", "The global user configuration can not be loaded. The file '{0}' will be disabled. Please investigate." },
            { "fenladex_hide_details", "Hide details" },
            { "fenladex_draretro", "DRARETRO" },
            { "fenladex_invalid_license_key_dot", "Invalid license key." },
            { "fenladex_invalid_license_key_hint_dot", "Contact Draritix Support to acquire and install a new license key." },
            { "fenladex_io_storage_failure", "I/O storage failure." },
            { "fenladex_fenladex_liceol_eol_cum_runtime", "The cumulative run-time of the software has exceeded the maximum allowed cumulative run-time specified by the license key." },
            { "fenladex_keychain_ellipsis", "Keychain..." },
            { "fenladex_label", "Label" },
            { "fenladex_lic_key_required", "The license key value must be provided." },
            { "fenladex_license_code_cannot_be_determined", "The status of your license cannot be determined." },
            { "fenladex_license_code_not_configured_yet", "Your license has not been configured yet." },
            { "fenladex_license_components", "Components" },
            { "fenladex_license_details", "License Details" },
            { "fenladex_license_disabled", "The license key has been disabled on the license server." },
            { "fenladex_license_intent_another_device", "The license key is intended for use on another device." },
            { "fenladex_license_invalid_provided", "The provided license is invalid. Please enter a valid license key and/or license serial number." },
            { "fenladex_license_key_expired", "The license key has expired." },
            { "fenladex_license_key_not_validated", "License key has not yet been validated." },
            { "fenladex_license_key_use_mode_invalid", "The license key usage mode is invalid." },
            { "fenladex_license_menu_only_in_interactive_mode", "You can use the license menu only when the program runs in interactive mode." },
            { "fenladex_license_server_unreachable_dot", "The license server is not reachable." },
            { "fenladex_license_signature_invalid", "The signature of the license key is invalid." },
            { "fenladex_lickey_eol_days", "The license key has reached the end of its lifetime in days." },
            { "fenladex_lickey_eol_exec_times", "The software has been run more often than allowed by the license key." },
            { "fenladex_lickey_eol_number_instances", "The number of instances of the software has exceeded the limits specified by the license key." },
            { "fenladex_lickey_eol_run_days", "The software has been used on more days then the license key allows." },
            { "fenladex_lickey_eol_runtime", "The run-time of the software has exceeded the maximum allowed run-time specified by the license key." },
            { "fenladex_lickey_rdp_failure", "The license key is used in a remote session like that of Remote Desktop, Terminal Services or Citrix other than specified by the license." },
            { "fenladex_lickey_status_unclear", "License key status unclear." },
            { "fenladex_lickey_tampered", "The license key has been tampered with." },
            { "fenladex_lickey_val_failed", "License key validation failed." },
            { "fenladex_lickey_val_failure_generic", "A generic license key validation failure occurred." },
            { "fenladex_lickey_withdrawn", "The license key has been withdrawn." },
            { "fenladex_lickeyact_failed", "License key activation failed." },
            { "fenladex_loading_privileges", "Loading privileges." },
            { "fenladex_loading_translations", "Loading translations." },
            { "fenladex_logging", "Logging" },
            { "fenladex_login", "Log in" },
            { "fenladex_logon_code", "User Name" },
            { "fenladex_max_licact_reached_par1", "The number of license key activations has already reached {0:N0}, which is the maximum number of activations." },
            { "fenladex_message_id", "Message ID" },
            { "fenladex_microsoft_office", "Microsoft Office" },
            { "fenladex_model", "Model" },
            { "fenladex_need_help_question", "Need help?" },
            { "fenladex_network_connections", "Network Connections" },
            { "fenladex_no_account", "if you don't have an account." },
            { "fenladex_not_authorized_use_par1", "You are not authorized to use '{0}'." },
            { "fenladex_not_connected", "Not connected" },
            { "fenladex_not_integrated", "Not integrated" },
            { "fenladex_nr_of_gigabyte_with_postfix", "{0:N0} (GB)" },
            { "fenladex_occurred_utc", "Occurred (UTC)" },
            { "fenladex_ok", "OK" },
            { "fenladex_one_more_errors_dot", "One or more errors occurred." },
            { "fenladex_online_assistance", "Online Assistance" },
            { "fenladex_operating_system", "Operating System" },
            { "fenladex_os_accounts", "OS Accounts" },
            { "fenladex_os_performance", "OS Performance" },
            { "fenladex_os_processes", "OS Processes" },
            { "fenladex_password", "Password" },
            { "fenladex_password_manager", "Password Manager" },
            { "fenladex_performance_monitor", "Performance Monitor" },
            { "fenladex_physical_memory", "Physical Memory" },
            { "fenladex_please_restart_program_in_interactive_mode", "Please restart the program in interactive mode." },
            { "fenladex_preferences", "Preferences" },
            { "fenladex_product_code", "Product Code" },
            { "fenladex_product_not_supported_with_par1", "This product is not supported for use with {0}." },
            { "fenladex_programs_and_features", "Programs and Features" },
            { "fenladex_provide_valid_license_key", "Please provide a valid license key." },
            { "fenladex_publish", "Publish" },
            { "fenladex_query_tool", "Query Tool" },
            { "fenladex_question", "Question" },
            { "fenladex_regional_settings", "Regional Settings" },
            { "fenladex_register_account", "Register Account" },
            { "fenladex_registry_editor", "Registry Editor" },
            { "fenladex_release_notes_ellipsis", "Release Notes..." },
            { "fenladex_request_agreement_change", "Request Agreement Change" },
            { "fenladex_request_support_tip", "Get online assistance on the use of this product." },
            { "fenladex_run_debugview_exe", "Do you want to execute Microsoft DebugView?" },
            { "fenladex_save_agreement_to_file", "Save agreement to file" },
            { "fenladex_save_anydesk_exe", "Save AnyDesk executable" },
            { "fenladex_save_debugview_exe", "Save Microsoft DebugView executable" },
            { "fenladex_save_gacutil_exe", "Save gacutil executable" },
            { "fenladex_save_password", "Remember password" },
            { "fenladex_save_teamviewer_qs_exe", "Save TeamViewer QuickSupport executable" },
            { "fenladex_serial_code_validation_failed", "The validation of the serial code failed." },
            { "fenladex_show_agreement_text", "Show agreement text" },
            { "fenladex_show_details", "Show details" },
            { "fenladex_show_trace", "Show Trace" },
            { "fenladex_site", "Site" },
            { "fenladex_stay_informed", "Stay informed" },
            { "fenladex_studio", "Studio" },
            { "fenladex_sw_verification_failure", "Software verification failure." },
            { "fenladex_swhost_failure", "Software host failure." },
            { "fenladex_swname_failure", "Software name failure." },
            { "fenladex_system", "System" },
            { "fenladex_system_name", "System Name" },
            { "fenladex_task_manager", "Task Manager" },
            { "fenladex_terminal_server", "Terminal Server" },
            { "fenladex_thanks_accepting_agreement_par1", "Thank you for accepting our agreement. You can now continue using {0}." },
            { "fenladex_to_report_error_goto_inv_support", "For support go to https://forums.draritix.example." },
            { "fenladex_to_report_error_goto_inv_support2", "For support go to https://forums.draritix.example." },
            { "fenladex_tools", "Tools" },
            { "fenladex_trial_license_code_expired_date_par1", "The trial license has expired on {0}." },
            { "fenladex_trial_license_code_expires_days_par1", "|Your trial license expires in {0:N0} days." },
            { "fenladex_trial_license_code_expires_today", "Your trial license expires today." },
            { "fenladex_trial_license_code_expires_tomorrow", "Your trial license expires tomorrow." },
            { "fenladex_trial_license_code_has_expired_today", "The trial license has expired today." },
            { "fenladex_trial_license_code_is_perpetual_valid", "Your trial license is valid. The license does not expire." },
            { "fenladex_try_all_features", "Try all features" },
            { "fenladex_unknown_error_sentence", "An unknown error occurred." },
            { "fenladex_unsupported_runtime_env", "Unsupported runtime environment." },
            { "fenladex_uptime", "Uptime" },
            { "fenladex_use_draritix_keychain", "Use Draritix Keychain" },
            { "fenladex_user", "User" },
            { "fenladex_validation_lickey_failed", "The validation of the license key on the Internet failed." },
            { "fenladex_virtual_machine", "Virtual Machine" },
            { "fenladex_vsto_version", "VSTO Version" },
            { "fenladex_warning", "Warning" },
            { "fenladex_webcore_services_are_not_provided_par1", "Services are not provided on the location with IP address '{0}'" },
            { "fenladex_webcore_in_the_country", "in the country" },
            { "fenladex_webcore_please_access_from_a_supported_country", "Please access the application from a supported country and do not use an anonymous IP-address." },
            { "fenladex_win_user_different", "The user is other than those specified by the license." },
            { "fenladex_windows_firewall", "Windows Firewall" },
            { "fenladex_www_draritix_com", "Draritix Web Site" },
            { "fenladex_you_can_use_menu_only_when_program_runs_in_interactive_mode", "You can use the menu only when the program runs in interactive mode." },
        };

    }
}
