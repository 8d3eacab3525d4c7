namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexCodesVs.
    /// </summary>
    public class FenladexCodesVCollection : Draritix.Data.EntityCollectionBase<FenladexCodesVEntity>
    {
        public FenladexCodesVCollection()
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
                return DataContext.Current.FenladexCodesVFactory;
            }
        }
    }
}
