using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Windows.Forms.Esp;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Business.Windows.Forms
{
    /// <summary>
    ///     Explorer for Draritix Business.
    /// </summary>
    public partial class ExplorerForm : AdvancedForm
    {
        private async Task<NodeLoader> CreateWarehouseNode(BusWarehousesREntity warehouse)
        {
            await Task.Yield();

            try
            {
                return new NodeLoader(
                    new WarehouseSummary().FunctionCode,
                    warehouse.whe_label,
                    null,
                    null,
                    null,
                    null,
                    true,
                    _ => ImageSets.Warehouse,
                    null,
                    null,
                    async ga =>
                    {
                        var result = await EmbeddedSummaryResult(ga, warehouse, new WarehouseSummary());

                        return result;
                    },
                    null
                );
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);

                return null;
            }
        }

        private async Task<NodeLoader> CreateWarehousesNode()
        {
            await Task.Yield();

            try
            {
                var query = new QueryObject();
                query.AddSelect((IEnumerable<DatabaseColumn>)GetListColumns<WarehouseList>().Append(BusWarehousesRFields.Current.whe_label));

                return new NodeLoader(
                    new WarehouseList().FunctionCode,
                    DataContext.Current.Translations.bus_warehouses,
                    null,
                    async la => await LoadListItems(la, query),
                    CreateWarehouseItemNode,
                    null,
                    false,
                    GetWarehousesImageSet,
                    _ => ImageSets.Warehouse,
                    _ => ImageSets.Warehouse,
                    CreateWarehousesControl,
                    HandleWarehousesNode
                );
            }
            catch (Exception e)
            {
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);

                return null;
            }
        }
    }
}
