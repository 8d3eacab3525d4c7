namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexCurrentBlockingLocksRs.
    /// </summary>
    public class FenladexCurrentBlockingLocksRCollection : Draritix.Data.EntityCollectionBase<FenladexCurrentBlockingLocksREntity>
    {
        public FenladexCurrentBlockingLocksRCollection()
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
                return DataContext.Current.FenladexCurrentBlockingLocksRFactory;
            }
        }
    }
}
