/*
 * Supplies the explorer tree's callbacks: static loaders that give group images or image sets,
 * async report loaders that build a light-blue centred label titled with a translated group name,
 * and paired list and node loaders for persons and organizations. Each list loader builds an
 * ascending sort query and runs the factory's FetchMulti on the thread pool, using the form's
 * owner and executionOptions fields. The matching node loader then wraps the list object of the
 * node it is given in a summary control. Every loader takes a NodeLoader, but only the node
 * loaders read it.
 */
using Infragistics.Shared;
using Infragistics.Win.UltraWinDataSource;
using Draritix.Basics;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer.Data;
using System;
using System.Collections;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Draritix.Business.Windows.Forms
{
    public partial class ExplorerForm
        : Draritix.Windows.Forms.AdvancedForm
        , Draritix.Producer.Windows.Forms.IDocumentManager
    {
        /// <summary>
        /// Returns the resource image itself rather than an ImageSet, so it has no key and no
        /// deferred loading.
        /// </summary>
        private static Image GyrImageLoader()
        {
            return Properties.Resources.bus_gyr_32;
        }

        /// <summary>
        /// Ignores its NodeLoader and returns null in place of an ImageSet.
        /// </summary>
        private static Draritix.Producer.Windows.Forms.ImageSet NoImageSetLoader(Draritix.Producer.Windows.Forms.NodeLoader nl)
        {
            return null;
        }

        /// <summary>
        /// The key string matches the resource property name, and the lambda defers reading
        /// Properties.Resources until the ImageSet invokes it; the Gtn and Gte loaders below follow
        /// the same pattern.
        /// </summary>
        private static Draritix.Producer.Windows.Forms.ImageSet GpdImageSetLoader(Draritix.Producer.Windows.Forms.NodeLoader nl)
        {
            return new Draritix.Producer.Windows.Forms.ImageSet("bus_gpd_32", () => Properties.Resources.bus_gpd_32);
        }

        private static Draritix.Producer.Windows.Forms.ImageSet GtnImageSetLoader(Draritix.Producer.Windows.Forms.NodeLoader nl)
        {
            return new Draritix.Producer.Windows.Forms.ImageSet("bus_gtn_32", () => Properties.Resources.bus_gtn_32);
        }

        private static Draritix.Producer.Windows.Forms.ImageSet GteImageSetLoader(Draritix.Producer.Windows.Forms.NodeLoader nl)
        {
            return new Draritix.Producer.Windows.Forms.ImageSet("bus_gte_32", () => Properties.Resources.bus_gte_32);
        }

        /// <summary>
        /// Returns the partition's Label unchanged; a null partition throws NullReferenceException
        /// here.
        /// </summary>
        private static string PartitionLabel(Draritix.Data.Partition partition)
        {
            return partition.Label;
        }

        private async Task<Control> ReportGroup_ReportNodeLoaderAsync(Draritix.Producer.Windows.Forms.NodeLoader nl)
        {
            // Task.Yield hands an incomplete task back to the caller first; under the WinForms
            // synchronization context the rest resumes on the UI thread, so the Label is created
            // there.
            await Task.Yield();

            return new Label() { Text = DataContext.Current.Translations.bus_dashboard, BackColor = Color.LightBlue, TextAlign = ContentAlignment.MiddleCenter };
        }

        /// <summary>
        /// Same yield-then-label pattern as the dashboard loader; only the translation key differs,
        /// and the group loaders below repeat it.
        /// </summary>
        private async Task<Control>GeneralLedgerGroup_ReportNodeLoaderAsync(Draritix.Producer.Windows.Forms.NodeLoader nl)
        {
            await Task.Yield();

            return new Label() { Text = DataContext.Current.Translations.bus_general_ledger, BackColor = Color.LightBlue, TextAlign = ContentAlignment.MiddleCenter };
        }

        private async Task<Control> PersonGroup_ReportNodeLoaderAsync(Draritix.Producer.Windows.Forms.NodeLoader nl)
        {
            await Task.Yield();

            return new Label() { Text = DataContext.Current.Translations.bus_human_resource_management, BackColor = Color.LightBlue, TextAlign = ContentAlignment.MiddleCenter };
        }

        private async Task<Control> InventoryGroup_ReportNodeLoaderAsync(Draritix.Producer.Windows.Forms.NodeLoader nl)
        {
            await Task.Yield();

            return new Label() { Text = DataContext.Current.Translations.bus_inventory, BackColor = Color.LightBlue, TextAlign = ContentAlignment.MiddleCenter };
        }

        private async Task<Control> ManufacturingGroup_ReportNodeLoaderAsync(Draritix.Producer.Windows.Forms.NodeLoader nl)
        {
            await Task.Yield();

            return new Label() { Text = DataContext.Current.Translations.bus_manufacturing, BackColor = Color.LightBlue, TextAlign = ContentAlignment.MiddleCenter };
        }

        private async Task<Control> MarketingGroup_ReportNodeLoaderAsync(Draritix.Producer.Windows.Forms.NodeLoader nl)
        {
            await Task.Yield();

            return new Label() { Text = DataContext.Current.Translations.bus_marketing, BackColor = Color.LightBlue, TextAlign = ContentAlignment.MiddleCenter };
        }

        private async Task<Control> ProjectsGroup_ReportNodeLoaderAsync(Draritix.Producer.Windows.Forms.NodeLoader nl)
        {
            await Task.Yield();

            return new Label() { Text = DataContext.Current.Translations.bus_projects, BackColor = Color.LightBlue, TextAlign = ContentAlignment.MiddleCenter };
        }

        private async Task<Control> SalesGroup_ReportNodeLoaderAsync(Draritix.Producer.Windows.Forms.NodeLoader nl)
        {
            await Task.Yield();

            return new Label() { Text = DataContext.Current.Translations.bus_sales, BackColor = Color.LightBlue, TextAlign = ContentAlignment.MiddleCenter };
        }

        private async Task<System.Collections.IEnumerable> PersonGroup_ListLoaderAsync(Producer.Windows.Forms.NodeLoader nl)
        {
            // Sorts fetched persons by PersonIdentity in ascending order.
            Draritix.Data.QueryObject q = new Draritix.Data.QueryObject(ObtaRelProvider.BusPersonsR.BusPersonsR.Fields.PersonIdentity, Draritix.Data.SortOperator.Ascending);

            // Task.Run moves the blocking FetchMulti call off the UI thread; the await resumes on
            // the captured context, so the collection is returned there.
            Draritix.Business.Data.BusPersonsRCollection personsCollection = await Task.Run(() => DataContext.Current.BusPersonsRFactory.FetchMulti(this.owner, this.executionOptions, q, false, 50, true));

            return personsCollection;
        }

        /// <summary>
        /// Builds the detail control for one person node from the entity the tree already holds, so
        /// no further fetch happens here.
        /// </summary>
        private async Task<Control> PersonGroup_NodeLoaderAsync(Producer.Windows.Forms.NodeLoader nl)
        {
            await Task.Yield();

            PersonSummary ps = new PersonSummary();

            // The as cast yields null when ListObject is null or not a BusPersonsREntity, and that
            // null goes to SetDataSource as it is.
            Draritix.Business.Data.BusPersonsREntity entity = nl.Node.ListObject as Draritix.Business.Data.BusPersonsREntity;

            ps.SetDataSource(entity, null, null);
            return ps;
        }

        private async Task<System.Collections.IEnumerable> OrganizationGroup_ListLoaderAsync(Producer.Windows.Forms.NodeLoader nl)
        {
            // Organizations are ordered by OrganizationNumber in ascending order, with the other
            // FetchMulti arguments the same as for persons.
            Draritix.Data.QueryObject q = new Draritix.Data.QueryObject(ObtaRelProvider.BusOrganizationsR.BusOrganizationsR.Fields.OrganizationNumber, Draritix.Data.SortOperator.Ascending);

            Draritix.Business.Data.BusOrganizationsRCollection coll = await Task.Run(() => DataContext.Current.BusOrganizationsRFactory.FetchMulti(this.owner, this.executionOptions, q, false, 50, true));

            return coll;
        }

        private async Task<Control> OrganizationGroup_NodeLoaderAsync(Producer.Windows.Forms.NodeLoader nl)
        {
            await Task.Yield();

            OrganizationSummary os = new OrganizationSummary();

            // As with persons, a ListObject of another type gives a null entity rather than an
            // exception.
            Draritix.Business.Data.BusOrganizationsREntity entity = nl.Node.ListObject as Draritix.Business.Data.BusOrganizationsREntity;

            os.SetDataSource(entity, null, null);
            return os;
        }
    }
}
