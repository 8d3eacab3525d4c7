namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexModuleLanguagesVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexModuleLanguagesVCollection : Draritix.Data.EntityCollectionBase<FenladexModuleLanguagesVEntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexModuleLanguagesVCollection()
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
                // is FenladexModuleLanguagesVFactory of whichever context is current at read time.
                return DataContext.Current.FenladexModuleLanguagesVFactory;
            }
        }
    }
}
