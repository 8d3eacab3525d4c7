/*
 * Builds and checks data for a WixSharp installer project, as part of the partial class
 * ProjectBase. CheckDuplicates groups WiX entities by Id, logs how many it saw, and then either
 * logs or throws a DeployException when any Id occurs more than once, depending on
 * DeploymentConfiguration.Current.FailOnDuplicateId. GetComponentsConsideredExternal returns a
 * hard-coded catalogue of Component entries for in-house libraries, third-party vendors, Microsoft
 * packages and open source packages. DeleteFolder removes an assembly target folder recursively
 * and retries once after a pause. The helpers share no fields; each one writes its log lines
 * through the SessionState it is given.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

using Draritix.Deploy.Runtime;
using Draritix.Deploy.Specification;
using Draritix.Deploy.UI;
using Draritix.Deploy.UI.Dialogs;

using WixSharp;

using Action = WixSharp.Action;
using Compiler = WixSharp.Compiler;
using Component = Draritix.Deploy.Specification.Component;
using Directory = System.IO.Directory;
using File = System.IO.File;
using FileNotFoundException = System.IO.FileNotFoundException;

namespace Draritix.Deploy
{
    public abstract partial class ProjectBase
    {
        /// <summary>
        /// Checks one category of WiX entities for Ids used more than once. It makes a single pass
        /// to group entities by Id and count them, then a second pass over only the groups with
        /// more than one member to build a report. Null entries are skipped and are not counted. If
        /// there are no duplicates, only the two count lines are logged. Otherwise the report is
        /// either logged or thrown, depending on configuration, so a caller must be ready for a
        /// DeployException when FailOnDuplicateId is set.
        /// </summary>
        private void CheckDuplicates([NotNull] SessionState    sessionState,
                                     string                    category,
                                     IEnumerable<WixEntity?>   sourceEntities)
        {
            // The category string only appears in log and report text; it does not affect how
            // entities are grouped.
            LogUtility.LogLine(sessionState, $"Check duplicate WiX project items of category '{category}'.", "itgenmsj609");

            // Each key is an entity Id, and each value holds every non-null entity with that Id,
            // in input order. The dictionary uses the default string comparer, which is ordinal
            // and case-sensitive, so Ids that differ only in letter case land in separate groups
            // and are not reported as duplicates.
            Dictionary<string, List<WixEntity>> idToItemMapping = new Dictionary<string, List<WixEntity>>();

            // Example: for entities with Ids A, B, A and one null entry, totalValues ends at 3 and
            // distinctValues at 2. The null entry adds to neither counter.
            int distinctValues = 0;
            int totalValues    = 0;

            foreach (WixEntity? sourceEntity in sourceEntities)
            {
                // Null entries are allowed in sourceEntities and are simply ignored. Without this
                // check, reading sourceEntity.Id would throw a NullReferenceException.
                if (sourceEntity == null)
                {
                    continue;
                }

                List<WixEntity> value;

                // The first time an Id is seen, a new list is created and the distinct counter
                // goes up. Every later entity with the same Id reuses the list that is already
                // stored.
                if (!idToItemMapping.ContainsKey(sourceEntity.Id))
                {
                    value = new List<WixEntity>();
                    distinctValues++;
                }
                else
                {
                    value = idToItemMapping[sourceEntity.Id];
                }
                
                value.Add(sourceEntity);

                // This assignment is what adds a new list to the dictionary. For an Id that
                // already exists, it just stores the same list reference again.
                idToItemMapping[sourceEntity.Id] = value;
                totalValues++;
            }

            // The N0 format adds group separators based on the current culture, so 1234 may be
            // shown as 1,234.
            LogUtility.LogLine(sessionState, $"Found {totalValues:N0} IDs with {distinctValues:N0} distinct values of category '{category}'.", "itgenmsj610");

            StringBuilder sb = new StringBuilder();
            // Despite its name, this flag becomes true once the report header has been written.
            // After the loop it also tells whether any duplicate group was found at all.
            Boolean firstLine = false;

            // Only Ids with two or more entities are reported. Sorting by Id keeps the report
            // order the same from run to run, whatever order the input arrived in.
            foreach (KeyValuePair<String, List<WixEntity>> kvp in
                idToItemMapping
                    .Where(x => x.Value.Count > 1)
                    .OrderBy(x => x.Key))
            {
                // The header is written once, just before the first duplicate line. If no group
                // qualifies, the StringBuilder stays empty and nothing else happens.
                if (!firstLine)
                {
                    firstLine = true;
                    sb.Append("Duplicate elements of category ");
                    sb.Append(category);
                    sb.Append("! ");
                }

                // Each duplicate Id adds one line. Example: category Files with Id foo seen three
                // times gives "Duplicate elements of category Files! ID foo: 3 entities." followed
                // by a line break.
                sb.Append("ID ");
                sb.Append(kvp.Key);
                sb.Append(": ");
                sb.Append(kvp.Value.Count);
                sb.AppendLine(" entities.");
            }

            if (firstLine)
            {
                var    message          = sb.ToString();
                String messageCode      = "itgenmsj608";
                // The configuration is read only when duplicates exist, so
                // DeploymentConfiguration.Current is not touched on the common path where there
                // are none.
                bool   isFailOnDuplicate = DeploymentConfiguration.Current.FailOnDuplicateId;

                if (isFailOnDuplicate)
                {
                    // Throwing stops the caller's build at this point. The report text and code
                    // itmsj608 go with the exception instead of being logged here.
                    throw new DeployException(sessionState, messageCode, message);
                }
                else
                {
                    // When duplicates are allowed, the same report and code are only logged, and
                    // execution goes on with the duplicate Ids still present in the project.
                    LogUtility.LogLine(sessionState, message, messageCode);
                }
            }
        }


        /// <summary>
        /// Returns the fixed catalogue of components that the deployment treats as external. A new
        /// list is built on every call, so a caller can add to or remove from the result without
        /// affecting other callers. The method takes no input and cannot return null.
        /// </summary>
        [NotNull]
        private static List<Component> GetComponentsConsideredExternal()
        {
            // Entries are positional Component constructor calls, and the first argument is the
            // package or assembly name. The entries fall into runs that share the same arguments.
            // Draritix library entries pass true, true, true with the code DD. The AWS and
            // licensing entries pass false three times with no code. Vendor-grouped entries pass a
            // vendor name third and a group description seventh, with codes GG, MM or ZZ. When
            // adding an entry, copy the argument pattern of the run it belongs to, because list
            // order is the only grouping shown here.
            List<Component> components = new List<Component>
                                            {
                new Component("Draritix.Basics", null, null, true, true, true, null, "DD")
                , new Component("Draritix.Cloud.Shared", null, null, true, true, true, null, "DD")
                , new Component("Draritix.SQL", null, null, true, true, true, null, "DD")
                , new Component("Draritix.SQL.Core", null, null, true, true, true, null, "DD")
                , new Component("Draritix.SQL.Windows", null, null, true, true, true, null, "DD")
                , new Component("Draritix.SQL.Dummies", null, null, true, true, true, null, "DD")
                , new Component("Draritix.Web", null, null, true, true, true, null, "DD")
                , new Component("Draritix.Web.Core", null, null, true, true, true, null, "DD")
                , new Component("Draritix.Producer.Data", null, null, true, true, true, null, "DD")
                , new Component("Draritix.Producer.Base", null, null, true, true, true, null, "DD")
                , new Component("Draritix.Producer.Windows", null, null, true, true, true, null, "DD")
                , new Component("Draritix.Excel.Starter", null, null, true, true, true, null, "DD")
                , new Component("Draritix.Word.Starter", null, null, true, true, true, null, "DD")
                , new Component("Draritix.Outlook.Starter", null, null, true, true, true, null, "DD")
                , new Component("Draritix.Estate.Data", null, null, true, true, true, null, "DD")
                , new Component("Draritix.Estate.Windows", null, null, true, true, true, null, "DD")
                , new Component("Draritix.Business.Data", null, null, true, true, true, null, "DD")
                , new Component("Draritix.Business.Windows", null, null, true, true, true, null, "DD")
                , new Component("AWSSDK.S3", null, "AWS", false, false, false, null, null)
                , new Component("AWSSDK.CloudWatch", null, "AWS", false, false, false, null, null)
                , new Component("AWSSDK.CloudWatchLogs", null, "AWS", false, false, false, null, null)

              // Licensing
                , new Component("CryptoLicensing", null, "CryptoLicensing", false, false, false, null, null)
                , new Component("CryptoLicense.Generator", null, "CryptoLicensing", false, false, false, null, null)

                , new Component("Draritix.Infragistics.WinForms", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("Infragistics.WinForms.Win.DataVisualization.UltraGauges", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("Infragistics.WinForms.Documents.Excel", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("Infragistics.WinForms.Documents.Reports", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("Infragistics.WinForms.Win.UltraWinDataSource", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("Infragistics.WinForms.Win.UltraWinGanttView", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("Infragistics.WinForms.Win.UltraWinChart", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("Infragistics.WinForms.Win.UltraWinGauge", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("Infragistics.WinForms.Win.UltraWinGrid", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("Infragistics.WinForms.Win.UltraWinGrid.DocumentExport", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("Infragistics.WinForms.Win.UltraWinGrid.ExcelExport", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("Infragistics.WinForms.Win.UltraWinGrid.WordWriter", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("Infragistics.WinForms.Win.UltraWinListView", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("Infragistics.WinForms.Win.UltraWinSchedule", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("Infragistics.WinForms.Win.UltraWinTree", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("Infragistics.WinForms.Win.UltraWinPrintPreviewDialog", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("Infragistics.WinForms", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("Infragistics.WPF.Controls.Charts.XamDataChart", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("Infragistics.WPF.Controls.Grids.XamGrid", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("Infragistics.WPF.Controls.Maps.XamOrgChart", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("Infragistics.WPF.Controls.Menus.XamDataTree", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("Infragistics.WPF.DataPresenter", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("Infragistics.WPF.Charts", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("Infragistics.WPF.DataGrids", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("Infragistics.WPF.DataTree", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("Infragistics.WPF.OrgChart", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("Infragistics.WPF", null, "Infragistics", true, false, false, "Infragistics", "GG")
                , new Component("TallComponents.PDFRasterizer", null, null, true, false, true, null, "GG")

                , new Component("EdiFabric.Framework.Full", null, null, true, false, false, null, "KK")

              // Microsoft.
                , new Component("Microsoft.Build", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("Microsoft.AspNetCore.Authentication.JwtBearer", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("Microsoft.AspNetCore.Authentication", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("Microsoft.AspNetCore.Hosting", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("Microsoft.AspNetCore.Http", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("Microsoft.AspNetCore.Session", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("Microsoft.AspNetCore.Mvc.Core", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("Microsoft.IO.RecyclableMemoryStream", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("Microsoft.Extensions.DependencyInjection", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("Microsoft.Extensions.Options", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("Microsoft.SQLServer.SMO11Frozen", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("Draritix.Microsoft.WindowsAPICodePack", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("Microsoft.Web.Administration", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("Microsoft.IdentityModel.Clients.ActiveDirectory", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("Microsoft.Net.Http.Headers", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("Microsoft.SqlServer.Types", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("MSTest.TestAdapter", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("MSTest.TestFramework", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("System.Collections.Immutable", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("System.Collections.Specialized", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("System.Diagnostics.PerformanceCounter", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("System.Management", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("System.Memory", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("System.ComponentModel.Annotations", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("System.Text.Json", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("System.Drawing.Primitives", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("System.Net.Http", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("System.Net.Requests", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("System.Reflection", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("System.Runtime", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("System.Threading.Thread", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("System.Xml.XmlDocument", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("Microsoft.Data.Edm", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("Microsoft.Data.OData", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("Microsoft.OData.Edm", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
              // End of Microsoft.
              // System.
                , new Component("System.Configuration.ConfigurationManager", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("System.CodeDom", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("System.Data.Common", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("System.Drawing.Common", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("System.Data.SqlClient", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
                , new Component("System.Security.Principal.Windows", null, "Microsoft", true, false, false, "Various Microsoft-supplied components", "MM")
              // End of System

                , new Component("Npgsql", null, null, true, false, false, null, "ZZ")
                , new Component("DotNetDBF", null, null, true, false, false, null, "ZZ")
                , new Component("FirebirdSql.Data.FirebirdClient", null, null, true, false, false, null, "ZZ")
                , new Component("MySql.Data", null, null, true, false, false, null, "ZZ")
                , new Component("Teradata.Client.Provider", null, null, true, false, false, null, "ZZ")
                , new Component("Obfuscar", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("DotNetDBF", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("DnsClient", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("HtmlAgilityPack", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("CsvHelper", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("FluentFTP", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("libphonenumber-csharp", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("DotNetZip", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("SharpZipLib", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("Draritix.FubarFtp", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("Draritix.Fluent", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("Draritix.libphonenumber-csharp", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("Draritix.NMatrix.Schematron", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("Draritix.WpfToolkit", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("TweetinviAPI", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("NIdenticon", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("ZXing.Net", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("Draritix.GMap.NET.Core", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("Draritix.GMap.NET.Windows", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("EPPlus", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("Saxon-HE-fixedrefs", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("Antlr4.Runtime", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("Antlr", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("WixSharp.bin", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("Newtonsoft.Json", null, "Newtonsoft", true, false, false, "Various open source components", "ZZ")
                , new Component("Newtonsoft.Json.Bson", null, "Newtonsoft", true, false, false, "Various open source components", "ZZ")
                , new Component("DecimalMath.DecimalEx", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("SSH.NET", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("jacobslusser.ScintillaNET.Signed", null, "Open source", true, false, false, "Various open source components", "ZZ")
                , new Component("NSwag.Core", null, "Open source", true, false, false, "Various open source components", "ZZ")
                                            };

            // The list is returned as built, in declaration order. No sorting or removal of
            // repeated names is done here.
            return components;
        }

        /// <summary>
        /// Removes the given folder and everything in it, and does nothing if the folder does not
        /// exist. One failed delete is tolerated: the error is logged, the method waits, and it
        /// tries once more. A second failure is raised as a DeployException with code itgenmsi971
        /// and the second exception as the inner exception. So on a normal return the folder is
        /// gone, unless something recreates it after the deletion.
        /// </summary>
        private static void DeleteFolder([NotNull] SessionState sessionState, string assemblyTargetFolder)
        {
            // The existence check avoids a DirectoryNotFoundException on the first run, when there
            // is nothing to remove yet.
            if (Directory.Exists(assemblyTargetFolder))
            {
                LogUtility.LogLine(sessionState, $"Remove target folder '{assemblyTargetFolder}' for assemblies including contents.", "itgenmsi476");

                try
                {
                    // The recursive flag removes all files and subfolders. Without it,
                    // Directory.Delete fails on a folder that is not empty.
                    Directory.Delete(assemblyTargetFolder, true);
                }
                catch (Exception ex)
                {
                    // Any exception type is caught here, including access and IO errors. The full
                    // exception text goes into the log, so the first failure can still be seen
                    // even if the retry succeeds.
                    LogUtility.LogLine(sessionState, $"Remove target folder '{assemblyTargetFolder}' failed, try again: {ex}", "itgenmsj301");

                    // The pause blocks the calling thread for 2.5 seconds before the single retry,
                    // giving other processes time to release files they may still hold open.
                    Thread.Sleep(2500);

                    try
                    {
                        // Only one retry is made. Some files may already have been deleted by the
                        // first attempt, so this call works on whatever is left.
                        Directory.Delete(assemblyTargetFolder, true);
                    }
                    catch (Exception ex2)
                    {
                        // The second exception is passed as the inner exception, while the first
                        // one only appears in the earlier log line.
                        throw new DeployException(sessionState, "itgenmsi971", $"Could not remove assembly target folder '{assemblyTargetFolder}'.", null, null, null, ex2);
                    }
                }
            }
        }
    }
}
