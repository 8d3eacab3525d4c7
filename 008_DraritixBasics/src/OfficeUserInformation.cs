namespace Draritix.Basics
{
    /// <summary>
    /// Information about the Office 365 user.
    /// </summary>
    public class OfficeUserInformation
    {
        /// <summary>
        /// To display, as free format string.
        /// </summary>
        public string FriendlyName
        {
            get;
            set;
        }

        /// <summary>
        /// First name.
        /// </summary>
        public string FirstName
        {
            get;
            set;
        }

        /// <summary>
        /// LastName.
        /// </summary>
        public string LastName
        {
            get;
            set;
        }
        
        /// <summary>
        /// The email address of the signin name, if any.
        /// </summary>
        public string EmailAddress
        {
            get;
            set;
        }

        /// <summary>
        /// The phone number used for contact.
        /// </summary>
        public string PhoneNumber
        {
            get;
            set;
        }

        /// <summary>
        /// A code to log on automatically.
        /// </summary>
        public string LogOnCode
        {
            get;
            // The setter is private so that every assignment goes through SetLogOnCode and its
            // whitespace removal.
            private set;
        }

        /// <summary>
        /// Sets the code to log on automatically, with all whitespace removed.
        /// </summary>
        public void SetLogOnCode(GlobalState owner, ExecutionOptions executionOptions, string value)
        {
            // Null and empty input both throw here, so LogOnCode keeps its previous value on
            // failure.
            if (string.IsNullOrEmpty(value))
            {
                throw new DraritixSystemException(owner, executionOptions,
                    "itgenlic548", "Missing log on code.");
            }

            // Whitespace is stripped only after the empty check, so an input of only spaces passes
            // the check and is stored as an empty code; PreferredPlatformUserSigninName then skips
            // it as if unset.
            LogOnCode = value.TrimAllWhitespaces();
        }

        /// <summary>
        /// The signin name when personalization is chosen to reduce privacy sensitivity.
        /// </summary>
        public string SigninNamePossiblyAnonymized
        {
            get;
            set;
        }

        /// <summary>
        /// Log on code for OneDrive.
        /// </summary>
        public string OneDriveLogOnCode
        {
            get;
            set;
        }

        /// <summary>
        /// Log on code for Google Drive.
        /// </summary>
        public string GoogleDriveLogOnCode
        {
            get;
            set;
        }

        /// <summary>
        /// Log on code for iCloud.
        /// </summary>
        public string IcloudLogOnCode
        {
            get;
            set;
        }

        /// <summary>
        /// Log on code for Dropbox.
        /// </summary>
        public string DropboxLogOnCode
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the preferred signin name for the platform user.
        /// </summary>
        public string PreferredPlatformUserSigninName
        {
            get
            {
                // Fixed order of preference: LogOnCode, then EmailAddress, then OneDrive, iCloud,
                // Dropbox and Google Drive codes. Reordering these checks changes which name is
                // returned whenever several are set.
                if (!string.IsNullOrEmpty(LogOnCode))
                {
                    return LogOnCode;
                }
            
                if (!string.IsNullOrEmpty(EmailAddress))
                {
                    return EmailAddress;
                }

                // Storage codes are returned as stored, with no whitespace removal, unlike
                // LogOnCode.
                if (!string.IsNullOrEmpty(OneDriveLogOnCode))
                {
                    return OneDriveLogOnCode;
                }

                if (!string.IsNullOrEmpty(IcloudLogOnCode))
                {
                    return IcloudLogOnCode;
                }

                if (!string.IsNullOrEmpty(DropboxLogOnCode))
                {
                    return DropboxLogOnCode;
                }

                if (!string.IsNullOrEmpty(GoogleDriveLogOnCode))
                {
                    return GoogleDriveLogOnCode;
                }

                // Null, not an empty string, when no source has a value; callers must handle null.
                return null;
            }
        }
    }
}
