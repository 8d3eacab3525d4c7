namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexIndexesVs.
    /// </summary>
    public class FenladexIndexesVCollection : Draritix.Data.EntityCollectionBase<FenladexIndexesVEntity>
    {
        public FenladexIndexesVCollection()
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
                return DataContext.Current.FenladexIndexesVFactory;
            }
        }
    }
}
