using System.Windows.Media;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The application's name, version and icon, as IApplicationService gives them to the error and message windows
    /// (written from their callers: 060's Utility overrides the name; 028's and 026's take the application's own).
    /// </summary>
    public abstract partial class UtilityBase
    {
        /// <summary>
        /// The application's utility, as the program set it (UtilityBaseCore.SetCurrent), with the members of this layer.
        /// </summary>
        public static new UtilityBase Current => (UtilityBase)UtilityBaseCore.Current;

        private static readonly GlobalState applicationServiceOwner = GlobalState.ForAuto(nameof(UtilityBase), "owner");

        private static ExecutionOptions ApplicationServiceOptions =>
            ExecutionOptions.GetDefaultExecutionOptions(applicationServiceOwner, null, null, true, nameof(IApplicationService));

        /// <summary>The product name of the running application.</summary>
        public virtual string ApplicationName =>
            Draritix.Basics.Application.GetApplicationName(applicationServiceOwner, ApplicationServiceOptions, true);

        /// <summary>The version of the running application.</summary>
        public virtual string CurrentVersion =>
            Draritix.Basics.Application.GetApplicationVersion(applicationServiceOwner, ApplicationServiceOptions, true);

        /// <summary>The application's icon for the WPF windows.</summary>
        public ImageSource ApplicationIconSource =>
            WindowsUIHelper.GetApplicationIconSource(applicationServiceOwner, ApplicationServiceOptions);
    }
}
