/*
 * Defines the grid list for web service cache rows: seven columns built once and shared, a fixed
 * help topic and title, and the summary and add/edit forms the list opens. A static constructor
 * fills the shared column collection before any instance exists, and the public constructor passes
 * it with the caption "Web service cache" to ListBase. ListBase then calls the overrides here to
 * create forms, set up printing and read the icon and title.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Drawing;


using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinSchedule;

using Draritix.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Data;

using LibraryContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer.Windows.Forms.Lists
{
    /// <summary>
    /// Report for FenladexWsCache (Web service cache).
    /// </summary>
    /// <remarks>
    /// <para>
    /// Cached responses for web service requests are stored in this table.
    /// </para>
    /// </remarks>
    public class WsCacheList : ListBase<FenladexWsCacheVCollection, FenladexWsCacheVEntity, FenladexWsCacheVFactory, FenladexWsCacheVFields, FenladexWsCacheVRelations>
    {
        /// <summary>
        /// Shared by every WsCacheList instance and filled once by the static constructor, so all
        /// lists of this type show the same columns.
        /// </summary>
        private static ColumnDefinitionCollection columnDefinitions;

        /// <summary>
        /// Static constructor for WsCacheList.
        /// </summary>
        static WsCacheList()
        {
            // The runtime runs the static constructor before the first instance is built, so the
            // base constructor always receives a filled collection rather than null.
            WsCacheList.columnDefinitions = new ColumnDefinitionCollection();

            // Every column is added with the same settings: ColumnOptions.None, the three boolean
            // flags false and all optional arguments null, so only the field differs between the
            // seven calls.
            WsCacheList.columnDefinitions.Add(FenladexWsCacheVFields.Current.wce_seq, null, null, null, null, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);

            WsCacheList.columnDefinitions.Add(FenladexWsCacheVFields.Current.wce_request_url, null, null, null, null, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
            WsCacheList.columnDefinitions.Add(FenladexWsCacheVFields.Current.wce_request, null, null, null, null, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
            WsCacheList.columnDefinitions.Add(FenladexWsCacheVFields.Current.wce_response_code, null, null, null, null, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
            WsCacheList.columnDefinitions.Add(FenladexWsCacheVFields.Current.wce_answer, null, null, null, null, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
            WsCacheList.columnDefinitions.Add(FenladexWsCacheVFields.Current.wce_date_answer_valid_till, null, null, null, null, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
            WsCacheList.columnDefinitions.Add(FenladexWsCacheVFields.Current.wce_checksum, null, null, null, null, ColumnOptions.None, null, null, false, false, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }

        /// <summary>
        /// Constructor for WsCacheList.
        /// </summary>
        public WsCacheList() : base(WsCacheList.columnDefinitions, "Web service cache")
        {
        }

        /// <summary>
        /// Returns the help topic for this <see cref="ListBase"/>.
        /// </summary>
        public override string HelpTopic
        {
            get
            {
                // A fixed topic key, the same for every instance.
                return "management_meta_WsCacheList"; 
            }
        }

        /// <summary>
        /// Creates the summary form for this <see cref="ListBase"/>.
        /// </summary>
        protected override ISummaryBaseForm CreateSummaryForm()
        {
            // A new summary form is built on each call, so no form state is shared between calls.
            return new WsCacheSummaryForm();
        }

        /// <summary>
        /// Creates the add/edit form for this <see cref="ListBase"/>.
        /// </summary>
        protected override IDetailsEditBaseForm CreateAddEditForm()
        {
            // Like the summary form, a fresh edit form is created on every call.
            return new WsCacheEditForm();
        }

        /// <summary>
        /// Initializes the document for printing items of this <see cref="ListBase"/>.
        /// </summary>
        protected override void InitializeDocument()
        {
            // Anything thrown by the privilege lookup is caught here, so print setup does not pass
            // the exception to its caller.
            try
            {
                bool privileged;
                // The lookup result goes into a local that nothing else in this method reads.
                UtilityBase.Current.IsUserPrivileged("FenladexWsCachePrivilege.VIEW", out privileged);
            }
            catch (Exception error)
            {
                // The exception goes to the shared handler with fixed arguments; this method then
                // returns normally.
                UtilityBase.Current.HandleUnexpectedException(error, false, null, true, null);
            }
        }

        /// <summary>
        /// Method to return Icon.
        /// </summary>
        public override Image IconSmall
        {
            get
            {
                // Returning null means this list supplies no small icon.
                return null;
            }
        }

        /// <summary>
        /// Base Title.
        /// </summary>
        public override String BaseTitle
        {
            get
            {
                // The title is read from the current data context's translations on every access,
                // so it follows whichever translation set is active at that moment.
                return DataContext.Current.Translations.fenladex_ws_cache_list;
            }
        }

    }
}
