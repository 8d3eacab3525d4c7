/*
 * Lays out the details control for one cost centre record. GetCellDefinitions builds one column in
 * the default group holding the code, name, creation date and partition cells in that order.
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
	/// Details control with the fields of one BusCostCentresREntity entity instance. Instances are called details in this context.
	/// </summary>
	public class CostCentreDetails : DetailsBase<BusCostCentresRCollection, BusCostCentresREntity, BusCostCentresRFactory, BusCostCentresRFields, BusCostCentresRRelations, BusCostCentresREntityInformation>
	{
        /// <summary>
        /// Cells are shown top to bottom in the order of the Add calls, all using the owner and
        /// executionOptions of this control. cce_date_created is the only cell with an explicit
        /// format, "date"; the rest use the default.
        /// </summary>
        protected override DetailsCellDefinitionCollection GetCellDefinitions()
        {
            DetailsCellDefinitionCollection
                cellDefinitions
                    = new DetailsCellDefinitionCollection(owner, executionOptions);

            DetailsColumnDefinition
                column
                    = cellDefinitions.DefaultGroup.Add(owner, executionOptions);

            column.Add(
                owner
            ,   executionOptions
            ,   BusCostCentresRFields.Current.cce_code
            );

            column.Add(
                owner
            ,   executionOptions
            ,   BusCostCentresRFields.Current.cce_name
            );

            column.Add(
                owner
            ,   executionOptions
            ,   BusCostCentresRFields.Current.cce_date_created
            ,   format: "date"
            );

            column.Add(
                owner
            ,   executionOptions
            ,   BusCostCentresRFields.Current.cce_partition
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
