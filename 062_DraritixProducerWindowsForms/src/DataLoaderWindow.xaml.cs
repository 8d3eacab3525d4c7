/*
 * Ribbon window for loading data that keeps its partition button and connection display in step
 * with the connection manager. The constructor builds the XAML content, attaches window placement
 * persistence, loads partitions into PartitionSplitButton, places the connection activity view and
 * subscribes to StatusChange. OnClosed removes that subscription and disposes the placement. On
 * log-on success or disconnect, the handler queues on the dispatcher a reset of the model's
 * connection label and a reload of the partitions.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Window to load data.
/// </summary>
[SuppressMessage("ReSharper", "RedundantBaseQualifier")]
[SuppressMessage("ReSharper", "RedundantNameQualifier")]
[SuppressMessage("ReSharper", "RedundantDefaultMemberInitializer")]
[SuppressMessage("ReSharper", "EmptyGeneralCatchClause")]
public partial class DataLoaderWindow
   : RibbonWindowBase<DataLoaderViewModel>
{
   private ConnectionActivityPlacement _connectionActivityPlacement =
      default;

   /// <summary>
   /// Constructor.
   /// </summary>
   /// <param name="owner">Owner of the current session.</param>
   /// <param name="executionOptions">Options for this execution.</param>
   /// <param name="model">View model for the window.</param>
   public DataLoaderWindow(
      GlobalState owner, ExecutionOptions executionOptions, DataLoaderViewModel model)
      : base(owner, executionOptions, model)
   {
      InitializeComponent();

      Model = model;

      WindowPlacementPersistence.Attach(owner, executionOptions, this);
      WpfPartitionHelper.LoadPartitions(globalState, executionOptions, model, PartitionSplitButton);

      _connectionActivityPlacement = ConnectionActivityPlacement.PlaceInContent(
         owner, executionOptions,
         Draritix.Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions),
         ConnectionActivityContent);

      // Subscribed last, after the partitions and connection view exist, so a status change cannot
      // reach a half-built window.
      Draritix.Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions).StatusChange +=
         ConnectionManager_StatusChange;
   }

   /// <summary>
   /// Ignores all event types other than LogOnSucceeded and Disconnected, and returns true in every
   /// case.
   /// </summary>
   private bool ConnectionManager_StatusChange(object sender, StatusChangeEventArgs e)
   {
      if (e.EventType == EventType.LogOnSucceeded ||
          e.EventType == EventType.Disconnected)
      {
         // Taken from the event so the queued refresh runs with the session and options that
         // raised the change.
         GlobalState owner = e.Owner;
         ExecutionOptions executionOptions = e.ExecutionOptions;

         // BeginInvoke queues the work without waiting, so the thread raising StatusChange is not
         // blocked, and the view model's dependency properties are set on the window's dispatcher
         // thread.
         Dispatcher.BeginInvoke(
            new Action(
               () =>
               {
                  try
                  {
                     DataLoaderViewModel viewModel = Model;
                     // The model is read when the queued work runs, not when the event fires; if
                     // it is null by then, the refresh is skipped.
                     if (viewModel == null)
                     {
                        return;
                     }

                     viewModel.ForceConnectionLabelReset();
                     WpfPartitionHelper.LoadPartitions(
                        owner, executionOptions, viewModel,
                        PartitionSplitButton);
                  }
                  catch (Exception ee1)
                  {
                     ApplicationErrorHelper.HandleUnexpectedException(
                        owner, executionOptions, null, ee1,
                        false);
                  }
               }));
      }

      return true;
   }

   protected override void OnClosed(EventArgs e)
   {
      ConnectionManager connectionManager =
         Draritix.Producer.Data.DataContext.Current.GetConnectionManager(globalState, executionOptions);

      // The connection manager from DataContext.Current holds this handler, so without this
      // removal the closed window would stay reachable and keep refreshing.
      connectionManager.StatusChange -= ConnectionManager_StatusChange;

      _connectionActivityPlacement?.Dispose();
      // Cleared so a later call does not dispose the same placement twice.
      _connectionActivityPlacement = null;

      base.OnClosed(e);
   }

   protected override bool DisableEscapeKey => true;
}
