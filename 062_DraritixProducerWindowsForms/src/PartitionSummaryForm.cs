/*
 * Closes SummaryBaseForm over the partition view types with PartitionSummary as the hosted
 * control, so the base constructor creates a PartitionSummary. This class's own constructor adds
 * nothing; all layout, binding and closing behaviour comes from the base.
 */
using System.Windows.Forms;

using Draritix.Data.Exceptions;
using Draritix.Data.Types.Validators;
using Draritix.Data.Types;

using Draritix.Presentation;

using Draritix.Producer.Data;
using Draritix.Producer.Data.FactoryClasses;
using Draritix.Producer.Windows.Forms.Details;

using Draritix.Producer.Windows.Forms.Lists;

namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// Summary for PartitionSummaryForm
	/// </summary>
	public class PartitionSummaryForm : 
		SummaryBaseForm
			<FenladexPartitionsVCollection, FenladexPartitionsVEntity, FenladexPartitionsVFactory, FenladexPartitionsVFields, FenladexPartitionsVRelations, PartitionSummary>
	{
		public PartitionSummaryForm()
		{
		}
	}
}
