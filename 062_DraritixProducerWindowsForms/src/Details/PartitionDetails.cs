using System;
using System.Windows.Forms;
using System.Drawing;

using Draritix.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Explorer.Properties;
using Draritix.Producer.Windows;

using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms.Details
{
    /// <summary>
    /// Implementation of the DetailsBase for the PartitionEntity entity.
    /// </summary>
    public class PartitionDetails : DetailsBase<FenladexPartitionsVCollection, FenladexPartitionsVEntity, FenladexPartitionsVFactory, FenladexPartitionsVFields, FenladexPartitionsVRelations>
    {

        #region Class Member Declarations

        private static DetailsCellDefinitionCollection cellDefinitions;

        #endregion //Class Member Declarations

        #region Class Constructor

        static PartitionDetails() {

          // Shared across instances and built once, before the first PartitionDetails is created.
          cellDefinitions = new DetailsCellDefinitionCollection();

          DetailsColumnDefinition BaseGroup = cellDefinitions.DefaultGroup.Add();
          // The three fields all carry the KeyCell option and are shown in the order they are
          // added: number, description, documentation.
          DetailsFieldDefinition ptn_partition_number = BaseGroup.Add(FenladexPartitionsVFields.Current.ptn_partition_number, null, null, DetailsFieldOptions.KeyCell, null, null, null, null);
          DetailsFieldDefinition ptn_description = BaseGroup.Add(FenladexPartitionsVFields.Current.ptn_description, null, null, DetailsFieldOptions.KeyCell, null, null, null, null);
          DetailsFieldDefinition ptn_documentation = BaseGroup.Add(FenladexPartitionsVFields.Current.ptn_documentation, null, null, DetailsFieldOptions.KeyCell, null, null, null, null);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public PartitionDetails() : base(cellDefinitions, "Draritix.Producer.Windows.Forms.Details.PartitionDetails") {
        }

        #endregion //Class Constructor

        #region Overridden Methods and Properties
        /// <summary>
        /// Gets the HelpTopic for this form.
        /// </summary>
        /// <value>HTML help topic for the details form.</value>
        public override string HelpTopic
        {
            // The name of the help page that this panel links to.
            get { return "View_Partition_Description.html"; }
        }

        /// <summary>
        /// Creates a new edit form for this details form.
        /// </summary>
        /// <returns>An edit form.</returns>
        protected override IDetailsEditBaseForm CreateEditForm()
        {
            return new PartitionEditForm();
        }

        /// <summary>
        /// Creates a new summary form for this details form.
        /// </summary>
        /// <returns>A summary form.</returns>
        protected override ISummaryBaseForm CreateSummaryForm()
        {
            return new PartitionSummaryForm();
        }

        /// <summary>
        /// Initializes the document.
        /// </summary>
        protected override void InitializeDocument()
        {
            try
            {
              bool webAccess = false;
              // The result and the webAccess flag are never read, so the check has no effect on
              // what the panel shows.
              bool priviliged = UtilityBase.Current.IsUserPrivileged("Draritix.Producer.Windows.Forms.Details.PartitionDetails", out webAccess);
            }
            catch (Exception ex)
            {
              // Exceptions are passed to the shared handler and then swallowed, so opening the
              // panel continues. The handler's result is not used.
              bool l2Handled = UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        /// <summary>
        /// Gets the icon for this form.
        /// </summary>
        /// <value>Icon for the details form.</value>
        public override Image IconSmall
        {
            get
            {
                // This panel has no small icon.
                return null;
            }
        }
        #endregion //Overridden Properties
  }

}
