using System;
using System.IO;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

/// <summary>
/// Provides batch script configuration parameters.
/// </summary>
public class BatchScriptConfiguration
{
    /// <summary>
    /// Creates a new batch script configuration.
    /// </summary>
    /// <param name="sqlFileLocation">The location of a file containing an Draritix SQL statement or Draritix Script block (can use SQL Windows).</param>
    /// <param name="logFileLocation">The location of a log file to write.</param>
    /// <param name="executableFileLocation">The location of the executable.</param>
    /// <param name="comment">Comment to be added to the script.</param>
    /// <param name="connectionFullPath">The connection full path.</param>
    /// <param name="credentialsContainer">The credentials.</param>
    /// <param name="encryptedPassword">The encrypted version of the password. If set, used instead of the clear password.</param>
    /// <param name="encrypt">If true, an encrypted password is used in the script.</param>
    /// <param name="useInteractive">If true pauses the batch script before ending for direct feedback. Set to false to run in an overnight batch.</param>
    /// <param name="logFileOverwrite">If true, an existing log file is being overwritten else appended.</param>
    /// <param name="outputFormat">The output format of the script.</param>
    public BatchScriptConfiguration(
        string sqlFileLocation,
        string logFileLocation,
        string executableFileLocation,
        string comment,
            string connectionFullPath,
            CredentialsContainer credentialsContainer,
            string encryptedPassword,
        bool encrypt,
        bool useInteractive,
        bool logFileOverwrite,
        BatchScriptOutputFormat outputFormat)
    {
        SqlFileLocation = sqlFileLocation;
        LogFileLocation = logFileLocation;
        ExecutableFileLocation = executableFileLocation;
        Comment = comment;
        ConnectionFullPath = connectionFullPath;
        CredentialsContainer = credentialsContainer;
        EncryptedPassword = encryptedPassword;
        Encrypt = encrypt;
        UseInteractive = useInteractive;
        LogFileOverwrite = logFileOverwrite;
        OutputFormat = outputFormat;
    }

    #region Construction

    /// <summary>
    /// Creates a default empty <see cref="BatchScriptConfiguration"/> instance.
    /// </summary>
    public BatchScriptConfiguration()
    {
    }
    #endregion

    /// <summary>
    /// Gets or sets the location of the script file.
    /// </summary>
    /// <value>The SQL file location.</value>
    public string SqlFileLocation {get; set; }

    /// <summary>
    /// Gets or sets the log file location.
    /// </summary>
    /// <value>The log file location.</value>
    public string LogFileLocation {get; set; }

    /// <summary>
    /// Gets or sets the log file overwrite.
    /// </summary>
    /// <value>The log file overwrite.</value>
    public bool LogFileOverwrite {get; set; }

    /// <summary>
    /// Gets or sets the location to store the script file.
    /// </summary>
    /// <value>The batch file location.</value>
    public string BatchFileLocation {get; set; }

    /// <summary>
    /// Gets or sets the executable file location.
    /// </summary>
    /// <value>The executable file location.</value>
    public string ExecutableFileLocation {get; set; }

    /// <summary>
    /// Gets or sets the comment.
    /// </summary>
    /// <value>The comment.</value>
    public string Comment { get; set; }

    /// <summary>
    /// Gets or sets the connection full path.
    /// </summary>
    /// <value>The connection full path.</value>
    public string ConnectionFullPath {get; set; }

    /// <summary>
    /// Gets or sets the credentials.
    /// </summary>
    /// <value>The credentials.</value>
    public CredentialsContainer CredentialsContainer {get; set; }

