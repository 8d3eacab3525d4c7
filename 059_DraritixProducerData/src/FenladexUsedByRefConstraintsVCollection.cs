namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexUsedByRefConstraintsVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexUsedByRefConstraintsVCollection : Draritix.Data.EntityCollectionBase<FenladexUsedByRefConstraintsVEntity>
    {
        public FenladexUsedByRefConstraintsVCollection()
            : base()
        {
        }

        public override Draritix.Data.IFactory Factory
        {
            get
            {
                return DataContext.Current.FenladexUsedByRefConstraintsVFactory;
            }
        }
    }
}
