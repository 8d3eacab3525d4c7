/*
 * Backs a WPF support window: it exposes a list of action buttons, a list of selectable languages,
 * menu commands and their localized captions as dependency properties for binding. The constructor
 * creates the collections and wires each menu command through RelayCommand to a private handler,
 * all closing over the same owner and execution options, then calls ReinitializeUi. ReinitializeUi
 * rebuilds the buttons, captions and language entries from translations. Choosing a language sets
 * Utility.CurrentLanguage and runs ReinitializeUi again, so every caption refreshes. Several
 * handlers catch their own exceptions and pass them to Utility.ReportException, and Exit closes
 * the window only if the host has set ApplicationHelper.
 */
using System.Collections;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Windows;

using OfficeAddIns;

using Microsoft.Win32;

using Draritix.Basics;
using System.Runtime.CompilerServices;

namespace Draritix.SupportAssistant;

/// <summary>
/// Because this derives from DependencyObject, its properties belong to the thread that created the
/// instance, and reading or writing them from another thread throws an InvalidOperationException.
/// </summary>
public class SupportViewModel : DependencyObject
{
    # region "Application helper"

    /// <summary>
    /// The application helper.
    /// </summary>
    private IApplicationHelper? _appHelper;

    /// <summary>
    /// Returns the application helper.
    /// </summary>
    public IApplicationHelper? ApplicationHelper
    {
        // This is a plain field and not a dependency property, so changing it raises no binding
        // notification; it stays null until the host assigns it.
        get => _appHelper;
        set => _appHelper = value;
    }

    # endregion "Application helper"

    # region "Dependency properties"

    # region "Buttons"

    /// <summary>
    /// The buttons.
    /// </summary>
    private static readonly DependencyProperty ItemsProperty =
        DependencyProperty.Register(nameof(Items), typeof(ObservableCollection<ButtonItem>), typeof(SupportViewModel));

    /// <summary>
    /// Returns or sets the buttons.
    /// </summary>
    public ObservableCollection<ButtonItem> Items
    {
        // This returns null until the constructor assigns a collection, and ReinitializeUi calls
        // Clear on it, so the constructor must assign it first.
        get => (ObservableCollection<ButtonItem>)GetValue(ItemsProperty);
        set => SetValue(ItemsProperty, value);
    }

    # endregion "Buttons"

    # region "Languages"

    /// <summary>
    /// The status text.
    /// </summary>
    private static readonly DependencyProperty StatusTextProperty =
        DependencyProperty.Register(nameof(StatusText), typeof(string), typeof(SupportViewModel));

    /// <summary>
    /// The languages..
    /// </summary>
    private static readonly DependencyProperty LanguagesProperty =
        DependencyProperty.Register(nameof(Languages), typeof(ObservableCollection<LanguageViewModel>), typeof(SupportViewModel));

    /// <summary>
    /// The change language command.
    /// </summary>
    private static readonly DependencyProperty ChangeLanguageCommandProperty =
        DependencyProperty.Register(nameof(ChangeLanguageCommand), typeof(System.Windows.Input.ICommand), typeof(SupportViewModel));

    # endregion "Languages"

    # region "Menu"

    # region "Menu commands"

    /// <summary>
    /// The exit command command.
    /// </summary>
    private static readonly DependencyProperty ExitCommandProperty =
        DependencyProperty.Register(nameof(ExitCommand), typeof(System.Windows.Input.ICommand), typeof(SupportViewModel));

    /// <summary>
    /// The reset keychain command.
    /// </summary>
    private static readonly DependencyProperty ResetDraritixKeyChainCommandProperty =
        DependencyProperty.Register(nameof(ResetDraritixKeyChainCommand), typeof(System.Windows.Input.ICommand), typeof(SupportViewModel));

    /// <summary>
    /// The key container files command.
    /// </summary>
    private static readonly DependencyProperty DraritixKeyContainerFilesCommandProperty =
        DependencyProperty.Register(nameof(DraritixKeyContainerFilesCommand), typeof(System.Windows.Input.ICommand), typeof(SupportViewModel));

    /// <summary>
    /// The run ADO.NET analysis command.
    /// </summary>
    private static readonly DependencyProperty AdoNetAnalysisCommandProperty =
        DependencyProperty.Register(nameof(AdoNetAnalysisCommand), typeof(System.Windows.Input.ICommand), typeof(SupportViewModel));

    /// <summary>
    /// The product forums command.
    /// </summary>
    private static readonly DependencyProperty ProductForumsCommandProperty =
        DependencyProperty.Register(nameof(ProductForumsCommand), typeof(System.Windows.Input.ICommand), typeof(SupportViewModel));

    /// <summary>
    /// The contents command.
    /// </summary>
    private static readonly DependencyProperty ContentsCommandProperty =
        DependencyProperty.Register(nameof(ContentsCommand), typeof(System.Windows.Input.ICommand), typeof(SupportViewModel));

    /// <summary>
    /// The release notes command.
    /// </summary>
    private static readonly DependencyProperty ReleaseNotesCommandProperty =
        DependencyProperty.Register(nameof(ReleaseNotesCommand), typeof(System.Windows.Input.ICommand), typeof(SupportViewModel));

    /// <summary>
    /// The about command.
    /// </summary>
    private static readonly DependencyProperty AboutCommandProperty =
        DependencyProperty.Register(nameof(AboutCommand), typeof(System.Windows.Input.ICommand), typeof(SupportViewModel));

    # endregion "Menu commands"

    # region "Menu texts"

    /// <summary>
    /// The exit text.
    /// </summary>
    private static readonly DependencyProperty ExitCommandTextProperty =
        DependencyProperty.Register(nameof(ExitCommandText), typeof(string), typeof(SupportViewModel));

