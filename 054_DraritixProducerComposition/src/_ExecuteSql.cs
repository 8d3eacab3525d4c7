using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;

using Draritix.Configuration;
using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Composition.Properties;
using Draritix.Producer.Windows.Forms.Integration;

using Draritix.Producer.Composition;

using Microsoft.VisualStudio.Tools.Applications.Runtime;


namespace Draritix.Producer.Composition
{
        /// <summary>
        /// Block information cache.
        /// </summary>
        public class BlockInfoCache
        {
        /// <summary>
        /// The info.
        /// </summary>
        private Dictionary<string, Draritix.Data.FieldDefinition> originalSelectFields;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:BlockInfoCache"/> class.
        /// </summary>
        /// 
        public BlockInfoCache()
        {
            // Starts with an empty dictionary, so OriginalSelectFields is not null after this
            // constructor.
            OriginalSelectFields = new Dictionary<string, Draritix.Data.FieldDefinition>();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="BlockInfoCache"/> class.
        /// </summary>
        /// <param name="originalSelectFields">The original select fields.</param>
        public BlockInfoCache(Dictionary<string, Draritix.Data.FieldDefinition> originalSelectFields)
        {
            // The instance keeps whatever Clone returns, not the caller's dictionary.
            OriginalSelectFields = new Dictionary<string, Draritix.Data.FieldDefinition>(originalSelectFields);
        }

        /// <summary>
        /// Gets the original select fields.
        /// </summary>
        /// <value>
        /// The original select fields.
        /// </value>
        /// 
        public Dictionary<string, Draritix.Data.FieldDefinition> OriginalSelectFields
        {
            get
            {
                return originalSelectFields;
            }

            private set
            {
                originalSelectFields = value;
            }
        }
    }


    /// <summary>
    /// Implementation of the cache manager.
    /// </summary>
    /// <remarks>
    /// Implemented as a singleton.
    /// </remarks>
    public class CacheManager
	{
		private const int checkLicenseIntervalCalls = 3;
		internal static readonly Draritix.Basics.GlobalState owner = Draritix.Basics.GlobalState.ForAuto("CacheManager", "owner");
		internal static Draritix.Basics.ExecutionOptions executionOptions => Draritix.Basics.ExecutionOptions.GetDefaultExecutionOptions(owner);
		private int licensesDataCacheTimer;
		private bool client;

		private static CacheManager managerInstance;

		private FenladexSettingsVEntity settingsDependency;
		private bool allowConnect;
		private bool connected;
		private bool isValidLicensed;
		private FenladexLicensesVEntity fenladexLicensesVEntity;
		private FenladexContextSettingsVEntity userSettings;
		private FenladexUsersVEntity currentUser;

		/// <summary>
		/// Prevents a default instance of the <see cref="CacheManager"/> class from being created.
		/// </summary>
		private CacheManager()
		{
			// The wait is read again by Initialize and Invalidate. The client flag is read only
			// here, so changing the setting later has no effect on this instance.
			licensesDataCacheTimer = Settings.Default.MinimalWaitForLicenseCheck;
			client = Settings.Default.WindowsClient;
			// Only one instance is ever built through Current, so this handler is registered once.
			Draritix.Data.DataContextProvider.Current.StatusChange += new Draritix.Data.StatusChangeEventHandler(DataContextProvider_StatusChange);
		}

		/// <summary>
		/// Gets the instance.
		/// </summary>
		/// <value>
		/// The instance.
		/// </value>
		public static CacheManager Current
		{
			get
			{
				// Built lazily on first access. Every static and instance path, including the
				// event handler, goes through this one object.
				if (managerInstance == null)
				{
					managerInstance = new CacheManager();
				}

				return managerInstance;
			}
		}

