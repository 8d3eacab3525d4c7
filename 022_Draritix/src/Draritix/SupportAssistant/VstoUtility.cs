/*
 * Repairs per-user Office registry settings so that Draritix VSTO add-ins load in Excel, Word and
 * Outlook, then tells the user what was changed. Each of the four add-in-specific Enable methods
 * builds one VstoAddInRegistration and passes it to EnableDraritixOfficeAddin. That method runs
 * MaintainDraritixVstoAddIns, shows the collected change text or a no-changes text, hands the same
 * text to Utility.SendErrorReportAsync, and warns when the target Office application is still
 * running. MaintainDraritixVstoAddIns runs five stages over HKEY_CURRENT_USER: it adds the add-in
 * to DoNotDisableAddinList, sets LoadBehavior to 3, and clears matching entries from the
 * Resiliency DisabledItems, CrashingAddinList and StartupItems lists. Each stage catches and
 * reports its own exceptions, so a failure in one does not stop the next, and all stages append
 * translated lines to one shared StringBuilder that becomes the returned result.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

using Draritix.Basics;

using Microsoft.Win32;

namespace Draritix.SupportAssistant
{
  /// <summary>
  /// Stateless helper; all members are static and the only fields are the read-only process-name
  /// arrays, so concurrent callers share nothing mutable here.
  /// </summary>
  internal static class VstoUtility
  {
    /// <summary>
    /// Process names as Process.GetProcessesByName expects them, without the ".exe" extension;
    /// checked only after the registry work, to decide whether to show the still-running warning.
    /// </summary>
    private static readonly string[] ExcelProcessNames = { "EXCEL" };

    /// <summary>
    /// Entry point for the Excel add-in; the registration built here determines both which registry
    /// paths are touched and which process names are checked afterwards.
    /// </summary>
    internal static void EnableDraritixControlForExcel(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The registration's Product, FriendlyName, OfficeAppRegistryKey, OfficeProductName,
      // ProcessNames and AddinKeys properties are what the shared code reads, so the literal
      // arguments here decide the registry paths and the user-facing texts.
      VstoAddInRegistration vstoAddInRegistration = new VstoAddInRegistration("Draritix.Producer.Control", "Draritix Control for Excel", "Excel", "Microsoft Excel", ExcelProcessNames);

      EnableDraritixOfficeAddin(owner, executionOptions, vstoAddInRegistration);
    }

    /// <summary>
    /// Word's process name, used the same way as the Excel array.
    /// </summary>
    private static readonly string[] WordProcessNames = { "WINWORD" };

    /// <summary>
    /// Entry point for the Word add-in; same flow as the Excel method with a different
    /// registration.
    /// </summary>
    internal static void EnableDraritixCompositionForWord(GlobalState owner, ExecutionOptions executionOptions)
    {
      VstoAddInRegistration vstoAddInRegistration = new VstoAddInRegistration("Draritix.Producer.Composition.Word", "Draritix Composition for Word", "Word", "Microsoft Word", WordProcessNames);

      EnableDraritixOfficeAddin(owner, executionOptions, vstoAddInRegistration);
    }

    /// <summary>
    /// Shared by both Outlook entry points, since both add-ins run inside the same Outlook process.
    /// </summary>
    private static readonly string[] OutlookProcessNames = { "OUTLOOK" };

    /// <summary>
    /// Entry point for the first Outlook add-in; differs from the other Outlook method only in its
    /// product and friendly name, so both touch the same Outlook Resiliency keys.
    /// </summary>
    internal static void EnableDraritixEstateForOutlook(GlobalState owner, ExecutionOptions executionOptions)
    {
      VstoAddInRegistration vstoAddInRegistration = new VstoAddInRegistration("Draritix.Estate.OutlookAddIn", "Draritix Estate for Outlook", "Outlook", "Microsoft Outlook", OutlookProcessNames);

      EnableDraritixOfficeAddin(owner, executionOptions, vstoAddInRegistration);
    }

    /// <summary>
    /// Entry point for the second Outlook add-in; its registration shares the Outlook process name
    /// array with the method above.
    /// </summary>
    internal static void EnableDraritixBusinessForOutlook(GlobalState owner, ExecutionOptions executionOptions)
    {
      VstoAddInRegistration vstoAddInRegistration = new VstoAddInRegistration("Draritix.Business.OutlookAddIn", "Draritix Business for Outlook", "Outlook", "Microsoft Outlook", OutlookProcessNames);

      EnableDraritixOfficeAddin(owner, executionOptions, vstoAddInRegistration);
    }

    /// <summary>
    /// Runs the registry repair for one add-in and reports to the user with up to two message
    /// boxes, while the report task started beforehand runs in the background; blocks until that
    /// task finishes before returning.
    /// </summary>
    private static void EnableDraritixOfficeAddin(GlobalState owner, ExecutionOptions executionOptions,
      VstoAddInRegistration vstoAddInRegistration)
    {
      // A null registration is turned into a DraritixSystemException before anything is traced or
      // changed.
      if (vstoAddInRegistration == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "itgensat016", "Missing VSTO add-in registration.");
      }

      // Traced before any registry access, so the log shows which add-in was requested even when a
      // later stage fails.
      DraritixTrace.WriteLine(owner, executionOptions,
        $"Enable VSTO add-in '{vstoAddInRegistration.Product}' with friendly name '{vstoAddInRegistration.FriendlyName}' and registry key '{vstoAddInRegistration.OfficeAppRegistryKey}'.", "itgensat018");

      // Wrapped in a list because MaintainDraritixVstoAddIns enumerates its argument in every
      // stage, and a list can be enumerated repeatedly with the same contents.
      List<VstoAddInRegistration> vstoAddInRegistrations = new List<VstoAddInRegistration>(1);
      vstoAddInRegistrations.Add(vstoAddInRegistration);

      // Returns the concatenated translated change lines, or an empty string when no stage
      // appended anything.
      string scriptResults = MaintainDraritixVstoAddIns(owner, executionOptions, vstoAddInRegistrations);

      string messageNumber;

      // An empty result means no stage reported a change, so a translated no-changes text naming
      // the add-in replaces it and a different message number is used.
      if (string.IsNullOrEmpty(scriptResults))
      {
        // FormatSafe fills the single placeholder of the translated text with the friendly name.
        scriptResults = StringifyFormat.FormatSafe(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_en_no_changes_par1"), vstoAddInRegistration.FriendlyName);
        messageNumber = "itgensat017";
      }
      else
      {
        // Message number used when at least one change line was produced.
        messageNumber = "itgensat003";
      }

      // Started before the dialogs so the report is sent while the user reads them; the task is
      // only awaited at the end of the method.
      Task telemetryTask = Utility.SendErrorReportAsync(owner, executionOptions, false, messageNumber, scriptResults, "EnableDraritixOfficeAddin");

      // Shown as information whether or not anything changed, so the user always gets feedback.
      Utility.ShowMessage(owner, executionOptions, scriptResults, MessageBoxImage.Information);

      // Any stops at the first process name that has a running process; for the single-name arrays
      // here that is one lookup.
      if (vstoAddInRegistration.ProcessNames.Any(IsProcessActive))
      {
        // Two translated texts joined by a newline: the first names the Office product, the second
        // takes both the add-in's friendly name and the product name.
        string stillRunningMessageStatus =
          StringifyFormat.FormatSafe(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_still_running_par1"),
            vstoAddInRegistration.OfficeProductName)
          + Environment.NewLine +
          StringifyFormat.FormatSafe(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_use_tip_par2"),
            vstoAddInRegistration.FriendlyName, vstoAddInRegistration.OfficeProductName);

        // Shown only after the information dialog has been closed, because ShowMessage is called
        // in sequence on the same thread.
        Utility.ShowMessage(owner, executionOptions, stillRunningMessageStatus, MessageBoxImage.Warning);
      }

      // Blocks until the report has been sent; a failure inside the task surfaces here as an
      // AggregateException, after both dialogs have been shown.
      telemetryTask.Wait();
    }

    /// <summary>
    /// True when at least one process with exactly this name exists for the current user session's
    /// view of processes; an empty array gives false.
    /// </summary>
    private static bool IsProcessActive(string processName)
    {
      var processes = Process.GetProcessesByName(processName);
      
      if (processes.Any())
        return true;

      return false;
    }

    /// <summary>
    /// Applies all registry repairs for the given registrations and returns the translated change
    /// lines joined by line breaks. Each of the five stages sits in its own try block, and the
    /// decoding of each binary list entry has a further inner try, so one bad entry or key is
    /// reported through Utility.ReportException and skipped. Only HKEY_CURRENT_USER is read or
    /// written.
    /// </summary>
    internal static string MaintainDraritixVstoAddIns(GlobalState owner, ExecutionOptions executionOptions,
      IEnumerable<VstoAddInRegistration> vstoAddInRegistrations)
    {
      // https://docs.microsoft.com/en-us/visualstudio/vsto/disabling-add-ins?view=vs-2019
      DraritixTrace.WriteLine(owner, executionOptions,
        "Make sure our CLR-based add-ins are not disabled since Microsoft .NET itself already takes longer than a second to start.", "itgensat019");

      // Office version subkeys scanned by the DoNotDisableAddinList stage and the DisabledItems
      // stage.
      List<string> officeApplications = new List<string>(3);
      officeApplications.Add("14.0");
      officeApplications.Add("15.0");
      officeApplications.Add("16.0");

      // Same three versions, used by the CrashingAddinList and StartupItems stages.
      List<string> applicationPaths = new List<string>(2);
      applicationPaths.Add("14.0");
      applicationPaths.Add("15.0");
      applicationPaths.Add("16.0");

      // Shared across all stages; every change a stage wants shown to the user is appended here as
      // a translated line.
      StringBuilder changes = new StringBuilder(256);

      // Carries its own leading backslash, so it is appended directly to "...\<version>\<app key>"
      // without an extra separator.
      const string RESILIENCY_KEY = @"\Resiliency";
      const string DONOT_DISABLE_ADDIN_LIST_KEY = "DoNotDisableAddinList";

      // Stage one: make sure each add-in is listed in DoNotDisableAddinList with value 1 under
      // every installed Office version.
      try
      {
        foreach (string officeApplication in officeApplications)
        {
          // Only version entries whose decimal value is 15 or more get the exemption here, while
          // the DisabledItems stage further down scans all three entries.
          if (DataUtility.ConvertToDecimal(owner, executionOptions, officeApplication) >= 15)
          {
            // For version "16.0" this gives Software\Microsoft\Office\16.0; the version key's
            // existence is taken as the sign that this Office version is installed.
            string officeApplicationBaseLocation = @"Software\Microsoft\Office\" + officeApplication;

            // Do we have an installed Office?
            DraritixTrace.WriteLine(owner, executionOptions,
              "Check registry location " + officeApplicationBaseLocation + " for presence of Office.", "itgensat020");
            // The using statement's body is the if statement below it, so the read-only version
            // key stays open for the whole inner loop and is disposed afterwards; it is only
            // tested for null, never read.
            using (RegistryKey currentUserKey = Registry.CurrentUser.OpenSubKey(officeApplicationBaseLocation))

              if (currentUserKey != null)
              {
                // Every registration is processed for each installed version, so with two versions
                // present an add-in gets two exemption entries.
                foreach (VstoAddInRegistration vstoAddInRegistration in vstoAddInRegistrations)
                {
                  // For version "16.0" and an app registry key K this becomes
                  // Software\Microsoft\Office\16.0\K\Resiliency.
                  string productResiliencyLocation = officeApplicationBaseLocation + @"\" +
                                                     vstoAddInRegistration.OfficeAppRegistryKey + RESILIENCY_KEY;

                  DraritixTrace.WriteLine(owner, executionOptions,
                    "Check registry location " + productResiliencyLocation + ".", "itgensat021");

                  // https://docs.microsoft.com/en-us/visualstudio/vsto/registry-entries-for-vsto-add-ins?view=vs-2019#donotdisableaddinlist
                  using (RegistryKey resiliencyKey =
                    Registry.CurrentUser.OpenSubKey(productResiliencyLocation))
                  {
                    // Three cases follow: Resiliency with the list key present, Resiliency without
                    // the list key, and no Resiliency key at all.
                    if (resiliencyKey != null)
                    {
                      // Opened writable because SetValue below needs write access; a null result
                      // means the list key does not exist yet.
                      using (RegistryKey doNotDisableAddinListKey =
                        resiliencyKey.OpenSubKey(DONOT_DISABLE_ADDIN_LIST_KEY, true))
                      {
                        if (doNotDisableAddinListKey != null)
                        {
                          DraritixTrace.WriteLine(owner, executionOptions,
                            "Ensure add-in '" + vstoAddInRegistration.Product + "' not disabled for Microsoft " +
                            vstoAddInRegistration.OfficeAppRegistryKey +
                            " when the Microsoft .NET CLR loads slow through addition to key DoNotDisableAddinList.", "itgensat024");

                          // GetValue returns the boxed default 0 when the value is missing; a
                          // value stored as another kind, such as a string, makes the as-cast give
                          // null.
                          int? exemptValue = doNotDisableAddinListKey.GetValue(vstoAddInRegistration.Product, 0) as int?;

                          // Rewrites the value when it is missing, not a DWORD, or a DWORD other
                          // than 1, so an existing 1 is left untouched.
                          if (!exemptValue.HasValue || exemptValue.Value != 1)
                          {
                            // Written as a DWORD 1 named after the Product; no change line is
                            // appended in this branch, only the trace above.
                            doNotDisableAddinListKey.SetValue(vstoAddInRegistration.Product, 1, RegistryValueKind.DWord);
                          }
                        }
                        else
                        {
                          // Same location as the key that failed to open above, rebuilt as a full
                          // path from the current-user root because CreateSubKey is called on
                          // Registry.CurrentUser.
                          string doNotDisableAddinLocation = productResiliencyLocation + @"\" + DONOT_DISABLE_ADDIN_LIST_KEY;
                          DraritixTrace.WriteLine(owner, executionOptions,
                            "Create new registry key '" + doNotDisableAddinLocation + "'.", "itgensat022");

                          // CreateSubKey opens the key writable if it exists and otherwise creates
                          // it, including any missing parent keys.
                          using (RegistryKey doNotDisableAddinListKeyCreated = Registry.CurrentUser.CreateSubKey(doNotDisableAddinLocation))
                          {
                            DraritixTrace.WriteLine(owner, executionOptions,
                              "Ensure add-in '" + vstoAddInRegistration.Product + "' not disabled for Microsoft " +
                              vstoAddInRegistration.OfficeAppRegistryKey +
                              " when the Microsoft .NET CLR loads slow.", "itgensat023");
                            // No change line is appended here either; only the branch where
                            // Resiliency itself was absent reports to the user.
                            doNotDisableAddinListKeyCreated.SetValue(vstoAddInRegistration.Product, 1, RegistryValueKind.DWord);
                          }
                        }
                      }
                    }
                    else
                    {
                      // With no Resiliency key, the whole Resiliency\DoNotDisableAddinList path is
                      // created in one call below.
                      DraritixTrace.WriteLine(owner, executionOptions,
                        "Found no entry for " + productResiliencyLocation + ".", "itgensat025");

                      // For version "16.0" and key K this is
                      // Software\Microsoft\Office\16.0\K\Resiliency\DoNotDisableAddinList.
                      string doNotDisableAddinLocation = productResiliencyLocation + @"\" + DONOT_DISABLE_ADDIN_LIST_KEY;
                      DraritixTrace.WriteLine(owner, executionOptions,
                        "Create new registry key '" + doNotDisableAddinLocation + "'.", "itgensat026");

                      // Creates both the Resiliency key and the list key if they are missing.
                      using (RegistryKey doNotDisableAddinListKeyCreated = Registry.CurrentUser.CreateSubKey(doNotDisableAddinLocation))
                      {
                        DraritixTrace.WriteLine(owner, executionOptions,
                          "Ensure add-in '" + vstoAddInRegistration.Product + "' not disabled for Microsoft " +
                          vstoAddInRegistration.OfficeAppRegistryKey +
                          " when the Microsoft .NET CLR loads slow.", "itgensat027");
                        doNotDisableAddinListKeyCreated.SetValue(vstoAddInRegistration.Product, 1, RegistryValueKind.DWord);
                      }

                      // The only branch of this stage that tells the user about the exemption,
                      // using the friendly name in the translated text.
                      changes.AppendLine(
                        StringifyFormat.FormatSafe(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_ai_slow_exempt_par1"),
                          vstoAddInRegistration.FriendlyName)
                      );
                    }
                  }
                }
              }
          }
        }
      }
      catch (Exception unexpectedException)
      {
        // Any failure, such as denied registry access, ends this stage for all remaining versions
        // and registrations, but the later stages still run.
        Utility.ReportException(owner, executionOptions, null, unexpectedException);
      }

      // Note that this does not cover HKLM, i.e. all users. Then you need to check software and wow6432node.
      DraritixTrace.WriteLine(owner, executionOptions, "Fix load behavior of Office add-ins when necessary.", "itgensat028");
      // Stage two: set each add-in's LoadBehavior to 3 under the unversioned Office key for its
      // application.
      try
      {
        foreach (VstoAddInRegistration vstoAddInRegistration in vstoAddInRegistrations)
        {
          // No version segment: for app key K this is Software\Microsoft\Office\K, where per-user
          // add-in registrations are kept.
          string officeApplicationBaseLocation = @"Software\Microsoft\Office\" + vstoAddInRegistration.OfficeAppRegistryKey;

          // Do we have an installed Office?
          DraritixTrace.WriteLine(owner, executionOptions,
            "Check registry location '" + officeApplicationBaseLocation + "' for presence of Office add-ins.", "itgensat029");
          // As in stage one, the using covers only the if statement, and the key is only tested
          // for existence before its subkeys are opened.
          using (RegistryKey currentUserKey = Registry.CurrentUser.OpenSubKey(officeApplicationBaseLocation))
            if (currentUserKey != null)
            {
              // A registration may list several add-in keys, and each is checked and corrected
              // independently.
              foreach (string addinKey in vstoAddInRegistration.AddinKeys)
              {
                // Relative to the application key, so for add-in key A the full path is
                // Software\Microsoft\Office\K\Addins\A.
                string productAddinLocation = @"Addins\" + addinKey;

                DraritixTrace.WriteLine(owner, executionOptions,
                  "Check registry location " + officeApplicationBaseLocation + @"\" + productAddinLocation + ".", "itgensat030");

                // https://docs.microsoft.com/en-us/visualstudio/vsto/registry-entries-for-vsto-add-ins
                using (RegistryKey officeAddinKey = currentUserKey.OpenSubKey(productAddinLocation, true))
                {
                  // A missing Addins entry is taken to mean the add-in is not installed for this
                  // user, and nothing is created.
                  if (officeAddinKey != null)
                  {
                    // A missing LoadBehavior value converts from null to 0 and is therefore
                    // corrected to 3; a non-numeric string throws and ends this stage through the
                    // outer catch.
                    int loadBehavior = Convert.ToInt32(officeAddinKey.GetValue("LoadBehavior"));

                    // The value read is traced before any change, so the log keeps the previous
                    // state.
                    DraritixTrace.WriteLine(owner, executionOptions,
                      $"The current load behavior of '{vstoAddInRegistration.Product}' is '{loadBehavior}'.", "itgensat031");

                    // 3 = Connected and RequestingConnection. 16 = connected and disabled. 2 = Disconnected.
                    // See also http://msdn.microsoft.com/en-us/library/vs/alm/36476be6(v=vs.120).aspx#SetDisplayingLoadedAddIns_Setting_the_Load_Behavior
                    const int TARGET_VALUE = 3;
                    // Any value other than 3 is overwritten, for example 2 becomes 3 and 16
                    // becomes 3.
                    if (loadBehavior != TARGET_VALUE)
                    {
                      // Name is the key's full registry path, so the trace shows exactly which key
                      // is written.
                      DraritixTrace.WriteLine(owner, executionOptions,
                        $"Correcting the load behavior of '{vstoAddInRegistration.Product}' to {TARGET_VALUE} by changing the registry key {officeAddinKey.Name}.", "itgensat032");
                      // Needs the key opened writable, which the OpenSubKey call with true above
                      // provides.
                      officeAddinKey.SetValue("LoadBehavior", TARGET_VALUE, RegistryValueKind.DWord);
                      // Reported to the user with the friendly name; a value that is already 3
                      // adds no line.
                      changes.AppendLine(
                        StringifyFormat.FormatSafe(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_ai_repaired_par1"), vstoAddInRegistration.FriendlyName)
                      );
                    }
                    else
                    {
                      // Already at the target value, so nothing is written and no change line is
                      // added.
                      DraritixTrace.WriteLine(owner, executionOptions,
                        $"Load behavior of '{vstoAddInRegistration.Product}' already set to {TARGET_VALUE}.", "itgensat033");
                    }
                  }
                  else
                  {
                    // Trace only; a missing entry does not count as a change.
                    DraritixTrace.WriteLine(owner, executionOptions,
                      "Found no entry for " + productAddinLocation + ". Assume it isn't installed.", "itgensat034");
                  }
                }
              }
            }
        }
      }
      catch (Exception unexpectedException)
      {
        // Ends stage two for all remaining registrations, but stages three to five still run.
        Utility.ReportException(owner, executionOptions, null, unexpectedException);
      }

      // Stage three: remove Draritix entries from each Resiliency\DisabledItems list, for every
      // version in officeApplications.
      try
      {
        // https://learn.microsoft.com/en-us/visualstudio/vsto/disabling-add-ins?view=vs-2022
        List<string> productNames = vstoAddInRegistrations
          .Select(x => x.OfficeAppRegistryKey)
          .Distinct()
          .ToList();

        // Application keys are deduplicated, so two registrations for the same application, as
        // with the two Outlook add-ins, scan each Resiliency key only once per version.
        foreach (string officeApplication in officeApplications)
        {
          // Unlike stage one, every version in the list is checked here, including the lowest.
          string officeApplicationBaseLocation = @"Software\Microsoft\Office\" + officeApplication;

          // Trace only; versions without a key are skipped silently.
          DraritixTrace.WriteLine(owner, executionOptions,
            "Check registry location " + officeApplicationBaseLocation + " for presence of Office.", "itgensat035");

          // Same existence test as stage one, applied to the full version list.
          using (RegistryKey officeCurrentUserApplicationKey = Registry.CurrentUser.OpenSubKey(officeApplicationBaseLocation))
            if (officeCurrentUserApplicationKey != null)
            {
              // Iterates application keys, not registrations, so matching further down is by the
              // decoded name rather than by any one registration.
              foreach (string productName in productNames)
              {
                // Built as a full path from the current-user root rather than relative to the
                // version key opened above.
                string productResiliencyLocation = @"Software\Microsoft\Office\" + officeApplication + @"\" + productName + RESILIENCY_KEY;

                // A missing Resiliency key means Office has not recorded anything for this
                // application and version, so it is skipped.
                using (RegistryKey officeCurrentUserResiliencyKey = Registry.CurrentUser.OpenSubKey(productResiliencyLocation))
                  if (officeCurrentUserResiliencyKey != null)
                  {
                    // Only traced when the Resiliency key exists.
                    DraritixTrace.WriteLine(owner, executionOptions,
                      "Check registry location " + productResiliencyLocation + " for disabled add-ins.", "itgensat036");

                    // Opened writable so matching values can be deleted; a missing DisabledItems
                    // key is skipped.
                    using (RegistryKey disabledItemsKey = officeCurrentUserResiliencyKey.OpenSubKey(@"DisabledItems", true))
                      if (disabledItemsKey != null)
                      {
                        // GetValueNames returns an array taken before the loop, so deleting values
                        // while iterating does not disturb it.
                        foreach (string valueName in disabledItemsKey.GetValueNames())
                        {
                          // Only binary values are decoded; values of any other kind are ignored.
                          if (disabledItemsKey.GetValueKind(valueName) == RegistryValueKind.Binary)
                          {
                            // Found a disabled item which may not be relevant in our scenario.
                            byte[] disableItemRegistryEntryForAddin = disabledItemsKey.GetValue(valueName) as byte[];

                            // Twelve bytes are needed because the two length fields are read from
                            // offsets 4 and 8, each four bytes long; shorter or non-array values
                            // are skipped.
                            if (disableItemRegistryEntryForAddin != null
                                && disableItemRegistryEntryForAddin.Length >= 12)
                            {
                              try
                              {
                                // Byte length of the friendly name, read as a little-endian UInt32
                                // at offset 4 on the usual Windows platforms.
                                uint friendlyNameLength = BitConverter.ToUInt32(disableItemRegistryEntryForAddin, 4);
                                // Byte length of the description, read the same way at offset 8.
                                uint descriptionLength = BitConverter.ToUInt32(disableItemRegistryEntryForAddin, 8);

                                // Widened to Int64 so that 12 plus a length near the UInt32
                                // maximum cannot overflow in the bounds checks below.
                                Int64 nameLength = Convert.ToInt64(friendlyNameLength);
                                Int64 descriptLength = Convert.ToInt64(descriptionLength);

                                string friendlyNameDecoded;
                                int friendlyNameLengthOffset;
                                // Example: a 60-byte entry with name length 20 gives 12 + 20 = 32,
                                // which is less than 60, so bytes 12 to 31 are decoded as 10
                                // UTF-16 characters; a zero length or a name reaching the end of
                                // the buffer is treated as absent.
                                if (nameLength != 0
                                    && 12 + nameLength < disableItemRegistryEntryForAddin.Length)
                                {
                                  // The cast cannot lose data here because the check above keeps
                                  // the length below the array length.
                                  friendlyNameLengthOffset = (int)nameLength;

                                  // Encoding.Unicode reads little-endian UTF-16, and TrimEnd
                                  // removes trailing NUL terminators included in the length.
                                  friendlyNameDecoded =
                                    Encoding.Unicode.GetString(
                                        disableItemRegistryEntryForAddin,
                                        12, friendlyNameLengthOffset)
                                      .TrimEnd('\0');
                                }
                                else
                                {
                                  // With no usable name the description is taken to start directly
                                  // after the 12-byte header.
                                  friendlyNameLengthOffset = 0;
                                  friendlyNameDecoded = String.Empty;
                                }

                                string descriptionDecoded;
                                // Uses the full name length from the header, so when the name was
                                // too long to decode this check also fails and the description
                                // stays empty.
                                if (descriptLength != 0
                                    && 12 + nameLength + descriptLength < disableItemRegistryEntryForAddin.Length)
                                {
                                  // Safe cast for the same reason as the name length: the sum
                                  // above is below the array length.
                                  int descriptionLengthOffset = (int)descriptLength;
                                  // Example continued: with name length 20 and description length
                                  // 16 the description is bytes 32 to 47, which is 8 characters.
                                  descriptionDecoded = Encoding.Unicode.GetString(
                                      disableItemRegistryEntryForAddin,
                                      12 + friendlyNameLengthOffset, descriptionLengthOffset)
                                    .TrimEnd('\0');
                                }
                                else
                                {
                                  // A zero or out-of-range description length leaves it empty,
                                  // which is allowed; only the name decides whether the entry is
                                  // considered.
                                  descriptionDecoded = String.Empty;
                                }

                                // Entries with no decodable name are skipped entirely, even when a
                                // description was decoded.
                                if (friendlyNameDecoded != String.Empty)
                                {
                                  // Every disabled add-in with a name is traced, including ones
                                  // that are not Draritix add-ins and so are left alone.
                                  DraritixTrace.WriteLine(owner, executionOptions,
                                    "Found disabled add-in: '" + friendlyNameDecoded + "' (" + descriptionDecoded + "), registry name " + valueName + ".", "itgensat037");

                                  // Any decoded name containing "draritix", in any case, is
                                  // matched, not just the registrations passed in. The excluded
                                  // path is compared with exact, case-sensitive equality, so only
                                  // that exact spelling is skipped.
                                  if (friendlyNameDecoded != @"c:\windows\system32\mssphtb.dll" &&
                                      friendlyNameDecoded.IndexOf("draritix",
                                        StringComparison.OrdinalIgnoreCase) >= 0)
                                  {
                                    // Full path of the value, used only in the text below.
                                    string fullName = productResiliencyLocation + @"\DisabledItems\" + valueName;

                                    // The description is put in parentheses only when present, so
                                    // an empty description adds nothing to the text.
                                    string descriptionStatus =
                                      (!string.IsNullOrEmpty(descriptionDecoded) ? " (" + descriptionDecoded + ")" : string.Empty);

                                    // The two translated parts are appended back to back with no
                                    // separator between them.
                                    StringBuilder message = new StringBuilder(64);

                                    message.Append(
                                      StringifyFormat.FormatSafe(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_ai_disabled_par2"),
                                        friendlyNameDecoded, descriptionStatus)
                                    );
                                    message.Append(
                                      StringifyFormat.FormatSafe(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_ai_enabled_del_par1"), fullName)
                                    );

                                    // This text goes only to the trace; the user-facing line is
                                    // the one appended to changes further down.
                                    DraritixTrace.WriteLine(owner, executionOptions, message.ToString(), "itgensat038");
                                    // Deleting the value takes the add-in off Office's disabled
                                    // list for this application and version.
                                    try
                                    {
                                      // Uses the writable handle opened on DisabledItems.
                                      disabledItemsKey.DeleteValue(valueName);
                                    }
                                    catch (ArgumentException)
                                    {
                                      // DeleteValue throws ArgumentException when the value no
                                      // longer exists, which is treated as already fixed; the
                                      // change line is still appended.
                                      DraritixTrace.WriteLine(owner, executionOptions,
                                        "The key '" + valueName + "' for the add-in was already fixed by removing it.", "itgensat039");
                                    }

                                    // Reports the application key and the description, not the
                                    // friendly name; each deleted entry adds one line.
                                    changes.AppendLine(
                                      StringifyFormat.FormatSafe(
                                        Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_ai_activated_par2"), productName, descriptionDecoded)
                                    );
                                  }
                                }
                              }
                              catch (Exception unexpectedException)
                              {
                                // A malformed entry, or a failed delete other than a missing
                                // value, is reported and the loop moves on to the next value.
                                Utility.ReportException(owner, executionOptions, null, unexpectedException);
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
      catch (Exception unexpectedException)
      {
        // Ends stage three for all remaining versions and application keys, but stages four and
        // five still run.
        Utility.ReportException(owner, executionOptions, null, unexpectedException);
      }

      // Stage four: remove Draritix entries from each Resiliency\CrashingAddinList, using
      // applicationPaths.
      try
      {
        // learn.microsoft.com/en-us/visualstudio/vsto/disabling-add-ins?view=vs-2022
        List<string> productNames = vstoAddInRegistrations.Select(x => x.OfficeAppRegistryKey).Distinct().ToList();

        // Same versions as stage three, taken from the second list.
        foreach (string officeApplication in applicationPaths)
        {
          string officeApplicationBaseLocation = @"Software\Microsoft\Office\" + officeApplication;

          // Trace only; a missing version key is skipped.
          DraritixTrace.WriteLine(owner, executionOptions,
            "Check registry location " + officeApplicationBaseLocation + " for presence of Office.", "itgensat040");

          // Existence check only, as in the earlier stages.
          using (RegistryKey officeCurrentUserApplicationKey =
                 Registry.CurrentUser.OpenSubKey(officeApplicationBaseLocation))
            if (officeCurrentUserApplicationKey != null)
            {
              // One pass per distinct application key, so shared Outlook keys are scanned once.
              foreach (string productName in productNames)
              {
                // Full path from the current-user root, for example
                // Software\Microsoft\Office\16.0\K\Resiliency.
                string productResiliencyLocation = @"Software\Microsoft\Office\" + officeApplication + @"\" +
                                                   productName + RESILIENCY_KEY;
                // Skipped when Office has no Resiliency key for this application and version.
                using (RegistryKey officeCurrentUserResiliencyKey =
                       Registry.CurrentUser.OpenSubKey(productResiliencyLocation))
                  if (officeCurrentUserResiliencyKey != null)
                  {
                    // Traced only when the Resiliency key exists.
                    DraritixTrace.WriteLine(owner, executionOptions,
                      "Check registry location " + productResiliencyLocation + " for add-ins crashing Office.", "itgensat041");

                    // Writable so matching values can be deleted; a missing list key is skipped.
                    using (RegistryKey crashingItemsKey =
                           officeCurrentUserResiliencyKey.OpenSubKey(@"CrashingAddinList", true))
                      if (crashingItemsKey != null)
                      {
                        // Matching here is by "draritix" in the decoded name, ignoring case, with
                        // no exclusion list.
                        foreach (string valueName in crashingItemsKey.GetValueNames())
                        {
                          // Only binary values are decoded, and other kinds are ignored.
                          if (crashingItemsKey.GetValueKind(valueName) == RegistryValueKind.Binary)
                          {
                            // Found a crashing item which may not be relevant in our scenario.
                            byte[] crashingItemRegistryEntryForAddin = crashingItemsKey.GetValue(valueName) as byte[];

                            // Four bytes are enough here because this layout has a single length
                            // field, at offset 0.
                            if (crashingItemRegistryEntryForAddin != null
                                && crashingItemRegistryEntryForAddin.Length >= 4)
                            {
                              try
                              {
                                // Widened to Int64 so that 4 plus a large length cannot overflow
                                // in the check below.
                                Int64 nameLength = Convert.ToInt64(
                                  BitConverter.ToUInt32(crashingItemRegistryEntryForAddin, 0));

                                string friendlyNameDecoded;
                                // Example: a 40-byte entry with length 24 gives 4 + 24 = 28, which
                                // is less than 40, so bytes 4 to 27 decode to 12 characters; a
                                // zero length or a name reaching the buffer end leaves the name
                                // empty.
                                if (nameLength != 0
                                    && 4 + nameLength < crashingItemRegistryEntryForAddin.Length)
                                {
                                  // Safe cast, since the check keeps the length below the array
                                  // length.
                                  int friendlyNameLengthOffset = (int)nameLength;

                                  // Decoded as UTF-16 with trailing NULs removed, the same way as
                                  // in the DisabledItems stage.
                                  friendlyNameDecoded =
                                    Encoding.Unicode.GetString(
                                        crashingItemRegistryEntryForAddin, 4,
                                        friendlyNameLengthOffset)
                                      .TrimEnd('\0');
                                }
                                else
                                {
                                  // An empty name causes the entry to be skipped by the test
                                  // below.
                                  friendlyNameDecoded = String.Empty;
                                }

                                // Only named entries are traced and matched.
                                if (!string.IsNullOrEmpty(friendlyNameDecoded))
                                {
                                  // All named crashing entries are traced, whether or not they
                                  // match.
                                  DraritixTrace.WriteLine(owner, executionOptions,
                                    "Found crashing add-in: '" + friendlyNameDecoded + "', registry name " + valueName + ".", "itgensat042");

                                  if (friendlyNameDecoded.IndexOf("draritix",
                                        StringComparison.OrdinalIgnoreCase) >= 0)
                                  {
                                    // Full path of the value, used only in the trace.
                                    string fullName = productResiliencyLocation + @"\CrashingAddinList\" + valueName;

                                    // Trace only; the user sees the translated change line
                                    // appended below.
                                    DraritixTrace.WriteLine(owner, executionOptions,
                                      "The Draritix add-in '" + friendlyNameDecoded +
                                      "' is crashing on this workstation (" + fullName +
                                      "). Enabled it again by deleting the value '" + fullName + "'.", "itgensat043");
                                    // Removing the value is what stops Office from treating the
                                    // add-in as crashing.
                                    try
                                    {
                                      // Works because crashingItemsKey was opened writable.
                                      crashingItemsKey.DeleteValue(valueName);
                                    }
                                    catch (ArgumentException)
                                    {
                                      // A value already gone raises ArgumentException and is
                                      // treated as fixed; the change line is still added.
                                      DraritixTrace.WriteLine(owner, executionOptions,
                                        "The key '" + valueName +
                                        "' for the allegedly crashing add-in was already fixed by removing it.", "itgensat044");
                                    }

                                    // Unlike stage three, this line names the registry value name
                                    // rather than the description.
                                    changes.AppendLine(
                                      StringifyFormat.FormatSafe(
                                        Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_ai_crash_act_par2"), productName, valueName));
                                  }
                                }
                              }
                              catch (Exception unexpectedException)
                              {
                                // A failed decode or delete for one value is reported, and the
                                // next value is still processed.
                                Utility.ReportException(owner, executionOptions, null, unexpectedException);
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
      catch (Exception unexpectedException)
      {
        // Ends stage four for all remaining versions and keys; stage five still runs.
        Utility.ReportException(owner, executionOptions, null, unexpectedException);
      }

      // Stage five: remove Draritix installer entries from each Resiliency\StartupItems list,
      // using applicationPaths.
      try
      {
        // learn.microsoft.com/en-us/visualstudio/vsto/disabling-add-ins?view=vs-2022

        List<string> productNames = vstoAddInRegistrations.Select(x => x.OfficeAppRegistryKey).Distinct().ToList();

        // Same version list as stage four.
        foreach (string officeApplication in applicationPaths)
        {
          string officeApplicationBaseLocation = @"Software\Microsoft\Office\" + officeApplication;

          // Trace only; a missing version key is skipped.
          DraritixTrace.WriteLine(owner, executionOptions,
            "Check registry location " + officeApplicationBaseLocation + " for presence of Office.", "itgensat045");

          // Existence check only.
          using (RegistryKey officeCurrentUserApplicationKey =
                 Registry.CurrentUser.OpenSubKey(officeApplicationBaseLocation))
            if (officeCurrentUserApplicationKey != null)
            {
              // One pass per distinct application key.
              foreach (string productName in productNames)
              {
                // Full path from the current-user root, used both for opening the key and in the
                // texts.
                string productResiliencyLocation = @"Software\Microsoft\Office\" + officeApplication + @"\" +
                                                   productName + RESILIENCY_KEY;
                // Skipped when there is no Resiliency key.
                using (RegistryKey officeCurrentUserResiliencyKey =
                       Registry.CurrentUser.OpenSubKey(productResiliencyLocation))
                  if (officeCurrentUserResiliencyKey != null)
                  {
                    // Traced only when the Resiliency key exists.
                    DraritixTrace.WriteLine(owner, executionOptions,
                      "Check registry location " + productResiliencyLocation + " for add-ins that might be disabled next startup.", "itgensat046");

                    // Writable so matching values can be deleted; a missing StartupItems key is
                    // skipped.
                    using (RegistryKey startupItemsKey =
                           officeCurrentUserResiliencyKey.OpenSubKey(@"StartupItems", true))
                      if (startupItemsKey != null)
                      {
                        // Array snapshot of the names, so deletions inside the loop are fine.
                        foreach (string valueName in startupItemsKey.GetValueNames())
                        {
                          // Only binary values are decoded.
                          if (startupItemsKey.GetValueKind(valueName) == RegistryValueKind.Binary)
                          {
                            // Found a potentially disabled item which may not be relevant in our scenario.
                            byte[] startupItemRegistryEntryForAddin = startupItemsKey.GetValue(valueName) as byte[];

                            // This layout has a 40-byte header, with the name length at offset 32
                            // and the description length at offset 36, so shorter entries are
                            // skipped.
                            if (startupItemRegistryEntryForAddin != null
                                && startupItemRegistryEntryForAddin.Length >= 40)
                            {
                              try
                              {
                                // Convert.ToInt32 throws OverflowException for a length above
                                // int.MaxValue, which the per-entry catch reports before moving
                                // on.
                                int friendlyNameLength = Convert.ToInt32(
                                  BitConverter.ToUInt32(startupItemRegistryEntryForAddin, 32));
                                // The description length is kept as Int64, so the sum in its
                                // bounds check is computed in 64 bits.
                                Int64 descriptionLength = Convert.ToInt64(
                                  BitConverter.ToUInt32(startupItemRegistryEntryForAddin, 36));

                                string friendlyNameDecoded;
                                // Example: a 100-byte entry with name length 30 gives 40 + 30 =
                                // 70, which is less than 100, so bytes 40 to 69 decode to 15
                                // characters.
                                if (friendlyNameLength != 0
                                    && 40 + friendlyNameLength < startupItemRegistryEntryForAddin.Length)
                                {
                                  // UTF-16 decode with trailing NULs trimmed, starting right after
                                  // the 40-byte header.
                                  friendlyNameDecoded =
                                    Encoding.Unicode.GetString(
                                        startupItemRegistryEntryForAddin, 40, friendlyNameLength)
                                      .TrimEnd('\0');
                                }
                                else
                                {
                                  // A zero or out-of-range name length leaves the name empty, so
                                  // the entry is skipped below.
                                  friendlyNameDecoded = String.Empty;
                                }

                                string descriptionDecoded;
                                // Example continued: description length 20 gives 40 + 30 + 20 =
                                // 90, which is less than 100, so the description is bytes 70 to
                                // 89.
                                if (descriptionLength != 0
                                    && 40 + friendlyNameLength + descriptionLength <
                                    startupItemRegistryEntryForAddin.Length)
                                {
                                  // The description starts directly after the name's declared byte
                                  // length.
                                  descriptionDecoded = Encoding.Unicode.GetString(
                                      startupItemRegistryEntryForAddin, 40 + friendlyNameLength,
                                      (int)descriptionLength)
                                    .TrimEnd('\0');
                                }
                                else
                                {
                                  // A missing or oversized description is tolerated; only the name
                                  // is required.
                                  descriptionDecoded = String.Empty;
                                }

                                // Entries without a name are ignored.
                                if (!string.IsNullOrEmpty(friendlyNameDecoded))
                                {
                                  // Every named startup item is traced, including those that do
                                  // not match.
                                  DraritixTrace.WriteLine(owner, executionOptions,
                                    "Found add-in in registry item '" + valueName + "' for which the user may be asked to disable it at Office product startup: " + friendlyNameDecoded + ": " + descriptionDecoded
                                    , "itgensat047");

                                  // A startup item is cleared only when its name contains both
                                  // "install.vsto" and "draritix", ignoring case.
                                  if (friendlyNameDecoded.IndexOf("install.vsto",
                                        StringComparison.OrdinalIgnoreCase) >= 0
                                      && friendlyNameDecoded.IndexOf("draritix",
                                        StringComparison.OrdinalIgnoreCase) >= 0)
                                  {
                                    // Full path of the value, used in the message text and in the
                                    // first delete call.
                                    string fullName =
                                      productResiliencyLocation + @"\StartupItems\" + valueName;

                                    // Collects the trace text only; the user-facing lines are
                                    // appended to changes below.
                                    StringBuilder message = new StringBuilder(512);

                                    // Parenthesised description, or nothing when it is empty.
                                    string descriptionPart =
                                      !string.IsNullOrEmpty(descriptionDecoded) ? " (" + descriptionDecoded + ")" : string.Empty;

                                    // The first translated part names the item and adds the
                                    // description part.
                                    message.Append(
                                      StringifyFormat.FormatSafe(
                                        Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_ai_may_disabled_next_par2"), friendlyNameDecoded, descriptionPart));
                                    // The space separates the two translated sentences.
                                    message.Append(" ");
                                    // The second part names the full path of the value.
                                    message.Append(
                                      StringifyFormat.FormatSafe(
                                        Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_avoid_prob_par1"), fullName));

                                    // Trace only, so the user sees only the change lines appended
                                    // below.
                                    DraritixTrace.WriteLine(owner, executionOptions, message.ToString(), "itgensat048");
                                    try
                                    {
                                      // Passing false makes an absent value a no-op instead of an
                                      // ArgumentException; the name looked up is the whole path
                                      // string, directly under the current-user root.
                                      Registry.CurrentUser.DeleteValue(fullName, false);
                                    }
                                    catch (ArgumentException)
                                    {
                                      DraritixTrace.WriteLine(owner, executionOptions,
                                        "The key '" + fullName + "' for the fully named startup item was already fixed by removing it.", "itgensat049");
                                    }

                                    // This delete works on the StartupItems key opened writable
                                    // above.
                                    try
                                    {
                                      // Removing the entry clears it from Office's StartupItems
                                      // list.
                                      startupItemsKey.DeleteValue(valueName);
                                    }
                                    catch (ArgumentException)
                                    {
                                      // A value already gone raises ArgumentException and is
                                      // treated as fixed; the change lines are still added.
                                      DraritixTrace.WriteLine(owner, executionOptions,
                                        "The key '" + valueName + "' for the startup item was already fixed by removing it.", "itgensat050");
                                    }

                                    // Names the application key and the description.
                                    changes.AppendLine(
                                      StringifyFormat.FormatSafe(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_ai_qtn_exp_par2"), productName, descriptionDecoded));
                                    // The space starts the next line, so the follow-up text is
                                    // indented by one space.
                                    changes.Append(" ");
                                    // The follow-up text needs no arguments, so it is added
                                    // without FormatSafe.
                                    changes.AppendLine(
                                      Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_ai_qtn_not_asked"));
                                    // The empty line separates this three-line block from the next
                                    // entry's lines in the returned text.
                                    changes.AppendLine("");
                                  }
                                }
                              }
                              catch (Exception unexpectedException)
                              {
                                // A decode overflow or a failed delete is reported, and the
                                // remaining startup items are still processed.
                                Utility.ReportException(owner, executionOptions, null, unexpectedException);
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
      catch (Exception unexpectedException)
      {
        // Ends stage five; the text collected so far is still returned.
        Utility.ReportException(owner, executionOptions, null, unexpectedException);
      }

      // The caller treats an empty string as no changes, so only stages that appended a line make
      // the result non-empty.
      return changes.ToString();
    }
  }
}
