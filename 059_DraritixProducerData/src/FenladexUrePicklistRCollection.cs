namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexUrePicklistRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexUrePicklistRCollection : Draritix.Data.EntityCollectionBase<FenladexUrePicklistREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexUrePicklistRCollection()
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
                // FenladexUrePicklistRFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexUrePicklistRFactory;
            }
        }
    }
}
