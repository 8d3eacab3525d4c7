namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexMasterTablePerViewRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexMasterTablePerViewRCollection : Draritix.Data.EntityCollectionBase<FenladexMasterTablePerViewREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexMasterTablePerViewRCollection()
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
                // is FenladexMasterTablePerViewRFactory of whichever context is current at read time.
                return DataContext.Current.FenladexMasterTablePerViewRFactory;
            }
        }
    }
}
