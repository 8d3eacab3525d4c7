using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.Resources;

using Draritix.Data;

namespace Draritix.Cloud.Shared
{
    public partial class DefaultCloudTranslations : DefaultTranslations
    {
        public static string fenladex_cloud_prg_collect(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_collect");
        }
        /// <summary>
        /// This is a separate key from fenladex_cloud_prg_collect. The two texts are looked up
        /// independently, so each must exist on its own.
        /// </summary>
        public static string fenladex_cloud_prg_collect_off(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_collect_off");
        }
        public static string fenladex_cloud_prg_collect_tip(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_prg_collect_tip");
        }
    }
}
