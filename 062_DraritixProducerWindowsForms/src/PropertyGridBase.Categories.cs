namespace Draritix.Producer.Windows.Forms
{
    public partial class PropertyGridBase<C, E, F, EF, R>
    {
        /// <summary>
        /// The key of the general category of a property grid, as the other grids name it.
        /// </summary>
        protected const string GeneralCategoryName = "General";
    }
}
