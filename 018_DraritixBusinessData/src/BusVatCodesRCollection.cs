namespace Draritix.Business.Data
{
    /// <summary>
    /// Provides a strong-typed collection of BusVatCodesRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class BusVatCodesRCollection : Draritix.Data.EntityCollectionBase<BusVatCodesREntity>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BusVatCodesRCollection()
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
                return DataContext.Current.BusVatCodesRFactory;
            }
        }
    }
}
