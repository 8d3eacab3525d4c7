namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexTablesVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexTablesVCollection : Draritix.Data.EntityCollectionBase<FenladexTablesVEntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexTablesVCollection()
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
                // FenladexTablesVFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexTablesVFactory;
            }
        }
    }
}
