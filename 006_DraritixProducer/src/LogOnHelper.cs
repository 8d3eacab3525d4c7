/*
 * Reports the outcome of a log on as informational messages. These cover the elapsed time, then
 * either the SQL engine version or a message for its absence, and then a fixed-width table of the
 * active data containers. The table is sized from the console width and built as a composite
 * format string. It holds a title, a header row, a dash separator before the first data row and
 * one row per container in the manager's preference order. The table is reported only when at
 * least one container was listed.
 */
using Draritix.Basics;
using Draritix.Data;
using System.Data.Common;
using System.Text;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

/// <summary>
/// Ability to process connections.
/// </summary>
public static class LogOnHelper
{
    /// <summary>
    ///  Reports the information about the connections in the connection manager.
    /// </summary>
    /// <param name="owner">Scope container for data context.</param>
    /// <param name="manager">Connection manager with the connections.</param>
    /// <param name="duration">Total duration of the log on procedure.</param>
    /// <param name="executionOptions">Execution time options.</param>
    public static void ReportLogOnResult(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ConnectionManager manager,
        TimeSpan duration)
    {
        // Only a FormatException from the timing message is swallowed; other exceptions propagate
        // to the caller.
        try
        {
            GenericUIHelper.ReportMessage(
                owner,
                executionOptions,
                null,
                DataContext.Current.Translations.fenladex_connected_with_timing.FormatSafe(
                    duration.TotalMilliseconds),
                null,
                null,
                MessageType.Information,
                "itgenlom016");
        }
        catch (FormatException)
        {
            // A malformed translation must not stop the log on report.
        }

        // With the engine required, its version fills the message; otherwise a message without
        // parameters is reported.
        if (manager.RequireDraritixSqlEngine)
        {
            GenericUIHelper.ReportMessage(
                owner,
                executionOptions,
                null,
                DataContext.Current.Translations.fenladex_lom035_user_message_par1.FormatSafe(
                    manager.GetSqlEngineVersion(owner, executionOptions)),
                null,
                null,
                MessageType.Information,
                "itgenlom035");
        }
        else
        {
            GenericUIHelper.ReportMessage(
                owner,
                executionOptions,
                null,
                DataContext.Current.Translations.fenladex_lom036_user_message,
                null,
                null,
                MessageType.Information,
                "itgenlom036");
        }

        // The text always contains the title and header, but it is reported only when at least one
        // data row was added.
        string infoText = PrintManuallyConfiguredDataContainers(
            owner,
            executionOptions,
            manager,
            out bool anyDataContainer);

        if (anyDataContainer)
        {
            GenericUIHelper.ReportMessage(
                owner,
                executionOptions,
                null,
                infoText,
                null,
                null,
                MessageType.Information,
                "itgenlom037");
        }
    }

