using Draritix.Data;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using Draritix.Basics;

namespace Draritix.Cloud.Shared {
    /// <summary>
    ///   Strongly-typed resource used to translate texts.
    /// </summary>
    public partial class DefaultCloudTranslations : DefaultTranslations {
        
        /// <summary>
        ///   In Oracle it is not possible to return multiple records from a single Query / Invoke. You can have a Disk Marc Limit with a Maximum value of 1.
        /// </summary>
        public static string fenladex_cloud_ahr261_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr261_user_message");
        }
        
        /// <summary>
        ///   While LocationZip can be NULL, Storage == Zip requires LocationZip to be filled. So you can not set both to NULL.
        /// </summary>
        public static string fenladex_cloud_ahr264_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr264_user_message");
        }
        
        /// <summary>
        ///   For a Single RAM Limit even a Minimum is not allowed because it is Fixed, so also no range is allowed.
        /// </summary>
        public static string fenladex_cloud_ahr265_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr265_user_message");
        }
        
        /// <summary>
        ///   A Single RAM Limit can not have no Max value because it is Fixed, so Minimum&apos;s not allowed.
        /// </summary>
        public static string fenladex_cloud_ahr268_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr268_user_message");
        }
        
        /// <summary>
        ///   In Oracle RDBMS if you want to send data to end users over Email you either need to send LOBs data with specific Shortcuts like SvcError or should use a trigger (for all staff servers this is not possible).
        /// </summary>
        public static string fenladex_cloud_ahr269_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr269_hint");
        }
        
        /// <summary>
        ///   Cloud: Oracle cannot send Emails.
        /// </summary>
        public static string fenladex_cloud_ahr269_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr269_user_message");
        }
        
        /// <summary>
        ///   In the Oracle RDBMS we never know how a process uses Http so there we can not set a Limit for it. If you need it to be Limited put it in a Region, Sandbox or Limited Script Session.
        /// </summary>
        public static string fenladex_cloud_ahr270_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr270_hint");
        }
        
        /// <summary>
        ///   For a Single Http Limit even a Minimum is not allowed because it is Fixed, so also no range is allowed.
        /// </summary>
        public static string fenladex_cloud_ahr270_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr270_user_message");
        }
        
        /// <summary>
        ///   In the Oracle RDBMS there is no Disk Limit for Http. This is cause the Http process is handled by a Apache Server so it&apos;s not running in the Oracle RDBMS process.
        /// </summary>
        public static string fenladex_cloud_ahr271_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr271_hint");
        }
        
        /// <summary>
        ///   We can&apos;t create a limit, because in Oracle the RDBMS is limited by your Server resources so we can&apos;t limit the Http process. You have to do this in your hosting Environment (Linux, Windows).
        /// </summary>
        public static string fenladex_cloud_ahr271_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr271_user_message");
        }
        
        /// <summary>
        ///   If Disk Marc is enabled, Disk Marc Limit CPU can&apos;t be used.
        /// </summary>
        public static string fenladex_cloud_ahr276_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr276_user_message");
        }
        
        /// <summary>
        ///   If Disk Marc Limit CPU is enabled, Disk Marc is required.
        /// </summary>
        public static string fenladex_cloud_ahr277_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr277_user_message");
        }
        
        /// <summary>
        ///   A Mem Limit can not have both Min and Max as 0 values, because a limited query should also return error messages.
        /// </summary>
        public static string fenladex_cloud_ahr279_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr279_user_message");
        }
        
        /// <summary>
        ///   If Strict Send Log &amp; Trace is enabled, Strict Read Log &amp; Trace is required.
        /// </summary>
        public static string fenladex_cloud_ahr282_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr282_user_message");
        }
        
        /// <summary>
        ///   If Strict Read Log &amp; Trace is disabled, Strict Send Log &amp; Trace cannot be disabled.
        /// </summary>
        public static string fenladex_cloud_ahr283_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr283_user_message");
        }
        
        /// <summary>
        ///   If you try to define a Prio level for your sandbox you should logically use the direct option a staff server as a Filled Prio level not equal 0 is not possible.
        /// </summary>
        public static string fenladex_cloud_ahr286_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr286_user_message");
        }
        
        /// <summary>
        ///   The 10_g retirement date has passed.
        /// </summary>
        public static string fenladex_cloud_ahr454_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr454_user_message");
        }
        
        /// <summary>
        ///   The 8_i retirement date has passed.
        /// </summary>
        public static string fenladex_cloud_ahr455_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr455_user_message");
        }
        
        /// <summary>
        ///   Sitemaps can and may not be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr500_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr500_hint");
        }
        
        /// <summary>
        ///   Cannot delete a tag in an online version that one cannot rebase afterwards.
        /// </summary>
        public static string fenladex_cloud_ahr500_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr500_user_message");
        }
        
        /// <summary>
        ///   Assemblies can and may not be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr501_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr501_hint");
        }
        
        public static string fenladex_cloud_ahr501_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr501_user_message");
        }
        
        /// <summary>
        ///   Panels can and may not be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr502_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr502_hint");
        }
        
        public static string fenladex_cloud_ahr502_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr502_user_message");
        }
        
        /// <summary>
        ///   Activations can and may not be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr503_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr503_hint");
        }
        
        public static string fenladex_cloud_ahr503_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr503_user_message");
        }
        
        /// <summary>
        ///   Objectifiers can and may not be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr504_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr504_hint");
        }
        
        public static string fenladex_cloud_ahr504_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr504_user_message");
        }
        
        /// <summary>
        ///   Panel part can and may not be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr505_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr505_hint");
        }
        
        public static string fenladex_cloud_ahr505_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr505_user_message");
        }
        
        /// <summary>
        ///   Process type can and may not be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr506_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr506_hint");
        }
        
        public static string fenladex_cloud_ahr506_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr506_user_message");
        }
        
        /// <summary>
        ///   Parameter can and may not be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr507_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr507_hint");
        }
        
        public static string fenladex_cloud_ahr507_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr507_user_message");
        }
        
        /// <summary>
        ///   Module definitions can and may not be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr508_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr508_hint");
        }
        
        public static string fenladex_cloud_ahr508_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr508_user_message");
        }
        
        /// <summary>
        ///   Region descriptions can and may not be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr509_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr509_hint");
        }
        
        public static string fenladex_cloud_ahr509_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr509_user_message");
        }
        
        /// <summary>
        ///   Process controllers can and may not be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr510_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr510_hint");
        }
        
        public static string fenladex_cloud_ahr510_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr510_user_message");
        }
        
        /// <summary>
        ///   Value descriptions can and may not be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr511_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr511_hint");
        }
        
        public static string fenladex_cloud_ahr511_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr511_user_message");
        }
        
        /// <summary>
        ///   Field descriptions can and may not be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr512_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr512_hint");
        }
        
        public static string fenladex_cloud_ahr512_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr512_user_message");
        }
        
        /// <summary>
        ///   Group descriptions can and may not be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr513_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr513_hint");
        }
        
        public static string fenladex_cloud_ahr513_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr513_user_message");
        }
        
        /// <summary>
        ///   Module trees can and may not be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr514_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr514_hint");
        }
        
        public static string fenladex_cloud_ahr514_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr514_user_message");
        }
        
        /// <summary>
        ///   Processes can and may not be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr515_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr515_hint");
        }
        
        public static string fenladex_cloud_ahr515_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr515_user_message");
        }
        
        /// <summary>
        ///   Apps can&apos;t be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr516_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr516_hint");
        }
        
        public static string fenladex_cloud_ahr516_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr516_user_message");
        }
        
        /// <summary>
        ///   Apps can&apos;t be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr517_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr517_hint");
        }
        
        public static string fenladex_cloud_ahr517_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr517_user_message");
        }
        
        /// <summary>
        ///   Processes can only be deleted from Csv files that came with the installation.
        /// </summary>
        public static string fenladex_cloud_ahr518_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr518_hint");
        }
        
        public static string fenladex_cloud_ahr518_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr518_user_message");
        }
        
        /// <summary>
        ///   License periods can individually be considered as continued when they&apos;re either the one last by Date From or Date Until.
        /// </summary>
        public static string fenladex_cloud_ahr519_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr519_hint");
        }
        
        /// <summary>
        ///   License periods can&apos;t be individually deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr519_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr519_user_message");
        }
        
        /// <summary>
        ///   Services can&apos;t be deleted in/from Cloud and can only be deleted with the associated application.
        /// </summary>
        public static string fenladex_cloud_ahr520_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr520_hint");
        }
        
        /// <summary>
        ///   Global customer services like AgilityPlanner, AgilityConnect and &apos;Simple Single Login&apos; were created and are therefore named &apos;created&apos;.
        /// </summary>
        public static string fenladex_cloud_ahr520_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr520_user_message");
        }
        
        /// <summary>
        ///   System services can&apos;t be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr521_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr521_hint");
        }
        
        /// <summary>
        ///   Service types can and may not be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr521_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr521_user_message");
        }
        
        /// <summary>
        ///   System services&apos;s service types cannot be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr522_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr522_hint");
        }
        
        /// <summary>
        ///   Service licenses can and may not be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr522_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr522_user_message");
        }
        
        /// <summary>
        ///   User license classes can and may not be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr523_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr523_hint");
        }
        
        /// <summary>
        ///   Cloud: Deleting global license classes is not possible.
        /// </summary>
        public static string fenladex_cloud_ahr523_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr523_user_message");
        }
        
        /// <summary>
        ///   User license classes&apos;s service types cannot be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr524_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr524_hint");
        }
        
        /// <summary>
        ///   Cloud: Deleting the service types of global license classes is not possible.
        /// </summary>
        public static string fenladex_cloud_ahr524_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr524_user_message");
        }
        
        /// <summary>
        ///   Service license classes can and may not be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr525_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr525_hint");
        }
        
        /// <summary>
        ///   Cloud: Deleting global license classes is not possible.
        /// </summary>
        public static string fenladex_cloud_ahr525_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr525_user_message");
        }
        
        /// <summary>
        ///   Service license classes&apos;s service types cannot be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr526_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr526_hint");
        }
        
        /// <summary>
        ///   Cloud: Deleting the service types of global license classes is not possible.
        /// </summary>
        public static string fenladex_cloud_ahr526_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr526_user_message");
        }
        
        /// <summary>
        ///   Object processes can&apos;t be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr527_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr527_hint");
        }
        
        /// <summary>
        ///   Assembly versions can and may not be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr527_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr527_user_message");
        }
        
        /// <summary>
        ///   Assembly versions can only be deleted from Csv files that came with the installation.
        /// </summary>
        public static string fenladex_cloud_ahr528_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr528_hint");
        }
        
        /// <summary>
        ///   Versions who are not identified as Last Core cannot be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr528_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr528_user_message");
        }
        
        /// <summary>
        ///   Synonyms can only be deleted from Csv files that came with the installation.
        /// </summary>
        public static string fenladex_cloud_ahr529_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr529_hint");
        }
        
        /// <summary>
        ///   Process alias&apos; can&apos;t be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr529_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr529_user_message");
        }
        
        /// <summary>
        ///   Documentation can and may not be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr530_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr530_hint");
        }
        
        /// <summary>
        ///   Titles can and may not be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr530_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr530_user_message");
        }
        
        /// <summary>
        ///   Partial log files can&apos;t be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr531_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr531_hint");
        }
        
        /// <summary>
        ///   Activations can&apos;t be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr531_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr531_user_message");
        }
        
        /// <summary>
        ///   Panel jobs can&apos;t be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr532_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr532_hint");
        }
        
        /// <summary>
        ///   Panel jobs can and may not be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr532_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr532_user_message");
        }
        
        /// <summary>
        ///   Activation jobs can&apos;t be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr533_hint(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr533_hint");
        }
        
        /// <summary>
        ///   Activation jobs can and may not be deleted in/from Cloud.
        /// </summary>
        public static string fenladex_cloud_ahr533_user_message(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ahr533_user_message");
        }
        
        /// <summary>
        ///   Alias
        /// </summary>
        public static string fenladex_cloud_alias(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_alias");
        }
        
        /// <summary>
        ///   Same alias as connectionname.
        /// </summary>
        public static string fenladex_cloud_alias_tip(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_alias_tip");
        }
        
        /// <summary>
        ///   all
        /// </summary>
        public static string fenladex_cloud_all(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_all");
        }
        
        /// <summary>
        ///   All invoices are paid
        /// </summary>
        public static string fenladex_cloud_all_invoices_paid(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_all_invoices_paid");
        }
        
        /// <summary>
        ///   All invoices are paid
        /// </summary>
        public static string fenladex_cloud_all_invoices_paid_checkmark(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_all_invoices_paid_checkmark");
        }
        
        /// <summary>
        ///   This customer has {0}
        /// </summary>
        public static string fenladex_cloud_all_overdue_invoices_par1(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_all_overdue_invoices_par1");
        }
        
        /// <summary>
        ///   and there  {0}
        /// </summary>
        public static string fenladex_cloud_all_overdue_invoices_par2(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_all_overdue_invoices_par2");
        }
        
        /// <summary>
        ///   This customer has {0}
        /// </summary>
        public static string fenladex_cloud_all_unpaid_invoices_par1(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_all_unpaid_invoices_par1");
        }
        
        /// <summary>
        ///   Allow connection pooling
        /// </summary>
        public static string fenladex_cloud_allow_connection_pooling(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_allow_connection_pooling");
        }
        
        /// <summary>
        ///   Allow or forbid connection pooling on the server.
        /// </summary>
        public static string fenladex_cloud_allow_connection_pooling_tip(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_allow_connection_pooling_tip");
        }
        
        /// <summary>
        ///   Almost there ...
        /// </summary>
        public static string fenladex_cloud_almost_there_ellipsis_lc(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_almost_there_ellipsis_lc");
        }
        
        /// <summary>
        ///   Also for complex processes
        /// </summary>
        public static string fenladex_cloud_also_for_complex_processes(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_also_for_complex_processes");
        }
        
        /// <summary>
        ///   Automate other processes and integrate with the services you use every day.
        /// </summary>
        public static string fenladex_cloud_also_for_complex_processes_text(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_also_for_complex_processes_text");
        }
        
        /// <summary>
        ///   Amount
        /// </summary>
        public static string fenladex_cloud_amount(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_amount");
        }
        
        /// <summary>
        ///   Amount excl. Vat
        /// </summary>
        public static string fenladex_cloud_amount_excl_vat(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_amount_excl_vat");
        }
        
        /// <summary>
        ///   Amount net
        /// </summary>
        public static string fenladex_cloud_amount_net(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_amount_net");
        }
        
        /// <summary>
        ///   Amount per unit
        /// </summary>
        public static string fenladex_cloud_amount_per_unit(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_amount_per_unit");
        }
        
        /// <summary>
        ///   Anonymize personal data
        /// </summary>
        public static string fenladex_cloud_anonymize_personal_data(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_anonymize_personal_data");
        }
        
        /// <summary>
        ///   Enable to anonymize personal data, except user name, machine name and client name, in server and cluster log files such as IUSR and AP_username.
        /// </summary>
        public static string fenladex_cloud_anonymize_personal_data_tip(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_anonymize_personal_data_tip");
        }
        
        /// <summary>
        ///   Anonymize strings
        /// </summary>
        public static string fenladex_cloud_anonymize_strings(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_anonymize_strings");
        }
        
        /// <summary>
        ///   Enable to hide strings surrounded with quotes in server and cluster log files.
        /// </summary>
        public static string fenladex_cloud_anonymize_strings_tip(GlobalState owner, ExecutionOptions  executionOptions) {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_anonymize_strings_tip");
        }
    }
}