    /// <summary>
    /// Gets or sets the encrypted password.
    /// </summary>
    /// <value>The encrypted password.</value>
    public string EncryptedPassword {get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the password is encrypted in the batch file.
    /// </summary>
    /// <value>True when password is encrypted.</value>
    public bool Encrypt {get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether to use interactive mode.
    /// </summary>
    /// <value>True when interactive mode is used.</value>
    public bool UseInteractive {get; set; }

    /// <summary>
    /// Gets or sets the output format. 
    /// </summary>
    /// <value>The output format.</value>
    public BatchScriptOutputFormat OutputFormat {get;set;}
}

public static class BatchScriptGenerator
{
    /// <summary>
    /// Character set for the generated file.
    /// </summary>
    public static Encoding ScriptEncoding
    {
        // The script is saved as ASCII, so non-ASCII characters in paths or comments are lost when
        // it is written.
        get { return Encoding.ASCII; }
    }

    public static BatchScriptConfiguration CreateDefaultConfiguration(
       GlobalState owner,
       ExecutionOptions executionOptions,
        string pathToSqlScript,
        string connectionFullPath,
        string pathToDataHubExecutable,
        BatchScriptOutputFormat outputFormat)
    {
        // The log file name gets a "-%Y%m" suffix after the SQL file name, for example "daily.sql"
        // becomes "daily-%Y%m.log"; the suffix is written into the script as it stands.
        string logFileName = Path.GetFileNameWithoutExtension(pathToSqlScript) + "-%Y%m.log";

        string comment;

        // With no executable path, a guessed install path is used and a warning is put into the
        // script comment, so the user can see why the script may fail.
        if (string.IsNullOrEmpty(pathToDataHubExecutable))
        {
            pathToDataHubExecutable = Path.Combine(
                FileUtility.ProgramFilesDefault,
                FileUtility.GetTopLevelAssemblyCompanyFileNameNoDots(owner, executionOptions),
                "Draritix Data Hub",
                "Draritix.Producer.QueryEngine.exe");

            var stringBuilder = new System.Text.StringBuilder();
            stringBuilder.AppendLine();
            stringBuilder.AppendLine("The path to Draritix Data Hub could not be determined. A default value has been used, but it will probably not work.");
            stringBuilder.AppendLine("We recommend you to run Draritix Data Hub first, log on to the Dummy\\Dummy connection,");
            stringBuilder.AppendLine();

            comment = stringBuilder.ToString();
        }
        else
        {
            comment = null;
        }

        // Defaults are: encrypt the password, non-interactive, append to the log, and empty
        // strings in place of null inputs.
        return new BatchScriptConfiguration(
            pathToSqlScript ?? string.Empty,
            logFileName,
            pathToDataHubExecutable,
            comment ?? string.Empty,
                connectionFullPath ?? string.Empty,
                new CredentialsContainer(),
                null,
            true,
            false,
            false,
            outputFormat);
    }

    /*
     *  Generators.
     */

    /// <summary>
    /// Gets the default output format.
    /// </summary>
    public static BatchScriptOutputFormat GetDefaultOutputFormat(
       GlobalState owner,
       ExecutionOptions executionOptions)
    {
        if (OsPlatformUtility.IsWindows(owner, executionOptions))
        {
            return BatchScriptOutputFormat.CommandCom;
        }

        return BatchScriptOutputFormat.Ksh;
    }

    public static void SetCredentials(
       GlobalState owner,
       ExecutionOptions executionOptions,
        BatchScriptConfiguration configuration,
        string userLogOnCode,
        string password)
    {
        // The container is replaced, not updated, so any earlier credentials are dropped.
        configuration.CredentialsContainer = new CredentialsContainer();

        var credentials = configuration.CredentialsContainer.GetOrAdd(owner, executionOptions, null, null);

        credentials.UserLogOnCode = userLogOnCode;

        // With encryption on, the clear password is never stored in the credentials. If encryption
        // returns null, the encrypted password is cleared and the script leaves out the password.
        if (configuration.Encrypt)
        {
            var encryptedBytes = SecurityUtility.EncryptPasswordStrongKey(owner, executionOptions, password, true);
            configuration.EncryptedPassword = encryptedBytes != null
                ? Convert.ToBase64String(encryptedBytes)
                : null;
        }
        else
        {
            credentials.Password = password;
        }
    }

    public static void Validate(
       GlobalState owner,
       ExecutionOptions executionOptions,
        BatchScriptConfiguration configuration)
    {
        var t = DataContext.Current.Translations;

        // The checks run in a fixed order and throw at the first failure, so each call reports
        // only one problem.
        if (String.IsNullOrEmpty(configuration.SqlFileLocation))
        {
            throw new ValidationException(
                       owner,
                       executionOptions,
                "itgencbm001",
                t.fenladex_required_to_provide_location_of_sql_file_batch_script,
                t.fenladex_please_select_location_sql_file);
        }

        if (!FileBasicUtility.CheckFileExists(owner, executionOptions, configuration.SqlFileLocation, false))
        {
            throw new ValidationException(
                       owner,
                       executionOptions,
                        "itgencbm002",
                        StringifyFormat.FormatSafe(
                            t.fenladex_cbm002_user_message_par1,
                            configuration.SqlFileLocation
                            ),
                        t.fenladex_please_select_location_sql_file);
        }

        if (String.IsNullOrEmpty(configuration.ConnectionFullPath))
        {
            throw new ValidationException(
                       owner,
                       executionOptions,
                "itgencbm003",
                t.fenladex_choose_connection_for_your_batch_script,
                t.fenladex_please_select_a_connection);
        }

        if (String.IsNullOrEmpty(configuration.ExecutableFileLocation))
        {
            throw new ValidationException(
                       owner,
                       executionOptions,
                "itgencbm004",
                t.fenladex_required_to_provide_location_of_executable_batch_script,
                t.fenladex_please_select_location_executable);
        }

        if (!FileBasicUtility.CheckFileExists(owner, executionOptions, configuration.ExecutableFileLocation, false))
        {
            throw new ValidationException(
                       owner,
                       executionOptions,
                        "itgencbm005",
                        StringifyFormat.FormatSafe(
                            t.fenladex_cbm005_user_message_par1,
                            configuration.ExecutableFileLocation
                            ),
                        t.fenladex_cbm005_hint
                        );
        }
    }

    public static string GetFileExtension(
       GlobalState owner,
       ExecutionOptions executionOptions,
        BatchScriptOutputFormat outputFormat)
    {
        switch (outputFormat)
        {
            case BatchScriptOutputFormat.CommandCom:
                return ".bat";
            case BatchScriptOutputFormat.Ksh:
                return ".ksh";
            default:
                throw new DraritixSystemException(owner, executionOptions, "itgenqtl113", "Unknown output format.");
        }
    }

    public static string GetSuggestedScriptPath(
       GlobalState owner,
       ExecutionOptions executionOptions,
        BatchScriptConfiguration configuration)
    {
        // The script is suggested next to the SQL file, with its extension changed, for example
        // "C:\q\job.sql" becomes "C:\q\job.bat"; a null SQL location gives an empty base name.
        return Path.ChangeExtension(configuration.SqlFileLocation ?? string.Empty, GetFileExtension(owner, executionOptions, configuration.OutputFormat));
    }

    /// <summary>
    /// Gets the created message for a batch file with the given output format at the given location.
    /// </summary>
    /// <returns>String for the message.</returns>
    public static string GetCreatedMessage(BatchScriptOutputFormat outputFormat, string path)
    {
        var t = DataContext.Current.Translations;

        const string sep = " ";

        var parts = new string[2];

        parts[0] = outputFormat == BatchScriptOutputFormat.Ksh
            ? t.fenladex_ksh_file_draritix_data_hub_created
            : t.fenladex_batch_file_draritix_data_hub_created;
        parts[1] = StringifyFormat.FormatSafe(t.fenladex_file_saved_as_par1, path);

        const int partsLength = 2;

        return string.Join(sep, parts, 0, partsLength);
    }

    /// <summary>
    /// Gets the script text.
    /// </summary>
    /// <param name="configuration">The configuration.</param>
    /// <returns>String with the script content.</returns>
    /// <exception cref="ValidationException"></exception>
    public static string GetScriptText(
       GlobalState owner,
       ExecutionOptions executionOptions,
        BatchScriptConfiguration configuration)
    {
        DateTime createdUtc = DateTime.UtcNow;

        return GetScriptText(owner, executionOptions, configuration, ApplicationHelper.GetApplicationName(owner, executionOptions), createdUtc);
    }

    /// <summary>
    /// Gets the script text.
    /// </summary>
    /// <param name="configuration">The configuration.</param>
    /// <param name="applicationName">Name of the application.</param>
    /// <param name="createdUtc">The created UTC time.</param>
    /// <returns>String with the script content.</returns>
    /// <exception cref="ValidationException"></exception>
    public static string GetScriptText(
       GlobalState owner,
       ExecutionOptions executionOptions,
        BatchScriptConfiguration configuration,
        string applicationName,
        DateTime createdUtc)
    {
        if (configuration == null)
        {
            throw new ValidationException(
                       owner,
                       executionOptions,
                "itgenube133",
                DataContext.Current.Translations.fenladex_cannot_create_batch_script_missing_required_information);
        }

        bool ksh;

        // Only the two known formats pass; any other value throws here, before any text is built.
        switch (configuration.OutputFormat)
        {
            case BatchScriptOutputFormat.CommandCom:
                ksh = false;
                break;
            case BatchScriptOutputFormat.Ksh:
                ksh = true;
                break;
            default:
                throw new DraritixSystemException(owner, executionOptions, "itgenqtl113", "Unknown output format.");
        }

        // Every generated line starts with the marker for the chosen shell: "#" for ksh and "rem"
        // for cmd, so comment text never runs as a command.
        string comment = ksh ? "#" : "rem";
        string assign = ksh ? "export " : "set ";

        var sb = new System.Text.StringBuilder(2048);

        // Lines always end with a bare LF while the text is built; the cmd branch turns them into
        // CRLF once at the end, so no code path mixes the two endings.
        void AddLine(string s = "")
        {
            sb.Append(s);
            sb.Append('\n');
        }

        // Values are escaped for the target shell before they are assigned, so quotes or special
        // characters in paths cannot break the assignment line.
        string Escape(string text)
        {
            if (!ksh)
            {
                return SystemUtility.GetEscapedCmdText(text) ?? string.Empty;
            }
            else
            {
                return SystemUtility.GetEscapedKshText(text ?? string.Empty);
            }
        }

        // Each variable gets a blank line after it, which keeps the assignment block readable in
        // the saved script.
        void AddVariable(string varName, string value)
        {
            AddLine($"{assign}{varName}=" + Escape(value));
            AddLine("");
        }

        // The engine call refers to the variables, not to their values, so a user can edit the
        // assignment block without touching the command line.
        string DollarVariableReference(string name)
        {
            if (!ksh)
            {
                return "%" + name + "%";
            }
            else
            {
                return "${" + name + "}";
            }
        }

        // Header
        if (ksh)
        {
            AddLine("#!/bin/ksh");
        }
        else
        {
            AddLine("@echo off");
        }

        AddLine(comment);

        AddLine(comment + " Batch script to run an Draritix SQL file with possible Draritix Script statements.");
        AddLine(comment);
        AddLine(comment + " Please note that the encrypted password is bound to the PC used to generate this file.");
        AddLine(comment + " When you want to run this batch file on another PC, please generate a new encrypted password at that PC.");
        AddLine(comment);
        AddLine(comment + " In Draritix Query Tool and Data Hub you can use the 'local encrypt password' statement to generate.");
        AddLine(comment + " a new encrypted password.");
        AddLine(comment);
        AddLine(comment + " As an alternative you can use cloud.example to generate a pre-authenticated connection.");
        AddLine(comment);
        AddLine(comment + " Find more information on documentation.example.");
        AddLine(comment);
        AddLine($"{comment} Created by {applicationName} on {createdUtc} (UTC).");
        AddLine(comment);
        AddLine("");

        // Comment
        if (!String.IsNullOrEmpty(configuration.Comment))
        {
            // The comment is normalised to LF so that splitting on '\n' leaves no stray CR at the
            // end of each comment line.
            var clean = configuration.Comment.Replace("\r\n", "\n");

            bool seenEnd = clean.EndsWith("\n", StringComparison.Ordinal);

            // A single trailing newline is removed before splitting, so the split yields no empty
            // last element; a blank line is written in its place below.
            if (seenEnd)
            {
                clean = clean.Substring(0, clean.Length - 1);
            }

            var lines = clean.Split('\n');

            foreach (var line in lines)
            {
                // Empty lines become a bare marker, which avoids a trailing space after "#" or
                // "rem".
                AddLine(line.Length == 0 ? comment : comment + " " + line);
            }

            if (seenEnd)
            {
                AddLine("");
            }
        }

        // Start variables.
        var userName = configuration.CredentialsContainer?.FirstOrDefault().Value?.UserLogOnCode;

        if (!String.IsNullOrEmpty(userName))
        {
            AddVariable("DRARITIX_USR", userName);
        }

        var encryptedPassword = configuration.EncryptedPassword;

        // The encrypted password is written only when encryption is on and a value exists, so a
        // failed encryption that left it null produces a script without a password.
        if (configuration.Encrypt && !String.IsNullOrEmpty(encryptedPassword))
        {
            AddVariable("DRARITIX_ENCRYPTED_PWD", encryptedPassword);
        }

        AddVariable("DRARITIX_DB", configuration.ConnectionFullPath);
        AddVariable("DRARITIX_SQL_FILE", configuration.SqlFileLocation);

        string logFile = configuration.LogFileLocation;

        if (!string.IsNullOrEmpty(logFile))
        {
            AddVariable("DRARITIX_LOG_FILE", logFile);
        }

        // The flags are written as the text of bool.ToString, so the engine reads "True" or
        // "False".
        AddVariable("DRARITIX_LOG_FILE_OVERWRITE", configuration.LogFileOverwrite.ToString());
        AddVariable("DRARITIX_INTERACTIVE", configuration.UseInteractive.ToString());
        AddVariable("DRARITIX_PRG", configuration.ExecutableFileLocation);

        // Build script call.
        sb.Append($"\"{DollarVariableReference("DRARITIX_PRG")}\"");
        sb.Append(" /verbose");
        sb.Append($" /database:\"{DollarVariableReference("DRARITIX_DB")}\"");

        if (!String.IsNullOrEmpty(userName))
        {
            sb.Append($" /user:\"{DollarVariableReference("DRARITIX_USR")}\"");
        }

        // This test matches the one for the variable assignment above, so the switch is added only
        // when the variable exists.
        if (configuration.Encrypt && !string.IsNullOrEmpty(encryptedPassword))
        {
            sb.Append($" /encryptedpassword:\"{DollarVariableReference("DRARITIX_ENCRYPTED_PWD")}\"");
        }

        sb.Append($" /file:\"{DollarVariableReference("DRARITIX_SQL_FILE")}\"");

        if (!string.IsNullOrEmpty(logFile))
        {
            sb.Append($" /logfile:\"{DollarVariableReference("DRARITIX_LOG_FILE")}\"");
        }

        sb.Append($" /logoverwrite:\"{DollarVariableReference("DRARITIX_LOG_FILE_OVERWRITE")}\"");

        // In cmd the interactive flag is passed without quotes; in ksh it is quoted like the other
        // switches.
        sb.Append(ksh
            ? $" /interactive:\"{DollarVariableReference("DRARITIX_INTERACTIVE")}\""
            : $" /interactive:{DollarVariableReference("DRARITIX_INTERACTIVE")}");

        AddLine("");

        if (ksh)
        {
            // $? is copied right away, because any later command would overwrite it.
            AddLine("DRARITIX_EXIT_CODE=$?");
            AddLine("");
            AddLine("if [ \"${DRARITIX_EXIT_CODE}\" -ne \"0\" ]; then");
            AddLine("  echo Job failed with exit code ${DRARITIX_EXIT_CODE}.");
            AddLine("  exit ${DRARITIX_EXIT_CODE}");
            AddLine("else");
            AddLine("");
            AddLine("  echo Completed job with exit code ${DRARITIX_EXIT_CODE}.");
            AddLine("fi");

            if (configuration.UseInteractive)
            {
                AddLine("read");
            }

            return sb.ToString();
        }
        else
        {
            // ERRORLEVEL is still the engine's exit code here, because only a blank line and the
            // IF come before it.
            AddLine("");
            AddLine("IF %ERRORLEVEL% NEQ 0 (");
            AddLine("  echo Job failed with exit code %ERRORLEVEL%.");
            // exit /b leaves the script with the engine's code and does not close the calling
            // console.
            AddLine("  exit /b %ERRORLEVEL%");
            AddLine(")");
            AddLine("");
            AddLine("echo Completed job with exit code %ERRORLEVEL%.");

            // The pause (or read for ksh) runs only on success, because the failure branch exits
            // first.
            if (configuration.UseInteractive)
            {
                AddLine("pause");
            }

            // cmd scripts are saved with CRLF line endings; the ksh branch keeps LF, since a CR
            // would break the shell lines.
            return sb.ToString().Replace("\n", "\r\n");
        }
    }

    /// <summary>
    /// Writes the script.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="scriptText">The script text.</param>
    public static void WriteScript(
       GlobalState owner,
       ExecutionOptions executionOptions,
        string path,
        string scriptText
    )
    {
        DateTime now = DateTime.UtcNow;

        // Both file times are set to the same UTC moment, taken once before the write.
        FileBasicUtility.WriteAllTextToFile(owner, executionOptions, path, scriptText, false, ScriptEncoding, false, 3, 250, 100, now, now, true);
    }
}
