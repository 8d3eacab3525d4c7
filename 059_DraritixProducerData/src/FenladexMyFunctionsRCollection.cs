namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexMyFunctionsRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexMyFunctionsRCollection : Draritix.Data.EntityCollectionBase<FenladexMyFunctionsREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexMyFunctionsRCollection()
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
                // FenladexMyFunctionsRFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexMyFunctionsRFactory;
            }
        }
    }
}
