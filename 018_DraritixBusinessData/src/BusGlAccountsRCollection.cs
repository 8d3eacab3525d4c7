namespace Draritix.Business.Data
{
    /// <summary>
    /// Provides a strong-typed collection of BusGlAccountsRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class BusGlAccountsRCollection : Draritix.Data.EntityCollectionBase<BusGlAccountsREntity>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BusGlAccountsRCollection()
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
                return DataContext.Current.BusGlAccountsRFactory;
            }
        }
    }
}
