namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexSessionTraceRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexSessionTraceRCollection : Draritix.Data.EntityCollectionBase<FenladexSessionTraceREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexSessionTraceRCollection()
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
                // is FenladexSessionTraceRFactory of whichever context is current at read time.
                return DataContext.Current.FenladexSessionTraceRFactory;
            }
        }
    }
}
