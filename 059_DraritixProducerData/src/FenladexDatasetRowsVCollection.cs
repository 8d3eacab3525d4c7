namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexDatasetRowsVs.
    /// </summary>
    public class FenladexDatasetRowsVCollection : Draritix.Data.EntityCollectionBase<FenladexDatasetRowsVEntity>
    {
        public FenladexDatasetRowsVCollection()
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
                return DataContext.Current.FenladexDatasetRowsVFactory;
            }
        }
    }
}
