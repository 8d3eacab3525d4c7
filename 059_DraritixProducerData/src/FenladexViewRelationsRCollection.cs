namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexViewRelationsRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexViewRelationsRCollection : Draritix.Data.EntityCollectionBase<FenladexViewRelationsREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexViewRelationsRCollection()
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
                // is FenladexViewRelationsRFactory of whichever context is current at read time.
                return DataContext.Current.FenladexViewRelationsRFactory;
            }
        }
    }
}
