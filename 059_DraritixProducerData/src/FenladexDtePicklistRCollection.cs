namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexDtePicklistRs.
    /// </summary>
    public class FenladexDtePicklistRCollection : Draritix.Data.EntityCollectionBase<FenladexDtePicklistREntity>
    {
        public FenladexDtePicklistRCollection()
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
                return DataContext.Current.FenladexDtePicklistRFactory;
            }
        }
    }
}
