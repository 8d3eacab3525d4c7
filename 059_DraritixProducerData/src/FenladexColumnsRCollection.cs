namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexColumnsRs.
    /// </summary>
    public class FenladexColumnsRCollection : Draritix.Data.EntityCollectionBase<FenladexColumnsREntity>
    {
        public FenladexColumnsRCollection()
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
                return DataContext.Current.FenladexColumnsRFactory;
            }
        }
    }
}
