namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexCompositionTemplatesRs.
    /// </summary>
    public class FenladexCompositionTemplatesRCollection : Draritix.Data.EntityCollectionBase<FenladexCompositionTemplatesREntity>
    {
        public FenladexCompositionTemplatesRCollection()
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
                return DataContext.Current.FenladexCompositionTemplatesRFactory;
            }
        }
    }
}
