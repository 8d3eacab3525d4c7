namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexTransactionsVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexTransactionsVCollection : Draritix.Data.EntityCollectionBase<FenladexTransactionsVEntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexTransactionsVCollection()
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
                // is FenladexTransactionsVFactory of whichever context is current at read time.
                return DataContext.Current.FenladexTransactionsVFactory;
            }
        }
    }
}
