namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexObjectsRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexObjectsRCollection : Draritix.Data.EntityCollectionBase<FenladexObjectsREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexObjectsRCollection()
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
                // FenladexObjectsRFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexObjectsRFactory;
            }
        }
    }
}
