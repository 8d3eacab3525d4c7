namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexRoleFunctionsVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexRoleFunctionsVCollection : Draritix.Data.EntityCollectionBase<FenladexRoleFunctionsVEntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexRoleFunctionsVCollection()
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
                // is FenladexRoleFunctionsVFactory of whichever context is current at read time.
                return DataContext.Current.FenladexRoleFunctionsVFactory;
            }
        }
    }
}
