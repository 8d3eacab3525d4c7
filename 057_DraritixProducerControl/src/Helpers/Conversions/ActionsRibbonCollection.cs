using Microsoft.Office.Tools.Ribbon;
namespace Helpers.Conversions {
    [System.Diagnostics.DebuggerNonUserCode]
    [System.CodeDom.Compiler.GeneratedCode("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "11.0.0.0")]
    internal sealed partial class ActionsRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonCollectionBase {
        internal Draritix.Producer.Control.ActionsRibbon ActionsRibbon {
            get {
                return base.GetRibbon<Draritix.Producer.Control.ActionsRibbon>();
            }
        }
    }
}
