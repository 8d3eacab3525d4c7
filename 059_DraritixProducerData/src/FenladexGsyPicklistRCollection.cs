namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexGsyPicklistRs.
    /// </summary>
    public class FenladexGsyPicklistRCollection : Draritix.Data.EntityCollectionBase<FenladexGsyPicklistREntity>
    {
        public FenladexGsyPicklistRCollection()
            : base()
        {
        }

        /// <summary>
        /// The factory of the current data context.
        /// </summary>
        public override Draritix.Data.IFactory Factory
        {
            get
            {
                return DataContext.Current.FenladexGsyPicklistRFactory;
            }
        }
    }
}
