namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexFtnPicklistRs.
    /// </summary>
    public class FenladexFtnPicklistRCollection : Draritix.Data.EntityCollectionBase<FenladexFtnPicklistREntity>
    {
        public FenladexFtnPicklistRCollection()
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
                return DataContext.Current.FenladexFtnPicklistRFactory;
            }
        }
    }
}
