using Microsoft.Office.Tools.Ribbon;

namespace Draritix.Producer.Composition.Word
{
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "11.0.0.0")]
    internal sealed partial class ThisRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonCollectionBase
    {
        internal ActionsRibbon Ribbon
        {
            get
            {
                return this.GetRibbon<ActionsRibbon>();
            }
        }
    }
}
