/*
 * Edits one plug-in script in a ribbon window. The view model copies the script's name,
 * statements, documentation, instructions and a cloned parameter list into dependency properties,
 * and the window binds to them through its DataContext. Save writes those values back onto the
 * original PluginScript object, saves the owning Plugin as JSON to its FileNamePath, and closes
 * the window with a true result. EditParameters opens a nested modal dialog seeded with the
 * current working list and adopts the result only when that dialog returns true, so nothing
 * reaches the script until Save. The constructor wires relay commands for saving, editing
 * parameters and the shared help and information actions, then sets toolbar visibilities from user
 * privileges; each shared action catches its own exceptions and passes them to the application
 * error handler.
 */
using Draritix.Basics;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid.ExcelExport;

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Draritix.Producer.Data;
using Draritix.Producer.Data.DataSets.Runtime;

using System.Collections.Generic;


using System.Data;

using System.Windows.Documents;

using System.Linq;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Model for editing a plug-in script.
  /// </summary>
  public class EditPluginScriptViewModel
    : RuntimeViewModelBase
  {
    /// <summary>
    /// Plug-in.
    /// </summary>
    public static readonly DependencyProperty PluginProperty = DependencyProperty.Register("Plugin", typeof(Plugin), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Plug-in script.
    /// </summary>
    public static readonly DependencyProperty PluginScriptProperty = DependencyProperty.Register("PluginScript", typeof(PluginScript), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Name of the plug-in script.
    /// </summary>
    public static readonly DependencyProperty NameProperty = DependencyProperty.Register("Name", typeof(string), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// SQL statements to execute.
    /// </summary>
    public static readonly DependencyProperty StatementsProperty = DependencyProperty.Register("Statements", typeof(string), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Documentation.
    /// </summary>
    public static readonly DependencyProperty DocumentationProperty = DependencyProperty.Register("Documentation", typeof(string), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Instructions to show when executing the script.
    /// </summary>
    public static readonly DependencyProperty InstructionsProperty = DependencyProperty.Register("Instructions", typeof(string), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Parameters.
    /// </summary>
    public static readonly DependencyProperty ParametersProperty = DependencyProperty.Register("Parameters", typeof(List<PluginParameter>), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Command to save the script.
    /// </summary>
    public static readonly DependencyProperty SaveCommandProperty = DependencyProperty.Register("SaveCommand", typeof(RelayCommand), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Command to edit the parameters of the script.
    /// </summary>
    public static readonly DependencyProperty EditParametersCommandProperty = DependencyProperty.Register("EditParametersCommand", typeof(RelayCommand), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Command to close this dialog.
    /// </summary>
    public static readonly DependencyProperty CloseCommandProperty = DependencyProperty.Register("CloseCommand", typeof(RelayCommand), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Command to show help for the script.
    /// </summary>
    public static readonly DependencyProperty HelpCommandProperty = DependencyProperty.Register("HelpCommand", typeof(RelayCommand), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Command to show diagnostics.
    /// </summary>
    public static readonly DependencyProperty DiagnosticsCommandProperty = DependencyProperty.Register("DiagnosticsCommand", typeof(RelayCommand), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Command to show about dialog.
    /// </summary>
    public static readonly DependencyProperty AboutCommandProperty = DependencyProperty.Register("AboutCommand", typeof(RelayCommand), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Command to show online assisance.
    /// </summary>
    public static readonly DependencyProperty OnlineAssistanceCommandProperty = DependencyProperty.Register("OnlineAssistanceCommand", typeof(RelayCommand), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Command to show the Draritix website.
    /// </summary>
    public static readonly DependencyProperty DraritixWebsiteCommandProperty = DependencyProperty.Register("DraritixWebsiteCommand", typeof(RelayCommand), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Command to show the Draritix Runtime release notes.
    /// </summary>
    public static readonly DependencyProperty ReleaseNotesCommandProperty = DependencyProperty.Register("ReleaseNotesCommand", typeof(RelayCommand), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Command to feedback for the Draritix website.
    /// </summary>
    public static readonly DependencyProperty SendFeedbackCommandProperty = DependencyProperty.Register("SendFeedbackCommand", typeof(RelayCommand), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Command to visit the online forums.
    /// </summary>
    public static readonly DependencyProperty VisitForumsCommandProperty = DependencyProperty.Register("VisitForumsCommand", typeof(RelayCommand), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Visibility of save control.
    /// </summary>
    public static readonly DependencyProperty SaveVisibilityProperty = DependencyProperty.Register("SaveVisibility", typeof(Visibility), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Visibility of edit parameters control.
    /// </summary>
    public static readonly DependencyProperty EditParametersVisibilityProperty = DependencyProperty.Register("EditParametersVisibility", typeof(Visibility), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Visibility of about control.
    /// </summary>
    public static readonly DependencyProperty AboutVisibilityProperty = DependencyProperty.Register("AboutVisibility", typeof(Visibility), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Visibility of close control.
    /// </summary>
    public static readonly DependencyProperty CloseVisibilityProperty = DependencyProperty.Register("CloseVisibility", typeof(Visibility), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Visibility of diagnostics control.
    /// </summary>
    public static readonly DependencyProperty DiagnosticsVisibilityProperty = DependencyProperty.Register("DiagnosticsVisibility", typeof(Visibility), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Visibility of help split button control.
    /// </summary>
    public static readonly DependencyProperty HelpSplitButtonVisibilityProperty = DependencyProperty.Register("HelpSplitButtonVisibility", typeof(Visibility), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Visibility of help control.
    /// </summary>
    public static readonly DependencyProperty HelpVisibilityProperty = DependencyProperty.Register("HelpVisibility", typeof(Visibility), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Visibility of visit forums control.
    /// </summary>
    public static readonly DependencyProperty VisitForumsVisibilityProperty = DependencyProperty.Register("VisitForumsVisibility", typeof(Visibility), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Visibility of online assistance control.
    /// </summary>
    public static readonly DependencyProperty OnlineAssistanceVisibilityProperty = DependencyProperty.Register("OnlineAssistanceVisibility", typeof(Visibility), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Visibility of release notes control.
    /// </summary>
    public static readonly DependencyProperty ReleaseNotesVisibilityProperty = DependencyProperty.Register("ReleaseNotesVisibility", typeof(Visibility), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Visibility of website control.
    /// </summary>
    public static readonly DependencyProperty WebsiteVisibilityProperty = DependencyProperty.Register("WebsiteVisibility", typeof(Visibility), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Visibility of send feedback control.
    /// </summary>
    public static readonly DependencyProperty SendFeedbackVisibilityProperty = DependencyProperty.Register("SendFeedbackVisibility", typeof(Visibility), typeof(EditPluginScriptViewModel));

    /// <summary>
    /// Constructor of the view model with an existing script to maintain.
    /// </summary>
    /// <param name="owner">Owner of this object.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="plugin">Plug-in.</param>
    /// <param name="pluginScript">Plug-in script.</param>
    public EditPluginScriptViewModel(GlobalState owner, ExecutionOptions executionOptions, Plugin plugin, PluginScript pluginScript)
      : base(owner, executionOptions)
    {
      // Both arguments are required before any state is built, and each null case throws with its
      // own code. Save later reads Plugin.FileNamePath and writes into PluginScript, so a null
      // would otherwise only fail at save time.
      if (plugin == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenevm009", "Plugin is null.");
      }
      this.Plugin = plugin;

      if (pluginScript == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenevm010", "Plugin script is null.");
      }

      this.PluginScript = pluginScript;

      // The editable fields start as copies of the script's values. Edits made in the window
      // change only these dependency properties, and the script itself is untouched until Save
      // copies them back.
      Name = pluginScript.Name;
      Statements = pluginScript.Statements;
      Documentation = pluginScript.Documentation;
      Instructions = pluginScript.Instructions;

      // Clone others' parameters in this plug-in before altering.

      Parameters = pluginScript.Parameters == null
        ? new List<PluginParameter>()
        : pluginScript.Parameters.Select(f => f.Clone()).ToList();
      
      Instructions = pluginScript.Instructions;

      // The title is built once from the name at open time, so renaming the script in this window
      // does not change the title.
      Title = GenericUIHelper.FormatWindowTitle(owner, executionOptions, pluginScript.Name);

      // The anonymous method has no parameter list, so it fits the delegate RelayCommand expects
      // and ignores whatever command parameter the binding passes.
      SaveCommand = new RelayCommand(delegate
      {
        Save();
      });

      // EditParameters shows a modal dialog, so this command does not return until the user closes
      // that dialog.
      EditParametersCommand = new RelayCommand(delegate
      {
        EditParameters();
      });

      // Add standard GUI commands shared between windows.

      HelpCommand = new RelayCommand(dummy => this.ExecuteHelpCommand());

      // Each shared command delegates to a private Execute method that wraps its call in
      // try/catch. A failure in one toolbar action is therefore reported through the error handler
      // rather than propagated out of the command.
      DiagnosticsCommand = new RelayCommand(dummy => this.ExecuteDiagnosticsCommand());

      AboutCommand = new RelayCommand(dummy => this.ExecuteAboutCommand());

      OnlineAssistanceCommand = new RelayCommand(dummy => this.ExecuteOnlineAssistanceCommand());

      DraritixWebsiteCommand = new RelayCommand(dummy => this.ExecuteDraritixWebsiteCommand());

      ReleaseNotesCommand = new RelayCommand(dummy => this.ExecuteReleaseNotesCommand());

      SendFeedbackCommand = new RelayCommand(dummy => this.ExecuteSendFeedbackCommand());
      
      // Unlike the other shared commands, this lambda captures the constructor's owner and
      // executionOptions and passes them in explicitly. The other handlers read the members
      // inherited from the base class.
      VisitForumsCommand = new RelayCommand(dummy => this.ExecuteVisitForumsCommand(owner, executionOptions));

      // Set visibilities.

      ConfigureVisibilities();
    }

    /// <summary>
    /// Configure the visibilities.
    /// </summary>
    private void ConfigureVisibilities()
    {
      // Which items are visible?
      Dictionary<DependencyProperty, bool> vTechnicalVisibilityProperties = new Dictionary<DependencyProperty, bool>
      {
        {
          SaveVisibilityProperty,
          true
        },
        {
          EditParametersVisibilityProperty,
          true
        },
        {
          AboutVisibilityProperty,
          UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_about")
        },
        {
          CloseVisibilityProperty,
          // Always show.
          true
        },
        {
          DiagnosticsVisibilityProperty,
          UtilityBase.Current.IsUserPrivilegedDiagnostics(owner, executionOptions)
        },
        {
          HelpSplitButtonVisibilityProperty,
          true
        },
        {
          HelpVisibilityProperty,
          UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_help")
        },
        {
          OnlineAssistanceVisibilityProperty,
          UtilityBase.Current.IsUserPrivilegedOnlineAssistance(owner, executionOptions)
        },
        {
          ReleaseNotesVisibilityProperty,
          UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_release_notes")
        },
        {
          WebsiteVisibilityProperty,
          UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_open_web_site")
        },
        {
          SendFeedbackVisibilityProperty,
          UtilityBase.Current.IsUserPrivileged(owner, executionOptions, "fenladex_feedback")
        }
      };

      // Set visibilities.
      foreach (KeyValuePair<DependencyProperty, bool> k in vTechnicalVisibilityProperties)
      {
        // Each dictionary entry maps a visibility property to a flag: true becomes Visible and
        // false becomes Collapsed, so a hidden button takes no layout space. For example, if the
        // about privilege check returns false, AboutVisibility becomes Collapsed.
        // VisitForumsVisibilityProperty has no entry, so it keeps its registered default, which
        // for the Visibility enum is Visible.
        if (k.Value)
        {
          // SetValue writes the dependency property directly, bypassing CLR wrappers such as
          // AboutVisibility, so any logic added to those setters would not run here.
          SetValue(k.Key, Visibility.Visible);
        }
        else
        {
          SetValue(k.Key, Visibility.Collapsed);
        }
      }
    }

    /// <summary>
    /// Command to start online assistance.
    /// </summary>
    public RelayCommand OnlineAssistanceCommand
    {
      get
      {
        // The cast relies on the property being registered with typeof(RelayCommand); SetValue
        // rejects values of any other type, so only a RelayCommand or null can be stored.
        return (RelayCommand)GetValue(OnlineAssistanceCommandProperty);
      }
      set
      {
        SetValue(OnlineAssistanceCommandProperty, value);
      }
    }

    /// <summary>
    /// Bound to the website toolbar action. Its handler is assigned once in the constructor and
    /// calls ExecuteDraritixWebsiteCommand.
    /// </summary>
    public RelayCommand DraritixWebsiteCommand
    {
      get
      {
        return (RelayCommand)GetValue(DraritixWebsiteCommandProperty);
      }
      set
      {
        SetValue(DraritixWebsiteCommandProperty, value);
      }
    }

    /// <summary>
    /// Bound to the release notes action, whose visibility depends on the release notes privilege
    /// check in ConfigureVisibilities.
    /// </summary>
    public RelayCommand ReleaseNotesCommand
    {
      get
      {
        return (RelayCommand)GetValue(ReleaseNotesCommandProperty);
      }
      set
      {
        SetValue(ReleaseNotesCommandProperty, value);
      }
    }

    /// <summary>
    /// Bound to the feedback action. The handler opens the feedback dialog and reports any
    /// exception instead of propagating it.
    /// </summary>
    public RelayCommand SendFeedbackCommand
    {
      get
      {
        return (RelayCommand)GetValue(SendFeedbackCommandProperty);
      }
      set
      {
        SetValue(SendFeedbackCommandProperty, value);
      }
    }

    /// <summary>
    /// Command to show about dialog.
    /// </summary>
    public RelayCommand AboutCommand
    {
      // Assigned in the constructor even when the user lacks the about privilege; only
      // AboutVisibility hides the control.
      get
      {
        return (RelayCommand)GetValue(AboutCommandProperty);
      }
      set
      {
        SetValue(AboutCommandProperty, value);
      }
    }

    /// <summary>
    /// Command to show Help.
    /// </summary>
    public RelayCommand HelpCommand
    {
      // As with About, this command always exists, and HelpVisibility alone decides whether its
      // control is shown.
      get
      {
        return (RelayCommand)GetValue(HelpCommandProperty);
      }
      set
      {
        SetValue(HelpCommandProperty, value);
      }
    }

    /// <summary>
    /// Command to show diagnostics.
    /// </summary>
    public RelayCommand DiagnosticsCommand
    {
      // Shown only when IsUserPrivilegedDiagnostics returned true while the visibilities were
      // configured.
      get
      {
        return (RelayCommand)GetValue(DiagnosticsCommandProperty);
      }
      set
      {
        SetValue(DiagnosticsCommandProperty, value);
      }
    }
    
    /// <summary>
    /// Looks up the community forums address for the product name given, then opens it through
    /// UtilityBase. Any exception from either step goes to HandleUnexpectedException with a null
    /// third argument instead of propagating to the binding.
    /// </summary>
    private void ExecuteVisitForumsCommand(GlobalState owner, ExecutionOptions executionOptions)
    {
      try
      {
        // The lookup and the open share one try block, so a failed lookup skips opening any
        // address.
        String locationUrl = Product.GetCommunityForumsUrl(owner, executionOptions, "Draritix Runtime");

        // Redirect.
        UtilityBase.Current.OpenUrl(owner, executionOptions, locationUrl);
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);
      }
    }

    /// <summary>
    /// Online assistance is requested with both trailing arguments null, so no extra context is
    /// passed along.
    /// </summary>
    private void ExecuteOnlineAssistanceCommand()
    {
      try
      {
        UtilityBase.Current.RequestOnlineAssistance(owner, executionOptions, null, null);
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);
      }
    }

    /// <summary>
    /// Help is likewise opened with null trailing arguments. Failures are reported the same way as
    /// in the other shared actions.
    /// </summary>
    private void ExecuteHelpCommand()
    {
      try
      {
        UtilityBase.Current.OpenHelp(owner, executionOptions, null, null);
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);
      }
    }

    /// <summary>
    /// The diagnostics dialog is shown through GenericUIHelper.UserInteraction rather than
    /// UtilityBase, but errors are handled the same way as in the other actions.
    /// </summary>
    private void ExecuteDiagnosticsCommand()
    {
      try
      {
        GenericUIHelper.UserInteraction.ShowDiagnosticsDialog(owner, executionOptions);
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);
      }
    }

    /// <summary>
    /// Opens the website through UtilityBase. An exception is reported and leaves this window in
    /// its current state.
    /// </summary>
    private void ExecuteDraritixWebsiteCommand()
    {
      try
      {
        UtilityBase.Current.OpenDraritixWebsite(owner, executionOptions);
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);
      }
    }

    /// <summary>
    /// The release notes to open are chosen by the fixed key passed as the last argument.
    /// </summary>
    private void ExecuteReleaseNotesCommand()
    {
      try
      {
        UtilityBase.Current.OpenReleaseNotes(owner, executionOptions, "draritix-runtime");
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);
      }
    }

    /// <summary>
    /// The feedback dialog is shown through GenericUIHelper.UserInteraction, and any exception is
    /// reported rather than propagated.
    /// </summary>
    private void ExecuteSendFeedbackCommand()
    {
      try
      {
        GenericUIHelper.UserInteraction.ShowFeedbackDialog(owner, executionOptions);
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);
      }
    }

    /// <summary>
    /// The about dialog is shown through UtilityBase, and any exception is reported rather than
    /// propagated.
    /// </summary>
    private void ExecuteAboutCommand()
    {
      try
      {
        UtilityBase.Current.ShowAboutDialog(owner, executionOptions);
      }
      catch (Exception e)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, e);
      }
    }

    /// <summary>
    /// Name.
    /// </summary>
    public String Name
    {
      // Working copy of the script name. Save assigns it to pluginScript.Name after tracing the
      // name the script held before this save.
      get
      {
        return (String)GetValue(NameProperty);
      }
      set
      {
        SetValue(NameProperty, value);
      }
    }

    /// <summary>
    /// Statements.
    /// </summary>
    public String Statements
    {
      // Holds the SQL text being edited. It is stored as typed, and neither this property nor Save
      // checks its content.
      get
      {
        return (String)GetValue(StatementsProperty);
      }
      set
      {
        SetValue(StatementsProperty, value);
      }
    }

    /// <summary>
    /// Documentation.
    /// </summary>
    public String Documentation
    {
      // Working copy of the documentation text, copied back unchanged by Save.
      get
      {
        return (String)GetValue(DocumentationProperty);
      }
      set
      {
        SetValue(DocumentationProperty, value);
      }
    }

    /// <summary>
    /// Instructions to show when executing.
    /// </summary>
    public string Instructions
    {
      // Working copy of the instructions, set from the script in the constructor and written back
      // by Save.
      get { return (string)GetValue(InstructionsProperty); }
      set { SetValue(InstructionsProperty, value); }
    }

    /// <summary>
    /// Parameters.
    /// </summary>
    public List<PluginParameter> Parameters
    {
      // Starts as a list of clones, so edits to its items do not touch the script's own parameter
      // objects until Save assigns this list. EditParameters replaces the list reference rather
      // than editing it in place.
      get { return (List<PluginParameter>)GetValue(ParametersProperty); }
      set { SetValue(ParametersProperty, value); }
    }

    /// <summary>
    /// Plug-in.
    /// </summary>
    public Plugin Plugin
    {
      // Save changes the script object in place and then calls SaveAsJson on this plug-in, not on
      // the script, writing to the plug-in's own FileNamePath.
      get { return (Plugin)GetValue(PluginProperty); }
      set { SetValue(PluginProperty, value); }
    }

    /// <summary>
    /// Plug-in script.
    /// </summary>
    public PluginScript PluginScript
    {
      // Holds the caller's script object, not a copy. Save mutates it before the JSON write, so
      // other holders of this reference see the new values even if the write then throws.
      get { return (PluginScript)GetValue(PluginScriptProperty); }
      set { SetValue(PluginScriptProperty, value); }
    }

    /// <summary>
    /// Save the plug-in.
    /// </summary>
    private void Save()
    {
      try
      {
        PluginScript pluginScript = PluginScript;

        // Traced before the fields are overwritten, so the log shows the name the script held
        // before this save.
        DraritixTrace.WriteLine(owner, executionOptions, "Save plug-in script '" + pluginScript.Name + "'.", "itgenevm017", loggingLevel: LoggingLevel.Debug);

        // All five fields are copied unconditionally, so unchanged values are simply written back
        // as they were.
        pluginScript.Name = Name;
        pluginScript.Statements = Statements;
        pluginScript.Documentation = Documentation;
        pluginScript.Instructions = Instructions;
        // The working list itself is assigned, not a copy, so after saving the script and this
        // view model share the same list object.
        pluginScript.Parameters = Parameters;       // Required: others' ones can be added.

        // The plug-in is written back to the path it already holds; no new path is chosen here.
        String physicalFileName = Plugin.FileNamePath;
        Plugin.SaveAsJson(owner, executionOptions, physicalFileName);

        // The window closes with a true result only after the write returns. If SaveAsJson throws,
        // the window stays open and the catch rethrows with `throw;`, keeping the original stack
        // trace, so a save failure reaches the command's caller instead of the error handler.
        this.Close(true);
      }
      catch (Exception)
      {
        throw;
      }
    }

    /// <summary>
    /// Edit parameters.
    /// </summary>
    private void EditParameters()
    {
      try
      {
        // The script is read only to name it in the trace; the nested dialog works on the view
        // model's own Parameters list.
        PluginScript pluginScript = PluginScript;

        DraritixTrace.WriteLine(owner, executionOptions, "Edit plug-in script parameters for '" + pluginScript.Name + "'.", "itgenevm018", loggingLevel: LoggingLevel.Debug);

        // The child view model receives the plug-in, the script and the current working list.
        // Edits accepted earlier but not yet saved are therefore what the dialog starts from.
        EditParametersViewModel viewModelParameters = new EditParametersViewModel(this.Owner, executionOptions, this.Plugin, this.PluginScript, this.Parameters);

        EditParametersWindow newWindow = new EditParametersWindow(this.Owner, executionOptions, viewModelParameters);

        // ShowDialog returns a nullable bool, and GetValueOrDefault treats null as false. Only an
        // explicit true result adopts the new list; cancelling or closing leaves Parameters
        // unchanged.
        if (newWindow.ShowDialog().GetValueOrDefault())
        {
          // ToList copies the child's sequence into a new list, so later changes to the child's
          // collection do not alter this one. The items themselves are shared, not copied.
          // Assigning a new reference also updates the dependency property for bindings.
          Parameters = viewModelParameters.Parameters.ToList();
        }
      }
      catch (Exception e)
      {
        // Unlike Save, failures here are reported through the error handler, and the current
        // parameter list stays as it was.
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
      }
    }

    /// <summary>
    /// Command to save.
    /// </summary>
    public RelayCommand SaveCommand
    {
      // Bound to the save control. Invoking it writes the plug-in file and closes the window on
      // success.
      get
      {
        return (RelayCommand)GetValue(SaveCommandProperty);
      }
      set
      {
        SetValue(SaveCommandProperty, value);
      }
    }

    /// <summary>
    /// Command to edit parameters.
    /// </summary>
    public RelayCommand EditParametersCommand
    {
      // Bound to the edit parameters control. Invoking it blocks on a modal dialog until that
      // dialog closes.
      get
      {
        return (RelayCommand)GetValue(EditParametersCommandProperty);
      }
      set
      {
        SetValue(EditParametersCommandProperty, value);
      }
    }

    /// <summary>
    /// Command to visit the online forums.
    /// </summary>
    public RelayCommand VisitForumsCommand
    {
      // Its handler uses the owner and options captured in the constructor rather than the
      // inherited members.
      get
      {
        return (RelayCommand)GetValue(VisitForumsCommandProperty);
      }
      set
      {
        SetValue(VisitForumsCommandProperty, value);
      }
    }

    /// <summary>
    /// Save toolbar button visibility.
    /// </summary>
    public Visibility SaveVisibility
    {
      // ConfigureVisibilities sets this to Visible for every user, since its entry is a constant
      // true.
      get
      {
        return (Visibility)GetValue(SaveVisibilityProperty);
      }
      set
      {
        SetValue(SaveVisibilityProperty, value);
      }
    }

    /// <summary>
    /// Edit parameters toolbar button visibility.
    /// </summary>
    public Visibility EditParametersVisibility
    {
      // Also fixed to Visible by ConfigureVisibilities, independent of any privilege check.
      get
      {
        return (Visibility)GetValue(EditParametersVisibilityProperty);
      }
      set
      {
        SetValue(EditParametersVisibilityProperty, value);
      }
    }

    /// <summary>
    /// About toolbar button visibility.
    /// </summary>
    public Visibility AboutVisibility
    {
      // Visible only when the about privilege check passed during construction; the check is not
      // repeated later.
      get
      {
        return (Visibility)GetValue(AboutVisibilityProperty);
      }
      set
      {
        SetValue(AboutVisibilityProperty, value);
      }
    }

    /// <summary>
    /// Close toolbar button visibility.
    /// </summary>
    public Visibility CloseVisibility
    {
      // Always set to Visible, so the window can always be closed from its toolbar.
      get
      {
        return (Visibility)GetValue(CloseVisibilityProperty);
      }
      set
      {
        SetValue(CloseVisibilityProperty, value);
      }
    }

    /// <summary>
    /// Diagnostics toolbar button visibility.
    /// </summary>
    public Visibility DiagnosticsVisibility
    {
      // Reflects the diagnostics privilege check made once in the constructor.
      get
      {
        return (Visibility)GetValue(DiagnosticsVisibilityProperty);
      }
      set
      {
        SetValue(DiagnosticsVisibilityProperty, value);
      }
    }

    /// <summary>
    /// Help split toolbar button visibility.
    /// </summary>
    public Visibility HelpSplitButtonVisibility
    {
      // The split button is always Visible, even when the help entry inside it is collapsed by
      // HelpVisibility.
      get
      {
        return (Visibility)GetValue(HelpSplitButtonVisibilityProperty);
      }
      set
      {
        SetValue(HelpSplitButtonVisibilityProperty, value);
      }
    }

    /// <summary>
    /// Help toolbar button visibility.
    /// </summary>
    public Visibility HelpVisibility
    {
      // Follows the help privilege check and is independent of HelpSplitButtonVisibility.
      get
      {
        return (Visibility)GetValue(HelpVisibilityProperty);
      }
      set
      {
        SetValue(HelpVisibilityProperty, value);
      }
    }

    /// <summary>
    /// Visit the forums toolbar button visibility.
    /// </summary>
    public Visibility VisitForumsVisibility
    {
      // ConfigureVisibilities never sets this, so it stays at its default Visible unless some
      // caller or binding changes it.
      get
      {
        return (Visibility)GetValue(VisitForumsVisibilityProperty);
      }
      set
      {
        SetValue(VisitForumsVisibilityProperty, value);
      }
    }

    /// <summary>
    /// Online assistance toolbar button visibility.
    /// </summary>
    public Visibility OnlineAssistanceVisibility
    {
      // Driven by IsUserPrivilegedOnlineAssistance rather than the generic privilege check used
      // for most entries.
      get
      {
        return (Visibility)GetValue(OnlineAssistanceVisibilityProperty);
      }
      set
      {
        SetValue(OnlineAssistanceVisibilityProperty, value);
      }
    }

    /// <summary>
    /// Release notes toolbar button visibility.
    /// </summary>
    public Visibility ReleaseNotesVisibility
    {
      // Driven by the release notes privilege check made during construction.
      get
      {
        return (Visibility)GetValue(ReleaseNotesVisibilityProperty);
      }
      set
      {
        SetValue(ReleaseNotesVisibilityProperty, value);
      }
    }

    /// <summary>
    /// Website toolbar button visibility.
    /// </summary>
    public Visibility WebsiteVisibility
    {
      // Driven by the privilege check for opening the website; the command itself exists
      // regardless.
      get
      {
        return (Visibility)GetValue(WebsiteVisibilityProperty);
      }
      set
      {
        SetValue(WebsiteVisibilityProperty, value);
      }
    }

    /// <summary>
    /// Send feedback toolbar button visibility.
    /// </summary>
    public Visibility SendFeedbackVisibility
    {
      // Driven by the feedback privilege check; when it fails the control is collapsed rather than
      // disabled.
      get
      {
        return (Visibility)GetValue(SendFeedbackVisibilityProperty);
      }
      set
      {
        SetValue(SendFeedbackVisibilityProperty, value);
      }
    }

    /// <summary>
    /// Parameter.
    /// </summary>
    public class ParameterViewModel 
      : ViewModelBase
    {
      /// <summary>
      /// Code.
      /// </summary>
      public static readonly DependencyProperty CodeProperty = DependencyProperty.Register("Code", typeof(string), typeof(ParameterViewModel));

      /// <summary>
      /// Description.
      /// </summary>
      public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(ParameterViewModel));

      /// <summary>
      /// Data type.
      /// </summary>
      public static readonly DependencyProperty DotnetDataTypeProperty = DependencyProperty.Register("DotnetDataType", typeof(string), typeof(ParameterViewModel));

      /// <summary>
      /// Documentation.
      /// </summary>
      public static readonly DependencyProperty DocumentationProperty = DependencyProperty.Register("Documentation", typeof(string), typeof(ParameterViewModel));

      /// <summary>
      /// Value.
      /// </summary>
      public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object), typeof(ParameterViewModel));

      /// <summary>
      /// Lookup set for the constructor's data type check. A HashSet&lt;string&gt; built without a
      /// comparer matches case-sensitively, so "int32" passes while "Int32" is rejected.
      /// </summary>
      private static HashSet<string> ValidDotnetDataTypes = new HashSet<string> { "boolean", "string", "datetime", "int64", "int32", "int16", "decimal", "double", "float", "uint64", "uint32", "uint16", "char" };

      /// <summary>
      /// Constructor of the view model with an existing parameter to edit.
      /// </summary>
      /// <param name="owner">Owner of this object.</param>
      /// <param name="executionOptions">Execution options.</param>
      /// <param name="pluginParameter">Parameter.</param>
      /// <param name="dotnetDataType">Data type.</param>
      /// <param name="value">Value.</param>
      public ParameterViewModel(GlobalState owner, ExecutionOptions executionOptions, PluginParameter pluginParameter, String dotnetDataType, object value)
        : base(owner, executionOptions)
      {
        // The checks run in order: null parameter, missing type, then unsupported type. An empty
        // type string is caught by the second check before the set lookup.
        if (pluginParameter == null)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenevm006", "Plugin parameter is null.");
        }
        if (String.IsNullOrEmpty(dotnetDataType))
        {
          // The message names the parameter's code, which is safe here because the null parameter
          // case was already rejected.
          throw new DraritixSystemException(owner, executionOptions, "itgenevm007", "Data type is missing for parameter '" + pluginParameter.Code + "'.");
        }
        if (!ValidDotnetDataTypes.Contains(dotnetDataType))
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenevm008", "Data type '" + dotnetDataType + "' is not supported.");
        }

        // Code, description and documentation come from the parameter, but the data type comes
        // from the argument. Value is stored as given, without being checked against that type.
        this.Code = pluginParameter.Code;
        this.Description = pluginParameter.Description;
        this.DotnetDataType = dotnetDataType;
        this.Documentation = pluginParameter.Documentation;
        this.Value = value;
      }

      /// <summary>
      /// Code.
      /// </summary>
      public String Code
      {
        // Copied from the plug-in parameter at construction and not synchronized back to it by
        // this class.
        get
        {
          return (String)GetValue(CodeProperty);
        }
        set
        {
          SetValue(CodeProperty, value);
        }
      }

      /// <summary>
      /// Description.
      /// </summary>
      public String Description
      {
        // Holds the description taken from the plug-in parameter when this view model was built.
        get
        {
          return (String)GetValue(DescriptionProperty);
        }
        set
        {
          SetValue(DescriptionProperty, value);
        }
      }

      /// <summary>
      /// Data type.
      /// </summary>
      public String DotnetDataType
      {
        // Always holds one of the names in ValidDotnetDataTypes after construction, because the
        // constructor rejects any other value; the setter itself does not repeat that check.
        get
        {
          return (String)GetValue(DotnetDataTypeProperty);
        }
        set
        {
          SetValue(DotnetDataTypeProperty, value);
        }
      }

      /// <summary>
      /// Documentation.
      /// </summary>
      public String Documentation
      {
        // Documentation text copied from the plug-in parameter at construction.
        get
        {
          return (String)GetValue(DocumentationProperty);
        }
        set
        {
          SetValue(DocumentationProperty, value);
        }
      }

      /// <summary>
      /// Value.
      /// </summary>
      public object Value
      {
        // Registered as typeof(object), so any value, including null, is accepted regardless of
        // DotnetDataType.
        get
        {
          return GetValue(ValueProperty);
        }
        set
        {
          SetValue(ValueProperty, value);
        }
      }
    }
  }

  /// <summary>
  /// Interaktielogika voor EditPluginScriptWindow.xaml
  /// </summary>
  public partial class EditPluginScriptWindow : 
    RibbonWindowBase<EditPluginScriptViewModel>
  {
    /// <summary>
    /// Constructor of the window to edit plug-in scripts.
    /// </summary>
    /// <param name="owner">Owner of this object.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="model">View model to use.</param>
    public EditPluginScriptWindow(GlobalState owner, ExecutionOptions executionOptions, EditPluginScriptViewModel model) 
      : base(owner, executionOptions, model)
    {
      // Loads the XAML-defined content before the model is assigned as the data source.
      InitializeComponent();

      // Setting DataContext to the same model passed to the base constructor lets the XAML
      // bindings read its dependency properties and commands.
      DataContext = model;
    }

    /// <summary>
    /// Disable escape key as it conflicts with 'no' in yesno-dialog.
    /// </summary>
    protected override Boolean DisableEscapeKey
    {
      // Returns a constant, so escape handling is disabled for every instance whatever the model's
      // state.
      get
      {
        return true;
      }
    }
  }
}
