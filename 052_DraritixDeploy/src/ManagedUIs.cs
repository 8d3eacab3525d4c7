using Draritix.Deploy.UI;
using Draritix.Deploy.Runtime;
using WixSharp.UI;


namespace Draritix.Deploy
{
    /// <summary>
    /// List of used managed UIs in Wix#.
    /// </summary>
    public static class ManagedUIs
    {
        /// <summary>
        /// Shared dialog set with both the email and the personal data dialogs included; the
        /// aliases below point to this same instance, so changing one changes all of them.
        /// </summary>
        public static WixSharp.ManagedUI OtherApplication = GetManagedUi(includeEmailDialog: true, includePersonalDataDialog: true, emailIsRequired: true, personalDataIsRequired: true);

        /// <summary>
        /// Define Managed UI for a custom screen application.
        /// </summary>
        public static WixSharp.ManagedUI CustomScreenApplication = OtherApplication;

        /// <summary>
        /// Define Managed UI for a web application.
        /// </summary>
        public static WixSharp.ManagedUI WebApplication = OtherApplication;

        /// <summary>
        /// Define Managed UI for a Windows (Fat) Client.
        /// </summary>
        public static WixSharp.ManagedUI WindowsApplication = OtherApplication;

        /// <summary>
        /// Define Managed UI for a Microsoft Office AddIn.
        /// </summary>
        public static WixSharp.ManagedUI OfficeAddIn = OtherApplication;

        /// <summary>
        /// Builds the dialog sequence in the order the installer shows it. The two required flags
        /// are accepted but not used in this body, so only the include flags change the result.
        /// </summary>
        public static WixSharp.ManagedUI GetManagedUi(bool includeEmailDialog, bool includePersonalDataDialog, bool emailIsRequired, bool personalDataIsRequired)
        {
            var emptyList = new WixSharp.ManagedUI();
            emptyList.InstallDialogs.Add<WelcomeDialog>();

            // The folder dialog comes right after the welcome screen so the install path is chosen
            // before any user data is asked for.
            emptyList.InstallDialogs.Add(typeof(InstallDirDialog));

            if (includeEmailDialog)
            {
                emptyList.InstallDialogs.Add<EmailAddressDialog>();
            }

            if (includePersonalDataDialog)
            {
                emptyList.InstallDialogs.Add<PersonalDataDialog>();
            }

            // Progress and exit must stay last; any dialog added after them would appear after
            // installation has already run.
            emptyList.InstallDialogs.Add<ProgressDialog>();
            emptyList.InstallDialogs.Add<ExitDialog>();
            // Maintenance runs (repair or remove) skip the data dialogs and go straight to the
            // type choice, progress and exit.
            emptyList.ModifyDialogs.Add<MaintenanceTypeDialog>();
            emptyList.ModifyDialogs.Add<ProgressDialog>();
            emptyList.ModifyDialogs.Add<ExitDialog>();

            return emptyList;
        }
    }
}
