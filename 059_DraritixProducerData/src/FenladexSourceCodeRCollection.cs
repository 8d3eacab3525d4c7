namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexSourceCodeRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexSourceCodeRCollection : Draritix.Data.EntityCollectionBase<FenladexSourceCodeREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexSourceCodeRCollection()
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
                // FenladexSourceCodeRFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexSourceCodeRFactory;
            }
        }
    }
}
