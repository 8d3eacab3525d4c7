namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexTranslationsRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexTranslationsRCollection : Draritix.Data.EntityCollectionBase<FenladexTranslationsREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexTranslationsRCollection()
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
                // is FenladexTranslationsRFactory of whichever context is current at read time.
                return DataContext.Current.FenladexTranslationsRFactory;
            }
        }
    }
}