    /// <summary>
    /// The reset keychain text.
    /// </summary>
    private static readonly DependencyProperty ResetDraritixKeyChainCommandTextProperty =
        DependencyProperty.Register(nameof(ResetDraritixKeyChainCommandText), typeof(string), typeof(SupportViewModel));

    /// <summary>
    /// The key container files text.
    /// </summary>
    private static readonly DependencyProperty DraritixKeyContainerFilesCommandTextProperty =
        DependencyProperty.Register(nameof(DraritixKeyContainerFilesCommandText), typeof(string), typeof(SupportViewModel));

    /// <summary>
    /// The analysis text.
    /// </summary>
    private static readonly DependencyProperty AdoNetAnalysisCommandTextProperty =
        DependencyProperty.Register(nameof(AdoNetAnalysisCommandText), typeof(string), typeof(SupportViewModel));

    /// <summary>
    /// The product forums text.
    /// </summary>
    private static readonly DependencyProperty ProductForumsCommandTextProperty =
        DependencyProperty.Register(nameof(ProductForumsCommandText), typeof(string), typeof(SupportViewModel));

    /// <summary>
    /// The content text.
    /// </summary>
    private static readonly DependencyProperty ContentsCommandTextProperty =
        DependencyProperty.Register(nameof(ContentsCommandText), typeof(string), typeof(SupportViewModel));

    /// <summary>
    /// The release notes text.
    /// </summary>
    private static readonly DependencyProperty ReleaseNotesCommandTextProperty =
        DependencyProperty.Register(nameof(ReleaseNotesCommandText), typeof(string), typeof(SupportViewModel));

    /// <summary>
    /// The "About" text.
    /// </summary>
    private static readonly DependencyProperty AboutCommandTextProperty =
        DependencyProperty.Register(nameof(AboutCommandText), typeof(string), typeof(SupportViewModel));

    # endregion "Menu texts"

    # region "Menu"

    /// <summary>
    /// The file menu.
    /// </summary>
    private static readonly DependencyProperty FileMenuTextProperty =
        DependencyProperty.Register(nameof(FileMenuText), typeof(string), typeof(SupportViewModel));

    /// <summary>
    /// The languages menu.
    /// </summary>
    private static readonly DependencyProperty LanguagesMenuTextProperty =
        DependencyProperty.Register(nameof(LanguagesMenuText), typeof(string), typeof(SupportViewModel));

    /// <summary>
    /// The tools menu.
    /// </summary>
    private static readonly DependencyProperty ToolsMenuTextProperty =
        DependencyProperty.Register(nameof(ToolsMenuText), typeof(string), typeof(SupportViewModel));

    /// <summary>
    /// The help menu.
    /// </summary>
    private static readonly DependencyProperty HelpMenuTextProperty =
        DependencyProperty.Register(nameof(HelpMenuText), typeof(string), typeof(SupportViewModel));

    # endregion "Menu"

    # endregion "Menu"

    # region "Public properties"

    /// <summary>
    /// Returns or sets the change language command.
    /// </summary>
    public System.Windows.Input.ICommand ChangeLanguageCommand
    {
        // Each LanguageViewModel receives this same command, so its parameter must be a language
        // code string; the handler ignores any other parameter type, including null.
        get => (System.Windows.Input.ICommand)GetValue(ChangeLanguageCommandProperty);
        set => SetValue(ChangeLanguageCommandProperty, value);
    }

    /// <summary>
    /// Returns or sets the status text.
    /// </summary>
    public string StatusText
    {
        // This is set once in the constructor from the application title and is not recomputed
        // when the language changes.
        get => (string)GetValue(StatusTextProperty);
        set => SetValue(StatusTextProperty, value);
    }

    /// <summary>
    /// The languages.
    /// </summary>
    public ObservableCollection<LanguageViewModel> Languages
    {
        // ReinitializeUi clears and refills this same instance rather than assigning a new one, so
        // views bound to the collection stay attached.
        get => (ObservableCollection<LanguageViewModel>)GetValue(LanguagesProperty);
        set => SetValue(LanguagesProperty, value);
    }

    # endregion "Public properties"

    # region "Menu commands"

    /// <summary>
    /// Returns or sets the exit command.
    /// </summary>
    public System.Windows.Input.ICommand ExitCommand
    {
        // Each command property is assigned once in the constructor and never replaced; only the
        // caption properties change on a language switch.
        get => (System.Windows.Input.ICommand)GetValue(ExitCommandProperty);
        set => SetValue(ExitCommandProperty, value);
    }

    /// <summary>
    /// Returns or sets the reset keychain command.
    /// </summary>
    public System.Windows.Input.ICommand ResetDraritixKeyChainCommand
    {
        get => (System.Windows.Input.ICommand)GetValue(ResetDraritixKeyChainCommandProperty);
        set => SetValue(ResetDraritixKeyChainCommandProperty, value);
    }

    /// <summary>
    /// Returns or sets the Draritix Key Container files command.
    /// </summary>
    public System.Windows.Input.ICommand DraritixKeyContainerFilesCommand
    {
        get => (System.Windows.Input.ICommand)GetValue(DraritixKeyContainerFilesCommandProperty);
        set => SetValue(DraritixKeyContainerFilesCommandProperty, value);
    }

    /// <summary>
    /// Returns or sets the ADO.NET analysis command.
    /// </summary>
    public System.Windows.Input.ICommand AdoNetAnalysisCommand
    {
        get => (System.Windows.Input.ICommand)GetValue(AdoNetAnalysisCommandProperty);
        set => SetValue(AdoNetAnalysisCommandProperty, value);
    }

