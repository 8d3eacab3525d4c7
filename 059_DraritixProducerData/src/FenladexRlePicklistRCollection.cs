namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexRlePicklistRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexRlePicklistRCollection : Draritix.Data.EntityCollectionBase<FenladexRlePicklistREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexRlePicklistRCollection()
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
                // FenladexRlePicklistRFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexRlePicklistRFactory;
            }
        }
    }
}
