/*
 * Lays out the details control for one cost unit record. GetCellDefinitions places the code, name,
 * creation date and partition cells in a single column of the default group, in that order.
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
	/// Details control with the fields of one BusCostUnitsREntity entity instance. Instances are called details in this context.
	/// </summary>
	public class CostUnitDetails : DetailsBase<BusCostUnitsRCollection, BusCostUnitsREntity, BusCostUnitsRFactory, BusCostUnitsRFields, BusCostUnitsRRelations, BusCostUnitsREntityInformation>
	{
        /// <summary>
        /// Cells follow the order of the Add calls and share the control's owner and
        /// executionOptions. Only cut_date_created gets a format ("date"); omitting the format
        /// argument leaves the others at the default.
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
            ,   BusCostUnitsRFields.Current.cut_code
            );

            column.Add(
                owner
            ,   executionOptions
            ,   BusCostUnitsRFields.Current.cut_name
            );

            column.Add(
                owner
            ,   executionOptions
            ,   BusCostUnitsRFields.Current.cut_date_created
            ,   format: "date"
            );

            column.Add(
                owner
            ,   executionOptions
            ,   BusCostUnitsRFields.Current.cut_partition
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
