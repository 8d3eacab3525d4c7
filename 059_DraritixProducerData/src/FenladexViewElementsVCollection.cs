namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexViewElementsVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexViewElementsVCollection : Draritix.Data.EntityCollectionBase<FenladexViewElementsVEntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexViewElementsVCollection()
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
                // Read from DataContext.Current on every access, not cached, so the factory used
                // is FenladexViewElementsVFactory of whichever context is current at read time.
                return DataContext.Current.FenladexViewElementsVFactory;
            }
        }
    }
}
