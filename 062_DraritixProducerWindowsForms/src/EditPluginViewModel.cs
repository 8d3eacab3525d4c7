/*
 * Backs an edit dialog for a single plug-in. The constructor copies each editable field of the
 * given Plugin into a WPF dependency property so the view can bind to it, wires commands to
 * private handlers, and sets one visibility per control from privilege checks. Assigned values
 * reach the Plugin only when Save copies them back; Save then serializes the plug-in as JSON to
 * its own file path and calls Close(true). Each help-menu handler (forums, assistance, help,
 * diagnostics, website, release notes, feedback, about) makes one call and passes any exception to
 * ApplicationErrorHelper, so it never escapes the command. Every handler passes owner and
 * executionOptions on to the helpers it calls.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Holds a working copy of one Plugin's fields plus the dialog's command and visibility state.
    /// It must be built with a non-null plugin, and the Plugin property keeps a reference to that
    /// object so Save can write back to it.
    /// </summary>
    public class EditPluginViewModel : RuntimeViewModelBase
    {
        #region Properties

        /// <summary>
        /// Each property is registered once for this type under its CLR wrapper's name, with no
        /// metadata. Until it is set, it holds the type's default: null for references and strings,
        /// DateTime.MinValue for PublicationDateUtc, 0 for SaveCount. The registered type must
        /// match the wrapper's type, because WPF rejects a SetValue whose value has another type.
        /// Making PublicationDateUtc a DateTime?, for example, means changing its registration as
        /// well. Reusing a name already registered on this type throws during type initialization.
        /// </summary>
        public static readonly DependencyProperty PluginProperty = DependencyProperty.Register("Plugin", typeof(Plugin), typeof(EditPluginViewModel));
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(EditPluginViewModel));
        public static readonly DependencyProperty SortingOrderProperty = DependencyProperty.Register("SortingOrder", typeof(string), typeof(EditPluginViewModel));
        public static readonly DependencyProperty DocumentationProperty = DependencyProperty.Register("Documentation", typeof(string), typeof(EditPluginViewModel));
        public static readonly DependencyProperty InstructionsProperty = DependencyProperty.Register("Instructions", typeof(string), typeof(EditPluginViewModel));
        public static readonly DependencyProperty SupportWebsiteProperty = DependencyProperty.Register("SupportWebsite", typeof(string), typeof(EditPluginViewModel));
        public static readonly DependencyProperty SupportEmailAddressProperty = DependencyProperty.Register("SupportEmailAddress", typeof(string), typeof(EditPluginViewModel));
        public static readonly DependencyProperty AuthorNameProperty = DependencyProperty.Register("AuthorName", typeof(string), typeof(EditPluginViewModel));
        public static readonly DependencyProperty CopyrightProperty = DependencyProperty.Register("Copyright", typeof(string), typeof(EditPluginViewModel));
        public static readonly DependencyProperty AuthorEmailAddressProperty = DependencyProperty.Register("AuthorEmailAddress", typeof(string), typeof(EditPluginViewModel));
        public static readonly DependencyProperty ReleaseNotesProperty = DependencyProperty.Register("ReleaseNotes", typeof(string), typeof(EditPluginViewModel));
        public static readonly DependencyProperty CreatedOnProperty = DependencyProperty.Register("CreatedOn", typeof(string), typeof(EditPluginViewModel));
        /// <summary>
        /// Requirements and Scripts are registered with their concrete types. Any object assigned
        /// to them, including the ones copied from the plug-in, must be of that type.
        /// </summary>
        public static readonly DependencyProperty RequirementsProperty = DependencyProperty.Register("Requirements", typeof(PluginRequirements), typeof(EditPluginViewModel));
        public static readonly DependencyProperty ScriptsProperty = DependencyProperty.Register("Scripts", typeof(ObservableCollection<PluginScript>), typeof(EditPluginViewModel));
        public static readonly DependencyProperty CreatedByProperty = DependencyProperty.Register("CreatedBy", typeof(string), typeof(EditPluginViewModel));
        public static readonly DependencyProperty AuthorCompanyNameProperty = DependencyProperty.Register("AuthorCompanyName", typeof(string), typeof(EditPluginViewModel));
        public static readonly DependencyProperty VersionProperty = DependencyProperty.Register("Version", typeof(string), typeof(EditPluginViewModel));
        public static readonly DependencyProperty LastSavedByProperty = DependencyProperty.Register("LastSavedBy", typeof(string), typeof(EditPluginViewModel));
        public static readonly DependencyProperty PublicationDateUtcProperty = DependencyProperty.Register("PublicationDateUtc", typeof(DateTime), typeof(EditPluginViewModel));
        public static readonly DependencyProperty LastSaveDateUtcProperty = DependencyProperty.Register("LastSaveDateUtc", typeof(DateTime?), typeof(EditPluginViewModel));
        public static readonly DependencyProperty CreationDateUtcProperty = DependencyProperty.Register("CreationDateUtc", typeof(DateTime?), typeof(EditPluginViewModel));
        public static readonly DependencyProperty LastSavedOnProperty = DependencyProperty.Register("LastSavedOn", typeof(string), typeof(EditPluginViewModel));
        public static readonly DependencyProperty SupportConditionsProperty = DependencyProperty.Register("SupportConditions", typeof(string), typeof(EditPluginViewModel));
        public static readonly DependencyProperty SaveCountProperty = DependencyProperty.Register("SaveCount", typeof(int), typeof(EditPluginViewModel));
        public static readonly DependencyProperty CompressionLevelProperty = DependencyProperty.Register("CompressionLevel", typeof(int?), typeof(EditPluginViewModel));
        /// <summary>
        /// Registered as a List rather than an ObservableCollection. It is not part of the
        /// constructor's copy or of Save's write-back, so it is separate from Scripts.
        /// </summary>
        public static readonly DependencyProperty PluginScriptsProperty = DependencyProperty.Register("PluginScripts", typeof(List<PluginScript>), typeof(EditPluginViewModel));

        /// <summary>
        /// Command slots hold the RelayCommand instances that the constructor creates. They are
        /// dependency properties so the view binds to them the same way as to the data fields.
        /// </summary>
        public static readonly DependencyProperty SaveCommandProperty = DependencyProperty.Register("SaveCommand", typeof(RelayCommand), typeof(EditPluginViewModel));
        public static readonly DependencyProperty EditPluginScriptsCommandProperty = DependencyProperty.Register("EditPluginScriptsCommand", typeof(RelayCommand), typeof(EditPluginViewModel));
        public static readonly DependencyProperty EditPluginRequirementsCommandProperty = DependencyProperty.Register("EditPluginRequirementsCommand", typeof(RelayCommand), typeof(EditPluginViewModel));
        public static readonly DependencyProperty HelpCommandProperty = DependencyProperty.Register("HelpCommand", typeof(RelayCommand), typeof(EditPluginViewModel));
        public static readonly DependencyProperty DiagnosticsCommandProperty = DependencyProperty.Register("DiagnosticsCommand", typeof(RelayCommand), typeof(EditPluginViewModel));
        public static readonly DependencyProperty AboutCommandProperty = DependencyProperty.Register("AboutCommand", typeof(RelayCommand), typeof(EditPluginViewModel));
        public static readonly DependencyProperty VisitForumsCommandProperty = DependencyProperty.Register("VisitForumsCommand", typeof(RelayCommand), typeof(EditPluginViewModel));
        public static readonly DependencyProperty OnlineAssistanceCommandProperty = DependencyProperty.Register("OnlineAssistanceCommand", typeof(RelayCommand), typeof(EditPluginViewModel));
        public static readonly DependencyProperty DraritixWebsiteCommandProperty = DependencyProperty.Register("DraritixWebsiteCommand", typeof(RelayCommand), typeof(EditPluginViewModel));
        public static readonly DependencyProperty ReleaseNotesCommandProperty = DependencyProperty.Register("ReleaseNotesCommand", typeof(RelayCommand), typeof(EditPluginViewModel));
        public static readonly DependencyProperty SendFeedbackCommandProperty = DependencyProperty.Register("SendFeedbackCommand", typeof(RelayCommand), typeof(EditPluginViewModel));

        /// <summary>
        /// No default metadata is given, so each visibility reads as Visible, the enum's zero
        /// value, until SetupPrivileges assigns it. SetupPrivileges sets all twelve of these during
        /// construction.
        /// </summary>
        public static readonly DependencyProperty SaveVisibilityProperty = DependencyProperty.Register("SaveVisibility", typeof(Visibility), typeof(EditPluginViewModel));
        public static readonly DependencyProperty EditPluginScriptsVisibilityProperty = DependencyProperty.Register("EditPluginScriptsVisibility", typeof(Visibility), typeof(EditPluginViewModel));

        public static readonly DependencyProperty AboutVisibilityProperty = DependencyProperty.Register("AboutVisibility", typeof(Visibility), typeof(EditPluginViewModel));
        public static readonly DependencyProperty CloseVisibilityProperty = DependencyProperty.Register("CloseVisibility", typeof(Visibility), typeof(EditPluginViewModel));
        public static readonly DependencyProperty DiagnosticsVisibilityProperty = DependencyProperty.Register("DiagnosticsVisibility", typeof(Visibility), typeof(EditPluginViewModel));
        public static readonly DependencyProperty HelpSplitButtonVisibilityProperty = DependencyProperty.Register("HelpSplitButtonVisibility", typeof(Visibility), typeof(EditPluginViewModel));
        public static readonly DependencyProperty HelpVisibilityProperty = DependencyProperty.Register("HelpVisibility", typeof(Visibility), typeof(EditPluginViewModel));
        public static readonly DependencyProperty VisitForumsVisibilityProperty = DependencyProperty.Register("VisitForumsVisibility", typeof(Visibility), typeof(EditPluginViewModel));
        public static readonly DependencyProperty OnlineAssistanceVisibilityProperty = DependencyProperty.Register("OnlineAssistanceVisibility", typeof(Visibility), typeof(EditPluginViewModel));
        public static readonly DependencyProperty ReleaseNotesVisibilityProperty = DependencyProperty.Register("ReleaseNotesVisibility", typeof(Visibility), typeof(EditPluginViewModel));
        public static readonly DependencyProperty WebsiteVisibilityProperty = DependencyProperty.Register("WebsiteVisibility", typeof(Visibility), typeof(EditPluginViewModel));
        public static readonly DependencyProperty SendFeedbackVisibilityProperty = DependencyProperty.Register("SendFeedbackVisibility", typeof(Visibility), typeof(EditPluginViewModel));

        /// <summary>
        /// Runs VisitForums with the owner and executionOptions that the constructor's lambda
        /// captured. Its button is controlled by VisitForumsVisibility.
        /// </summary>
        public RelayCommand VisitForumsCommand
        {
            get
            {
                return GetValue<RelayCommand>(VisitForumsCommandProperty);
            }
            set
            {
                SetValue(VisitForumsCommandProperty, value);
            }
        }

        /// <summary>
        /// Runs OnlineAssistance. Whether its control shows is decided separately by
        /// OnlineAssistanceVisibility.
        /// </summary>
        public RelayCommand OnlineAssistanceCommand
        {
            get
            {
                return GetValue<RelayCommand>(OnlineAssistanceCommandProperty);
            }
            set
            {
                SetValue(OnlineAssistanceCommandProperty, value);
            }
        }

        /// <summary>
        /// Runs DraritixWebsite. Its control is governed by WebsiteVisibility, whose name does not
        /// follow the command's.
        /// </summary>
        public RelayCommand DraritixWebsiteCommand
        {
            get
            {
                return GetValue<RelayCommand>(DraritixWebsiteCommandProperty);
            }
            set
            {
                SetValue(DraritixWebsiteCommandProperty, value);
            }
        }

        /// <summary>
        /// Runs OpenReleaseNotes. Do not confuse it with the ReleaseNotes text property, which Save
        /// writes back to the plug-in.
        /// </summary>
        public RelayCommand ReleaseNotesCommand
        {
            get
            {
                return GetValue<RelayCommand>(ReleaseNotesCommandProperty);
            }
            set
            {
                SetValue(ReleaseNotesCommandProperty, value);
            }
        }

        /// <summary>
        /// Runs SendFeedback, shown according to SendFeedbackVisibility.
        /// </summary>
        public RelayCommand SendFeedbackCommand
        {
            get
            {
                return GetValue<RelayCommand>(SendFeedbackCommandProperty);
            }
            set
            {
                SetValue(SendFeedbackCommandProperty, value);
            }
        }

        /// <summary>
        /// Runs About, shown according to AboutVisibility.
        /// </summary>
        public RelayCommand AboutCommand
        {
            get
            {
                return GetValue<RelayCommand>(AboutCommandProperty);
            }
            set
            {
                SetValue(AboutCommandProperty, value);
            }
        }

        /// <summary>
        /// Runs Help. HelpSplitButtonVisibility is always Visible, while HelpVisibility depends on
        /// a privilege check, so the two can differ.
        /// </summary>
        public RelayCommand HelpCommand
        {
            get
            {
                return GetValue<RelayCommand>(HelpCommandProperty);
            }
            set
            {
                SetValue(HelpCommandProperty, value);
            }
        }

        /// <summary>
        /// Runs Diagnostics. Its visibility comes from a dedicated IsUserPrivilegedDiagnostics
        /// check rather than a named privilege string.
        /// </summary>
        public RelayCommand DiagnosticsCommand
        {
            get
            {
                return GetValue<RelayCommand>(DiagnosticsCommandProperty);
            }
            set
            {
                SetValue(DiagnosticsCommandProperty, value);
            }
        }

        #endregion

        /// <summary>
        /// Fails fast on a null plugin, then copies twenty-four field values into the dependency
        /// properties, sets the window title, creates the commands and finally sets the
        /// visibilities. The base constructor runs first, so owner and executionOptions are
        /// available to everything below.
        /// </summary>
        public EditPluginViewModel(GlobalState owner, ExecutionOptions executionOptions, Plugin plugin) : base(owner, executionOptions)
        {
            // Checked here so that the reads of plugin members below cannot fail with a
            // NullReferenceException. The DraritixSystemException carries owner and
            // executionOptions like the other error paths.
            if (plugin == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenevm009", "Plugin is null.");
            }

            // Stored first because Save writes back to this same object and reads its
            // FileNamePath. The copies that follow must stay in step with the assignments in Save;
            // a field copied here but not written there would be shown but never saved.
            Plugin = plugin;
            Name = plugin.Name;
            SortingOrder = plugin.SortingOrder;
            Documentation = plugin.Documentation;
            Instructions = plugin.Instructions;
            AuthorCompanyName = plugin.AuthorCompanyName;
            AuthorEmailAddress = plugin.AuthorEmailAddress;
            AuthorName = plugin.AuthorName;
            CompressionLevel = plugin.CompressionLevel;
            Copyright = plugin.Copyright;
            CreatedBy = plugin.CreatedBy;
            CreatedOn = plugin.CreatedOn;
            CreationDateUtc = plugin.CreationDateUtc;
            LastSaveDateUtc = plugin.LastSaveDateUtc;
            LastSavedBy = plugin.LastSavedBy;
            LastSavedOn = plugin.LastSavedOn;
            PublicationDateUtc = plugin.PublicationDateUtc;
            ReleaseNotes = plugin.ReleaseNotes;
            Requirements = plugin.Requirements;
            SaveCount = plugin.SaveCount;
            Scripts = plugin.Scripts;
            SupportConditions = plugin.SupportConditions;
            SupportEmailAddress = plugin.SupportEmailAddress;
            SupportWebsite = plugin.SupportWebsite;
            Version = plugin.Version;

            // The title is formatted once from the name at construction. Nothing in this class
            // updates it when Name is edited in the dialog.
            Title = GenericUIHelper.FormatWindowTitle(owner, executionOptions,
                plugin.Name);

            // Each command wraps its handler in a lambda that ignores the command parameter f.
            SaveCommand = new RelayCommand(f => Save(), null);
            EditPluginScriptsCommand = new RelayCommand(f => EditPluginScripts(), null);
            EditPluginRequirementsCommand = new RelayCommand(f => EditPluginRequirements(), null);

            HelpCommand = new RelayCommand(f => Help(), null);
            DiagnosticsCommand = new RelayCommand(f => Diagnostics(), null);
            AboutCommand = new RelayCommand(f => About(), null);

            // Unlike the other handlers, VisitForums receives the constructor's owner and
            // executionOptions arguments through the lambda's closure rather than reading them
            // itself.
            VisitForumsCommand = new RelayCommand(f => VisitForums(owner, executionOptions), null);
            OnlineAssistanceCommand = new RelayCommand(f => OnlineAssistance(), null);

            DraritixWebsiteCommand = new RelayCommand(f => DraritixWebsite(), null);
            ReleaseNotesCommand = new RelayCommand(f => OpenReleaseNotes(), null);
            SendFeedbackCommand = new RelayCommand(f => SendFeedback(), null);

            // Runs last, after the commands exist, and assigns every visibility property
            // registered above.
            SetupPrivileges();
        }

        /// <summary>
        /// Maps each visibility property to whether its control should show, then turns true into
        /// Visible and false into Collapsed; a collapsed control also takes no layout space. Save,
        /// EditPluginScripts, Close and HelpSplitButton are always shown, and the other eight
        /// depend on UtilityBase.Current checks. Those checks run once here, so a later change in
        /// privileges is not reflected until a new view model is built. For example, if the check
        /// for the about privilege returns false, AboutVisibility becomes Collapsed while
        /// AboutCommand still exists.
        /// </summary>
        private void SetupPrivileges()
        {
            // A collection initializer calls Add, which throws ArgumentException on a duplicate
            // key. Each visibility property may therefore appear only once in this map.
            var visibilities = new Dictionary<DependencyProperty, bool>
            {
                { SaveVisibilityProperty, true },
                { EditPluginScriptsVisibilityProperty, true },

                { AboutVisibilityProperty, UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_about") },
                { CloseVisibilityProperty, true },
                { DiagnosticsVisibilityProperty, UtilityBase.Current.IsUserPrivilegedDiagnostics(owner, executionOptions) },
                { HelpSplitButtonVisibilityProperty, true },
                { HelpVisibilityProperty, UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_help") },

                { OnlineAssistanceVisibilityProperty, UtilityBase.Current.IsUserPrivilegedOnlineAssistance(owner, executionOptions) },
                { VisitForumsVisibilityProperty, UtilityBase.Current.IsUserPrivilegedVisitForums(owner, executionOptions) },
                { ReleaseNotesVisibilityProperty, UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_release_notes") },
                { WebsiteVisibilityProperty, UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_open_web_site") },
                { SendFeedbackVisibilityProperty, UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_feedback") },
            };

            // Sets each value through SetValue with the DependencyProperty key rather than through
            // the typed wrappers. A visibility that should follow privileges must be listed in the
            // map above, or it keeps its default of Visible.
            foreach (var visibility in visibilities)
            {
                if (visibility.Value)
                {
                    SetValue(visibility.Key, Visibility.Visible);
                }
                else
                {
                    SetValue(visibility.Key, Visibility.Collapsed);
                }
            }
        }

        #region Events

        /// <summary>
        /// Looks up the community forums address for the runtime product name and opens it. A
        /// failure in either the lookup or the open is reported through HandleUnexpectedException,
        /// and the command returns normally.
        /// </summary>
        private void VisitForums(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                string url = Product.GetCommunityForumsUrl(owner, executionOptions, "Draritix Runtime");

                UtilityBase.Current.OpenUrl(owner, executionOptions, url);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Asks UtilityBase.Current to request online assistance. Any exception is reported rather
        /// than rethrown, so the dialog stays usable.
        /// </summary>
        private void OnlineAssistance()
        {
            try
            {
                UtilityBase.Current.RequestOnlineAssistance(owner, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Opens help through UtilityBase.Current, reporting rather than rethrowing any failure.
        /// </summary>
        private void Help()
        {
            try
            {
                UtilityBase.Current.OpenHelp(owner, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Shows the diagnostics dialog through GenericUIHelper.UserInteraction. An exception from
        /// that dialog is reported and the edit dialog stays open.
        /// </summary>
        private void Diagnostics()
        {
            try
            {
                GenericUIHelper.UserInteraction.ShowDiagnosticsDialog(owner, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Opens the website through UtilityBase.Current, with the same catch-and-report handling
        /// as the other help-menu handlers.
        /// </summary>
        private void DraritixWebsite()
        {
            try
            {
                UtilityBase.Current.OpenDraritixWebsite(owner, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Opens release notes for the runtime product key. This is separate from the ReleaseNotes
        /// field being edited.
        /// </summary>
        private void OpenReleaseNotes()
        {
            try
            {
                UtilityBase.Current.OpenReleaseNotes(owner, executionOptions, "draritix-runtime");
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Shows the feedback dialog, reporting any exception through ApplicationErrorHelper.
        /// </summary>
        private void SendFeedback()
        {
            try
            {
                GenericUIHelper.UserInteraction.ShowFeedbackDialog(owner, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Shows the about dialog through UtilityBase.Current and reports any failure.
        /// </summary>
        private void About()
        {
            try
            {
                UtilityBase.Current.ShowAboutDialog(owner, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Edited plug-in name. Save copies it to Plugin.Name after writing its trace line, so the
        /// trace shows the previous name.
        /// </summary>
        public string Name
        {
            get
            {
                return GetValue<string>(NameProperty);
            }
            set
            {
                SetValue(NameProperty, value);
            }
        }

        /// <summary>
        /// Stored as a string, both here and when copied to and from the plug-in, so no numeric
        /// parsing happens in this class.
        /// </summary>
        public string SortingOrder
        {
            get
            {
                return GetValue<string>(SortingOrderProperty);
            }
            set
            {
                SetValue(SortingOrderProperty, value);
            }
        }

        public string Documentation
        {
            get
            {
                return GetValue<string>(DocumentationProperty);
            }
            set
            {
                SetValue(DocumentationProperty, value);
            }
        }

        /// <summary>
        /// Registered as a non-nullable DateTime, unlike CreationDateUtc and LastSaveDateUtc, so it
        /// cannot hold null. The plug-in's value is copied in and out unchanged.
        /// </summary>
        public DateTime PublicationDateUtc
        {
            get
            {
                return GetValue<DateTime>(PublicationDateUtcProperty);
            }
            set
            {
                SetValue(PublicationDateUtcProperty, value);
            }
        }

        /// <summary>
        /// Nullable, so a plug-in with no creation date passes null through both directions of the
        /// copy.
        /// </summary>
        public DateTime? CreationDateUtc
        {
            get
            {
                return GetValue<DateTime?>(CreationDateUtcProperty);
            }
            set
            {
                SetValue(CreationDateUtcProperty, value);
            }
        }

        /// <summary>
        /// Copied from the plug-in and written back by Save without change. This class does not
        /// fill it in itself.
        /// </summary>
        public string CreatedBy
        {
            get
            {
                return GetValue<string>(CreatedByProperty);
            }
            set
            {
                SetValue(CreatedByProperty, value);
            }
        }

        /// <summary>
        /// Copied in and written back unchanged. It is a string separate from CreationDateUtc, and
        /// nothing here keeps the two consistent.
        /// </summary>
        public string CreatedOn
        {
            get
            {
                return GetValue<string>(CreatedOnProperty);
            }
            set
            {
                SetValue(CreatedOnProperty, value);
            }
        }

        /// <summary>
        /// Nullable; Save writes back whatever value this holds. This class does not set it to the
        /// time of the save.
        /// </summary>
        public DateTime? LastSaveDateUtc
        {
            get
            {
                return GetValue<DateTime?>(LastSaveDateUtcProperty);
            }
            set
            {
                SetValue(LastSaveDateUtcProperty, value);
            }
        }

        /// <summary>
        /// Round-tripped unchanged. Save does not stamp it with anything.
        /// </summary>
        public string LastSavedBy
        {
            get
            {
                return GetValue<string>(LastSavedByProperty);
            }
            set
            {
                SetValue(LastSavedByProperty, value);
            }
        }

        /// <summary>
        /// Round-tripped unchanged, like LastSavedBy and LastSaveDateUtc.
        /// </summary>
        public string LastSavedOn
        {
            get
            {
                return GetValue<string>(LastSavedOnProperty);
            }
            set
            {
                SetValue(LastSavedOnProperty, value);
            }
        }

        /// <summary>
        /// Copied in and written back as it stands. Save in this class does not increment it, so
        /// two saves write the same count.
        /// </summary>
        public int SaveCount
        {
            get
            {
                return GetValue<int>(SaveCountProperty);
            }
            set
            {
                SetValue(SaveCountProperty, value);
            }
        }

        /// <summary>
        /// Nullable, so a plug-in can carry no level at all. Null is copied through in both
        /// directions.
        /// </summary>
        public int? CompressionLevel
        {
            get
            {
                return GetValue<int?>(CompressionLevelProperty);
            }
            set
            {
                SetValue(CompressionLevelProperty, value);
            }
        }

        /// <summary>
        /// A string, copied to and from the plug-in as it stands. No version format is checked
        /// here.
        /// </summary>
        public string Version
        {
            get
            {
                return GetValue<string>(VersionProperty);
            }
            set
            {
                SetValue(VersionProperty, value);
            }
        }

        /// <summary>
        /// Text of the plug-in's own release notes, saved back by Save. It is unrelated to
        /// ReleaseNotesCommand, which opens the product's notes.
        /// </summary>
        public string ReleaseNotes
        {
            get
            {
                return GetValue<string>(ReleaseNotesProperty);
            }
            set
            {
                SetValue(ReleaseNotesProperty, value);
            }
        }

        /// <summary>
        /// Round-tripped author field. Save assigns it to Plugin.AuthorName.
        /// </summary>
        public string AuthorName
        {
            get
            {
                return GetValue<string>(AuthorNameProperty);
            }
            set
            {
                SetValue(AuthorNameProperty, value);
            }
        }

        /// <summary>
        /// Round-tripped unchanged. No address format is checked in this class.
        /// </summary>
        public string AuthorEmailAddress
        {
            get
            {
                return GetValue<string>(AuthorEmailAddressProperty);
            }
            set
            {
                SetValue(AuthorEmailAddressProperty, value);
            }
        }

        /// <summary>
        /// Round-tripped unchanged by the constructor and Save.
        /// </summary>
        public string AuthorCompanyName
        {
            get
            {
                return GetValue<string>(AuthorCompanyNameProperty);
            }
            set
            {
                SetValue(AuthorCompanyNameProperty, value);
            }
        }

        /// <summary>
        /// Round-tripped unchanged. No address format is checked in this class.
        /// </summary>
        public string SupportEmailAddress
        {
            get
            {
                return GetValue<string>(SupportEmailAddressProperty);
            }
            set
            {
                SetValue(SupportEmailAddressProperty, value);
            }
        }

        /// <summary>
        /// Round-tripped as a plain string. It is not opened or checked here.
        /// </summary>
        public string SupportWebsite
        {
            get
            {
                return GetValue<string>(SupportWebsiteProperty);
            }
            set
            {
                SetValue(SupportWebsiteProperty, value);
            }
        }

        /// <summary>
        /// Round-tripped unchanged by the constructor and Save.
        /// </summary>
        public string SupportConditions
        {
            get
            {
                return GetValue<string>(SupportConditionsProperty);
            }
            set
            {
                SetValue(SupportConditionsProperty, value);
            }
        }

        /// <summary>
        /// Round-tripped unchanged by the constructor and Save.
        /// </summary>
        public string Copyright
        {
            get
            {
                return GetValue<string>(CopyrightProperty);
            }
            set
            {
                SetValue(CopyrightProperty, value);
            }
        }

        /// <summary>
        /// Holds the object taken from plugin.Requirements in the constructor. Save assigns the
        /// current value back to Plugin.Requirements.
        /// </summary>
        public PluginRequirements Requirements
        {
            get
            {
                return GetValue<PluginRequirements>(RequirementsProperty);
            }
            set
            {
                SetValue(RequirementsProperty, value);
            }
        }

        /// <summary>
        /// An ObservableCollection, so a bound list can follow additions and removals. Save assigns
        /// the current collection back to Plugin.Scripts.
        /// </summary>
        public ObservableCollection<PluginScript> Scripts
        {
            get
            {
                return GetValue<ObservableCollection<PluginScript>>(ScriptsProperty);
            }
            set
            {
                SetValue(ScriptsProperty, value);
            }
        }


        /// <summary>
        /// Round-tripped unchanged by the constructor and Save.
        /// </summary>
        public string Instructions
        {
            get
            {
                return GetValue<string>(InstructionsProperty);
            }
            set
            {
                SetValue(InstructionsProperty, value);
            }
        }

        /// <summary>
        /// Reads and writes only its own dependency property. It is not touched by the constructor
        /// or by Save.
        /// </summary>
        public List<PluginScript> PluginScripts
        {
            get
            {
                return GetValue<List<PluginScript>>(PluginScriptsProperty);
            }
            set
            {
                SetValue(PluginScriptsProperty, value);
            }
        }

        /// <summary>
        /// The object being edited. Save mutates it in place before persisting it, so any holder of
        /// the same reference sees the edited values once Save has run.
        /// </summary>
        public Plugin Plugin
        {
            get
            {
                return GetValue<Plugin>(PluginProperty);
            }
            set
            {
                SetValue(PluginProperty, value);
            }
        }

        /// <summary>
        /// Logs, copies twenty-four fields back onto Plugin, writes it as JSON to
        /// Plugin.FileNamePath and then calls Close(true). The copy comes before the write, so if
        /// SaveAsJson throws, the in-memory Plugin already holds the edited values. In that case
        /// Close is skipped and the dialog stays open after the error is reported.
        /// </summary>
        private void Save()
        {
            try
            {
                // Written before the copy below, so it names the plug-in as it was. Renaming 'Old'
                // to 'New' logs Save plug-in 'Old'.
                Draritix.Basics.DraritixTrace.WriteLine(owner, executionOptions,
                    $"Save plug-in '{Plugin.Name}'.", "itgenevm019", loggingLevel: Draritix.Basics.LoggingLevel.Debug);

                // These assignments must cover the same fields as the constructor's copy, in any
                // order. A field left out here would show edits that are never saved.
                Plugin.Name = Name;
                Plugin.Documentation = Documentation;
                Plugin.Instructions = Instructions;
                Plugin.SortingOrder = SortingOrder;
                Plugin.AuthorCompanyName = AuthorCompanyName;
                Plugin.AuthorEmailAddress = AuthorEmailAddress;
                Plugin.AuthorName = AuthorName;
                Plugin.CompressionLevel = CompressionLevel;
                Plugin.Copyright = Copyright;
                Plugin.CreatedBy = CreatedBy;
                Plugin.CreatedOn = CreatedOn;
                Plugin.CreationDateUtc = CreationDateUtc;
                Plugin.LastSaveDateUtc = LastSaveDateUtc;
                Plugin.LastSavedBy = LastSavedBy;
                Plugin.LastSavedOn = LastSavedOn;
                Plugin.PublicationDateUtc = PublicationDateUtc;
                Plugin.ReleaseNotes = ReleaseNotes;
                Plugin.Requirements = Requirements;
                Plugin.SaveCount = SaveCount;
                Plugin.Scripts = Scripts;
                Plugin.SupportConditions = SupportConditions;
                Plugin.SupportEmailAddress = SupportEmailAddress;
                Plugin.SupportWebsite = SupportWebsite;
                Plugin.Version = Version;

                // The destination is the path already stored on the plug-in, not one chosen in
                // this dialog.
                string fileNamePath = Plugin.FileNamePath;

                Plugin.SaveAsJson(owner, executionOptions, fileNamePath);

                // Reached only after SaveAsJson returns without throwing.
                Close(true);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
            }
        }

        private void EditPluginScripts()
        {
        }

        private void EditPluginRequirements()
        {
        }

        #endregion

        #region Commands

        /// <summary>
        /// Bound to Save. SaveVisibility is always set to Visible, so this command is offered
        /// whatever the privilege checks return.
        /// </summary>
        public RelayCommand SaveCommand
        {
            get
            {
                return GetValue<RelayCommand>(SaveCommandProperty);
            }
            set
            {
                SetValue(SaveCommandProperty, value);
            }
        }

        /// <summary>
        /// Holds the command the constructor binds to EditPluginScripts.
        /// EditPluginScriptsVisibility is always Visible.
        /// </summary>
        public RelayCommand EditPluginScriptsCommand
        {
            get
            {
                return GetValue<RelayCommand>(EditPluginScriptsCommandProperty);
            }
            set
            {
                SetValue(EditPluginScriptsCommandProperty, value);
            }
        }

        /// <summary>
        /// Holds the command the constructor binds to EditPluginRequirements. No visibility
        /// property in this class is paired with it.
        /// </summary>
        public RelayCommand EditPluginRequirementsCommand
        {
            get
            {
                return GetValue<RelayCommand>(EditPluginRequirementsCommandProperty);
            }
            set
            {
                SetValue(EditPluginRequirementsCommandProperty, value);
            }
        }

        /// <summary>
        /// Always set to Visible by SetupPrivileges. Assigning through this setter later overrides
        /// that.
        /// </summary>
        public Visibility SaveVisibility
        {
            get
            {
                return GetValue<Visibility>(SaveVisibilityProperty);
            }
            set
            {
                SetValue(SaveVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Always set to Visible by SetupPrivileges.
        /// </summary>
        public Visibility EditPluginScriptsVisibility
        {
            get
            {
                return GetValue<Visibility>(EditPluginScriptsVisibilityProperty);
            }
            set
            {
                SetValue(EditPluginScriptsVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Collapsed unless the about privilege check passes in SetupPrivileges. A later assignment
        /// here replaces that result.
        /// </summary>
        public Visibility AboutVisibility
        {
            get
            {
                return GetValue<Visibility>(AboutVisibilityProperty);
            }
            set
            {
                SetValue(AboutVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Always set to Visible by SetupPrivileges.
        /// </summary>
        public Visibility CloseVisibility
        {
            get
            {
                return GetValue<Visibility>(CloseVisibilityProperty);
            }
            set
            {
                SetValue(CloseVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Follows IsUserPrivilegedDiagnostics, evaluated once during construction.
        /// </summary>
        public Visibility DiagnosticsVisibility
        {
            get
            {
                return GetValue<Visibility>(DiagnosticsVisibilityProperty);
            }
            set
            {
                SetValue(DiagnosticsVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Always Visible. The individual help entries have their own visibilities, which may be
        /// Collapsed.
        /// </summary>
        public Visibility HelpSplitButtonVisibility
        {
            get
            {
                return GetValue<Visibility>(HelpSplitButtonVisibilityProperty);
            }
            set
            {
                SetValue(HelpSplitButtonVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Follows the help privilege check made in SetupPrivileges.
        /// </summary>
        public Visibility HelpVisibility
        {
            get
            {
                return GetValue<Visibility>(HelpVisibilityProperty);
            }
            set
            {
                SetValue(HelpVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Follows IsUserPrivilegedVisitForums, evaluated once during construction.
        /// </summary>
        public Visibility VisitForumsVisibility
        {
            get
            {
                return GetValue<Visibility>(VisitForumsVisibilityProperty);
            }
            set
            {
                SetValue(VisitForumsVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Follows IsUserPrivilegedOnlineAssistance, evaluated once during construction.
        /// </summary>
        public Visibility OnlineAssistanceVisibility
        {
            get
            {
                return GetValue<Visibility>(OnlineAssistanceVisibilityProperty);
            }
            set
            {
                SetValue(OnlineAssistanceVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Governs ReleaseNotesCommand's control, not the ReleaseNotes text field. It follows the
        /// release-notes privilege check.
        /// </summary>
        public Visibility ReleaseNotesVisibility
        {
            get
            {
                return GetValue<Visibility>(ReleaseNotesVisibilityProperty);
            }
            set
            {
                SetValue(ReleaseNotesVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Governs DraritixWebsiteCommand's control and follows the website privilege check made in
        /// SetupPrivileges.
        /// </summary>
        public Visibility WebsiteVisibility
        {
            get
            {
                return GetValue<Visibility>(WebsiteVisibilityProperty);
            }
            set
            {
                SetValue(WebsiteVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Follows the feedback privilege check made in SetupPrivileges.
        /// </summary>
        public Visibility SendFeedbackVisibility
        {
            get
            {
                return GetValue<Visibility>(SendFeedbackVisibilityProperty);
            }
            set
            {
                SetValue(SendFeedbackVisibilityProperty, value);
            }
        }

        #endregion
    }
}
