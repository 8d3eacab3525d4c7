namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexPartitionUsersVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexPartitionUsersVCollection : Draritix.Data.EntityCollectionBase<FenladexPartitionUsersVEntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexPartitionUsersVCollection()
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
                // Read from DataContext.Current on every access, not cached, so the factory used
                // is FenladexPartitionUsersVFactory of whichever context is current at read time.
                return DataContext.Current.FenladexPartitionUsersVFactory;
            }
        }
    }
}
