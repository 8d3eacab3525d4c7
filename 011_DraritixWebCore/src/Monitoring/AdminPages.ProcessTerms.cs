/*
 * Writes the process section of the admin pages as definition-list terms: machine, process id,
 * memory, CPU, network, GC pause and disk. Each term takes its title and hover help from
 * ProcessTexts in the given language. Memory availability is determined once and kept in the
 * shared maEvaluation field. A failed attempt leaves that field null, so a later call tries again.
 * Mib and Rate format the values of these terms, and EmptyText serves the column rules of the kit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using Draritix.Basics;
using Draritix.Web.Core.Site;
using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.Monitoring;

public static partial class AdminPageKit
{
    public static void ProcessTerms(StringBuilder list, IDictionary<string, string>? explanations,
        string language, GlobalState owner, ExecutionOptions executionOptions)
    {
        // Every term goes through Add, so the list and the explanations map stay in step. When two
        // names give the same title in a language, the map keeps the later explanation, but both
        // terms are still written.
        void Add(
            SiteText name,
            SiteText explanationText,
            string value)
        {
            string title = name.In(language);
            string explanation = explanationText.In(language);

            if (explanations is not null)
            {
                explanations[title] = explanation;
            }

            Term(list, title, value, false, explanation);
        }

        // Determined once; when that fails, the limit stays unknown.
        MemoryAvailability? available = maEvaluation;
        // Only a successful result is stored; after an exception the field stays null and the next
        // call determines it again.
        if (available == null)
        {
            try
            {
                available = MemoryAvailability.Determine(owner, executionOptions);
                maEvaluation = available;
            }
            catch (Exception)
            {
                available = null;
            }
        }

        // The working set is read fresh on each call, unlike the cached limit.
        long working = Environment.WorkingSet;
        ulong? limit = available?.PhysicalBytes;

        Add(ProcessTexts.Machine, ProcessTexts.MachineHelp, Environment.MachineName);
        Add(ProcessTexts.ProcessId, ProcessTexts.ProcessIdHelp, Environment.ProcessId.ToString(CultureInfo.InvariantCulture));

        // With a known limit, the two-value pattern shows the working set against the limit.
        // Without one, the one-value managed-heap pattern is reused to show the working set alone.
        Add(
            ProcessTexts.WorkingSet,
            ProcessTexts.WorkingSetHelp,
            limit == null
                ? ProcessTexts.ManagedHeapPar1.In(language)
                    .Replace("{0}", Mib(working))
                : string.Format(
                    CultureInfo.InvariantCulture,
                    ProcessTexts.WorkingSetPar2.In(language),
                    Mib(working),
                    Mib(limit.Value)));

        // Passing false reads the heap size without forcing a collection first.
        Add(
            ProcessTexts.ManagedHeap,
            ProcessTexts.ManagedHeapHelp,
            ProcessTexts.ManagedHeapPar1.In(language)
                .Replace("{0}", Mib(GC.GetTotalMemory(forceFullCollection: false))));
        Add(ProcessTexts.MemoryLimit, ProcessTexts.MemoryLimitHelp, available?.Limit ?? "-");

        // These averages feed the CPU, network, GC pause and disk terms; when none are present,
        // each of those shows "-".
        IReadOnlyList<ProcessResourceHistory.Averages> averages = ProcessResourceHistory.LastMinutes();

        // Joins one formatted value per average with " / ", or gives "-" when there are none.
        string Series(Func<ProcessResourceHistory.Averages, string> format) =>
            averages.Count == 0 ? "-" : string.Join(" / ", averages.Select(format));

        // Pads the averages to exactly three values and appends the processor count as the fourth
        // argument. Example: averages 12.34 and 5 on 8 cores give "12.3", "5.0", "-" and 8.
        Add(
            ProcessTexts.Cpu,
            ProcessTexts.CpuHelp,
            averages.Count == 0
                ? "-"
                : string.Format(
                    CultureInfo.InvariantCulture,
                    ProcessTexts.CpuPar4.In(language),
                    averages.Select(b => b.CpuPercent
                            .ToString("0.0", CultureInfo.InvariantCulture))
                        .Concat(Enumerable.Repeat("-", 3))
                        .Take(3)
                        .Cast<object>()
                        .Append(Environment.ProcessorCount)
                        .ToArray()));

        Add(
            ProcessTexts.Network,
            ProcessTexts.NetworkHelp,
            string.Format(
                CultureInfo.InvariantCulture,
                ProcessTexts.NetworkPar2.In(language),
                Series(b => Rate(b.NetReceivedPerSecond)),
                Series(b => Rate(b.NetSentPerSecond))));

        Add(
            ProcessTexts.GcPause,
            ProcessTexts.GcPauseHelp,
            averages.Count == 0
                ? "-"
                : string.Format(
                    CultureInfo.InvariantCulture,
                    ProcessTexts.GcPausePar3.In(language),
                    averages.Select(b => b.GcPausePercent
                            .ToString("0.0", CultureInfo.InvariantCulture))
                        .Concat(Enumerable.Repeat("-", 3))
                        .Take(3)
                        .Cast<object>()
                        .ToArray()));

        Add(
            ProcessTexts.Disk,
            ProcessTexts.DiskHelp,
            string.Format(
                CultureInfo.InvariantCulture,
                ProcessTexts.DiskPar2.In(language),
                Series(b => Rate(b.DiskReadPerSecond)),
                Series(b => Rate(b.DiskWrittenPerSecond))));
    }

    /// <summary>A number of bytes in whole MiB.</summary>
    internal static string Mib(double bytes)
    {
        // Example: 5,242,880 bytes divide to exactly 5 and show as "5". Math.Round rounds a
        // midpoint to even, so 2.5 MiB shows as "2".
        return Number(Math.Round(bytes / 1048576d));
    }

    /// <summary>Bytes per second in KiB/s, from 1 MiB/s on in MiB/s; nothing known gives a dash.</summary>
    internal static string Rate(double? bytesPerSecond)
    {
        if (bytesPerSecond == null)
        {
            return "-";
        }

        // Example: 2,097,152 bytes per second give "2.0 MiB/s", and 10,240 give "10 KiB/s".
        return bytesPerSecond.Value >= 1048576d
            ? (bytesPerSecond.Value / 1048576d).ToString("#,##0.0", CultureInfo.InvariantCulture) + " MiB/s"
            : (bytesPerSecond.Value / 1024d).ToString("#,##0", CultureInfo.InvariantCulture) + " KiB/s";
    }

    /// <summary>
    /// A trimmed text that is empty, a hyphen or an em dash counts as empty, which covers the dash
    /// this code writes for unknown values.
    /// </summary>
    private static bool EmptyText(string text) =>
        text.Trim()
            .Length == 0 ||
        text.Trim() == "-" || text.Trim() == "—";
}
