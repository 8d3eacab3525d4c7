/*
 * Specializes SearchBase into a lookup over the local data dictionary. A static registry of three
 * search panels (application, table and table column) is built once and handed to every instance.
 * Data binding is forwarded to the base, with exceptions routed to the application handler. The
 * title comes from the current translations.
 */
using System;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Control for searching (lookup) data from the local data dictionary.
    /// </summary>
    public class Search : SearchBase
    {
        /// <summary>
        /// Shared by all instances of Search. The static constructor fills it once, before any
        /// instance is built.
        /// </summary>
        private static SearchPanelDefinitionCollection searchPanels;

        static Search()
        {
            searchPanels = new SearchPanelDefinitionCollection();

            // The same null and true arguments are passed for each of the three panel types.
            searchPanels.Add<ApplicationSearch>    (null, true);
            searchPanels.Add<TableSearch>          (null, true);
            searchPanels.Add<TableColumnSearch>    (null, true);
        }

        public Search()
            : base(searchPanels, UtilityBase.Current.ApplicationName)
        {
        }

        public override void SetDataSource(
            FilterObject customFilter = null,
            string selectedReferenceTable = null,
            string selectedReferenceNaturalKey = null,
            string[] allowedTableReferences = null,
            System.Collections.Generic.Dictionary <string, object> arguments = null)
        {
            try
            {
                base.SetDataSource(
                    customFilter, 
                    selectedReferenceTable,
                    selectedReferenceNaturalKey,
                    allowedTableReferences,
                    arguments);
            }
            catch (Exception x)
            {
                // Exceptions from the base binding go to the application handler instead of
                // propagating to the caller.
                bool displayed = UtilityBase.Current.HandleUnexpectedException(x, true, null, false, "");
            }
        }

        public override string Title
        {
            get
            {
                return DataContext.Current.Translations.fenladex_header_search_for;
            }
        }
    }
}
