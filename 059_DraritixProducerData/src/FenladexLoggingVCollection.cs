namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexLoggingVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexLoggingVCollection : Draritix.Data.EntityCollectionBase<FenladexLoggingVEntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexLoggingVCollection()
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
                // FenladexLoggingVFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexLoggingVFactory;
            }
        }
    }
}
