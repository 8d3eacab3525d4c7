namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexLceUsageRs.
    /// </summary>
    public class FenladexLceUsageRCollection : Draritix.Data.EntityCollectionBase<FenladexLceUsageREntity>
    {
        public FenladexLceUsageRCollection()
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
                return DataContext.Current.FenladexLceUsageRFactory;
            }
        }
    }
}
