namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexLovDataTypeRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexLovDataTypeRCollection : Draritix.Data.EntityCollectionBase<FenladexLovDataTypeREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexLovDataTypeRCollection()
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
                // FenladexLovDataTypeRFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexLovDataTypeRFactory;
            }
        }
    }
}
