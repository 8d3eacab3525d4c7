/*
 * Collection of FenladexAlePicklistREntity items whose Factory getter rereads DataContext.Current
 * on each access, so it follows the context current then.
 */
namespace Draritix.Producer.Data
{
    public class FenladexAlePicklistRCollection : Draritix.Data.EntityCollectionBase<FenladexAlePicklistREntity>
    {
        #region Factory

        public FenladexAlePicklistRCollection() : base() {}

        public override Draritix.Data.IFactory Factory { get { return Producer.Data.DataContext.Current.FenladexAlePicklistRFactory; } }
        #endregion
    }
}
