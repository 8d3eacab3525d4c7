// The generated half of 054's ThisRibbonCollection that the VSTO designer writes and no file holds: its constructor with
// the host's ribbon factory.
namespace Draritix.Producer.Composition
{
    internal sealed partial class ThisRibbonCollection
    {
        internal ThisRibbonCollection(Microsoft.Office.Tools.Ribbon.RibbonFactory factory)
            : base(factory)
        {
        }
    }
}
