namespace Draritix.Business.Data
{
    /// <summary>
    /// Provides a strong-typed collection of BusGlTransactionLinesRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class BusGlTransactionLinesRCollection : Draritix.Data.EntityCollectionBase<BusGlTransactionLinesREntity>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BusGlTransactionLinesRCollection()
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
                return DataContext.Current.BusGlTransactionLinesRFactory;
            }
        }
    }
}
