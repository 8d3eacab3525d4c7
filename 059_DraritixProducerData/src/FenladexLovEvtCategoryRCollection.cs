namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexLovEvtCategoryRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexLovEvtCategoryRCollection : Draritix.Data.EntityCollectionBase<FenladexLovEvtCategoryREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexLovEvtCategoryRCollection()
            : base()
        {
        }

        /// <summary>
        /// Gets the associated factory, which must be overridden by subclasses.
        /// </summary>
        public override Draritix.Data.IFactory Factory
        {
            get
            {
                // Read from DataContext.Current on every access, not cached, so the factory used
                // is FenladexLovEvtCategoryRFactory of whichever context is current at read time.
                return DataContext.Current.FenladexLovEvtCategoryRFactory;
            }
        }
    }
}
