namespace Draritix.Business.Data
{
    /// <summary>
    /// Provides a strong-typed collection of BusCostUnitsRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class BusCostUnitsRCollection : Draritix.Data.EntityCollectionBase<BusCostUnitsREntity>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BusCostUnitsRCollection()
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
                return DataContext.Current.BusCostUnitsRFactory;
            }
        }
    }
}
