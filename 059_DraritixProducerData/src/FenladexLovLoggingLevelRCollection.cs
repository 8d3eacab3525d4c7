namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexLovLoggingLevelRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexLovLoggingLevelRCollection : Draritix.Data.EntityCollectionBase<FenladexLovLoggingLevelREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexLovLoggingLevelRCollection()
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
                // is FenladexLovLoggingLevelRFactory of whichever context is current at read time.
                return DataContext.Current.FenladexLovLoggingLevelRFactory;
            }
        }
    }
}
