/*
 * Lays out the details control for one article record. GetCellDefinitions puts four cells in a
 * single column of the default group, in this order: code, description, creation date and
 * partition. HelpTopic supplies no topic.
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
	/// Details control with the fields of one BusArticlesREntity entity instance. Instances are called details in this context.
	/// </summary>
	public class ArticleDetails : DetailsBase<BusArticlesRCollection, BusArticlesREntity, BusArticlesRFactory, BusArticlesRFields, BusArticlesRRelations, BusArticlesREntityInformation>
	{
        /// <summary>
        /// Cells appear in the order of the Add calls. Every cell uses the owner and
        /// executionOptions the control already holds. Only the creation date gets a format
        /// ("date"); the other three cells take the default by leaving the format argument out.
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
            ,   BusArticlesRFields.Current.ate_code
            );

            column.Add(
                owner
            ,   executionOptions
            ,   BusArticlesRFields.Current.ate_description
            );

            column.Add(
                owner
            ,   executionOptions
            ,   BusArticlesRFields.Current.ate_date_created
            ,   format: "date"
            );

            column.Add(
                owner
            ,   executionOptions
            ,   BusArticlesRFields.Current.ate_partition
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