    /// <summary>
    /// Returns or sets the product forums command.
    /// </summary>
    public System.Windows.Input.ICommand ProductForumsCommand
    {
        get => (System.Windows.Input.ICommand)GetValue(ProductForumsCommandProperty);
        set => SetValue(ProductForumsCommandProperty, value);
    }

    /// <summary>
    /// Returns or sets the contents command.
    /// </summary>
    public System.Windows.Input.ICommand ContentsCommand
    {
        get => (System.Windows.Input.ICommand)GetValue(ContentsCommandProperty);
        set => SetValue(ContentsCommandProperty, value);
    }

    /// <summary>
    /// Returns or sets the release notes command.
    /// </summary>
    public System.Windows.Input.ICommand ReleaseNotesCommand
    {
        get => (System.Windows.Input.ICommand)GetValue(ReleaseNotesCommandProperty);
        set => SetValue(ReleaseNotesCommandProperty, value);
    }

    /// <summary>
    /// Returns or sets the about command.
    /// </summary>
    public System.Windows.Input.ICommand AboutCommand
    {
        get => (System.Windows.Input.ICommand)GetValue(AboutCommandProperty);
        set => SetValue(AboutCommandProperty, value);
    }

    # endregion "Menu commands"

    # region "Menu texts"

    /// <summary>
    /// Returns or sets the exit text.
    /// </summary>
    public string ExitCommandText
    {
        // ReinitializeUi rewrites each caption property from translation keys every time it runs.
        // Some captions get a trailing "..." added after translation, so the ellipsis is not part
        // of the translated text.
        get => (string)GetValue(ExitCommandTextProperty);
        set => SetValue(ExitCommandTextProperty, value);
    }

    /// <summary>
    /// Returns or sets the reset keychain text.
    /// </summary>
    public string ResetDraritixKeyChainCommandText
    {
        get => (string)GetValue(ResetDraritixKeyChainCommandTextProperty);
        set => SetValue(ResetDraritixKeyChainCommandTextProperty, value);
    }

    /// <summary>
    /// Returns or sets the key container files text.
    /// </summary>
    public string DraritixKeyContainerFilesCommandText
    {
        get => (string)GetValue(DraritixKeyContainerFilesCommandTextProperty);
        set => SetValue(DraritixKeyContainerFilesCommandTextProperty, value);
    }

    /// <summary>
    /// Returns or sets the ADO.NET analysis command text.
    /// </summary>
    public string AdoNetAnalysisCommandText
    {
        get => (string)GetValue(AdoNetAnalysisCommandTextProperty);
        set => SetValue(AdoNetAnalysisCommandTextProperty, value);
    }

    /// <summary>
    /// Returns or sets the product forums command text.
    /// </summary>
    public string ProductForumsCommandText
    {
        get => (string)GetValue(ProductForumsCommandTextProperty);
        set => SetValue(ProductForumsCommandTextProperty, value);
    }

    /// <summary>
    /// Returns or sets the contents command text.
    /// </summary>
    public string ContentsCommandText
    {
        get => (string)GetValue(ContentsCommandTextProperty);
        set => SetValue(ContentsCommandTextProperty, value);
    }

    /// <summary>
    /// Returns or sets the release notes command text.
    /// </summary>
    public string ReleaseNotesCommandText
    {
        get => (string)GetValue(ReleaseNotesCommandTextProperty);
        set => SetValue(ReleaseNotesCommandTextProperty, value);
    }

    /// <summary>
    /// Returns or sets the about command text.
    /// </summary>
    public string AboutCommandText
    {
        get => (string)GetValue(AboutCommandTextProperty);
        set => SetValue(AboutCommandTextProperty, value);
    }

    /// <summary>
    /// Returns or sets the file menu text.
    /// </summary>
    public string FileMenuText
    {
        // The four menu headings are translated in the same pass as the command captions, so they
        // switch language together.
        get => (string)GetValue(FileMenuTextProperty);
        set => SetValue(FileMenuTextProperty, value);
    }

    /// <summary>
    /// Returns or sets the languages menu text.
    /// </summary>
    public string LanguagesMenuText
    {
        get => (string)GetValue(LanguagesMenuTextProperty);
        set => SetValue(LanguagesMenuTextProperty, value);
    }

    /// <summary>
    /// Returns or sets the tools menu text.
    /// </summary>
    public string ToolsMenuText
    {
        get => (string)GetValue(ToolsMenuTextProperty);
        set => SetValue(ToolsMenuTextProperty, value);
    }

    /// <summary>
    /// Returns or sets the help menu text.
    /// </summary>
    public string HelpMenuText
    {
        get => (string)GetValue(HelpMenuTextProperty);
        set => SetValue(HelpMenuTextProperty, value);
    }

    # endregion "Menu texts"

    # endregion "Dependency properties"

    # region "Construction"

