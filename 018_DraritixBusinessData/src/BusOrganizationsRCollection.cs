namespace Draritix.Business.Data
{
    /// <summary>
    /// Provides a strong-typed collection of BusOrganizationsRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class BusOrganizationsRCollection : Draritix.Data.EntityCollectionBase<BusOrganizationsREntity>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public BusOrganizationsRCollection()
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
                return DataContext.Current.BusOrganizationsRFactory;
            }
        }
    }
}
