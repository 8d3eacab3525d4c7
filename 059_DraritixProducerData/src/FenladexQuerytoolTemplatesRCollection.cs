namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexQuerytoolTemplatesRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexQuerytoolTemplatesRCollection : Draritix.Data.EntityCollectionBase<FenladexQuerytoolTemplatesREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexQuerytoolTemplatesRCollection()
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
                // is FenladexQuerytoolTemplatesRFactory of whichever context is current at read time.
                return DataContext.Current.FenladexQuerytoolTemplatesRFactory;
            }
        }
    }
}
