using System.Data;
using System.Data.Common;
using System.Threading;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Connects cancellation of a run with the database command of that run, so a running command ends instead of running to a timeout.
/// </summary>
public static class DbCommandCancellation
{
    /// <summary>
    /// Registers that canceling of <paramref name="command"/> ends the database command that is running.
    /// </summary>
    /// <remarks>
    /// A command that is not executing is unaffected. The registration is released when the command ends, so a command that
    /// is executed in iterations does not keep growing the cancellation registration list.
    /// </remarks>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">The execution options, including the run cancellation token.</param>
    /// <param name="command">The database command which may run while the run is in progress.</param>
    public static void Register(GlobalState owner, ExecutionOptions executionOptions, IDbCommand command)
    {
        // A null command is ignored rather than reported.
        if (command == null)
        {
            return;
        }
        
        var cancellationToken = executionOptions.CancellationToken;

        // A token that can never be cancelled needs no registration.
        if (!cancellationToken.CanBeCanceled)
        {
            return;
        }

        // A run already stopped fails before the command starts instead of registering a callback
        // that would fire at once.
        cancellationToken.ThrowIfCancellationRequested();

        CancellationTokenRegistration registration;

        try
        {
            // If the token is already cancelled at this point, Register invokes the callback
            // synchronously on this thread.
            registration = cancellationToken.Register(() => CancelCommand(owner, executionOptions, command));
        }
        catch (ObjectDisposedException exception)
        {
            // The run ended while this command was being prepared, so the command runs to its timeout.
            owner.TraceInformation(
                executionOptions,
                $"Registering the cancellation of a database command failed with: {exception}. " +
                "The command runs without being cancellable.",
                "itgendbc001"
            );

            return;
        }

        // Release the registration when the command ends, so a command that is executed in iterations does not keep
        // growing the cancellation registration list.
        if (command is DbCommand dbCommand)
        {
            // Registration is a struct captured by value; disposing it is idempotent, so repeated
            // Disposed events do no harm.
            dbCommand.Disposed += (_, _) => registration.Dispose();
        }
        else
        {
            owner.TraceInformation(
                executionOptions,
                $"The command of type '{command.GetType().FullName}' is not a '{nameof(DbCommand)}', " +
                "so the cancellation registration is released only when the run ends.",
                "itgendbc002"
            );
        }
    }

    /// <summary>
    /// Runs on the cancelling thread; all exceptions are caught so a failing Cancel does not
    /// disturb the other cancellation callbacks.
    /// </summary>
    private static void CancelCommand(GlobalState owner, ExecutionOptions executionOptions, IDbCommand command)
    {
        try
        {
            owner.TraceWarning(
                executionOptions,
                "The run is being stopped; end the database command which is running.",
                "itgendbc003"
            );

            command.Cancel();
        }
        catch (Exception exception)
        {
            owner.TraceWarning(
                executionOptions,
                $"Ending the database command which is running failed with: {exception}. Continue stopping the run.",
                "itgendbc004"
            );
        }
    }
}
