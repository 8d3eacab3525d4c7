namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexDraritixNewsRs.
    /// </summary>
    public class FenladexDraritixNewsRCollection : Draritix.Data.EntityCollectionBase<FenladexDraritixNewsREntity>
    {
        public FenladexDraritixNewsRCollection()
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
                return DataContext.Current.FenladexDraritixNewsRFactory;
            }
        }
    }
}
