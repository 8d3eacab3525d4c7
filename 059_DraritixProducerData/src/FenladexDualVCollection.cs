namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexDualVs.
    /// </summary>
    public class FenladexDualVCollection : Draritix.Data.EntityCollectionBase<FenladexDualVEntity>
    {
        public FenladexDualVCollection()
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
                return DataContext.Current.FenladexDualVFactory;
            }
        }
    }
}
