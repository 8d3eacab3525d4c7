/*
 * Declares the ribbon's private state fields and its tab, group, button, label and toggle
 * controls, and handles status-change notifications. When a connection opens or closes, the
 * handler calls RefreshRibbonState and then LoadWorkbookSettings with the workbook that is active
 * in the Excel host, so the refresh always happens before the settings load. Any other event type
 * leaves the switch without doing anything. An exception from either step goes to the shared
 * unexpected-exception handler instead of escaping, and the handler returns true in every case.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;
using Draritix.Producer.Control.Properties;
using Draritix.Producer.Explain;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using Draritix.Data;
using Draritix.Producer.ExcelAddIn;
using Draritix.Driver.SystemInformation;
using Draritix.Producer.OData.Api;
using Draritix.Producer.Odi;
using Draritix.Producer.Odi.Integration;
using Draritix.Producer.QueryLiveExisting;
using Draritix.Producer.QueryLiveNew;
using Draritix.Producer.Record;
using Draritix.Producer.RecordReplay;
using Draritix.Producer.Replay;
using Draritix.Producer.Session;
using Draritix.Producer.Sql;
using Helpers.Conversions;
using FilterType=Draritix.Producer.QueryLiveExisting.FilterType;
using Font=System.Drawing.Font;
using Utility=Draritix.Windows.Forms.Utility;

namespace Draritix.Producer.Control
{
  public partial class ActionsRibbon : RibbonBase
  {
    private iea_blocks_v blockVersion;
    private iea_fields_v fieldsView;
    private string selectedRowEntityId;
    private bool isUpdating;
    private ModelCache modelCache;
    private Dictionary<string, RibbonButton> buttonsByName;
    private List<RibbonButton> allButtons;
    private bool isRefreshing;

    private System.ComponentModel.IContainer components;

    /// <summary>
    /// The ribbon controls are internal, so any code in the same assembly can reach them, while the
    /// state fields above stay private to this class.
    /// </summary>
    internal RibbonTab MainTab;
    internal RibbonButton ConnectButton;
    internal RibbonGroup ConnectGroup;
    internal RibbonMenu ObjectsMenu;
    internal RibbonButton RefreshButton;
    internal RibbonGroup ObjectsGroup;
    internal RibbonSplitButton ExportSplitButton;
    internal RibbonGroup ExportGroup;
    internal RibbonButton ExportExcelButton;
    internal RibbonButton ExportCsvButton;
    internal RibbonGroup QueryGroup;
    internal RibbonSplitButton QuerySplitButton;
    internal RibbonButton RunQueryButton;
    internal RibbonButton StopQueryButton;
    internal RibbonButton SaveQueryButton;
    internal RibbonButton LoadQueryButton;
    internal RibbonLabel StatusLabel;
    internal RibbonLabel VersionLabel;
    internal RibbonGroup SettingsGroup;
    internal RibbonGroup HelpGroup;
    internal RibbonButton HelpButton;
    internal RibbonButton AboutButton;
    internal RibbonButton LicenseButton;
    internal RibbonButton FeedbackButton;
    internal RibbonButton SupportButton;
    internal RibbonTab SecondaryTab;
    internal RibbonGroup ToolsGroup;
    internal RibbonLabel ToolsLabel;
    internal RibbonLabel ToolsHintLabel;
    internal RibbonLabel ToolsNoteLabel;
    internal RibbonGroup TemplatesGroup;
    internal RibbonLabel TemplatesLabel;
    internal RibbonLabel TemplatesHintLabel;
    internal RibbonLabel TemplatesNoteLabel;
    internal RibbonGroup OptionsGroup;
    internal RibbonToggleButton AutoRefreshToggle;
    internal RibbonButton OptionsButton;
    internal RibbonButton ResetButton;
    internal RibbonButton ApplyButton;
    internal RibbonGroup FilterGroup;
    internal RibbonButton FilterAddButton;
    internal RibbonButton FilterRemoveButton;
    internal RibbonButton FilterClearButton;
    internal RibbonButton FilterApplyButton;
    internal RibbonButton FilterEditButton;
    internal RibbonButton FilterSaveButton;
    internal RibbonButton FilterLoadButton;
    internal RibbonToggleButton FilterToggle;
    internal RibbonSplitButton HistorySplitButton;
    internal RibbonButton HistoryBackButton;
    internal RibbonButton HistoryForwardButton;
    internal RibbonButton HistoryClearButton;
    internal RibbonButton HistoryExportButton;
    internal RibbonGroup HistoryGroup;
    internal RibbonGroup ActionsGroup;
    internal RibbonButton DiagnosticsLogButton;
    internal RibbonButton DiagnosticsTraceButton;
    internal RibbonButton DiagnosticsDumpButton;
    internal RibbonButton DiagnosticsClearButton;
    internal RibbonButton DiagnosticsCheckButton;
    internal RibbonButton DiagnosticsReportButton;
    internal RibbonButton DiagnosticsHelpButton;
    internal RibbonButton DiagnosticsSendButton;
    internal RibbonButton DiagnosticsTestButton;
    internal RibbonButton DiagnosticsCopyButton;
    internal RibbonGroup ExtrasGroup;
    internal RibbonButton ExtrasButton;
    internal RibbonGroup ExtrasSecondaryGroup;
    internal RibbonButton ExtrasSecondaryButton;

    /// <summary>
    /// Receives a status change and keeps the ribbon in step with the connection. Its bool result
    /// does not depend on the event type or on whether a step failed, so a caller cannot use it to
    /// tell whether work was done.
    /// </summary>
    private bool OnStatusChanged(
      object sender,
      StatusChangeEventArgs ea)
    {
      try
      {
        EventType evtType;

        // The event type is read once and then used to pick a case in the switch.
        evtType = ea.EventType;

        switch (evtType)
        {
          // Opening a connection refreshes the ribbon first, then reads settings from whichever
          // workbook is active at the moment the event arrives; that workbook is not cached in a
          // field.
          case EventType.OpenConnection:
            {
              RefreshRibbonState();

              LoadWorkbookSettings(
                ExcelHost.Current.ExcelApplication.ActiveWorkbook);
              break;
            }
          // Closing a connection runs the same two steps in the same order as opening one, so the
          // ribbon and the workbook settings are brought up to date after either change.
          case EventType.CloseConnection:
            {
              RefreshRibbonState();

              LoadWorkbookSettings(
                ExcelHost.Current.ExcelApplication.ActiveWorkbook);
              break;
            }
        }
      }
      catch (Exception exc)
      {
        // Exceptions from the refresh or the settings load are passed here and not rethrown, so
        // the code that raised the status event never sees them. Each of the two boolean arguments
        // comes from testing an IntegerConstants lookup against zero, and the message argument is
        // null.
        bool handled = Utility.Current.HandleUnexpectedException(exc,
                                                      IntegerConstants.Get(516) != 0,
                                                      (string)null,
                                                      IntegerConstants.Get(520) != 0,
                                                      EmptyValues.DefaultFlags);
      }

      // Every path reaches this line, including the one through the catch block, so the method
      // returns true whatever the event type and even after a failure.
      return true;
    }
  }
}
