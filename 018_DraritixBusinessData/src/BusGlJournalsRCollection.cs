namespace Draritix.Business.Data
{
    /// <summary>
    /// Provides a strong-typed collection of BusGlJournalsRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class BusGlJournalsRCollection : Draritix.Data.EntityCollectionBase<BusGlJournalsREntity>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BusGlJournalsRCollection()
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
                return DataContext.Current.BusGlJournalsRFactory;
            }
        }
    }
}
