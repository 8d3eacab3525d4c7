/*
 * Collection of FenladexAttributeRulesVEntity items whose Factory getter rereads
 * DataContext.Current on each access, so it follows the context current then.
 */
namespace Draritix.Producer.Data
{
    public class FenladexAttributeRulesVCollection : Draritix.Data.EntityCollectionBase<FenladexAttributeRulesVEntity>
    {
        #region Factory

        public FenladexAttributeRulesVCollection() : base() {}

        public override Draritix.Data.IFactory Factory { get { return Producer.Data.DataContext.Current.FenladexAttributeRulesVFactory; } }
        #endregion
    }
}
