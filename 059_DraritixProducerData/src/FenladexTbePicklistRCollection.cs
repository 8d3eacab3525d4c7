namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexTbePicklistRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexTbePicklistRCollection : Draritix.Data.EntityCollectionBase<FenladexTbePicklistREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexTbePicklistRCollection()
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
                // FenladexTbePicklistRFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexTbePicklistRFactory;
            }
        }
    }
}
