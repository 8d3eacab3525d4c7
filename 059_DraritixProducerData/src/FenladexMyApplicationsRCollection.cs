namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexMyApplicationsRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexMyApplicationsRCollection : Draritix.Data.EntityCollectionBase<FenladexMyApplicationsREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexMyApplicationsRCollection()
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
                // is FenladexMyApplicationsRFactory of whichever context is current at read time.
                return DataContext.Current.FenladexMyApplicationsRFactory;
            }
        }
    }
}
