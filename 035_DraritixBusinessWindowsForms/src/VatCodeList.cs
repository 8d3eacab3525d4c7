using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms;

/// <summary>
/// Sortable list of VAT codes; the rows are read-only, so there is no add or edit form.
/// </summary>
public class VatCodeList : ListBase<BusVatCodesRCollection, BusVatCodesREntity, BusVatCodesRFactory, BusVatCodesRFields, BusVatCodesRRelations, BusVatCodesREntityInformation>
{
    /// <summary>
    /// List of columns to be shown.
    /// </summary>
    /// <returns>Column definitions.</returns>
    protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
    {
        // Columns appear in the order they are added: partition (when shown), code, name, then
        // creation date.
        var toReturn =
            new DisplayColumnDefinitionCollection();

        // The partition column is only added when the cache reports more than one partition
        // selected, so with a single partition the list starts with the code.
        if (CacheManager.Current.HasMultiplePartitionsSelected)
        {
            toReturn.Add(
                owner, executionOptions,
                BusVatCodesRFields.Current.vce_partition
            );
        }

        toReturn.Add(
            owner, executionOptions,
            BusVatCodesRFields.Current.vce_code
        );

        toReturn.Add(
            owner, executionOptions,
            BusVatCodesRFields.Current.vce_name
        );

        toReturn.Add(
            owner, executionOptions,
            BusVatCodesRFields.Current.vce_date_created,
            null, null,
            "date"
        );

        return toReturn;
    }

    /// <summary>
    /// No help topic is linked to this list.
    /// </summary>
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
        return new VatCodeSummaryForm(owner, executionOptions);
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
            // A new query object is built on every read, so callers cannot change a shared
            // default.
            var qo = new QueryObject();

            // Rows are sorted by id unless the user picks another column.
            qo.AddSort(owner, executionOptions, BusVatCodesRFields.Current.id);

            return qo;
        }
    }
}