    /// <summary>
    /// Both collections must exist before ReinitializeUi clears them. ChangeLanguageCommand must
    /// also exist by then, because each LanguageViewModel stores the command value it receives when
    /// it is created.
    /// </summary>
    public SupportViewModel(
        GlobalState owner,
        ExecutionOptions executionOptions
    )
    {
        Items = new ObservableCollection<ButtonItem>();
        Languages = new ObservableCollection<LanguageViewModel>();

        // The status text depends only on the constructor arguments and is computed once here.
        StatusText = Utility.GetApplicationTitle(owner, executionOptions);

        // The pattern match means a null or non-string parameter leaves the language unchanged.
        ChangeLanguageCommand = new RelayCommand((m) =>
        {
            if (m is string language)
            {
                ChangeLanguage(owner, executionOptions, language);
            }
        }, null);
        // Every handler below is called with the owner and options captured at construction, so
        // one instance always works against that single state object.
        ExitCommand = new RelayCommand((m) =>
        {
            Exit(owner, executionOptions);
        }, null);
        ResetDraritixKeyChainCommand = new RelayCommand((m) =>
        {
            ResetDraritixKeyChain(owner, executionOptions);
        }, null);
        DraritixKeyContainerFilesCommand = new RelayCommand((m) =>
        {
            DraritixKeyContainerFiles(owner, executionOptions);
        }, null);
        AdoNetAnalysisCommand = new RelayCommand((m) =>
        {
            AdoNetAnalysis(owner, executionOptions);
        }, null);
        ProductForumsCommand = new RelayCommand((m) =>
        {
            ProductForums(owner, executionOptions);
        }, null);
        ContentsCommand = new RelayCommand((m) =>
        {
            Contents(owner, executionOptions);
        }, null);
        ReleaseNotesCommand = new RelayCommand((m) =>
        {
            ReleaseNotes(owner, executionOptions);
        }, null);
        AboutCommand = new RelayCommand((m) =>
        {
            About(owner, executionOptions);
        }, null);

        // This runs last, after every command exists, so the language entries built inside it
        // receive a non-null ChangeLanguageCommand.
        ReinitializeUi(owner, executionOptions);
    }

    # endregion "Construction"

    # region "Menu functions"

