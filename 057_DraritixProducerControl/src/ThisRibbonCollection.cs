namespace Draritix.Producer.Control
{
    /// <summary>
    /// The add-in's ribbons (AddIn.cs), made with the ribbon factory that Excel hands the add-in, as Globals.Ribbons
    /// creates them.
    /// </summary>
    internal sealed partial class ThisRibbonCollection
    {
        internal ThisRibbonCollection(Microsoft.Office.Tools.Ribbon.RibbonFactory factory)
            : base(factory)
        {
        }
    }
}
