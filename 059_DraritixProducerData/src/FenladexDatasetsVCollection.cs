namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexDatasetsVs.
    /// </summary>
    public class FenladexDatasetsVCollection : Draritix.Data.EntityCollectionBase<FenladexDatasetsVEntity>
    {
        public FenladexDatasetsVCollection()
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
                return DataContext.Current.FenladexDatasetsVFactory;
            }
        }
    }
}
