namespace Draritix.Business.Data
{
    /// <summary>
    /// Provides a strong-typed collection of BusGlYearsRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class BusGlYearsRCollection : Draritix.Data.EntityCollectionBase<BusGlYearsREntity>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BusGlYearsRCollection()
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
                return DataContext.Current.BusGlYearsRFactory;
            }
        }
    }
}
