/*
 * Collection of FenladexActiveSessionsREntity items whose Factory getter rereads
 * DataContext.Current on each access, so it follows the context current then.
 */
namespace Draritix.Producer.Data
{
    public class FenladexActiveSessionsRCollection : Draritix.Data.EntityCollectionBase<FenladexActiveSessionsREntity>
    {
        #region Factory

        public FenladexActiveSessionsRCollection() : base() {}

        public override Draritix.Data.IFactory Factory { get { return Producer.Data.DataContext.Current.FenladexActiveSessionsRFactory; } }
        #endregion
    }
}
