namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexTablesPhysicalRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexTablesPhysicalRCollection : Draritix.Data.EntityCollectionBase<FenladexTablesPhysicalREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexTablesPhysicalRCollection()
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
                // is FenladexTablesPhysicalRFactory of whichever context is current at read time.
                return DataContext.Current.FenladexTablesPhysicalRFactory;
            }
        }
    }
}
