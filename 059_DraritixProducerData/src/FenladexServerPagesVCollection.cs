namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexServerPagesVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexServerPagesVCollection : Draritix.Data.EntityCollectionBase<FenladexServerPagesVEntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexServerPagesVCollection()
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
                // FenladexServerPagesVFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexServerPagesVFactory;
            }
        }
    }
}
