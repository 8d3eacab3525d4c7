/*
 * Runs the main ribbon window that hosts a Studio control and passes its ribbon commands to it.
 * The constructor subscribes to data-context status changes and builds the controls. It then binds
 * each custom routed command to one handler that switches on the command's name, and fills the
 * ribbon captions from the current translations through Reset, which runs again after a database
 * request ends. When the search combo box's drop-down opens, it queries ActionProcedures.Find and
 * binds the hits to SearchResultItems. Choosing a hit runs SearchResult, which loads the matching
 * entity by table key and primary key, moves the studio tree to it and opens a summary form. Both
 * ways of closing the window ask the studio first and stop if it refuses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using System.Windows;
using System.Windows.Input;

using System.Windows.Media;

using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml.
    /// </summary>
    public partial class MainWindow : System.Windows.Controls.Ribbon.RibbonWindow, IStudioForm
    {
        /// <summary>
        /// True between an ExternalRequestStarted and the next ExternalRequestEnded status event;
        /// Current_StatusChange uses it so that only an end that follows a start triggers a caption
        /// refresh through InvokeReset.
        /// </summary>
        private bool waiting;
        /// <summary>
        /// Text of the last query sent to Find, or empty after the combo text was cleared;
        /// DropDownOpened compares against it to skip repeat queries, and SearchResult writes it
        /// back into the combo after a hit is handled.
        /// </summary>
        private string previousSearchRibbonComboBoxText;

        private ICommand searchResultCommand;

        /// <summary>
        /// Order matters here: the status handler is attached first, InitializeComponent then
        /// creates the named ribbon controls that Reset writes to, and only after that are the
        /// command bindings added and the captions filled.
        /// </summary>
        public MainWindow()
        {
            waiting = false;
            previousSearchRibbonComboBoxText = "";

            // Attached before InitializeComponent, so a status event raised during the rest of
            // construction already reaches Current_StatusChange.
            Draritix.Data.DataContextProvider.Current.StatusChange += Current_StatusChange;

            // Creates the controls declared in the XAML, including studioFormsHost and every
            // ribbon control touched by Reset; nothing below can use them before this call.
            InitializeComponent();

            // Closing is raised both by the window's own close button and by this.Close in
            // Close_Execute, so the studio is asked whether it can close on either path.
            this.Closing += MainWindow_Closing;

            // ApplicationCommands.Close has its own handler; every other binding below goes to
            // CommandBinding_ExecuteCommand, which tells the commands apart only by
            // RoutedCommand.Name, so a new command needs both a binding here and a case there.
            this.CommandBindings.Add(new CommandBinding(ApplicationCommands.Close, Close_Execute));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.CutCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.CopyCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.PasteCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.ConnectCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.SettingsCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.DisconnectCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.PreferencesCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.HelpCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.GotoDefinitionCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.OpenInNewCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.OutputCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.SearchCommand, CommandBinding_ExecuteCommand));

            this.CommandBindings.Add(new CommandBinding(CustomCommands.ApplicationAddCommand, CommandBinding_ExecuteCommand));

            this.CommandBindings.Add(new CommandBinding(CustomCommands.ApplicationDeleteCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.ApplicationSaveCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.ApplicationRevertCommand, CommandBinding_ExecuteCommand));

            this.CommandBindings.Add(new CommandBinding(CustomCommands.ApplicationDistributeExcelCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.ApplicationDistributeSQLLoaderCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.ApplicationDistributeSQLLoaderMetadataCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.ApplicationDistributeSQLLoaderSeedCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.ApplicationDistributeSQLLoaderTranslationsCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.ApplicationDistributeSQLLoaderAllCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.ApplicationDistributeXmlCommand, CommandBinding_ExecuteCommand));

            this.CommandBindings.Add(new CommandBinding(CustomCommands.ApplicationPublishDatamodelCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.ApplicationPublishERDCommand, CommandBinding_ExecuteCommand));

            this.CommandBindings.Add(new CommandBinding(CustomCommands.ApplicationDevelopAutocompleteCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.ApplicationDevelopBuildCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.ApplicationDevelopBuildAllCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.ApplicationDevelopWizardsCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.ApplicationDevelopQuerytoolCommand, CommandBinding_ExecuteCommand));

            this.CommandBindings.Add(new CommandBinding(CustomCommands.ApplicationVersionControlCompareContentsCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.ApplicationVersionControlCompareApplicationsCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.ApplicationVersionControlLoadPatchCommand, CommandBinding_ExecuteCommand));
            this.CommandBindings.Add(new CommandBinding(CustomCommands.ApplicationVersionControlMergeCommand, CommandBinding_ExecuteCommand));

            // Fills every ribbon caption and tooltip from the current translations; it must come
            // after InitializeComponent because Reset writes straight to the named controls.
            InvokeReset();

            // Makes the window its own binding source, so data bindings without a source of their
            // own resolve against this window's properties.
            this.DataContext = this;

            // Stores the converted form of the shared application icon in the ApplicationIcon
            // dependency property, from where bindings can read it.
            ApplicationIcon = ImagingUtility.ConvertIconToBitmapImage(UtilityBase.Current.ApplicationIcon);
        }

        /// <summary>
        /// The Studio control inside studioFormsHost; commands, closing, search navigation and root
        /// node setup are all passed on to it.
        /// </summary>
        public Studio StudioControl
        {
            get
            {
                // Cast on each read, not cached: a host child of another type throws
                // InvalidCastException, and with no child this returns null, so callers fail on
                // their first member access.
                return (Studio)studioFormsHost.Child;
            }
        }

        /// <summary>
        /// The default text comes from GetTranslation once, when the class's static fields are
        /// initialised, so a later change of translations does not alter this default; Reset
        /// updates the ribbon captions but never touches this property.
        /// </summary>
        public static readonly DependencyProperty SearchComboTextProperty
            = DependencyProperty.Register("SearchComboText", typeof(string), typeof(MainWindow), new PropertyMetadata(DataContextBase.Current.GetTranslation("fenladex_search")));

        /// <summary>
        /// Holds the hits of the last search; DropDownOpened replaces the whole list on each new
        /// query and sets a fresh empty list when the combo text is empty, rather than changing
        /// items in place.
        /// </summary>
        public static readonly DependencyProperty SearchResultItemsProperty
            = DependencyProperty.Register("SearchResultItems", typeof(List<Draritix.Data.FindResult>), typeof(MainWindow));

        /// <summary>
        /// Registered without metadata, so the value stays null until the constructor assigns the
        /// application icon.
        /// </summary>
        public static readonly DependencyProperty ApplicationIconProperty
            = DependencyProperty.Register("ApplicationIcon", typeof(ImageSource), typeof(MainWindow));

        /// <summary>
        /// The CLR wrapper is used by code only; WPF bindings read and write the dependency
        /// property directly, not through this getter and setter.
        /// </summary>
        public ImageSource ApplicationIcon
        {
            get { return ((ImageSource)GetValue(ApplicationIconProperty)); }

            set { SetValue(ApplicationIconProperty, value); }
        }

        /// <summary>
        /// Text in the search combo box; DropDownOpened reads it as the query, and SearchResult
        /// overwrites it with the last query text after a hit is handled.
        /// </summary>
        public string SearchComboText
        {
            get { return ((string)GetValue(SearchComboTextProperty)); }

            set { SetValue(SearchComboTextProperty, value); }
        }

        /// <summary>
        /// A List raises no collection-change notifications, so bound views refresh only when a new
        /// list is assigned, which is how DropDownOpened updates it.
        /// </summary>
        public List<Draritix.Data.FindResult> SearchResultItems
        {
            get { return ((List<Draritix.Data.FindResult>)GetValue(SearchResultItemsProperty)); }

            set { SetValue(SearchResultItemsProperty, value); }
        }
        /// <summary>
        /// Executes SearchResult with its parameter cast to FindResult; a parameter of another type
        /// throws InvalidCastException, while null passes the cast and makes SearchResult return at
        /// once.
        /// </summary>
        public ICommand SearchResultCommand
        {
            get
            {
                // Lazy creation
                if (searchResultCommand == null)
                    searchResultCommand
                        = new RelayCommand(
                        param => this.SearchResult((Draritix.Data.FindResult)param),
                        null
                        );

                return searchResultCommand;
            }
        }

        /// <summary>
        /// Opens the entity behind a search hit. ReferenceTable is compared, ignoring case, with
        /// each repository view's TableShortKey in turn, and the first match decides which
        /// factory's FetchUsingPK receives ReferenceKey. For a found entity the studio tree moves
        /// to the node named by ConstructSearchName and a modeless summary form for that entity
        /// type is shown. For example, a ReferenceTable of "abc" matches a TableShortKey of "ABC".
        /// </summary>
        private void SearchResult(Draritix.Data.FindResult findResult)
        {
            String searchName = "";

            // This return comes before the final assignment, so a null hit leaves the combo text
            // as it is.
            if (findResult == null)
            {
                return;
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexApnLanguagesVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                // The result is checked for null below; in that case nothing is navigated or
                // opened, but the combo text is still restored at the end of the method.
                Draritix.Producer.Data.FenladexApnLanguagesVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexApnLanguagesVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    // The studio builds the node name from the entity and navigates its tree to it
                    // before the summary form opens, so the tree already points at the record when
                    // the form appears.
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    // A new form is created for every hit, so opening the same hit twice shows two
                    // separate forms.
                    ApplicationLanguageSummaryForm form = new ApplicationLanguageSummaryForm();

                    // The data source is set before Show so the form has its record when it first
                    // displays; every branch passes null as the second argument.
                    form.SetDataSource(result, null);
                    // Show returns at once without waiting for the form to close, so the method
                    // goes on to restore the combo text right away.
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexApplicationsVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexApplicationsVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexApplicationsVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    ApplicationSummaryForm form = new ApplicationSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexApplicationUsersVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexApplicationUsersVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexApplicationUsersVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    ApplicationUserSummaryForm form = new ApplicationUserSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexAttributeRulesVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexAttributeRulesVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexAttributeRulesVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    AttributeRuleSummaryForm form = new AttributeRuleSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexCodesVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexCodesVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexCodesVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    CodeSummaryForm form = new CodeSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexCodeValuesVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexCodeValuesVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexCodeValuesVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    CodeValueSummaryForm form = new CodeValueSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexFunctionsVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexFunctionsVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexFunctionsVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    // Only the functions branch also opens the function itself by its ftn_code,
                    // before the tree navigation and summary form that every branch performs.
                    UtilityBase.Current.OpenFunction(result.ftn_code, false);

                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    FunctionSummaryForm form = new FunctionSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexGlossariesVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexGlossariesVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexGlossariesVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    GlossarySummaryForm form = new GlossarySummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexGlossaryTermsVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexGlossaryTermsVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexGlossaryTermsVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    GlossaryTermSummaryForm form = new GlossaryTermSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexIndexColumnsVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexIndexColumnsVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexIndexColumnsVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    IndexColumnSummaryForm form = new IndexColumnSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexIndexesVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexIndexesVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexIndexesVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    IndexSummaryForm form = new IndexSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexInteractionsVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexInteractionsVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexInteractionsVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    InteractionSummaryForm form = new InteractionSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexLanguagesVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexLanguagesVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexLanguagesVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    LanguageSummaryForm form = new LanguageSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexModuleLanguagesVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexModuleLanguagesVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexModuleLanguagesVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    ModuleLanguageSummaryForm form = new ModuleLanguageSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexModulesVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexModulesVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexModulesVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    ModuleSummaryForm form = new ModuleSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexModuleParametersVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexModuleParametersVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexModuleParametersVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    ModuleParameterSummaryForm form = new ModuleParameterSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexModuleViewUsagesVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexModuleViewUsagesVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexModuleViewUsagesVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    ModuleViewUsageSummaryForm form = new ModuleViewUsageSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexRefConstraintsVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexRefConstraintsVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    RefConstraintSummaryForm form = new RefConstraintSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexRoleFunctionsVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexRoleFunctionsVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexRoleFunctionsVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    RoleFunctionSummaryForm form = new RoleFunctionSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexRolesVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexRolesVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexRolesVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    RoleSummaryForm form = new RoleSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexTableColumnsVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexTableColumnsVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexTableColumnsVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    TableColumnSummaryForm form = new TableColumnSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexTablesVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexTablesVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexTablesVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    TableSummaryForm form = new TableSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexTransactionsVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexTransactionsVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexTransactionsVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    TransactionSummaryForm form = new TransactionSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexTranslationsVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexTranslationsVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexTranslationsVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    TranslationSummaryForm form = new TranslationSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexUsersVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexUsersVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexUsersVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    UserSummaryForm form = new UserSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexUserRolesVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexUserRolesVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexUserRolesVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    UserRoleSummaryForm form = new UserRoleSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexViewColumnsVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexViewColumnsVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    ViewColumnSummaryForm form = new ViewColumnSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexViewElementsVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexViewElementsVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexViewElementsVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    ViewElementSummaryForm form = new ViewElementSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else if (String.Equals(findResult.ReferenceTable, Draritix.Producer.Data.FenladexViewsVFields.Current.TableShortKey, StringComparison.OrdinalIgnoreCase))
            {
                Draritix.Producer.Data.FenladexViewsVEntity result = Draritix.Producer.Data.DataContext.Current.FenladexViewsVFactory.FetchUsingPK(findResult.ReferenceKey);

                if (result != null)
                {
                    searchName = this.StudioControl.ConstructSearchName(result);
                    this.StudioControl.NavigateToCurrentNode(searchName);

                    ViewSummaryForm form = new ViewSummaryForm();

                    form.SetDataSource(result, null);
                    form.Show();
                }
            }
            else
            {
                // A ReferenceTable that matches none of the keys above throws, and since the throw
                // comes before the last line the combo text is not restored; a new view type needs
                // its own branch above.
                throw new Exception(string.Format("Table {0} din't exist in Search In Studio!", findResult.ReferenceTable));
            }

            // Puts the last query text back into the combo box after a hit was handled, whether or
            // not a row was found for its key.
            this.SearchComboText = previousSearchRibbonComboBoxText;
        }

        /// <summary>
        /// A false result from StudioControl.Close vetoes the close by setting e.Cancel. If Close
        /// throws, the exception goes to HandleUnexpectedException, and with e.Cancel left unset
        /// the window goes on closing.
        /// </summary>
        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            try
            {
                if (!StudioControl.Close())
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                bool rethrow = UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Runs Reset on the window's dispatcher thread and waits for it to finish; called from
        /// that thread it runs directly, and from any other thread the call is marshalled to it.
        /// </summary>
        void InvokeReset()
        {
            Dispatcher.Invoke(new Action(Reset));
        }

        /// <summary>
        /// Handles every status change of the shared data context. An ExternalRequestStarted sets
        /// waiting, and the next ExternalRequestEnded refreshes the ribbon captions once and clears
        /// the flag; an end with no start before it, and every other event type, changes nothing.
        /// For example, Started, Started, Ended, Ended causes one Reset, at the first Ended.
        /// </summary>
        private bool Current_StatusChange(object sender, StatusChangeEventArgs e)
        {
            EventType ev = e.EventType;

            switch (ev)
            {
                case EventType.ExternalRequestStarted: // a statement's request to the database (StatementStart of another version)
                    waiting = true;
                    break;
                case EventType.ExternalRequestEnded: // its end (StatementEnd)
                    if (waiting)
                    {
                        // Reset runs before waiting is cleared, so if Reset throws, the exception
                        // leaves this handler with waiting still true.
                        this.InvokeReset();
                        waiting = false;
                    }
                    break;
            }

            // Returns true for every event type, whether or not anything was done.
            return true;
        }

        /// <summary>
        /// The Close command asks the studio first and closes the window only when it agrees.
        /// this.Close then raises Closing, so MainWindow_Closing calls StudioControl.Close a second
        /// time, and the window closes only if that call also returns true.
        /// </summary>
        private void Close_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                if (StudioControl.Close())
                {
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                // An exception from either Close call ends up here, and the window stays open if
                // it came from StudioControl.Close before this.Close was reached.
                bool rethrow = UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Space or Enter runs the same search as opening the drop-down by calling its handler
        /// directly. The drop-down itself is not opened by this, and the key event is not marked
        /// handled, so the combo box still receives the key.
        /// </summary>
        private void searchRibbonComboBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Activate immediate drop-down opening.
            if (e.Key == Key.Space || e.Key == Key.Enter)
            {
                this.searchRibbonComboBox_DropDownOpened(sender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Runs a search when the drop-down opens or Space or Enter is pressed. Empty text clears
        /// the results, and text equal to the last query leaves them as they are. Any other text is
        /// stored as the last query, passed to ActionProcedures.Find, and the returned list is
        /// bound as SearchResultItems. For example, "emp" runs a query, opening again with "emp"
        /// does nothing, and "empl" queries again.
        /// </summary>
        private void searchRibbonComboBox_DropDownOpened(object sender, EventArgs e)
        {
            try
            {
                String combo = this.SearchComboText;

                // Null and empty both count as no query; the last query is cleared too, so typing
                // the earlier text again queries anew instead of being skipped as unchanged.
                if (String.IsNullOrEmpty(combo))
                {
                    // Avoid working with empty string.
                    this.SetValue(SearchResultItemsProperty, new List<Draritix.Data.FindResult>()); // Scrap the binding.
                    previousSearchRibbonComboBoxText = "";

                    return;
                }

                // CompareTo is culture-sensitive, so any text the current culture treats as equal
                // to the last query counts as unchanged, not only an identical string.
                if (combo.CompareTo(previousSearchRibbonComboBoxText) == 0)
                {
                    // Nothing new pressed.
                    return;
                }
                else
                {
                    // Do the search.
                    previousSearchRibbonComboBoxText = combo;

                    // The last query is recorded before Find runs, so if Find throws, reopening
                    // with the same text does not retry until the text changes.
                    List<Draritix.Data.FindResult> result
                        = Draritix.Producer.Data.DataContext.Current.ActionProcedures.Find(combo);

                    // Binds the returned list as it stands, without copying it or checking it for
                    // null.
                    this.SetValue(SearchResultItemsProperty, result);

                    SearchComboText = combo;
                }

            }
            catch (Exception ex)
            {
                // Any exception from the search, including one from Find, goes to
                // HandleUnexpectedException and is not thrown again from here; the results bound
                // earlier stay as they were.
                bool rethrow = UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Passes both arguments unchanged to the studio's SqlLoaderExecute; neither is checked
        /// here.
        /// </summary>
        public void SqlLoaderExecute(Draritix.Producer.Data.FenladexApplicationsVEntity application, Draritix.Producer.Data.RepositoryExportType p_export_type)
        {
            StudioControl.SqlLoaderExecute(application, p_export_type);
        }

        /// <summary>
        /// Passes the root node and name map to the studio unless the studio's Tag is the string
        /// "Base", in which case the call does nothing. Both arguments default to null and are
        /// passed on as given.
        /// </summary>
        public void SetRootNode(System.Windows.Forms.TreeNode rootNode = null, Dictionary<string, string> rootNodes = null)
        {
            // The cast makes a non-string Tag throw InvalidCastException, while a null Tag passes
            // the cast, fails the comparison and so lets the call through; == compares string
            // values here because both sides are typed string.
            if ((string)StudioControl.Tag == "Base")
            {
            }
            else
            {
                StudioControl.SetRootNode(rootNode, rootNodes);
            }
        }

        /// <summary>
        /// Dispatches every bound custom command by comparing its RoutedCommand.Name with the
        /// CustomCommands name constants, and each case calls one Studio method. The match is exact
        /// and case-sensitive, and a name with no case does nothing. The command must be a
        /// RoutedCommand, or the cast throws.
        /// </summary>
        private void CommandBinding_ExecuteCommand(object sender, ExecutedRoutedEventArgs e)
        {
            String name = ((RoutedCommand)e.Command).Name;

            switch (name)
            {
                case CustomCommands.CutCommand_Name:
                    // Unlike Close_Execute and the search handlers, this handler has no try/catch,
                    // so an exception from a Studio method is not caught here.
                    StudioControl.Cut();
                    break;
                case CustomCommands.CopyCommand_Name:
                    StudioControl.Copy();
                    break;
                case CustomCommands.PasteCommand_Name:
                    StudioControl.Paste();
                    break;
                case CustomCommands.ConnectCommand_Name:
                    StudioControl.Connect();
                    break;
                case CustomCommands.SettingsCommand_Name:
                    StudioControl.Settings();
                    break;
                case CustomCommands.DisconnectCommand_Name:
                    StudioControl.Disconnect();
                    break;
                case CustomCommands.PreferencesCommand_Name:
                    StudioControl.Preferences();
                    break;
                case CustomCommands.HelpCommand_Name:
                    StudioControl.Help();
                    break;
                case CustomCommands.GotoDefinitionCommand_Name:
                    StudioControl.GoToDefinition();
                    break;
                case CustomCommands.OpenInNewCommand_Name:
                    StudioControl.OpenInNew();
                    break;
                case CustomCommands.OutputCommand_Name:
                    StudioControl.Output();
                    break;
                case CustomCommands.SearchCommand_Name:
                    StudioControl.Search();
                    break;
                case CustomCommands.ApplicationAddCommand_Name:
                    StudioControl.ApplicationAdd();
                    break;
                case CustomCommands.ApplicationDeleteCommand_Name:
                    StudioControl.ApplicationDelete();
                    break;
                case CustomCommands.ApplicationSaveCommand_Name:
                    StudioControl.ApplicationSave();
                    break;
                case CustomCommands.ApplicationRevertCommand_Name:
                    StudioControl.ApplicationRevert();
                    break;
                case CustomCommands.ApplicationDistributeExcelCommand_Name:
                    StudioControl.ApplicationDistributeExcel();
                    break;
                case CustomCommands.ApplicationDistributeSQLLoaderCommand_Name:
                    StudioControl.ApplicationDistributeSQLLoader();
                    break;
                case CustomCommands.ApplicationDistributeSQLLoaderMetadataCommand_Name:
                    StudioControl.ApplicationDistributeSQLLoaderMetadata();
                    break;
                case CustomCommands.ApplicationDistributeSQLLoaderSeedCommand_Name:
                    StudioControl.ApplicationDistributeSQLLoaderSeed();
                    break;
                case CustomCommands.ApplicationDistributeSQLLoaderTranslationsCommand_Name:
                    StudioControl.ApplicationDistributeSQLLoaderTranslations();
                    break;
                case CustomCommands.ApplicationDistributeSQLLoaderAllCommand_Name:
                    StudioControl.ApplicationDistributeSQLLoaderAll();
                    break;
                case CustomCommands.ApplicationDistributeXmlCommand_Name:
                    StudioControl.ApplicationDistributeXml();
                    break;
                case CustomCommands.ApplicationPublishDatamodelCommand_Name:
                    StudioControl.ApplicationPublishDatamodel();
                    break;
                case CustomCommands.ApplicationPublishERDCommand_Name:
                    StudioControl.ApplicationPublishERD();
                    break;
                case CustomCommands.ApplicationDevelopAutocompleteCommand_Name:
                    StudioControl.ApplicationDevelopAutocomplete();
                    break;
                case CustomCommands.ApplicationDevelopBuildCommand_Name:
                    StudioControl.ApplicationDevelopBuild();
                    break;
                case CustomCommands.ApplicationDevelopBuildAllCommand_Name:
                    StudioControl.ApplicationDevelopBuildAll();
                    break;
                case CustomCommands.ApplicationDevelopWizardsCommand_Name:
                    StudioControl.ApplicationDevelopWizards();
                    break;
                case CustomCommands.ApplicationDevelopQuerytoolCommand_Name:
                    StudioControl.ApplicationDevelopQuerytool();
                    break;
                case CustomCommands.ApplicationVersionControlCompareContentsCommand_Name:
                    StudioControl.ApplicationVersionControlCompareContents();
                    break;
                case CustomCommands.ApplicationVersionControlCompareApplicationsCommand_Name:
                    StudioControl.ApplicationVersionControlCompareApplicationsContents();
                    break;
                case CustomCommands.ApplicationVersionControlLoadPatchCommand_Name:
                    StudioControl.ApplicationVersionControlLoadPatch();
                    break;
                case CustomCommands.ApplicationVersionControlMergeCommand_Name:
                    StudioControl.ApplicationVersionControlMergeCommand();
                    break;
            }
        }

        /// <summary>
        /// Releases whatever element holds the mouse capture when a gallery selection changes, so
        /// mouse input goes back to the element under the pointer.
        /// </summary>
        private void RibbonGallery_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            Boolean gotMouseCapture = Mouse.Capture(null);
        }

        /// <summary>
        /// Removes every occurrence of the literal marker from a translated caption, so
        /// "Cu&lt;accelerator&gt;t" becomes "Cut". Text without the marker comes back unchanged,
        /// and null text throws NullReferenceException.
        /// </summary>
        private static string StripAccelerator(string text)
        {
            return text.Replace("<accelerator>", "");
        }

        /// <summary>
        /// Copies captions from the current translations into the ribbon. Each tooltip title is
        /// built from the label or header assigned just before it, so those pairs must stay in that
        /// order. Some captions go through StripAccelerator while others are used as they come.
        /// Each run overwrites the same properties, so calling it again after a request ends only
        /// refreshes the text.
        /// </summary>
        private void Reset()
        {
            // Read once per call, so every caption set in this run comes from the same
            // translations object.
            var translations = Draritix.Producer.Data.DataContext.Current.Translations;

            // A tab's ContextualTabGroupHeader has to equal a contextual group's Header for the
            // ribbon to show the tab inside that group, which is why both get the same
            // translation.
            applicationRibbonTab.ContextualTabGroupHeader = translations.fenladex_application;
            applicationContextualTabGroup.Header = translations.fenladex_application;
            closeApplicationMenuItem.Header = StripAccelerator(translations.fenladex_close);

            homeRibbonTab.Header = translations.fenladex_home_tab;

            clipboardRibbonGroup.Header = translations.fenladex_clipboard;
            cutRibbonButton.Label = StripAccelerator(translations.fenladex_cut);
            // The title is the stripped label plus a fixed suffix; it reads Label after that was
            // set, so it follows the current translation.
            cutRibbonButton.ToolTipTitle = cutRibbonButton.Label + "<cut shortcut>";
            cutRibbonButton.ToolTipDescription = translations.fenladex_cut_supertip;
            copyRibbonButton.Label = StripAccelerator(translations.fenladex_copy);
            copyRibbonButton.ToolTipTitle = copyRibbonButton.Label + "<copy shortcut>";
            copyRibbonButton.ToolTipDescription = translations.fenladex_copy_supertip;
            pasteRibbonButton.Label = StripAccelerator(translations.fenladex_paste);
            pasteRibbonButton.ToolTipTitle = pasteRibbonButton.Label + "<paste shortcut>";
            pasteRibbonButton.ToolTipDescription = translations.fenladex_paste_supertip;

            connectionRibbonGroup.Header = translations.fenladex_connection;
            connectRibbonSplitButton.Label = translations.fenladex_connect;
            connectRibbonSplitButton.ToolTipTitle = connectRibbonSplitButton.Label + "<connect shortcut>";
            connectRibbonSplitButton.ToolTipDescription = translations.fenladex_connect_supertip;
            settingsRibbonMenuItem.Header = translations.fenladex_configuration;
            // Header is typed object, so the concatenation uses its ToString, which here is the
            // string assigned on the line before.
            settingsRibbonMenuItem.ToolTipTitle = settingsRibbonMenuItem.Header + "<configuration shortcut>";
            settingsRibbonMenuItem.ToolTipDescription = translations.fenladex_configuration_supertip;
            disconnectRibbonMenuItem.Header = translations.fenladex_disconnect;
            disconnectRibbonMenuItem.ToolTipTitle = disconnectRibbonMenuItem.Header + "<disconnect shortcut>";
            disconnectRibbonMenuItem.ToolTipDescription = translations.fenladex_disconnect_supertip;
            preferencesRibbonButton.Label = translations.fenladex_preferences;
            preferencesRibbonButton.ToolTipTitle = preferencesRibbonButton.Label + "<preferences shortcut>";
            preferencesRibbonButton.ToolTipDescription = translations.fenladex_preferences_supertip;

            // The help group header and the help button label both come from fenladex_help, each
            // stripped on its own.
            helpRibbonGroup.Header = StripAccelerator(translations.fenladex_help);
            helpRibbonButton.Label = StripAccelerator(translations.fenladex_help);
            helpRibbonButton.ToolTipTitle = helpRibbonButton.Label + "<help shortcut>";
            helpRibbonButton.ToolTipDescription = translations.fenladex_help_supertip;

            navigateRibbonGroup.Header = translations.fenladex_navigate;
            goToDefinitionRibbonButton.Label = translations.fenladex_go_to_definition;
            goToDefinitionRibbonButton.ToolTipTitle = goToDefinitionRibbonButton.Label + "<go to definition shortcut>";
            goToDefinitionRibbonButton.ToolTipDescription = translations.fenladex_go_to_definition_supertip;
            openInNewRibbonButton.Label = translations.fenladex_open_in_new;
            openInNewRibbonButton.ToolTipTitle = openInNewRibbonButton.Label + "<open in new shortcut>";
            openInNewRibbonButton.ToolTipDescription = translations.fenladex_open_in_new_supertip;

            outputRibbonGroup.Header = translations.fenladex_output;
            outputRibbonButton.Label = translations.fenladex_output;
            outputRibbonButton.ToolTipTitle = outputRibbonButton.Label + "<output shortcut>";
            outputRibbonButton.ToolTipDescription = translations.fenladex_output_supertip;

            searchRibbonGroup.Header = translations.fenladex_search;
            searchRibbonComboBox.Label = translations.fenladex_search;
            searchRibbonComboBox.ToolTipTitle = searchRibbonComboBox.Label + "<search shortcut>";
            searchRibbonComboBox.ToolTipDescription = translations.fenladex_search_supertip;

            applicationRibbonTab.Header = translations.fenladex_application;

            editRibbonGroup.Header = StripAccelerator(translations.fenladex_edit);
            addRibbonButton.Label = StripAccelerator(translations.fenladex_add);
            addRibbonButton.ToolTipTitle = addRibbonButton.Label + "<add shortcut>";
            addRibbonButton.ToolTipDescription = translations.fenladex_add_supertip;
            deleteRibbonButton.Label = translations.fenladex_delete_flag;
            deleteRibbonButton.ToolTipTitle = deleteRibbonButton.Label + "<delete shortcut>";
            deleteRibbonButton.ToolTipDescription = translations.fenladex_delete_supertip;
            saveRibbonButton.Label = translations.fenladex_save;
            saveRibbonButton.ToolTipTitle = saveRibbonButton.Label + "<save shortcut>";
            saveRibbonButton.ToolTipDescription = translations.fenladex_save_supertip;
            revertRibbonButton.Label = StripAccelerator(translations.fenladex_undo);
            revertRibbonButton.ToolTipTitle = revertRibbonButton.Label + "<undo shortcut>";
            revertRibbonButton.ToolTipDescription = "";

            distributeRibbonGroup.Header = translations.fenladex_distribute;
            excelRibbonButton.Label = translations.fenladex_excel;
            excelRibbonButton.ToolTipTitle = excelRibbonButton.Label + "<excel shortcut>";
            excelRibbonButton.ToolTipDescription = translations.fenladex_excel_supertip;
            sqlLoaderRibbonSplitButton.Label = translations.fenladex_sqlloader;
            sqlLoaderRibbonSplitButton.ToolTipTitle = sqlLoaderRibbonSplitButton.Label + "<sql loader shortcut>";
            sqlLoaderRibbonSplitButton.ToolTipDescription = translations.fenladex_sqlloader_supertip;
            // Each SQL loader menu item's header is its own translation plus a shared fixed
            // suffix, and all four items reuse the split button's fenladex_sqlloader_supertip as
            // their description.
            sqlLoaderMetadataRibbonMenuItem.Header = translations.fenladex_metadata + "<sql loader item suffix>";
            sqlLoaderMetadataRibbonMenuItem.ToolTipTitle = sqlLoaderMetadataRibbonMenuItem.Header + "<metadata shortcut>";
            sqlLoaderMetadataRibbonMenuItem.ToolTipDescription = translations.fenladex_sqlloader_supertip;
            sqlLoaderSeedRibbonMenuItem.Header = translations.fenladex_seed + "<sql loader item suffix>";
            sqlLoaderSeedRibbonMenuItem.ToolTipTitle = sqlLoaderSeedRibbonMenuItem.Header + "<seed shortcut>";
            sqlLoaderSeedRibbonMenuItem.ToolTipDescription = translations.fenladex_sqlloader_supertip;
            sqlLoaderTranslationsRibbonMenuItem.Header = translations.fenladex_translations + "<sql loader item suffix>";
            sqlLoaderTranslationsRibbonMenuItem.ToolTipTitle = sqlLoaderTranslationsRibbonMenuItem.Header + "<translations shortcut>";
            sqlLoaderTranslationsRibbonMenuItem.ToolTipDescription = translations.fenladex_sqlloader_supertip;
            sqlLoaderAllRibbonMenuItem.Header = translations.fenladex_all + "<sql loader item suffix>";
            sqlLoaderAllRibbonMenuItem.ToolTipTitle = sqlLoaderAllRibbonMenuItem.Header + "<all shortcut>";
            sqlLoaderAllRibbonMenuItem.ToolTipDescription = translations.fenladex_sqlloader_supertip;
            xmlRibbonButton.Label = translations.fenladex_xml;
            xmlRibbonButton.ToolTipTitle = xmlRibbonButton.Label + "<xml shortcut>";
            xmlRibbonButton.ToolTipDescription = translations.fenladex_xml_supertip;

            publishRibbonGroup.Header = translations.fenladex_publish;
            datamodelRibbonButton.Label = translations.fenladex_datamodel;
            datamodelRibbonButton.ToolTipTitle = datamodelRibbonButton.Label + "<datamodel shortcut>";
            datamodelRibbonButton.ToolTipDescription = translations.fenladex_datamodel_supertip;
            erdRibbonButton.Label = translations.fenladex_erd;
            erdRibbonButton.ToolTipTitle = erdRibbonButton.Label + "<erd shortcut>";
            erdRibbonButton.ToolTipDescription = translations.fenladex_erd_supertip;

            developmentRibbonGroup.Header = translations.fenladex_development;
            autocompleteRibbonButton.Label = translations.fenladex_auto_complete;
            autocompleteRibbonButton.ToolTipTitle = autocompleteRibbonButton.Label + "<auto complete shortcut>";
            autocompleteRibbonButton.ToolTipDescription = translations.fenladex_auto_complete;
            buildRibbonSplitButton.Label = translations.fenladex_build;
            buildRibbonSplitButton.ToolTipTitle = buildRibbonSplitButton.Label + "<build shortcut>";
            buildRibbonSplitButton.ToolTipDescription = translations.fenladex_build_supertip;
            buildAllRibbonMenuItem.Header = translations.fenladex_build_all;
            buildAllRibbonMenuItem.ToolTipTitle = buildAllRibbonMenuItem.Header + "<build all shortcut>";
            buildAllRibbonMenuItem.ToolTipDescription = translations.fenladex_build_supertip;
            wizardsRibbonButton.Label = translations.fenladex_wizards;
            wizardsRibbonButton.ToolTipTitle = wizardsRibbonButton.Label + "<wizards shortcut>";
            wizardsRibbonButton.ToolTipDescription = translations.fenladex_wizards_supertip;
            querytoolRibbonButton.Label = translations.fenladex_query_tool;
            querytoolRibbonButton.ToolTipTitle = querytoolRibbonButton.Label + "<query tool shortcut>";
            querytoolRibbonButton.ToolTipDescription = translations.fenladex_query_tool_supertip;

            // The compare, patch and merge controls get captions only; this method sets no tooltip
            // title or description for them, and the split button and its applications item share
            // one translation.
            compareRibbonSplitButton.Label = translations.fenladex_compare_applications;
            compareApplicationsRibbonMenuItem.Header = translations.fenladex_compare_applications;
            compareContentsRibbonMenuItem.Header = translations.fenladex_compare_contents;
            loadPatchRibbonButton.Label = translations.fenladex_apply_patch;
            mergeRibbonButton.Label = translations.fenladex_merge_applications;
        }
    }
}
