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
        private async Task<NodeLoader> CreateVatCodeNode(BusVatCodesREntity vatCode)
        {
            await Task.Yield();

            try
            {
                return new NodeLoader(
                    new VatCodeSummary().FunctionCode,
                    vatCode.vce_label,
                    null,
                    null,
                    null,
                    null,
                    true,
                    _ => ImageSets.VatCode,
                    null,
                    null,
                    async ce =>
                    {
                        var result = await EmbeddedSummaryResult(ce, vatCode, new VatCodeSummary());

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

        private async Task<NodeLoader> CreateVatCodesNode()
        {
            await Task.Yield();

            try
            {
                var query = new QueryObject();
                query.AddSelect((IEnumerable<DatabaseColumn>)GetListColumns<VatCodeList>().Append(BusVatCodesRFields.Current.vce_code));

                return new NodeLoader(
                    new VatCodeList().FunctionCode,
                    DataContext.Current.Translations.bus_vat_codes,
                    null,
                    async la => await LoadListItems(la, query),
                    CreateVatCodeItemNode,
                    null,
                    false,
                    GetVatCodesImageSet,
                    _ => ImageSets.VatCode,
                    _ => ImageSets.VatCode,
                    CreateVatCodesControl,
                    HandleVatCodesNode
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
