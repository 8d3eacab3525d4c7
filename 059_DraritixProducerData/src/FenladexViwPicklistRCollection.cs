namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexViwPicklistRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexViwPicklistRCollection : Draritix.Data.EntityCollectionBase<FenladexViwPicklistREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexViwPicklistRCollection()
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
                // FenladexViwPicklistRFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexViwPicklistRFactory;
            }
        }
    }
}
