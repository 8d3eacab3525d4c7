namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexWebMenuFunctionsRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexWebMenuFunctionsRCollection : Draritix.Data.EntityCollectionBase<FenladexWebMenuFunctionsREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexWebMenuFunctionsRCollection()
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
                // is FenladexWebMenuFunctionsRFactory of whichever context is current at read time.
                return DataContext.Current.FenladexWebMenuFunctionsRFactory;
            }
        }
    }
}
