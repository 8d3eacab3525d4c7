namespace Draritix.Business.Data
{
    /// <summary>
    /// Provides a strong-typed collection of BusGlPeriodsRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class BusGlPeriodsRCollection : Draritix.Data.EntityCollectionBase<BusGlPeriodsREntity>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BusGlPeriodsRCollection()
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
                return DataContext.Current.BusGlPeriodsRFactory;
            }
        }
    }
}
