/*
 * Code-behind of the ribbon window that shows a RuntimeViewModel. The constructor binds the model,
 * attaches placement persistence, and fills the partition button. It then places the connection
 * activity display in the tab content and subscribes to the connection manager's status changes.
 * After a successful log-on or a disconnect, the partitions are reloaded on the dispatcher.
 * Closing disposes the model unless the close is cancelled, and OnClosed undoes the subscription
 * and disposes the connection activity display.
 */
using System;

using Fluent;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Diagnostics;
using Draritix.Persist;
using Draritix.Producer.ExtendedFileAccess;

using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Draritix.Producer.Data;


namespace Draritix.Producer.Windows.Forms
  {
  /// <summary>
  /// Interaction logic for RuntimeWindow.xaml.
  /// </summary>
  public partial class RuntimeWindow 
    : RibbonWindowBase<RuntimeViewModel>
    {
    /// <summary>
    /// Kept in a field so that OnClosed can dispose it.
    /// </summary>
    private ConnectionActivityPlacement connectionActivityPlacement;

    public RuntimeWindow(GlobalState owner, ExecutionOptions executionOptions, RuntimeViewModel model)
      : base(owner, executionOptions, model)
      {
      InitializeComponent();

      // Inside the window, DataContext is the element property, which is why the data-layer
      // singleton is written with its full namespace everywhere else in this class.
      DataContext = model;

      WindowPlacementPersistence.Attach(owner, executionOptions, this);

      // The partitions are filled here once and again after every log-on success or disconnect.
      WpfPartitionHelper.LoadPartitions(
        globalState,
        executionOptions,
        model,
        partitionButton);

      connectionActivityPlacement =
        ConnectionActivityPlacement.PlaceInContent(
          owner,
          executionOptions,
          Draritix.Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions),
          tabItemsControlContent);

      // OnClosed must remove this handler. Otherwise the connection manager keeps a reference to
      // the closed window and keeps calling it.
      Draritix.Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions).StatusChange += ConnectionManager_StatusChange;
      }

    /// <summary>
    /// Only LogOnSucceeded and Disconnected trigger work. Every event, including ignored ones,
    /// returns true.
    /// </summary>
    private bool ConnectionManager_StatusChange(
      object                   sender,
      StatusChangeEventArgs    e)
      {
      if (e.EventType == Draritix.Data.EventType.LogOnSucceeded ||
          e.EventType == Draritix.Data.EventType.Disconnected)
        {
        // Copied into locals so the deferred delegate uses this event's owner and options.
        var sglobalState     = e.Owner;
        var sexecutionOptions = e.ExecutionOptions;

        // Om frozen freeze:
        // Cannot change ObservableCollection during a CollectionChanged event.
        //
        Dispatcher.BeginInvoke(
          new Action(delegate
            {
            // This runs later on the dispatcher, so the model may already be null by then. In that
            // case nothing is reloaded.
            try
              {
              if (Model is not {} sModel)
                {
                return;
                }

              // The snapshot is taken before LoadPartitions rebuilds the partition button.
              sModel.TakeSnapshotOfCurrentlyLoadedInformation();

              WpfPartitionHelper.LoadPartitions(
                sglobalState,
                sexecutionOptions,
                sModel,
                partitionButton);
              }
            catch (Exception ex)
              {
              ApplicationErrorHelper.HandleUnexpectedException(sglobalState, sexecutionOptions, null, ex);
              }
            }));
        }

      return true;
      }

    protected override bool DisableEscapeKey
      {
      get
        {
        return true;
        }
      }

    /// <summary>
    /// Unsubscribes through the base class's globalState and executionOptions fields, because the
    /// constructor parameters are not stored here.
    /// </summary>
    protected override void OnClosed(EventArgs e)
      {
      Draritix.Producer.Data.DataContext.Current.GetConnectionManager(globalState, executionOptions).StatusChange -= ConnectionManager_StatusChange;

      connectionActivityPlacement?.Dispose();
      // Cleared after disposal so that a repeated close does not dispose it twice.
      connectionActivityPlacement = null;

      base.OnClosed(e);
      }

    protected override void OnClosing(CancelEventArgs e)
      {
      // The base runs first so that it can cancel the close. The model is disposed only when the
      // close goes ahead, so a cancelled close keeps a working model.
      base.OnClosing(e);

      if (!e.Cancel)
        {
        Model?.Dispose();
        }
      }

    /// <summary>
    /// The clicked button's DataContext picks the command: a Plugin uses EditPluginCommand and a
    /// PluginScript uses EditPluginScriptCommand. Each command runs only if CanExecute allows it.
    /// </summary>
    private void editButton_Click(object sender, RoutedEventArgs e)
      {
      try
        {
        if (sender is System.Windows.Controls.Button theButton)
          {
          if (theButton.DataContext is Plugin thePlugin)
            {
            var command = Model.EditPluginCommand;

            if (command.CanExecute(thePlugin))
              {
              command.Execute(thePlugin);
              }
            }
          else 
          if (theButton.DataContext is PluginScript thePluginScript)
            {
            var command = Model.EditPluginScriptCommand;

            if (command.CanExecute(thePluginScript))
              {
              command.Execute(thePluginScript);
              }
            }

          // Set for any Button sender, even when its DataContext matched neither type.
          e.Handled = true;
          }
        }
      catch (Exception ex)
        {
        ApplicationErrorHelper.HandleUnexpectedException(globalState, executionOptions, null, ex);
        }
      }
    }
  }
