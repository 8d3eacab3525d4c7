namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexPartitionsVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexPartitionsVCollection : Draritix.Data.EntityCollectionBase<FenladexPartitionsVEntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexPartitionsVCollection()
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
                // FenladexPartitionsVFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexPartitionsVFactory;
            }
        }
    }
}
