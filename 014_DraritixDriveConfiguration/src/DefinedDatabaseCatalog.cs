/*
 * Reads the `settings*.json` files directly in a folder, in case-insensitive name order, and
 * collects every database that has both an id and a name, along with its group's name, sorting
 * order and connections. Files that fail to read or parse are traced and skipped. Other discovery
 * files are skipped too, but the one named by the current discovery settings path is kept.
 * Duplicate ids are then reduced to one entry, and the result is sorted. The private helpers
 * return empty or null for members that are missing or of the wrong JSON type, so a badly shaped
 * file yields fewer entries instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Draritix.Data;
using Draritix.Drive.Repository;

namespace Draritix.Drive.Configuration
{
    /// <summary>
    /// The catalog of the databases of parties defined in setting files.
    /// </summary>
    public static class DefinedDatabaseCatalog
    {
        /// <summary>
        /// The kind of connection which signs in with credentials.
        /// </summary>
        public const string CredentialsKind = "credentials";

        /// <summary>The standard folder with the settings files.</summary>
        public static string DefaultFolder => DraritixFolders.Databases;

        /// <summary>
        /// The databases defined in the setting files of the specified folder.
        ///
        /// A database which is defined in several files is returned once.
        /// </summary>
        public static IReadOnlyList<CredentialsDatabase> Read(string folder)
        {
            // Same result as the overload below, with the file count discarded.
            return Read(folder, out _);
        }

        /// <summary>
        /// The databases defined in the setting files of the specified folder.
        ///
        /// A database which is defined in several files is returned once.
        /// </summary>
        /// <param name="filesRead">The number of setting files read.</param>
        public static IReadOnlyList<CredentialsDatabase> Read(
            string folder,
            out int filesRead)
        {
            // Assigned before the early return because an out parameter must be set on every path.
            filesRead = 0;

            List<(int SortingOrder, CredentialsDatabase Database)> databases
                = new List<(int SortingOrder, CredentialsDatabase Database)>();

            // A missing folder yields an empty list and a count of zero.
            if (!Directory.Exists(folder))
            {
                return Array.Empty<CredentialsDatabase>();
            }

            string discoveryFileName = Path.GetFileName(
                DriveRuntime.DiscoverySettingsFileNamePath);

            // The name order also settles ties later: if two files hold the same id with equal
            // write times, the stable descending sort keeps the entry read first, so
            // `settings-a.json` wins over `settings-b.json`.
            foreach (string file in Directory.EnumerateFiles(
                    folder,
                    "settings*.json",
                    SearchOption.TopDirectoryOnly)
                .Order(StringComparer.OrdinalIgnoreCase))
            {
                // Only file names are compared, ignoring case, so the current discovery file is
                // read even if its folder path is written differently.
                if (SerializableDefinedDatabases.IsDiscoveryFile(file)
                    && !string.Equals(
                        Path.GetFileName(file),
                        discoveryFileName,
                        StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                try
                {
                    using JsonDocument document = JsonDocument.Parse(
                        File.ReadAllText(file),
                        new JsonDocumentOptions
                        {
                            AllowTrailingCommas = true,
                            CommentHandling = JsonCommentHandling.Skip
                        });

                    // Counted only after parsing succeeds, so a file with invalid JSON is not
                    // included in filesRead.
                    filesRead++;

                    foreach (JsonElement group in property(
                                 document.RootElement,
                                 "groups"))
                    {
                        string? party = text(group, "name");

                        // A group without an integer `sortingOrder` gets int.MaxValue, which
                        // places it after every numbered group.
                        int sortingOrder =
                            group.ValueKind == JsonValueKind.Object
                            && group.TryGetProperty("sortingOrder", out JsonElement order)
                            && order.TryGetInt32(out int sorting)
                                ? sorting
                                : int.MaxValue;

                        foreach (JsonElement database in property(group, "databases"))
                        {
                            string? id = text(database, "id");

                            string? name = text(database, "name");

                            // Because text returns null for empty strings, an empty id or name
                            // also drops the entry.
                            if (id == null || name == null)
                            {
                                continue;
                            }

                            // A connection whose kind equals "credentials" in any casing gets
                            // exactly the constant as its provider name, which lets the ordinal
                            // comparison in MayHaveDocuments match it. Any other connection takes
                            // its `provider` text, which may be null.
                            databases.Add((
                                sortingOrder,
                                new CredentialsDatabase
                                {
                                    Name = name,
                                    PartyName = party,
                                    SettingsFile = file,
                                    DatabaseId = id,
                                    Connections = property(database, "dataContainers")
                                        .Select(
                                            connection => new CredentialsDataContainer
                                            {
                                                ProviderName =
                                                    string.Equals(
                                                        text(connection, "kind"),
                                                        DefinedDatabaseCatalog.CredentialsKind,
                                                        StringComparison.OrdinalIgnoreCase)
                                                        ? DefinedDatabaseCatalog.CredentialsKind
                                                        : text(connection, "provider"),
                                                Alias = text(connection, "alias")
                                            })
                                        .ToList()
                                }));
                        }
                    }
                }
                catch (Exception ex) when (
                    ex is JsonException or IOException or UnauthorizedAccessException)
                {
                    // Only JSON, I/O and access errors are swallowed; any other exception
                    // propagates to the caller.
                    DriveTrace.Handled(
                        "itgendrv051",
                        ex,
                        "A discovery file of defined databases could not be read; continue with the next file.");
                }
            }

            // Ids are grouped ignoring case. For example, id "A" in a file written Monday and "a"
            // in a file written Tuesday leave only the Tuesday entry. The survivors are then
            // ordered by sorting order, then party name, then database name.
            return databases

                   // A database defined in several files is taken from the most recently written file.
                   //
                   .GroupBy(
                       a => a.Database.DatabaseId,
                       StringComparer.OrdinalIgnoreCase)
                   .Select(
                       g => g
                            .OrderByDescending(
                                f => File.GetLastWriteTimeUtc(
                                    f.Database.SettingsFile ?? string.Empty))
                            .First())

                   .OrderBy(
                       f => f.SortingOrder)
                   .ThenBy(
                       f => f.Database.PartyName,
                       StringComparer.CurrentCultureIgnoreCase)
                   .ThenBy(
                       f => f.Database.Name,
                       StringComparer.CurrentCultureIgnoreCase)
                   .Select(
                       f => f.Database)
                   .ToList();
        }

        /// <summary>
        /// <c>true</c> if the database may contain documents: one of its connections signs in
        /// with credentials or has a known platform.
        /// </summary>
        public static bool MayHaveDocuments(CredentialsDatabase database)
        {
            // An empty connection list yields false.
            return database.Connections.Any(
                connection =>

                    // Cannot know without sign in.
                    connection.ProviderName == DefinedDatabaseCatalog.CredentialsKind

                    // Or on known platforms.
                    || DrivePlatform.ForProvider(connection.ProviderName) != null);
        }

        /// <summary>
        /// Returns an empty sequence when the element is not an object, lacks the property, or the
        /// property is not an array, so callers can iterate without checks.
        /// </summary>
        private static IEnumerable<JsonElement> property(
            JsonElement element,
            string name)
        {
            if (element.ValueKind != JsonValueKind.Object
                || !element.TryGetProperty(name, out JsonElement value)
                || value.ValueKind != JsonValueKind.Array)
            {
                return Enumerable.Empty<JsonElement>();
            }

            return value.EnumerateArray();
        }

        /// <summary>
        /// Returns null when the member is missing, is not a string, or is an empty string, so
        /// callers treat all three alike.
        /// </summary>
        private static string? text(JsonElement element, string name)
        {
            if (element.ValueKind != JsonValueKind.Object
                || !element.TryGetProperty(name, out JsonElement value)
                || value.ValueKind != JsonValueKind.String)
            {
                return null;
            }

            string? text = value.GetString();

            return text is { Length: > 0 }
                ? text
                : null;
        }
    }
}
