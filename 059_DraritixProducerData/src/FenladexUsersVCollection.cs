namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexUsersVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexUsersVCollection : Draritix.Data.EntityCollectionBase<FenladexUsersVEntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexUsersVCollection()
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
                // FenladexUsersVFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexUsersVFactory;
            }
        }
    }
}
