/*
 * Collection of FenladexApplicationUsersVEntity items whose Factory getter rereads
 * DataContext.Current on each access, so it follows the context current then.
 */
namespace Draritix.Producer.Data
{
    public class FenladexApplicationUsersVCollection : Draritix.Data.EntityCollectionBase<FenladexApplicationUsersVEntity>
    {
        #region Factory

        public FenladexApplicationUsersVCollection() : base() {}

        public override Draritix.Data.IFactory Factory { get { return Producer.Data.DataContext.Current.FenladexApplicationUsersVFactory; } }
        #endregion
    }
}
