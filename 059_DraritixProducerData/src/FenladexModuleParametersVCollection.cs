namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexModuleParametersVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexModuleParametersVCollection : Draritix.Data.EntityCollectionBase<FenladexModuleParametersVEntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexModuleParametersVCollection()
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
                // is FenladexModuleParametersVFactory of whichever context is current at read time.
                return DataContext.Current.FenladexModuleParametersVFactory;
            }
        }
    }
}
