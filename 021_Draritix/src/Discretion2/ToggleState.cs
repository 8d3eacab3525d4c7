#nullable disable
namespace Discretion2
{
    internal enum ToggleState
    {
        Off,
        On
    }
}
