namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexLovAreActionMomentRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexLovAreActionMomentRCollection : Draritix.Data.EntityCollectionBase<FenladexLovAreActionMomentREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexLovAreActionMomentRCollection()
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
                // is FenladexLovAreActionMomentRFactory of whichever context is current at read time.
                return DataContext.Current.FenladexLovAreActionMomentRFactory;
            }
        }
    }
}
