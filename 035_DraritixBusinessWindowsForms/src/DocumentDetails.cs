/*
 * Lays out the details control for one document record. GetCellDefinitions puts five cells in one
 * column of the default group: code, label, creation date, contents and partition, in that order.
 * HelpTopic supplies no topic.
 */
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinDataSource;
using System.Drawing.Design;
using System.Windows.Forms;
using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Business.Data;

namespace Draritix.Business.Windows.Forms
{
	/// <summary>
	/// Details control with the fields of one BusDocumentsREntity entity instance. Instances are called details in this context.
	/// </summary>
	public class DocumentDetails : DetailsBase<BusDocumentsRCollection, BusDocumentsREntity, BusDocumentsRFactory, BusDocumentsRFields, BusDocumentsRRelations, BusDocumentsREntityInformation>
	{
        /// <summary>
        /// Cells follow the order of the Add calls and share the control's owner and
        /// executionOptions. Two cells carry a format: dct_date_created uses "date" and
        /// dct_contents uses "file". The code, label and partition cells use the default.
        /// </summary>
        protected override DetailsCellDefinitionCollection GetCellDefinitions()
        {
            DetailsCellDefinitionCollection
                cellDefinitions
                    = new DetailsCellDefinitionCollection(owner, executionOptions);

            DetailsColumnDefinition
                column
                    = cellDefinitions.DefaultGroup.Add(owner, executionOptions);

            // The field is named code, without the dct_ prefix that the other document fields
            // carry.
            column.Add(
                owner
            ,   executionOptions
            ,   BusDocumentsRFields.Current.code
            );

            column.Add(
                owner
            ,   executionOptions
            ,   BusDocumentsRFields.Current.dct_label
            );

            column.Add(
                owner
            ,   executionOptions
            ,   BusDocumentsRFields.Current.dct_date_created
            ,   format: "date"
            );

            // This cell is the only one in these details controls with the "file" format.
            column.Add(
                owner
            ,   executionOptions
            ,   BusDocumentsRFields.Current.dct_contents
            ,   format: "file"
            );

            column.Add(
                owner
            ,   executionOptions
            ,   BusDocumentsRFields.Current.dct_partition
            );

            return cellDefinitions;
        }

        /// <summary>
        /// Returns null for every instance, so this control names no help topic.
        /// </summary>
        public override string HelpTopic
        {
            get { return null; }
        }

	}

}
