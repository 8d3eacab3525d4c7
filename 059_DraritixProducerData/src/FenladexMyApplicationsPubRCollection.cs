namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexMyApplicationsPubRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexMyApplicationsPubRCollection : Draritix.Data.EntityCollectionBase<FenladexMyApplicationsPubREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexMyApplicationsPubRCollection()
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
                // is FenladexMyApplicationsPubRFactory of whichever context is current at read time.
                return DataContext.Current.FenladexMyApplicationsPubRFactory;
            }
        }
    }
}
