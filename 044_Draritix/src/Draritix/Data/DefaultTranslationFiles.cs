using System;
using System.IO;
using System.Text;

using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Default translation files.
    /// </summary>
    public static class DefaultTranslationFiles
    {
        /// <summary>
        /// Name of the environment variable in which the optional default translations folder is stored.
        /// </summary>
        private const string DRARITIX_I18N_FOLDER = "DRARITIX_I18N_FOLDER";
        /// <summary>
        /// This holds the cached folder from the environment variable. It is meaningful only once
        /// the initialized flag is true, and it may stay null or empty after that.
        /// </summary>
        private static string _translationsFolderDefault;

        /// <summary>
        /// Gets the default translations folder taken from the environment variable <see cref="DRARITIX_I18N_FOLDER"/>
        /// once.
        /// </summary>
        /// <param name="owner">The owner global state of all activities.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>Default translations folder to search files in or empty when undefined.</returns>
        public static string GetTranslationsFolderDefault(GlobalState     owner,
                                                          ExecutionOptions executionOptions)
        {
            // Double-checked locking reads the environment only once per process. The unlocked
            // check keeps later calls free of the lock, and the check inside the lock stops two
            // threads that both saw false from reading the variable twice.
            if (_translationsFolderDefaultInitialized == false)
            {
                lock (_translationsFolderDefaultLock)
                {
                    if (_translationsFolderDefaultInitialized == false)
                    {
                        // The result is cached even when it is null or empty. A missing variable
                        // is therefore not looked up again, and the variable is not read again if
                        // it changes later in the process.
                        _translationsFolderDefault = BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, DRARITIX_I18N_FOLDER);

                        // The debug line is written only when a folder was found, so an undefined
                        // variable is cached without any trace.
                        if (string.IsNullOrEmpty(_translationsFolderDefault) == false)
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"Use default translation folder '{_translationsFolderDefault}' taken from environment variable '{DRARITIX_I18N_FOLDER}'.", "itgendtf002", LoggingLevel.Debug, null, 
                                null, null, null, LoggingTags.I18n);
                        }

                        // The flag is set only after the folder value has been stored. The flag is
                        // volatile, so a thread that sees true also sees the stored folder.
                        // Setting the flag earlier would let another thread return the value
                        // before it is assigned.
                        _translationsFolderDefaultInitialized = true;
                    }
                }
            }

            // This may be null or empty when the environment variable is not defined. Callers test
            // it with string.IsNullOrEmpty before using it as a folder.
            return _translationsFolderDefault;
        }

        /// <summary>
        /// Gets the text of the file with translations belonging to the language code with path.
        /// </summary>
        /// <param name="owner">The owner global state of all activities.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="languageCode">Code of the language to return the translations for.</param>
        /// <returns>Content and path.</returns>
        /// <param name="translationsFolder">Folder in which the translations files are located.</param>
        public static (string ContentText, string Path) GetDefaultTranslationsFile(GlobalState     owner, ExecutionOptions executionOptions, string languageCode, string translationsFolder)
        {
            // The start time is taken before any validation, so the logged duration also covers
            // calls that throw.
            DateTime start = DateTime.UtcNow;

            try
            {
                if (string.IsNullOrEmpty(languageCode))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendtf001", "Language code missing for loading translations.", "Specify the language for which translations must be loaded.");
                }

                // The code is lowercased once, before it is used in three places: the file name,
                // the comparison with the language stored in the file, and the switch labels. All
                // three expect lowercase. For example, "DE" looks for translations.de.txt and
                // matches case "de".
                languageCode = languageCode.ToLower();

                // A folder passed by the caller takes precedence. The environment-given folder is
                // used only when the argument is null or empty.
                if (string.IsNullOrEmpty(translationsFolder))
                {
                    translationsFolder = GetTranslationsFolderDefault(owner, executionOptions);
                }

                // When neither folder is known, the file lookup is skipped and the built-in
                // resources are used directly.
                if (string.IsNullOrEmpty(translationsFolder) == false)
                {
                    // The file name is built from the lowercased code. For example, folder
                    // "C:\i18n" with code "de" gives "C:\i18n\translations.de.txt".
                    string translationPath = Path.Combine(translationsFolder, "translations." + languageCode + ".txt");

                    // A missing file is not an error here. It is logged as a warning in the else
                    // branch, and the built-in resources are used instead.
                    if (FileBasicUtility.CheckFileExists(owner, executionOptions, translationPath, false))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Read translations from file '{translationPath}'.", "itgendtf003", LoggingLevel.Debug, null,
                            null, null, null, LoggingTags.I18n);

                        string compressed = FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, translationPath, FileShare.Read, null, false, 3, 250, 100, false, true);

                        // An empty file also falls back to the built-in resources, with a warning,
                        // instead of throwing.
                        if (string.IsNullOrEmpty(compressed))
                        {
                            DraritixTrace.WriteLine(owner, executionOptions, $"The translations file '{translationPath}' is empty.", "itgenlrp016", LoggingLevel.Warning, null, 
                                null, null, null, LoggingTags.I18n);
                        }
                        else
                        {
                            LanguageTranslations languageTranslations = TranslationsUtility.GetLanguageTranslations(owner, executionOptions, compressed, translationPath);

                            // A file that has content but no language code throws rather than
                            // falling back. A present but malformed file is treated as a
                            // configuration error.
                            if (string.IsNullOrEmpty(languageTranslations.LanguageCode))
                            {
                                throw new DraritixSystemException(owner, executionOptions, "itgenlrp015", "The translations file misses the language code.");
                            }
                                
                            // The comparison is ordinal and case-sensitive. Because the requested
                            // code was lowercased, the file must declare its language in
                            // lowercase, or even "DE" against "de" throws. A mismatch throws
                            // instead of silently serving another language.
                            if (languageTranslations.LanguageCode != languageCode)
                            {
                                throw new DraritixSystemException(owner, executionOptions, "itgenlrp001", $"The language '{languageTranslations.LanguageCode}' in the compressed translation cache is different from the requested language '{languageCode}'.");
                            }
                                
                            // The capacity is the length of the translations text plus 128
                            // characters of room for the hash wrapper. For example, 10,000
                            // characters of text reserve 10,128, which avoids regrowing the buffer
                            // when the hash line is short.
                            StringBuilder responseBuilder =
                                new StringBuilder((languageTranslations.TranslationsText?.Length ?? 0) + 128);
                                
                            // The result starts with one line holding the hash in <hash>…</hash>
                            // tags, followed by the translations text. With HashLine "abc" and
                            // text "X", the result is "<hash>abc</hash>" + Environment.NewLine +
                            // "X". Consumers parse the first line, so the order of these appends
                            // must stay the same.
                            responseBuilder.Append("<hash>");
                            responseBuilder.Append(languageTranslations.HashLine);
                            responseBuilder.AppendLine("</hash>");
                                
                            // The text may be null or empty, and then the result holds only the
                            // hash line.
                            if (string.IsNullOrEmpty(languageTranslations.TranslationsText) == false)
                            {
                                responseBuilder.Append(languageTranslations.TranslationsText);
                            }
                                
                            // The second value is the real file path here, whereas the resource
                            // branches return a descriptive label.
                            return (responseBuilder.ToString(), translationPath);
                        }
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Translations file '{translationPath}' is not found.", "itgendtf004", LoggingLevel.Warning,
                            null, null, null, null, LoggingTags.I18n);
                    }
                }

                // This is reached when no folder was given, the file was missing, or the file was
                // empty. Only the codes listed as cases get their own resource.
                switch (languageCode)
                {
                    case "ar":
                        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve Arabic translations from resources.", "itgendtf005", LoggingLevel.Debug, null,
                            null, null, null, LoggingTags.I18n);

                        // The second tuple element is a label, not a path on disk. Callers must
                        // not open it as a file.
                        return (translations_ar, $"Resource {nameof(translations_ar)}");
                        
                    case "cs":
                        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve Czech translations from resources.", "itgendtf027", LoggingLevel.Debug, null,
                            null, null, null, LoggingTags.I18n);

                        return (translations_cs, $"Resource {nameof(translations_cs)}");
                        
                    case "da":
                        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve Danish translations from resources.", "itgendtf021", LoggingLevel.Debug, null,
                            null, null, null, LoggingTags.I18n);

                        return (translations_da, $"Resource {nameof(translations_da)}");
                        
                    case "de":
                        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve German translations from resources.", "itgendtf006", LoggingLevel.Debug, null,
                            null, null, null, LoggingTags.I18n);

                        return (translations_de, $"Resource {nameof(translations_de)}");

                    case "en":
                        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve English translations from resources.", "itgendtf007", LoggingLevel.Debug, null,
                            null, null, null, LoggingTags.I18n);

                        return (translations_en, $"Resource {nameof(translations_en)}");

                    case "es":
                        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve Spanish translations from resources.", "itgendtf008", LoggingLevel.Debug, null,
                            null, null, null, LoggingTags.I18n);

                        return (translations_es, $"Resource {nameof(translations_es)}");
                        
                    case "fi":
                        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve Finnish translations from resources.", "itgendtf024", LoggingLevel.Debug, null,
                            null, null, null, LoggingTags.I18n);

                        return (translations_fi, $"Resource {nameof(translations_fi)}");

                    case "fr":
                        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve French translations from resources.", "itgendtf009", LoggingLevel.Debug, null,
                            null, null, null, LoggingTags.I18n);

                        return (translations_fr, $"Resource {nameof(translations_fr)}");

                    case "hi":
                        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve Hindi translations from resources.", "itgendtf010", LoggingLevel.Debug, null,
                            null, null, null, LoggingTags.I18n);

                        return (translations_hi, $"Resource {nameof(translations_hi)}");

                    case "it":
                        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve Italian translations from resources.", "itgendtf011", LoggingLevel.Debug, null,
                            null, null, null, LoggingTags.I18n);

                        return (translations_it, $"Resource {nameof(translations_it)}");

                    case "ja":
                        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve Japanese translations from resources.", "itgendtf012", LoggingLevel.Debug, null,
                            null, null, null, LoggingTags.I18n);

                        return (translations_ja, $"Resource {nameof(translations_ja)}");
                        
                    case "ko":
                        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve Korean translations from resources.", "itgendtf026", LoggingLevel.Debug, null,
                            null, null, null, LoggingTags.I18n);

                        return (translations_ko, $"Resource {nameof(translations_ko)}");
                        
                    case "nb":
                        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve Norwegian Bokmal translations from resources.", "itgendtf022", LoggingLevel.Debug, null,
                            null, null, null, LoggingTags.I18n);

                        return (translations_nb, $"Resource {nameof(translations_nb)}");

                    case "nl":
                        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve Dutch translations from resources.", "itgendtf013", LoggingLevel.Debug, null,
                            null, null, null, LoggingTags.I18n);

                        return (translations_nl, $"Resource {nameof(translations_nl)}");
                        
                    case "pl":
                        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve Polish translations from resources.", "itgendtf025", LoggingLevel.Debug, null,
                            null, null, null, LoggingTags.I18n);

                        return (translations_pl, $"Resource {nameof(translations_pl)}");
                        
                    case "pt":
                        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve Portuguese translations from resources.", "itgendtf014", LoggingLevel.Debug, null,
                            null, null, null, LoggingTags.I18n);

                        return (translations_pt, $"Resource {nameof(translations_pt)}");
                        
                    case "ru":
                        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve Russian translations from resources.", "itgendtf015", LoggingLevel.Debug, null,
                            null, null, null, LoggingTags.I18n);

                        return (translations_ru, $"Resource {nameof(translations_ru)}");
                        
                    case "sv":
                        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve Swedish translations from resources.", "itgendtf023", LoggingLevel.Debug, null,
                            null, null, null, LoggingTags.I18n);

                        return (translations_sv, $"Resource {nameof(translations_sv)}");
                        
                    case "zh":
                        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve Simplified Chinese translations from resources.", "itgendtf016", LoggingLevel.Debug, null,
                            null, null, null, LoggingTags.I18n);

                        return (translations_zh, $"Resource {nameof(translations_zh)}");

                    // Any code without a case, such as "xx", gets the English resource. This is
                    // logged as a warning, and the label starts with "Default resource" so it can
                    // be told apart from an explicit "en" request.
                    default:
                        DraritixTrace.WriteLine(owner, executionOptions, "Retrieve default (English) translations from resources.", "itgendtf017", LoggingLevel.Warning, null,
                            null, null, null, LoggingTags.I18n);

                        // The language of the returned text can differ from the requested code in
                        // this branch. Callers that need an exact match must check the label or
                        // the content.
                        return (translations_en, $"Default resource {nameof(translations_en)}");
                }
            }
            finally
            {
                // This runs on every exit path: a file result, a resource result, or an exception.
                // Every call therefore logs exactly one duration line.
                double durationInMs = (DateTime.UtcNow - start).TotalMilliseconds;
                    
                DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Getting default translations from resources took {0:N0} ms.", durationInMs), "itgendtf018", LoggingLevel.Debug, null, 
                    null, durationInMs, null, LoggingTags.I18n);
            }
        }

        /// <summary>
        /// Version of the format of translation <c>.txt</c> files.
        /// </summary>
        public const int TRANSLATION_FORMAT_VERSION = 2;

        /// <summary>
        /// Exact list of language codes for which default translations are embedded in this assembly.
        /// </summary>
        public static readonly string[] ServedLanguageCodes = new[] { "ar", "cs", "da", "de", "en", "es", "fi", "fr", "it", "ja", "ko", "nb", "nl", "pl", "pt", "ru", "sv", "zh" };
            
        /// <summary>
        /// Gets the translations for the Arabic language. This corresponds to loading translations.ar.txt, which is generated by Translation Studio.
        /// </summary>
        public static string translations_ar => Properties.Resources.translations_ar;

        /// <summary>
        /// Gets the translations for the Czech language. It corresponds to loading translations.cs.txt, which is generated by Translation Studio.
        /// </summary>
        public static string translations_cs => Properties.Resources.translations_cs;

        /// <summary>
        /// Gets the translations for the Danish language. It corresponds to loading translations.da.txt, which is generated by Translation Studio.
        /// </summary>
        public static string translations_da => Properties.Resources.translations_da;

        /// <summary>
        /// Gets the translations for the German language. It corresponds to loading translations.de.txt, which is generated by Translation Studio.
        /// </summary>
        public static string translations_de => Properties.Resources.translations_de;

        /// <summary>
        /// Gets the translations for the English language. It corresponds to loading translations.en.txt, which is generated by Translation Studio.
        /// </summary>
        public static string translations_en => Properties.Resources.translations_en;

        /// <summary>
        /// Gets the translations for the Spanish language. It corresponds to loading translations.es.txt, which is generated by Translation Studio.
        /// </summary>
        public static string translations_es => Properties.Resources.translations_es;

        /// <summary>
        /// Gets the translations for the Finnish language. It corresponds to loading translations.fi.txt, which is generated by Translation Studio.
        /// </summary>
        public static string translations_fi => Properties.Resources.translations_fi;

        /// <summary>
        /// Gets the translations for the French language. It corresponds to loading translations.fr.txt, which is generated by Translation Studio.
        /// </summary>
        public static string translations_fr => Properties.Resources.translations_fr;

        /// <summary>
        /// Gets the translations for the Hindi language. It corresponds to loading translations.hi.txt, which is generated by Translation Studio.
        /// </summary>
        public static string translations_hi => Properties.Resources.translations_hi;

        /// <summary>
        /// Gets the translations for the Italian language. It corresponds to loading translations.it.txt, which is generated by Translation Studio.
        /// </summary>
        public static string translations_it => Properties.Resources.translations_it;

        /// <summary>
        /// Gets the translations for the Japanese language. It corresponds to loading translations.ja.txt, which is generated by Translation Studio.
        /// </summary>
        public static string translations_ja => Properties.Resources.translations_ja;

        /// <summary>
        /// Gets the translations for the Korean language. It corresponds to loading translations.ko.txt, which is generated by Translation Studio.
        /// </summary>
        public static string translations_ko => Properties.Resources.translations_ko;

        /// <summary>
        /// Gets the translations for the Norwegian language. It corresponds to loading translations.nb.txt, which is generated by Translation Studio.
        /// </summary>
        public static string translations_nb => Properties.Resources.translations_nb;

        /// <summary>
        /// Gets the translations for the Dutch language. It corresponds to loading translations.nl.txt, which is generated by Translation Studio.
        /// </summary>
        public static string translations_nl => Properties.Resources.translations_nl;

        /// <summary>
        /// Gets the translations for the Polish language. It corresponds to loading translations.pl.txt, which is generated by Translation Studio.
        /// </summary>
        public static string translations_pl => Properties.Resources.translations_pl;

        /// <summary>
        /// Gets the translations for the Portuguese language. It corresponds to loading translations.pt.txt, which is generated by Translation Studio.
        /// </summary>
        public static string translations_pt => Properties.Resources.translations_pt;

        /// <summary>
        /// Gets the translations for the Russian language. It corresponds to loading translations.ru.txt, which is generated by Translation Studio.
        /// </summary>
        public static string translations_ru => Properties.Resources.translations_ru;

        /// <summary>
        /// Gets the translations for the Swedish language. It corresponds to loading translations.sv.txt, which is generated by Translation Studio.
        /// </summary>
        public static string translations_sv => Properties.Resources.translations_sv;

        /// <summary>
        /// Gets the translations for the Chinese language. It corresponds to loading translations.zh.txt, which is generated by Translation Studio.
        /// </summary>
        public static string translations_zh => Properties.Resources.translations_zh;

        /// <summary>
        /// The flag guards the cached folder value and is written only inside the lock.
        /// </summary>
        private static volatile bool _translationsFolderDefaultInitialized;
        /// <summary>
        /// This private lock object serializes the first read of the environment variable.
        /// </summary>
        private static readonly object _translationsFolderDefaultLock = new object();
    }
}
