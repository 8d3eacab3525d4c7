namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexLanguagesVs.
    /// </summary>
    public class FenladexLanguagesVCollection : Draritix.Data.EntityCollectionBase<FenladexLanguagesVEntity>
    {
        public FenladexLanguagesVCollection()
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
                return DataContext.Current.FenladexLanguagesVFactory;
            }
        }
    }
}
