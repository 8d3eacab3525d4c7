/*
 * Configures a list screen for view records on top of the generic ListBase, which is parameterized
 * with the collection, entity, factory, fields and relations types it works with. It passes the
 * shared column set and the name "ViewList" to the base constructor. It answers the base's hooks
 * with a help topic key, an icon, a translated title, and new summary and edit forms.
 */
using System;
using System.CodeDom.Compiler;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Forms;
using Draritix.Producer.Windows.Forms.Integration;
using Draritix.Producer.Windows.Forms.Properties;
using Draritix.Windows.Forms.DataGridViewColumns;

namespace Draritix.Producer.Windows.Forms.Lists
{
    public partial class ViewList : ListBase<FenladexViewsVCollection, FenladexViewsVEntity, FenladexViewsVFactory, FenladexViewsVFields, FenladexViewsVRelations>
    {
        /// <summary>
        /// The static constructor in the designer part runs before any instance constructor, so
        /// columnDefinitions is already filled when it reaches the base; every instance shares that
        /// one collection.
        /// </summary>
        public ViewList()
            : base(columnDefinitions, "ViewList")
        {
        }

        public override string HelpTopic
        {
            get { return "General.Views"; }
        }

        /// <summary>
        /// Create new 'SummaryForm'.
        /// </summary>
        /// <returns>Newly created 'SummaryForm'.</returns>
        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return new ViewSummaryForm();
        }

        /// <summary>
        /// Create new 'DetailsEditForm'.
        /// </summary>
        /// <returns>Newly created 'DetailsEditForm'.</returns>
        protected override IDetailsEditBaseForm CreateAddEditForm()
        {
            return new ViewEditForm();
        }

        protected override void InitializeDocument()
        {
            try
            {
                bool isPrivileged;
                bool canBeGranted = UtilityBase.Current.IsUserPrivileged(Settings.Default.PriaGranter, out isPrivileged);
            }
            catch (Exception x)
            {
                // Any exception from the privilege check goes to the shared handler instead of
                // escaping InitializeDocument.
                UtilityBase.Current.HandleUnexpectedException(x);
            }
        }

        public override Image IconSmall
        {
            get
            {
                return Resources.folder_frm_viw_all;
            }
        }

        public override string BaseTitle
        {
            get
            {
                return DataContext.Current.Translations.fenladex_database_views;
            }
        }
    }
}
