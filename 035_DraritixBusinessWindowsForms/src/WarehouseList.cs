using System.Collections.Generic;

using Draritix.Data;
using Draritix.Business.Data;
using Draritix.Basics;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms;

/// <summary>
/// Sortable list of warehouses; the rows are read-only, so there is no add or edit form.
/// </summary>
public class WarehouseList : ListBase<BusWarehousesRCollection, BusWarehousesREntity, BusWarehousesRFactory, BusWarehousesRFields, BusWarehousesRRelations, BusWarehousesREntityInformation>
{
    /// <summary>
    /// List of columns to be shown.
    /// </summary>
    /// <returns>Column definitions.</returns>
    protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
    {
        // Columns appear in the order added: partition (when shown), code, name. Unlike VAT codes
        // there is no creation date column.
        var toReturn =
            new DisplayColumnDefinitionCollection();

        // The partition column is only shown when more than one partition is selected; otherwise
        // the list starts with the code.
        if (CacheManager.Current.HasMultiplePartitionsSelected)
        {
            toReturn.Add(
                owner, executionOptions,
                BusWarehousesRFields.Current.whe_partition
            );
        }

        toReturn.Add(
            owner, executionOptions,
            BusWarehousesRFields.Current.whe_code
        );

        toReturn.Add(
            owner, executionOptions,
            BusWarehousesRFields.Current.whe_name
        );

        return toReturn;
    }

    public override string HelpTopic
    {
        get { return null; }
    }

    /// <summary>
    /// Create a form in summary display.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Summary form.</returns>
    protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new WarehouseSummaryForm(owner, executionOptions);
    }

    /// <summary>
    /// Create a form in add information display.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns><b>null</b> since the entity is read-only.</returns>
    protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Returning null means the list offers no add or edit form.
        return null;
    }

    /// <summary>
    /// Default sort order.
    /// </summary>
    public override QueryObject DefaultQueryObject
    {
        get
        {
            // A fresh query object is returned on every read, so changes to it do not carry over
            // to later lists.
            var qo = new QueryObject();

            // The default order is by id.
            qo.AddSort(owner, executionOptions, BusWarehousesRFields.Current.id);

            return qo;
        }
    }
}
