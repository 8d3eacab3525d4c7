/*
 * Backs a dialog that edits the parameter list of one plug-in script. The constructor checks the
 * plug-in and script, copies the incoming parameters into an observable collection as clones,
 * builds relay commands and sets the visibility of each toolbar item. Add and Edit each open a
 * modal EditParameterWindow over an EditParameterViewModel and change the collection only when
 * that dialog returns true; Delete removes the selected entry directly. SelectedParameter is the
 * state shared between the list and the commands, and its change callback refreshes whether Edit
 * and Delete can run. Save closes the dialog with a true result and writes nothing itself, so the
 * clones left in Parameters carry the outcome, while the help-menu commands forward to shared
 * utilities.
 */
using System;
using System.Web;
using System.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Net.Mail;
using System.Runtime.CompilerServices;
using System.Windows.Markup;


using Draritix.Basics;
using Draritix.Producer.Base;
using Draritix.Producer.Data;
using Draritix.Data.Interfaces;
using Draritix.Data;
using Draritix.Data.Providers;
#region Usings for user code
#endregion

namespace Draritix.Producer.Windows.Forms
{
   /// <summary>
   /// Model for parameter editing for a Plug-in script.
   /// </summary>
   public class EditParametersViewModel
      : RuntimeViewModelBase
   {
      #region "DependencyProperty: Plugin"

      /// <summary>
      /// Dependency property for 'Plugin'.
      /// </summary>
      public static readonly DependencyProperty PluginProperty =
         DependencyProperty.Register(
            "Plugin",
            typeof(Plugin),
            typeof(EditParametersViewModel));
      #endregion

      #region "DependencyProperty: PluginScript"

      /// <summary>
      /// Dependency property for 'PluginScript'.
      /// </summary>
      public static readonly DependencyProperty PluginScriptProperty =
         DependencyProperty.Register(
            "PluginScript",
            typeof(PluginScript),
            typeof(EditParametersViewModel));
      #endregion

      #region "DependencyProperty: SelectedParameter"

      /// <summary>
      /// Dependency property for 'SelectedParameter'.
      /// </summary>
      public static readonly DependencyProperty SelectedParameterProperty =
         DependencyProperty.Register(
            "SelectedParameter",
            typeof(PluginParameter),
            typeof(EditParametersViewModel),
            new PropertyMetadata(SelectedParameter_PropertyChanged));

      /// <summary>
      /// Change callback registered in the SelectedParameter metadata. WPF runs it after each
      /// change of the value on an instance, and it re-evaluates the Edit and Delete commands,
      /// whose can-execute predicates test SelectedParameter for null. Bound controls can therefore
      /// enable when a row is selected and disable again when the selection clears.
      /// </summary>
      private static void SelectedParameter_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
      {
         // The callback is static and shared by every instance, so the sender is cast back; the
         // as-cast yields null for any other DependencyObject, and the null check then turns the
         // call into a no-op.
         var item = d as EditParametersViewModel;

         if (item != null)
         {
            // Both commands are dereferenced without a null check, so SelectedParameter must only
            // change after the constructor has assigned EditCommand and DeleteCommand.
            item.EditCommand.UpdateCanExecuteState();
            item.DeleteCommand.UpdateCanExecuteState();
         }
      }
      #endregion

      #region "DependencyProperty: Parameter"

      /// <summary>
      /// Dependency property for 'Parameters'.
      /// </summary>
      public static readonly DependencyProperty ParametersProperty =
         DependencyProperty.Register(
            "Parameters",
            typeof(AsyncObservableCollection<PluginParameter>),
            typeof(EditParametersViewModel));
      #endregion

      #region "EditParametersViewModel - Constructors"

      /// <summary>
      /// Constructor for the model to edit parameters.
      /// </summary>
      public EditParametersViewModel(
         GlobalState                owner,
         ExecutionOptions           executionOptions,
         Plugin                     plugin,
         PluginScript               pluginScript,
         List<PluginParameter>      currentParameters)
         : base(owner, executionOptions)
      {
         // Plug-in and script are both required, and each missing one fails with its own error
         // code, so no model is ever built without them.
         if (plugin == null)
         {
            throw new DraritixSystemException(owner, executionOptions, "itgenevm009", "Plugin is null.");
         }

         // Plugin is stored before the script is checked, but if the script is null the exception
         // still stops the constructor before the caller gets an object.
         Plugin = plugin;

         if (pluginScript == null)
         {
            throw new DraritixSystemException(owner, executionOptions, "itgenevm010", "Plugin script is null.");
         }

         PluginScript = pluginScript;

         // The collection is always new, so Add and Delete never change the caller's list; each
         // element is whatever Clone returns for the matching incoming parameter, in the same
         // order. For example, three incoming parameters give three cloned entries, while a null
         // list gives an empty collection rather than null, so the handlers below can always use
         // Parameters.
         this.Parameters = currentParameters != null ? new AsyncObservableCollection<PluginParameter>( currentParameters.Select(x => x.Clone())) : new AsyncObservableCollection<PluginParameter>();

         // The title combines a resource key with the script's name, formatted by the shared UI
         // helper.
         Title       = GenericUIHelper.FormatWindowTitle(owner, executionOptions, "{res:fenladex_parameters}", pluginScript.Name);

         // Save, Add and the help-menu commands pass no can-execute predicate; only Edit and
         // Delete carry one.
         SaveCommand = new RelayCommand(x => SaveParameters(), null);
         AddCommand  = new RelayCommand(x => AddParameter(), null);
         // The predicate reads SelectedParameter each time it is evaluated, and the selection
         // callback asks for that evaluation through UpdateCanExecuteState.
         EditCommand = new RelayCommand(x => EditParameter(), x => SelectedParameter != null);
         DeleteCommand = new RelayCommand(x => DeleteParameter(), x => SelectedParameter != null);

         HelpCommand = new RelayCommand(x => ShowHelp(), null);
         DiagnosticsCommand = new RelayCommand(x => ShowDiagnostics(), null);
         AboutCommand = new RelayCommand(x => ShowAbout(), null);
         OnlineAssistanceCommand = new RelayCommand(x => RequestOnlineAssistance(), null);
         DraritixWebsiteCommand = new RelayCommand(x => OpenWebsite(), null);
         ReleaseNotesCommand = new RelayCommand(x => OpenReleaseNotes(), null);
         SendFeedbackCommand = new RelayCommand(x => SendFeedback(), null);

         // Visibilities are set last, once per instance, after all commands exist.
         SetVisibilities();
      }

      /// <summary>
      /// Called only from the constructor; the privilege checks in its table use the owner and
      /// execution options of this model.
      /// </summary>
      private void SetVisibilities()
      {
         // Each entry maps a visibility property to whether its item is shown. The editing
         // actions, Close and the help split button are always shown. The other items depend on a
         // privilege check that runs once per dialog, so a change in privileges shows up only the
         // next time the dialog is opened. For example, a user without "fenladex_feedback" gets
         // SendFeedbackVisibility set to Collapsed.
         Dictionary<DependencyProperty, bool> itemsToToggle = new Dictionary<DependencyProperty, bool>
         {
            { AddVisibilityProperty, true },
            { EditVisibilityProperty, true },
            { DeleteVisibilityProperty, true },
            { SaveVisibilityProperty, true},
            { AboutVisibilityProperty,
               UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_about") },
            { CloseVisibilityProperty, true },
            { DiagnosticsVisibilityProperty,
               UtilityBase.Current.IsUserPrivilegedDiagnostics(owner, executionOptions) },
            { HelpSplitButtonVisibilityProperty, true },
            { HelpVisibilityProperty,
               UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_help") },
            { OnlineAssistanceVisibilityProperty,
               UtilityBase.Current.IsUserPrivilegedOnlineAssistance(owner, executionOptions) },
            { ReleaseNotesVisibilityProperty,
               UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_release_notes") },
            { WebsiteVisibilityProperty,
               UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_open_web_site") },
            { SendFeedbackVisibilityProperty,
               UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_feedback") }
         };

         // Every entry is applied, so each of the thirteen visibility properties gets an explicit
         // value here.
         foreach (var itemToToggle in itemsToToggle)
         {
            if (itemToToggle.Value)
            {
               // A true entry, either a fixed true or a granted privilege, makes the item Visible.
               SetValue(itemToToggle.Key, Visibility.Visible);
            }
            else
            {
               // Collapsed rather than Hidden, so a denied item also gives up its layout space
               // instead of leaving a gap.
               SetValue(itemToToggle.Key, Visibility.Collapsed);
            }
         }
      }

      #region Add
      /// <summary>
      /// Registered without metadata, so the value is null until the constructor assigns a command;
      /// the same holds for every command property in this class.
      /// </summary>
      public static readonly DependencyProperty AddCommandProperty =
         DependencyProperty.Register(
            "AddCommand",
            typeof(RelayCommand),
            typeof(EditParametersViewModel));

      /// <summary>
      ///  Property to get or set 'AddCommand'.
      /// </summary>
      public RelayCommand AddCommand
      {
         get
         {
            return GetValue<RelayCommand>(AddCommandProperty);
         }

         set
         {
            SetValue<RelayCommand>(AddCommandProperty, value);
         }
      }
      #endregion

      #region Edit
      public static readonly DependencyProperty EditCommandProperty =
         DependencyProperty.Register(
            "EditCommand",
            typeof(RelayCommand),
            typeof(EditParametersViewModel));

      /// <summary>
      ///  Property to get or set 'EditCommand'.
      /// </summary>
      public RelayCommand EditCommand
      {
         get
         {
            return GetValue<RelayCommand>(EditCommandProperty);
         }

         // The selection callback reads EditCommand through this property each time, so a command
         // assigned here later is the one it refreshes.
         set
         {
            SetValue<RelayCommand>(EditCommandProperty, value);
         }
      }
      #endregion

      #region Delete
      public static readonly DependencyProperty DeleteCommandProperty =
         DependencyProperty.Register(
            "DeleteCommand",
            typeof(RelayCommand),
            typeof(EditParametersViewModel));

      /// <summary>
      ///  Property to get or set 'DeleteCommand'.
      /// </summary>
      public RelayCommand DeleteCommand
      {
         get
         {
            return GetValue<RelayCommand>(DeleteCommandProperty);
         }

         // Like EditCommand, the command stored here is the one the selection callback refreshes,
         // so a replacement must keep a selection-based predicate for Delete to stay disabled
         // without a selection.
         set
         {
            SetValue<RelayCommand>(DeleteCommandProperty, value);
         }
      }
      #endregion

      #region Save
      public static readonly DependencyProperty SaveCommandProperty =
         DependencyProperty.Register(
            "SaveCommand",
            typeof(RelayCommand),
            typeof(EditParametersViewModel));

      /// <summary>
      ///  Property to get or set 'SaveCommand'.
      /// </summary>
      public RelayCommand SaveCommand
      {
         get
         {
            return GetValue<RelayCommand>(SaveCommandProperty);
         }

         set
         {
            SetValue<RelayCommand>(SaveCommandProperty, value);
         }
      }
      #endregion

      #region Close
      public static readonly DependencyProperty CloseCommandProperty =
         DependencyProperty.Register(
            "CloseCommand",
            typeof(RelayCommand),
            typeof(EditParametersViewModel));
      #endregion

      #region Commands

      #region OnlineAssistanceCommand

      /// <summary>
      /// Dependency property for 'OnlineAssistanceCommand'.
      /// </summary>
      public static readonly DependencyProperty OnlineAssistanceCommandProperty =
         DependencyProperty.Register(
            "OnlineAssistanceCommand",
            typeof(RelayCommand),
            typeof(EditParametersViewModel));

      /// <summary>
      ///  Property to get or set 'OnlineAssistanceCommand'.
      /// </summary>
      public RelayCommand OnlineAssistanceCommand
      {
         get
         {
            // Bound commands are resolved through the dependency property store, so the view sees
            // whatever command was last assigned through the setter.
            return GetValue<RelayCommand>(OnlineAssistanceCommandProperty);
         }

         set
         {
            SetValue<RelayCommand>(OnlineAssistanceCommandProperty, value);
         }
      }
      #endregion

      #region DraritixWebsiteCommand

      /// <summary>
      /// Dependency property for 'DraritixWebsiteCommand'.
      /// </summary>
      public static readonly DependencyProperty DraritixWebsiteCommandProperty =
         DependencyProperty.Register(
            "DraritixWebsiteCommand",
            typeof(RelayCommand),
            typeof(EditParametersViewModel));

      /// <summary>
      ///  Property to get or set 'DraritixWebsiteCommand'.
      /// </summary>
      public RelayCommand DraritixWebsiteCommand
      {
         get
         {
            return GetValue<RelayCommand>(DraritixWebsiteCommandProperty);
         }

         set
         {
            SetValue<RelayCommand>(DraritixWebsiteCommandProperty, value);
         }
      }
      #endregion

      #region ReleaseNotesCommand

      /// <summary>
      /// Dependency property for 'ReleaseNotesCommand'.
      /// </summary>
      public static readonly DependencyProperty ReleaseNotesCommandProperty =
         DependencyProperty.Register(
            "ReleaseNotesCommand",
            typeof(RelayCommand),
            typeof(EditParametersViewModel));

      /// <summary>
      ///  Property to get or set 'ReleaseNotesCommand'.
      /// </summary>
      public RelayCommand ReleaseNotesCommand
      {
         get
         {
            return GetValue<RelayCommand>(ReleaseNotesCommandProperty);
         }

         set
         {
            SetValue<RelayCommand>(ReleaseNotesCommandProperty, value);
         }
      }
      #endregion

      #region SendFeedbackCommand

      /// <summary>
      /// Dependency property for 'SendFeedbackCommand'.
      /// </summary>
      public static readonly DependencyProperty SendFeedbackCommandProperty =
         DependencyProperty.Register(
            "SendFeedbackCommand",
            typeof(RelayCommand),
            typeof(EditParametersViewModel));

      /// <summary>
      ///  Property to get or set 'SendFeedbackCommand'.
      /// </summary>
      public RelayCommand SendFeedbackCommand
      {
         get
         {
            return GetValue<RelayCommand>(SendFeedbackCommandProperty);
         }

         set
         {
            SetValue<RelayCommand>(SendFeedbackCommandProperty, value);;
         }
      }
      #endregion

      #region AboutCommand

      /// <summary>
      /// Dependency property for 'AboutCommand'.
      /// </summary>
      public static readonly DependencyProperty AboutCommandProperty =
         DependencyProperty.Register(
            "AboutCommand",
            typeof(RelayCommand),
            typeof(EditParametersViewModel));

      /// <summary>
      ///  Property to get or set 'AboutCommand'.
      /// </summary>
      public RelayCommand AboutCommand
      {
         get
         {
            return GetValue<RelayCommand>(AboutCommandProperty);
         }

         set
         {
            SetValue<RelayCommand>(AboutCommandProperty, value);
         }
      }
      #endregion

      #region HelpCommand

      /// <summary>
      /// Dependency property for 'HelpCommand'.
      /// </summary>
      public static readonly DependencyProperty HelpCommandProperty =
         DependencyProperty.Register(
            "HelpCommand",
            typeof(RelayCommand),
            typeof(EditParametersViewModel));

      /// <summary>
      ///  Property to get or set 'HelpCommand'.
      /// </summary>
      public RelayCommand HelpCommand
      {
         get
         {
            return GetValue<RelayCommand>(HelpCommandProperty);
         }

         set
         {
            SetValue<RelayCommand>(HelpCommandProperty, value);
         }
      }
      #endregion

      #region DiagnosticsCommand

      /// <summary>
      /// Dependency property for 'DiagnosticsCommand'.
      /// </summary>
      public static readonly DependencyProperty DiagnosticsCommandProperty =
         DependencyProperty.Register(
            "DiagnosticsCommand",
            typeof(RelayCommand),
            typeof(EditParametersViewModel));

      /// <summary>
      ///  Property to get or set 'DiagnosticsCommand'.
      /// </summary>
      public RelayCommand DiagnosticsCommand
      {
         get
         {
            return GetValue<RelayCommand>(DiagnosticsCommandProperty);
         }

         set
         {
            SetValue<RelayCommand>(DiagnosticsCommandProperty, value);
         }
      }
      #endregion

      #endregion

      /// <summary>
      /// Setting this, from code or a binding, runs SelectedParameter_PropertyChanged, which
      /// refreshes Edit and Delete; Edit and Delete both locate the value by IndexOf in Parameters.
      /// </summary>
      public PluginParameter SelectedParameter
      {
         get
         {
            return GetValue<PluginParameter>(SelectedParameterProperty);
         }

         set
         {
            SetValue<PluginParameter>(SelectedParameterProperty, value);
         }
      }

      /// <summary>
      /// Holds the working clones: Add appends, Edit writes back at the found index and Delete
      /// removes by index. No change callback is registered for this property, so replacing the
      /// whole collection neither refreshes the commands nor resets SelectedParameter.
      /// </summary>
      public AsyncObservableCollection<PluginParameter> Parameters
      {
         get
         {
            return GetValue<AsyncObservableCollection<PluginParameter>>(ParametersProperty);
         }

         set
         {
            SetValue<AsyncObservableCollection<PluginParameter>>(ParametersProperty, value);
         }
      }

      /// <summary>
      /// Passed unchanged to every EditParameterViewModel that Add and Edit open.
      /// </summary>
      public Plugin Plugin
      {
         get
         {
            return GetValue<Plugin>(PluginProperty);
         }

         set
         {
            SetValue<Plugin>(PluginProperty, value);
         }
      }

      /// <summary>
      /// Supplies the name used in the window title and in the trace messages, and is passed to
      /// each child edit dialog together with the plug-in.
      /// </summary>
      public PluginScript PluginScript
      {
         get
         {
            return GetValue<PluginScript>(PluginScriptProperty);
         }

         set
         {
            SetValue<PluginScript>(PluginScriptProperty, value);
         }
      }
      #endregion

      #region "Model operations"

      /// <summary>
      /// Each help-menu handler calls one shared utility and hands any exception to
      /// HandleUnexpectedException with a null third argument and false as the last flag; every
      /// handler here except Save uses those same values, so a failure is reported there instead of
      /// escaping the command.
      /// </summary>
      private void ShowDiagnostics()
      {
         try
         {
            GenericUIHelper.UserInteraction.ShowDiagnosticsDialog(owner, executionOptions);
         }
         catch (Exception ex)
         {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null,
               ex, false);
         }
      }

      private void ShowHelp()
      {
         try
         {
            UtilityBase.Current.OpenHelp(owner, executionOptions, null);
         }
         catch (Exception ex)
         {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null,
               ex, false);
         }
      }

      private void ShowAbout()
      {
         try
         {
            // The about dialog is opened through the shared utility with only the owner and
            // execution options, so it shows nothing specific to the plug-in or script being
            // edited.
            UtilityBase.Current.ShowAboutDialog(owner, executionOptions);
         }
         catch (Exception ex)
         {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null,
               ex, false);
         }
      }

      private void RequestOnlineAssistance()
      {
         try
         {
            // Online assistance is requested with a null third argument, so no detail about the
            // current plug-in or script is handed to it from this dialog.
            UtilityBase.Current.RequestOnlineAssistance(owner, executionOptions, null);
         }
         catch (Exception ex)
         {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null,
               ex, false);
         }
      }

      private void OpenWebsite()
      {
         try
         {
            UtilityBase.Current.OpenDraritixWebsite(owner, executionOptions);
         }
         catch (Exception ex)
         {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null,
               ex, false);
         }
      }

      private void OpenReleaseNotes()
      {
         try
         {
            // Release notes are requested for the "draritix-runtime" identifier, not for the
            // plug-in or script being edited.
            UtilityBase.Current.OpenReleaseNotes(owner, executionOptions, "draritix-runtime");
         }
         catch (Exception ex)
         {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null,
               ex, false);
         }
      }

