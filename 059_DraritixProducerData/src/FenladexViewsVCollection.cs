namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexViewsVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexViewsVCollection : Draritix.Data.EntityCollectionBase<FenladexViewsVEntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexViewsVCollection()
            : base()
        {
        }

        /// <summary>
        /// Gets the associated factory, which must be overridden by subclasses.
        /// </summary>
        public override Draritix.Data.IFactory Factory
        {
            get
            {
                // Read from DataContext.Current on every access, never cached, so this returns
                // FenladexViewsVFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexViewsVFactory;
            }
        }
    }
}
