namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexInteractionsVs.
    /// </summary>
    public class FenladexInteractionsVCollection : Draritix.Data.EntityCollectionBase<FenladexInteractionsVEntity>
    {
        public FenladexInteractionsVCollection()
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
                return DataContext.Current.FenladexInteractionsVFactory;
            }
        }
    }
}
