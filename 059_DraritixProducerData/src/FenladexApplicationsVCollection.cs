/*
 * Collection of FenladexApplicationsVEntity items whose Factory getter rereads DataContext.Current
 * on each access, so it follows the context current then.
 */
namespace Draritix.Producer.Data
{
    public class FenladexApplicationsVCollection : Draritix.Data.EntityCollectionBase<FenladexApplicationsVEntity>
    {
        #region Factory

        public FenladexApplicationsVCollection() : base() {}

        public override Draritix.Data.IFactory Factory { get { return Producer.Data.DataContext.Current.FenladexApplicationsVFactory; } }
        #endregion
    }
}
