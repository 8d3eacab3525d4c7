/*
 * Collection of FenladexAurPicklistREntity items whose Factory getter rereads DataContext.Current
 * on each access, so it follows the context current then.
 */
namespace Draritix.Producer.Data
{
    public class FenladexAurPicklistRCollection : Draritix.Data.EntityCollectionBase<FenladexAurPicklistREntity>
    {
        #region Factory

        public FenladexAurPicklistRCollection() : base() {}

        public override Draritix.Data.IFactory Factory { get { return Producer.Data.DataContext.Current.FenladexAurPicklistRFactory; } }
        #endregion
    }
}
