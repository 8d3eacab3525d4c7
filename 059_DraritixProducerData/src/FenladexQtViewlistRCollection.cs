namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexQtViewlistRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexQtViewlistRCollection : Draritix.Data.EntityCollectionBase<FenladexQtViewlistREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexQtViewlistRCollection()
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
                // FenladexQtViewlistRFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexQtViewlistRFactory;
            }
        }
    }
}
