namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of DataContentGroupsVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class DataContentGroupsVCollection : Draritix.Data.EntityCollectionBase<DataContentGroupsVEntity>
    {
        public DataContentGroupsVCollection()
            : base()
        {
        }

        public override Draritix.Data.IFactory Factory
        {
            get
            {
                return DataContext.Current.DataContentGroupsVFactory;
            }
        }
    }
}
