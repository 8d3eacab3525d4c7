namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexWebMyFunctionsRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexWebMyFunctionsRCollection : Draritix.Data.EntityCollectionBase<FenladexWebMyFunctionsREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexWebMyFunctionsRCollection()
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
                // is FenladexWebMyFunctionsRFactory of whichever context is current at read time.
                return DataContext.Current.FenladexWebMyFunctionsRFactory;
            }
        }
    }
}
