namespace Draritix.Business.Data
{
    /// <summary>
    /// Provides a strong-typed collection of BusCurrenciesRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class BusCurrenciesRCollection : Draritix.Data.EntityCollectionBase<BusCurrenciesREntity>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BusCurrenciesRCollection()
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
                return DataContext.Current.BusCurrenciesRFactory;
            }
        }
    }
}
