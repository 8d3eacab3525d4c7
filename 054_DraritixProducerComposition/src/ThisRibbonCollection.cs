namespace Draritix.Producer.Composition
{
    /// <summary>
    /// Collection of the ribbons of the add-in.
    /// </summary>
    internal sealed partial class ThisRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonCollectionBase
    {
        /// <summary>
        /// Gets the actions ribbon.
        /// </summary>
        internal ActionsRibbon ActionsRibbon
        {
            get
            {
                // Returns the ribbon of this type held by the collection.
                return this.GetRibbon<ActionsRibbon>();
            }
        }
    }
}
