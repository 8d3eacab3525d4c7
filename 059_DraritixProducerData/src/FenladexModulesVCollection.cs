namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexModulesVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexModulesVCollection : Draritix.Data.EntityCollectionBase<FenladexModulesVEntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexModulesVCollection()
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
                // FenladexModulesVFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexModulesVFactory;
            }
        }
    }
}
