/*
 * Detail editor for partition rows. A static constructor fills one shared cell definition
 * collection once per type, putting partition number, description and documentation into a single
 * column of the default group. Each instance passes that collection and the name
 * "FenladexPartitionsVChange" to the base constructor. It fixes the help topic, clears the small
 * icon and guards data-item conversion against null input and exceptions.
 */
using System;
using System.Drawing;

using System.Windows.Forms;
using Draritix.Producer.Data;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    public class PartitionEdit : DetailsEditBase<FenladexPartitionsVCollection, FenladexPartitionsVEntity, FenladexPartitionsVFactory, FenladexPartitionsVFields, FenladexPartitionsVRelations>
    {
        #region Static Fields

        /// <summary>
        /// Static, so every PartitionEdit instance shares the same definitions.
        /// </summary>
        private static DetailsEditCellDefinitionCollection cellDefinitions =
            new DetailsEditCellDefinitionCollection();

        #endregion

        #region Constructors

        static PartitionEdit()
        {
			// Adds one column to the default group; the three fields below all go into it, in this
			// order.
			DetailsEditColumnDefinition column = cellDefinitions.DefaultGroup.Add();

			// Each field uses DetailsEditFieldOptions.None and no picklist.
			column.Add(FenladexPartitionsVFields.Current.ptn_partition_number, null, null, null, DetailsEditFieldOptions.None, null, null, null, null, null, null, true, null, null);
			column.Add(FenladexPartitionsVFields.Current.ptn_description, null, null, null, DetailsEditFieldOptions.None, null, null, null, null, null, null, true, null, null);
			column.Add(FenladexPartitionsVFields.Current.ptn_documentation, null, null, null, DetailsEditFieldOptions.None, null, null, null, null, null, null, true, null, null);
        }

        public PartitionEdit()
            : base(cellDefinitions, "FenladexPartitionsVChange")
        {
        }

        #endregion

        #region Public Properties

        public override string HelpTopic
        {
            get
            {
                return "IntegrationSession.html";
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

            // Reached only after a handled exception, so the caller gets null just as for a null
            // item.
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
