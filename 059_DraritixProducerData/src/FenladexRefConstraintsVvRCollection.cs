namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexRefConstraintsVvRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexRefConstraintsVvRCollection : Draritix.Data.EntityCollectionBase<FenladexRefConstraintsVvREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexRefConstraintsVvRCollection()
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
                // is FenladexRefConstraintsVvRFactory of whichever context is current at read time.
                return DataContext.Current.FenladexRefConstraintsVvRFactory;
            }
        }
    }
}
