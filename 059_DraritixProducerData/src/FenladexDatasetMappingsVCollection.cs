namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexDatasetMappingsVs.
    /// </summary>
    public class FenladexDatasetMappingsVCollection : Draritix.Data.EntityCollectionBase<FenladexDatasetMappingsVEntity>
    {
        public FenladexDatasetMappingsVCollection()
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
                return DataContext.Current.FenladexDatasetMappingsVFactory;
            }
        }
    }
}
