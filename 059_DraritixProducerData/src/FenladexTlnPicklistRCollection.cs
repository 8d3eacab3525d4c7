namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexTlnPicklistRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexTlnPicklistRCollection : Draritix.Data.EntityCollectionBase<FenladexTlnPicklistREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexTlnPicklistRCollection()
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
                // FenladexTlnPicklistRFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexTlnPicklistRFactory;
            }
        }
    }
}
