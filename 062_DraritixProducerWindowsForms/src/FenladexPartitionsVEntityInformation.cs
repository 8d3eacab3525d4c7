/*
 * Describes the partition entity to the Windows Forms layer: details and list function names,
 * partition icons in three sizes, and edit and summary form factories. It sets no defaults for new
 * entities and builds no similar-entity query, so those members are inherited from
 * EntityInformation.
 */
using System.Drawing;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Procedural;
using Draritix.Producer.Data;
using Draritix.Producer.Query.Asynchronous;

namespace Draritix.Producer.Windows.Forms;

public class FenladexPartitionsVEntityInformation
    : EntityInformation<FenladexPartitionsVEntity>
{
    public override string DetailsFunction
    {
        get { return "fenladex_partition_details"; }
    }

    public override string ListFunction
    {
        get { return "fenladex_partition_list"; }
    }

    /// <summary>
    /// The icon getters ignore owner and executionOptions and return the partition resource whose
    /// suffix (16, 32 or 64) matches the size.
    /// </summary>
    public override Image GetIconSmallSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.partition_16;
    }

    public override Image GetIconMediumSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.partition_32;
    }

    public override Image GetIconLargeSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.partition_64;
    }

    /// <summary>
    /// Returns a new form object each time; neither factory caches or reuses an instance.
    /// </summary>
    public override IDetailsEditBaseForm CreateEditForm(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new PartitionEditForm();
    }

    public override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new PartitionSummaryForm();
    }
}
