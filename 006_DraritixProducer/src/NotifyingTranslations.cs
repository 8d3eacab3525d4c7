using System;
using System.Diagnostics;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

using System.ComponentModel;
using DataContext = Draritix.Producer.Data.DataContext;
using Translations = Draritix.Producer.Data.Translations;


namespace Draritix.Producer;

/// <summary>
/// Translations falling back to the Translations of DataContext.
/// Note: Only to be used if the connection has been established and there is a user interface available.
/// </summary>
public sealed class NotifyingTranslations : Translations, INotifyPropertyChanged
{
    private static readonly GlobalState staticOwner =
        GlobalState.ForAuto("NotifyingTranslations", nameof(staticOwner));
    
    /// <summary>
    /// <see cref="INotifyPropertyChanged"/>
    /// </summary>
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Gets the current translations for use in GUI scenarios.
    /// </summary>
    public static Translations Current => GetCurrent(staticOwner, staticExecutionOptions);

    /// <summary>
    /// Evaluated on every read of Current, so the options are fetched again each time rather than
    /// cached.
    /// </summary>
    private static ExecutionOptions staticExecutionOptions => ProducerExecutionOptions.GetExecutionOptionsWithoutWaiting(staticOwner, nameof(staticExecutionOptions));

    static private readonly object currentDoubleCheckedLocker = new();

    /// <summary>
    /// Set once and never cleared; the first successful caller's owner and options build the shared
    /// instance.
    /// </summary>
    static private NotifyingTranslations? current;

    /// <summary>
    /// Constructs translations falling back to the DataContext of the producer.
    /// </summary>
    public NotifyingTranslations(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DataContext dataContext
        ) : base()
    {
        // The subscription is never removed, so the instance stays reachable from the connection
        // manager for as long as that manager lives.
        dataContext.GetConnectionManager(owner, executionOptions).StatusChange +=
            ConnectionManager_StatusChange;
    }

    /// <summary>
    /// Returns the current translations instance.
    /// </summary>
    /// <returns>
    /// The current translations.
    /// </returns>
    // Double checked locking with memory barrier, see http://msdn.microsoft.com/en-us/library/ff650316.aspx
    public static Translations? GetCurrent(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            // Unlocked fast path; only a null value takes the lock.
            if (current == null)
            {
                lock (currentDoubleCheckedLocker)
                {
                    // Checked again under the lock so two racing callers cannot both construct an
                    // instance.
                    if (current == null)
                    {
                        // Reading DataContext.Current or subscribing may throw; the catch below
                        // then returns null and a later call tries again.
                        current = new NotifyingTranslations(owner, executionOptions, DataContext.Current);
                    }
                }
            }

            return current;
        }
        catch (Exception e)
        {
            // General logging.
            DraritixTrace.WriteLine(owner, executionOptions, $"Unclear exception, should this handler be removed?: {e}", "itgenthr001", LoggingLevel.Error);

            // Pass back null.
            return null;
        }
    }

    bool ConnectionManager_StatusChange(object sender, StatusChangeEventArgs e)
    {
        // Other status events are ignored, but the handler still returns true.
        if (e.EventType == EventType.LanguageChanged ||
            e.EventType == EventType.LogOnSucceeded)
        {
            string rootCode = DataContext.Current.Translations.LanguageCode;
            string myCode = LanguageCode;

            // After a logon the codes often match already; only a real difference updates the
            // language and notifies.
            if (rootCode != myCode)
            {
                SetLanguageCode(e.Owner, e.ExecutionOptions, rootCode);

                // Trace informational output.
                DraritixTrace.WriteLine(
                    e.Owner,
                    e.ExecutionOptions,
                    $"The windows bound to the translations follow the language from '{myCode}' to '{rootCode}'.",
                    "itgenthr020",
                    LoggingLevel.Debug,
                    value: rootCode
                    );

                // A null property name tells bindings that every property changed, so all bound
                // texts are read again.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
            }
            else
            {
                // A language change whose code already matches still notifies, while a logon with
                // a matching code stays silent.
                if (e.EventType == EventType.LanguageChanged)
                {
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
                }
            }
        }

        // Return the status.
        return true;
    }
}
