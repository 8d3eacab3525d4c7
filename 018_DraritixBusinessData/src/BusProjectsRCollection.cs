namespace Draritix.Business.Data
{
    /// <summary>
    /// Provides a strong-typed collection of BusProjectsRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class BusProjectsRCollection : Draritix.Data.EntityCollectionBase<BusProjectsREntity>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BusProjectsRCollection()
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
                return DataContext.Current.BusProjectsRFactory;
            }
        }
    }
}
