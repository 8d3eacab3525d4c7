namespace Draritix.Business.Data
{
    /// <summary>
    /// Provides a strong-typed collection of BusCostCentresRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class BusCostCentresRCollection : Draritix.Data.EntityCollectionBase<BusCostCentresREntity>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BusCostCentresRCollection()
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
                return DataContext.Current.BusCostCentresRFactory;
            }
        }
    }
}
