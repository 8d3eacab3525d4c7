namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexControlTemplatesRs.
    /// </summary>
    public class FenladexControlTemplatesRCollection : Draritix.Data.EntityCollectionBase<FenladexControlTemplatesREntity>
    {
        public FenladexControlTemplatesRCollection()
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
                return DataContext.Current.FenladexControlTemplatesRFactory;
            }
        }
    }
}
