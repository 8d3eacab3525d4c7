namespace Draritix.Business.Data
{
    /// <summary>
    /// Provides a strong-typed collection of BusGlTransactionsRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class BusGlTransactionsRCollection : Draritix.Data.EntityCollectionBase<BusGlTransactionsREntity>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BusGlTransactionsRCollection()
            : base()
        {
        }

        /// <summary>
        /// Gets the associated factory of the current data context.
        /// </summary>
        public override Draritix.Data.IFactory Factory
        {
            get
            {
                return DataContext.Current.BusGlTransactionsRFactory;
            }
        }
    }
}
