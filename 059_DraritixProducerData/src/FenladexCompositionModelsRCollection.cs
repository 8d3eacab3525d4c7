namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexCompositionModelsRs.
    /// </summary>
    public class FenladexCompositionModelsRCollection : Draritix.Data.EntityCollectionBase<FenladexCompositionModelsREntity>
    {
        public FenladexCompositionModelsRCollection()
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
                return DataContext.Current.FenladexCompositionModelsRFactory;
            }
        }
    }
}
