/*
 * Holds the settings dialog's state: minimize to tray, the chosen language code and the list of
 * selectable languages, all as dependency properties for binding. The full constructor builds 18
 * Language entries with translated labels. FromSerializableSettings and ToSerializableSettings
 * convert to and from the stored settings object. SaveCommand closes the window through the
 * IWindowHelper with a result of true; the helper comes from a constructor or from the window that
 * calls SetWindowHelper.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Draritix.Basics;

namespace Draritix.Authenticator
{
    /// <summary>
    ///   Settings view model.
    /// </summary>
    public class SettingsViewModel : DependencyObject, IWindowHelperReceiver
    {
        /// <summary>
        /// Registered without metadata, so the defaults are false for MinimizeToTray and null for
        /// Languages and DefaultLanguage.
        /// </summary>
        public static readonly DependencyProperty MinimizeToTrayProperty = DependencyProperty.Register("MinimizeToTray", typeof(bool), typeof(SettingsViewModel));
        public static readonly DependencyProperty LanguagesProperty = DependencyProperty.Register("Languages", typeof(Language[]), typeof(SettingsViewModel));
        public static readonly DependencyProperty DefaultLanguageProperty = DependencyProperty.Register("DefaultLanguage", typeof(string), typeof(SettingsViewModel));

        /// <summary>
        /// Gives the window icon and the application name in WindowTitle.
        /// </summary>
        private readonly IApplicationIntegration app;

        private GlobalState owner;
        private ExecutionOptions executionOptions;
        private IWindowHelper mWindowHelper;

        /// <summary>
        /// Backing field of SaveCommand, created on first read.
        /// </summary>
        public ICommand saveCommand;

        /// <summary>
        /// Sets no helper and no values, so Languages stays null and MinimizeToTray false. A window
        /// built on this model then sets itself as the helper.
        /// </summary>
        public SettingsViewModel(GlobalState owner, ExecutionOptions executionOptions, IApplicationIntegration app)
        {
            this.owner = owner;
            this.executionOptions = executionOptions;
            this.app = app;
        }

        public SettingsViewModel(GlobalState owner, ExecutionOptions executionOptions, IApplicationIntegration app, IWindowHelper windowHelper, bool minimizeToTray, string defaultLanguageCode)
        {
            this.owner = owner;
            this.executionOptions = executionOptions;
            this.app = app;
            
            // Called before the property setters; a window that takes this model replaces the
            // helper later with itself.
            SetWindowHelper(windowHelper);

            MinimizeToTray = minimizeToTray;
            DefaultLanguage = defaultLanguageCode;

            // A language is matched by exact string equality with defaultLanguageCode. For "nl",
            // only the Dutch entry gets a null second key, and its label is one translation. For
            // null or "nl-NL", no entry matches and every label has two parts.
            Languages = new[]
            {
                new Language(owner, executionOptions, "ar", "fenladex_auth_language_arabic"                , defaultLanguageCode == "ar" ? null : "fenladex_auth_language_ar_arabic"),
                new Language(owner, executionOptions, "cs", "fenladex_auth_language_czech"                 , defaultLanguageCode == "cs" ? null : "fenladex_auth_language_cz_czech"),
                new Language(owner, executionOptions, "da", "fenladex_auth_language_danish"                , defaultLanguageCode == "da" ? null : "fenladex_auth_language_da_danish"),
                new Language(owner, executionOptions, "de", "fenladex_auth_language_german"                , defaultLanguageCode == "de" ? null : "fenladex_auth_language_de_german"),
                new Language(owner, executionOptions, "en", "fenladex_auth_language_english"               , defaultLanguageCode == "en" ? null : "fenladex_auth_language_en_english"),
                new Language(owner, executionOptions, "es", "fenladex_auth_language_spanish"               , defaultLanguageCode == "es" ? null : "fenladex_auth_language_es_spanish"),
                new Language(owner, executionOptions, "fi", "fenladex_auth_language_finnish"               , defaultLanguageCode == "fi" ? null : "fenladex_auth_language_fi_finnish"),
                new Language(owner, executionOptions, "fr", "fenladex_auth_language_french"                , defaultLanguageCode == "fr" ? null : "fenladex_auth_language_fr_french"),
                new Language(owner, executionOptions, "it", "fenladex_auth_language_italian"               , defaultLanguageCode == "it" ? null : "fenladex_auth_language_it_italian"),
                new Language(owner, executionOptions, "ja", "fenladex_auth_language_japanese"              , defaultLanguageCode == "ja" ? null : "fenladex_auth_language_ja_japanese"),
                new Language(owner, executionOptions, "ko", "fenladex_auth_language_korean"                , defaultLanguageCode == "ko" ? null : "fenladex_auth_language_ko_korean"),
                new Language(owner, executionOptions, "nb", "fenladex_auth_language_norwegian_bokmal"      , defaultLanguageCode == "nb" ? null : "fenladex_auth_language_nb_norwegian_bokmal"),
                new Language(owner, executionOptions, "nl", "fenladex_auth_language_dutch"                 , defaultLanguageCode == "nl" ? null : "fenladex_auth_language_nl_dutch"),
                new Language(owner, executionOptions, "pl", "fenladex_auth_language_polish"                , defaultLanguageCode == "pl" ? null : "fenladex_auth_language_pl_polish"),
                new Language(owner, executionOptions, "pt", "fenladex_auth_language_portuguese"            , defaultLanguageCode == "pt" ? null : "fenladex_auth_language_pt_portuguese"),
                new Language(owner, executionOptions, "ru", "fenladex_auth_language_russian"               , defaultLanguageCode == "ru" ? null : "fenladex_auth_language_ru_russian"),
                new Language(owner, executionOptions, "sv", "fenladex_auth_language_swedish"               , defaultLanguageCode == "sv" ? null : "fenladex_auth_language_sv_swedish"),
                new Language(owner, executionOptions, "zh", "fenladex_auth_language_chinese"               , defaultLanguageCode == "zh" ? null : "fenladex_auth_language_zh_chinese")
            };
        }

        public ImageSource Icon => app.ApplicationIcon;

        /// <summary>
        /// Built from the translated text, " - " and the application name.
        /// </summary>
        public string WindowTitle => WindowInterop.ApplicationIntegration.GetTranslation(owner, executionOptions, "fenladex_auth_edit_settings") + " - " + app.ApplicationName;
        public IWindowHelper WindowHelper
        {
            get
            {
                // Throws instead of returning null, so a model with no helper fails when Save
                // runs.
                if (mWindowHelper == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgensvm001", "Window helper not set.");
                }

                return mWindowHelper;
            }
        }

        public void SetWindowHelper(IWindowHelper windowHelper)
        {
            mWindowHelper = windowHelper;
        }

        public bool MinimizeToTray
        {
            get { return (bool)GetValue(MinimizeToTrayProperty); }
            set { SetValue(MinimizeToTrayProperty, value); }
        }

        public Language[] Languages
        {
            get { return (Language[])GetValue(LanguagesProperty); }
            set { SetValue(LanguagesProperty, value); }
        }

        public string DefaultLanguage
        {
            get { return (string)GetValue(DefaultLanguageProperty); }
            set { SetValue(DefaultLanguageProperty, value); }
        }

        public ICommand SaveCommand
        {
            get { return saveCommand ?? (saveCommand = new RelayCommand(Save)); }
        }

        /// <summary>
        ///   'Handler' for the event <see cref="ICommand.Execute"/>.
        /// </summary>
        private void Save(object o)
        {
            // CanSave returns true in every case, so Save closes the window whenever a helper is
            // set.
            if (CanSave())
            {
                WindowHelper?.Close(true);
            }
        }

        private bool CanSave()
        {
            return true;
        }

        public static SettingsViewModel FromSerializableSettings(GlobalState owner, ExecutionOptions executionOptions, IWindowHelperReceiver windowHelper, SerializableSettings settings, IApplicationIntegration app)
        {
            // Carries over only MinimizeToTray and DefaultLanguage. A null settings argument
            // throws NullReferenceException at the property read.
            return new SettingsViewModel(owner, executionOptions, app, new WindowHelperProxy(windowHelper), settings.MinimizeToTray, settings.DefaultLanguage);
        }

        public SerializableSettings ToSerializableSettings(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Only these two values are copied, so EndOfLifeNoticeLastShownUtc and every main
            // window placement property are null in the result.
            return new SerializableSettings(MinimizeToTray, DefaultLanguage);
        }

        /// <summary>
        ///   Language displayed to the user.
        /// </summary>
        public class Language
        {
            private readonly string _code;
            private readonly string _label;

            /// <summary>
            /// The label is computed once here. With a non-empty second key it is "second (first)",
            /// for example translations "Dutch" and "Nederlands" giving "Dutch (Nederlands)";
            /// otherwise it is only the first translation.
            /// </summary>
            public Language(GlobalState owner, ExecutionOptions executionOptions, string code, string translationKeyOwn, string translationKeyForeign)
            {
                _code  = code;

                string first = WindowInterop.ApplicationIntegration.GetTranslation(owner, executionOptions, translationKeyOwn);
                if (!string.IsNullOrEmpty(translationKeyForeign))
                {
                    string second = WindowInterop.ApplicationIntegration.GetTranslation(owner, executionOptions, translationKeyForeign);
                    _label = second + " (" + first + ")";
                }
                else
                {
                    _label = first;
                }
            }

            public string Code => _code;

            public string Label => _label;
        }
    }
}
