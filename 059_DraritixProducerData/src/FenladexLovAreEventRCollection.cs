namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexLovAreEventRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexLovAreEventRCollection : Draritix.Data.EntityCollectionBase<FenladexLovAreEventREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexLovAreEventRCollection()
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
                // FenladexLovAreEventRFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexLovAreEventRFactory;
            }
        }
    }
}
