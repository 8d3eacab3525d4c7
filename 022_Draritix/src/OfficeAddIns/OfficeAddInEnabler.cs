/*
 * Repairs the current user's Office registry state so Draritix VSTO add-ins load again, then tells
 * the user what changed. Each Enable method builds one VstoAddInRegistration and passes it to
 * EnableAddIn. EnableAddIn runs RepairOfficeAddIns, shows either the collected repair text or a
 * no-changes message, sends an error report at the same time, and warns if the Office application
 * is still running. RepairOfficeAddIns works only under HKEY_CURRENT_USER, in five independent
 * steps: it writes a DoNotDisableAddinList entry, sets LoadBehavior to 3, and deletes matching
 * Draritix entries from the DisabledItems, CrashingAddinList and StartupItems lists under each
 * Office version's Resiliency key. Every step appends translated text to one shared StringBuilder,
 * whose contents become the return value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Versioning;
using System.Text;
using System.Windows;
using Draritix.Basics;
using Draritix.SupportAssistant;
using Microsoft.Win32;

namespace OfficeAddIns;

/// <summary>
/// Holds no state beyond the three process-name arrays. All registry access goes through
/// Registry.CurrentUser, so every change applies only to the current user's Office settings.
/// </summary>
internal static class OfficeAddInEnabler
{
    /// <summary>
    /// Process names have no .exe extension because Process.GetProcessesByName matches on the bare
    /// process name. IsProcessRunning checks the entries one at a time.
    /// </summary>
    private static readonly string[] ExcelProcessNames = {"EXCEL"};
    /// <summary>
    /// Has the same shape as the Excel array and is used only by the Word registration.
    /// </summary>
    private static readonly string[] WordProcessNames = {"WINWORD"};
    /// <summary>
    /// Shared by both Outlook registrations, so the Estate and Business add-ins check for the same
    /// running process.
    /// </summary>
    private static readonly string[] OutlookProcessNames = {"OUTLOOK"};

    /// <summary>
    /// Builds the Excel registration from fixed strings and the shared Excel process names, then
    /// hands it to EnableAddIn. The registry repair, the dialogs and the running-process warning
    /// all happen there.
    /// </summary>
    internal static void EnableExcelAddIn(GlobalState globalState, ExecutionOptions executionOptions)
    {
        var vstoAddInRegistration = new VstoAddInRegistration(
            "Draritix.Producer.Control",
            "Draritix Control for Excel",
            "Excel",
            "Microsoft Excel",
            ExcelProcessNames
        );

        // Returns only after EnableAddIn has shown its dialogs and waited for its error-report
        // task.
        EnableAddIn(globalState, executionOptions, vstoAddInRegistration);
    }

    /// <summary>
    /// Word counterpart of EnableExcelAddIn: only the strings and the process-name array differ;
    /// the flow through EnableAddIn is the same.
    /// </summary>
    internal static void EnableWordAddIn(GlobalState globalState, ExecutionOptions executionOptions)
    {
        var vstoAddInRegistration = new VstoAddInRegistration(
            "Draritix.Producer.Composition.Word",
            "Draritix Composition for Word",
            "Word",
            "Microsoft Word",
            WordProcessNames);

        EnableAddIn(globalState, executionOptions, vstoAddInRegistration);
    }

    /// <summary>
    /// Builds the registration for the Estate Outlook add-in. It passes the same third and fourth
    /// arguments and the same process array as EnableBusinessOutlookAddIn.
    /// </summary>
    internal static void EnableEstateOutlookAddIn(GlobalState globalState, ExecutionOptions executionOptions)
    {
        var vstoAddInRegistration = new VstoAddInRegistration(
            "Draritix.Estate.OutlookAddIn",
            "Draritix Estate for Outlook",
            "Outlook",
            "Microsoft Outlook",
            OutlookProcessNames);

        EnableAddIn(globalState, executionOptions, vstoAddInRegistration);
    }

    /// <summary>
    /// Differs from EnableEstateOutlookAddIn only in the identifier and the display name it passes.
    /// So both Outlook entry points repair the same Outlook Resiliency keys and warn about the same
    /// running process.
    /// </summary>
    internal static void EnableBusinessOutlookAddIn(GlobalState globalState, ExecutionOptions executionOptions)
    {
        var vstoAddInRegistration = new VstoAddInRegistration(
            "Draritix.Business.OutlookAddIn",
            "Draritix Business for Outlook",
            "Outlook",
            "Microsoft Outlook",
            OutlookProcessNames);

        EnableAddIn(globalState, executionOptions, vstoAddInRegistration);
    }

    /// <summary>
    /// Runs the repair for one registration and reports the result. An empty result selects the
    /// translated no-changes text with the friendly name filled in; any other result is shown as it
    /// is. The error report is started before the first dialog and is waited on as the last step,
    /// so the report runs while the user reads the message boxes.
    /// </summary>
    private static void EnableAddIn(GlobalState globalState, ExecutionOptions executionOptions, VstoAddInRegistration vstoAddInRegistration)
    {
        // Every Enable method passes a newly built registration, so this guard fires only for some
        // other caller that passes null. It throws instead of showing a dialog.
        if (vstoAddInRegistration == null)
        {
            throw new DraritixSystemException(globalState, executionOptions, "itgensat016", "Missing VSTO add-in registration.");
        }

        DraritixTrace.WriteLine(
            globalState,
            executionOptions,
            $"Enable VSTO add-in '{vstoAddInRegistration.Product}' with friendly name '{vstoAddInRegistration.FriendlyName}' and registry key '{vstoAddInRegistration.OfficeAppRegistryKey}'.",
            "itgensat018"
        );

        // Wraps the single registration in a list because RepairOfficeAddIns accepts any number of
        // registrations and loops over them in every step.
        var result = RepairOfficeAddIns(globalState, executionOptions, new List<VstoAddInRegistration> { vstoAddInRegistration });

        string message;
        string messageId;

        // RepairOfficeAddIns returns an empty string when no step appended text. Some registry
        // writes append nothing, such as setting the value in an existing DoNotDisableAddinList or
        // creating that list under an existing Resiliency key. So this branch can run even though
        // the registry was changed.
        if (string.IsNullOrEmpty(result))
        {
            message = StringifyFormat.FormatSafe(
                Utility.GetTranslationOfKey(globalState, executionOptions, "fenladex_sa_en_no_changes_par1"),
                vstoAddInRegistration.FriendlyName
            );

            // This message ID marks the report as the no-changes case.
            messageId = "itgensat017";
        }
        else
        {
            message = result;
            // This separate message ID marks a report that carries the repair text collected by
            // RepairOfficeAddIns.
            messageId = "itgensat003";
        }

        // The task is not awaited here. Keeping a reference lets the report run while the message
        // boxes below block the thread, and it is waited on only at the end of the method.
        var dialogTask = Utility
            .SendErrorReportAsync(
                globalState,
                executionOptions,
                false,
                messageId,
                message,
                "EnableDraritixOfficeAddin",
                null,
                null
            );

        // Shown in both cases, with the same text that was passed to the report.
        Utility.ShowMessage(
            globalState,
            executionOptions,
            message,
            MessageBoxImage.Information);

        // Any stops at the first process name that matches. A running Office instance only
        // triggers a warning; nothing is closed or restarted.
        if (vstoAddInRegistration
            .ProcessNames
            .Any(IsProcessRunning))
        {
            // Builds two translated lines joined by a newline. The first has the Office product
            // name filled in, and the second has both the friendly name and the product name as
            // format arguments.
            var message2 = StringifyFormat.FormatSafe(
                               Utility.GetTranslationOfKey(globalState, executionOptions, "fenladex_sa_still_running_par1"),
                               vstoAddInRegistration.OfficeProductName) +
                           Environment.NewLine +
                           StringifyFormat.FormatSafe(
                               Utility.GetTranslationOfKey(globalState, executionOptions, "fenladex_sa_use_tip_par2"),
                               vstoAddInRegistration.FriendlyName,
                               vstoAddInRegistration.OfficeProductName);

            Utility.ShowMessage(
                globalState,
                executionOptions,
                message2,
                MessageBoxImage.Warning);
        }

        // If the report task faulted, Wait throws an AggregateException here, after both dialogs
        // have already been shown and the registry has already been changed.
        dialogTask.Wait();
    }

    /// <summary>
    /// Returns true when at least one process with this name exists. The Process objects are needed
    /// only for the count, so the finally block disposes each one after the return value has been
    /// computed. An empty array returns false and disposes nothing.
    /// </summary>
    private static bool IsProcessRunning(string processName)
    {
        var processes = Process.GetProcessesByName(processName);

        try
        {
            return processes.Length > 0;
        }
        finally
        {
            // ReSharper disable once ForCanBeConvertedToForeach
            for (int x = 0; x < processes.Length; x++)
            {
                // Disposes every returned Process, including when only the length was read, so no
                // process handles are left open.
                processes[x].Dispose();
            }
        }
    }

    /// <summary>
    /// Marks the method as Windows-only for platform analyzers, matching its use of
    /// Microsoft.Win32.Registry. The five steps run in order, each inside its own try/catch. An
    /// exception is reported and ends the rest of that step's loops, but the following steps still
    /// run. The result joins every translated line appended along the way.
    /// </summary>
    [SupportedOSPlatform("windows")]
    internal static string RepairOfficeAddIns(GlobalState globalState, ExecutionOptions executionOptions, IEnumerable<VstoAddInRegistration> addInRegistrations)
    {
        // Trace-only announcement of the first step; it adds nothing to the returned text.
        DraritixTrace.WriteLine(
            globalState,
            executionOptions,
            "Make sure our CLR-based add-ins are not disabled since Microsoft .NET itself already takes longer than a second to start.",
            "itgensat019"
        );

        // Office version keys probed under Software\Microsoft\Office. The first step keeps only
        // 15.0 and above, while the DisabledItems step walks all three.
        var k1 = new List<string>(3)
        {
            "14.0",
            "15.0",
            "16.0"
        };

        // Holds the same three version strings; the list simply grows past its initial capacity of
        // 2. It feeds the CrashingAddinList and StartupItems steps, so 14.0 is probed there as
        // well.
        var k2 = new List<string>(2)
        {
            "14.0",
            "15.0",
            "16.0",
        };

        // Collects only user-facing translated lines; trace output goes through DraritixTrace
        // instead. Its text is returned at the end and becomes the dialog message in EnableAddIn.
        var e = new StringBuilder(256);

        // First step: for each present Office version of 15.0 or higher, makes sure every
        // registration has a DWord 1 under its Product name in Resiliency\DoNotDisableAddinList.
        try
        {
            foreach (var x1 in k1)
            {
                // Converting "14.0" gives 14, which fails the test below. "15.0" and "16.0" give
                // 15 and 16 and pass, so 14.0 is skipped in this step only.
                var n = DataUtility.ConvertToDecimal(globalState, executionOptions, x1);

                if (n >= 15)
                {
                    // Version root, e.g. Software\Microsoft\Office\16.0, relative to
                    // HKEY_CURRENT_USER.
                    var a = @"Software\Microsoft\Office\" + x1;

                    DraritixTrace.WriteLine(
                        globalState,
                        executionOptions,
                        $"Check registry location {a} for presence of Office.",
                        "itgensat020"
                    );

                    // Opened read-only and only to test whether this Office version exists. All
                    // writes below go through keys opened separately from Registry.CurrentUser.
                    using (var x = Registry.CurrentUser.OpenSubKey(a))
                    {
                        if (null != x)
                        {
                            // Inside a present version, every registration is handled, so with two
                            // registrations two values are written under the same version.
                            foreach (var x1k in addInRegistrations)
                            {
                                // With version 16.0 and an OfficeAppRegistryKey of Excel, this
                                // becomes Software\Microsoft\Office\16.0\Excel\Resiliency.
                                var x2 = a + @"\" + x1k.OfficeAppRegistryKey + @"\Resiliency";

                                DraritixTrace.WriteLine(
                                    globalState,
                                    executionOptions,
                                    $"Check registry location {x2}.",
                                    "itgensat021"
                                );

                                // The Resiliency key is opened only to learn whether it exists.
                                // The branch taken decides whether a repair message is appended.
                                using (var x2w = Registry.CurrentUser.OpenSubKey(x2))
                                {
                                    if (null != x2w)
                                    {
                                        // Opened writable because the value may be set below. The
                                        // call returns null when the list key is missing.
                                        using (var sw = x2w.OpenSubKey("DoNotDisableAddinList", true))
                                        {
                                            // Resiliency exists but its DoNotDisableAddinList does
                                            // not, so the list key is created under it.
                                            if (sw == null)
                                            {
                                                var sw1 = x2 + @"\DoNotDisableAddinList";

                                                DraritixTrace.WriteLine(
                                                    globalState,
                                                    executionOptions,
                                                    $"Create new registry key '{sw1}'.",
                                                    "itgensat022"
                                                );

                                                // CreateSubKey returns the key opened for writing,
                                                // which SetValue needs; it also returns the key when
                                                // it already exists.
                                                using (var sw11 = Registry.CurrentUser.CreateSubKey(sw1))
                                                {
                                                    DraritixTrace.WriteLine(
                                                        globalState,
                                                        executionOptions,
                                                        $"Ensure add-in '{x1k.Product}' not disabled for Microsoft {x1k.OfficeAppRegistryKey} " +
                                                        $"when the Microsoft .NET CLR loads slow.",
                                                        "itgensat023"
                                                    );

                                                    // Writes DWord 1 under the registration's Product
                                                    // name. This path appends no user text, so the
                                                    // result of this step can stay empty even after the
                                                    // write.
                                                    sw11.SetValue(
                                                        x1k.Product,
                                                        1,
                                                        RegistryValueKind.DWord
                                                    );
                                                }
                                            }
                                            else
                                            {
                                                // The list key already exists; its value is checked
                                                // and rewritten only when needed.
                                                DraritixTrace.WriteLine(
                                                    globalState,
                                                    executionOptions,
                                                    $"Ensure add-in '{x1k.Product}' not disabled for Microsoft {x1k.OfficeAppRegistryKey} " +
                                                    $"when the Microsoft .NET CLR loads slow through addition to key {"DoNotDisableAddinList"}.",
                                                    "itgensat024"
                                                );

                                                // A missing value yields the default 0. A DWord
                                                // comes back as a boxed int, so the cast to int?
                                                // succeeds. A value of any other kind becomes null.
                                                var swv = sw.GetValue(x1k.Product, 0) as int?;

                                                // Writes only when the value is missing, not a
                                                // DWord, or not 1, so repeated runs leave a correct
                                                // entry untouched.
                                                if (!swv.HasValue || swv.Value != 1)
                                                {
                                                    sw.SetValue(
                                                        x1k.Product,
                                                        1,
                                                        RegistryValueKind.DWord
                                                    );
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The version exists but has no Resiliency key for this
                                        // application yet.
                                        DraritixTrace.WriteLine(
                                            globalState,
                                            executionOptions,
                                            $"Found no entry for {x2}.",
                                            "itgensat025"
                                        );

                                        // Same list-key path as in the branch above, built from
                                        // the missing Resiliency path.
                                        var sw1 = x2 + @"\DoNotDisableAddinList";

                                        DraritixTrace.WriteLine(
                                            globalState,
                                            executionOptions,
                                            $"Create new registry key '{sw1}'.",
                                            "itgensat026"
                                        );

                                        // CreateSubKey creates every missing level of the path in
                                        // one call, including Resiliency itself.
                                        using (var sw11 = Registry.CurrentUser.CreateSubKey(sw1))
                                        {
                                            DraritixTrace.WriteLine(
                                                globalState,
                                                executionOptions,
                                                $"Ensure add-in '{x1k.Product}' not disabled for Microsoft {x1k.OfficeAppRegistryKey} " +
                                                $"when the Microsoft .NET CLR loads slow.",
                                                "itgensat027"
                                            );

                                            // Same DWord 1 under the Product name as in the other
                                            // branches.
                                            sw11.SetValue(
                                                x1k.Product,
                                                1,
                                                RegistryValueKind.DWord
                                            );

                                            // This is the only branch of the first step that adds
                                            // user-facing text, formatted with the registration's
                                            // friendly name.
                                            e.AppendLine(
                                                StringifyFormat.FormatSafe(
                                                    Utility.GetTranslationOfKey(globalState, executionOptions, "fenladex_sa_ai_slow_exempt_par1"),
                                                    x1k.FriendlyName));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Reported and swallowed. Registrations and versions this step had not reached yet are
            // skipped, but the later steps still run.
            Utility.ReportException(globalState, executionOptions, null, ex);
        }

        // Second step: sets LoadBehavior under each registration's Addins subkeys.
        DraritixTrace.WriteLine(
            globalState,
            executionOptions,
            "Fix load behavior of Office add-ins when necessary.",
            "itgensat028"
        );

        try
        {
            // This step walks registrations directly, with no version loop; the application key
            // sits right under Office, e.g. Software\Microsoft\Office\Excel.
            foreach (var x1k in addInRegistrations)
            {
                var a = @"Software\Microsoft\Office\" + x1k.OfficeAppRegistryKey;

                DraritixTrace.WriteLine(
                    globalState,
                    executionOptions,
                    $"Check registry location '{a}' for presence of Office add-ins.",
                    "itgensat029"
                );

                // Opened read-only to test for the application key; each Addins subkey is then
                // opened writable from it.
                using (var x = Registry.CurrentUser.OpenSubKey(a))
                {
                    if (null != x)
                    {
                        // A registration can list several add-in keys. Each one is looked up under
                        // Addins separately, and a missing one is only traced.
                        foreach (var x1kx in x1k.AddinKeys)
                        {
                            var x3 = @"Addins\" + x1kx;

                            DraritixTrace.WriteLine(
                                globalState,
                                executionOptions,
                                $"Check registry location {a}\\{x3}.",
                                "itgensat030"
                            );

                            // Opened writable because SetValue may follow; the call returns null
                            // when the add-in was never registered under this name.
                            using (var x1kw = x.OpenSubKey(x3, true))
                            {
                                if (null != x1kw)
                                {
                                    // Convert.ToInt32 of a missing value, which is null, gives 0,
                                    // so an add-in key without LoadBehavior is treated as needing
                                    // the change. A non-numeric string throws FormatException,
                                    // which ends this step through the outer catch.
                                    var loadBehavior = Convert.ToInt32(
                                        x1kw.GetValue("LoadBehavior")
                                    );

                                    DraritixTrace.WriteLine(
                                        globalState,
                                        executionOptions,
                                        $"The current load behavior of '{x1k.Product}' is '{loadBehavior}'.",
                                        "itgensat031"
                                    );

                                    // Any value other than 3 is overwritten, e.g. 0 or 2 becomes
                                    // 3. An existing 3 is only traced and adds no text.
                                    if (loadBehavior != 3)
                                    {
                                        DraritixTrace.WriteLine(
                                            globalState,
                                            executionOptions,
                                            $"Correcting the load behavior of '{x1k.Product}' to {3} by changing the registry key {x1kw.Name}.",
                                            "itgensat032",
                                            null,
                                            null,
                                            null,
                                            null,
                                            LoggingLevel.Warning
                                        );

                                        // Written as a DWord whatever kind the previous value had.
                                        x1kw.SetValue("LoadBehavior", 3, RegistryValueKind.DWord);

                                        // One line per changed add-in key, so a registration with
                                        // two changed keys adds its friendly name twice.
                                        e.AppendLine(
                                            StringifyFormat.FormatSafe(
                                                Utility.GetTranslationOfKey(globalState, executionOptions, "fenladex_sa_ai_repaired_par1"),
                                                x1k.FriendlyName));
                                    }
                                    else
                                    {
                                        DraritixTrace.WriteLine(
                                            globalState,
                                            executionOptions,
                                            $"Load behavior of '{x1k.Product}' already set to {3}.",
                                            "itgensat033"
                                        );
                                    }
                                }
                                else
                                {
                                    // A missing Addins subkey is only traced; no key is created
                                    // here and no text is appended.
                                    DraritixTrace.WriteLine(
                                        globalState,
                                        executionOptions,
                                        $"Found no entry for {x3}. Assume it isn't installed.",
                                        "itgensat034"
                                    );
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Reported and swallowed, like the first step; the remaining registrations of this
            // step are skipped.
            Utility.ReportException(globalState, executionOptions, null, ex);
        }

        // Third step: removes Draritix entries from Resiliency\DisabledItems under every present
        // version and application key.
        try
        {
            // Distinct collapses registrations that share an application key. Two registrations
            // with the key Outlook would give one entry, so each Resiliency path is visited only
            // once per version.
            var k1y =
                addInRegistrations
                .Select(x => x.OfficeAppRegistryKey)
                .Distinct()
                .ToList()
                ;

            // Walks all of k1, including 14.0, because no version filter applies in this step.
            foreach (var x1 in k1)
            {
                // Only the existence of this version root is tested; the Resiliency path below is
                // built from HKEY_CURRENT_USER again.
                var a = @"Software\Microsoft\Office\" + x1;

                DraritixTrace.WriteLine(
                    globalState,
                    executionOptions,
                    $"Check registry location {a} for presence of Office.",
                    "itgensat035"
                );

                using (var x = Registry.CurrentUser.OpenSubKey(a))
                {
                    if (null != x)
                    {
                        foreach (var x1k in k1y)
                        {
                            // Builds the absolute path under HKEY_CURRENT_USER instead of a path
                            // relative to the version key opened above.
                            var x2 = $@"Software\Microsoft\Office\{x1}\{x1k}\Resiliency";

                            using (var x2w = Registry.CurrentUser.OpenSubKey(x2))
                            {
                                if (null != x2w)
                                {
                                    DraritixTrace.WriteLine(
                                        globalState,
                                        executionOptions,
                                        $"Check registry location {x2} for disabled add-ins.",
                                        "itgensat036"
                                    );

                                    // Opened writable so that matching values can be deleted from
                                    // it.
                                    using (var x2be = x2w.OpenSubKey("DisabledItems", true))
                                    {
                                        if (x2be != null)
                                        {
                                            // GetValueNames returns an array taken before the
                                            // loop, so deleting values inside the loop does not
                                            // disturb the iteration.
                                            foreach (var x22be in x2be.GetValueNames())
                                            {
                                                // Only binary values are parsed; values of any other
                                                // kind are skipped without a trace.
                                                if (x2be.GetValueKind(x22be) == RegistryValueKind.Binary)
                                                {
                                                    // At least 12 bytes are needed because two UInt32
                                                    // values are read at offsets 4 and 8 and the text
                                                    // starts at offset 12. A shorter record is skipped.
                                                    if (x2be.GetValue(x22be) is byte[] x2be_x22_b &&
                                                        x2be_x22_b.Length >= 12)
                                                    {
                                                        // Per-record try: a record that fails to parse is
                                                        // reported, and the loop moves on to the next value
                                                        // name.
                                                        try
                                                        {
                                                            // Despite its name, this value is used below as the
                                                            // byte count of the name text, not as a position.
                                                            var x2be_x22be_addin_name_offset =
                                                                BitConverter.ToUInt32(x2be_x22_b, 4);

                                                            // Used as the byte count of the display name, which
                                                            // follows directly after the name text.
                                                            var x2be_x22be_addin_display_name_offset =
                                                                BitConverter.ToUInt32(x2be_x22_b, 8);

                                                            // Widening to long keeps sums such as 12 plus a
                                                            // large UInt32 from overflowing before they are
                                                            // compared with the record length.
                                                            var x2be_x24 =
                                                                Convert.ToInt64(x2be_x22be_addin_name_offset);

                                                            var x2be_x25 =
                                                                Convert.ToInt64(x2be_x22be_addin_display_name_offset);

                                                            int x2be_x24s;
                                                            string name;

                                                            // Worked example: a 60-byte record holding 20 at
                                                            // offset 4 passes, since 12 + 20 = 32 < 60. Bytes 12
                                                            // to 31 then decode as 10 UTF-16 characters. A
                                                            // length of 0, or text that would reach the last
                                                            // byte, leaves the name empty.
                                                            if (x2be_x24 != 0 && 12 + x2be_x24 < x2be_x22_b.Length)
                                                            {
                                                                // Total size of the record in the registry (on marker) limits the string to read.
                                                                x2be_x24s = (int)x2be_x24;

                                                                // Encoding.Unicode decodes UTF-16 little-endian, two
                                                                // bytes per character; TrimEnd then drops trailing
                                                                // NUL characters.
                                                                name = Encoding.Unicode
                                                                    .GetString(x2be_x22_b, 12, x2be_x24s)
                                                                    .TrimEnd(new[] { '\0' });
                                                            }
                                                            else
                                                            {
                                                                // Set to 0 so the variable is assigned on every
                                                                // path. The display-name check below uses the raw
                                                                // length x2be_x24, not this value.
                                                                x2be_x24s = 0;
                                                                name = string.Empty;
                                                            }

                                                            string displayName;

                                                            // Continuing the example: 6 at offset 8 gives 12 +
                                                            // 20 + 6 = 38 < 60, so bytes 32 to 37 decode as 3
                                                            // characters of display name.
                                                            if (x2be_x25 != 0 && 12 + x2be_x24 + x2be_x25 < x2be_x22_b.Length)
                                                            {
                                                                // Total size of the record in the registry (on marker) limits the string to read.
                                                                var x2be_x25s = (int)x2be_x25;

                                                                displayName = Encoding.Unicode
                                                                    .GetString(x2be_x22_b, 12 + x2be_x24s, x2be_x25s)
                                                                    .TrimEnd(new[] { '\0' });
                                                            }
                                                            else
                                                            {
                                                                // An empty display name later produces an empty
                                                                // parenthesized suffix in the messages.
                                                                displayName = string.Empty;
                                                            }

                                                            // Entries with no readable name are left alone,
                                                            // since they cannot be matched to a Draritix add-in.
                                                            if (!string.IsNullOrEmpty(name))
                                                            {
                                                                // Traced before matching, so every named disabled
                                                                // item appears in the trace, whether or not it is
                                                                // deleted.
                                                                DraritixTrace.WriteLine(
                                                                    globalState,
                                                                    executionOptions,
                                                                    $"Found disabled add-in: '{name}' ({displayName}), registry name {x22be}.",
                                                                    "itgensat037"
                                                                );

                                                                // A match is a case-insensitive "draritix" anywhere
                                                                // in the name. The path compared first must match
                                                                // exactly, with case-sensitive ordinal equality, to
                                                                // be excluded.
                                                                if (name !=
                                                                        "c:\\windows\\system32\\mssphtb.dll" &&
                                                                    name.IndexOf(
                                                                        "draritix",
                                                                        StringComparison.OrdinalIgnoreCase) >= 0)
                                                                {
                                                                    // Used only in the message text; the deletion below
                                                                    // uses the value name on the open DisabledItems key.
                                                                    var keyName =
                                                                        $@"{x2}\{"DisabledItems"}\{x22be}";

                                                                    // Adds the display name in parentheses when one was
                                                                    // read; otherwise adds nothing, so the message has
                                                                    // no empty brackets.
                                                                    var x24sTrimmed = !string.IsNullOrEmpty(displayName)
                                                                        ? " (" + displayName + ")"
                                                                        : string.Empty;

                                                                    // Joins two translated parts into one warning: the
                                                                    // disabled add-in with its display name, then the
                                                                    // value that will be deleted.
                                                                    var x26 = new StringBuilder(64);

                                                                    x26.Append(StringifyFormat.FormatSafe(
                                                                        Utility.GetTranslationOfKey(globalState, executionOptions,
                                                                            "fenladex_sa_ai_disabled_par2"),
                                                                        name, x24sTrimmed));

                                                                    x26.Append(StringifyFormat.FormatSafe(
                                                                        Utility.GetTranslationOfKey(globalState, executionOptions,
                                                                            "fenladex_sa_ai_enabled_del_par1"),
                                                                        keyName));

                                                                    // Logged at warning level because a registry value
                                                                    // is about to be removed.
                                                                    DraritixTrace.WriteLine(
                                                                        globalState,
                                                                        executionOptions,
                                                                        x26
                                                                            .ToString(),
                                                                        "itgensat038",
                                                                        null,
                                                                        null,
                                                                        null,
                                                                        null,
                                                                        LoggingLevel
                                                                            .Warning
                                                                    );

                                                                    try
                                                                    {
                                                                        // DeleteValue(name) throws ArgumentException when
                                                                        // the value no longer exists. That case is caught
                                                                        // below and only traced, so the user message is
                                                                        // still appended.
                                                                        x2be.DeleteValue(
                                                                            x22be
                                                                        );
                                                                    }
                                                                    catch (ArgumentException)
                                                                    {
                                                                        DraritixTrace.WriteLine(
                                                                            globalState,
                                                                            executionOptions,
                                                                            "The key '" +
                                                                            x22be +
                                                                            "' for the add-in was already fixed by removing it.",
                                                                            "itgensat039"
                                                                        );
                                                                    }

                                                                    // Appended even when the value was already gone. The
                                                                    // format gets the application key x1k and the
                                                                    // display name, not the full add-in name.
                                                                    e.AppendLine(
                                                                        StringifyFormat.FormatSafe(
                                                                            Utility.GetTranslationOfKey(globalState, executionOptions,
                                                                                "fenladex_sa_ai_activated_par2"),
                                                                            x1k, displayName));
                                                                }
                                                            }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            // Reports the failure for this record only; the
                                                            // remaining value names under DisabledItems are
                                                            // still processed.
                                                            Utility.ReportException(globalState, executionOptions, null, ex);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Step-level catch: covers failures outside a single record, such as opening keys, and
            // ends only this step.
            Utility.ReportException(globalState, executionOptions, null, ex);
        }

        // Fourth step: removes Draritix entries from Resiliency\CrashingAddinList, walking the
        // versions in k2.
        try
        {
            // Same distinct list of application keys as in the previous step, rebuilt inside this
            // step's own try.
            var k1y =
                addInRegistrations
                .Select(x => x.OfficeAppRegistryKey)
                .Distinct()
                .ToList()
                ;

            foreach (var x1 in k2)
            {
                var a = @"Software\Microsoft\Office\" + x1;

                DraritixTrace.WriteLine(
                    globalState,
                    executionOptions,
                    $"Check registry location {a} for presence of Office.",
                    "itgensat040"
                );

                using (var x = Registry.CurrentUser.OpenSubKey(a))
                {
                    if (null != x)
                    {
                        foreach (var x1k in k1y)
                        {
                            var x2 = $@"Software\Microsoft\Office\{x1}\{x1k}\Resiliency";

                            // Opened only to test for the Resiliency key; the list key is opened
                            // writable from it below.
                            using (var x2w = Registry.CurrentUser.OpenSubKey(x2))
                            {
                                if (null != x2w)
                                {
                                    DraritixTrace.WriteLine(
                                        globalState,
                                        executionOptions,
                                        $"Check registry location {x2} for add-ins crashing Office.",
                                        "itgensat041"
                                    );

                                    // Opened writable so that matching values can be deleted.
                                    using (var x2be = x2w.OpenSubKey("CrashingAddinList", true))
                                    {
                                        if (x2be != null)
                                        {
                                            // Iterates over a name array taken before the loop, so
                                            // deletions inside it are unaffected.
                                            foreach (var x22be in x2be.GetValueNames())
                                            {
                                                if (x2be.GetValueKind(x22be) == RegistryValueKind.Binary)
                                                {
                                                    // At least 4 bytes are needed for the UInt32 length
                                                    // at offset 0; shorter records are skipped.
                                                    if (x2be.GetValue(x22be) is byte[] x2be_x22_b &&
                                                        x2be_x22_b.Length >= 4)
                                                    {
                                                        try
                                                        {
                                                            // The UInt32 at offset 0 is used as the byte count
                                                            // of the name, which starts at offset 4. It is
                                                            // widened to long before the bounds check.
                                                            var x2be_x23 =
                                                                Convert.ToInt64(
                                                                    BitConverter.ToUInt32(x2be_x22_b, 0));

                                                            string name;

                                                            // Worked example: a 30-byte record holding 16 at
                                                            // offset 0 gives 4 + 16 = 20 < 30, so bytes 4 to 19
                                                            // decode as 8 characters. A length of 0 or text
                                                            // reaching the last byte leaves the name empty.
                                                            if (x2be_x23 != 0 && 4 + x2be_x23 < x2be_x22_b.Length)
                                                            {
                                                                // Total size of the record in the registry (on marker) limits the string to read.
                                                                var x2be_x23s = (int)x2be_x23;

                                                                name = Encoding.Unicode
                                                                    .GetString(x2be_x22_b, 4, x2be_x23s)
                                                                    .TrimEnd(new[] { '\0' });
                                                            }
                                                            else
                                                            {
                                                                name = string.Empty;
                                                            }

                                                            // A record with no readable name cannot be matched
                                                            // and is skipped after parsing.
                                                            if (!string.IsNullOrEmpty(name))
                                                            {
                                                                DraritixTrace.WriteLine(
                                                                    globalState,
                                                                    executionOptions,
                                                                    $"Found crashing add-in: '{name}', registry name {x22be}.",
                                                                    "itgensat042"
                                                                );

                                                                // A case-insensitive "draritix" anywhere in the name
                                                                // selects the entry for removal.
                                                                if (name.IndexOf(
                                                                        "draritix",
                                                                        StringComparison.OrdinalIgnoreCase) >= 0)
                                                                {
                                                                    // Used only in the trace text; the deletion works on
                                                                    // the open CrashingAddinList key.
                                                                    var keyName =
                                                                        $@"{x2}\{"CrashingAddinList"}\{x22be}";

                                                                    DraritixTrace.WriteLine(
                                                                        globalState,
                                                                        executionOptions,
                                                                        $"The Draritix add-in '{name}' is crashing on this workstation ({keyName}). Enabled it again by deleting the value '{keyName}'.",
                                                                        "itgensat043",
                                                                        null,
                                                                        null,
                                                                        null,
                                                                        null,
                                                                        LoggingLevel
                                                                            .Warning
                                                                    );

                                                                    try
                                                                    {
                                                                        // A value already removed raises ArgumentException,
                                                                        // which is caught and traced, so the message below
                                                                        // is still appended.
                                                                        x2be.DeleteValue(
                                                                            x22be
                                                                        );
                                                                    }
                                                                    catch (ArgumentException)
                                                                    {
                                                                        DraritixTrace.WriteLine(
                                                                            globalState,
                                                                            executionOptions,
                                                                            "The key '" +
                                                                            x22be +
                                                                            "' for the allegedly crashing add-in was already fixed by removing it.",
                                                                            "itgensat044"
                                                                        );
                                                                    }

                                                                    // Formatted with the application key and the
                                                                    // registry value name, since this record type has no
                                                                    // display name.
                                                                    e.AppendLine(
                                                                        StringifyFormat.FormatSafe(
                                                                            Utility.GetTranslationOfKey(globalState, executionOptions,
                                                                                "fenladex_sa_ai_crash_act_par2"),
                                                                            x1k, x22be));
                                                                }
                                                            }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            // Reports the failure for this record and continues
                                                            // with the next value name.
                                                            Utility.ReportException(globalState, executionOptions, null, ex);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Ends only this step; the StartupItems step still runs.
            Utility.ReportException(globalState, executionOptions, null, ex);
        }

        // Fifth step: removes Draritix deployment-manifest entries from Resiliency\StartupItems
        // for every version in k2.
        try
        {
            // Distinct list of application keys again, so each Resiliency path is visited once per
            // version.
            var k1y =
                addInRegistrations
                    .Select(x => x.OfficeAppRegistryKey)
                    .Distinct()
                    .ToList()
                ;

            foreach (var x1 in k2)
            {
                var a = @"Software\Microsoft\Office\" + x1;

                DraritixTrace.WriteLine(
                    globalState,
                    executionOptions,
                    $"Check registry location {a} for presence of Office.",
                    "itgensat045"
                );

                using (var x = Registry.CurrentUser.OpenSubKey(a))
                {
                    if (null != x)
                    {
                        foreach (var x1k in k1y)
                        {
                            var x2 = $@"Software\Microsoft\Office\{x1}\{x1k}\Resiliency";

                            // Opened only to test for the Resiliency key; StartupItems is opened
                            // writable from it.
                            using (var x2w = Registry.CurrentUser.OpenSubKey(x2))
                            {
                                if (null != x2w)
                                {
                                    DraritixTrace.WriteLine(
                                        globalState,
                                        executionOptions,
                                        $"Check registry location {x2} for add-ins that might be disabled next startup.",
                                        "itgensat046"
                                    );

                                    // Opened writable so that a matching startup item can be
                                    // deleted.
                                    using (var x2be = x2w.OpenSubKey("StartupItems", true))
                                    {
                                        if (x2be != null)
                                        {
                                            foreach (var x22be in x2be.GetValueNames())
                                            {
                                                if (x2be.GetValueKind(x22be) == RegistryValueKind.Binary)
                                                {
                                                    // At least 40 bytes are needed because two UInt32
                                                    // lengths sit at offsets 32 and 36 and the text
                                                    // starts at offset 40.
                                                    if (x2be.GetValue(x22be) is byte[] x2be_x22_b &&
                                                        x2be_x22_b.Length >= 40)
                                                    {
                                                        try
                                                        {
                                                            // Unlike the other lengths, this one is converted to
                                                            // int. A UInt32 above int.MaxValue throws
                                                            // OverflowException, which the per-record catch
                                                            // reports before the loop moves on.
                                                            var x2be_x221 =
                                                                Convert.ToInt32(
                                                                    BitConverter.ToUInt32(x2be_x22_b, 32));

                                                            // Byte count of the display name, widened to long;
                                                            // it is cast to int only after the bounds check
                                                            // passes.
                                                            var x2be_x222 =
                                                                Convert.ToInt64(
                                                                    BitConverter.ToUInt32(x2be_x22_b, 36));

                                                            string name;

                                                            // Worked example: a 100-byte record holding 24 at
                                                            // offset 32 gives 40 + 24 = 64 < 100, so bytes 40 to
                                                            // 63 decode as 12 characters. A length of 0 or text
                                                            // reaching the last byte leaves the name empty.
                                                            if (x2be_x221 != 0 && 40 + x2be_x221 < x2be_x22_b.Length)
                                                            {
                                                                // Total size of the record in the registry (on marker) limits the string to read.

                                                                name = Encoding.Unicode
                                                                    .GetString(x2be_x22_b, 40, x2be_x221)
                                                                    .TrimEnd(new[] { '\0' });
                                                            }
                                                            else
                                                            {
                                                                name = string.Empty;
                                                            }

                                                            string displayName;

                                                            // Continuing the example: 10 at offset 36 gives 40 +
                                                            // 24 + 10 = 74 < 100, so bytes 64 to 73 decode as 5
                                                            // characters of display name.
                                                            if (x2be_x222 != 0 &&
                                                                40 + x2be_x221 + x2be_x222 < x2be_x22_b.Length)
                                                            {
                                                                displayName = Encoding.Unicode
                                                                    .GetString(x2be_x22_b, 40 + x2be_x221,
                                                                        (int)x2be_x222)
                                                                    .TrimEnd(new[] { '\0' });
                                                            }
                                                            else
                                                            {
                                                                displayName = string.Empty;
                                                            }

                                                            // Records without a readable name are skipped, just
                                                            // like in the other lists.
                                                            if (!string.IsNullOrEmpty(name))
                                                            {
                                                                DraritixTrace.WriteLine(
                                                                    globalState,
                                                                    executionOptions,
                                                                    $"Found add-in in registry item '{x22be}' for which the user may be asked to disable it at Office product startup: {name}: {displayName}",
                                                                    "itgensat047"
                                                                );

                                                                // Both substrings must be present,
                                                                // case-insensitively. Only Draritix deployment
                                                                // manifest entries are removed; other Draritix-named
                                                                // startup items stay.
                                                                if (name.IndexOf(
                                                                        "install.vsto",
                                                                        StringComparison.OrdinalIgnoreCase) >=
                                                                    0 &&
                                                                    name.IndexOf(
                                                                        "draritix",
                                                                        StringComparison.OrdinalIgnoreCase) >=
                                                                    0
                                                                   )
                                                                {
                                                                    // Full path of the startup item, used both in the
                                                                    // messages and in the root-level deletion below.
                                                                    var xyz24 =
                                                                        $@"{x2}\{"StartupItems"}\{x22be}";

                                                                    // Builds the warning from two translated parts,
                                                                    // separated by a space.
                                                                    var x26 = new StringBuilder(512);

                                                                    // Adds the display name in parentheses when one was
                                                                    // read; otherwise adds nothing.
                                                                    var x24sTrimmed = !string.IsNullOrEmpty(displayName)
                                                                        ? " (" + displayName + ")"
                                                                        : string.Empty;

                                                                    x26.Append(StringifyFormat.FormatSafe(
                                                                        Utility.GetTranslationOfKey(globalState, executionOptions,
                                                                            "fenladex_sa_ai_may_disabled_next_par2"),
                                                                        name,
                                                                        x24sTrimmed));

                                                                    x26.Append(" ");

                                                                    x26.Append(StringifyFormat.FormatSafe(
                                                                        Utility.GetTranslationOfKey(globalState, executionOptions,
                                                                            "fenladex_sa_avoid_prob_par1"),
                                                                        xyz24));

                                                                    // Logged at warning level before either deletion is
                                                                    // attempted.
                                                                    DraritixTrace.WriteLine(
                                                                        globalState,
                                                                        executionOptions,
                                                                        x26
                                                                            .ToString(),
                                                                        "itgensat048",
                                                                        null,
                                                                        null,
                                                                        null,
                                                                        null,
                                                                        LoggingLevel
                                                                            .Warning
                                                                    );

                                                                    try
                                                                    {
                                                                        // Deletes a value whose name is the full path
                                                                        // string, directly under the HKEY_CURRENT_USER root
                                                                        // key. With false as the second argument, a missing
                                                                        // value is ignored instead of throwing. The entry
                                                                        // inside StartupItems is removed by the next call.
                                                                        Registry.CurrentUser.DeleteValue(
                                                                            xyz24,
                                                                            false
                                                                        );
                                                                    }
                                                                    catch (ArgumentException)
                                                                    {
                                                                        DraritixTrace.WriteLine(
                                                                            globalState,
                                                                            executionOptions,
                                                                            "The key '" +
                                                                            xyz24 +
                                                                            "' for the fully named startup item was already fixed by removing it.",
                                                                            "itgensat049"
                                                                        );
                                                                    }

                                                                    // The catch below traces a value already removed, so
                                                                    // the message is still appended.
                                                                    try
                                                                    {
                                                                        // Removes the startup item itself from the open
                                                                        // StartupItems key.
                                                                        x2be.DeleteValue(
                                                                            x22be
                                                                        );
                                                                    }
                                                                    catch (ArgumentException)
                                                                    {
                                                                        DraritixTrace.WriteLine(
                                                                            globalState,
                                                                            executionOptions,
                                                                            "The key '" +
                                                                            x22be +
                                                                            "' for the startup item was already fixed by removing it.",
                                                                            "itgensat050"
                                                                        );
                                                                    }

                                                                    // Appends the explanation formatted with the
                                                                    // application key and display name, then a space and
                                                                    // a second translated line. A blank line follows, so
                                                                    // each removed startup item forms its own paragraph
                                                                    // in the dialog.
                                                                    e.AppendLine(
                                                                        StringifyFormat.FormatSafe(
                                                                            Utility.GetTranslationOfKey(globalState, executionOptions,
                                                                                "fenladex_sa_ai_qtn_exp_par2"),
                                                                            x1k, displayName));

                                                                    e.Append(" ");

                                                                    e.AppendLine(
                                                                        Utility.GetTranslationOfKey(globalState, executionOptions,
                                                                            "fenladex_sa_ai_qtn_not_asked"));

                                                                    e.AppendLine(
                                                                        "");
                                                                }
                                                            }
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            // Reports the failure for this record and continues
                                                            // with the next startup item.
                                                            Utility.ReportException(globalState, executionOptions, null, ex);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Ends the last step; the text collected so far is still returned.
            Utility.ReportException(globalState, executionOptions, null, ex);
        }

        // Returns an empty string when no step appended text, which EnableAddIn treats as the
        // no-changes case.
        return e.ToString();
    }
}
