namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexDssPicklistRs.
    /// </summary>
    public class FenladexDssPicklistRCollection : Draritix.Data.EntityCollectionBase<FenladexDssPicklistREntity>
    {
        public FenladexDssPicklistRCollection()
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
                return DataContext.Current.FenladexDssPicklistRFactory;
            }
        }
    }
}
