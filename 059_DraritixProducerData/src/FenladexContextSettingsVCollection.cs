namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexContextSettingsVs.
    /// </summary>
    public class FenladexContextSettingsVCollection : Draritix.Data.EntityCollectionBase<FenladexContextSettingsVEntity>
    {
        public FenladexContextSettingsVCollection()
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
                return DataContext.Current.FenladexContextSettingsVFactory;
            }
        }
    }
}
