namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexLicensesVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexLicensesVCollection : Draritix.Data.EntityCollectionBase<FenladexLicensesVEntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexLicensesVCollection()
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
                // FenladexLicensesVFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexLicensesVFactory;
            }
        }
    }
}
