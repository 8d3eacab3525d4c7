/*
 * Builds the Excel actions ribbon and starts its startup work. The constructor sets up the
 * designer components and error tracing, collects the ten custom buttons into a fixed pool, and
 * adds a hidden button for connection activity. On load, the ribbon records the UI thread and
 * routes dispatcher exceptions to the unexpected-exception handler. It then runs InitializeRibbon
 * and LoadFirstTime in the background. ShowConnectionActivity later wires an indicator to the
 * hidden button once. Failures are traced as warnings or passed to an error handler instead of
 * propagating.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Infragistics.Win.UltraWinGrid;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Eco;
using Draritix.Producer.Applications;
using Draritix.Producer.Data;
using Draritix.Producer.Example;
using Draritix.Producer.RuntimeBase;
using Draritix.Producer.Office;
using Draritix.Producer.Rule;
using Draritix.Producer.UserInterface;
using Draritix.Producer.Windows.Forms;
using Draritix.UserInterface.Windows;
using Microsoft.Office.Core;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Win32;
using Application = Microsoft.Office.Interop.Excel.Application;
using CultureInfo = System.Globalization.CultureInfo;
using File = System.IO.File;
using FileInfo = System.IO.FileInfo;
using Path = System.IO.Path;
using Window = System.Windows.Window;

using System.Windows.Forms;
using Draritix.Data.Json;
using Draritix.Data.Providers;
using Draritix.Producer.Diagnostics;

namespace Draritix.Producer.Control
{
  public partial class ActionsRibbon : RibbonBase, IActionRibbon
  {
    private bool UPGRADE_MODEL_BUTTON_AVAILABLE;
    private bool VALIDATE_MODEL_BUTTON_AVAILABLE;

    private String previousDocumentPath;

    private iea_blocks_v selectedBlock;
    private iea_fields_v selectedField;
    private string selectedRowEntityId;

    private bool ignoreSheetChangeEvent;

    /// <summary>
    /// Presence of this cache is what WorkbookHasModel reports, so setting it to null marks the
    /// workbook as having no model.
    /// </summary>
    private ModelCache modelCache;

    private Dictionary<string, RibbonButton> customRibbonButtons;
    /// <summary>
    /// Fixed pool of the ten designer buttons in order custom1 to custom10; customRibbonButtons
    /// starts empty and is filled separately by string key.
    /// </summary>
    private List<RibbonButton> allCustomRibbonButtons;

    private bool isDesignModeChanging;
    private bool buildingBlocksLoadFailureShown;

    /// <summary>
    /// Non-null once ShowConnectionActivity has finished, which makes later calls return early.
    /// </summary>
    private ConnectionActivityRibbonIndicator connectionActivity;
    /// <summary>
    /// Stays null if AddConnectionActivityButton failed, and ShowConnectionActivity then does
    /// nothing.
    /// </summary>
    private RibbonButton connectionActivityButton;

    private IContainer components;

    private bool WorkbookHasModel => modelCache != null;

    public ActionsRibbon()
      : base(Globals.Factory.GetRibbonFactory())
    {
      try
      {
        InitializeComponent();
        // Runs before the first DraritixTrace call below so that error tracing is ready when
        // tracing starts.
        ErrorToTrace.Initialize(owner, executionOptions);

        DraritixTrace.WriteLine(owner, executionOptions, "Register Draritix custom buttons.", CbsIdDraritix.itgencrn001);
        customRibbonButtons = new Dictionary<string, RibbonButton>(10);

        // List order decides which designer button each custom slot maps to.
        allCustomRibbonButtons = new List<RibbonButton>(10);
        allCustomRibbonButtons.Add(custom1Button);
        allCustomRibbonButtons.Add(custom2Button);
        allCustomRibbonButtons.Add(custom3Button);
        allCustomRibbonButtons.Add(custom4Button);
        allCustomRibbonButtons.Add(custom5Button);
        allCustomRibbonButtons.Add(custom6Button);
        allCustomRibbonButtons.Add(custom7Button);
        allCustomRibbonButtons.Add(custom8Button);
        allCustomRibbonButtons.Add(custom9Button);
        allCustomRibbonButtons.Add(custom10Button);

        AddConnectionActivityButton();
      }
      catch (Exception ex)
      {
        // Any construction failure, including one from InitializeComponent, goes to the
        // unexpected-exception handler.
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    private void AddConnectionActivityButton()
    {
      try
      {
        // Created hidden and image-only; ShowConnectionActivity later fills in the label, image
        // and tip and makes it visible.
        var button = Factory.CreateRibbonButton();
        button.Visible = false;
        button.ShowLabel = false;
        button.ShowImage = true;

        connectionGroup.Items.Add(button);

        // Assigned only after the add succeeds, so a failed add leaves the field null.
        connectionActivityButton = button;
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(owner, executionOptions,
          $"The button of the indicator of the activity on the connections could not be added: {ex}.", CbsIdDraritix.itgenacm051,
          loggingLevel: LoggingLevel.Warning,
          loggingTags: LoggingTags.ExceptionHandlingTags);
      }
    }

    private void ShowConnectionActivity(GlobalState owner, ExecutionOptions executionOptions)
    {
      try
      {
        // Keeps the indicator single: it returns if one is already placed or if there is no button
        // to host it.
        if (connectionActivity != null || connectionActivityButton == null)
        {
          return;
        }

        var button = connectionActivityButton;
        var indicator = new ConnectionActivityRibbonIndicator(
            owner,
            executionOptions,
            DataContext.Current.GetConnectionManager(owner, executionOptions)
          );

        button.Label = DataContext.Current.Translations.fenladex_connection_activity_title;
        button.Image = indicator.Image;
        button.ScreenTip = indicator.ToolTipText;

        // Both handlers capture the local button and indicator rather than reading the fields.
        button.Click += (sender, arguments) =>
          {
            indicator.ShowWindow(null);
          };

        // Keeps the button's image and tip in step with the indicator whenever it signals a
        // change.
        indicator.Changed += (sender, arguments) =>
          {
            button.Image = indicator.Image;
            button.ScreenTip = indicator.ToolTipText;
          };

        // The button is shown only after its content and handlers are in place.
        button.Visible = true;

        // Set last, so the early-return guard applies only after every earlier step has succeeded.
        connectionActivity = indicator;
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(owner, executionOptions,
          $"The indicator of the activity on the connections could not be placed: {ex}.", CbsIdDraritix.itgenacm008,
          loggingLevel: LoggingLevel.Warning,
          loggingTags: LoggingTags.ExceptionHandlingTags);
      }
    }

    private void ActionsRibbon_Load(object sender, RibbonUIEventArgs e)
    {
      try
      {
        var startTimeUtc = DateTime.UtcNow;
        DraritixTrace.WriteLine(owner, executionOptions, "Execute ActionsRibbon_Load.", CbsIdDraritix.itgencrn002);

        // Load runs on the host's UI thread, so this records that thread for UIHelper.
        UIHelper.UIThread = Dispatcher.CurrentDispatcher.Thread;

        OfficeUtility.RegisterHostUIThread(owner, executionOptions);
        OfficeDispatcherExceptionRouting.Attach(
             owner,
             executionOptions,
             Dispatcher.CurrentDispatcher,
             ex =>
               ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex)
             );

        // InitializeRibbon runs on the thread pool. With TaskContinuationOptions.None,
        // LoadFirstTime follows it on the default scheduler even if it faulted. Cancelling
        // StartupCancellationToken can stop either step before it starts.
        Task.Run(() => InitializeRibbon(owner, executionOptions), StartupCancellationToken.Token)
            .ContinueWith(t => LoadFirstTime(owner, executionOptions), StartupCancellationToken.Token, TaskContinuationOptions.None, TaskScheduler.Default);

        // Measures only the synchronous part of the load, not the background tasks started above.
        var duration = (int)(DateTime.UtcNow - startTimeUtc).TotalMilliseconds;
        DraritixTrace.WriteLine(owner, executionOptions, $"Executed ActionsRibbon_Load in {duration:N0} ms.", CbsIdDraritix.itgencrn003, durationMs: duration);
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Exception on load of actions ribbon: {ex}", CbsIdDraritix.itgencrn004, loggingLevel: LoggingLevel.Error);

        // Failures in the load path go to the static handler with a new UserInteraction on the
        // master application.
        IUserInteraction userInteraction = new UserInteraction(owner, executionOptions, UtilityBaseCore.GetMasterApplication());
        UtilityBaseCore.HandleUnexpectedExceptionStatic(owner, executionOptions, null, ex, userInteraction);
      }
    }
  }
}
