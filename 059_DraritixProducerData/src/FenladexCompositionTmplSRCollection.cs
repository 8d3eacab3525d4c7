namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexCompositionTmplSRs.
    /// </summary>
    public class FenladexCompositionTmplSRCollection : Draritix.Data.EntityCollectionBase<FenladexCompositionTmplSREntity>
    {
        public FenladexCompositionTmplSRCollection()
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
                return DataContext.Current.FenladexCompositionTmplSRFactory;
            }
        }
    }
}
