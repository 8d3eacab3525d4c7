namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexUserRolesVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexUserRolesVCollection : Draritix.Data.EntityCollectionBase<FenladexUserRolesVEntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexUserRolesVCollection()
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
                // FenladexUserRolesVFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexUserRolesVFactory;
            }
        }
    }
}
