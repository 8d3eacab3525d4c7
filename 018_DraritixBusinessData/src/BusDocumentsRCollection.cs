namespace Draritix.Business.Data
{
    /// <summary>
    /// Provides a strong-typed collection of BusDocumentsRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class BusDocumentsRCollection : Draritix.Data.EntityCollectionBase<BusDocumentsREntity>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BusDocumentsRCollection()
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
                return DataContext.Current.BusDocumentsRFactory;
            }
        }
    }
}
