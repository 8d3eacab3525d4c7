namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexGlossariesVs.
    /// </summary>
    public class FenladexGlossariesVCollection : Draritix.Data.EntityCollectionBase<FenladexGlossariesVEntity>
    {
        public FenladexGlossariesVCollection()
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
                return DataContext.Current.FenladexGlossariesVFactory;
            }
        }
    }
}
