namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexDbCtxRs.
    /// </summary>
    public class FenladexDbCtxRCollection : Draritix.Data.EntityCollectionBase<FenladexDbCtxREntity>
    {
        public FenladexDbCtxRCollection()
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
                return DataContext.Current.FenladexDbCtxRFactory;
            }
        }
    }
}
