namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexDocumentsRs.
    /// </summary>
    public class FenladexDocumentsRCollection : Draritix.Data.EntityCollectionBase<FenladexDocumentsREntity>
    {
        public FenladexDocumentsRCollection()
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
                return DataContext.Current.FenladexDocumentsRFactory;
            }
        }
    }
}
