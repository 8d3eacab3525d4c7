namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexTableColumnsVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexTableColumnsVCollection : Draritix.Data.EntityCollectionBase<FenladexTableColumnsVEntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexTableColumnsVCollection()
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
                // is FenladexTableColumnsVFactory of whichever context is current at read time.
                return DataContext.Current.FenladexTableColumnsVFactory;
            }
        }
    }
}
