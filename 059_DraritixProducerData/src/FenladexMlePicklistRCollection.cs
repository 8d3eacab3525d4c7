namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexMlePicklistRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexMlePicklistRCollection : Draritix.Data.EntityCollectionBase<FenladexMlePicklistREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexMlePicklistRCollection()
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
                // FenladexMlePicklistRFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexMlePicklistRFactory;
            }
        }
    }
}
