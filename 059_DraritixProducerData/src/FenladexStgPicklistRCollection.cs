namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexStgPicklistRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexStgPicklistRCollection : Draritix.Data.EntityCollectionBase<FenladexStgPicklistREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexStgPicklistRCollection()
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
                // FenladexStgPicklistRFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexStgPicklistRFactory;
            }
        }
    }
}
