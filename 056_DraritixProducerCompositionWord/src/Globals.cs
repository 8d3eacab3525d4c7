using System;

using Microsoft.Office.Tools.Word;

namespace Draritix.Producer.Composition.Word
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "11.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    sealed class Globals
    {
        static ThisAddIn _ThisAddIn;

        static ApplicationFactory _factory;

        static ThisRibbonCollection _ThisRibbonCollection;

        Globals()
        {
        }

        internal static ThisAddIn ThisAddIn {
            get {
                return _ThisAddIn;
            }
            set {
                if ((_ThisAddIn == null))
                {
                    _ThisAddIn = value;
                }
                else
                {
                    throw new NotSupportedException();
                }
            }
        }

        internal static ApplicationFactory Factory {
            get {
                return _factory;
            }
            set {
                if ((_factory == null))
                {
                    _factory = value;
                }
                else
                {
                    throw new NotSupportedException();
                }
            }
        }

        internal static ThisRibbonCollection Ribbons {
            get {
                if ((_ThisRibbonCollection == null))
                {
                    _ThisRibbonCollection = new ThisRibbonCollection(_factory.GetRibbonFactory());
                }
                return _ThisRibbonCollection;
            }
        }
    }
}
