// The models' list icon that SelectModelList reads (Resources.FenladexCompositionModelsR), in no file, in the form of
// 054's other resource images.
namespace Draritix.Producer.Composition.Properties
{
    public partial class Resources
    {
        public static System.Drawing.Bitmap FenladexCompositionModelsR {
            get {
                object obj = ResourceManager.GetObject("FenladexCompositionModelsR", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
