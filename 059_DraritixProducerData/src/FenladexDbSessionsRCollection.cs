namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexDbSessionsRs.
    /// </summary>
    public class FenladexDbSessionsRCollection : Draritix.Data.EntityCollectionBase<FenladexDbSessionsREntity>
    {
        public FenladexDbSessionsRCollection()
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
                return DataContext.Current.FenladexDbSessionsRFactory;
            }
        }
    }
}
