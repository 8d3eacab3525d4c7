namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexBusinessObjectsVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexBusinessObjectsVCollection : Draritix.Data.EntityCollectionBase<FenladexBusinessObjectsVEntity>
    {
        public FenladexBusinessObjectsVCollection()
            : base()
        {
        }

        public override Draritix.Data.IFactory Factory
        {
            get
            {
                return DataContext.Current.FenladexBusinessObjectsVFactory;
            }
        }
    }
}