    private static string PrintManuallyConfiguredDataContainers(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ConnectionManager manager,
        out bool anyDataContainer)
    {
        int totalWidthColumns = ConsoleUtility.GetConsoleWidthCharacters(
            owner,
            executionOptions,
            132);

        // The fixed columns are subtracted from the width: alias 10, S 1, P 1, language 2, plus 7
        // single spaces between the 8 fields. For example, a width of 132 leaves 111 for the other
        // four columns.
        int minimumDataContainerRemainder = totalWidthColumns - 7 - 1 - 1 - 10 - 2;

        int nameColumns;
        int versionColumns;
        int dataContainerColumns;
        int userColumns;

        // The minimum widths 16+15+25+10 add up to 66, and they are used for any remainder below
        // 82.
        if (minimumDataContainerRemainder < 82)
        {
            nameColumns = 16;
            versionColumns = 15;
            dataContainerColumns = 25;
            userColumns = 10;
        }
        else if (minimumDataContainerRemainder < 132)
        {
            // The extra width grows in whole steps of 16 split 4:2:6:4. For example, a remainder
            // of 111 gives 45, and 45/16 = 2, so the widths are 24, 19, 37 and 18.
            int dataContainerRemainder = minimumDataContainerRemainder - 16 - 15 - 25 - 10;

            nameColumns = 16 + dataContainerRemainder / 16 * 4;
            versionColumns = 15 + dataContainerRemainder / 16 * 2;
            dataContainerColumns = 25 + dataContainerRemainder / 16 * 6;
            userColumns = 10 + dataContainerRemainder / 16 * 4;
        }
        else
        {
            // From 132 upward the widths are fixed and add up to 132.
            nameColumns = 30;
            versionColumns = 20;
            dataContainerColumns = 62;
            userColumns = 20;
        }

        StringBuilder dataContainerInformation = new StringBuilder(2048);

        // At minimum widths this gives "{0,-10} {1,1} {2,1} {3,-16} {4,-15} {5,-25} {6,-10}
        // {7,-2}"; a negative alignment left-aligns the value.
        string format = $"{"{0,-"}{10}{"} {1,"}{1}{"} {2,"}{1}{"} {3,-"}{nameColumns}{"} {4,-"}{versionColumns}{"} {5,-"}{dataContainerColumns}{"} {6,-"}{userColumns}{"} {7,-"}{2}{"}"}";

        // Set before the loop so that it stays false when the manager has no active containers.
        anyDataContainer = false;

        dataContainerInformation.AppendLine(
            DataContext.Current.Translations.fenladex_stringbuilder_active_data_containers);

        dataContainerInformation.AppendLine();

        dataContainerInformation.AppendLine(
            format.FormatSafe(
                DataContext.Current.Translations.fenladex_alias,
                "S", // service provider
                "P", // partitions specified
                DataContext.Current.Translations.fenladex_name,
                DataContext.Current.Translations.fenladex_version,
                DataContext.Current.Translations.fenladex_data_container_id,
                DataContext.Current.Translations.fenladex_stringbuilder_log_on,
                "L")); // Logon language

        // A direct cast, so this throws InvalidCastException if Helpers.Translations is not an
        // ITranslator.
        ITranslator translator = (ITranslator)Helpers.Translations;

        foreach (
            KeyValuePair<string, IDataProvider> dataProvider
            in manager.GetActiveDataContainersWithAliasSortedByPreference(
                owner, executionOptions))
        {
            IDataProvider provider = dataProvider.Value;

            (ActionResultStatus status, PartitionInfo partitionInfo) = provider.GetPartitionsCached(
                owner,
                executionOptions,
                null,
                false,
                true);

            // A '+' is shown only when the cached partition lookup succeeded and lists at least
            // one selected code.
            var hasSelectedPartitions = status.IsSuccessState() && partitionInfo != null
                                                                && partitionInfo.SelectedPartitionCodes
                                                                    ?.Any() == true;

            char partitionSelectedChar = hasSelectedPartitions
                ? '+'
                : ' ';

            UserInformation userInformation = provider.GetUserInformation(
                owner,
                executionOptions);

            string alias = provider.DataContainerAlias;
            bool isServiceProvider = provider.IsServiceProvider;

            string isServiceProviderChar = isServiceProvider
                ? "S"
                : " ";

            // Only service providers fall back to their short name; other containers keep the
            // empty alias.
            if (string.IsNullOrEmpty(alias))
            {
                if (isServiceProvider)
                {
                    alias = provider.ShortName;
                }
            }

            // The dash separator is written once, before the first data row, and only if a row
            // follows.
            if (!anyDataContainer)
            {
                dataContainerInformation.AppendLine(
                    format.FormatSafe(
                        new string('-', 10),
                        new string('-', 1),
                        new string('-', 1),
                        new string('-', nameColumns),
                        new string('-', versionColumns),
                        new string('-', dataContainerColumns),
                        new string('-', userColumns),
                        new string('-', 2)));
            }

            // Each value except the language is cut with an ellipsis to its column width, so an
            // over-long value cannot push later columns out of line.
            dataContainerInformation.AppendLine(
                format.FormatSafe(
                    alias?.CutOutWithEllipsis(10),
                    isServiceProviderChar,
                    partitionSelectedChar,
                    translator.GetTranslation(owner, executionOptions, provider.DisplayName)?.CutOutWithEllipsis(nameColumns),
                    provider.GetDatabaseVersionNumber(owner, executionOptions)?.CutOutWithEllipsis(versionColumns),
                    provider.DataContainerId?.CutOutWithEllipsis(dataContainerColumns),
                    userInformation?.LogOnCode?.CutOutWithEllipsis(userColumns),
                    userInformation?.Language));

            // Setting this after the first row stops the separator from repeating and tells the
            // caller to report the table.
            anyDataContainer = true;
        }

        return dataContainerInformation.ToString();
    }
}
