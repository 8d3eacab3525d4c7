namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexLovTbeDataRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexLovTbeDataRCollection : Draritix.Data.EntityCollectionBase<FenladexLovTbeDataREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexLovTbeDataRCollection()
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
                // FenladexLovTbeDataRFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexLovTbeDataRFactory;
            }
        }
    }
}
