namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexObjectOriginRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexObjectOriginRCollection : Draritix.Data.EntityCollectionBase<FenladexObjectOriginREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexObjectOriginRCollection()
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
                // is FenladexObjectOriginRFactory of whichever context is current at read time.
                return DataContext.Current.FenladexObjectOriginRFactory;
            }
        }
    }
}
