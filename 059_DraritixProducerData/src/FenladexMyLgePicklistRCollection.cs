namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexMyLgePicklistRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexMyLgePicklistRCollection : Draritix.Data.EntityCollectionBase<FenladexMyLgePicklistREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexMyLgePicklistRCollection()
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
                // is FenladexMyLgePicklistRFactory of whichever context is current at read time.
                return DataContext.Current.FenladexMyLgePicklistRFactory;
            }
        }
    }
}
