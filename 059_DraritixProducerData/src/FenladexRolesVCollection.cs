namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexRolesVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexRolesVCollection : Draritix.Data.EntityCollectionBase<FenladexRolesVEntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexRolesVCollection()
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
                // FenladexRolesVFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexRolesVFactory;
            }
        }
    }
}
