/*
 * Decides whether automatic discovery of database connections has to run and, if so, opens the
 * discovery dialog; it also provides small entry points that open preferences, the product website
 * and release notes. The discovery check consults several sources in a fixed order: the discovery
 * count in UserSettings, then the verdict on the stored discovery record, then a freshly reloaded
 * connection manager with its defined databases and the age of the last discovery. Holding the
 * left Ctrl key forces discovery on top of these checks. A privilege check then gates any prompt
 * or dialog. The URL entry points run an access check before opening anything.
 */
using System;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

public abstract partial class UtilityBaseCore
{
    /// <summary>
    /// Returns true only when discovery is required, the user has the discovery privilege, the user
    /// answered Yes if a question was shown, and the dialog itself returns true; every other path
    /// returns false.
    /// </summary>
    public bool OpenAutoDiscoveryDialogWhenNecessary(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // askedForDiscovery becomes true only in the 90-day branch, and the reason text is used
        // only as the question shown in that case.
        var discoveryRequired       = false;
        var askedForDiscovery       = false;
        var discoveryRequiredReason = (string)null;

        // A count of zero means no discovery has ever run, so the discovery record and the
        // connection manager are not consulted at all.
        if (UserSettings.NumberOfDiscoveries == 0)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Discovery is required because it is the first discovery of the product installation.",
                "itgenube288",
                LoggingLevel.Warning);

