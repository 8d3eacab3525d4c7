namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexTcnPicklistRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexTcnPicklistRCollection : Draritix.Data.EntityCollectionBase<FenladexTcnPicklistREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexTcnPicklistRCollection()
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
                // FenladexTcnPicklistRFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexTcnPicklistRFactory;
            }
        }
    }
}
