namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides a strong-typed collection of FenladexLovDeleteRuleRs. All default Collections classes derived from EntityCollectionBase.
    /// </summary>
    public class FenladexLovDeleteRuleRCollection : Draritix.Data.EntityCollectionBase<FenladexLovDeleteRuleREntity>
    {
		/// <summary>
        /// Constructor.
        /// </summary>
        public FenladexLovDeleteRuleRCollection()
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
                // Read from DataContext.Current on every access, not cached, so the factory used
                // is FenladexLovDeleteRuleRFactory of whichever context is current at read time.
                return DataContext.Current.FenladexLovDeleteRuleRFactory;
            }
        }
    }
}
