namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexControlTmplSRs.
    /// </summary>
    public class FenladexControlTmplSRCollection : Draritix.Data.EntityCollectionBase<FenladexControlTmplSREntity>
    {
        public FenladexControlTmplSRCollection()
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
                return DataContext.Current.FenladexControlTmplSRFactory;
            }
        }
    }
}
