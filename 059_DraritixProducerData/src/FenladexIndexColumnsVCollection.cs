namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexIndexColumnsVs.
    /// </summary>
    public class FenladexIndexColumnsVCollection : Draritix.Data.EntityCollectionBase<FenladexIndexColumnsVEntity>
    {
        public FenladexIndexColumnsVCollection()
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
                return DataContext.Current.FenladexIndexColumnsVFactory;
            }
        }
    }
}
