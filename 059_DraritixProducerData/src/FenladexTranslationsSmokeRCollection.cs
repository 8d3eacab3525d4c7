namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexTranslationsSmokeRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexTranslationsSmokeRCollection : Draritix.Data.EntityCollectionBase<FenladexTranslationsSmokeREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexTranslationsSmokeRCollection()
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
                // is FenladexTranslationsSmokeRFactory of whichever context is current at read time.
                return DataContext.Current.FenladexTranslationsSmokeRFactory;
            }
        }
    }
}
