namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexCodeValuesVs.
    /// </summary>
    public class FenladexCodeValuesVCollection : Draritix.Data.EntityCollectionBase<FenladexCodeValuesVEntity>
    {
        public FenladexCodeValuesVCollection()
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
                return DataContext.Current.FenladexCodeValuesVFactory;
            }
        }
    }
}
