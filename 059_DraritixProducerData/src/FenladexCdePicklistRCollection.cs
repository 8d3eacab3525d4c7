namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexCdePicklistRs.
    /// </summary>
    public class FenladexCdePicklistRCollection : Draritix.Data.EntityCollectionBase<FenladexCdePicklistREntity>
    {
        public FenladexCdePicklistRCollection()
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
                return DataContext.Current.FenladexCdePicklistRFactory;
            }
        }
    }
}
