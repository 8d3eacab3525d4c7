namespace Draritix.Business.Data
{
    /// <summary>
    /// Provides a strong-typed collection of BusArticlesRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class BusArticlesRCollection : Draritix.Data.EntityCollectionBase<BusArticlesREntity>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BusArticlesRCollection()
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
                return DataContext.Current.BusArticlesRFactory;
            }
        }
    }
}
