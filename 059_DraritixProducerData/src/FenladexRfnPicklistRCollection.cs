namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexRfnPicklistRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexRfnPicklistRCollection : Draritix.Data.EntityCollectionBase<FenladexRfnPicklistREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexRfnPicklistRCollection()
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
                // FenladexRfnPicklistRFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexRfnPicklistRFactory;
            }
        }
    }
}
