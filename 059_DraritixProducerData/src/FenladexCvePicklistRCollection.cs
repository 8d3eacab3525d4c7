namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexCvePicklistRs.
    /// </summary>
    public class FenladexCvePicklistRCollection : Draritix.Data.EntityCollectionBase<FenladexCvePicklistREntity>
    {
        public FenladexCvePicklistRCollection()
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
                return DataContext.Current.FenladexCvePicklistRFactory;
            }
        }
    }
}
