namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexControlExtensionsRs.
    /// </summary>
    public class FenladexControlExtensionsRCollection : Draritix.Data.EntityCollectionBase<FenladexControlExtensionsREntity>
    {
        public FenladexControlExtensionsRCollection()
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
                return DataContext.Current.FenladexControlExtensionsRFactory;
            }
        }
    }
}
