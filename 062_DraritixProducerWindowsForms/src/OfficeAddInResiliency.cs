/*
 * Marks installed add-ins in the current user's Office Resiliency\DoNotDisableAddinList keys for
 * each Office version present. AddInstalledAddInsToDoNotDisableList first filters the add-ins
 * through FindInstallationRegistryKeyName, which looks for the add-in's Addins key under the
 * current user and then under each local-machine view. It then walks the given version strings. It
 * skips those below 15 or without an Office key under the current user, and writes a DWORD 1 named
 * after the add-in's Product into the list, creating the Resiliency path when needed.
 */
using Draritix.Basics;
using Draritix.Data;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Producer.Windows.Forms
{
    public static class OfficeAddInResiliency
	{
		private const string DoNotDisableAddInList = "DoNotDisableAddinList";

		public static void AddInstalledAddInsToDoNotDisableList(
            GlobalState owner, ExecutionOptions executionOptions,
            RegistryKey currentUser,
            IReadOnlyList<RegistryKey> localMachineViews,
            IEnumerable<string> majorMinorOfficeVersions,
            IReadOnlyList<DraritixOfficeAddIn> addIns)
		{
			const int minimalMajorVersion = 15;
            // Only add-ins with an Addins registration end up here; an empty result makes the
            // version loop write nothing.
            List<DraritixOfficeAddIn> addInsInstalled = new List<DraritixOfficeAddIn>(addIns.Count);

            // First find all installed add-ins.
            //
			foreach (DraritixOfficeAddIn addIn in addIns)
			{
                string installationRegistryKeyName = FindInstallationRegistryKeyName(currentUser, localMachineViews, addIn);

                if (installationRegistryKeyName == null)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        "Leave the resiliency of Microsoft " + addIn.OfficeAppRegistryKey +
                        " alone for add-in '" + addIn.Product + "' since it is not installed.", msgCode: "itgenutz342");
                    continue;
                }

                DraritixTrace.WriteLine(owner, executionOptions,
                    "Add-in '" + addIn.Product + "' is installed for Microsoft " + addIn.OfficeAppRegistryKey + " at '" + installationRegistryKeyName +
                    "'.", msgCode: "itgenutz343");

				addInsInstalled.Add(addIn);
			}

            // Then scan for registeries and add the select all installed add-ins to the do not disable list.
            //
			foreach (string version in majorMinorOfficeVersions)
			{
				// Example: "16.0" converts to 16, which is at least 15 and is processed; "14.0"
				// converts to 14 and is skipped.
				if (!(DataUtility.ConvertToDecimal(owner, executionOptions, version) >= minimalMajorVersion))
				{
					continue;
				}

                string officeKeyName = "Software\\Microsoft\\Office\\" + version;

                DraritixTrace.WriteLine(owner, executionOptions,
                    "Check registry location " + officeKeyName + " for presence of Office.", msgCode: "itgenutz056");

                // Opened read-only and used only to test whether this Office version exists for
                // the current user; missing versions are skipped with no trace.
                using (var officeKey = currentUser.OpenSubKey(officeKeyName))
				{
                    if (officeKey == null)
                    {
                        continue;
                    }

					foreach (var addIn in addInsInstalled)
					{
						// Example: with version 16.0 and OfficeAppRegistryKey Word this is
						// Software\Microsoft\Office\16.0\Word\Resiliency.
						var fullRegistryKeyName = officeKeyName + @"\" + addIn.OfficeAppRegistryKey + @"\Resiliency";

                        DraritixTrace.WriteLine(owner, executionOptions,
                            "Check registry location " + fullRegistryKeyName + ".", msgCode: "itgenutz057");

                        // Opened read-only, so writes go either through CreateSubKey on
                        // currentUser or through the list key reopened writable below.
                        using (var resiliencyKey = currentUser.OpenSubKey(fullRegistryKeyName))
                        {
                            if (resiliencyKey == null)
                            {
                                DraritixTrace.WriteLine(owner, executionOptions,
                                    "Found no entry for " + fullRegistryKeyName + ".", msgCode: "itgenutz061");

                                var newSubKeyString = fullRegistryKeyName + @"\" + DoNotDisableAddInList;

                                DraritixTrace.WriteLine(owner, executionOptions,
                                    "Create new registry key '" + newSubKeyString + "'.", msgCode: "itgenutz062");

                                // CreateSubKey builds the missing Resiliency key and the list key
                                // beneath it in one call and opens the result for writing.
                                using (RegistryKey newSubKey = currentUser.CreateSubKey(newSubKeyString))
								{
                                    DraritixTrace.WriteLine(owner, executionOptions,
                                        "Ensure add-in '" + addIn.Product + "' not disabled for Microsoft " + addIn.OfficeAppRegistryKey +
                                        " when the Microsoft .NET CLR loads slow.", msgCode: "itgenutz063");

                                    // The value is named after Product and set to DWORD 1; an
                                    // existing value of that name is overwritten.
                                    newSubKey.SetValue(addIn.Product, 1, RegistryValueKind.DWord);
                                }
                            }
                            else
                            {
                                // The true argument opens the list key writable, which the
                                // SetValue in the else branch needs.
                                using (RegistryKey doNotDisableKeyName = resiliencyKey.OpenSubKey(DoNotDisableAddInList, true))
                                {
                                    if (doNotDisableKeyName == null)
                                    {
                                        var newSubKeyString = fullRegistryKeyName + @"\" + DoNotDisableAddInList;

                                        DraritixTrace.WriteLine(owner, executionOptions,
                                            "Create new registry key '" + newSubKeyString + "'.", msgCode: "itgenutz058");

                                        // Here Resiliency exists but the list does not, so only
                                        // the list key is created.
                                        using (RegistryKey newSubKey = currentUser.CreateSubKey(newSubKeyString))
                                        {
                                            DraritixTrace.WriteLine(owner, executionOptions,
                                                "Ensure add-in '" + addIn.Product + "' not disabled for Microsoft " + addIn.OfficeAppRegistryKey +
                                                " when the Microsoft .NET CLR loads slow.", msgCode: "itgenutz059");

                                            newSubKey.SetValue(addIn.Product, 1, RegistryValueKind.DWord);
                                        }
                                    }
                                    else
                                    {
                                        DraritixTrace.WriteLine(owner, executionOptions,
                                            "Ensure add-in '" + addIn.Product + "' not disabled for Microsoft " + addIn.OfficeAppRegistryKey +
                                            " when the Microsoft .NET CLR loads slow through addition to key " + OfficeAddInResiliency.DoNotDisableAddInList +
                                            ".", msgCode: "itgenutz060");

                                        // Writes into the existing list, keeping other add-ins'
                                        // entries and overwriting only this Product's value.
                                        doNotDisableKeyName.SetValue(addIn.Product, 1, RegistryValueKind.DWord);
                                    }
                                }
                            }
                        }
					}
				}
			}
		}

		/// <summary>
		/// Builds Software\Microsoft\Office\&lt;app key&gt;\Addins\&lt;product&gt; and returns the
		/// full name, hive prefix included, of the first place it exists. It checks the current
		/// user first, then each local-machine view in list order, and returns null when none has
		/// it.
		/// </summary>
		public static string FindInstallationRegistryKeyName(RegistryKey currentUser, IReadOnlyList<RegistryKey> localMachineViews, DraritixOfficeAddIn addIn)
		{
			var keyName = @"Software\Microsoft\Office\" + addIn.OfficeAppRegistryKey + @"\Addins\" + addIn.Product;

			// Each probe key is disposed straight away; only its name leaves the method.
			using (var key = currentUser.OpenSubKey(keyName))
			{
				if (key != null)
				{
                    return key.Name;
				}
			}

			foreach (var localMachineView in localMachineViews)
			{
				using (var key = localMachineView.OpenSubKey(keyName))
				{
					if (key != null)
					{
                        return key.Name;
                    }
				}
			}

			return null;
		}
	}
}
