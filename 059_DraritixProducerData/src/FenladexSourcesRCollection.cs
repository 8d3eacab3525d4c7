namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexSourcesRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexSourcesRCollection : Draritix.Data.EntityCollectionBase<FenladexSourcesREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexSourcesRCollection()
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
                // FenladexSourcesRFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexSourcesRFactory;
            }
        }
    }
}
