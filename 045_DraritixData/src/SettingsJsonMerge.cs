#pragma warning disable
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;

using Draritix.Basics;



namespace Draritix.Data
{

    /// <summary>
    /// Merges two versions of the settings written by separate programs.
    /// The programs share the same settings; they use a read-modify-write strategy.
    /// Hence the last program to write needs to merge the setting changes of all writers,
    /// otherwise these changes are lost.
    /// </summary>
    public static class SettingsJsonMerge
    {

        /// <summary>
        /// Merges the local settings to write with the settings which exist on disk immediately before the write.
        /// The setting changes of this program win. A setting which changed both here and on disk
        /// conflicts; then this program, writing last, wins as well.
        /// The baseline which was read from disk serves as baseline for both this program and the disk.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="jsonOurs">Settings to write.</param>
        /// <param name="jsonBaseline">Baseline which was read from disk.</param>
        /// <param name="jsonDisk">Settings as they are on disk right now.</param>
        /// <returns>String of JSON content.</returns>
        public static string Merge(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string jsonOurs,
            string jsonBaseline,
            string jsonDisk)
        {
            return Merge(owner, executionOptions, jsonOurs, jsonBaseline, jsonBaseline, jsonDisk);
        }

        /// <summary>
        /// Merges the local settings to write with the settings which exist on disk immediately before the write.
        /// When the settings cannot be merged, the settings of this program are returned unchanged.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="jsonOurs"></param>
        /// <param name="jsonOursBaseline"></param>
        /// <param name="jsonDiskBaseline"></param>
        /// <param name="jsonDisk"></param>
        /// <returns></returns>
        public static string Merge(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string jsonOurs,
            string jsonOursBaseline,
            string jsonDiskBaseline,
            string jsonDisk)
        {
            if (string.IsNullOrEmpty(jsonOurs))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgensjm001", "Please provide the settings to write.");
            }

            // With nothing on disk or no baseline there is nothing to merge against, so our
            // settings are written as they are.
            if (string.IsNullOrEmpty(jsonDisk) || string.IsNullOrEmpty(jsonOursBaseline))
            {
                return jsonOurs;
            }

            try
            {
                var ours = JsonNode.Parse(jsonOurs) as JsonObject;
                var baseline = JsonNode.Parse(jsonOursBaseline) as JsonObject;
                var disk = JsonNode.Parse(jsonDisk) as JsonObject;
                // Without a separate disk baseline, both sides are compared against our baseline,
                // as the three-argument overload does.
                var diskBaseline = !string.IsNullOrEmpty(jsonDiskBaseline)
                         ? JsonNode.Parse(jsonDiskBaseline) as JsonObject
                         : baseline;

                // A top-level value that is not a JSON object cannot be merged by key, so our
                // settings win unchanged.
                if (ours == null ||
                    baseline == null ||
                    disk == null ||
                    diskBaseline == null)
                {
                    return jsonOurs;
                }

                // The disk text is parsed a second time so that merged is its own tree; edits to
                // it leave disk intact for the comparisons below.
                if (JsonNode.Parse(jsonDisk) is not JsonObject merged)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgensjm005", "Missing settings on disk.");
                }

                var adopted = 0;
                var kept = 0;
                var conflicted = new List<string>();

                foreach (var entry in ours)
                {
                    // Values are compared as their JSON text, so a missing property and an
                    // explicit null both read as "null" and count as equal.
                    var oursNow = ToString(entry.Value);
                    var oursBaseline = ToString(baseline.TryGetPropertyValue(entry.Key, out var oursBaselineValue) ? oursBaselineValue : null);
                    // Disk counts as changed only when the key is present on disk and its text
                    // differs from the disk baseline; a key deleted on disk is not a change here.
                    var diskChanged = disk.TryGetPropertyValue(entry.Key, out var diskValue) && !string.Equals(ToString(diskValue), ToString(diskBaseline.TryGetPropertyValue(entry.Key, out var diskBaselineValue) ? diskBaselineValue : null), StringComparison.Ordinal);

                    // Unchanged here, so the disk value stays in merged, whether or not another
                    // program changed it.
                    if (string.Equals(oursNow, oursBaseline, StringComparison.Ordinal))
                    {
                        if (diskChanged)
                        {
                            kept++;
                        }

                        continue;
                    }

                    if (diskChanged)
                    {
                        conflicted.Add(entry.Key);
                    }

                    // A fresh copy is parsed because a JsonNode already attached to the ours
                    // object cannot be added to a second parent.
                    merged[entry.Key] = entry.Value == null ? null : JsonNode.Parse(entry.Value.ToJsonString());
                    adopted++;
                }

                foreach (var entry in baseline)
                {
                    // Keys still present here were handled above; a baseline value of null is
                    // skipped, so its key is never removed from merged.
                    if (ours.ContainsKey(entry.Key) || entry.Value == null)
                    {
                        continue;
                    }

                    // Removed by this program and changed in another program.
                    // The removal by this program wins; the setting is reported as conflicted.
                    if (disk.TryGetPropertyValue(entry.Key, out var diskValue) &&
                        !string.Equals(ToString(diskValue), ToString(diskBaseline.TryGetPropertyValue(entry.Key, out var diskBaselineValue) ? diskBaselineValue : null), StringComparison.Ordinal))
                    {
                        conflicted.Add(entry.Key);
                    }

                    // Counted only when the key was still on disk; a key removed by both programs
                    // changes nothing.
                    if (merged.Remove(entry.Key))
                    {
                        adopted++;
                    }
                }

                if (conflicted.Count > 0)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "Settings changed by this program and by another one at the same time; this program wins for: " + string.Join(", ", conflicted) + ".",
                        "itgensjm002",
                        LoggingLevel.Info,
                        null,
                        null,
                        null,
                        conflicted.Count);
                }

                if (kept > 0)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Kept {kept:N0} settings which another program changed in the meantime and this one did not.",
                        "itgensjm003",
                        LoggingLevel.Debug,
                        null,
                        null,
                        null,
                        kept);
                }

                // For example, with baseline {"a":1,"b":1}, ours {"a":2,"b":1} and disk
                // {"a":1,"b":3}, the result is {"a":2,"b":3}.
                return merged.ToJsonString();
            }
            catch (Exception exception)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"The settings of another program could not be merged and are overwritten. {exception}",
                    "itgensjm004",
                    LoggingLevel.Info,
                    parameter1: exception.GetNoExecutionOptionsHandlerId());

                return jsonOurs;
            }
        }

        private static string ToString(JsonNode? value)
        {
            // Gives a missing value the same text as a JSON null, so both compare as equal.
            return value == null ? "null" : value.ToJsonString();
        }
    }
}
