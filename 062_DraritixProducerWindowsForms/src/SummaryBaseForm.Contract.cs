using System;
using System.Collections.Generic;
using System.Drawing;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The members that 062's IGenericUIComponent, IDocumentManager and ISummaryBaseForm ask of this older generation, in the form the interfaces call
    /// them, over the members it has (IconSmall, Function, GetKeywords(), RefreshContent()).
    /// </summary>
    public partial class SummaryBaseForm<C, E, F, EF, R, SB>
    {
        public Image GetIconSmall(GlobalState owner, ExecutionOptions executionOptions) => IconSmall;

        public Image GetIconMedium(GlobalState owner, ExecutionOptions executionOptions) => IconMedium;

        public Image GetIconLarge(GlobalState owner, ExecutionOptions executionOptions) => IconLarge;

        public List<string> GetKeywords(ExecutionOptions executionOptions) => GetKeywords();

        public string FunctionCode => Function;

        public void RefreshContent(GlobalState owner, ExecutionOptions executionOptions) => RefreshContent();

        /// <summary>Runs the add action now, and the remove action when the control is disposed.</summary>
        public void RegisterEventHandler(Action add, Action remove = null)
        {
            add?.Invoke();
            if (remove != null)
            {
                Disposed += (sender, e) => remove();
            }
        }

        /// <summary>Shows the tab whose document has the function code; false when no tab has it.</summary>
        public bool SelectTab(string functionCode)
        {
            foreach (System.Windows.Forms.TabPage page in summaryBase.TabControl.TabPages)
            {
                foreach (System.Windows.Forms.Control control in page.Controls)
                {
                    if (control is IGenericUIComponent component && string.Equals(component.FunctionCode, functionCode, StringComparison.OrdinalIgnoreCase))
                    {
                        summaryBase.TabControl.SelectTab(page);
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
