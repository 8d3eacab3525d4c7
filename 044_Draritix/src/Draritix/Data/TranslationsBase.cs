namespace Draritix.Data
{
    public abstract class TranslationsBase : ITranslations
    {
        protected TranslationsBase()
        {
        }

        /// <summary>
        /// Resolves through the current data context. Derived classes may override the lookup.
        /// </summary>
        public virtual string GetTranslation(string key)
        {
            return DataContextProvider.Current.DataContext.GetTranslation(key);
        }

        /// <summary>
        /// The language code set last; null until set.
        /// </summary>
        public string LanguageCode { get; private set; }

        /// <summary>
        /// Sets the language code of the translations.
        /// </summary>
        public virtual void SetLanguageCode(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string languageCode)
        {
            LanguageCode = languageCode;
        }

        /// <summary>
        /// Translation of a key in the language of the execution options.
        /// </summary>
        public static string GetTranslationOfKey(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string key)
        {
            return ((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, key);
        }

        /// <summary>
        /// Translation of a key; the source text when the key has no translation.
        /// </summary>
        public static string GetTranslationOfKeyOrSourceText(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, string key, string sourceText)
        {
            string translation = GetTranslationOfKey(owner, executionOptions, key);

            return string.IsNullOrEmpty(translation) || translation == key ? sourceText : translation;
        }

    }
}
