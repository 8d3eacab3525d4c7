/*
 * Backs a window for editing one plug-in script parameter. The constructor checks its three inputs
 * and copies the parameter's five text fields into bindable dependency properties. It then creates
 * the commands and sets the visibility of the window's buttons. The view edits only those copies.
 * Save alone writes them back into the parameter object and closes the window, so leaving the
 * window another way leaves the parameter as it was. Visibility is fixed once at construction,
 * from constant values and user privilege checks. Each help-menu command forwards to a shared
 * utility and sends any failure to a common error handler.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// All state lives in dependency properties read and written through GetValue and SetValue, so
    /// WPF bindings see every change without separate change notification.
    /// </summary>
    public class EditParameterViewModel : RuntimeViewModelBase
    {
        public EditParameterViewModel(
                    GlobalState                 owner
            ,       ExecutionOptions            executionOptions
            ,       Plugin                      plugin
            ,       PluginScript                pluginScript
            ,       PluginParameter             parameter
            )
        : base(owner, executionOptions)
        {
            // The checks run in argument order, so when several arguments are null the reported
            // error names the plugin first. Plugin is already assigned before the script check,
            // but a throw means the half-built instance never reaches the caller.
            if(plugin == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenevm009", $"Plugin is null.");
            }

            Plugin = plugin;

            if(pluginScript == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenevm010", $"Plugin script is null.");
            }

            PluginScript = pluginScript;

            if(parameter == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenevm011", $"Plugin script parameter is null.");
            }

            Parameter = parameter;

            // These are working copies. The view binds to them, and the parameter object keeps its
            // old values until Save copies them back, so closing without saving needs no undo
            // step.
            Code               = parameter.Code;
            DotnetDataType     = parameter.DotnetDataType;
            Description        = parameter.Description;
            Documentation      = parameter.Documentation;
            DefaultValue       = parameter.DefaultValue;

            // The title is built once from the parameter's code as it was on entry, so editing
            // Code in the window does not change the title.
            Title = GenericUIHelper.FormatWindowTitle(owner, executionOptions, parameter.Code);

            // Every command except Save ignores its argument and runs a Show method that catches
            // its own exceptions. Save has no such handler, so an exception raised while saving
            // escapes to whatever invoked the command.
            SaveCommand = new RelayCommand(SaveCommandExecution);
            HelpCommand           = new RelayCommand(cmd => ShowHelp());
            DiagnosticsCommand    = new RelayCommand(cmd => ShowDiagnostics());
            AboutCommand          = new RelayCommand(cmd => ShowAbout());
            OnlineAssistanceCommand = new RelayCommand(cmd => ShowOnlineAssistance());
            DraritixWebsiteCommand = new RelayCommand(cmd => ShowDraritixWebsite());
            ReleaseNotesCommand = new RelayCommand(cmd => ShowReleaseNotes());
            SendFeedbackCommand = new RelayCommand(cmd => ShowSendFeedback());

            // This must run after the base constructor has stored the owner and options, because
            // the privilege checks pass them on. Until it runs, every Visibility property holds
            // its registered default, Visible.
            EvaluateEnabledCommands();
        }

        /// <summary>
        /// Builds a table from property to flag and maps true to Visible and false to Collapsed,
        /// which also removes the element from layout. Four entries are always true and seven come
        /// from privilege checks. For example, a user lacking the about privilege gets
        /// AboutVisibility set to Collapsed while SaveVisibility stays Visible. The table is a
        /// dictionary built by a collection initializer, which throws ArgumentException on a
        /// repeated key, so each property may be listed only once.
        /// </summary>
        private void EvaluateEnabledCommands()
        {
            foreach (KeyValuePair<DependencyProperty, bool> dependencyPropertyValuePair in
                     new Dictionary<DependencyProperty, bool>
                     {
                         { SaveVisibilityProperty             , true }
                         , { EditParametersVisibilityProperty , true }
                         , { AboutVisibilityProperty
                            , UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_about")
                           }
                         , { CloseVisibilityProperty          , true }
                         , { DiagnosticsVisibilityProperty
                             , UtilityBase.Current.IsUserPrivilegedDiagnostics(owner, executionOptions)
                           }
                         , { HelpSplitButtonVisibilityProperty, true }
                         , { HelpVisibilityProperty
                             , UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_help")
                           }
                         , { OnlineAssistanceVisibilityProperty
                             , UtilityBase.Current.IsUserPrivilegedOnlineAssistance(owner, executionOptions)
                           }
                         , { ReleaseNotesVisibilityProperty
                            ,  UtilityBase.Current.IsUserPrivileged(owner, executionOptions
                                                                , "fenladex_release_notes"
                                                                   )
                           }
                         , { WebsiteVisibilityProperty
                           , UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_open_web_site")
                           }
                         , { SendFeedbackVisibilityProperty
                           , UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_feedback")
                           }
                     })
            {
                if(dependencyPropertyValuePair.Value)
                {
                    SetValue(dependencyPropertyValuePair.Key, Visibility.Visible);
                }
                else
                {
                    SetValue(dependencyPropertyValuePair.Key, Visibility.Collapsed);
                }
            }
        }

        /// <summary>
        /// This is a plain wrapper over the dependency property. WPF bindings read and write the
        /// property directly rather than through these accessors, so logic added to a getter or
        /// setter here would be skipped whenever a binding is used.
        /// </summary>
        public RelayCommand OnlineAssistanceCommand
        {
            get { return (RelayCommand)GetValue(OnlineAssistanceCommandProperty); }
            set { SetValue(OnlineAssistanceCommandProperty, value); }
        }

        public RelayCommand DraritixWebsiteCommand
        {
            get { return (RelayCommand)GetValue(DraritixWebsiteCommandProperty); }
            set { SetValue(DraritixWebsiteCommandProperty, value); }
        }

        public RelayCommand ReleaseNotesCommand
        {
            get { return (RelayCommand)GetValue(ReleaseNotesCommandProperty); }
            set { SetValue(ReleaseNotesCommandProperty, value); }
        }

        public RelayCommand SendFeedbackCommand
        {
            get { return (RelayCommand)GetValue(SendFeedbackCommandProperty); }
            set { SetValue(SendFeedbackCommandProperty, value); }
        }

        public RelayCommand AboutCommand
        {
            get { return (RelayCommand)GetValue(AboutCommandProperty); }
            set { SetValue(AboutCommandProperty, value); }
        }

        public RelayCommand HelpCommand
        {
            get { return (RelayCommand)GetValue(HelpCommandProperty); }
            set { SetValue(HelpCommandProperty, value); }
        }

        public RelayCommand DiagnosticsCommand
        {
            get { return (RelayCommand)GetValue(DiagnosticsCommandProperty); }
            set { SetValue(DiagnosticsCommandProperty, value); }
        }

        /// <summary>
        /// Each Show method has the same shape: one call into a shared helper, with any exception
        /// passed to the common handler (null as its third argument) instead of being rethrown. A
        /// failing menu action therefore reports its error and leaves the window usable.
        /// </summary>
        private void ShowHelp()
        {
            try
            {
                UtilityBase.Current.OpenHelp(owner, executionOptions);
            }
            catch (System.Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
            }
        }

        private void ShowDiagnostics()
        {
            try
            {
                // Diagnostics and feedback go through GenericUIHelper.UserInteraction, while help,
                // about, assistance, website and release notes go through UtilityBase.Current.
                GenericUIHelper.UserInteraction.ShowDiagnosticsDialog(owner, executionOptions);
            }
            catch (System.Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
            }
        }

        private void ShowAbout()
        {
            try
            {
                UtilityBase.Current.ShowAboutDialog(owner, executionOptions);
            }
            catch (System.Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
            }
        }

        private void ShowOnlineAssistance()
        {
            try
            {
                UtilityBase.Current.RequestOnlineAssistance(owner, executionOptions);
            }
            catch (System.Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
            }
        }

        private void ShowDraritixWebsite()
        {
            try
            {
                UtilityBase.Current.OpenDraritixWebsite(owner, executionOptions);
            }
            catch (System.Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
            }
        }

        private void ShowReleaseNotes()
        {
            try
            {
                // The release notes to open are chosen by this literal key, not by the plugin or
                // script being edited, so every parameter shows the same notes.
                UtilityBase.Current.OpenReleaseNotes(owner, executionOptions, "draritix-runtime");
            }
            catch (System.Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
            }
        }

        private void ShowSendFeedback()
        {
            try
            {
                GenericUIHelper.UserInteraction.ShowFeedbackDialog(owner, executionOptions);
            }
            catch (System.Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
            }
        }

        /// <summary>
        /// Code is the editable copy; the parameter's own Code changes only in Save. Without
        /// metadata the default would be null, but the constructor sets it from the parameter
        /// before the window can show it.
        /// </summary>
        public string Code
        {
            get { return (string)GetValue(CodeProperty); }
            set { SetValue(CodeProperty, value); }
        }

        public string DotnetDataType
        {
            get { return (string)GetValue(DotnetDataTypeProperty); }
            set { SetValue(DotnetDataTypeProperty, value); }
        }

        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        public string Documentation
        {
            get { return (string)GetValue(DocumentationProperty); }
            set { SetValue(DocumentationProperty, value); }
        }

        public string DefaultValue
        {
            get { return (string)GetValue(DefaultValueProperty); }
            set { SetValue(DefaultValueProperty, value); }
        }

        /// <summary>
        /// Parameter, Plugin and PluginScript hold the objects given to the constructor. Save
        /// writes the edited fields into Parameter, and the trace in EditScriptArguments reads
        /// PluginScript.Name.
        /// </summary>
        public PluginParameter Parameter
        {
            get { return (PluginParameter)GetValue(ParameterProperty); }
            set { SetValue(ParameterProperty, value); }
        }

        public Plugin Plugin
        {
            get { return (Plugin)GetValue(PluginProperty); }
            set { SetValue(PluginProperty, value); }
        }

        public PluginScript PluginScript
        {
            get { return (PluginScript)GetValue(PluginScriptProperty); }
            set { SetValue(PluginScriptProperty, value); }
        }

        /// <summary>
        /// Logs first, reading Parameter.Code before it is overwritten. A rename from "A" to "B" is
        /// therefore logged as saving "A". It then copies all five fields and calls Close with
        /// true. The catch only rethrows, so a failure before Close leaves the window open,
        /// possibly with some fields already copied into the parameter.
        /// </summary>
        private void Save()
        {
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions
                                        , "Save plug-in script parameter '" + Parameter.Code + "'."
                                        , "itgenevm015"
                                        , null, null, null, null
                                        , LoggingLevel.Info
                                        );

                Parameter.Code         = Code;
                Parameter.DotnetDataType = DotnetDataType;
                Parameter.Description = Description;
                Parameter.Documentation = Documentation;
                Parameter.DefaultValue = DefaultValue;

                Close(true);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Only writes an info trace naming the plug-in script; it changes no properties and opens
        /// nothing.
        /// </summary>
        private void EditScriptArguments()
        {
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions
                                        , "Edit plug-in script parameters for '" + PluginScript.Name + "'."
                                        , "itgenevm016"
                                        , null, null, null, null
                                        , LoggingLevel.Info
                                        );
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Bound by the view to the save button. It is set once in the constructor to a command
        /// that calls Save.
        /// </summary>
        public RelayCommand SaveCommand
        {
            get { return (RelayCommand)GetValue(SaveCommandProperty); }
            set { SetValue(SaveCommandProperty, value); }
        }

        /// <summary>
        /// These properties are registered without metadata. The defaults are therefore null for
        /// reference types and Visible for Visibility (its zero value), and no change callback or
        /// validation runs when a value is set.
        /// </summary>
        public static readonly DependencyProperty PluginProperty =
                DependencyProperty.Register("Plugin", typeof(Plugin), typeof(EditParameterViewModel));

        public static readonly DependencyProperty PluginScriptProperty =
                DependencyProperty.Register("PluginScript", typeof(PluginScript), typeof(EditParameterViewModel));

        public static readonly DependencyProperty ParameterProperty =
                DependencyProperty.Register("Parameter", typeof(PluginParameter), typeof(EditParameterViewModel));

        public static readonly DependencyProperty CodeProperty =
                DependencyProperty.Register("Code", typeof(string), typeof(EditParameterViewModel));

        public static readonly DependencyProperty DotnetDataTypeProperty =
                DependencyProperty.Register("DotnetDataType", typeof(string), typeof(EditParameterViewModel));

        public static readonly DependencyProperty DescriptionProperty =
                DependencyProperty.Register("Description", typeof(string), typeof(EditParameterViewModel));

        public static readonly DependencyProperty DocumentationProperty =
                DependencyProperty.Register("Documentation", typeof(string), typeof(EditParameterViewModel));

        public static readonly DependencyProperty DefaultValueProperty =
                DependencyProperty.Register("DefaultValue", typeof(string), typeof(EditParameterViewModel));


        /// <summary>
        /// Command properties are typed RelayCommand, so the getters cast straight to that type and
        /// a binding that stored another command type there would fail at the cast.
        /// </summary>
        public static readonly DependencyProperty SaveCommandProperty =
                DependencyProperty.Register("SaveCommand", typeof(RelayCommand), typeof(EditParameterViewModel));

        public static readonly DependencyProperty CloseCommandProperty =
                DependencyProperty.Register("CloseCommand", typeof(RelayCommand), typeof(EditParameterViewModel));

        public static readonly DependencyProperty HelpCommandProperty =
                DependencyProperty.Register("HelpCommand", typeof(RelayCommand), typeof(EditParameterViewModel));

        public static readonly DependencyProperty DiagnosticsCommandProperty =
                DependencyProperty.Register("DiagnosticsCommand", typeof(RelayCommand)
                                               , typeof(EditParameterViewModel));

        public static readonly DependencyProperty AboutCommandProperty =
                DependencyProperty.Register("AboutCommand", typeof(RelayCommand), typeof(EditParameterViewModel));

        public static readonly DependencyProperty OnlineAssistanceCommandProperty =
                DependencyProperty.Register("OnlineAssistanceCommand", typeof(RelayCommand)
                                               , typeof(EditParameterViewModel));

        public static readonly DependencyProperty DraritixWebsiteCommandProperty =
                DependencyProperty.Register("DraritixWebsiteCommand", typeof(RelayCommand)
                                               , typeof(EditParameterViewModel));

        public static readonly DependencyProperty ReleaseNotesCommandProperty =
                DependencyProperty.Register("ReleaseNotesCommand", typeof(RelayCommand)
                                               , typeof(EditParameterViewModel));

        public static readonly DependencyProperty SendFeedbackCommandProperty =
                DependencyProperty.Register("SendFeedbackCommand", typeof(RelayCommand)
                                               , typeof(EditParameterViewModel));

        /// <summary>
        /// Only EvaluateEnabledCommands in the constructor fills these visibility properties, so a
        /// privilege granted or removed after the window opens is not reflected until a new view
        /// model is built.
        /// </summary>
        public static readonly DependencyProperty SaveVisibilityProperty =
                DependencyProperty.Register("SaveVisibility", typeof(Visibility)
                                               , typeof(EditParameterViewModel));

        public static readonly DependencyProperty EditParametersVisibilityProperty =
                DependencyProperty.Register("EditParametersVisibility", typeof(Visibility)
                                               , typeof(EditParameterViewModel));

        public static readonly DependencyProperty AboutVisibilityProperty =
                DependencyProperty.Register("AboutVisibility", typeof(Visibility)
                                               , typeof(EditParameterViewModel));

        public static readonly DependencyProperty CloseVisibilityProperty =
                DependencyProperty.Register("CloseVisibility", typeof(Visibility)
                                               , typeof(EditParameterViewModel));

        public static readonly DependencyProperty DiagnosticsVisibilityProperty =
                DependencyProperty.Register("DiagnosticsVisibility", typeof(Visibility)
                                               , typeof(EditParameterViewModel));

        public static readonly DependencyProperty HelpSplitButtonVisibilityProperty =
                DependencyProperty.Register("HelpSplitButtonVisibility", typeof(Visibility)
                                               , typeof(EditParameterViewModel));

        public static readonly DependencyProperty HelpVisibilityProperty =
                DependencyProperty.Register("HelpVisibility", typeof(Visibility)
                                               , typeof(EditParameterViewModel));

        public static readonly DependencyProperty OnlineAssistanceVisibilityProperty =
                DependencyProperty.Register("OnlineAssistanceVisibility", typeof(Visibility)
                                               , typeof(EditParameterViewModel));

        public static readonly DependencyProperty ReleaseNotesVisibilityProperty =
                DependencyProperty.Register("ReleaseNotesVisibility", typeof(Visibility)
                                               , typeof(EditParameterViewModel));

        public static readonly DependencyProperty WebsiteVisibilityProperty =
                DependencyProperty.Register("WebsiteVisibility", typeof(Visibility)
                                               , typeof(EditParameterViewModel));

        public static readonly DependencyProperty SendFeedbackVisibilityProperty =
                DependencyProperty.Register("SendFeedbackVisibility", typeof(Visibility)
                                               , typeof(EditParameterViewModel));

        /// <summary>
        /// The view binds button visibility to these; assigning one directly overrides the
        /// privilege-based value set at construction.
        /// </summary>
        public Visibility SaveVisibility
        {
            get { return (Visibility)GetValue(SaveVisibilityProperty); }
            set { SetValue(SaveVisibilityProperty, value); }
        }

        public Visibility EditParametersVisibility
        {
            get { return (Visibility)GetValue(EditParametersVisibilityProperty); }
            set { SetValue(EditParametersVisibilityProperty, value); }
        }

        public Visibility AboutVisibility
        {
            get { return (Visibility)GetValue(AboutVisibilityProperty); }
            set { SetValue(AboutVisibilityProperty, value); }
        }

        public Visibility CloseVisibility
        {
            get { return (Visibility)GetValue(CloseVisibilityProperty); }
            set { SetValue(CloseVisibilityProperty, value); }
        }

        public Visibility DiagnosticsVisibility
        {
            get { return (Visibility)GetValue(DiagnosticsVisibilityProperty); }
            set { SetValue(DiagnosticsVisibilityProperty, value); }
        }

        public Visibility HelpSplitButtonVisibility
        {
            get { return (Visibility)GetValue(HelpSplitButtonVisibilityProperty); }
            set { SetValue(HelpSplitButtonVisibilityProperty, value); }
        }

        public Visibility HelpVisibility
        {
            get { return (Visibility)GetValue(HelpVisibilityProperty); }
            set { SetValue(HelpVisibilityProperty, value); }
        }

        public Visibility OnlineAssistanceVisibility
        {
            get { return (Visibility)GetValue(OnlineAssistanceVisibilityProperty); }
            set { SetValue(OnlineAssistanceVisibilityProperty, value); }
        }

        public Visibility ReleaseNotesVisibility
        {
            get { return (Visibility)GetValue(ReleaseNotesVisibilityProperty); }
            set { SetValue(ReleaseNotesVisibilityProperty, value); }
        }

        public Visibility WebsiteVisibility
        {
            get { return (Visibility)GetValue(WebsiteVisibilityProperty); }
            set { SetValue(WebsiteVisibilityProperty, value); }
        }

        public Visibility SendFeedbackVisibility
        {
            get { return (Visibility)GetValue(SendFeedbackVisibilityProperty); }
            set { SetValue(SendFeedbackVisibilityProperty, value); }
        }

        /// <summary>
        /// Adapts RelayCommand's object-argument delegate to Save; the command argument is ignored.
        /// </summary>
        private void SaveCommandExecution(object obj)
        {
            Save();
        }
    }
}
