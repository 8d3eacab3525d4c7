namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexViewColumnsVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexViewColumnsVCollection : Draritix.Data.EntityCollectionBase<FenladexViewColumnsVEntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexViewColumnsVCollection()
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
                // FenladexViewColumnsVFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexViewColumnsVFactory;
            }
        }
    }
}
