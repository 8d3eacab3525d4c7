/*
 * Keeps static, process-wide references to the add-in, the Excel application factory and the
 * ribbon collection, and the private constructor blocks instances from outside. Ribbons builds its
 * collection on demand from factory, so Factory must be set before Ribbons is read.
 */
using BRIBETRA;
using System;
using System.Diagnostics;

namespace Draritix.Producer.Control
{
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "11.0.0.0")]
    internal sealed class Globals
    {
        private static ThisAddIn thisAddIn;

        private static global::Microsoft.Office.Tools.Excel.ApplicationFactory factory;

        private static ThisRibbonCollection ribbons;

        private Globals()
        {
        }
        
        internal static ThisAddIn ThisAddIn
        {
            get
            {
                return thisAddIn;
            }
            set
            {
                // Turns the reference comparison of the current field against KOB.B into 1 or 0
                // and compares that with VEB.B's result; the value is stored only when the two
                // differ, otherwise NotSupportedException is thrown.
                if (!(((object)thisAddIn == (object)KOB.B ? 1 : 0) == VEB.B(45924)))
                {
                    thisAddIn = value;
                }
                else
                {
                    throw new NotSupportedException();
                }
            }
        }

        internal static global::Microsoft.Office.Tools.Excel.ApplicationFactory Factory
        {
            get
            {
                return factory;
            }
            set
            {
                if (!(((object)factory == (object)JOB.B ? 1 : 0) == VEB.B(45928)))
                {
                    factory = value;
                }
                else
                {
                    throw new NotSupportedException();
                }
            }
        }

        internal static ThisRibbonCollection Ribbons
        {
            get
            {
                // When this guard passes, a new collection is built from factory's ribbon factory
                // and stored before it is returned.
                if (!(((object)ribbons == (object)IOB.B ? 1 : 0) == VEB.B(45932)))
                {
                    ribbons = new ThisRibbonCollection(factory.GetRibbonFactory());
                }
                return ribbons;
            }
        }
    }
}
