using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The user control that the Producer's documents, lists, details and editors derive from (written from its
    /// callers): the state and the shared execution options that the control's own work (its events, its loading)
    /// runs under, made when the control is created.
    /// </summary>
    public class AdvancedControl : UserControl
    {
        /// <summary>
        /// The components of the control (its tool tip managers and timers), disposed with it.
        /// </summary>
        protected System.ComponentModel.IContainer components = new System.ComponentModel.Container();

        protected readonly GlobalState ownerClass;

        protected readonly ExecutionOptions executionOptionsClass;

        /// <summary>
        /// The control's state under the name that its subclasses' work uses.
        /// </summary>
        protected GlobalState owner => ownerClass;

        /// <summary>
        /// The control's execution options under the name that its subclasses' work uses.
        /// </summary>
        protected ExecutionOptions executionOptions => executionOptionsClass;

        /// <summary>
        /// Stops a control's automatic refresh (as it is disposed): no interval any more, and its waiting and refreshing
        /// workers cancelled and let go.
        /// </summary>
        protected static void StopAutomaticRefresh(ref int refreshInterval, ref System.ComponentModel.BackgroundWorker waitWorker, ref System.ComponentModel.BackgroundWorker refreshWorker)
        {
            refreshInterval = 0;

            foreach (var worker in new[] { waitWorker, refreshWorker })
            {
                if (worker != null && worker.IsBusy && worker.WorkerSupportsCancellation)
                {
                    worker.CancelAsync();
                }
            }

            waitWorker = null;
            refreshWorker = null;
        }

        /// <summary>Runs the add action now, and the remove action when the control is disposed.</summary>
        public void RegisterEventHandler(System.Action add, System.Action remove = null)
        {
            add?.Invoke();
            if (remove != null)
            {
                Disposed += (sender, e) => remove();
            }
        }

        /// <summary>
        /// Names the user interface action that the control's work runs under (its function), as the logging reports it.
        /// </summary>
        protected void NameGuiAction(string functionCode)
        {
            executionOptionsClass.GuiAction = functionCode;
        }

        /// <summary>
        /// Runs a step of the control's life (its creation, its first reading); an error is handled as an unexpected one that
        /// names the step, so the control still comes up.
        /// </summary>
        protected void GuardLifecycleStep(System.Action step, string stepDescription)
        {
            try
            {
                step();
            }
            catch (System.Exception exception)
            {
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception, parameters: stepDescription);
            }
        }

        /// <summary>
        /// Writes a warning, an error or a debugging message of the control to the trace, under its message code.
        /// </summary>
        protected void TraceWarning(GlobalState owner, ExecutionOptions executionOptions, string message, string messageCode)
        {
            DraritixTrace.WriteLine(owner, executionOptions, message, messageCode, LoggingLevel.Warning);
        }

        protected void TraceError(GlobalState owner, ExecutionOptions executionOptions, string message, string messageCode)
        {
            DraritixTrace.WriteLine(owner, executionOptions, message, messageCode, LoggingLevel.Error);
        }

        protected void TraceDebug(GlobalState owner, ExecutionOptions executionOptions, string message, string messageCode)
        {
            DraritixTrace.WriteLine(owner, executionOptions, message, messageCode, LoggingLevel.Debug);
        }

        /// <summary>
        /// Writes an error that the control met to the trace, before it is handled.
        /// </summary>
        protected void LogUnexpectedException(GlobalState owner, ExecutionOptions executionOptions, System.Exception exception)
        {
            DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("{0} met an unexpected error: {1}", GetType().Name, exception), "itgenadc001", LoggingLevel.Error);
        }

        /// <summary>
        /// Adds the type of the control to the data of an error, so that its report shows which screen failed.
        /// </summary>
        protected void AddLogExceptionData(GlobalState owner, ExecutionOptions executionOptions, System.Exception exception)
        {
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-type", GetType().Name, false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        public AdvancedControl()
        {
            ownerClass            = GlobalState.ForAuto(GetType().Name, nameof(ownerClass));
            executionOptionsClass = ProducerExecutionOptions.GetExecutionOptions(ownerClass, null);
        }
    }
}
