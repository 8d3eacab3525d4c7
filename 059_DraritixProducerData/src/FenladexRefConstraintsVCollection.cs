namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexRefConstraintsVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexRefConstraintsVCollection : Draritix.Data.EntityCollectionBase<FenladexRefConstraintsVEntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexRefConstraintsVCollection()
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
                // is FenladexRefConstraintsVFactory of whichever context is current at read time.
                return DataContext.Current.FenladexRefConstraintsVFactory;
            }
        }
    }
}
