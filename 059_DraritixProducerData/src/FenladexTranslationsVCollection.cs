namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexTranslationsVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexTranslationsVCollection : Draritix.Data.EntityCollectionBase<FenladexTranslationsVEntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexTranslationsVCollection()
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
                // is FenladexTranslationsVFactory of whichever context is current at read time.
                return DataContext.Current.FenladexTranslationsVFactory;
            }
        }
    }
}