		/// <summary>
		/// Handles the StatusChange event of the DataContextProvider.
		/// </summary>
		/// <param name="sender">
		/// The source of the event.
		/// </param>
		/// <param name="ea">
		/// The <see cref="Draritix.Data.StatusChangeEventArgs"/> instance containing the event data.
		/// </param>
		/// <returns></returns>
		/// 
		private bool DataContextProvider_StatusChange(object sender, Draritix.Data.StatusChangeEventArgs ea)
		{
			// Connecting returns AllowConnect. Every other event type returns true.
			switch (ea.EventType)
			{
				case Draritix.Data.EventType.ProviderStatusChanged:
					break;

				case Draritix.Data.EventType.Opening:
					return AllowConnect;

				case Draritix.Data.EventType.Opened:
					CacheManager.Current.IsConnected = true;
					break;

				case Draritix.Data.EventType.StatusReport:
					break;

				case Draritix.Data.EventType.Disconnected:
					CacheManager.Current.IsConnected = false;
					break;
			}

			return true;
		}

        /// <summary>
        /// Handles the production definition loaded event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        /// 
        private void Igr_Utility_ProductionDefinitionLoaded(object sender, EventArgs e)
        {
            bool close = Utility.Current.OpenConfigurationDialog();
        }

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		public void Initialize()
		{
			licensesDataCacheTimer = Settings.Default.MinimalWaitForLicenseCheck;
		}

		/// <summary>
		/// Gets the user settings.
		/// </summary>
		/// <value>
		/// The user settings.
		/// </value>
		public FenladexContextSettingsVEntity UserPreferences
		{
			get
			{
				return userSettings;
			}

			private set
			{
				userSettings = value;
			}
		}

        /// <summary>
        /// Sets the current user.
        /// </summary>
        /// <param name="userName">The name of the user.</param>
        public void SetCurrentUser(string userName)
        {
            DateTime start;

			// A Windows client skips the whole load, so CurrentUser, language, translations and
			// privileges are left untouched.
			if (!client)
			{
				start = DateTime.Now;
				Draritix.Data.DataContextProvider.Current.FireEvent(Draritix.Data.EventType.StatusReport, DataContext.Current.Translations.fenladex_loading_user_info);

				Draritix.Data.FilterObject filter = new Draritix.Data.FilterObject();
				// Matches on the logon code and fetches only the code and name columns.
				filter.Add(FenladexUsersVFields.Current.usr_logon_code, Draritix.Data.CompareOperator.Equals, userName, null, Draritix.Data.LogicalOperator.And, Draritix.Data.EquationOperation.None);
				filter.SelectFields.AddRange(new[] { FenladexUsersVFields.Current.usr_code, FenladexUsersVFields.Current.usr_name });

				CurrentUser = DataContext.Current.FenladexUsersVFactory.FetchSingle(filter);

				// An unknown logon stops the load before the language, translations or privileges
				// are touched.
				if (CurrentUser == null)
				{
					throw new Exception(string.Format("User '{0}' is unknown in the current database. Are you connected to the proper environment?", userName));
				}

				Trace.WriteLine(string.Format("{0}: {1}", "Retrieving current user", DateTime.Now.Subtract(start).TotalMilliseconds));

				start = DateTime.Now;
				Draritix.Data.DataContextProvider.Current.FireEvent(Draritix.Data.EventType.StatusReport, DataContext.Current.Translations.fenladex_loading_user_preferences);
				string CurrentUserLanguage = DataContext.Current.ActionProcedures.GetCurrentUserLanguage(owner, executionOptions);
				Trace.WriteLine(string.Format("{0}: {1}", "Retrieving current user language", DateTime.Now.Subtract(start).TotalMilliseconds));

				start = DateTime.Now;
				// The settings are saved and the translation file is reloaded only when the
				// language changed. RefreshTranslations below runs every time.
				if (Draritix.Producer.Windows.Forms.UserSettings.Current.LastLanguage != CurrentUserLanguage)
				{
					Draritix.Producer.Windows.Forms.UserSettings.Current.LastLanguage = CurrentUserLanguage;
					Settings.Default.Save();

					DataContext.Current.LoadTranslations(Draritix.Producer.FileLocations.GetProductInstallationTranslationsCacheFile(owner, executionOptions, CurrentUserLanguage));
				}

				Draritix.Data.DataContextProvider.Current.FireEvent(Draritix.Data.EventType.StatusReport, DataContext.Current.Translations.fenladex_loading_translations);
				DataContext.Current.RefreshTranslations();
				Trace.WriteLine(string.Format("{0}: {1}", "Applying translations", DateTime.Now.Subtract(start).TotalMilliseconds));

				start = DateTime.Now;
				// Privileges are applied last, after the translations are refreshed.
				Draritix.Data.DataContextProvider.Current.FireEvent(Draritix.Data.EventType.StatusReport, DataContext.Current.Translations.fenladex_loading_privileges);
				Utility.Current.SetUserPrivileges(owner, executionOptions);
				Trace.WriteLine(string.Format("{0}: {1}", "Applying user privileges", DateTime.Now.Subtract(start).TotalMilliseconds));
			}
		}

