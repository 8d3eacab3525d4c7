namespace Draritix.Producer.Control
{
    /// <summary>
    /// UdfHub's fields that its files read and that no file of the add-in declares, written from their callers.
    /// </summary>
    public sealed partial class UdfHub
    {
        /// <summary>
        /// Whether the worksheet functions read their cached results (<see cref="c_"/>); on until it is switched off.
        /// </summary>
        private static bool aac = true;

        /// <summary>
        /// Guards the creation of the single hub (<see cref="Current"/>).
        /// </summary>
        private static readonly object aad = new object();
    }
}
