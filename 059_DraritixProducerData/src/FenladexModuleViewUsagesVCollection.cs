namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexModuleViewUsagesVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexModuleViewUsagesVCollection : Draritix.Data.EntityCollectionBase<FenladexModuleViewUsagesVEntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexModuleViewUsagesVCollection()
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
                // is FenladexModuleViewUsagesVFactory of whichever context is current at read time.
                return DataContext.Current.FenladexModuleViewUsagesVFactory;
            }
        }
    }
}
