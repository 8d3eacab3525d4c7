/*
 * Shows a batch script configuration in the dialog and, on save, builds a new
 * BatchScriptConfiguration from the controls. The constructor fills the controls through Load,
 * then replaces the designer's placeholder texts with translations. The browse buttons only write
 * chosen paths into the text boxes and remember them in user settings. Save runs
 * StoreConfiguration, which builds, encrypts, validates and records the executable path before the
 * dialog closes with OK. The caller reads the result from Configuration, which stays null until a
 * save has run StoreConfiguration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Configures batch scripts in Query Manager of Draritix Producer.
/// </summary>
public partial class ConfigureBatchScriptForm : AdvancedForm
{
    /// <summary>
    /// Connection names offered in the combo box; Load binds this list as its DataSource.
    /// </summary>
    private List<string> _databaseFullNames;
    /// <summary>
    /// Backing field for Configuration; only StoreConfiguration assigns it, so it is null before a
    /// save.
    /// </summary>
    private BatchScriptConfiguration _configuration;
    /// <summary>
    /// Encrypted password string that Load put into the password box, or null; StoreConfiguration
    /// compares the box against it to tell an untouched password from a newly typed one.
    /// </summary>
    private string _loadedEncryptedPassword;

    /// <summary>
    /// Creates a new form for configuring a batch script.
    /// </summary>
    /// <param name="parentOwner">The global state this session relates to.</param>
    /// <param name="configuration">Specifies the different settings for the batch script.</param>
    public ConfigureBatchScriptForm(GlobalState parentOwner, ExecutionOptions executionOptions, BatchScriptConfiguration configuration)
        : base(parentOwner, executionOptions)
        {
        // Any exception here, including Load's unknown output format error, goes to the
        // unexpected-exception handler; the label and tooltip texts after the failing call are
        // then not applied.
        try
        {
            InitializeComponent();

            Icon = WindowsUIHelper.GetApplicationIcon(owner, executionOptions);

            Text =
                GenericUIHelper.FormatWindowTitle(
                    owner,
                       executionOptions,
                    DataContext.Current.Translations.fenladex_configure_batch_script);

            // Runs before the translated texts are set, so a throw in Load leaves the designer's
            // placeholder texts on the controls below it.
            Load(configuration);

            // These assignments replace the "{res:...}" placeholder texts from the designer with
            // the current translations.
            sqlFileLabel.Text = DataContext.Current.Translations.fenladex_sql_file;
            logFileLabel.Text = DataContext.Current.Translations.fenladex_log_file;
            databaseLabel.Text = DataContext.Current.Translations.fenladex_database;
            logOnCodeLabel.Text = DataContext.Current.Translations.fenladex_logon_code;
            passwordLabel.Text = DataContext.Current.Translations.fenladex_password;
            executableLabel.Text = DataContext.Current.Translations.fenladex_executable;
            outputFormatLabel.Text = DataContext.Current.Translations.fenladex_output_format;
            encryptWithDeviceKeyCheckBox.Text = DataContext.Current.Translations.fenladex_encrypt_password_with_device_key;
            interactiveCheckBox.Text = DataContext.Current.Translations.fenladex_run_interactive;
            logFileOverwriteCheckBox.Text = DataContext.Current.Translations.fenladex_overwrite_log_file;
            commandComRadioButton.Text = DataContext.Current.Translations.fenladex_windows_batch_file;
            kshRadioButton.Text = DataContext.Current.Translations.fenladex_ksh;
            cancelButton.Text = DataContext.Current.Translations.fenladex_cancel;
            saveButton.Text = DataContext.Current.Translations.fenladex_save;

            // Tooltip texts for the help buttons; the designer leaves InfoText null.
            sqlFileInformationButton.InfoText = DataContext.Current.Translations.fenladex_batch_script_sql_file_location_tooltip;
            logFileInformationButton.InfoText = DataContext.Current.Translations.fenladex_batch_script_log_file_location_tooltip;
            connectionInformationButton.InfoText = DataContext.Current.Translations.fenladex_batch_script_connections_tooltip;
            logOnCodeInformationButton.InfoText = DataContext.Current.Translations.fenladex_batch_script_log_on_code_tooltip;
            passwordInformationButton.InfoText = DataContext.Current.Translations.fenladex_batch_script_password_tooltip;
            encryptInformationButton.InfoText = DataContext.Current.Translations.fenladex_batch_script_encrypt_password_device_key_tooltip;
            logFileOverwriteInformationButton.InfoText = DataContext.Current.Translations.fenladex_batch_script_overwrite_log_file_tooltip;
            interactiveInformationButton.InfoText = DataContext.Current.Translations.fenladex_batch_script_interactive_tooltip;
            executableInformationButton.InfoText = DataContext.Current.Translations.fenladex_batch_script_executable_tooltip;
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false);
        }
    }

    /// <summary>
    /// The configuration of this batch script window.
    /// </summary>
    public BatchScriptConfiguration Configuration
    {
        get => _configuration;

        // Private so that only StoreConfiguration can publish a result.
        private set => _configuration = value;
    }

    /// <summary>
    /// Returns whether the configuration should be serialized.
    /// </summary>
    /// <returns>Whether to serialize the configuration.</returns>
    public bool ShouldSerializeConfiguration()
        {
        // Follows the WinForms ShouldSerialize<Property> convention, so the designer never writes
        // Configuration into generated code.
        return false;
    }

    /// <summary>
    /// Copies a configuration into the controls; a null configuration only logs a warning and
    /// leaves every control at its designer default.
    /// </summary>
    private void Load(BatchScriptConfiguration batchScriptConfiguration)
    {
        if (batchScriptConfiguration != null)
        {
            sqlFileLocationTextBox.Text =
                batchScriptConfiguration.SqlFileLocation;

            logFileLocationTextBox.Text =
                batchScriptConfiguration.LogFileLocation;

            logFileOverwriteCheckBox.Checked = batchScriptConfiguration.LogFileOverwrite;

            // Built fresh on every load from the licensed and valid databases of the connection
            // manager.
            _databaseFullNames =
                DataContext.Current.GetConnectionManager(owner, executionOptions).DefinedDatabases.GetAllLicensedAndValidDatabaseFullNames(
                    owner,
                    executionOptions).ToList();

            connectionsComboBox.DataSource = _databaseFullNames;

            // Set after DataSource so that the stored connection can be matched against the bound
            // list.
            connectionsComboBox.SelectedItem = batchScriptConfiguration.ConnectionFullPath;

            // Only the first entry of the credentials container is used; a null container gives
            // null credentials and an empty log-on code.
            Credentials credentials = batchScriptConfiguration.CredentialsContainer?.FirstOrDefault().Value;

            logOnCodeTextBox.Text =
                credentials?.UserLogOnCode;

            // A plain password in the credentials takes precedence; the stored encrypted string is
            // shown (masked) only when there is no plain password.
            if (!string.IsNullOrEmpty(credentials?.Password))
            {
                passwordTextBox.Text =
                    credentials?.Password;
            }
            else if (!string.IsNullOrEmpty(batchScriptConfiguration.EncryptedPassword))
            {
                passwordTextBox.Text =
                    batchScriptConfiguration.EncryptedPassword;
                // Remembered so that an unchanged encrypted password is saved again as is instead
                // of being encrypted a second time.
                _loadedEncryptedPassword = batchScriptConfiguration.EncryptedPassword;
            }
            else
            {
                // Neither a plain nor an encrypted password exists; the password box stays empty.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Using empty password in batch script configuration.",
                    "itgenqtl186",
                    null,
                    null,
                    null,
                    null,
                    LoggingLevel.Warning);
            }

            encryptWithDeviceKeyCheckBox.Checked =
                batchScriptConfiguration.Encrypt;

            interactiveCheckBox.Checked =
                batchScriptConfiguration.UseInteractive;

            executableLocationTextBox.Text =
                batchScriptConfiguration.ExecutableFileLocation;

            // Selects one of the two radio buttons; any other enum value throws, which the
            // constructor's catch then handles.
            switch (batchScriptConfiguration.OutputFormat)
            {
                case BatchScriptOutputFormat.CommandCom:
                    commandComRadioButton.Checked = true;
                    break;
                case BatchScriptOutputFormat.Ksh:
                    kshRadioButton.Checked = true;
                    break;
                default:
                    throw new DraritixSystemException(owner, executionOptions, "itgenqtl116",
                                                       $"Unknown batch script output format '{batchScriptConfiguration.OutputFormat}'.");
            }
        }
        else
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "The provided batch script configuration is empty.",
                "itgenqtl187",
                null,
                null,
                null,
                null,
                LoggingLevel.Warning);
        }
    }

    /// <summary>
    /// Replaces Configuration with a new object on every call, so values from the loaded
    /// configuration survive only through the controls. Validate runs after the object is assigned,
    /// so Configuration already holds the new settings even when validation throws.
    /// </summary>
    private void StoreConfiguration()
        {
        Configuration =
             new BatchScriptConfiguration();

        Configuration.SqlFileLocation  = sqlFileLocationTextBox.Text;
        Configuration.LogFileLocation  = logFileLocationTextBox.Text;
        Configuration.ExecutableFileLocation  = executableLocationTextBox.Text;
        // Taken from SelectedValue of the bound list; null when nothing is selected, which
        // Validate rejects.
        Configuration.ConnectionFullPath = connectionsComboBox.SelectedValue?.ToString();
        Configuration.Encrypt  = encryptWithDeviceKeyCheckBox.Checked;
        Configuration.LogFileOverwrite  = logFileOverwriteCheckBox.Checked;
        Configuration.UseInteractive  = interactiveCheckBox.Checked;
        Configuration.LogFileOverwrite = logFileOverwriteCheckBox.Checked;

        // Looked up on the freshly created configuration, so it is non-null only when a new
        // BatchScriptConfiguration already has a credentials entry.
        Credentials credentials = Configuration.CredentialsContainer?.FirstOrDefault().Value;

        if (credentials != null)
        {
            credentials.UserLogOnCode = logOnCodeTextBox.Text;
        }

        // Example: a loaded encrypted password left untouched with Encrypt checked is copied back
        // unchanged. TextBox.Text is an empty string rather than null, so when nothing encrypted
        // was loaded this test fails and the box is encrypted anew.
        if (Configuration.Encrypt && passwordTextBox.Text == _loadedEncryptedPassword)
        {
            Configuration.EncryptedPassword = _loadedEncryptedPassword;
        }
        else if (Configuration.Encrypt)
            {
            // Encrypts the typed password with the strong key and stores it as Base64 text; a null
            // result leaves EncryptedPassword null.
            byte [] encryptedBytes = SecurityUtility.EncryptPasswordStrongKey(owner, executionOptions, passwordTextBox.Text, true);

            if (encryptedBytes != null)
            {
                Configuration.EncryptedPassword = Convert.ToBase64String(encryptedBytes);
            }
            else
            {
                Configuration.EncryptedPassword = null;
            }
        }
        else if (credentials != null)
        {
            credentials.Password = passwordTextBox.Text;
        }

        BatchScriptOutputFormat outputFormat;
        // The designer checks neither radio button, so after a null configuration the user must
        // pick one or saving throws.
        if (commandComRadioButton.Checked)
        {
            outputFormat = BatchScriptOutputFormat.CommandCom;
        }
        else if (kshRadioButton.Checked)
        {
            outputFormat = BatchScriptOutputFormat.Ksh;
        }
        else
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenqtl117",
                                               $"Could not determine selected batch script output format.");
        }

        Configuration.OutputFormat = outputFormat;

        // Throws ValidationException on the first failing rule, so the executable path below is
        // saved only for a valid configuration.
        Validate(Configuration);

        // Records the executable path in the global user settings and saves them.
        GlobalUserSettings globalUserSettings = GlobalUserSettings.GetCurrent(owner, executionOptions);
        globalUserSettings.LastUsedExecutableDataHubPath = executableLocationTextBox.Text;
        globalUserSettings.Save(owner, executionOptions);
    }

    /// <summary>
    /// Checks the rules in a fixed order: the SQL file is set and exists, a connection is chosen,
    /// the executable is set and exists. Only the first failure is reported, together with a
    /// translated hint.
    /// </summary>
    private void Validate(BatchScriptConfiguration batchScriptConfiguration)
        {
        if (String.IsNullOrEmpty(batchScriptConfiguration.SqlFileLocation))
            {
            throw new
                ValidationException(
                owner, executionOptions,
                "itgencbm001",
                DataContext.Current.Translations.fenladex_required_to_provide_location_of_sql_file_batch_script,
                DataContext.Current.Translations.fenladex_please_select_location_sql_file);
            }

        // Runs only after the empty check above, so the existence test always gets a non-empty
        // path.
        if (!FileBasicUtility.CheckFileExists(owner, executionOptions, batchScriptConfiguration.SqlFileLocation, false))
            {
            throw new
                ValidationException(
                owner, executionOptions,
                "itgencbm002",
                DataContext.Current.Translations.fenladex_cbm002_user_message_par1.FormatSafe(batchScriptConfiguration.SqlFileLocation),
                DataContext.Current.Translations.fenladex_please_select_location_sql_file);
            }

        if (String.IsNullOrEmpty(batchScriptConfiguration.ConnectionFullPath))
            {
            throw new
                ValidationException(
                owner, executionOptions,
                "itgencbm003",
                DataContext.Current.Translations.fenladex_choose_connection_for_your_batch_script,
                DataContext.Current.Translations.fenladex_please_select_a_connection);
            }

        if (String.IsNullOrEmpty(batchScriptConfiguration.ExecutableFileLocation))
            {
            throw new
                ValidationException(
                owner, executionOptions,
                "itgencbm004",
                DataContext.Current.Translations.fenladex_required_to_provide_location_of_executable_batch_script,
                DataContext.Current.Translations.fenladex_please_select_location_executable);
            }

        if (!FileBasicUtility.CheckFileExists(owner, executionOptions, batchScriptConfiguration.ExecutableFileLocation, false))
            {
            throw new
                ValidationException(
                owner, executionOptions,
                "itgencbm005",
                DataContext.Current.Translations.fenladex_cbm005_user_message_par1.FormatSafe(batchScriptConfiguration.ExecutableFileLocation),
                DataContext.Current.Translations.fenladex_cbm005_hint);
            }
        }

    /// <summary>
    /// Starts in the last SQL directory from the installation settings and stores the chosen file
    /// in the producer's user settings; cancelling the dialog changes nothing.
    /// </summary>
    private void sqlFileLocationButton_Click(object sender, EventArgs e)
    {
        try
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.InitialDirectory =
                    ProductInstallationUserSettings.GetCurrent(owner, executionOptions).QueryToolEditorLastOpenedSqlDirectory;

                openFileDialog.Title =
                    GenericUIHelper.FormatWindowTitle(
                        owner,
                           executionOptions,
                        DataContext.Current.Translations.fenladex_open_file);

                openFileDialog.FileName =
                    DataContext.Current.Translations.fenladex_default_file_sql;

                // The filter uses the "description|pattern" format, with the same SQL pattern in
                // both parts.
                openFileDialog.Filter =
                    DataContext.Current.Translations.fenladex_sql + $" ({UtilityBase.SQL_FILE_PATTERN})|{UtilityBase.SQL_FILE_PATTERN}";

                openFileDialog.AddExtension = true;

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    sqlFileLocationTextBox.Text =
                        openFileDialog.FileName;

                    Producer.UserSettings.ProductQueryToolEditorLastOpenedSqlFileLocation = openFileDialog.FileName;
                }
            }
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false);
        }
    }

    private void logFileLocationButton_Click(object sender, EventArgs e)
    {
        try
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                // Mirrors the SQL browse handler, but uses the log directory and a "*.log" filter.
                openFileDialog.InitialDirectory =
                    ProductInstallationUserSettings.GetCurrent(owner, executionOptions).QueryToolEditorLastOpenedLogDirectory;

                openFileDialog.Title =
                    GenericUIHelper.FormatWindowTitle(
                        owner,
                           executionOptions,
                        DataContext.Current.Translations.fenladex_open_file);

                openFileDialog.FileName =
                    DataContext.Current.Translations.fenladex_default_file_log;

                openFileDialog.Filter =
                    DataContext.Current.Translations.fenladex_log_with_file_pattern
                    + "|*.log";

                openFileDialog.AddExtension = true;

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    logFileLocationTextBox.Text = openFileDialog.FileName;

                    Producer.UserSettings.ProductQueryToolEditorLastOpenedLogFileLocation = openFileDialog.FileName;
                }
            }
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false);
        }
    }

    /// <summary>
    /// Uses no initial directory or title and stores nothing in the settings; only the text box is
    /// updated.
    /// </summary>
    private void executableLocationButton_Click(object sender, EventArgs e)
        {
        try
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter =
                    DataContext.Current.Translations.fenladex_executable_files_filter
                    + "|*.exe";

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    executableLocationTextBox.Text = openFileDialog.FileName;
                }
            }
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false);
        }
    }

    private void cancelButton_Click(object sender, EventArgs e)
        {
        try
            {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "User request close of 'ConfigureBatchScriptForm' window.",
                "itgenqtl188",
                null,
                null,
                null,
                null,
                LoggingLevel.Warning);

            // Setting DialogResult before Close makes a modal caller see Cancel.
            DialogResult = DialogResult.Cancel;

            Close();
            }
        catch (Exception ex)
            {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false);
            }
        }

    /// <summary>
    /// StoreConfiguration runs first; if it throws, for example with a ValidationException,
    /// DialogResult is never set to OK, the form stays open and the error goes to the handler.
    /// </summary>
    private void saveButton_Click(object sender, EventArgs e)
        {
        try
            {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Saving 'BatchScriptConfiguration' configuration of 'ConfigureBatchScriptForm' window.",
                "itgenqtl189",
                null,
                null,
                null,
                null,
                LoggingLevel.Warning);

            StoreConfiguration();
            DialogResult = DialogResult.OK;

            Close();
            }
        catch (Exception ex)
            {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false);
            }
        }
}