      private void SendFeedback()
      {
         try
         {
            GenericUIHelper.UserInteraction.ShowFeedbackDialog(owner, executionOptions);
         }
         catch (Exception ex)
         {
            ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null,
               ex, false);
         }
      }

      /// <summary>
      /// Builds a blank PluginParameter, edits it in a modal child dialog and appends it only on
      /// confirmation; nothing enters Parameters while the child dialog is open, so cancelling
      /// leaves the list as it was.
      /// </summary>
      private void AddParameter()
      {
         try
         {

            // The trace entry is written before the dialog opens, so an attempt is logged even
            // when the user later cancels.
            DraritixTrace.WriteLine(owner, executionOptions, $"Add plug-in script parameter for '{PluginScript.Name}'.", "itgenevm012");

            var parameter = new PluginParameter();
            var model = new EditParameterViewModel(Owner, executionOptions, Plugin, PluginScript, parameter);
            var window = new EditParameterWindow(Owner, executionOptions, model);

            // ShowDialog blocks until the child window closes and returns a nullable bool.
            var dialogResult = window.ShowDialog();

            // GetValueOrDefault turns null into false, so only an explicit true counts; a false or
            // null result both leave Parameters untouched.
            if (dialogResult.GetValueOrDefault())
            {
               // What is appended is model.Parameter as the child model holds it after the dialog,
               // which the shown code does not tie to the local instance passed in.
               Parameters.Add(model.Parameter);
            }
         }
         catch (Exception ex)
         {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null,
                  ex, false);
         }
      }

      /// <summary>
      /// Edits the selected entry through the same child dialog that Add uses, keeping the entry at
      /// its position in the list.
      /// </summary>
      private void EditParameter()
      {
         try
         {
            DraritixTrace.WriteLine(owner, executionOptions, $"Edit plug-in script parameter for '{PluginScript.Name}'.", "itgenevm013");

            // The null check and the index check below make the method a no-op when nothing is
            // selected or when IndexOf returns -1 because the selection is not in Parameters.
            if (SelectedParameter != null)
            {
               var indexOfParameter = Parameters.IndexOf(SelectedParameter);

               if (indexOfParameter >= 0)
               {
                  // The child model receives the instance stored in Parameters, not a further copy
                  // made here.
                  var parameter = Parameters[indexOfParameter];
                  var model = new EditParameterViewModel(Owner, executionOptions, Plugin, PluginScript, parameter);
                  var window = new EditParameterWindow(Owner, executionOptions, model);

                  var dialogResult = window.ShowDialog();

                  if (dialogResult.GetValueOrDefault())
                  {
                     // On confirmation the same instance is written back at its original slot. The
                     // index was captured before the dialog opened, so this relies on Parameters
                     // not changing while the modal dialog is up; for example, a selection found
                     // at index 2 is written back at index 2.
                     Parameters[indexOfParameter] = parameter;
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null,
               ex, false);
         }
      }

      /// <summary>
      /// Removes the selected entry at once, with no confirmation step and no child dialog; only
      /// the working collection changes.
      /// </summary>
      private void DeleteParameter()
      {
         try
         {
            DraritixTrace
               .WriteLine(owner, executionOptions, $"Edit plug-in script parameter for '{PluginScript.Name}'.", "itgenevm014");

            if (SelectedParameter != null)
            {
               // The same lookup as in Edit; a missing selection or an index of -1 leaves
               // Parameters unchanged.
               var indexOfParameter = Parameters.IndexOf(SelectedParameter);

               if (indexOfParameter >= 0)
               {
                  // Removal uses the index just found, so exactly the located slot is removed; for
                  // example, with four entries and the third selected, index 2 goes and three
                  // entries remain.
                  Parameters.RemoveAt(indexOfParameter);
               }
            }
         }
         catch (Exception ex)
         {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null,
               ex, false);
         }
      }

      /// <summary>
      /// Save writes nothing itself: it calls the base Close with true, and the edited clones
      /// remain in Parameters. Unlike the other handlers, an exception here is rethrown unchanged
      /// instead of going to the error helper.
      /// </summary>
      private void SaveParameters()
      {
         try
         {
            this.Close(true);
         }
         catch (Exception)
         {
            throw;
         }
      }
      #endregion

      #region ToggleableActionBar

      #region AddVisibility

      /// <summary>
      /// Dependency property for 'AddVisibility'.
      /// </summary>
      public static readonly DependencyProperty AddVisibilityProperty =
         DependencyProperty.Register(
            "AddVisibility",
            typeof(Visibility),
            typeof(EditParametersViewModel));

      /// <summary>
      ///  Property to get or set 'AddVisibility'.
      /// </summary>
      public Visibility AddVisibility
      {
         // Each visibility property is registered without metadata, so before SetVisibilities runs
         // it holds the Visibility default, Visible; SetVisibilities then writes all of them once.
         get
         {
            return GetValue<Visibility>(AddVisibilityProperty);
         }

         set
         {
            SetValue<Visibility>(AddVisibilityProperty, value);;
         }
      }
      #endregion

      #region EditVisibility

      /// <summary>
      /// Dependency property for 'EditVisibility'.
      /// </summary>
      public static readonly DependencyProperty EditVisibilityProperty =
         DependencyProperty.Register(
            "EditVisibility",
            typeof(Visibility),
            typeof(EditParametersViewModel));

      /// <summary>
      ///  Property to get or set 'EditVisibility'.
      /// </summary>
      public Visibility EditVisibility
      {
         get
         {
            return GetValue<Visibility>(EditVisibilityProperty);
         }

         set
         {
            // Always Visible from SetVisibilities; whether Edit can run is decided separately by
            // its command's selection check.
            SetValue<Visibility>(EditVisibilityProperty, value);;
         }
      }
      #endregion

      #region DeleteVisibility

      /// <summary>
      /// Dependency property for 'DeleteVisibility'.
      /// </summary>
      public static readonly DependencyProperty DeleteVisibilityProperty =
         DependencyProperty.Register(
            "DeleteVisibility",
            typeof(Visibility),
            typeof(EditParametersViewModel));

      /// <summary>
      ///  Property to get or set 'DeleteVisibility'.
      /// </summary>
      public Visibility DeleteVisibility
      {
         get
         {
            return GetValue<Visibility>(DeleteVisibilityProperty);
         }

         set
         {
            // Also always Visible; like Edit, Delete is enabled or disabled by its command, not
            // hidden, when the selection clears.
            SetValue<Visibility>(DeleteVisibilityProperty, value);;
         }
      }
      #endregion

      #region SaveVisibility

      /// <summary>
      /// Dependency property for 'SaveVisibility'.
      /// </summary>
      public static readonly DependencyProperty SaveVisibilityProperty =
         DependencyProperty.Register(
            "SaveVisibility",
            typeof(Visibility),
            typeof(EditParametersViewModel));

      /// <summary>
      ///  Property to get or set 'SaveVisibility'.
      /// </summary>
      public Visibility SaveVisibility
      {
         get
         {
            return GetValue<Visibility>(SaveVisibilityProperty);
         }

         set
         {
            // Always Visible, and SaveCommand has no predicate, so Save is offered even when
            // Parameters is empty.
            SetValue<Visibility>(SaveVisibilityProperty, value);;
         }
      }
      #endregion

      #region AboutVisibility

      /// <summary>
      /// Dependency property for 'AboutVisibility'.
      /// </summary>
      public static readonly DependencyProperty AboutVisibilityProperty =
         DependencyProperty.Register(
            "AboutVisibility",
            typeof(Visibility),
            typeof(EditParametersViewModel));

      /// <summary>
      ///  Property to get or set 'AboutVisibility'.
      /// </summary>
      public Visibility AboutVisibility
      {
         get
         {
            return GetValue<Visibility>(AboutVisibilityProperty);
         }

         set
         {
            // Follows the fenladex_about privilege as checked when the dialog was built.
            SetValue<Visibility>(AboutVisibilityProperty, value);;
         }
      }
      #endregion

      #region CloseVisibility

      /// <summary>
      /// Dependency property for 'CloseVisibility'.
      /// </summary>
      public static readonly DependencyProperty CloseVisibilityProperty =
         DependencyProperty.Register(
            "CloseVisibility",
            typeof(Visibility),
            typeof(EditParametersViewModel));

      /// <summary>
      ///  Property to get or set 'CloseVisibility'.
      /// </summary>
      public Visibility CloseVisibility
      {
         get
         {
            return GetValue<Visibility>(CloseVisibilityProperty);
         }

         set
         {
            // Always Visible according to the table in SetVisibilities.
            SetValue<Visibility>(CloseVisibilityProperty, value);;
         }
      }
      #endregion

      #region DiagnosticsVisibility

      /// <summary>
      /// Dependency property for 'DiagnosticsVisibility'.
      /// </summary>
      public static readonly DependencyProperty DiagnosticsVisibilityProperty =
         DependencyProperty.Register(
            "DiagnosticsVisibility",
            typeof(Visibility),
            typeof(EditParametersViewModel));

      /// <summary>
      ///  Property to get or set 'DiagnosticsVisibility'.
      /// </summary>
      public Visibility DiagnosticsVisibility
      {
         get
         {
            return GetValue<Visibility>(DiagnosticsVisibilityProperty);
         }

         set
         {
            // Set from IsUserPrivilegedDiagnostics, a dedicated check rather than a named
            // privilege string.
            SetValue<Visibility>(DiagnosticsVisibilityProperty, value);;
         }
      }
      #endregion

      #region HelpSplitButtonVisibility

      /// <summary>
      /// Dependency property for 'HelpSplitButtonVisibility'.
      /// </summary>
      public static readonly DependencyProperty HelpSplitButtonVisibilityProperty =
         DependencyProperty.Register(
            "HelpSplitButtonVisibility",
            typeof(Visibility),
            typeof(EditParametersViewModel));

      /// <summary>
      ///  Property to get or set 'HelpSplitButtonVisibility'.
      /// </summary>
      public Visibility HelpSplitButtonVisibility
      {
         get
         {
            return GetValue<Visibility>(HelpSplitButtonVisibilityProperty);
         }

         set
         {
            // Always Visible, even when HelpVisibility is Collapsed, so the split button shows
            // regardless of the per-item help privileges.
            SetValue<Visibility>(HelpSplitButtonVisibilityProperty, value);;
         }
      }
      #endregion

      #region HelpVisibility

      /// <summary>
      /// Dependency property for 'HelpVisibility'.
      /// </summary>
      public static readonly DependencyProperty HelpVisibilityProperty =
         DependencyProperty.Register(
            "HelpVisibility",
            typeof(Visibility),
            typeof(EditParametersViewModel));

      /// <summary>
      ///  Property to get or set 'HelpVisibility'.
      /// </summary>
      public Visibility HelpVisibility
      {
         get
         {
            return GetValue<Visibility>(HelpVisibilityProperty);
         }

         set
         {
            // Follows the fenladex_help privilege, independently of the split button's own
            // visibility.
            SetValue<Visibility>(HelpVisibilityProperty, value);;
         }
      }
      #endregion

      #region OnlineAssistanceVisibility

      /// <summary>
      /// Dependency property for 'OnlineAssistanceVisibility'.
      /// </summary>
      public static readonly DependencyProperty OnlineAssistanceVisibilityProperty =
         DependencyProperty.Register(
            "OnlineAssistanceVisibility",
            typeof(Visibility),
            typeof(EditParametersViewModel));

      /// <summary>
      ///  Property to get or set 'OnlineAssistanceVisibility'.
      /// </summary>
      public Visibility OnlineAssistanceVisibility
      {
         get
         {
            return GetValue<Visibility>(OnlineAssistanceVisibilityProperty);
         }

         set
         {
            // Set from IsUserPrivilegedOnlineAssistance, another dedicated check with no privilege
            // string.
            SetValue<Visibility>(OnlineAssistanceVisibilityProperty, value);;
         }
      }
      #endregion

      #region ReleaseNotesVisibility

      /// <summary>
      /// Dependency property for 'ReleaseNotesVisibility'.
      /// </summary>
      public static readonly DependencyProperty ReleaseNotesVisibilityProperty =
         DependencyProperty.Register(
            "ReleaseNotesVisibility",
            typeof(Visibility),
            typeof(EditParametersViewModel));

      /// <summary>
      ///  Property to get or set 'ReleaseNotesVisibility'.
      /// </summary>
      public Visibility ReleaseNotesVisibility
      {
         get
         {
            return GetValue<Visibility>(ReleaseNotesVisibilityProperty);
         }

         set
         {
            // Follows the fenladex_release_notes privilege as checked at construction.
            SetValue<Visibility>(ReleaseNotesVisibilityProperty, value);;
         }
      }
      #endregion

      #region WebsiteVisibility

      /// <summary>
      /// Dependency property for 'WebsiteVisibility'.
      /// </summary>
      public static readonly DependencyProperty WebsiteVisibilityProperty =
         DependencyProperty.Register(
            "WebsiteVisibility",
            typeof(Visibility),
            typeof(EditParametersViewModel));

      /// <summary>
      ///  Property to get or set 'WebsiteVisibility'.
      /// </summary>
      public Visibility WebsiteVisibility
      {
         get
         {
            return GetValue<Visibility>(WebsiteVisibilityProperty);
         }

         set
         {
            // Follows the fenladex_open_web_site privilege and belongs with
            // DraritixWebsiteCommand.
            SetValue<Visibility>(WebsiteVisibilityProperty, value);;
         }
      }
      #endregion

      #region SendFeedbackVisibility

      /// <summary>
      /// Dependency property for 'SendFeedbackVisibility'.
      /// </summary>
      public static readonly DependencyProperty SendFeedbackVisibilityProperty =
         DependencyProperty.Register(
            "SendFeedbackVisibility",
            typeof(Visibility),
            typeof(EditParametersViewModel));

      /// <summary>
      ///  Property to get or set 'SendFeedbackVisibility'.
      /// </summary>
      public Visibility SendFeedbackVisibility
      {
         get
         {
            return GetValue<Visibility>(SendFeedbackVisibilityProperty);
         }

         set
         {
            // Follows the fenladex_feedback privilege; SendFeedbackCommand has no can-execute
            // predicate, so in this class this visibility is the only thing that depends on that
            // privilege.
            SetValue<Visibility>(SendFeedbackVisibilityProperty, value);;
         }
      }
      #endregion

      #endregion
   }
}
