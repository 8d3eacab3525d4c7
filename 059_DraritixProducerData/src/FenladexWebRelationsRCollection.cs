namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexWebRelationsRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexWebRelationsRCollection : Draritix.Data.EntityCollectionBase<FenladexWebRelationsREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexWebRelationsRCollection()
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
                // is FenladexWebRelationsRFactory of whichever context is current at read time.
                return DataContext.Current.FenladexWebRelationsRFactory;
            }
        }
    }
}
