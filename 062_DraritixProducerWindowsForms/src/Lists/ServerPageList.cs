using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Draritix.Producer.Data;
using System.Drawing;
using Draritix.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms.Lists
{
    /// <summary>
    /// List page for ServerPage entities.
    /// </summary>
    public class ServerPageList : ListBase<FenladexServerPagesVCollection, FenladexServerPagesVEntity, FenladexServerPagesVFactory, FenladexServerPagesVFields, FenladexServerPagesVRelations>
    {
        /// <summary>
        /// Built once in the static constructor and shared by every ServerPageList instance, so any
        /// change to it affects all open lists.
        /// </summary>
        private static ColumnDefinitionCollection columnDefinitions;

        static ServerPageList()
        {
            columnDefinitions = new ColumnDefinitionCollection();
            // The five columns are added with the same options; only the field differs between
            // these calls.
            columnDefinitions.Add(FenladexServerPagesVFields.Current.apn_code, default(Nullable<int>), (int)ColumnOptions.None, default(Nullable<bool>), true, true, true, default(Nullable<bool>));
            columnDefinitions.Add(FenladexServerPagesVFields.Current.spe_code, default(Nullable<int>), (int)ColumnOptions.None, default(Nullable<bool>), true, true, true, default(Nullable<bool>));
            columnDefinitions.Add(FenladexServerPagesVFields.Current.spe_description, default(Nullable<int>), (int)ColumnOptions.None, default(Nullable<bool>), true, true, true, default(Nullable<bool>));
            columnDefinitions.Add(FenladexServerPagesVFields.Current.spe_specification, default(Nullable<int>), (int)ColumnOptions.None, default(Nullable<bool>), true, true, true, default(Nullable<bool>));
            columnDefinitions.Add(FenladexServerPagesVFields.Current.spe_documentation, default(Nullable<int>), (int)ColumnOptions.None, default(Nullable<bool>), true, true, true, default(Nullable<bool>));
        }

        /// <summary>
        /// Initializes a new instance of the ServerPageList class.
        /// </summary>
        public ServerPageList() : base(columnDefinitions, Resources.ServerPageList_TabPageOrContextMenuKey)
        {
        }

        /// <summary>Property Grid help topic from the register.</summary>        
        public override string HelpTopic
        {
            get
            {
                return "Draritix.index2.htm#SoftwareProducerUserListServerPage.htm";
            }
        }

        /// <summary>
        /// Each call returns a new form, so no state carries over from an earlier summary.
        /// </summary>
        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return new ServerPageSummaryForm();
        }

        /// <summary>
        /// A new edit form is created per call, used for both adding and editing.
        /// </summary>
        protected override IDetailsEditBaseForm CreateAddEditForm()
        {
            return new ServerPageEditForm();
        }

        /// <summary>
        /// Initializes the document if needed.
        /// </summary>
        protected override void InitializeDocument()
        {
            try
            {
                // first check for permission
                bool hasAdd = false;
                // The check passes the privilege code as a literal, so it has to match the code
                // stored for server pages exactly.
                UtilityBase.Current.IsUserPrivileged("ITGN_SERVER_PAGES_A", out hasAdd);
            }
            catch (System.Exception exc)
            {
                // The exception is handled here and not rethrown, so a failed check does not stop
                // the list from opening.
                UtilityBase.Current.HandleUnexpectedException(exc, false, null);
            }
        }

        /// <summary>
        /// Returns the image to show in SQL Server Management Studio to represent the type.
        /// </summary>
        /// <value>The icon.</value>
        public override System.Drawing.Image IconSmall
        {
            get
            {
                // No image is supplied for this type.
                return null;
            }
        }

        /// <summary>
        /// Specifies the base title to show in the tab.
        /// </summary>
        /// <value>The base title.</value>
        public override string BaseTitle
        {
            get
            {
                // The title is read from the translations on every get, so it follows the current
                // data context.
                return DataContext.Current.Translations.fenladex_server_pages;
            }
        }
    }
}