    /// <summary>
    /// This rebuilds all language-dependent content in place: the button list, the captions, and
    /// the sorted language list. The constructor calls it once, and ChangeLanguage calls it again
    /// after it switches Utility.CurrentLanguage.
    /// </summary>
    private void ReinitializeUi(
        GlobalState owner,
        ExecutionOptions executionOptions
    )
    {
        // The collection is read once into a local, so the rest of the method adds to the same
        // instance without calling GetValue again.
        var items = Items;

        // Clearing first means a repeat call replaces the buttons instead of adding duplicates.
        items.Clear();

        // These flags are constants local to this method, so with the values shown each rebuild
        // produces exactly one button. Changing a flag here is the only way the other buttons and
        // their handlers become reachable.
        Boolean enableTeamViewer = false;
        Boolean enableAnyDesk = false;
        Boolean enableControlForExcel = true;
        Boolean enableCompositionForWord = false;
        Boolean enableBusinessForOutlook = false;
        Boolean enableEstateForOutlook = false;

        // These two translated templates are each formatted with a product name to build the
        // button titles, so their wording follows the current language.
        String startCommand = Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_start_par1");
        String enableCommand = Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_enable_par1");

        if (enableTeamViewer)
        {
            // The image path uses the WPF "/Assembly;component/..." resource form, so the picture
            // is loaded from resources embedded in that assembly rather than from disk.
            items.Add(
                new ButtonItem(
                    StringifyFormat.FormatSafe(startCommand, "TeamViewer"),
                    "/Draritix.SupportAssistant;component/Resources/teamviewer_64.png",
                    new RelayCommand((m) => { SupportViewModel.StartTeamViewer(owner, executionOptions); }, null))
            );
        }

        if (enableAnyDesk)
        {
            items.Add(
                new ButtonItem(
                    StringifyFormat.FormatSafe(startCommand, "Anydesk"),
                    "/Draritix.SupportAssistant;component/Resources/anydesk_64.png",
                    new RelayCommand((m) => { SupportViewModel.StartAnyDesk(owner, executionOptions); }, null))
            );
        }

        // This is the one flag set to true, so this is the only button the current code adds.
        if (enableControlForExcel)
        {
            items.Add(
                new ButtonItem(
                    StringifyFormat.FormatSafe(enableCommand, "Draritix Control for Excel"),
                    "/Draritix.SupportAssistant;component/Resources/draritix_control_64.png",
                    new RelayCommand((m) => { EnableControlForExcelTraceability(owner, executionOptions); }, null))
            );
        }

        if (enableCompositionForWord)
        {
            items.Add(
                new ButtonItem(
                    StringifyFormat.FormatSafe(enableCommand, "Draritix Composition for Word"),
                    "/Draritix.SupportAssistant;component/Resources/composition_addin_64.png",
                    new RelayCommand((m) => { EnableControlForWordTraceability(owner, executionOptions); }, null))
            );
        }

        if (enableBusinessForOutlook)
        {
            items.Add(
                new ButtonItem(
                    StringifyFormat.FormatSafe(enableCommand, "Draritix Business for Outlook"),
                    "/Draritix.SupportAssistant;component/Resources/business_64.png",
                    new RelayCommand((m) => { EnableControlForBusinessTraceability(owner, executionOptions); }, null))
            );
        }

        if (enableEstateForOutlook)
        {
            items.Add(
                new ButtonItem(
                    StringifyFormat.FormatSafe(enableCommand, "Draritix Estate for Outlook"),
                    "/Draritix.SupportAssistant;component/Resources/estate_64.png",
                    new RelayCommand((m) => { EnableControlForRealEstateTraceability(owner, executionOptions); }, null))
            );
        }

        // The captions marked with "..." lead to a dialog or a confirmation. The suffix is added
        // after translation, so it appears in every language.
        ExitCommandText = Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_file_exit");
        ResetDraritixKeyChainCommandText = Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_reset") + "...";
        DraritixKeyContainerFilesCommandText = Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_ikc_files") + "...";
        AdoNetAnalysisCommandText = Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_an_anl") + "...";
        ProductForumsCommandText = Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_product_forums");
        ContentsCommandText = Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_contents");
        ReleaseNotesCommandText = Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_release_notes");
        AboutCommandText = Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_about") + "...";

        FileMenuText = Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_file_menu");
        LanguagesMenuText = Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_languages_menu");
        ToolsMenuText = Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_file_tools");
        HelpMenuText = Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_help");

        // Languages.
        String osUserPreferredLanguageCode = BaseSystemHelper.GetOSUserPreferredLanguageCode(owner, executionOptions);

        // This projects each known language into a tuple that holds its code, a name in the
        // current language, a second name looked up with the language's own code, and whether it
        // is the current language.
        List<(String Code, String DisplayLanguage, String CultureDisplayLanguage, Boolean Selected)> sortableLanguages =
            KnownLanguages.DisplayLanguages.Values
            .Select(l =>
               {
                   // ResourceCode is used as a translation key. When it is empty, no lookup
                   // happens and the key itself is used as both names.
                   String translationKeyForDisplayCode = l.ResourceCode;
                   String displayLanguage;
                   String cultureDisplayCode;

                   if (
                       !String.IsNullOrEmpty(translationKeyForDisplayCode)
                       && null != translationKeyForDisplayCode
                      )
                   {
                       // Each lookup falls back to the key text when the translation comes back
                       // null, so neither name is null after this branch.
                       displayLanguage = Utility.GetTranslationOfKey(
                           owner
                           , executionOptions
                           , translationKeyForDisplayCode)
                       ?? translationKeyForDisplayCode;
                       // This is the same key as above, but the language's own code is passed as
                       // an extra argument, which gives the second name shown in parentheses.
                       cultureDisplayCode = Utility.GetTranslationOfKey(
                           owner
                           , executionOptions
                           , translationKeyForDisplayCode
                           , l.Code)
                       ?? translationKeyForDisplayCode;
                   }
                   else
                   {
                       // With an empty or null key, both names are that same value, and the label
                       // step below then falls back to the language code.
                       displayLanguage = translationKeyForDisplayCode;
                       cultureDisplayCode = translationKeyForDisplayCode;
                   }

                   // The selected flag compares with Utility.CurrentLanguage at the moment of this
                   // rebuild. ChangeLanguage assigns that value before calling here, so the new
                   // choice is the one marked.
                   return (l.Code,
                       displayLanguage,
                       cultureDisplayCode,
                       l.Code == Utility.CurrentLanguage);
               })
            .ToList();

        // The sort has three keys. The operating system's preferred language comes first, then the
        // rest follow by translated name, then by the second name. For example, with codes "nl",
        // "en" and "de" and an OS preference of "de", "de" sorts first and the other two are
        // ordered by their translated names.
        sortableLanguages.Sort((
            a,
            b
        ) =>
        {
            var fromCultureDisplayCode = CalculateSortOrder(a.Code);
            var toCultureDisplayCode = CalculateSortOrder(b.Code);

            // The weights are 1 and 999, so at most the one exact match with the OS code is moved
            // ahead. Every other language ties here and falls through to the name comparison.
            int orderComparison = Comparer<Int32>.Default.Compare(fromCultureDisplayCode, toCultureDisplayCode);

            if (orderComparison != 0)
            {
                return orderComparison;
            }

            // Comparer<String>.Default uses a culture-sensitive comparison, so the order of names
            // can depend on the culture of the current thread.
            int langComparison = Comparer<String>.Default.Compare(a.DisplayLanguage, b.DisplayLanguage);

            if (langComparison != 0)
            {
                return langComparison;
            }

            return Comparer<String>.Default.Compare(a.CultureDisplayLanguage, b.CultureDisplayLanguage);

            // The match is exact string equality, so an OS code of "en-US" does not promote an
            // entry whose code is "en".
            Int32 CalculateSortOrder(String code) => code == osUserPreferredLanguageCode ? 1 : 999;
        });

        // The list is refilled after sorting, so bound views receive the entries in their final
        // order.
        Languages.Clear();

        foreach ((String valueCode, String displayLanguage, String cultureDisplayLanguage, Boolean selected) in
                 sortableLanguages)
        {
            // The label is built as follows. If the two names differ and the second is non-empty,
            // both are shown, for example "German (Deutsch)". If they are equal, only the
            // translated name is shown. If that name is empty too, the raw code is shown.
            var cultureDisplayPortion = displayLanguage != cultureDisplayLanguage
                                        && !String.IsNullOrEmpty(cultureDisplayLanguage)
                ? displayLanguage + " (" + cultureDisplayLanguage + ")"
                : !String.IsNullOrEmpty(displayLanguage)
                    ? displayLanguage
                    : valueCode
                ;

            // Each entry stores the shared ChangeLanguageCommand, so picking an entry runs
            // ChangeLanguage with its code.
            Languages.Add(new LanguageViewModel(valueCode, cultureDisplayPortion, selected, ChangeLanguageCommand));
        }
    }

    /// <summary>
    /// Changes the language.
    /// </summary>
    private void ChangeLanguage(
        GlobalState owner,
        ExecutionOptions executionOptions
        , String toLanguage
    )
    {
        // The request is traced before the empty check, so requests that turn out to be empty are
        // logged as well.
        DraritixTrace.WriteLine(owner, executionOptions, $"Change language to '{toLanguage}'.", "itgensat100",
            null, null, null, null, LoggingLevel.Debug);

        // Null or empty codes are ignored. Any other string is accepted without being checked
        // against the known languages.
        if (!String.IsNullOrEmpty(toLanguage))
        {
            // The language must be set before the rebuild, because both the translations and the
            // selected flags read Utility.CurrentLanguage.
            Utility.CurrentLanguage = toLanguage;

            ReinitializeUi(owner, executionOptions);
        }
    }

