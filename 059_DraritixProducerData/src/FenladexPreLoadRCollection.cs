namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexPreLoadRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexPreLoadRCollection : Draritix.Data.EntityCollectionBase<FenladexPreLoadREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexPreLoadRCollection()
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
                // FenladexPreLoadRFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexPreLoadRFactory;
            }
        }
    }
}
