namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexLovAreActionRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexLovAreActionRCollection : Draritix.Data.EntityCollectionBase<FenladexLovAreActionREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexLovAreActionRCollection()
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
                // is FenladexLovAreActionRFactory of whichever context is current at read time.
                return DataContext.Current.FenladexLovAreActionRFactory;
            }
        }
    }
}
