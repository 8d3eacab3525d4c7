namespace Draritix.Producer.Control
{
    /// <summary>
    /// UdfRepository's members that its functions read and that no file of the add-in declares, written from their
    /// callers.
    /// </summary>
    public partial class UdfRepository
    {
        /// <summary>
        /// The model cache of the active workbook, when its model is loaded (as UdfUtilities.HasModelLoaded finds it,
        /// which each function asks first); null otherwise.
        /// </summary>
        private static ModelCache ModelCache
        {
            get
            {
                return Globals.Ribbons?.ActionsRibbon?.GetModelCacheIfLoaded();
            }
        }
    }
}
