namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexMveColumnsRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexMveColumnsRCollection : Draritix.Data.EntityCollectionBase<FenladexMveColumnsREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexMveColumnsRCollection()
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
                // Read from DataContext.Current on every access, never cached, so this returns
                // FenladexMveColumnsRFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexMveColumnsRFactory;
            }
        }
    }
}
