using System;
using System.Drawing;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.QueryTool.Properties;

namespace Draritix.Producer.QueryTool
{
    /// <summary>
    /// The members of the newer utility base that the Query Tool gives: its logos, the user's details and the other
    /// programs, which the Query Tool for Windows does not open.
    /// </summary>
    public partial class Utility
    {
        /// <summary>
        /// The settings file with the connections that the start reads (044's DataContextProvider): the one it read last.
        /// </summary>
        public string UsedSettingsFileName => DataContextProvider.Current.LastLoadedSettingsFileName;

        public override Bitmap GetApplicationLogoSmall(GlobalState owner, ExecutionOptions executionOptions)
        {
            return WindowsUIHelper.GetQueryToolLogoSmall(owner, executionOptions);
        }

        public override Bitmap GetApplicationLogoMedium(GlobalState owner, ExecutionOptions executionOptions)
        {
            return WindowsUIHelper.GetQueryToolLogoMedium(owner, executionOptions);
        }

        public override Bitmap GetApplicationVariantLogoMedium(GlobalState owner, ExecutionOptions executionOptions, string ultimateProvider = null)
        {
            return GetApplicationLogoMedium(owner, executionOptions);
        }

        public override Bitmap GetApplicationLogoLarge(GlobalState owner, ExecutionOptions executionOptions)
        {
            return Resources.draritix_querytool;
        }

        public override Bitmap GetApplicationFeedbackLogo(GlobalState owner, ExecutionOptions executionOptions)
        {
            return Resources.feedback_query_tool_413x78;
        }

        public override string UserEmailAddress => CurrentUser?.usr_email_address;

        public override string UserPhoneNumber => CurrentUser?.usr_phone_number;

        public override string UserLdapUserName => CurrentUser?.usr_ldap_user;

        public override Tree<string, ReportingMenuItem> GetMenusByFunction(GlobalState owner, ExecutionOptions executionOptions, string function)
        {
            return GetMenusByFunction(function);
        }

        public override void OpenReport(GlobalState owner, ExecutionOptions executionOptions, ReportingMenuItem reportingMenuItem, IEntity entity)
        {
            OpenReport(reportingMenuItem, entity);
        }

        public override void OpenWebUrl(GlobalState owner, ExecutionOptions executionOptions, string url)
        {
            OpenWebUrl(url);
        }

        public override void OpenUrl(GlobalState owner, ExecutionOptions executionOptions, string url)
        {
            WindowsUIHelper.OpenUrl(owner, executionOptions, url);
        }

        public override string GetOsName(GlobalState owner, ExecutionOptions executionOptions)
        {
            return Environment.OSVersion.VersionString;
        }

        // The Query Tool for Windows has no other program, licence form, debug view or online assistance to open: the
        // screens that open them (the WPF Query Tool's) are not part of this program.

        public override void OpenStudio(GlobalState owner, ExecutionOptions executionOptions)
        {
        }

        public override void OpenQueryTool(GlobalState owner, ExecutionOptions executionOptions, bool newWindow = false)
        {
        }

        public override void OpenDataLoader(GlobalState owner, ExecutionOptions executionOptions)
        {
        }

        public override void ShowLicenseForm(GlobalState owner, ExecutionOptions executionOptions)
        {
        }

        public override void ShowServerLicenseForm(GlobalState owner, ExecutionOptions executionOptions)
        {
        }

        public override void RequestOnlineAssistance(GlobalState owner, ExecutionOptions executionOptions, string subject = null, string message = null)
        {
        }

        public override void SaveDebugViewOnPath(GlobalState owner, ExecutionOptions executionOptions, string targetPath)
        {
        }
    }
}
