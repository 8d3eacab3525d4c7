namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexGlossaryTermsVs.
    /// </summary>
    public class FenladexGlossaryTermsVCollection : Draritix.Data.EntityCollectionBase<FenladexGlossaryTermsVEntity>
    {
        public FenladexGlossaryTermsVCollection()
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
                return DataContext.Current.FenladexGlossaryTermsVFactory;
            }
        }
    }
}
