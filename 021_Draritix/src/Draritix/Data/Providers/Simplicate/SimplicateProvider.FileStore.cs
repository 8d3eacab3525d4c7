/*
 * Presents a provider's documents as a one-level file tree and attaches per-table throughput
 * figures to the same provider. ListChildren runs the Fetch call against the documents table and
 * turns each row into a file item carrying the row id. ReadContent later passes that id as a
 * filter to the download table to get the bytes, so listing must come before reading. ColumnLayout
 * and RowData map selected column names onto positions in a fetched row.
 * SimplicateThroughputTables holds default figures plus a tab-separated text with one line per
 * table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.Swagger;
using Draritix.Data.Providers.Swagger.Http;

namespace Draritix.Data.Providers.Simplicate;

public partial class SimplicateProvider
    :
    SwaggerHttpProvider
{
    /// <summary>
    /// File Management by Provider.
    /// </summary>
    private sealed partial class SimplicateFileStore
        :
        FileTreeSource
    {
        /// <summary>
        /// Documents are listed from the first table, and their content is fetched one document at
        /// a time from the second.
        /// </summary>
        private const string DocumentsTable = "Documents.Documents";
        private const string DocumentDownloadTable = "Documents.DocumentDownloadById";
        /// <summary>
        /// Kind tag given to every item that ListChildren creates.
        /// </summary>
        private const string DocumentKind = "Document";

        /// <summary>
        /// Hands the owning provider and the source name to the base class, which keeps any state
        /// the tree needs.
        /// </summary>
        public SimplicateFileStore(SimplicateProvider provider) : base(provider, "Simplicate")
        {
        }

        /// <summary>
        /// The root holds the documents of the environment, one file each, named by its title.
        /// </summary>
        public override IEnumerable<FileTreeItem> ListChildren(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode folder)
        {
            // Only the root, passed as null, has children; any other folder yields an empty
            // sequence, so the tree stays one level deep.
            if (folder != null)
            {
                return [];
            }

            var items = new List<FileTreeItem>();
            // Columns are requested in the order id, title, so row[0] is the id and row[1] is the
            // title in the loop below.
            foreach (var row in Fetch(owner, executionOptions, DocumentsTable, ["id", "title"]))
            {
                // The name falls back from title to id to the empty string before SafeName cleans
                // it; a row with id "42" and a null title is named from "42". The id is stored as
                // text because ReadContent filters the download table by it.
                items.Add(new FileTreeItem(FileManagementTree.SafeName(ToText(row[1]) ?? ToText(row[0]) ?? string.Empty), false, DocumentKind) { Id = ToText(row[0]) });
            }

            return items;
        }

        /// <summary>
        /// The content of a document is the answer of its download operation.
        /// </summary>
        public override byte[] ReadContent(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode file)
        {
            // Requests only the content column, filtered to id equal to the item's Id;
            // FirstOrDefault yields null when no row comes back.
            var row = Fetch(owner, executionOptions, DocumentDownloadTable, ["content"], null, [("id", file.Id)], null, false, 1).FirstOrDefault();

            // A missing row and a null cell both give null, and a byte array is returned as it is.
            // Any other value is turned into text and UTF-8 encoded, so the string "abc" becomes
            // three bytes.
            return row?[0] switch
            {
                null => null,
                byte[] bytes => bytes,
                var value => System.Text.Encoding.UTF8.GetBytes(ToText(value))
            };
        }

        private sealed partial class TreeNodeKey
        {
            /// <summary>
            /// Backing fields exposed read-only through Name, Path and Kind; nothing in this class
            /// assigns them.
            /// </summary>
            private string sourceName;
            private string sourcePath;
            private string sourceKind;

            public string Name =>
                sourceName;

            public string Path =>
                sourcePath;

            public string Kind =>
                sourceKind;
        }

        /// <summary>
        /// Maps column names to values and records which columns were selected and where each sits
        /// in a fetched row. A position of -1 or below means the column is not in the row.
        /// </summary>
        internal sealed class ColumnLayout
        {
            /// <summary>
            /// Name-to-value map read by GetColumnValue; selected and positions below are indexed
            /// in step with each other.
            /// </summary>
            public Dictionary<string, string> columns;
            public List<string> selected;
            public int[] positions;

            /// <summary>
            /// Uses TryGetValue so an unknown name gives null instead of throwing; this still needs
            /// columns to be non-null.
            /// </summary>
            internal string GetColumnValue(string i) {
                if (!columns.TryGetValue(i, out string j)) {
                    return null;
                }

                return j;
            }

            /// <summary>
            /// A null name returns -1, the same answer IndexOf gives for a name that is not
            /// selected, so callers test a single value.
            /// </summary>
            internal int GetSelectedIndex(string i) {
                return i == null ? -1 : selected.IndexOf(i);
            }

            /// <summary>
            /// Reads through positions[i]: with positions [2, -1], i = 0 returns row[2] as text and
            /// i = 1 returns null. The i argument must be a valid index into positions. RowData is
            /// passed by ref, so the struct is not copied on each call.
            /// </summary>
            internal string GetRowText(int i, ref RowData j) {
                if (positions[i] >= 0) {
                    return ToText(j.row[positions[i]]);
                }

                return null;
            }
        }

        /// <summary>
        /// Auto layout lets the runtime order the fields, which is allowed because the struct is
        /// never handed to unmanaged code here.
        /// </summary>
        [StructLayout(LayoutKind.Auto)]
        internal struct RowData
        {
            /// <summary>
            /// Cells of one fetched row, indexed by the positions held in ColumnLayout.
            /// </summary>
            public object[] row;
        }
    }

    /// <summary>
    /// Simplicate-specific metadata.
    /// </summary>
    private static class SimplicateThroughputTables
    {
        /// <summary>
        /// Default figures are 105.0 and 20700 with the last two left null. Each line of the text
        /// is a table name followed by four tab-separated fields, and an empty field means no
        /// value. For example, the Simplicate.Hours.Hours line carries 466.0 and 19600 in its first
        /// two fields and leaves the last two empty. Every line, including the last, ends with a
        /// newline.
        /// </summary>
        internal static readonly StaticThroughputTable ThroughputTable = new StaticThroughputTable(
            new StaticThroughputFigures(105.0, 20700, null, null),
            "MyOrganizationProfile\t94.0\t\t\t\n"
            + "Simplicate.CRM.ContactPersons\t79.0\t141000\t\t\n"
            + "Simplicate.CRM.Countries\t\t121000\t\t\n"
            + "Simplicate.CRM.CrmDocuments\t\t93800\t\t\n"
            + "Simplicate.CRM.CrmLinkedDocuments\t\t229000\t\t\n"
            + "Simplicate.CRM.Crm_DataDebtorCcOrganization\t\t3700\t\t\n"
            + "Simplicate.CRM.Crm_DataRelation_managerCustom_fieldsOptionsOrganization\t215.0\t\t\t\n"
            + "Simplicate.CRM.Crm_DataRelation_managerCustom_fieldsOptionsPerson\t298.0\t\t\t\n"
            + "Simplicate.CRM.Crm_DataRelation_managerCustom_fieldsOrganization\t186.0\t\t\t\n"
            + "Simplicate.CRM.Crm_DataRelation_managerCustom_fieldsPerson\t224.0\t\t\t\n"
            + "Simplicate.CRM.Crm_DataRelation_managerPersonCustom_fieldsOptionsOrganization\t184.0\t\t\t\n"
            + "Simplicate.CRM.Crm_DataRelation_managerPersonCustom_fieldsOptionsPerson\t219.0\t\t\t\n"
            + "Simplicate.CRM.Crm_DataRelation_managerPersonCustom_fieldsOrganization\t186.0\t\t\t\n"
            + "Simplicate.CRM.Crm_DataRelation_managerPersonCustom_fieldsPerson\t210.0\t\t\t\n"
            + "Simplicate.CRM.Crm_DataRelation_managerPersonInterestsOrganization\t189.0\t\t\t\n"
            + "Simplicate.CRM.Crm_DataRelation_managerPersonInterestsPerson\t213.0\t\t\t\n"
            + "Simplicate.CRM.Crm_DataRelation_managerPersonLinked_as_contact_to_organizationInterestsOrganization\t193.0\t\t\t\n"
            + "Simplicate.CRM.Crm_DataRelation_managerPersonLinked_as_contact_to_organizationInterestsPerson\t214.0\t\t\t\n"
            + "Simplicate.CRM.Crm_DataRelation_managerPersonLinked_as_contact_to_organizationOrganization\t192.0\t\t\t\n"
            + "Simplicate.CRM.Crm_DataRelation_managerPersonLinked_as_contact_to_organizationPerson\t226.0\t\t\t\n"
            + "Simplicate.CRM.Crm_DataRelation_managerPersonMailing_listsOrganization\t179.0\t\t\t\n"
            + "Simplicate.CRM.Crm_DataRelation_managerPersonMailing_listsPerson\t244.0\t\t\t\n"
            + "Simplicate.CRM.Crm_DataRelation_managerPersonRelation_managerCustom_fieldsOrganization\t198.0\t\t\t\n"
            + "Simplicate.CRM.Crm_DataRelation_managerPersonRelation_managerCustom_fieldsPerson\t214.0\t\t\t\n"
            + "Simplicate.CRM.Crm_DataRelation_managerPersonTeamsOrganization\t200.0\t\t\t\n"
            + "Simplicate.CRM.Crm_DataRelation_managerPersonTeamsPerson\t260.0\t\t\t\n"
            + "Simplicate.CRM.Debtors\t\t136000\t\t\n"
            + "Simplicate.CRM.InterestOrganizations\t196.0\t\t\t\n"
            + "Simplicate.CRM.InterestPersons\t\t51100\t\t\n"
            + "Simplicate.CRM.LinkedAsContactToOrganizationPersons\t\t39700\t\t\n"
            + "Simplicate.CRM.MailingListPersons\t252.0\t\t\t\n"
            + "Simplicate.CRM.MyOrganizationProfile\t80.0\t12400\t\t\n"
            + "Simplicate.CRM.OptionOrganizationCustomFields\t80.0\t56800\t\t\n"
            + "Simplicate.CRM.OrganizationCustomFieldOptions\t186.0\t\t\t\n"
            + "Simplicate.CRM.OrganizationCustomFields\t280.0\t1270000\t\t\n"
            + "Simplicate.CRM.OrganizationSbiCodes\t251.0\t\t\t\n"
            + "Simplicate.CRM.Organizations\t151.0\t49600\t\t\n"
            + "Simplicate.CRM.PersonInterests\t219.0\t\t\t\n"
            + "Simplicate.CRM.Persons\t192.0\t44800\t\t\n"
            + "Simplicate.CRM.RelationTypes\t74.0\t12600\t\t\n"
            + "Simplicate.CRM.TeamOrganizations\t388.0\t1700\t\t\n"
            + "Simplicate.CRM.TeamPersons\t286.0\t\t\t\n"
            + "Simplicate.CustomFields.CustomFieldOptions\t73.0\t81600\t\t\n"
            + "Simplicate.Documents.DocumentLinkedDocuments\t85.0\t89300\t\t\n"
            + "Simplicate.Documents.Documents\t\t107000\t\t\n"
            + "Simplicate.HRM.Absences\t\t140000\t\t\n"
            + "Simplicate.HRM.Contracts\t73.0\t77900\t\t\n"
            + "Simplicate.HRM.EmployeeCustomFieldOptions\t109.0\t836000\t\t\n"
            + "Simplicate.HRM.EmployeeCustomFields\t119.0\t269000\t\t\n"
            + "Simplicate.HRM.Employees\t177.0\t64500\t\t\n"
            + "Simplicate.HRM.HrmDocuments\t\t122000\t\t\n"
            + "Simplicate.HRM.HrmLinkedDocuments\t\t154000\t\t\n"
            + "Simplicate.HRM.LeaveBalances\t\t128000\t\t\n"
            + "Simplicate.HRM.Leaves\t90.0\t119000\t\t\n"
            + "Simplicate.HRM.TeamEmployees\t70.0\t159000\t\t\n"
            + "Simplicate.HRM.Teams\t85.0\t7960\t\t\n"
            + "Simplicate.HRM.TimeTables\t83.0\t114000\t\t\n"
            + "Simplicate.Hours.HourApprovalStatuses\t75.0\t3810\t\t\n"
            + "Simplicate.Hours.HourApprovals\t\t125000\t\t\n"
            + "Simplicate.Hours.HourCustomFieldOptions\t216.0\t\t\t\n"
            + "Simplicate.Hours.HourCustomFields\t\t57700\t\t\n"
            + "Simplicate.Hours.HourTypes\t107.0\t62200\t\t\n"
            + "Simplicate.Hours.Hours\t466.0\t19600\t\t\n"
            + "Simplicate.Invoices.InvoiceDocuments\t\t121000\t\t\n"
            + "Simplicate.Invoices.InvoiceLineInvoices\t259.0\t38900\t\t\n"
            + "Simplicate.Invoices.InvoicePayments\t73.0\t158000\t\t\n"
            + "Simplicate.Invoices.InvoiceProjects\t181.0\t29600\t\t\n"
            + "Simplicate.Invoices.InvoicePropositions\t79.0\t82200\t\t\n"
            + "Simplicate.Invoices.Invoices\t155.0\t22900\t\t\n"
            + "Simplicate.Mileage.Mileages\t1140.0\t10400\t\t\n"
            + "Simplicate.Projects.ProjectAssignments\t203.0\t51300\t\t\n"
            + "Simplicate.Projects.ProjectCostTypeServices\t240.0\t7250\t\t\n"
            + "Simplicate.Projects.ProjectCustomFieldGroups\t71.0\t1760\t\t\n"
            + "Simplicate.Projects.ProjectCustomFieldOptions\t181.0\t1480000\t\t\n"
            + "Simplicate.Projects.ProjectCustomFields\t175.0\t605000\t\t\n"
            + "Simplicate.Projects.ProjectCustomFields2\t\t8780\t\t\n"
            + "Simplicate.Projects.ProjectDocuments\t\t114000\t\t\n"
            + "Simplicate.Projects.ProjectEmployeeProjects\t142.0\t102000\t\t\n"
            + "Simplicate.Projects.ProjectHourTypeServices\t249.0\t350000\t\t\n"
            + "Simplicate.Projects.ProjectInstallmentServices\t134.0\t153000\t\t\n"
            + "Simplicate.Projects.ProjectLinkedDocuments\t\t179000\t\t\n"
            + "Simplicate.Projects.ProjectOptionCustomFields\t80.0\t16400\t\t\n"
            + "Simplicate.Projects.ProjectServices\t119.0\t57100\t\t\n"
            + "Simplicate.Projects.ProjectStatuses\t77.0\t1800\t\t\n"
            + "Simplicate.Projects.ProjectTeamProjects\t201.0\t21900\t\t\n"
            + "Simplicate.Projects.Projects\t93.0\t47800\t\t\n"
            + "Simplicate.Sales.Sales\t114.0\t72300\t\t\n"
            + "Simplicate.Sales.SalesCostTypeServices\t\t5490\t\t\n"
            + "Simplicate.Sales.SalesCustomFieldOptions\t125.0\t2290000\t\t\n"
            + "Simplicate.Sales.SalesCustomFields\t117.0\t769000\t\t\n"
            + "Simplicate.Sales.SalesDocuments\t\t118000\t\t\n"
            + "Simplicate.Sales.SalesHourTypeServices\t\t41900\t\t\n"
            + "Simplicate.Sales.SalesOptionCustomFields\t\t48000\t\t\n"
            + "Simplicate.Sales.SalesProgresses\t127.0\t4550\t\t\n"
            + "Simplicate.Sales.SalesQuotes\t\t11100\t\t\n"
            + "Simplicate.Sales.SalesRevenueGroups\t77.0\t11400\t\t\n"
            + "Simplicate.Sales.SalesServiceQuotes\t\t19100\t\t\n"
            + "Simplicate.Sales.SalesServices\t160.0\t73600\t\t\n"
            + "Simplicate.Sales.SalesStatuses\t112.0\t3210\t\t\n"
            + "Simplicate.Sales.SalesTeamSales\t137.0\t17800\t\t\n"
            + "Simplicate.Services.DefaultServices\t146.0\t101000\t\t\n"
            + "Simplicate.Timeline.TimelineAttachmentMessages\t220.0\t5190\t\t\n"
            + "Simplicate.Timeline.TimelineContentFieldMessages\t203.0\t11100\t\t\n"
            + "Simplicate.Timeline.TimelineLinkedMessages\t\t77000\t\t\n"
            + "Simplicate.Timeline.TimelineMessages\t\t56100\t\t\n");
    }
}
