namespace Draritix.Business.Data
{
    /// <summary>
    /// Provides a strong-typed collection of BusWarehousesRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class BusWarehousesRCollection : Draritix.Data.EntityCollectionBase<BusWarehousesREntity>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BusWarehousesRCollection()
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
                return DataContext.Current.BusWarehousesRFactory;
            }
        }
    }
}
