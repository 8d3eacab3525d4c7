/*
 * Collection of FenladexApnPicklistREntity items whose Factory getter rereads DataContext.Current
 * on each access, so it follows the context current then.
 */
namespace Draritix.Producer.Data
{
    public class FenladexApnPicklistRCollection : Draritix.Data.EntityCollectionBase<FenladexApnPicklistREntity>
    {
        #region Factory

        public FenladexApnPicklistRCollection() : base() {}

        public override Draritix.Data.IFactory Factory { get { return Producer.Data.DataContext.Current.FenladexApnPicklistRFactory; } }
        #endregion
    }
}
