namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexWsCacheVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexWsCacheVCollection : Draritix.Data.EntityCollectionBase<FenladexWsCacheVEntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexWsCacheVCollection()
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
                // FenladexWsCacheVFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexWsCacheVFactory;
            }
        }
    }
}
