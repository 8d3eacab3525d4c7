namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexCompositionExtensionsRs.
    /// </summary>
    public class FenladexCompositionExtensionsRCollection : Draritix.Data.EntityCollectionBase<FenladexCompositionExtensionsREntity>
    {
        public FenladexCompositionExtensionsRCollection()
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
                return DataContext.Current.FenladexCompositionExtensionsRFactory;
            }
        }
    }
}
