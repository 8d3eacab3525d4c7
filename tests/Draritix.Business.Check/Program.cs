using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Business.Data;
using Draritix.Business.OutlookAddIn;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Office;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using FindResult = Draritix.Producer.Windows.Forms.FindResult;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Draritix.Business.Check
{
    /// <summary>
    /// Runs the Business data layer's jobs that need no database: a row of a Business view, as the connection manager
    /// hands it to the view's factory (its field definitions and values), is read through the entity's typed properties;
    /// the view's primary key (by which the factory reads an inserted or updated row back) and natural key are those its
    /// generated fields name; the Office add-in library hides the ribbon's containers that have nothing left to click; the
    /// cost centres' list of a partition keeps that partition's; the explorer's search finds a view's rows; the Outlook
    /// add-in starts in the Office stand-in to where its utility stops. Prints each check and "N passed, N failed".
    /// </summary>
    public static class Program
    {
        private static int passed;
        private static int failed;

        [STAThread]
        public static int Main()
        {
            // A row of the VAT codes view, its columns in another order than the fields' and in lower case.
            var fields = new List<FieldDefinition>
            {
                new FieldDefinition("vce_name", "string", "varchar2"),
                new FieldDefinition("code", "string", "varchar2"),
                new FieldDefinition("vce_date_created", "datetime", "datetime"),
                new FieldDefinition("id", "string", "varchar2")
            };
            var created = new DateTime(2026, 3, 1, 12, 0, 0);
            var entity = DataContext.Current.BusVatCodesRFactory.CreateEntity(null, fields, new List<object> { "High rate", "H21", created, DBNull.Value });

            Check(entity.code == "H21" && entity.vce_name == "High rate", $"the row's texts are read by name: {entity.code}, {entity.vce_name}");
            Check(entity.vce_date_created == created, $"the creation date is read as a date: {entity.vce_date_created}");
            Check(entity.id == null && entity.vce_label == null, "a null value and a column the row lacks read as null");

            // The primary key, by which the factory reads an inserted or updated row back, and the natural key.
            var vatCodes = BusVatCodesRFields.Current;
            Check(vatCodes.PK?.FieldName == "ID" && vatCodes.NaturalKeyField?.FieldName == "CODE",
                  $"the primary key is ID and the natural key CODE: {vatCodes.PK?.FieldName}, {vatCodes.NaturalKeyField?.FieldName}");
            Check(vatCodes.NK.Select(field => field.FieldName).SequenceEqual(new[] { "CODE" }), "the natural key's columns are CODE alone");

            // A view whose generated fields are in another form (the periods), through its own factory.
            var period = DataContext.Current.BusGlPeriodsRFactory.CreateEntity(
                null, new List<FieldDefinition> { new FieldDefinition("gyr_code", "string", "varchar2") }, new List<object> { "2026" });
            Check(period.gyr_code == "2026" && BusGlPeriodsRFields.Current.PK?.FieldName == "ID",
                  $"a period's year code is read and its primary key is ID: {period.gyr_code}, {BusGlPeriodsRFields.Current.PK?.FieldName}");

            // The Office add-in library (013): after the privileges hid buttons, a menu or split button with nothing left
            // to click is hidden with it; a split button's enabled lead counts, a dynamic menu counts as itself.
            var factory = new RibbonFactory();
            var owner = GlobalState.ForAuto("Check", "ribbon");
            var staticMenu = factory.CreateRibbonMenu();
            staticMenu.Items.Add(Button(factory, false));
            staticMenu.Items.Add(Button(factory, false));
            var splitButton = factory.CreateRibbonSplitButton();
            splitButton.ButtonEnabled = false;
            splitButton.Items.Add(Button(factory, false));
            splitButton.Items.Add(Button(factory, true));
            var group = factory.CreateRibbonGroup();
            group.Items.Add(staticMenu);
            group.Items.Add(splitButton);
            int visible = OfficeUtility.MaintainVisibilityRibbonGroup(owner, null, group);
            Check(!staticMenu.Visible && splitButton.Visible && visible == 1,
                  $"a menu of hidden buttons is hidden, a split button with one visible item stays: {staticMenu.Visible}, {splitButton.Visible}, {visible}");

            splitButton.ButtonEnabled = true;
            splitButton.Items[1].Visible = false;
            var dynamicMenu = factory.CreateRibbonMenu();
            dynamicMenu.Dynamic = true;
            group.Items.Add(dynamicMenu);
            visible = OfficeUtility.MaintainVisibilityRibbonGroup(owner, null, group);
            Check(splitButton.Visible && dynamicMenu.Visible && visible == 2,
                  $"an enabled split button lead and a dynamic menu count: {splitButton.Visible}, {dynamicMenu.Visible}, {visible}");

            PartitionsCostCentresAreItsOwn();
            SearchFindsTheViewsRows();
            AddInStartsInTheHost();

            Console.WriteLine($"{passed} passed, {failed} failed");
            return failed == 0 ? 0 : 1;
        }

        /// <summary>
        /// The explorer's search over a tree of a Business view's rows (the VAT codes, as the view's factory reads them):
        /// natural keys holding the text, ignoring case, are found, an equal one first; each result names the view's node.
        /// The explorer's own tree waits for the utility, whose constructor stops at the hidden strings, so the search's
        /// rule is taken on its own, over a view's node with its rows.
        /// </summary>
        private static void SearchFindsTheViewsRows()
        {
            var owner = GlobalState.ForAuto("Check", "search");
            var fields = new List<FieldDefinition> { new FieldDefinition("code", "string", "varchar2"), new FieldDefinition("id", "string", "varchar2") };
            IEnumerable rows = new[] { "XH21", "L9", "H21" }
                .Select(code => DataContext.Current.BusVatCodesRFactory.CreateEntity(null, fields, new List<object> { code, "vce-" + code }))
                .ToList();
            var vatCodes = new NodeLoader("bus_ola_vce_list", "VAT codes", getDataFunc: _ => Task.FromResult(rows));

            List<FindResult> results = Draritix.Business.Windows.Forms.Utility.Find(owner, null, new[] { vatCodes }, "h21");

            Check(results.Select(result => result.ReferenceNaturalKey).SequenceEqual(new[] { "H21", "XH21" }) && results[0].Weight > results[1].Weight,
                  $"the codes holding the text are found, the equal one first: {string.Join(", ", results.Select(result => result.ReferenceNaturalKey + " " + result.Weight))}");
            Check(results[0].ReferenceTableShortKey == "vce" && (string)results[0].ReferenceKey == "vce-H21" && results[0].FunctionCode == "bus_ola_vce_list" && results[0].Explanation == "VAT codes",
                  $"a result names its row and the view's node: {results[0].ReferenceTableShortKey}, {results[0].ReferenceKey}, {results[0].FunctionCode}, {results[0].Explanation}");
            Check(Draritix.Business.Windows.Forms.Utility.Find(owner, null, new[] { vatCodes }, "B6").Count == 0, "a text that no code holds finds nothing");
        }

        /// <summary>
        /// The partition's summary hands its partition to the cost centres' list (035), whose query keeps that partition's
        /// cost centres.
        /// </summary>
        private static void PartitionsCostCentresAreItsOwn()
        {
            var fields = new List<FieldDefinition> { new FieldDefinition("ptn_code", "string", "varchar2"), new FieldDefinition("id", "string", "varchar2") };
            var partition = DataContext.Current.BusPartitionsRFactory.CreateEntity(null, fields, new List<object> { "P1", "ptn-P1" });

            QueryObject query = new Draritix.Business.Windows.Forms.CostCentreList().Convert(partition);

            string[] filters = query?.FilterGroups?.SelectMany(filterGroup => filterGroup.SimpleFilters).Select(filter => filter.Field.Name + "=" + filter.Value).ToArray() ?? new string[0];
            Check(filters.SequenceEqual(new[] { "CCE_PARTITION=P1" }), "the cost centres' list of a partition keeps that partition's: " + string.Join(", ", filters));
        }

        /// <summary>
        /// The Outlook add-in's start as Outlook runs it, in the Office stand-in: the host creates the add-in with its factory
        /// and its application, starts it, takes its ribbon and loads it; the ribbon's start (off the host's thread, with the
        /// null execution options its Load hands it) asks for the add-in's utility, whose constructor (062's UtilityBase)
        /// stops at the hidden strings; the utility's report of that stop meets the null options, and the start ends there,
        /// which the trace shows. The utility's start with options names the stop. The host then stops the add-in.
        /// </summary>
        private static void AddInStartsInTheHost()
        {
            var trace = new TraceLines();
            System.Diagnostics.Trace.Listeners.Add(trace);

            var application = new Outlook.Application("16.0.0.0");
            var addIn = new ThisAddIn(new Microsoft.Office.Tools.Outlook.Factory(), new OutlookServices(application));
            addIn.Start();

            var ribbons = (IRibbonExtension[])typeof(AddInBase).GetMethod("CreateRibbonObjects", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(addIn, null);
            Check(ribbons.Length == 1 && ribbons[0] is ActionsRibbon, "the add-in hands the host its ribbon: " + string.Join(", ", ribbons.Select(ribbon => ribbon.GetType().Name)));

            ((RibbonBase)ribbons[0]).OnLoad();

            string stop = null;
            DateTime end = DateTime.UtcNow.AddSeconds(120);
            while (stop == null && DateTime.UtcNow < end)
            {
                Thread.Sleep(100);
                stop = trace.Lines.FirstOrDefault(line => line.Contains("itgenube189"));
            }

            string message = stop?.Split(new[] { "\"Message\":\"" }, StringSplitOptions.None)[1].Split(new[] { "\\n" }, StringSplitOptions.None)[0];
            Console.WriteLine("The add-in's start ends at: " + message);
            Check(stop != null && stop.Contains("ApplicationUtility.GetCurrent") && !UtilityBaseCore.CurrentInitialized,
                  "the start ends where the utility is made (ApplicationUtility.GetCurrent), which it is not");

            var owner = GlobalState.ForAuto("Check", "utility");
            Exception utilityStop = null;
            try
            {
                ApplicationUtility.GetCurrent(owner, ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, "utility"));
            }
            catch (Exception ex)
            {
                utilityStop = ex;
            }

            Console.WriteLine("The utility's start stops at: " + utilityStop?.InnerException?.GetType().Name + ": " + utilityStop?.InnerException?.Message);
            Check(utilityStop?.GetMessageCode(owner, null, null) == "busuty051" && utilityStop.InnerException is NotSupportedException && utilityStop.InnerException.Message.StartsWith("EmbeddedStringReader"),
                  "the utility's constructor stops at the hidden strings (062's UtilityBase, EmbeddedStringReader): busuty051");

            addIn.Stop();
            Check(ActionsRibbon.StartupCancellationToken.IsCancellationRequested, "the add-in's stop cancels the ribbon's start");
        }

        /// <summary>
        /// The trace's lines, as the process's trace listeners get them.
        /// </summary>
        private sealed class TraceLines : System.Diagnostics.TraceListener
        {
            public readonly System.Collections.Concurrent.ConcurrentQueue<string> Lines = new System.Collections.Concurrent.ConcurrentQueue<string>();

            public override void Write(string message)
            {
            }

            public override void WriteLine(string message)
            {
                Lines.Enqueue(message);
            }
        }

        /// <summary>
        /// The host's services: its application.
        /// </summary>
        private sealed class OutlookServices : IServiceProvider
        {
            private readonly Outlook.Application application;

            public OutlookServices(Outlook.Application application)
            {
                this.application = application;
            }

            public object GetService(Type serviceType) => serviceType == typeof(Outlook.Application) ? application : null;
        }

        private static RibbonButton Button(RibbonFactory factory, bool visible)
        {
            var button = factory.CreateRibbonButton();
            button.Visible = visible;
            return button;
        }

        private static void Check(bool condition, string description)
        {
            Console.WriteLine((condition ? "passed: " : "FAILED: ") + description);

            if (condition)
            {
                passed++;
            }
            else
            {
                failed++;
            }
        }
    }
}
