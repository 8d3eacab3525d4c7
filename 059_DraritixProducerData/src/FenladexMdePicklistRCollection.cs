namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexMdePicklistRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexMdePicklistRCollection : Draritix.Data.EntityCollectionBase<FenladexMdePicklistREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexMdePicklistRCollection()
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
                // FenladexMdePicklistRFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexMdePicklistRFactory;
            }
        }
    }
}
