namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexUsrPicklistRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexUsrPicklistRCollection : Draritix.Data.EntityCollectionBase<FenladexUsrPicklistREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexUsrPicklistRCollection()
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
                // FenladexUsrPicklistRFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexUsrPicklistRFactory;
            }
        }
    }
}
