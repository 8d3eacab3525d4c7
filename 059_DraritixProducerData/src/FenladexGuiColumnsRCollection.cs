namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexGuiColumnsRs.
    /// </summary>
    public class FenladexGuiColumnsRCollection : Draritix.Data.EntityCollectionBase<FenladexGuiColumnsREntity>
    {
        public FenladexGuiColumnsRCollection()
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
                return DataContext.Current.FenladexGuiColumnsRFactory;
            }
        }
    }
}