    /// <summary>
    /// Sluit de applicatie af.
    /// </summary>
    private void Exit(
        GlobalState owner,
        ExecutionOptions executionOptions
    )
    {
        DraritixTrace.WriteLine(owner, executionOptions, "Exit application.", "itgensat067",
            null, null, null, null, LoggingLevel.Debug);

        try
        {
            // With no ApplicationHelper set, this does nothing. A failure while closing is
            // reported and does not propagate to the command.
            ApplicationHelper?.Close();
        }
        catch (Exception ex)
        {
            Utility.ReportException(owner, executionOptions, null, ex);
        }
    }

    /// <summary>
    /// The help link comes from product data. If the product is unknown or has no link, nothing
    /// happens and the user gets no message.
    /// </summary>
    private void Contents(
        GlobalState owner,
        ExecutionOptions executionOptions
    )
    {
        var contentsLink = ProductNames.GetProduct(owner, executionOptions, "Draritix Support Assistant")?.HtmlUrl;

        if (!String.IsNullOrEmpty(contentsLink))
        {
            Utility.OpenUrl(owner, executionOptions, contentsLink, true);
        }
    }

    /// <summary>
    /// Unlike Contents, a missing forum link raises a ValidationException with a translated
    /// message. This method does not catch it, so it leaves through the command call.
    /// </summary>
    private void ProductForums(
        GlobalState owner,
        ExecutionOptions executionOptions
    )
    {
        var productLink = Product.GetCommunityForumsUrl(owner, executionOptions, "Draritix Support Assistant");

        if (String.IsNullOrEmpty(productLink))
        {
            throw new ValidationException(owner, executionOptions, "itgensat071",
                Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sat071_msg"));
        }

        Utility.OpenUrl(owner, executionOptions, productLink, true);
    }

    /// <summary>
    /// This opens a constant address instead of looking one up in product data, and it has no
    /// exception handling of its own.
    /// </summary>
    private void ReleaseNotes(
        GlobalState owner,
        ExecutionOptions executionOptions
    )
    {
        Utility.OpenUrl(owner, executionOptions, "https://releasenotes.vendor.example/LATEST/support-assistant.html", true);
    }

    private void About(
        GlobalState owner,
        ExecutionOptions executionOptions
    )
    {
        try
        {
            DateTime now = DateTime.UtcNow;

            StringBuilder aboutText = new StringBuilder(512);

            // This local helper adds each piece as its own line to the shared builder, so the
            // order of calls below is the order of lines in the box.
            StringBuilder S(String v)
                => aboutText.AppendLine(v);

            // When no license is returned, the null-conditional reads below give null and both
            // website lines are left out.
            var license = LicenseUtility.GetLicenseInfo(owner, executionOptions);

            // Licensor.
            var licensorWebsite = license?.Licensor.Website;

            if (!String.IsNullOrEmpty(licensorWebsite))
            {
                S(StringifyFormat.FormatSafe(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_website_par1"),
                    licensorWebsite));
            }

            // Supporter.
            var supporterWebsite = license?.Supporter.Website;

            if (!String.IsNullOrEmpty(supporterWebsite))
            {
                S(StringifyFormat.FormatSafe(
                    Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_support_site_par1"),
                    supporterWebsite));
            }

            // Sales.
            S(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_sales_email"));
            S(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_sales_phone"));

            // String.Format throws a FormatException if the translated template has a malformed
            // placeholder. That exception is caught below and reported, and no About box is shown.
            S(String.Format(
                Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_copyright_par1"),
                now.Year
            ));

            // The year comes from the UTC clock read at the start of this method.
            Utility.ShowMessage(owner, executionOptions, aboutText.ToString(), MessageBoxImage.Information);
        }
        catch (Exception ex)
        {
            Utility.ReportException(owner, executionOptions, null, ex);
        }
    }

    /// <summary>
    /// Resets the keychain.
    /// </summary>
    private void ResetDraritixKeyChain(
        GlobalState owner,
        ExecutionOptions executionOptions
    )
    {
        // Resetting needs two confirmations, each defaulting to No. After that, an error report
        // starts in the background, an information message is shown, and any cached credentials
        // file is renamed out of the way. The method then waits for the report task.
        try
        {
            // Confirm erasing.
            var resetConfirm =
                Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_rstkc1")
              + Environment.NewLine
              + Environment.NewLine
              + Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_rstkc2")
              + " "
              + Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_rstkc3")
              + Environment.NewLine
              + Environment.NewLine
              + Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_rstkc4")
              ;

            // The default answer is No, so dismissing or accepting the default cancels the reset.
            var resetResult = Utility.ShowQuestion(owner, executionOptions,
                resetConfirm, MessageBoxImage.Warning, MessageBoxResult.No);

            if (resetResult == MessageBoxResult.Yes)
            {
                // Overtly confirm erasing.
                var resetOvertlyConfirm =
                    Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_rstkc5")
                    + Environment.NewLine
                    + Environment.NewLine
                    + Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_rstkc6");

                resetResult = Utility.ShowQuestion(owner, executionOptions,
                    resetOvertlyConfirm, MessageBoxImage.Warning, MessageBoxResult.No);

                if (resetResult == MessageBoxResult.Yes)
                {
                    // The report task starts before the messages, so it can run while the user
                    // reads them. It is waited on only at the end of this branch.
                    var toTrace
                        = Utility.SendErrorReportAsync(
                            owner,
                            executionOptions,
                            false,
                            "itgensat011",
                            "Keychain reset",
                            "ResetDraritixKeyChain");

                    var message = Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_rstkc7")
                                + Environment.NewLine
                                + Environment.NewLine
                                + Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_rstkc8")
                        ;

                    Utility.ShowMessage(owner, executionOptions, message, MessageBoxImage.Information);

                    // The cache file lives in a "draritix" folder under the user profile, and its
                    // name comes from KeychainConstants.
                    var credentialsCacheFilePath
                        = System.IO.Path.Combine(
                            Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                            "draritix",
                            KeychainConstants.GetCredentialsCacheFileName(owner, executionOptions));

                    // If the cache file does not exist, the move and its message are skipped, but
                    // the report is still awaited.
                    if (FileBasicUtility.CheckFileExists(owner, executionOptions, credentialsCacheFilePath))
                    {
                        // The suffix is the UTC time formatted as fourteen digits (year through
                        // seconds) with the invariant culture, so the digits are not localized.
                        // The result has the form path-YYYYMMDDhhmmss.old.
                        var credentialsCacheFileMovePath = credentialsCacheFilePath + "-"
                            + DateTime.UtcNow.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)
                            + ".old";

                        DraritixTrace.WriteLine(owner, executionOptions, $"Move '{credentialsCacheFilePath}' to '{credentialsCacheFileMovePath}'.", "itgensat068", null, null, null, null, LoggingLevel.Debug);
                        // File.Move throws an IOException if the target exists, which could only
                        // happen with two resets in the same second. Because such an exception
                        // jumps to the catch, the Wait below would then be skipped.
                        System.IO.File.Move(credentialsCacheFilePath, credentialsCacheFileMovePath);

                        Utility.ShowMessage(owner, executionOptions,
                            StringifyFormat.FormatSafe(Utility.GetTranslationOfKey(
                                owner, executionOptions, "fenladex_sa_rstkc9_par1"
                            ), credentialsCacheFileMovePath),
                            MessageBoxImage.Information);
                    }

                    // Wait blocks the calling thread until the report finishes and rethrows a task
                    // failure as an AggregateException, which the catch below reports.
                    toTrace.Wait();
                }
            }
        }
        catch (Exception ex)
        {
            Utility.ReportException(owner, executionOptions, null, ex);
        }
    }

    /// <summary>
    /// Shows the key container files.
    /// </summary>
    private void DraritixKeyContainerFiles(
        GlobalState owner,
        ExecutionOptions executionOptions
    )
    {
        // This builds one text that names the key container folder, lists the containers returned
        // by StrongAsymmetricKey, and then lists any other files in that folder whose text
        // contains the literal searched for below. The whole text is shown in one information box.
        try
        {
            const String defaultKeyContainerFolderPath = @"Microsoft\Crypto\RSA\";

            // The relative folder is combined with the user's ApplicationData folder; the trailing
            // separator in the constant is kept by Path.Combine.
            var AllUsersPath = System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                defaultKeyContainerFolderPath);

            StringBuilder message = new StringBuilder(1024);

            // AppendFormat throws a FormatException on a malformed translated template. That
            // exception is handled by the outer catch, and no message is shown.
            message.AppendFormat(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_fld_rsa_files_par1"),
                AllUsersPath);

            // The array starts empty so that the filter further down still works when the lookup
            // below throws.
            var keyContainerFilePaths = new String[] { };

            // A lookup failure is written into the message with its exception text, and the method
            // goes on to scan the folder instead of stopping.
            try
            {
                keyContainerFilePaths = StrongAsymmetricKey.GetKeyContainerFilePaths(owner, executionOptions);

                if (keyContainerFilePaths.Length > 0)
                {
                    message.AppendLine();
                    message.AppendLine();
                    message.Append(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_ci_msg1"));
                    message.AppendLine();

                    // Sorting changes the listed order only. The same array is reused for the
                    // membership check below.
                    Array.Sort(keyContainerFilePaths);

                    foreach (var keyContainerFound in keyContainerFilePaths)
                    {
                        message.AppendLine();
                        message.Append(keyContainerFound);
                    }
                }
                else
                {
                    message.AppendLine();
                    message.AppendLine();
                    message.Append(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_ci_no_in_use"));
                    message.AppendLine();
                }
            }
            catch (Exception ex)
            {
                message.AppendLine();
                message.AppendLine();
                message.Append(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_ci_rsa_error"));
                message.AppendLine();
                message.AppendFormat("- {0}", ex.Message);
            }

            var morePaths = new List<String>();

            // Every file under the folder, in all subfolders, is read in path order. If any file
            // cannot be read, the exception reaches the outer catch and the whole message is
            // dropped.
            foreach (String path in FileBasicUtility.GetDirectoryFiles(owner, executionOptions, AllUsersPath, "*",
                         System.IO.SearchOption.AllDirectories).OrderBy(p => p))
            {
                var contents = System.IO.File.ReadAllText(path);

                // Only files whose text contains "Draritix" are kept. Empty files are skipped.
                if (!String.IsNullOrEmpty(contents) && contents.Contains("Draritix"))
                {
                    var fileName = System.IO.Path.GetFileName(path);

                    // A file is added only when its bare file name is not an entry of the array
                    // returned earlier; the comparison is an exact, case-sensitive match.
                    if (keyContainerFilePaths == null || !keyContainerFilePaths.Contains(fileName))
                    {
                        morePaths.Add(fileName);
                    }
                }
            }

            // The extra section is added only when at least one file was collected, so an empty
            // scan leaves the message unchanged.
            if (morePaths.Count > 0)
            {
                message.AppendLine();
                message.AppendLine();
                message.Append(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_ci_found_more"));
                message.AppendLine();

                foreach (var mp in morePaths)
                {
                    message.AppendLine();
                    message.Append(mp);
                }
            }

            Utility.ShowMessage(owner, executionOptions, message.ToString(), MessageBoxImage.Information);
        }
        catch (Exception ex)
        {
            Utility.ReportException(owner, executionOptions, null, ex);
        }
    }

    /// <summary>
    /// Performs the ADO.NET analysis.
    /// </summary>
    private void AdoNetAnalysis(
        GlobalState owner,
        ExecutionOptions executionOptions
    )
    {
        try
        {
            // The provider registry is created before the save dialog, so it is built even when
            // the user cancels.
            var ctx = new ProviderRegistry(owner, executionOptions);

            SaveFileDialog dialog = new SaveFileDialog();

            dialog.FileName = "ado-net-analysis.log";
            dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

            // ShowDialog returns a nullable bool. Only true counts as a choice; false or null
            // leaves fileName null and nothing is written.
            var saveFile = dialog.ShowDialog();

            var fileName = saveFile == true ? dialog.FileName : null;

            if (!String.IsNullOrEmpty(fileName))
            {
                // WriteAllText replaces any existing file at the chosen path with the report text.
                System.IO.File.WriteAllText(fileName, ctx.Report);

                // UseShellExecute must be true to open a data file with its associated program; on
                // .NET Core and later its default is false.
                Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
            }
        }
        catch (Exception ex)
        {
            Utility.ReportException(owner, executionOptions, null, ex);
        }
    }

    /// <summary>
    /// The error report is started first and awaited last, so it runs alongside the Utility call in
    /// between. This method has no catch, so failures from either step leave through the command.
    /// </summary>
    private static void StartTeamViewer(
        GlobalState owner,
        ExecutionOptions executionOptions
    )
    {
        var startTeamViewerTask =
            Utility.SendErrorReportAsync(owner, executionOptions, true, "itgensat004", "Run TeamViewer",
                "StartTeamViewer");

        Utility.KillTeamViewerProcesses(owner, executionOptions);

        // Wait rethrows a failure of the report task as an AggregateException.
        startTeamViewerTask.Wait();
    }

    /// <summary>
    /// This follows the same pattern as the handler above: it starts the report in the background,
    /// runs the Utility call, then waits, with no exception handling of its own.
    /// </summary>
    private static void StartAnyDesk(
        GlobalState owner,
        ExecutionOptions executionOptions
    )
    {
        var startAnyDeskTask =
            Utility.SendErrorReportAsync(owner, executionOptions, true, "itgensat005", "Run Anydesk",
                "StartAnyDesk");

        Utility.OpenAnyDeskResource(owner, executionOptions);

        startAnyDeskTask.Wait();
    }

    /// <summary>
    /// This is reachable only through the one button that ReinitializeUi currently adds. Any
    /// failure of the enabler is reported and not rethrown.
    /// </summary>
    private void EnableControlForExcelTraceability(
        GlobalState owner,
        ExecutionOptions executionOptions
    )
    {
        try
        {
            OfficeAddInEnabler.EnableExcelAddIn(owner, executionOptions);
        }
        catch (Exception ex)
        {
            Utility.ReportException(owner, executionOptions, null, ex);
        }
    }

    /// <summary>
    /// This is referenced only by a button whose flag in ReinitializeUi is false, so the current
    /// code never invokes it.
    /// </summary>
    private void EnableControlForWordTraceability(
        GlobalState owner,
        ExecutionOptions executionOptions
    )
    {
        try
        {
            OfficeAddInEnabler.EnableWordAddIn(owner, executionOptions);
        }
        catch (Exception ex)
        {
            Utility.ReportException(owner, executionOptions, null, ex);
        }
    }

    /// <summary>
    /// Like the Word handler, this is tied to a button that the current flags leave out.
    /// </summary>
    private void EnableControlForBusinessTraceability(
        GlobalState owner,
        ExecutionOptions executionOptions
    )
    {
        try
        {
            OfficeAddInEnabler.EnableBusinessOutlookAddIn(owner, executionOptions);
        }
        catch (Exception ex)
        {
            Utility.ReportException(owner, executionOptions, null, ex);
        }
    }

    /// <summary>
    /// This is also tied to a disabled flag. Its error handling is identical to the other three
    /// enablers.
    /// </summary>
    private void EnableControlForRealEstateTraceability(
        GlobalState owner,
        ExecutionOptions executionOptions
    )
    {
        try
        {
            OfficeAddInEnabler.EnableEstateOutlookAddIn(owner, executionOptions);
        }
        catch (Exception ex)
        {
            Utility.ReportException(owner, executionOptions, null, ex);
        }
    }

    # endregion "Menu functions"

    /// <summary>
    /// Button to run.
    /// </summary>
    public class ButtonItem : DependencyObject
    {
        /// <summary>
        /// The title.
        /// </summary>
        private static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(String), typeof(ButtonItem));

        /// <summary>
        /// The image source.
        /// </summary>
        private static readonly DependencyProperty ImageSourceProperty =
            DependencyProperty.Register(nameof(ImageSource), typeof(String), typeof(ButtonItem));

        /// <summary>
        /// The command.
        /// </summary>
        private static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register(nameof(Command), typeof(System.Windows.Input.ICommand), typeof(ButtonItem));

        /// <summary>
        /// The constructor assigns the three values as given, without null checks. Title is already
        /// translated and formatted by the caller, and ImageSource is a WPF resource path string.
        /// </summary>
        public ButtonItem(
            String title,
            String imageSource,
            System.Windows.Input.ICommand command
        )
        {
            Title = title;
            ImageSource = imageSource;
            Command = command;
        }

        /// <summary>
        /// Returns or sets the title.
        /// </summary>
        public String Title
        {
            // Each property is a dependency property, so a view bound to a button updates if a
            // value is replaced after construction.
            get => (String)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>
        /// Returns or sets the image source.
        /// </summary>
        public String ImageSource
        {
            get => (String)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        /// <summary>
        /// Returns or sets the command.
        /// </summary>
        public System.Windows.Input.ICommand Command
        {
            get => (System.Windows.Input.ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }
    }
}
