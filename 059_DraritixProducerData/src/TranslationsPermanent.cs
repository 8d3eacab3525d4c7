using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Provides permanent accessors to translations with code parameters.
    /// </summary>
    public static class TranslationsPermanent
    {
        /// <summary>
        /// #fenladex_pis001
        /// </summary>
        public static string fenladex_pis001_user_message_par1 =>  "The product installation user configuration can not be loaded. The file '{0}' will be disabled.";
        /// <summary>
        /// #fenladex_pis001
        /// </summary>
        public static string fenladex_pis001_hint => "Please investigate manually.";
        /// <summary>
        /// #fenladex_pis022
        /// </summary>
        public static string fenladex_pis022_user_message =>  "The product installation user configuration can not be loaded.";
        /// <summary>
        /// #fenladex_pis022
        /// </summary>
        public static string fenladex_pis022_hint => "Please investigate manually.";
    }
}