		/// <summary>
		/// Gets the user.
		/// </summary>
		/// <value>
		/// The user.
		/// </value>
		public FenladexUsersVEntity CurrentUser
		{
			get
			{
				return currentUser;
			}

			private set
			{
				currentUser = value;
			}
		}

		/// <summary>
		/// Gets the application name.
		/// </summary>
		/// <value>
		/// The application name.
		/// </value>
		public string ApplicationName
		{
			get
			{
				return ApplicationSystemName;
			}
		}

		/// <summary>
		/// Gets the application system name.
		/// </summary>
		/// <value>
		/// The application name.
		/// </value>
		public string ApplicationSystemName
		{
			get
			{
				// Formatting with "{0}" turns a null name into an empty string.
				return string.Format("{0}", Utility.Current.VstoApplicationName);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether connecting is allowed.
		/// </summary>
		/// <value>
		/// <c>true</c> if connecting is allowed; otherwise, <c>false</c>.
		/// </value>
		public bool AllowConnect
		{
			get
			{
				return allowConnect;
			}

			set
			{
				allowConnect = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance is connected.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is connected; otherwise, <c>false</c>.
		/// </value>
		public bool IsConnected
		{
			get
			{
				return connected;
			}

			set
			{
				connected = value;
			}
		}

		/// <summary>
		/// Gets the valid license.
		/// </summary>
		/// <value>
		/// The valid license.
		/// </value>
		private FenladexLicensesVEntity FenladexLicensesVEntity
		{
			get
			{
				try
				{
					// Fetches again when nothing is cached, or, outside the Windows client, once
					// the counter has dropped below zero.
					if (fenladexLicensesVEntity == null || (!client && licensesDataCacheTimer < 0))
					{
						// The counter grows by 3 before the check. For example, -1 becomes 2. A
						// successful check then resets it through Invalidate, so 2 survives only
						// when the check fails.
						licensesDataCacheTimer += checkLicenseIntervalCalls;
						// CheckLicense handles its own ValidationException, so the fetch below
						// still runs after a failed check.
						CheckLicense();

						fenladexLicensesVEntity = DataContext.Current.FenladexLicensesVFactory.FetchSingle(null);
					}

					return fenladexLicensesVEntity;
				}
				catch (Draritix.Basics.ValidationException)
				{
					DialogResult result = MessageBox.Show(String.Format(DataContext.Current.Translations.fenladex_invalid_license, Current.ApplicationSystemName),
						Current.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}

				// Callers get null after the message, not an exception.
				return null;
			}
		}

		/// <summary>
		/// Checks the license.
		/// </summary>
		public void CheckLicense()
		{
			try
			{
				DataContext.Current.ActionProcedures.CheckLicense(owner, executionOptions, "excel", "1");
				isValidLicensed = true;
				// A successful check also resets the wait counter and clears the user privileges.
				Current.Invalidate();
			}
			catch (Draritix.Basics.ValidationException)
			{
				DialogResult result = MessageBox.Show(String.Format(DataContext.Current.Translations.fenladex_invalid_license, Current.ApplicationSystemName),
					Current.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				// Set only after the user has dismissed the message box.
				isValidLicensed = false;
			}
		}

		/// <summary>
		/// Invalidates this instance.
		/// </summary>
		public void Invalidate()
		{
			licensesDataCacheTimer = Settings.Default.MinimalWaitForLicenseCheck;
			Utility.Current.LoadUserPrivileges(owner, executionOptions, true);
		}
	}
}
