namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexObjectUsagesVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexObjectUsagesVCollection : Draritix.Data.EntityCollectionBase<FenladexObjectUsagesVEntity>
    {
        public FenladexObjectUsagesVCollection()
            : base()
        {
        }

        public override Draritix.Data.IFactory Factory
        {
            get
            {
                return DataContext.Current.FenladexObjectUsagesVFactory;
            }
        }
    }
}
