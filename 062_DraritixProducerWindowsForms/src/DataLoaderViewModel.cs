/*
 * Backs a WPF data loader window that holds a source, a transformation and a target, lets the user
 * edit each one through modal dialogs, and saves or loads all three together as one indented JSON
 * .idl file. All state lives in dependency properties. Setting Source, Transformation or Target
 * fires a static change handler that rebuilds the matching display label and re-queries
 * RunCommand, which can execute only when all three are non-null. HasChanged tracks unsaved edits:
 * the Change commands set it, Open, Save and Reset clear it, and New checks it before discarding
 * anything. Menu visibilities come from privilege and licence checks in SetPrivileges, which runs
 * at construction and again after connecting or disconnecting. Command bodies catch their
 * exceptions and pass them to ApplicationErrorHelper.HandleUnexpectedException.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.Data.Windows;
using Draritix.Producer.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Model of the transformation data.
    /// </summary>
    public class DataLoaderViewModel : DataLoaderViewModelBase, IPartitionViewModel
    {
        #region Dependency properties

        /// <summary>
        /// Holds the path of the file last opened or saved. It has no CLR wrapper property:
        /// GetFileName and SetFileName are its only accessors here. A null or empty value makes
        /// Save ask for a file name even when saveAs is false.
        /// </summary>
        public static readonly DependencyProperty FileNameProperty =
            DependencyProperty.Register("GetFileName", typeof(string), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        /// <summary>
        /// Unsaved-edit flag, false until set. ChangeSource, ChangeTransformation and ChangeTarget
        /// set it. Open, a successful Save and Reset clear it. New offers to save while it is true.
        /// </summary>
        public static readonly DependencyProperty HasChangedProperty =
            DependencyProperty.Register("HasChanged", typeof(bool), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        /// <summary>
        /// The command properties are all filled in by the constructor. Their metadata gives no
        /// default, so each reads null until then.
        /// </summary>
        public static readonly DependencyProperty NewCommandProperty =
            DependencyProperty.Register("NewCommand", typeof(RelayCommand), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty OpenCommandProperty =
            DependencyProperty.Register("OpenCommand", typeof(RelayCommand), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty SaveCommandProperty =
            DependencyProperty.Register("SaveCommand", typeof(RelayCommand), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty SaveAsCommandProperty =
            DependencyProperty.Register("SaveAsCommand", typeof(RelayCommand), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty HelpCommandProperty =
            DependencyProperty.Register("HelpCommand", typeof(RelayCommand), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty DiagnosticsCommandProperty =
            DependencyProperty.Register("DiagnosticsCommand", typeof(RelayCommand), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty KeychainCommandProperty =
            DependencyProperty.Register("KeychainCommand", typeof(RelayCommand), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty AboutCommandProperty =
            DependencyProperty.Register("AboutCommand", typeof(RelayCommand), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty ConnectCommandProperty =
            DependencyProperty.Register("ConnectCommand", typeof(RelayCommand), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty SettingsCommandProperty =
            DependencyProperty.Register("SettingsCommand", typeof(RelayCommand), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty DisconnectCommandProperty =
            DependencyProperty.Register("DisconnectCommand", typeof(RelayCommand), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        /// <summary>
        /// The visibility properties also get no default in their metadata, so each starts as
        /// Visibility.Visible, the enum's zero value. It stays that way until something writes it.
        /// SetPrivileges writes the ones listed in its table.
        /// </summary>
        public static readonly DependencyProperty QueryToolVisibilityProperty =
            DependencyProperty.Register("QueryToolVisibility", typeof(Visibility), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty AboutVisibilityProperty =
            DependencyProperty.Register("AboutVisibility", typeof(Visibility), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty CloseVisibilityProperty =
            DependencyProperty.Register("CloseVisibility", typeof(Visibility), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty DiagnosticsVisibilityProperty =
            DependencyProperty.Register("DiagnosticsVisibility", typeof(Visibility), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty KeychainVisibilityProperty =
            DependencyProperty.Register("KeychainVisibility", typeof(Visibility), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty DisconnectVisibilityProperty =
            DependencyProperty.Register("DisconnectVisibility", typeof(Visibility), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty HelpSplitButtonVisibilityProperty =
            DependencyProperty.Register("HelpSplitButtonVisibility", typeof(Visibility), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty LicenseVisibilityProperty =
            DependencyProperty.Register("LicenseVisibility", typeof(Visibility), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty LogOnVisibilityProperty =
            DependencyProperty.Register("LogOnVisibility", typeof(Visibility), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty HelpVisibilityProperty =
            DependencyProperty.Register("HelpVisibility", typeof(Visibility), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty NewVisibilityProperty =
            DependencyProperty.Register("NewVisibility", typeof(Visibility), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty OpenVisibilityProperty =
            DependencyProperty.Register("OpenVisibility", typeof(Visibility), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty OnlineAssistanceVisibilityProperty =
            DependencyProperty.Register("OnlineAssistanceVisibility", typeof(Visibility), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty VisitForumsVisibilityProperty =
            DependencyProperty.Register("VisitForumsVisibility", typeof(Visibility), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty PartitionsVisibilityProperty =
            DependencyProperty.Register("PartitionsVisibility", typeof(Visibility), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty LogOnSplitButtonVisibilityProperty =
            DependencyProperty.Register("LogOnSplitButtonVisibility", typeof(Visibility), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty ReleaseNotesVisibilityProperty =
            DependencyProperty.Register("ReleaseNotesVisibility", typeof(Visibility), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty SaveAsVisibilityProperty =
            DependencyProperty.Register("SaveAsVisibility", typeof(Visibility), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty RunVisibilityProperty =
            DependencyProperty.Register("RunVisibility", typeof(Visibility), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty SaveVisibilityProperty =
            DependencyProperty.Register("SaveVisibility", typeof(Visibility), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty SettingsVisibilityProperty =
            DependencyProperty.Register("SettingsVisibility", typeof(Visibility), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty PreferencesVisibilityProperty =
            DependencyProperty.Register("PreferencesVisibility", typeof(Visibility), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty WebsiteVisibilityProperty =
            DependencyProperty.Register("WebsiteVisibility", typeof(Visibility), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty SendFeedbackVisibilityProperty =
            DependencyProperty.Register("SendFeedbackVisibility", typeof(Visibility), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty PartitionsCommandProperty =
            DependencyProperty.Register("PartitionsCommand", typeof(RelayCommand), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty PreferencesCommandProperty =
            DependencyProperty.Register("PreferencesCommand", typeof(RelayCommand), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty QueryToolCommandProperty =
            DependencyProperty.Register("QueryToolCommand", typeof(RelayCommand), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty OnlineAssistanceCommandProperty =
            DependencyProperty.Register("OnlineAssistanceCommand", typeof(RelayCommand), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty VisitForumsCommandProperty =
            DependencyProperty.Register("VisitForumsCommand", typeof(RelayCommand), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty DraritixWebsiteCommandProperty =
            DependencyProperty.Register("DraritixWebsiteCommand", typeof(RelayCommand), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty ReleaseNotesCommandProperty =
            DependencyProperty.Register("ReleaseNotesCommand", typeof(RelayCommand), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty SendFeedbackCommandProperty =
            DependencyProperty.Register("SendFeedbackCommand", typeof(RelayCommand), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty LicenseCommandProperty =
           DependencyProperty.Register("LicenseCommand", typeof(RelayCommand), typeof(DataLoaderViewModel),
                                       new PropertyMetadata());

        public static readonly DependencyProperty RunCommandProperty =
            DependencyProperty.Register("RunCommand", typeof(RelayCommand), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty ChangeSourceCommandProperty =
            DependencyProperty.Register("ChangeSourceCommand", typeof(RelayCommand), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty ChangeTransformationCommandProperty =
            DependencyProperty.Register("ChangeTransformationCommand", typeof(RelayCommand), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty ChangeTargetCommandProperty =
            DependencyProperty.Register("ChangeTargetCommand", typeof(RelayCommand), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        /// <summary>
        /// Display text for the source. The constructor sets it to the bracketed prompt and
        /// Source_PropertyChanged rewrites it. Run hands it to the run view model along with the
        /// source itself.
        /// </summary>
        public static readonly DependencyProperty SourceLabelProperty =
            DependencyProperty.Register("SourceLabel", typeof(string), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        /// <summary>
        /// The change callback makes each effective change of Source rebuild SourceLabel and
        /// re-query RunCommand. The default null keeps Run disabled.
        /// </summary>
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(DataSourceInfo), typeof(DataLoaderViewModel),
                                        new PropertyMetadata(null,
                                            new PropertyChangedCallback(Source_PropertyChanged)));

        /// <summary>
        /// Same arrangement as Source: each effective change rebuilds TransformationLabel and
        /// re-queries RunCommand.
        /// </summary>
        public static readonly DependencyProperty TransformationProperty =
            DependencyProperty.Register("Transformation", typeof(TransformationInfo), typeof(DataLoaderViewModel),
                                        new PropertyMetadata(null,
                                            new PropertyChangedCallback(Transformation_PropertyChanged)));

        public static readonly DependencyProperty TransformationLabelProperty =
            DependencyProperty.Register("TransformationLabel", typeof(string), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        public static readonly DependencyProperty TargetLabelProperty =
            DependencyProperty.Register("TargetLabel", typeof(string), typeof(DataLoaderViewModel),
                                        new PropertyMetadata());

        /// <summary>
        /// Same arrangement as Source, rebuilding TargetLabel and re-querying RunCommand.
        /// </summary>
        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.Register("Target", typeof(DataSourceInfo), typeof(DataLoaderViewModel),
                                        new PropertyMetadata(null,
                                            new PropertyChangedCallback(Target_PropertyChanged)));

        #endregion Dependency properties

        #region Handlers

        /// <summary>
        /// WPF calls this static callback with the object whose Source changed. The as-cast and
        /// null test mean any other DependencyObject is ignored. The new value is read back through
        /// the Source property rather than from e.NewValue.
        /// </summary>
        private static void Source_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DataLoaderViewModel dataLoaderViewModel = d as DataLoaderViewModel;

            if (dataLoaderViewModel != null)
            {
                // Exceptions are reported here instead of propagating through SetValue, so the
                // assignment that triggered the callback does not fail because of a label problem.
                try
                {
                    // A null source resets the label to the "select source" prompt in brackets. For
                    // a non-null source the label falls back in order: the source's own label, then its
                    // table name, then a fixed text for a SQL statement, then the "select source"
                    // prompt in brackets.
                    if (dataLoaderViewModel.Source != null)
                    {
                        // Example: a source with no Label but TableName "dbo.Orders" shows
                        // "dbo.Orders". A source with only an SQL statement shows the translated
                        // SQL-statement text without brackets.
                        dataLoaderViewModel.SourceLabel =
                            !string.IsNullOrEmpty(dataLoaderViewModel.Source.Label)
                                ? dataLoaderViewModel.Source.Label
                                : !string.IsNullOrEmpty(dataLoaderViewModel.Source.TableName)
                                    ? dataLoaderViewModel.Source.TableName
                                    : !string.IsNullOrEmpty(dataLoaderViewModel.Source.SqlStatement)
                                        ? DataContext.Current.Translations.fenladex_sql_statement
                                        : $"({DataContext.Current.Translations.fenladex_select_source})";
                    }
                    else
                        dataLoaderViewModel.SourceLabel = $"({DataContext.Current.Translations.fenladex_select_source})";

                    // Run's can-execute test reads Source, so bound controls must be told to ask
                    // again. Because RunCommand is dereferenced here, Source must not change
                    // before the constructor has created RunCommand. Otherwise this line throws
                    // and the catch below reports it.
                    dataLoaderViewModel.RunCommand.UpdateCanExecuteState();
                }
                catch (Exception exception)
                {
                    ApplicationErrorHelper.HandleUnexpectedException(dataLoaderViewModel.Owner,
                                                                     dataLoaderViewModel.ExecutionOptions,
                                                                     null, exception);
                }
            }
        }

        /// <summary>
        /// Builds TransformationLabel from the transformation's own label or, failing that, from
        /// its column count, then refreshes Run's enabled state.
        /// </summary>
        private static void Transformation_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DataLoaderViewModel dataLoaderViewModel = d as DataLoaderViewModel;

            if (dataLoaderViewModel != null)
            {
                try
                {
                    if (dataLoaderViewModel.Transformation != null)
                    {
                        // Example with an empty Label: 3 columns use the plural template formatted
                        // with 3, and 1 column uses the singular template. 0 columns also use the
                        // plural one. A null Columns list gives the bracketed "select mapping"
                        // prompt.
                        string columnLabel = dataLoaderViewModel.Transformation.Columns != null
                            ? dataLoaderViewModel.Transformation.Columns.Count == 1
                                ? $"{DataContext.Current.Translations.fenladex_cnt_column_par1.FormatSafe(dataLoaderViewModel.Transformation.Columns.Count)}"
                                : $"{DataContext.Current.Translations.fenladex_cnt_columns_par1.FormatSafe(dataLoaderViewModel.Transformation.Columns.Count)}"
                            : $"({DataContext.Current.Translations.fenladex_select_mapping})";

                        // A non-empty Label takes precedence over the column-count text.
                        dataLoaderViewModel.TransformationLabel =
                            !string.IsNullOrEmpty(dataLoaderViewModel.Transformation.Label)
                                ? dataLoaderViewModel.Transformation.Label
                                : columnLabel;
                    }
                    else
                        dataLoaderViewModel.TransformationLabel = $"({DataContext.Current.Translations.fenladex_select_mapping})";

                    // Run needs a non-null Transformation too, so its state is re-queried after
                    // every change here.
                    dataLoaderViewModel.RunCommand.UpdateCanExecuteState();
                }
                catch (Exception exception)
                {
                    ApplicationErrorHelper.HandleUnexpectedException(dataLoaderViewModel.Owner,
                                                                     dataLoaderViewModel.ExecutionOptions,
                                                                     null, exception);
                }
            }
        }

        /// <summary>
        /// Mirrors Source_PropertyChanged for the target. The fallback order is the same (label,
        /// table name, SQL-statement text, bracketed prompt), but it uses the "select target"
        /// prompt.
        /// </summary>
        private static void Target_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DataLoaderViewModel dataLoaderViewModel = d as DataLoaderViewModel;

            if (dataLoaderViewModel != null)
            {
                try
                {
                    if (dataLoaderViewModel.Target != null)
                    {
                        // Example: a target with no Label and TableName "stage.Customers" shows
                        // "stage.Customers". A target with neither table name nor SQL statement
                        // shows the bracketed select-target prompt.
                        dataLoaderViewModel.TargetLabel =
                            !string.IsNullOrEmpty(dataLoaderViewModel.Target.Label)
                                ? dataLoaderViewModel.Target.Label
                                : !string.IsNullOrEmpty(dataLoaderViewModel.Target.TableName)
                                    ? dataLoaderViewModel.Target.TableName
                                    : !string.IsNullOrEmpty(dataLoaderViewModel.Target.SqlStatement)
                                        ? DataContext.Current.Translations.fenladex_sql_statement
                                        : $"({DataContext.Current.Translations.fenladex_select_target})";
                    }
                    else
                        dataLoaderViewModel.TargetLabel = $"({DataContext.Current.Translations.fenladex_select_target})";

                    dataLoaderViewModel.RunCommand.UpdateCanExecuteState();
                }
                catch (Exception exception)
                {
                    ApplicationErrorHelper.HandleUnexpectedException(dataLoaderViewModel.Owner,
                                                                     dataLoaderViewModel.ExecutionOptions,
                                                                     null, exception);
                }
            }
        }

        #endregion Handlers

        #region Constructor

        /// <summary>
        /// Creates every command first, then the three label prompts, then the visibilities. The
        /// owner and executionOptions arguments are captured by several command lambdas and handed
        /// to their methods, where they hide the fields of the same names.
        /// </summary>
        public DataLoaderViewModel(GlobalState owner, ExecutionOptions executionOptions)
            : base(owner, executionOptions)
        {
            HelpCommand = new RelayCommand(a => OpenHelp());

            DiagnosticsCommand = new RelayCommand(a => OpenDiagnostics());
            KeychainCommand = new RelayCommand(a => OpenKeychain());

            NewCommand = new RelayCommand(a => New());
            OpenCommand = new RelayCommand(a => Open());
            // Both Save commands call Save. false reuses the stored file name when one exists, and
            // true always shows the save dialog.
            SaveCommand = new RelayCommand(a => Save(false));
            SaveAsCommand = new RelayCommand(a => Save(true));

            AboutCommand = new RelayCommand(a => ShowAboutDialog(owner, executionOptions));
            ConnectCommand = new RelayCommand(a => Connect());
            SettingsCommand = new RelayCommand(a => OpenSettings());
            DisconnectCommand = new RelayCommand(a => Disconnect());

            PartitionsCommand = new RelayCommand(a => { });

            PreferencesCommand = new RelayCommand(a => OpenPreferences());
            // QueryTool, VisitForums, About and the three Change commands receive the
            // constructor's owner and options. Most other handlers build fresh minimal options on
            // each call.
            QueryToolCommand = new RelayCommand(a => OpenQueryTool(owner, executionOptions));

            OnlineAssistanceCommand = new RelayCommand(a => OpenOnlineAssistance());
            VisitForumsCommand = new RelayCommand(a => VisitForums(owner, executionOptions));
            DraritixWebsiteCommand = new RelayCommand(a => OpenDraritixWebsite());
            ReleaseNotesCommand = new RelayCommand(a => OpenReleaseNotes());

            SendFeedbackCommand = new RelayCommand(a => OpenSendFeedback());

            LicenseCommand = new RelayCommand(a => OpenLicense());

            // Run can execute only when Source, Transformation and Target are all set. The
            // predicate is evaluated again whenever UpdateCanExecuteState is called, which the
            // three change handlers do after each change.
            RunCommand = new RelayCommand
                (a => Run(), a =>
                                    Source != null &&
                                    Transformation != null &&
                                    Target != null);

            ChangeSourceCommand = new RelayCommand(a => ChangeSource(owner, executionOptions));
            ChangeTransformationCommand = new RelayCommand(a => ChangeTransformation(owner, executionOptions));
            ChangeTargetCommand = new RelayCommand(a => ChangeTarget(owner, executionOptions));

            // The labels start as the bracketed prompts, e.g. "(" plus the translated
            // select-source text plus ")". These match what the handlers write for a null part.
            // Setting them here is needed because the properties start at null and no change
            // callback runs for that default.
            SourceLabel =
                $"({DataContext.Current.Translations.fenladex_select_source})";
            TransformationLabel =
                $"({DataContext.Current.Translations.fenladex_select_mapping})";
            TargetLabel =
                $"({DataContext.Current.Translations.fenladex_select_target})";

            // Runs last, once every command exists. It only writes visibility properties, which
            // have no change callbacks.
            SetPrivileges();
        }

        /// <summary>
        /// Maps each visibility property to a bool, then writes Visible for true and Collapsed for
        /// false, so hidden entries also take no layout space. Entries fixed at true are always
        /// shown. The others come from privilege checks, and the query tool additionally needs its
        /// module licensed. Connect, Disconnect and ForceConnectionLabelReset call this again, so
        /// the visibilities follow the current connection.
        /// </summary>
        private void SetPrivileges()
        {
            // Most methods in this class follow this pattern: fresh minimal options per call, with
            // the method's or action's name as the last argument, and the same options used for
            // error reporting.
            ExecutionOptions minimalExecutionOptions =
                ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "SetPrivileges");

            // Each key may appear only once. A duplicate in this collection initializer throws
            // ArgumentException, and in the constructor that exception is not caught.
            Dictionary<DependencyProperty, bool> visibilityProperties = new Dictionary<DependencyProperty, bool>
            {
                {QueryToolVisibilityProperty, UtilityBase.Current.IsUserPrivileged(owner, minimalExecutionOptions, "fenladex_querytool") &&
                        Draritix.Basics.LicenseUtility.IsModuleLicensed(owner, minimalExecutionOptions, "ProdDraritixQueryTool")},
                {AboutVisibilityProperty, UtilityBase.Current.IsUserPrivileged(owner, minimalExecutionOptions, "fenladex_about")},
                {CloseVisibilityProperty, true},
                {DiagnosticsVisibilityProperty, UtilityBase.Current.IsUserPrivilegedDiagnostics(owner, minimalExecutionOptions)},
                {DisconnectVisibilityProperty, UtilityBase.Current.IsUserPrivileged(owner, minimalExecutionOptions, "fenladex_disconnect")},
                {HelpSplitButtonVisibilityProperty, true},
                {HelpVisibilityProperty, UtilityBase.Current.IsUserPrivileged(owner, minimalExecutionOptions, "fenladex_help")},
                {LicenseVisibilityProperty, UtilityBase.Current.IsUserPrivileged(owner, minimalExecutionOptions, "fenladex_license")},
                {LogOnSplitButtonVisibilityProperty, true},
                {LogOnVisibilityProperty, UtilityBase.Current.IsUserPrivileged(owner, minimalExecutionOptions, "fenladex_connect")},
                {NewVisibilityProperty, true},
                {OnlineAssistanceVisibilityProperty, UtilityBase.Current.IsUserPrivilegedOnlineAssistance(owner, minimalExecutionOptions)},
                {VisitForumsVisibilityProperty, UtilityBase.Current.IsUserPrivilegedVisitForums(owner, minimalExecutionOptions)},
                {OpenVisibilityProperty, true},
                {PartitionsVisibilityProperty, true},
                {PreferencesVisibilityProperty, UtilityBase.Current.IsUserPrivileged(owner, minimalExecutionOptions, "fenladex_preferences")},
                {ReleaseNotesVisibilityProperty, UtilityBase.Current.IsUserPrivileged(owner, minimalExecutionOptions, "fenladex_release_notes")},
                {RunVisibilityProperty, true},
                {SaveAsVisibilityProperty, true},
                {SaveVisibilityProperty, true},
                {SendFeedbackVisibilityProperty, UtilityBase.Current.IsUserPrivileged(owner, minimalExecutionOptions, "fenladex_feedback")},
                {SettingsVisibilityProperty, UtilityBase.Current.IsUserPrivileged(owner, minimalExecutionOptions, "fenladex_configuration")},
                {WebsiteVisibilityProperty, UtilityBase.Current.IsUserPrivileged(owner, minimalExecutionOptions, "fenladex_open_web_site")}
            };

            foreach (var visibilityProperty in visibilityProperties)
            {
                if (visibilityProperty.Value)
                    SetValue(visibilityProperty.Key, Visibility.Visible);
                else
                    SetValue(visibilityProperty.Key, Visibility.Collapsed);
            }
        }

        #endregion Constructor

        #region Commands

        /// <summary>
        /// Passes null for the last two arguments of the request, and reports a failure with the
        /// same minimal options the request used.
        /// </summary>
        private void OpenOnlineAssistance()
        {
            ExecutionOptions minimalExecutionOptions =
                ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "RequestOnlineAssistance");

            try
            {
                UtilityBase.Current.RequestOnlineAssistance(owner, minimalExecutionOptions, null, null);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, minimalExecutionOptions,
                                                                 null, exception);
            }
        }

        /// <summary>
        /// Asks Product for the community forum address for "Draritix Data Loader" and opens it.
        /// Errors are reported with the Owner property and the options captured by the constructor.
        /// </summary>
        private void VisitForums(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                string communityForumUrl = Draritix.Basics.Product.GetCommunityForumsUrl(owner, executionOptions, "Draritix Data Loader");

                UtilityBase.Current.OpenUrl(owner, executionOptions, communityForumUrl);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, exception);
            }
        }

        /// <summary>
        /// Repeats the privilege and licence test that decides QueryToolVisibility. When that test
        /// fails, invoking the command opens nothing and only writes a warning trace.
        /// </summary>
        private void OpenQueryTool(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                if (UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_querytool") &&
                    Draritix.Basics.LicenseUtility.IsModuleLicensed(owner, executionOptions, "ProdDraritixQueryTool"))
                {
                    UtilityBase.Current.OpenQueryTool(owner, executionOptions);
                }
                else
                {
                    DraritixTrace.WriteLine(owner, executionOptions, "Query Tool not licensed or no privileges on fenladex_querytool.", "itgendll002", null, null, null, null, LoggingLevel.Warning);
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, exception);
            }
        }

        /// <summary>
        /// This and the next five Open methods share one shape: build minimal options, make one
        /// call, and report any exception with those same options.
        /// </summary>
        private void OpenPreferences()
        {
            ExecutionOptions minimalExecutionOptions =
                ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "OpenPreferences");

            try
            {
                UtilityBase.Current.OpenPreferencesDialog(owner, minimalExecutionOptions);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, minimalExecutionOptions,
                                                                 null, exception);
            }
        }

        private void OpenHelp()
        {
            ExecutionOptions minimalExecutionOptions =
                ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "OpenHelp");

            try
            {
                UtilityBase.Current.OpenHelp(owner, minimalExecutionOptions, null, null);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, minimalExecutionOptions,
                                                                 null, exception);
            }
        }

        private void OpenDiagnostics()
        {
            ExecutionOptions minimalExecutionOptions =
                ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "OpenDiagnostics");

            try
            {
                GenericUIHelper.UserInteraction.ShowDiagnosticsDialog(owner, minimalExecutionOptions);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, minimalExecutionOptions,
                                                                 null, exception);
            }
        }

        private void OpenKeychain()
        {
            ExecutionOptions minimalExecutionOptions =
                ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "OpenKeychain");

            try
            {
                GenericUIHelper.UserInteraction.ShowKeychainDialog(owner, minimalExecutionOptions);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, minimalExecutionOptions,
                                                                 null, exception);
            }
        }

        private void OpenDraritixWebsite()
        {
            ExecutionOptions minimalExecutionOptions =
                ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "OpenDraritixWebsite");

            try
            {
                UtilityBase.Current.OpenDraritixWebsite(owner, minimalExecutionOptions);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, minimalExecutionOptions,
                                                                 null, exception);
            }
        }

        private void OpenReleaseNotes()
        {
            ExecutionOptions minimalExecutionOptions =
                ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "OpenReleaseNotes");

            try
            {
                // The fixed "draritix-data-loader" text is passed as written to the release notes
                // call.
                UtilityBase.Current.OpenReleaseNotes(owner, minimalExecutionOptions, "draritix-data-loader");
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, minimalExecutionOptions,
                                                                 null, exception);
            }
        }

        /// <summary>
        /// Unlike the methods above, uses the instance's executionOptions field both for the dialog
        /// and for error reporting.
        /// </summary>
        private void OpenLicense()
        {
            try
            {
                GenericUIHelper.UserInteraction.ShowLicenseDialog(owner, executionOptions, null, null);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, exception);
            }
        }

        /// <summary>
        /// Also uses the instance's executionOptions field rather than fresh minimal options.
        /// </summary>
        private void OpenSendFeedback()
        {
            try
            {
                GenericUIHelper.UserInteraction.ShowFeedbackDialog(owner, executionOptions);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions,
                                                                 null, exception);
            }
        }

        /// <summary>
        /// Decides whether the current parts can be discarded. With HasChanged false it resets at
        /// once. Otherwise a Yes/No/Cancel box offers to save. Yes saves and resets only if
        /// HasChanged comes back false. No has no case, falls out of the switch and resets without
        /// saving. Cancel, which the box also returns when closed, leaves everything as it is.
        /// </summary>
        private void New()
        {
            ExecutionOptions minimalExecutionOptions =
                ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "New");

            try
            {
                if (HasChanged)
                {
                    // The question uses the translated save-before-close text, and the application
                    // name as the title.
                    MessageBoxResult messageBoxResult = MessageBox.Show(DataContext.Current.Translations.fenladex_save_before_close_edit, ApplicationHelper.GetApplicationName(owner, minimalExecutionOptions),
                                                                        MessageBoxButton.YesNoCancel,
                                                                        MessageBoxImage.Question);

                    switch (messageBoxResult)
                    {
                        case MessageBoxResult.Yes:
                            // If the save dialog is cancelled or the write fails, the changes
                            // stay unsaved and nothing is reset.
                            Save(false);
                            if (HasChanged)
                                return;
                            break;

                        case MessageBoxResult.Cancel:
                            return;
                    }
                }

                // Reached only when nothing was unsaved, after a save that cleared HasChanged, or
                // after No.
                Reset();
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, minimalExecutionOptions,
                                                                 null, exception);
            }
        }

        /// <summary>
        /// Clearing the three parts fires their change handlers, which refresh the Run state. The
        /// handlers also reset the labels to their prompts.
        /// </summary>
        private void Reset()
        {
            // Even the reset builds its own minimal options, used only if clearing a part throws.
            ExecutionOptions minimalExecutionOptions =
                ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "Reset");

            try
            {
                Source = null;
                Transformation = null;
                Target = null;
                // HasChanged is cleared last, after the three handlers have run. A throw in one of
                // the assignments above skips this line, leaving the flag as it was.
                HasChanged = false;
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, minimalExecutionOptions,
                                                                 null, exception);
            }
        }

        /// <summary>
        /// Shows a file dialog limited to .idl files, reads the chosen file as text and
        /// deserializes it with Json.NET into a LoaderFile. Source, Transformation and Target are
        /// assigned in that order, and each assignment runs its change handler, so the labels and
        /// Run's state follow the loaded file.
        /// </summary>
        private void Open()
        {
            ExecutionOptions minimalExecutionOptions =
                ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "Open");

            try
            {
                Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog
                {
                    Filter = "Data Loader File (*.idl)|*.idl"
                };

                // ShowDialog returns bool?. Only an explicit true counts, so a cancelled or closed
                // dialog leaves the model untouched.
                if (dlg.ShowDialog() == true)
                {
                    string fileName = dlg.FileName;

                    string fileContents =
                        FileBasicUtility.ReadAllTextFromFile(owner, minimalExecutionOptions, fileName);

                    // Malformed JSON throws here, before any part is assigned, and the catch
                    // reports it with the model unchanged. Content that deserializes to null, such
                    // as the literal null, skips the assignments below.
                    LoaderFile loaderFile =
                        JsonConvert.DeserializeObject<LoaderFile>(fileContents);

                    if (loaderFile != null)
                    {
                        Source = loaderFile.Source;
                        Transformation = loaderFile.Transformation;
                        Target = loaderFile.Target;
                    }

                    // The path is recorded, and HasChanged cleared, whether or not the content
                    // produced a LoaderFile.
                    SetFileName(owner, minimalExecutionOptions, fileName);

                    HasChanged = false;
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, minimalExecutionOptions,
                                                                 null, exception);
            }
        }

        /// <summary>
        /// Writes Source, Transformation and Target as one indented JSON document. The save dialog
        /// appears when saveAs is true or no file name is held yet. Cancelling it returns with
        /// HasChanged untouched, which New relies on to abandon its reset.
        /// </summary>
        private void Save(bool saveAs)
        {
            ExecutionOptions minimalExecutionOptions =
                ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "Save");

            try
            {
                string fileName;

                if (saveAs ||
                    string.IsNullOrEmpty(GetFileName()))
                {
                    // The dialog is obtained from UtilityBase with a fixed text argument. Its
                    // filter is then replaced so only .idl files are offered.
                    Microsoft.Win32.SaveFileDialog dlg = UtilityBase.Current.GetWpfSaveFileDialog("data-loader-save");
                    dlg.Filter = "Data Loader File (*.idl)|*.idl";

                    if (dlg.ShowDialog() == true)
                        fileName = dlg.FileName;
                    else
                        return;
                }
                else
                {
                    fileName = GetFileName();
                }

                // Under Json.NET's default settings null parts are written as JSON nulls, so a
                // file can hold an incomplete setup. Open assigns those nulls back, which keeps
                // Run disabled.
                string loaderFileContents =
                    JsonConvert.SerializeObject(
                                                new LoaderFile
                                                {
                                                    Source = Source,
                                                    Transformation = Transformation,
                                                    Target = Target
                                                },
                                                Formatting.Indented
                                               );

                // The write must succeed before the file name is stored and HasChanged cleared. If
                // it throws, both steps are skipped and the edits stay marked as unsaved.
                FileBasicUtility.WriteAllTextToFile(owner, minimalExecutionOptions, fileName, loaderFileContents, false, null, false, 3, 250, 100);

                // Besides storing the path, SetFileName records it on the connection manager.
                SetFileName(owner, minimalExecutionOptions, fileName);

                HasChanged = false;
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, minimalExecutionOptions,
                                                                 null, exception);
            }
        }

        /// <summary>
        /// Checks the connection, passing true as the third argument. Whether or not the check
        /// succeeded, the connection label and visibilities are then refreshed. The finally block
        /// has its own try, so a failure there is also reported instead of escaping the command.
        /// </summary>
        private void Connect()
        {
            try
            {
                UtilityBase.Current.CheckConnection(owner, executionOptions, true);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions,
                                                                 null, exception);
            }
            finally
            {
                try
                {
                    SetConnectionLabel();
                    SetPrivileges();
                }
                catch (Exception exception)
                {
                    ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions,
                                                                     null, exception);
                }
            }
        }

        private void OpenSettings()
        {
            ExecutionOptions minimalExecutionOptions =
                ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "OpenSettings");

            try
            {
                UtilityBase.Current.OpenConfigurationDialog(owner, minimalExecutionOptions);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, minimalExecutionOptions,
                                                                 null, exception);
            }
        }

        /// <summary>
        /// Same structure as Connect, with DisconnectConnection in place of the check. The label
        /// and visibilities are refreshed even when disconnecting fails.
        /// </summary>
        private void Disconnect()
        {
            try
            {
                UtilityBase.Current.DisconnectConnection(owner, executionOptions);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions,
                                                                 null, exception);
            }
            finally
            {
                try
                {
                    SetConnectionLabel();
                    SetPrivileges();
                }
                catch (Exception exception)
                {
                    ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions,
                                                                     null, exception);
                }
            }
        }

        /// <summary>
        /// Forces reset of the connection label and the privileges.
        /// </summary>
        internal void ForceConnectionLabelReset()
        {
            // There is no error handling here, unlike in Connect and Disconnect. Exceptions reach
            // the caller, and if SetConnectionLabel throws, SetPrivileges does not run.
            SetConnectionLabel();
            SetPrivileges();
        }


        /// <summary>
        /// Uses the owner and options captured by the constructor, and reports errors with the
        /// Owner property.
        /// </summary>
        private void ShowAboutDialog(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                UtilityBase.Current.ShowAboutDialog(owner, executionOptions);
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions,
                                                                 null, exception);
            }
        }

        /// <summary>
        /// Opens a modal RunTransformationWindow over a new RunTransformationViewModel that
        /// receives the three parts and their current labels. The method does not test the parts
        /// itself. Through the command it only runs when RunCommand's predicate has found all three
        /// set.
        /// </summary>
        private void Run()
        {
            ExecutionOptions minimalExecutionOptions =
                ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, "Run");

            try
            {
                // The using block disposes the run view model once ShowDialog returns, so the
                // window must not keep using it after it closes.
                using (var dataLoaderViewModel =
                        new RunTransformationViewModel(Owner, minimalExecutionOptions,
                            Source == null ? null : Source,
                            SourceLabel,
                            Transformation == null ? null : Transformation,
                            TransformationLabel,
                            Target == null ? null : Target,
                            TargetLabel))
                {
                    RunTransformationWindow editDataSourceWindow =
                        new RunTransformationWindow(Owner, minimalExecutionOptions, dataLoaderViewModel);

                    editDataSourceWindow.ShowDialog();
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, minimalExecutionOptions,
                                                                 null, exception);
            }
        }

        /// <summary>
        /// Opens the data source dialog with the current Source. Only a dialog result of true
        /// replaces Source with a newly built DataSourceInfo, which updates the label and Run
        /// state, sets HasChanged and sends a preload hint. HasChanged becomes true on any accepted
        /// dialog, even one where nothing was edited.
        /// </summary>
        private void ChangeSource(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                // Apart from passing Source, only the flag arguments (true, true, null) differ
                // from ChangeTarget's construction of the same model (false, null, true).
                DataSourceViewModel dataSourceModel =
                    new DataSourceViewModel(Owner, executionOptions, Source, true, true, null, null, null);

                DataSourceWindow editDataSourceWindow =
                    new DataSourceWindow(Owner, executionOptions, dataSourceModel);

                if (editDataSourceWindow.ShowDialog() == true)
                {
                    Source = dataSourceModel.ConstructDataSourceInfo();

                    HasChanged = true;

                    // Runs after Source has been stored, and reads the value back through the
                    // property.
                    AnnounceSource(owner, executionOptions, Source);
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions,
                                                                 null, exception);
            }
        }

        /// <summary>
        /// Turns the chosen source table into a preemptive load hint for the connection manager's
        /// preloader. Null sources, sources without a table name and sources with an SQL statement
        /// are skipped. Any exception is written as a debug trace and goes no further, so a failed
        /// hint does not reach ChangeSource's error handler.
        /// </summary>
        private static void AnnounceSource(GlobalState owner, ExecutionOptions executionOptions, DataSourceInfo source)
        {
            try
            {
                if (source == null ||
                    string.IsNullOrWhiteSpace(source.TableName) ||
                    !string.IsNullOrWhiteSpace(source.SqlStatement))
                {
                    // Nothing to hint.

                    return;
                }

               // The table name is split on dots and read from the right. "sales.dbo.Orders" gives
               // database "sales", schema "dbo" and "Orders" as the catalog element. "Orders"
               // alone leaves schema and database null. With four or more parts, those left of the
               // last three are dropped.
               string[] elements = source.TableName.Split('.');
               string catalogElementName = elements[elements.Length - 1];
               string schemaElementName = elements.Length >= 2 ? elements[elements.Length - 2] : null;
               string databaseElementName = elements.Length >= 3 ? elements[elements.Length - 3] : null;

               // Only exactly one partition narrows the hint. ["p1"] gives partition "p1" with
               // scope One. A null array, an empty array or ["p1","p2"] give no partition and
               // scope All.
               string sourcePartition =
                   source.Partitions != null && source.Partitions.Length == 1
                       ? source.Partitions[0]
                       : null;

               PreemptiveLoadPartitionScope preemptiveLoadPartitionScope =
                   sourcePartition == null
                       ? PreemptiveLoadPartitionScope.All
                       : PreemptiveLoadPartitionScope.One;

               // The connection manager comes from DataContext with the options passed in, and it
               // also supplies the preloader below.
               ConnectionManager connectionManager
                   = DataContext.Current.GetConnectionManager(owner, executionOptions);

               PreemptiveLoadHint hint =
                new PreemptiveLoadHint(owner, executionOptions,
                    databaseElementName,
                    schemaElementName,
                    catalogElementName,
                    sourcePartition,
                    preemptiveLoadPartitionScope,
                    900,
                    null,
                    "the source table chosen in the loader",
                    source.DataContainerAlias
                );

               PreemptiveLoader preemptiveLoader
                   = connectionManager.GetPreemptiveLoader(owner, executionOptions);

               preemptiveLoader.Hint(owner, executionOptions, hint);
            }
            catch (Exception exception)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Announcing the source table of the loader failed with: {exception}.", "itgendll004", null, null, null, null, LoggingLevel.Debug);
            }
        }

        /// <summary>
        /// The mapping dialog model receives the current Source and Target along with the
        /// Transformation to edit. After an accepted dialog, the rebuilt TransformationInfo
        /// replaces Transformation and HasChanged becomes true. No preload hint is sent.
        /// </summary>
        private void ChangeTransformation(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                MapColumnsTransformationViewModel transformationModel =
                    new MapColumnsTransformationViewModel(Owner, executionOptions, Transformation, Source, Target);

                MapColumnsTransformationWindow editTransformationWindow =
                    new MapColumnsTransformationWindow(Owner, executionOptions, transformationModel);

                if (editTransformationWindow.ShowDialog() == true)
                {
                    Transformation = transformationModel.ConstructTransformationInfo();

                    HasChanged = true;
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions,
                                                                 null, exception);
            }
        }

        /// <summary>
        /// Works like ChangeSource but for Target. Only an accepted dialog changes anything, and
        /// nothing is announced to the preloader.
        /// </summary>
        private void ChangeTarget(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                DataSourceViewModel dataSourceModel =
                    new DataSourceViewModel(Owner, executionOptions, Target, false, null, true, null, null);

                DataSourceWindow editDataSourceWindow =
                    new DataSourceWindow(Owner, executionOptions, dataSourceModel);

                if (editDataSourceWindow.ShowDialog() == true)
                {
                    Target = dataSourceModel.ConstructDataSourceInfo();

                    HasChanged = true;
                }
            }
            catch (Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions,
                                                                 null, exception);
            }
        }

        #endregion Commands

        #region Properties

        /// <summary>
        /// Returns null until a file has been opened or saved, because the property has no default.
        /// Save treats null and empty alike.
        /// </summary>
        public string GetFileName()
        {
            return (string)GetValue(FileNameProperty);
        }

        /// <summary>
        /// A method rather than a property setter because it needs owner and options. Besides
        /// storing the path, it sets it as LastUsedGuiAction on the connection manager from
        /// DataContext.
        /// </summary>
        public void SetFileName(GlobalState owner, ExecutionOptions executionOptions, string value)
        {
            SetValue(FileNameProperty, value);
            DataContext.Current.GetConnectionManager(owner, executionOptions).LastUsedGuiAction = value;
        }

        /// <summary>
        /// Has no change callback, so setting it updates neither the labels nor Run.
        /// </summary>
        public bool HasChanged
        {
            get { return (bool)GetValue(HasChangedProperty); }
            set { SetValue(HasChangedProperty, value); }
        }

        public RelayCommand ChangeSourceCommand
        {
            get { return (RelayCommand)GetValue(ChangeSourceCommandProperty); }
            set { SetValue(ChangeSourceCommandProperty, value); }
        }

        public RelayCommand ChangeTransformationCommand
        {
            get { return (RelayCommand)GetValue(ChangeTransformationCommandProperty); }
            set { SetValue(ChangeTransformationCommandProperty, value); }
        }

        public RelayCommand ChangeTargetCommand
        {
            get { return (RelayCommand)GetValue(ChangeTargetCommandProperty); }
            set { SetValue(ChangeTargetCommandProperty, value); }
        }

        /// <summary>
        /// Setting this runs Source_PropertyChanged whenever the value actually changes. Assigning
        /// the same reference again does nothing further.
        /// </summary>
        public DataSourceInfo Source
        {
            get { return (DataSourceInfo)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public string SourceLabel
        {
            get { return (string)GetValue(SourceLabelProperty); }
            set { SetValue(SourceLabelProperty, value); }
        }

        public TransformationInfo Transformation
        {
            get { return (TransformationInfo)GetValue(TransformationProperty); }
            set { SetValue(TransformationProperty, value); }
        }

        public string TransformationLabel
        {
            get { return (string)GetValue(TransformationLabelProperty); }
            set { SetValue(TransformationLabelProperty, value); }
        }

        public DataSourceInfo Target
        {
            get { return (DataSourceInfo)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }

        public string TargetLabel
        {
            get { return (string)GetValue(TargetLabelProperty); }
            set { SetValue(TargetLabelProperty, value); }
        }

        /// <summary>
        /// Replacing this command after construction would drop the predicate the constructor gave
        /// it.
        /// </summary>
        public RelayCommand RunCommand
        {
            get { return (RelayCommand)GetValue(RunCommandProperty); }
            set { SetValue(RunCommandProperty, value);}
        }

        public RelayCommand ConnectCommand
        {
            get { return (RelayCommand)GetValue(ConnectCommandProperty); }
            set { SetValue(ConnectCommandProperty, value); }
        }

        public RelayCommand SettingsCommand
        {
            get { return (RelayCommand)GetValue(SettingsCommandProperty);}
            set { SetValue(SettingsCommandProperty, value); }
        }

        public RelayCommand DisconnectCommand
        {
            get { return (RelayCommand)GetValue(DisconnectCommandProperty); }
            set { SetValue(DisconnectCommandProperty, value); }
        }

        /// <summary>
        /// The visibility wrappers from here on are plain accessors. Their values come from
        /// SetPrivileges or from the registered default.
        /// </summary>
        public Visibility QueryToolVisibility
        {
            get { return (Visibility)GetValue(QueryToolVisibilityProperty); }
            set { SetValue(QueryToolVisibilityProperty, value); }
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

        public Visibility KeychainVisibility
        {
            get { return (Visibility)GetValue(KeychainVisibilityProperty); }
            set { SetValue(KeychainVisibilityProperty, value); }
        }

        public Visibility DisconnectVisibility
        {
            get { return (Visibility)GetValue(DisconnectVisibilityProperty); }
            set { SetValue(DisconnectVisibilityProperty, value); }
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

        public Visibility LicenseVisibility
        {
            get { return (Visibility)GetValue(LicenseVisibilityProperty); }
            set { SetValue(LicenseVisibilityProperty, value); }
        }

        public Visibility LogOnSplitButtonVisibility
        {
            get { return (Visibility)GetValue(LogOnSplitButtonVisibilityProperty); }
            set { SetValue(LogOnSplitButtonVisibilityProperty, value); }
        }

        public Visibility LogOnVisibility
        {
            get { return (Visibility)GetValue(LogOnVisibilityProperty); }
            set { SetValue(LogOnVisibilityProperty, value); }
        }

        public Visibility NewVisibility
        {
            get { return (Visibility)GetValue(NewVisibilityProperty); }
            set { SetValue(NewVisibilityProperty, value); }
        }

        public Visibility OnlineAssistanceVisibility
        {
            get { return (Visibility)GetValue(OnlineAssistanceVisibilityProperty); }
            set { SetValue(OnlineAssistanceVisibilityProperty, value); }
        }

        public Visibility VisitForumsVisibility
        {
            get { return (Visibility)GetValue(VisitForumsVisibilityProperty); }
            set { SetValue(VisitForumsVisibilityProperty, value); }
        }

        public Visibility OpenVisibility
        {
            get { return (Visibility)GetValue(OpenVisibilityProperty); }
            set { SetValue(OpenVisibilityProperty, value); }
        }

        public Visibility PartitionsVisibility
        {
            get { return (Visibility)GetValue(PartitionsVisibilityProperty); }
            set { SetValue(PartitionsVisibilityProperty, value); }
        }

        public Visibility PreferencesVisibility
        {
            get { return (Visibility)GetValue(PreferencesVisibilityProperty); }
            set { SetValue(PreferencesVisibilityProperty, value); }
        }

        public Visibility ReleaseNotesVisibility
        {
            get { return (Visibility)GetValue(ReleaseNotesVisibilityProperty); }
            set { SetValue(ReleaseNotesVisibilityProperty, value); }
        }

        public Visibility RunVisibility
        {
            get { return (Visibility)GetValue(RunVisibilityProperty); }
            set { SetValue(RunVisibilityProperty, value); }
        }

        public Visibility SaveAsVisibility
        {
            get { return (Visibility)GetValue(SaveAsVisibilityProperty); }
            set { SetValue(SaveAsVisibilityProperty, value); }
        }

        public Visibility SaveVisibility
        {
            get { return (Visibility)GetValue(SaveVisibilityProperty); }
            set { SetValue(SaveVisibilityProperty, value); }
        }

        public Visibility SendFeedbackVisibility
        {
            get { return (Visibility)GetValue(SendFeedbackVisibilityProperty); }
            set { SetValue(SendFeedbackVisibilityProperty, value); }
        }

        public Visibility SettingsVisibility
        {
            get { return (Visibility)GetValue(SettingsVisibilityProperty); }
            set { SetValue(SettingsVisibilityProperty, value); }
        }

        public Visibility WebsiteVisibility
        {
            get { return (Visibility)GetValue(WebsiteVisibilityProperty); }
            set { SetValue(WebsiteVisibilityProperty, value); }
        }

        public RelayCommand PartitionsCommand
        {
            get { return (RelayCommand)GetValue(PartitionsCommandProperty); }
            set { SetValue(PartitionsCommandProperty, value); }
        }

        public RelayCommand PreferencesCommand
        {
            get { return (RelayCommand)GetValue(PreferencesCommandProperty);}
            set { SetValue(PreferencesCommandProperty, value); }
        }

        public RelayCommand QueryToolCommand
        {
            get { return (RelayCommand)GetValue(QueryToolCommandProperty);}
            set { SetValue(QueryToolCommandProperty, value); }
        }

        public RelayCommand OnlineAssistanceCommand
        {
            get { return (RelayCommand)GetValue(OnlineAssistanceCommandProperty);}
            set { SetValue(OnlineAssistanceCommandProperty, value); }
        }

        public RelayCommand VisitForumsCommand
        {
            get { return (RelayCommand)GetValue(VisitForumsCommandProperty); }
            set { SetValue(VisitForumsCommandProperty, value); }
        }

        public RelayCommand DraritixWebsiteCommand
        {
            get { return (RelayCommand)GetValue(DraritixWebsiteCommandProperty); }
            set { SetValue(DraritixWebsiteCommandProperty, value); }
        }

        public RelayCommand ReleaseNotesCommand
        {
            get { return (RelayCommand)GetValue(ReleaseNotesCommandProperty);}
            set { SetValue(ReleaseNotesCommandProperty, value); }
        }

        public RelayCommand SendFeedbackCommand
        {
            get { return (RelayCommand)GetValue(SendFeedbackCommandProperty);}
            set { SetValue(SendFeedbackCommandProperty, value); }
        }

        public RelayCommand LicenseCommand
        {
            get { return (RelayCommand)GetValue(LicenseCommandProperty);}
            set { SetValue(LicenseCommandProperty, value); }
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

        public RelayCommand KeychainCommand
        {
            get { return (RelayCommand)GetValue(KeychainCommandProperty); }
            set { SetValue(KeychainCommandProperty, value); }
        }

        public RelayCommand NewCommand
        {
            get { return (RelayCommand)GetValue(NewCommandProperty); }
            set { SetValue(NewCommandProperty, value); }
        }

        public RelayCommand OpenCommand
        {
            get { return (RelayCommand)GetValue(OpenCommandProperty); }
            set { SetValue(OpenCommandProperty, value); }
        }

        public RelayCommand SaveCommand
        {
            get { return (RelayCommand)GetValue(SaveCommandProperty); }
            set { SetValue(SaveCommandProperty, value); }
        }

        public RelayCommand SaveAsCommand
        {
            get { return (RelayCommand)GetValue(SaveAsCommandProperty); }
            set { SetValue(SaveAsCommandProperty, value); }
        }

        #endregion Properties

        #region IPartitionViewModel

        /// <summary>
        /// Explicit interface implementation, reachable only through an IPartitionViewModel
        /// reference.
        /// </summary>
        void IPartitionViewModel.OnAfterPartitionChange()
        {
            // Nothing to do.
        }

        /// <summary>
        /// Cache behind PartitionInfos. null means either not yet fetched or cleared by
        /// ResetPartitionInfo.
        /// </summary>
        private PartitionInfo[] partitionInfos;

        /// <summary>
        /// Fetches the partitions from the connection manager on first read and keeps the array. If
        /// the fetch yields null, nothing is cached and the next read fetches again.
        /// </summary>
        public PartitionInfo[] PartitionInfos
        {
            get
            {
                if (null == partitionInfos)
                    partitionInfos = DataContext.Current.GetConnectionManager(owner, executionOptions).GetPartitions(owner, executionOptions, "itgendll003");

                return partitionInfos;
            }
        }

        /// <summary>
        /// Clears the cached partitions so they are retrieved again on next use.
        /// </summary>
        public void ResetPartitionInfo()
        {
            // After this the next read of PartitionInfos goes back to the connection manager.
            partitionInfos = null;
        }

        #endregion
    }
}
