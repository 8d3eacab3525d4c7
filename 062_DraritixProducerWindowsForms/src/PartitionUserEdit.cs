/*
 * Detail editor for partition-user rows, built the same way as the partition editor. A static
 * constructor fills one shared cell definition collection with a single default-group column:
 * partition number and user code, both picked from lists, plus documentation. Each instance passes
 * that collection and the name "FenladexPartitionUsersV" to the base constructor. It fixes the
 * help topic, clears the small icon and returns null for a null data item or after a handled
 * conversion exception.
 */
using System;
using System.Drawing;

using System.Windows.Forms;
using Draritix.Producer.Data;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    public class PartitionUserEdit : DetailsEditBase<FenladexPartitionUsersVCollection, FenladexPartitionUsersVEntity, FenladexPartitionUsersVFactory, FenladexPartitionUsersVFields, FenladexPartitionUsersVRelations>
    {
        #region Static Fields

        /// <summary>
        /// Static, so every PartitionUserEdit instance shares one definition set, filled once by
        /// the static constructor.
        /// </summary>
        private static DetailsEditCellDefinitionCollection cellDefinitions =
            new DetailsEditCellDefinitionCollection();

        #endregion

        #region Constructors

        static PartitionUserEdit()
        {
			DetailsEditColumnDefinition column = cellDefinitions.DefaultGroup.Add();

			// The partition number is chosen from a picklist backed by the partitions factory,
			// built with the ptn_label and ptn_partition_number fields.
			column.Add(FenladexPartitionUsersVFields.Current.ptn_partition_number, null, null, null, DetailsEditFieldOptions.None, null, null, null, null, null, null, true, null, new PicklistOptions(DataContext.Current.FenladexPartitionsVFactory, FenladexPartitionsVFields.Current.ptn_label, FenladexPartitionsVFields.Current.ptn_partition_number, null, null, null, null, null));
			// The user code is chosen from a picklist backed by the user picklist factory, built
			// with the usr_label and usr_code fields.
			column.Add(FenladexPartitionUsersVFields.Current.usr_code, null, null, null, DetailsEditFieldOptions.None, null, null, null, null, null, null, true, null, new PicklistOptions(DataContext.Current.FenladexUsrPicklistRFactory, FenladexUsrPicklistRFields.Current.usr_label, FenladexUsrPicklistRFields.Current.usr_code, null, null, null, null, null));
			// Documentation is a plain field with no picklist.
			column.Add(FenladexPartitionUsersVFields.Current.pur_documentation, null, null, null, DetailsEditFieldOptions.None, null, null, null, null, null, null, true, null, null);
        }

        public PartitionUserEdit()
            : base(cellDefinitions, "FenladexPartitionUsersV")
        {
        }

        #endregion

        #region Public Properties

        public override string HelpTopic
        {
            get
            {
                return "IntegrationPartion.html";
            }
        }

        #endregion

        #region Protected Methods

        protected override FilterObject ConvertDataItemToEntity(object dataItem)
        {
            try
            {
                // A null data item returns null without calling the base conversion.
                if (dataItem == null)
                {
                    return null;
                }
                else
                {
                    return base.ConvertDataItemToEntity(dataItem);
                }
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }

            // Reached only after a handled exception, so null is returned just as for a null item.
            return null;
        }

        #endregion

        #region DataSourceUserControl Members

        protected override void InitializeDocument()
        {
            try
            {
				bool b;

				bool isUserPrivileged = UtilityBase.Current.IsUserPrivileged("FenladexPartitionsVChange", out b);
            }
            catch (Exception ex)
            {
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        }

        #endregion

        /// <summary>
        /// Gets the small icon.
        /// </summary>
        /// <value>The small icon.</value>
        public override Image IconSmall
        {
            get
            {
                // Replaces the base class's new_16 resource with null; the medium and large icons
                // are inherited.
                return null;
            }
        }



    }
}
