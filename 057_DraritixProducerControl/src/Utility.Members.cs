using System;
using Draritix.Basics;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// The members of the newer utility base that no file of the add-in gives: the operating system's name, the
    /// opening of a URL, and the other programs and forms, which the add-in does not hold.
    /// </summary>
    public partial class Utility
    {
        public override string GetOsName(GlobalState owner, ExecutionOptions executionOptions)
        {
            return Environment.OSVersion.VersionString;
        }

        public override void OpenUrl(GlobalState owner, ExecutionOptions executionOptions, string url)
        {
            WindowsUIHelper.OpenUrl(owner, executionOptions, url);
        }

        public override void ShowLicenseForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            GenericUIHelper.UserInteraction.ShowLicenseDialog(owner, executionOptions, null, null);
        }

        public override void ShowServerLicenseForm(GlobalState owner, ExecutionOptions executionOptions)
        {
            GenericUIHelper.UserInteraction.ShowLicenseDialog(owner, executionOptions, null, null);
        }

        // The Studio, the Query Tool, the Data Loader, online assistance and the debug view are other programs' screens:
        // the add-in holds none of them.

        public override void OpenStudio(GlobalState owner, ExecutionOptions executionOptions)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenutz195", "Not available.");
        }

        public override void OpenQueryTool(GlobalState owner, ExecutionOptions executionOptions, bool newWindow = false)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenutz195", "Not available.");
        }

        public override void OpenDataLoader(GlobalState owner, ExecutionOptions executionOptions)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenutz195", "Not available.");
        }

        public override void RequestOnlineAssistance(GlobalState owner, ExecutionOptions executionOptions, string subject = null, string message = null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenutz195", "Not available.");
        }

        public override void SaveDebugViewOnPath(GlobalState owner, ExecutionOptions executionOptions, string targetPath)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenutz197", "Not available.");
        }

        // The state of the registration of the callback methods in Excel (RegisterCallbackInternal), declared in no
        // file: whether a try is under way and its lock, the first and last try, the tries and the successes, and the
        // first and last success (UTC).
        private bool isRegisteringCallback;

        private readonly object registerCallbackLock = new object();

        private DateTime? registerCallbackLastTry;

        private DateTime? registerCallbackFirstTry;

        private int registerCallbackTryCount;

        private int registerCallbackSuccessCount;

        private DateTime? registerCallbackLastSuccess;

        private DateTime? registerCallbackFirstSuccess;

        /// <summary>
        /// Whether a name is one that Excel defines itself (its built-in names, such as a sheet's print area or filter
        /// range, "_xlnm.", and the names of its newer functions, "_xlfn."), which are no blocks or ranges of a model.
        /// </summary>
        public bool IsSystemNamedAddress(GlobalState owner, ExecutionOptions executionOptions, Microsoft.Office.Interop.Excel.Name name)
        {
            string localName = name.Name.Substring(name.Name.LastIndexOf('!') + 1);
            return localName.StartsWith("_xlnm.", StringComparison.OrdinalIgnoreCase)
                   || localName.StartsWith("_xlfn.", StringComparison.OrdinalIgnoreCase)
                   || localName.Equals("_FilterDatabase", StringComparison.OrdinalIgnoreCase);
        }
    }
}
