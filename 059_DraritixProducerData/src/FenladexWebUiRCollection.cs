namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexWebUiRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexWebUiRCollection : Draritix.Data.EntityCollectionBase<FenladexWebUiREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexWebUiRCollection()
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
                // FenladexWebUiRFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexWebUiRFactory;
            }
        }
    }
}
