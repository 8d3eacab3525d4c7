namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexMyRolesRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexMyRolesRCollection : Draritix.Data.EntityCollectionBase<FenladexMyRolesREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexMyRolesRCollection()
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
                // FenladexMyRolesRFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexMyRolesRFactory;
            }
        }
    }
}
