using System.Threading;
using System.Windows.Threading;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
  public abstract partial class UtilityBase
  {
    /// <summary>
    /// The handler that the WPF programs (the Data Loader, the Studio) register for the exceptions that escape their
    /// dispatcher: the exception is reported as unexpected and marked handled, so the program goes on.
    /// </summary>
    public static void OnApplicationDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
      e.Handled = true;

      ReportUnhandledException(e.Exception, nameof(OnApplicationDispatcherUnhandledException));
    }

    /// <summary>
    /// The handler that the WPF programs register for the exceptions that escape the threads of their Windows Forms screens.
    /// </summary>
    public static void OnApplicationThreadException(object sender, ThreadExceptionEventArgs e)
    {
      ReportUnhandledException(e.Exception, nameof(OnApplicationThreadException));
    }

    private static void ReportUnhandledException(System.Exception exception, string context)
    {
      GlobalState owner = GlobalState.FromBootState();

      ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null, null, false, context);

      ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception, false, null, true);
    }

    /// <summary>
    /// Asks the user's personal information in the personal information window (as the licence asks for it); whether the
    /// user gave it.
    /// </summary>
    public bool RequestUserInformation(GlobalState owner, ExecutionOptions executionOptions)
    {
      var window = new PersonalInformationWindow(owner, executionOptions, new PersonalInformationViewModel(owner, executionOptions));

      return window.ShowDialog(owner, executionOptions) == true;
    }

    /// <summary>
    /// The full name of a file that ships beside the program (a help file): the first of the directories with the
    /// program's additional files that holds it; null when none does.
    /// </summary>
    protected string SearchAdditionalFile(GlobalState owner, ExecutionOptions executionOptions, string fileName)
    {
      foreach (string directory in FileLocations.GetDirectoriesWithAdditionalFiles(owner, executionOptions).Keys)
      {
        string fullName = System.IO.Path.Combine(directory, fileName);

        if (System.IO.File.Exists(fullName))
        {
          return fullName;
        }
      }

      return null;
    }
  }
}
