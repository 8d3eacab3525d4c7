namespace Draritix.Business.Data
{
    /// <summary>
    /// Provides a strong-typed collection of BusPersonsRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class BusPersonsRCollection : Draritix.Data.EntityCollectionBase<BusPersonsREntity>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BusPersonsRCollection()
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
                return DataContext.Current.BusPersonsRFactory;
            }
        }
    }
}
