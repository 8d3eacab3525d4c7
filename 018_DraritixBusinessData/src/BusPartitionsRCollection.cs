namespace Draritix.Business.Data
{
    /// <summary>
    /// Provides a strong-typed collection of BusPartitionsRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class BusPartitionsRCollection : Draritix.Data.EntityCollectionBase<BusPartitionsREntity>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BusPartitionsRCollection()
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
                return DataContext.Current.BusPartitionsRFactory;
            }
        }
    }
}
