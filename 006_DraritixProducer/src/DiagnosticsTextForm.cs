/*
 * Builds a console menu of support diagnostics. Show checks function access, assigns four numbered
 * items to MenuItems and then runs the base menu, which invokes the chosen handler. The system
 * information handler collects label and value pairs from assembly, system and user helpers and
 * prints them in two aligned columns. The authorizations handler prints a header row and one row
 * per privilege returned by GetAllPrivileges. The data handler opens a separate form, the garbage
 * collection handler defers to a shared UI helper, and one more handler saves a debug view to a
 * path the user chooses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Draritix.Basics;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer
{
    /// <summary>
    /// Presents diagnostics information which can be useful for support purposes.
    /// </summary>
    public class DiagnosticsTextForm: ConsoleMenuForm
    {
        /// <summary>
        /// Only the translated title is given to the base menu form, and the other three base
        /// arguments are null; the menu items are not set here but on each call to Show.
        /// </summary>
        public DiagnosticsTextForm(
            GlobalState       owner,
            ExecutionOptions? executionOptions)
            : base(owner, executionOptions, DataContext.Current.Translations.fenladex_diagnostics, null, null, null)
        {
        }

        private void menuItemSystemInformation_Click(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Physical memory falls back to the translated unknown text when the helper returns
            // null, while uptime prints nothing in that case. A present uptime of 3 days, 4 hours,
            // 5 minutes and 6 seconds formats as 3.04:05:06. The platform row checks only
            // Is64BitProcess, so every process that is not 64-bit shows x32.
            List<Tuple<string, string>> lstNameValues =
                new List<Tuple<string, string>>
                    {
                        new Tuple<string, string>(
                            AssemblyInfo.GetTopLevelAssemblyInformation(owner, executionOptions)?.Product
                          , AssemblyInfo.GetTopLevelAssemblyInformation(owner, executionOptions)?.VersionLabel
                          ),
                        new Tuple<string, string>(
                            DataContext.Current.Translations.fenladex_build_tag
                          , AssemblyInfo.GetTopLevelAssemblyInformation(owner, executionOptions)?.BuildTag
                          ),
                        new Tuple<string, string>(
                            DataContext.Current.Translations.fenladex_build_date
                          , AssemblyInfo.GetTopLevelAssemblyInformation(owner, executionOptions)?.BuildDateUtc.ToString()
                          ),
                        new Tuple<string, string>(
                            DataContext.Current.Translations.fenladex_build_configuration
                          , AssemblyInfo.GetTopLevelAssemblyInformation(owner, executionOptions)?.Configuration
                          ),
                        new Tuple<string, string>(
                            DataContext.Current.Translations.fenladex_microsoft_office,
                            DataContext.Current.Translations.fenladex_not_integrated
                          ),
                        new Tuple<string, string>(
                            AssemblyInfo.GetTopLevelCopyrightComplete(owner, executionOptions),
                            null
                          ),
                        new Tuple<string, string>(
                            DataContext.Current.Translations.fenladex_executing_assembly,
                            AssemblyInfo.GetExecutingAssemblyLocation(owner, executionOptions)
                          ),
                        new Tuple<string, string>(
                            DataContext.Current.Translations.fenladex_operating_system,
                            UtilityBaseCore.Current.GetOsName(owner, executionOptions)
                          ),
                        new Tuple<string, string>(
                            DataContext.Current.Translations.fenladex_terminal_server,
                            BaseSystemHelper.GetIsTerminalServer(owner, executionOptions).ToString()
                          ),
                        new Tuple<string, string>(
                            DataContext.Current.Translations.fenladex_virtual_machine,
                            BaseSystemHelper.IsVirtualMachine(owner, executionOptions).ToString()
                          ),
                        new Tuple<string, string>(
                            DataContext.Current.Translations.fenladex_system_name,
                            ApplicationHelper.FullHostName
                          ),
                        new Tuple<string, string>(
                            DataContext.Current.Translations.fenladex_draretro,
                            Basics.DraretroUtility.GetDraretro(owner, executionOptions)
                          ),
                        new Tuple<string, string>(
                            DataContext.Current.Translations.fenladex_user,
                            ApplicationHelper.UserLogonCodeWithDomain
                          ),
                        new Tuple<string, string>(
                            DataContext.Current.Translations.fenladex_physical_memory,
                            BaseSystemHelper.GetPhysicalMemoryInBytes(owner, executionOptions) is {} physicalMemoryInByte
                                ? StringifyFormat.FormatSafe(
                                    DataContext.Current.Translations.fenladex_nr_of_gigabyte_with_postfix,
                                    ApplicationHelper.FormatPhysicalMemoryGb(physicalMemoryInByte))
                                : DataContext.Current.Translations.fenladex_unknown
                          ),
                        new Tuple<string, string>(
                            DataContext.Current.Translations.fenladex_clr_platform_bits,
                            Environment.Is64BitProcess
                                ? "x64"
                                : "x32"
                          ),
                        new Tuple<string, string>(
                            DataContext.Current.Translations.fenladex_uptime,
                            BaseSystemHelper.GetUpTime(owner, executionOptions) is {} ts
                                ? ts.ToString(@"d\.hh\:mm\:ss")
                                : null
                          )
                    };

            foreach (Tuple<string, string> nameValue in lstNameValues)
            {
                // Labels are padded to 40 characters so that the values line up in one column. A
                // label longer than 40 characters is not cut and pushes its value to the right. A
                // null label leaves only the separating space, and a null value adds nothing after
                // it, because concatenation treats null as empty.
                string txt = nameValue.Item1?.PadRight(40) + " " + nameValue.Item2;
                ConsoleUtility.Print(owner, executionOptions, txt);
            }
        }

        /// <summary>
        /// Prints a privilege table. The header row holds the function column and three flag
        /// columns, and then there is one row for each dictionary entry, keyed by function name.
        /// </summary>
        private void menuItemAuthorizations_Click(GlobalState owner, ExecutionOptions executionOptions)
        {
            Dictionary<string, Tuple<string, bool, bool, string, string, bool, bool>> dictionary = UtilityBaseCore
               .Current.GetAllPrivileges(owner, executionOptions);

            // A null dictionary means the privileges could not be read, and the handler stops with
            // a system exception. An empty dictionary is not an error and prints only the header
            // row.
            if (dictionary == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgendim002",
                    "Could not determine list of authorized functions."
                  );
            }

            // The function header is padded to 50 characters and then passed through
            // CutOutWithEllipsis at 50, matching the width of the row keys below. The flag headers
            // are padded to 8, 16 and 16 to line up with the boolean columns. They are read
            // null-conditionally, so a missing translation leaves that column blank.
            ConsoleUtility.Print(
                owner,
                executionOptions,
                StringifyFormat.FormatSafe(
                    "{0} {1} {2} {3}",
                    DataContext.Current.Translations.fenladex_function.PadRight(50).CutOutWithEllipsis(50),
                    DataContext.Current.Translations.fenladex_licensed?.PadRight(8),
                    DataContext.Current.Translations.fenladex_changes_allowed_flag?.PadRight(16),
                    DataContext.Current.Translations.fenladex_changes_licensed?.PadRight(16)
                  ),
                false,
                true,
                ConsoleColor.Gray
              );

            foreach (KeyValuePair<string, Tuple<string, bool, bool, string, string, bool, bool>> kvp in dictionary)
            {
                // The three flag columns take tuple items 6, 2 and 7, in that order, and the other
                // tuple items are not printed. Unlike the header, keys longer than 50 characters
                // are only padded, not shortened, so such a row is wider than the others.
                string value0 = kvp.Key;
                bool value1 = kvp.Value.Item6;
                bool value2 = kvp.Value.Item2;
                bool value3 = kvp.Value.Item7;

                ConsoleUtility.Print(
                    owner,
                    executionOptions,
                    StringifyFormat.FormatSafe(
                        "{0} {1} {2} {3}",
                        value0.PadRight(50),
                        value1.ToString().PadRight(8),
                        value2.ToString().PadRight(16),
                        value3.ToString().PadRight(16)
                      ),
                    false,
                    true,
                    ConsoleColor.Gray
                  );
            }
        }

        /// <summary>
        /// Control stays in the data form until its Show returns, and that result is discarded. The
        /// diagnostics menu then resumes.
        /// </summary>
        private void menuItemDiagnosticsData_Click(GlobalState owner, ExecutionOptions executionOptions)
        {
            DiagnosticsDataTextForm diagnosticsDataTextForm = new DiagnosticsDataTextForm(owner, executionOptions);

            diagnosticsDataTextForm.Show(owner, executionOptions);
        }

        /// <summary>
        /// The suggested file name is normalized and placed on the desktop, and the user may edit
        /// the whole path. Saving happens only when the question helper returns true; otherwise
        /// nothing is written.
        /// </summary>
        private void menuItemDebugView_Click(GlobalState owner, ExecutionOptions executionOptions)
        {
            string fileName = "DebugView.exe";

            string pathDefault = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
                FileBasicUtility.GetNormalizedFileName(owner, executionOptions, fileName)
              );

            if (GenericUIHelper.AskQuestionString(
                     owner,
                     executionOptions,
                     programName: "itgendtf004",
                     question: DataContext.Current.Translations.fenladex_file_name,
                     value: ref pathDefault
                   ))
            {
                UtilityBaseCore.Current.SaveDebugViewOnPath(owner, executionOptions, pathDefault);
            }
        }

        private void menuItemGarbageCollection_Click(GlobalState owner, ExecutionOptions executionOptions)
        {
            GenericUIHelper.ShowGarbageCollectionResults(owner, executionOptions);
        }

        /// <summary>
        /// Function access is checked before the menu is built, so a user without the
        /// "fenladex_diagnostics" function never sees the menu.
        /// </summary>
        public override bool Show(
            GlobalState       owner,
            ExecutionOptions? executionOptions)
        {
            UtilityBaseCore.Current.CheckFormFunctionAccess(owner, executionOptions, "fenladex_diagnostics");

            List<ConsoleMenuItem> lstMenuItems =
                [
                    new ConsoleMenuItem(
                        owner,
                        executionOptions,
                        key: "1",
                        label: DataContext.Current.Translations.fenladex_system_information,
                        action: menuItemSystemInformation_Click
                      ),
                    new ConsoleMenuItem(
                        owner,
                        executionOptions,
                        key: "2",
                        label: DataContext.Current.Translations.fenladex_authorizations,
                        action: menuItemAuthorizations_Click
                      ),
                    new ConsoleMenuItem(
                        owner,
                        executionOptions,
                        key: "3",
                        label: DataContext.Current.Translations.fenladex_data,
                        action: menuItemDiagnosticsData_Click
                      ),
                    new ConsoleMenuItem(
                        owner,
                        executionOptions,
                        key: "4",
                        label: DataContext.Current.Translations.fenladex_action_garbage_collection,
                        action: menuItemGarbageCollection_Click
                      )
                ];

            // MenuItems is replaced on every call to Show, so the labels are read from the current
            // translations each time the form opens. The base Show then runs the menu with this
            // list.
            MenuItems = lstMenuItems;

            return base.Show(owner, executionOptions);
        }
    }
}
