/*
 * Collection of FenladexApnLanguagesVEntity items whose Factory getter rereads DataContext.Current
 * on each access, so it follows the context current then.
 */
namespace Draritix.Producer.Data
{
    public class FenladexApnLanguagesVCollection : Draritix.Data.EntityCollectionBase<FenladexApnLanguagesVEntity>
    {
        #region Factory

        public FenladexApnLanguagesVCollection() : base() {}

        public override Draritix.Data.IFactory Factory { get { return Producer.Data.DataContext.Current.FenladexApnLanguagesVFactory; } }
        #endregion
    }
}
