using System;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Represents a Windows user account, optionally with its logon session.
    /// </summary>
    public class WindowsUser
    {
        /// <summary>
        /// Gets or sets the account type.
        /// </summary>
        public string AccountType { get; set; }

        /// <summary>
        /// Gets or sets the authentication package.
        /// </summary>
        /// <value>
        /// The authentication package.
        /// </value>
        public string AuthenticationPackage { get; set; }

        /// <summary>
        /// Gets or sets the caption.
        /// </summary>
        /// <value>
        /// The caption.
        /// </value>
        public string Caption { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the disabled.
        /// </summary>
        /// <value>
        /// The disabled.
        /// </value>
        public bool? Disabled { get; set; }

        /// <summary>
        /// Gets or sets the domain.
        /// </summary>
        /// <value>
        /// The domain.
        /// </value>
        public string Domain { get; set; }

        /// <summary>
        /// Gets or sets the full name.
        /// </summary>
        /// <value>
        /// The full name.
        /// </value>
        public string FullName { get; set; }

        /// <summary>
        /// Gets or sets the install date.
        /// </summary>
        /// <value>
        /// The install date.
        /// </value>
        public DateTime? InstallDate { get; set; }

        /// <summary>
        /// Gets or sets the local account.
        /// </summary>
        /// <value>
        /// The local account.
        /// </value>
        public bool? LocalAccount { get; set; }

        /// <summary>
        /// Gets or sets the lockout.
        /// </summary>
        /// <value>
        /// The lockout.
        /// </value>
        public bool? Lockout { get; set; }

        /// <summary>
        /// Gets or sets the logon identifier.
        /// </summary>
        /// <value>
        /// The logon identifier.
        /// </value>
        public string LogonId { get; set; }

        /// <summary>
        /// Gets or sets the type of the logon.
        /// </summary>
        /// <value>
        /// The type of the logon.
        /// </value>
        public string LogonType { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the password changeable.
        /// </summary>
        /// <value>
        /// The password changeable.
        /// </value>
        public bool? PasswordChangeable { get; set; }

        /// <summary>
        /// Gets or sets the password expires.
        /// </summary>
        /// <value>
        /// The password expires.
        /// </value>
        public bool? PasswordExpires { get; set; }

        /// <summary>
        /// Gets or sets the password required.
        /// </summary>
        /// <value>
        /// The password required.
        /// </value>
        public bool? PasswordRequired { get; set; }

        /// <summary>
        /// Gets or sets the security identifier.
        /// </summary>
        /// <value>
        /// The security identifier.
        /// </value>
        public string SID { get; set; }
        /// <summary>
        /// Gets or sets the type of the SID.
        /// </summary>
        /// <value>
        /// The type of the SID.
        /// </value>
        public string SIDType { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public string Status { get; set; }

        /// <summary>
        /// Gets or sets the start time.
        /// Will be null when not logged on.
        /// </summary>
        public DateTime? StartTime { get; set; }

        /// <summary>
        /// Gets whether the user is logged on through a session.
        /// </summary>
        public bool IsLoggedOn
        {
            // IsLoggedOn is derived only from StartTime, so an account object with no session
            // start time reads as not logged on, whatever the other fields hold.
            get
            {
                // Setting StartTime to null is the only way to mark the user as logged off; there
                // is no separate flag to keep in step.
                return this.StartTime.HasValue;
            }
        }
    }
}