            discoveryRequired = true;
            askedForDiscovery = false;
        }
        else
        {
            var productInstallationUserSettings = ProductInstallationUserSettings.GetCurrent(
                owner,
                executionOptions);

            var fileNameDiscovery             = SerializableDefinedDatabases.GetDiscoverySettingsFileNamePath(owner, executionOptions);
            var currentApplicationVersion     = Application.GetApplicationVersionShort(owner, executionOptions);
            var settingsFileDiscoveryExisting = SerializableDefinedDatabases.ReadDiscoveryRecord(owner, executionOptions, fileNameDiscovery);

            // The verdict compares the stored record with the running application version and
            // DiscoveryVersion. Each of the four verdicts tested below forces discovery without a
            // question; any other verdict falls through to the connection checks.
            var discoveryRecordVerdict = SerializableDefinedDatabases.GetDiscoveryRecordVerdict(
                settingsFileDiscoveryExisting,
                currentApplicationVersion,
                DiscoveryVersion);
            if (discoveryRecordVerdict == DiscoveryRecordVerdict.Unrecorded)
            {
                discoveryRequiredReason = $"Discovery is required because the discovery file of the running version has no record of an earlier discovery (checked at: {fileNameDiscovery}).";

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    discoveryRequiredReason,
                    "itgenube289",
                    LoggingLevel.Warning);

                discoveryRequired = true;
                askedForDiscovery = false;
            }
            else if (discoveryRecordVerdict == DiscoveryRecordVerdict.ProtocolOlder)
            {
                // The record may be null, hence the ?. operator; string interpolation turns a null
                // value into empty text.
                discoveryRequiredReason =
                    $"Discovery is required because the version of the auto discovery has changed from {settingsFileDiscoveryExisting?.DiscoveryVersion:N0} to {DiscoveryVersion:N0}.";

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    discoveryRequiredReason,
                    "itgenube290",
                    LoggingLevel.Warning);

                discoveryRequired = true;
                askedForDiscovery = false;
            }
            else if (discoveryRecordVerdict == DiscoveryRecordVerdict.ApplicationUnparsable)
            {
                discoveryRequiredReason = $"Discovery is required because the application version has changed from {settingsFileDiscoveryExisting?.ApplicationVersion} to {currentApplicationVersion}.";

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    discoveryRequiredReason,
                    "itgenube293",
                    LoggingLevel.Warning);

                discoveryRequired = true;
                askedForDiscovery = false;
            }
            else if (discoveryRecordVerdict == DiscoveryRecordVerdict.ApplicationNewer)
            {
                discoveryRequiredReason = $"Discovery is required because the application version has increased from {settingsFileDiscoveryExisting?.ApplicationVersion} to {currentApplicationVersion}.";

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    discoveryRequiredReason,
                    "itgenube294",
                    LoggingLevel.Warning);

                discoveryRequired = true;
                askedForDiscovery = false;
            }
            else
            {
                // Fetch fresh copy of the connection manager. Do not trust existing one.

                var connectionManager = DataContext.Current.GetConnectionManager(owner, executionOptions);

                // Re-load the connection manager.

                connectionManager.ReadSettingsFromFiles(
                    owner,
                    executionOptions,
                    SerializableDefinedDatabases.SearchSettingsFiles(owner, executionOptions),
                    false,
                    true,
                    true,
                    false);

                // The last discovery date comes from the record first, then from the installation
                // user settings, and otherwise defaults to now. With the default to now, the
                // 90-day check cannot trigger when neither source has a date.
                var dateTimeLastDiscoveryUtc = settingsFileDiscoveryExisting?.DiscoveredOnUtc
                                               ?? productInstallationUserSettings.DateLastTimeDiscoveryUtc
                                               ?? DateTime.UtcNow;

                // The count is read after the connection manager has been reloaded from the
                // settings files, so it reflects the files on disk. When it is zero, discovery
                // runs without asking.
                if (connectionManager.DefinedDatabases.NumberOfDefinedDatabases == 0)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "Discovery is required because there are no databases defined.",
                        "itgenube291",
                        LoggingLevel.Warning);

                    discoveryRequired     = true;
                    askedForDiscovery     = false;
                    discoveryRequiredReason = DataContext.Current.Translations.fenladex_discover_none_found;
                }
                else if (dateTimeLastDiscoveryUtc < DateTime.UtcNow.AddDays(-90))
                {
                    // Example: a discovery 100 days ago is older than UtcNow minus 90 days, so
                    // discovery is required and the user is asked. A discovery 30 days ago matches
                    // neither branch, so discoveryRequired stays false.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Discovery is required because the last discovery was run on {dateTimeLastDiscoveryUtc} (UTC), which is longer than {90:N0} days ago.",
                        "itgenube292",
                        LoggingLevel.Warning);

                    discoveryRequired     = true;
                    askedForDiscovery     = true;
                    discoveryRequiredReason = DataContext.Current.Translations.fenladex_discover_time_passed_par1.FormatSafe(dateTimeLastDiscoveryUtc);
                }
            }
        }

        // The Ctrl key only sets discoveryRequired and leaves askedForDiscovery and the reason as
        // they are. If nothing else required discovery, the dialog therefore opens without a
        // question.
        if (GenericUIHelper.UserInteraction.IsLeftCtrlKeyDown(
                owner,
                executionOptions))
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Discovery requested by pressing Ctrl key.",
                "itgenube295",
                LoggingLevel.Warning);

            discoveryRequired = true;
        }

        if (discoveryRequired)
        {
            // Users without the discovery function privilege never see a prompt or the dialog,
            // even when discovery is required or requested by Ctrl.
            var privileged = this.IsUserPrivileged(owner, executionOptions, "fenladex_discover_connections");

            if (privileged)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Discovery is required.",
                    "itgenube296",
                    LoggingLevel.Warning);

                // When askedForDiscovery is false, ask is true without prompting. Otherwise only a
                // Yes answer lets the dialog open.
                var ask = !askedForDiscovery || 
                  GenericUIHelper.AskQuestionYesNo(
                          owner,
                          executionOptions,
                          null,
                          discoveryRequiredReason,
                          messageType: MessageType.Question) == QuestionResult.Yes;

                // The && operator short-circuits, so the dialog is not opened after a No answer.
                // Both flags are passed on so the dialog knows why it was opened.
                return ask && OpenAutoDiscoveryDialog(
                    owner,
                    executionOptions,
                    discoveryRequired,
                    askedForDiscovery);
            }
            else
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Discovery is required, but not possible due to missing authorizations.",
                    "itgenube297",
                    LoggingLevel.Info);

                return false;
            }
        }

        // Reached only when no check and no Ctrl key set discoveryRequired.
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Discovery is not required.",
            "itgenube298",
            LoggingLevel.Warning);

        return false;
    }

    /// <summary>
    /// Passes both flags unchanged to the user interaction helper and returns its result.
    /// </summary>
    public bool OpenAutoDiscoveryDialog(
        GlobalState owner,
        ExecutionOptions executionOptions,
        bool discoveryRequired,
        bool askedDiscovery)
        => GenericUIHelper.UserInteraction.OpenAutoDiscoveryDialog(
            owner,
            executionOptions,
            discoveryRequired,
            askedDiscovery);

    /// <summary>
    /// Virtual so that derived utilities can replace how preferences are shown. Without an
    /// argument, the default pane is opened.
    /// </summary>
    public virtual bool OpenPreferencesDialog(GlobalState owner, ExecutionOptions executionOptions, PreferencePanes pane = PreferencePanes.Default)
        => GenericUIHelper.UserInteraction.OpenPreferencesDialog(
            owner,
            executionOptions,
            pane);

    public void OpenDraritixWebsite(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The access check runs before the URL is opened, so an exception from it stops the
        // website from opening.
        CheckFormFunctionAccess(
            owner,
            executionOptions,
            "fenladex_open_web_site");

        OpenUrl(owner, executionOptions, DataContext.Current.Translations.fenladex_url_root_draritix_website);
    }

    /// <summary>
    /// Uri.EscapeDataString percent-encodes the whole path, slashes included. For example,
    /// "v2/notes" is appended to the fixed base as "v2%2Fnotes". A null path makes EscapeDataString
    /// throw ArgumentNullException.
    /// </summary>
    public static string GetReleaseNotesUrl(string urlPath)
        => "https://go.draritix.example/release-notes/" + Uri.EscapeDataString(urlPath);

    public void OpenReleaseNotes(GlobalState owner, ExecutionOptions executionOptions, string urlPath)
    {
        try
        {
            CheckFormFunctionAccess(
                owner,
                executionOptions,
                "fenladex_release_notes");

            OpenUrl(owner, executionOptions, GetReleaseNotesUrl(urlPath));
        }
        catch (Exception ex)
        {
            // Any failure, whether from the access check, building the URL or opening it, gets the
            // requested path attached to the exception's Data under a fixed key. The bare throw
            // then rethrows the same exception and keeps its original stack trace.
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-open-release-notes-path",
                urlPath
            );

            throw;
        }
    }
}
