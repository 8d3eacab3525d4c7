// The members of the current utility base (062's UtilityBase, 006's UtilityBaseCore) that Utility, the base of each Office
// add-in's utility, gives, in no file of 054: the add-in's logos (its composition add-in images), the user's details
// (the user of the cache manager), the host application's name (the add-in's globals) and the other programs and
// screens, which an Office add-in does not open (as the Excel add-in's utility: "Not available").
using System;
using System.Drawing;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Composition
{
  public abstract partial class Utility
  {
    /// <summary>
    /// Each logo method ignores the session and options and returns a fixed resource picked by its
    /// name's suffix: 16 for small, 32 for medium, 128 for large and 48 for feedback.
    /// </summary>
    public override Bitmap GetApplicationLogoSmall(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Properties.Resources.composition_addin_16;
    }

    public override Bitmap GetApplicationLogoMedium(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Properties.Resources.composition_addin_32;
    }

    /// <summary>
    /// ultimateProvider is ignored and the call is passed on to GetApplicationLogoMedium, so the
    /// variant logo stays the same as the medium one, including in any subclass that overrides the
    /// medium logo.
    /// </summary>
    public override Bitmap GetApplicationVariantLogoMedium(GlobalState owner, ExecutionOptions executionOptions, string ultimateProvider = null)
    {
      return GetApplicationLogoMedium(owner, executionOptions);
    }

    public override Bitmap GetApplicationLogoLarge(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Properties.Resources.composition_addin_128;
    }

    public override Bitmap GetApplicationFeedbackLogo(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Properties.Resources.composition_addin_48;
    }

    /// <summary>
    /// Each user property reads CacheManager.Current.CurrentUser on every get; with no current user
    /// the null-conditional gives null instead of throwing, though CacheManager.Current itself must
    /// be set.
    /// </summary>
    public override string UserFullName => CacheManager.Current.CurrentUser?.usr_name;

    public override string UserEmailAddress => CacheManager.Current.CurrentUser?.usr_email_address;

    public override string UserPhoneNumber => CacheManager.Current.CurrentUser?.usr_phone_number;

    public override string UserLdapUserName => CacheManager.Current.CurrentUser?.usr_ldap_user;

    /// <summary>
    /// Read from GlobalsHandler.Current on every get, so it follows whatever the globals hold at
    /// that moment.
    /// </summary>
    public override string VstoApplicationName => GlobalsHandler.Current.VstoApplicationName;

    /// <summary>
    /// The server prefix and the web function both report null, so callers get no value rather than
    /// an exception.
    /// </summary>
    public override string ServerPrefixUrl => null;

    public override string OpenWebFunction => null;

    /// <summary>
    /// Environment.OSVersion.VersionString gives the runtime's full OS text, platform and version
    /// together.
    /// </summary>
    public override string GetOsName(GlobalState owner, ExecutionOptions executionOptions)
    {
      return Environment.OSVersion.VersionString;
    }

    /// <summary>
    /// Passed to WindowsUIHelper.OpenUrl with the same session and options, unlike OpenWebUrl
    /// below, which is refused.
    /// </summary>
    public override void OpenUrl(GlobalState owner, ExecutionOptions executionOptions, string url)
    {
      WindowsUIHelper.OpenUrl(owner, executionOptions, url);
    }

    /// <summary>
    /// No menu tree for any function: callers get null rather than the exception that the Open
    /// members below throw.
    /// </summary>
    public override Tree<string, ReportingMenuItem> GetMenusByFunction(GlobalState owner, ExecutionOptions executionOptions, string function)
    {
      return null;
    }

    /// <summary>
    /// This and every member below throw the exception that NotAvailable builds; throwing here, not
    /// in the helper, starts the stack trace at the refused member.
    /// </summary>
    public override void OpenReport(GlobalState owner, ExecutionOptions executionOptions, ReportingMenuItem reportingMenuItem, IEntity entity)
    {
      throw NotAvailable(owner, executionOptions);
    }

    public override void OpenWebUrl(GlobalState owner, ExecutionOptions executionOptions, string url)
    {
      throw NotAvailable(owner, executionOptions);
    }

    public override void OpenStudio(GlobalState owner, ExecutionOptions executionOptions)
    {
      throw NotAvailable(owner, executionOptions);
    }

    public override void OpenQueryTool(GlobalState owner, ExecutionOptions executionOptions, bool newWindow = false)
    {
      throw NotAvailable(owner, executionOptions);
    }

    public override void OpenDataLoader(GlobalState owner, ExecutionOptions executionOptions)
    {
      throw NotAvailable(owner, executionOptions);
    }

    public override void ShowLicenseForm(GlobalState owner, ExecutionOptions executionOptions)
    {
      throw NotAvailable(owner, executionOptions);
    }

    public override void ShowServerLicenseForm(GlobalState owner, ExecutionOptions executionOptions)
    {
      throw NotAvailable(owner, executionOptions);
    }

    public override void RequestOnlineAssistance(GlobalState owner, ExecutionOptions executionOptions, string subject = null, string message = null)
    {
      throw NotAvailable(owner, executionOptions);
    }

    public override void SaveDebugViewOnPath(GlobalState owner, ExecutionOptions executionOptions, string targetPath)
    {
      throw NotAvailable(owner, executionOptions);
    }

    /// <summary>
    /// Only builds the exception, with code itgenutz195 and message "Not available."; all the
    /// refused members share it, so a change here changes them all.
    /// </summary>
    private static Exception NotAvailable(GlobalState owner, ExecutionOptions executionOptions)
    {
      return new DraritixSystemException(owner, executionOptions, "itgenutz195", "Not available.");
    }
  }
}
