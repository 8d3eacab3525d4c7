namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexContentsVs.
    /// </summary>
    public class FenladexContentsVCollection : Draritix.Data.EntityCollectionBase<FenladexContentsVEntity>
    {
        public FenladexContentsVCollection()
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
                return DataContext.Current.FenladexContentsVFactory;
            }
        }
    }
}
