using System.Windows;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  ///   View model for the configuration of databases.
  /// </summary>
  public class DatabaseConfigurationViewModel :
    ViewModelBase
  {
    /// <summary>
    ///   Command for opening the dialog to run the discovery.
    /// </summary>
    public static readonly DependencyProperty OpenAutoDiscoveryCommandProperty = DependencyProperty.Register("OpenAutoDiscoveryCommand", typeof (RelayCommand), typeof (DatabaseConfigurationViewModel));

    /// <summary>
    ///   Default constructor.
    /// </summary>
    /// <param name="owner">Owner of this interaction.</param>
    /// <param name="executionOptions">Execution options.</param>
    public DatabaseConfigurationViewModel(GlobalState owner, ExecutionOptions executionOptions)
      : base(owner, executionOptions)
    {
      // The command creates a new discovery window on each run and blocks until that window is
      // closed.
      OpenAutoDiscoveryCommand = new RelayCommand(delegate
                                                    {
                                                      // The window receives the view model's Owner, while
                                                      // the execution options are built from the
                                                      // constructor's owner argument; the executionOptions
                                                      // parameter is not used.
                                                      UtilityBase.Current.OpenAutoDiscoveryDialog(Owner, Draritix.Data.ProducerExecutionOptions.GetExecutionOptions(owner, null), false, false);
                                                    });
    }

    /// <summary>
    /// Command to open the auto discovery window.
    /// </summary>
    public RelayCommand OpenAutoDiscoveryCommand
    {
      get
      {
        return GetValue<RelayCommand>(OpenAutoDiscoveryCommandProperty);
      }
      // The private setter means only this view model can replace the command.
      private set
      {
        SetValue<RelayCommand>(OpenAutoDiscoveryCommandProperty, value);
      }
    }
  }
}
