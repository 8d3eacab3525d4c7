namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexViewsWithDctRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexViewsWithDctRCollection : Draritix.Data.EntityCollectionBase<FenladexViewsWithDctREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexViewsWithDctRCollection()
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
                // is FenladexViewsWithDctRFactory of whichever context is current at read time.
                return DataContext.Current.FenladexViewsWithDctRFactory;
            }
        }
    }
}
