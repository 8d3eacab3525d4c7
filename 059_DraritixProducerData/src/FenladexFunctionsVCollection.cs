namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexFunctionsVs.
    /// </summary>
    public class FenladexFunctionsVCollection : Draritix.Data.EntityCollectionBase<FenladexFunctionsVEntity>
    {
        public FenladexFunctionsVCollection()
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
                return DataContext.Current.FenladexFunctionsVFactory;
            }
        }
    }
}
