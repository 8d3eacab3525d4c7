// The models' list icon that SelectModelList reads (Resources.FenladexCompositionModelsR) and the hook assemblies'
// extension that HookEdit reads (ASSEMBLY_EXTENSION), in no file, in the form of 054's other resources.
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

        public static string ASSEMBLY_EXTENSION {
            get {
                return ResourceManager.GetString("ASSEMBLY_EXTENSION", resourceCulture);
            }
        }
    }
}
