namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexMyFunctionIdsRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexMyFunctionIdsRCollection : Draritix.Data.EntityCollectionBase<FenladexMyFunctionIdsREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexMyFunctionIdsRCollection()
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
                // is FenladexMyFunctionIdsRFactory of whichever context is current at read time.
                return DataContext.Current.FenladexMyFunctionIdsRFactory;
            }
        }
    }
}
