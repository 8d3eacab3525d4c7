/*
 * Shows a console menu for viewing and changing trace settings, with all trace state held in a
 * TraceSettingsModel. Show fails if no utility is current and checks access to the trace function.
 * It then sets the title, a handler that prints the current settings, and five numbered items
 * before handing control to the base menu. Each item makes one model call; changing the folder
 * first asks the user for a validated path.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;
using Translations = Draritix.Producer.Data.Translations;

using static Draritix.Producer.GenericUIHelper;

namespace Draritix.Producer;

public class TraceTextForm : ConsoleMenuForm
{
  /// <summary>
  /// Shared by every menu handler; when the caller passes none, a fresh model is built from the
  /// same owner and options.
  /// </summary>
  private readonly TraceSettingsModel model;

  public TraceTextForm(GlobalState owner, ExecutionOptions executionOptions, TraceSettingsModel model = null) : base(owner, executionOptions) {
    this.model = model ?? new TraceSettingsModel(owner, executionOptions);
  }

  private void ShowTraceSettings(GlobalState owner, ExecutionOptions executionOptions) {
    foreach (KeyValuePair<string, string> pair in this.model.Describe()) {
      // Keys are padded to 40 characters so the values line up in one column.
      ConsoleUtility.Print(owner, executionOptions, pair.Key.PadRight(40) + " " + pair.Value, false, true, ConsoleColor.Gray);
    }

    ConsoleUtility.Print(owner, executionOptions, "", false, true);
  }

  private void SwitchTraceOn(GlobalState owner, ExecutionOptions executionOptions) {
    model.SwitchTrace(true);
  }

  private void SwitchTraceOff(GlobalState owner, ExecutionOptions executionOptions) {
    model.SwitchTrace(false);
  }

  private void SwitchTraceFile(GlobalState owner, ExecutionOptions executionOptions) {
    model.SwitchTraceToFile(true);
  }

  private void SwitchTraceFileOff(GlobalState owner, ExecutionOptions executionOptions) {
    model.SwitchTraceToFile(false);
  }

  private void ChangeFolder(GlobalState owner, ExecutionOptions executionOptions) {
    string folder = model.Folder;

    // Blank input passes validation, as does any path that is a full path once trimmed, stripped
    // of surrounding quotes and environment-expanded. The model changes only when the question
    // returns true, and it receives the entered text as typed, not the expanded form.
    if (UserInteraction.AskQuestionString(
          owner, executionOptions, null, ref folder, DataContext.Current.Translations.fenladex_trs_trace_folder,
          200, 70, MessageType.Question, "itgentsm005", false,
          path => string.IsNullOrWhiteSpace(path) ||
                  TraceSettingsModel.IsFullPath(Environment.ExpandEnvironmentVariables((path ?? string.Empty).Trim().Trim('"').Trim())))) {
      model.ChangeFolder(folder);
    }
  }

  public override bool Show(GlobalState owner, ExecutionOptions executionOptions) {
    // Checked first because the access check below is made through this instance.
    if (UtilityBaseCore.Current is null) {
      throw new DraritixSystemException(owner, executionOptions, "itgentsm006", "Missing utility.");
    }

    UtilityBaseCore.Current.CheckFormFunctionAccess(owner, executionOptions, "fenladex_trace");

    Translations tr = DataContext.Current.Translations;

    this.Title     = tr.fenladex_trs_settings;

    this.PreMenuHandler = ShowTraceSettings;

    this.MenuItems = new List<ConsoleMenuItem>
    {
      new ConsoleMenuItem(owner, executionOptions, "1", tr.fenladex_trs_switch_trace_on, SwitchTraceOn),
      new ConsoleMenuItem(owner, executionOptions, "2", tr.fenladex_trs_switch_trace_off, SwitchTraceOff),
      new ConsoleMenuItem(owner, executionOptions, "3", tr.fenladex_trs_switch_file_on, SwitchTraceFile),
      new ConsoleMenuItem(owner, executionOptions, "4", tr.fenladex_trs_switch_file_off, SwitchTraceFileOff),
      new ConsoleMenuItem(owner, executionOptions, "5", tr.fenladex_trs_change_folder, ChangeFolder)
    };

    return base.Show(owner, executionOptions);
  }
}
