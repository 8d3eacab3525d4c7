// The Word add-in's own half of ThisAddIn and ThisRibbonCollection, in no file of 056, written from the generated halves
// and their callers: the constructor that Word (the host) calls with its factory and services (the factory kept as
// Globals.Factory, which the task panes and ribbons are made with), the start (ThisAddIn_Startup, which the generated
// InternalStartup subscribes: the add-in's globals, then the generated handlers subscribed to Word's document and
// window events), the ribbon that the add-in hands Word (ActionsRibbon), and the ribbon collection's constructor.
using System;
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Office.Tools.Word;

namespace Draritix.Producer.Composition.Word
{
    public sealed partial class ThisAddIn
    {
        public ThisAddIn(ApplicationFactory factory, IServiceProvider serviceProvider)
            : base(factory, serviceProvider)
        {
            Globals.Factory = factory;
        }

        private void ThisAddIn_Startup(object sender, EventArgs e)
        {
            GlobalsImplementation.Startup();

            Application.DocumentOpen += Application_DocumentOpen;
            Application.DocumentBeforeClose += Application_DocumentBeforeClose;
            Application.WindowActivate += Application_WindowActivate;
            Application.WindowDeactivate += Application_WindowDeactivate;
        }

        protected override IRibbonExtension[] CreateRibbonObjects()
        {
            return new IRibbonExtension[] { new ActionsRibbon() };
        }
    }

    internal sealed partial class ThisRibbonCollection
    {
        internal ThisRibbonCollection(RibbonFactory factory)
            : base(factory)
        {
        }
    }
}
