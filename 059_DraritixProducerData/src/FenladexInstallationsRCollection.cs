namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexInstallationsRs.
    /// </summary>
    public class FenladexInstallationsRCollection : Draritix.Data.EntityCollectionBase<FenladexInstallationsREntity>
    {
        public FenladexInstallationsRCollection()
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
                return DataContext.Current.FenladexInstallationsRFactory;
            }
        }
    }
}
