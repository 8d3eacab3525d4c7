namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexLgePicklistRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexLgePicklistRCollection : Draritix.Data.EntityCollectionBase<FenladexLgePicklistREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexLgePicklistRCollection()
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
                // FenladexLgePicklistRFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexLgePicklistRFactory;
            }
        }
    }
}
