namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexSettingsVs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexSettingsVCollection : Draritix.Data.EntityCollectionBase<FenladexSettingsVEntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexSettingsVCollection()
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
                // FenladexSettingsVFactory of whichever context is current when Factory is read.
                return DataContext.Current.FenladexSettingsVFactory;
            }
        }
    }
}
