/*
 * Runs the license console menu. Show checks access and that the console is interactive, reports
 * any warning given to the constructor, builds the menu entries, registers OnPreMenu to print the
 * license status header, and then hands control to the base form. Each key-loading action stores
 * or loads a key, reports success and then calls SignalIfValidityExpires, which reports the
 * license status only when the current license has an expiration date. The agreement actions print
 * the license text, save it to a file or record the user's acceptance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Draritix.Producer.Data;
using LicenseUtility = Draritix.Basics.LicenseUtility;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

/// <summary>
/// Menu: license information.
/// </summary>
public class LicenseTextForm : ConsoleMenuForm
{
  /// <summary>
  /// Both optional strings are only stored here. Show reads them to print a warning before the
  /// menu. The form title comes from the agreement translation.
  /// </summary>
  public LicenseTextForm(GlobalState owner, ExecutionOptions executionOptions, string? licenseInvalidQuestionMessageCode, string? licenseInvalidQuestionText)
    : base(owner, executionOptions, DataContext.Current.Translations.fenladex_agreement, null, null, null)
  {
    LicenseInvalidQuestionMessageCode    = licenseInvalidQuestionMessageCode;
    LicenseInvalidMenuQuestion = licenseInvalidQuestionText;
  }

  /// <summary>
  /// Prints the status block shown above the menu on each pass: the status of the stored key, the
  /// acceptance record, which licensing system is in use, and the fields of the current license
  /// that are not empty.
  /// </summary>
  private void PopulateHeader(GlobalState                owner,
                              ExecutionOptions executionOptions)
  {
    var productInstallationUserSettings = ProductInstallationUserSettings.GetCurrent(owner, executionOptions);

    // The stored encrypted key is read, decrypted and combined with the acceptance timestamp into
    // one status line. When no encrypted key is stored, the ?. passes null bytes instead of
    // failing.
    Console.WriteLine(Data.LicenseUtility.GetLicenseStatusText(owner, executionOptions, LicenseUtility.DecryptLicenseKey(owner, executionOptions, UserSettings.GetEncryptedLicenseKey(owner, executionOptions)?.Bytes, true, null), productInstallationUserSettings.DateTimeLicenseAcceptedUtc));

    // The acceptance line is printed only after an agreement has been accepted and a timestamp
    // recorded.
    if (productInstallationUserSettings.DateTimeLicenseAcceptedUtc.HasValue)
    {
      // The format string quotes its hyphens, colons and space as literals, so the timestamp
      // always reads day-month-year and then 24-hour time, whatever the culture's separators.
      Console.WriteLine(StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_accepted_license_par2,
        productInstallationUserSettings.LastAcceptedLicenseVariantCode,
        productInstallationUserSettings.DateTimeLicenseAcceptedUtc.Value.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss")));
    }
    
    Console.WriteLine("");

    var licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

    // Exactly one of the two system labels is printed, depending on whether the license server is
    // in use.
    if (LicenseUtility.GetUseDraritixLicenseServer(owner, executionOptions))
    {
      Console.WriteLine(DataContext.Current.Translations.fenladex_use_draritix_license_server_system);
    }
    else
    {
      Console.WriteLine(DataContext.Current.Translations.fenladex_use_crypto_licensing_system);
    }

    // With no license info, only the system label is printed. Otherwise each field is printed only
    // when not empty, as label, colon separator, a space and the value.
    if (licenseInfo != null)
    {
      Console.WriteLine("");

      if (!string.IsNullOrEmpty(licenseInfo.LicenseContractCode))
      {
        Console.WriteLine(DataContext.Current.Translations.fenladex_license_contract_code + DataContext.Current.Translations.fenladex_colon_as_separator + " " + licenseInfo.LicenseContractCode);
      }

      if (!string.IsNullOrEmpty(licenseInfo.ProductCode))
      {
        Console.WriteLine(DataContext.Current.Translations.fenladex_product_code + DataContext.Current.Translations.fenladex_colon_as_separator + " " + licenseInfo.ProductCode);
      }

      if (!string.IsNullOrEmpty(licenseInfo.Id))
      {
        Console.WriteLine(DataContext.Current.Translations.fenladex_license_key_id + DataContext.Current.Translations.fenladex_colon_as_separator + " " + licenseInfo.Id);
      }

      if (!string.IsNullOrEmpty(licenseInfo.Licensee.Name))
      {
        Console.WriteLine(DataContext.Current.Translations.fenladex_licensee + DataContext.Current.Translations.fenladex_colon_as_separator + " " + licenseInfo.Licensee.Name);
      }
    }
  }

  /// <summary>
  /// Prints a green title and then the status text of the current license. When no license info is
  /// available, only the title is printed.
  /// </summary>
  private void ShowDetails(GlobalState  owner,
                          ExecutionOptions executionOptions)
  {
    // Headless and interactive runs pass different timestamp-prefix settings to the title.
    if (GenericUIHelper.UserInteraction.HeadlessUserInterface)
    {
      ConsoleUtility.PrintFormTitle(owner, executionOptions, DataContext.Current.Translations.fenladex_license_details, GenericUIHelper.UserInteraction.PrefixHeadlessWithTimestamp, ConsoleColor.Green);
    }
    else
    {
      ConsoleUtility.PrintFormTitle(owner, executionOptions, DataContext.Current.Translations.fenladex_license_details, GenericUIHelper.UserInteraction.PrefixInteractiveWithTimestamp, ConsoleColor.Green);
    }

    var licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

    if (licenseInfo != null)
    {
      Console.WriteLine(licenseInfo.GetStatusText(owner, executionOptions));
    }
  }

  /// <summary>
  /// Shared by every key-loading action. It runs after the new key is in place, so the status
  /// reflects the key just loaded. Nothing is reported when there is no license info or no
  /// expiration date.
  /// </summary>
  private void SignalIfValidityExpires(GlobalState  owner,
                                       ExecutionOptions executionOptions)
  {
    var licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

    if (licenseInfo != null)
    {
      if (licenseInfo.ExpirationDateUtc != null)
      {
        var productInstallationUserSettings = ProductInstallationUserSettings.GetCurrent(owner, executionOptions);

        // This status line is built from the license contract code, whereas the header decrypts
        // the stored key.
        GenericUIHelper.ReportMessage(owner,
          executionOptions,
          null,
          Data.LicenseUtility.GetLicenseStatusText(owner, executionOptions, licenseInfo.LicenseContractCode, productInstallationUserSettings.DateTimeLicenseAcceptedUtc),
          messageCode: "itgenltf010");

      }
    }
  }

  /// <summary>
  /// Encrypts the trial key and stores it with the current encryption approach. Settings are saved
  /// only after the key is set, so the saved settings contain it; then success and any expiration
  /// are reported.
  /// </summary>
  private void LoadTrialLicenseKey(GlobalState  owner,
                                   ExecutionOptions executionOptions)
  {
    var licenseKey  = LicenseHelper.GetTrialLicenseKey(owner, executionOptions, null);
    var encryptionApproach = LicenseUtility.GetEncryptionApproach(owner, executionOptions);

    UserSettings.SetEncryptedLicenseKey(owner,
                                        executionOptions,
                                        new SerializableByteArray(LicenseUtility.EncryptLicenseKey(owner,
                                                                                                  executionOptions,
                                                                                                  licenseKey,
                                                                                                  true)),
                                                                                                  encryptionApproach);

    UtilityBaseCore.Current.SaveApplicationSettings(owner, executionOptions, false);

    GenericUIHelper.ReportMessage(owner, executionOptions, null, DataContext.Current.Translations.fenladex_successfully_loaded_trial_license_key, messageCode: "itgenltf004");

    SignalIfValidityExpires(owner, executionOptions);

  }
  
  /// <summary>
  /// Follows the same store, save, report and expiration steps as LoadTrialLicenseKey, but with the
  /// free key and its own message code.
  /// </summary>
  private void LoadFreeLicenseKey(GlobalState  owner,
                                   ExecutionOptions  executionOptions)
  {
    var licenseKey         = LicenseHelper.GetFreeLicenseKey(owner, executionOptions, null);
    var encryptionApproach = LicenseUtility.GetEncryptionApproach(owner, executionOptions);
    
    UserSettings.SetEncryptedLicenseKey(owner,
      executionOptions,
      new SerializableByteArray(LicenseUtility.EncryptLicenseKey(owner,
            executionOptions,
            licenseKey,
            true)),
      encryptionApproach);
    
    UtilityBaseCore.Current.SaveApplicationSettings(owner, executionOptions, false);
    GenericUIHelper.ReportMessage(owner, executionOptions, null, DataContext.Current.Translations.fenladex_successfully_loaded_free_license_key, messageCode: "itgenltf005");
    SignalIfValidityExpires(owner, executionOptions);
  }

  /// <summary>
  /// Follows the same store, save, report and expiration steps as LoadTrialLicenseKey, but with the
  /// public-data key and its own message code.
  /// </summary>
  private void LoadPublicDataLicenseKey(GlobalState  owner,
    ExecutionOptions  executionOptions)
  {
    var licenseKey         = LicenseHelper.GetPublicDataLicenseKey(owner, executionOptions, null);
    var encryptionApproach = LicenseUtility.GetEncryptionApproach(owner, executionOptions);
    
    UserSettings.SetEncryptedLicenseKey(owner,
      executionOptions,
      new SerializableByteArray(LicenseUtility.EncryptLicenseKey(owner,
            executionOptions,
            licenseKey,
            true)),
      encryptionApproach);
    
    UtilityBaseCore.Current.SaveApplicationSettings(owner, executionOptions, false);
    GenericUIHelper.ReportMessage(owner, executionOptions, null, DataContext.Current.Translations.fenladex_successfully_loaded_public_data_license_key, messageCode: "itgenltf006");
    SignalIfValidityExpires(owner, executionOptions);
  }

  /// <summary>
  /// Reads a key typed by the user and passes it to LicenseHelper.LoadLicenseCode. The input mode
  /// depends on the maximum key length: above 40 characters, several lines can be collected;
  /// otherwise one line is read.
  /// </summary>
  private void LoadLicense(GlobalState owner, ExecutionOptions executionOptions)
  {
    var licenseSystem   = LicenseUtility.GetLicenseSystemLabel(owner, executionOptions);
    string? licenseKey;

    var minimumLicenseKeyLength = LicenseUtility.GetLicenseKeyMinimumLength(owner, executionOptions);

    // Multi-line mode: every answer is appended as a line. A first line longer than the minimum
    // length ends input at once. Otherwise the loop continues until a later line contains the
    // end-of-key marker.
    if (LicenseUtility.GetLicenseKeyMaximumLength(owner, executionOptions) > 40)
    {
      string? questionResult = null;

      var endLicenseKeyEncountered = false;

      var capturedLines = new StringBuilder(4000);

      var lineIx = 0;
      do
      {
        string message;
        string messageCode;

        if (lineIx == 0)
        {
          messageCode = "itgenltf001";

          message =
            StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_license_key_par1, licenseSystem);
        }
        else if (lineIx == 1)
        {
          messageCode = "itgenltf022";

          message = DataContext.Current.Translations.fenladex_continue;
        }
        else
        {
          messageCode = "itgenltf028";

          message = $"{DataContext.Current.Translations.fenladex_line_number} {lineIx + 1:N0}";
        }
        
        // The ref value also seeds the answer, as the file-path prompt uses it for a default.
        // Resetting it keeps the previous line from reappearing.
        questionResult = null;

        GenericUIHelper.AskQuestionString(
          owner,
          executionOptions,
          null,
          ref questionResult,
          message,
          width: 600,
          height: 100,
          messageCode: messageCode);

        // AppendLine runs even for a null answer, so an empty reply still adds a blank line to the
        // captured text.
        capturedLines.AppendLine(questionResult);

        if (lineIx == 0)
        {
          // A null answer gives a null length, and the lifted comparison is then false, so the
          // user is told to enter lines up to the end marker.
          if (questionResult?.Length > minimumLicenseKeyLength)
          {
            endLicenseKeyEncountered = true;
          }
          else
          {
            GenericUIHelper.ReportMessage(owner, executionOptions, null, StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_itgenltf023_msg_par1, "-----END LICENSE KEY-----"), messageCode: "itgenltf023");
          }
        }
        else
        {
          // Any line containing the marker ends the loop, including text before or after the
          // marker on that line.
          endLicenseKeyEncountered = questionResult?.Contains("-----END LICENSE KEY-----") ?? false;
        }
        
        lineIx++;

      }
      while (!endLicenseKeyEncountered);

      licenseKey = capturedLines.ToString();
    }
    else
    {
      // Single-line mode asks again until the answer is strictly longer than the minimum. With a
      // minimum of 20, a 20-character answer is rejected and a 21-character one is accepted.
      var validInput = false;
      licenseKey = string.Empty;

      do
      {
        string? questionResult = null;

        GenericUIHelper.AskQuestionString(
          owner,
          executionOptions,
          null,
          ref questionResult,
          StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_license_key_par1, licenseSystem),
          width: 600,
          height: 100,
          messageCode: "itgenltf024");

        if (questionResult?.Length > minimumLicenseKeyLength)
        {
          validInput = true;
          licenseKey = questionResult;
        }
      }
      while (!validInput);
    }

    if (!string.IsNullOrEmpty(licenseKey))
    {
      // The collected text, which may include marker lines, goes through extraction before
      // loading. The null source marks the key as typed rather than read from a file.
      var extractedLicenseKey = LicenseUtility.ExtractLicenseKeyFromText(owner, executionOptions, licenseKey);

      LicenseHelper.LoadLicenseCode(owner, executionOptions, extractedLicenseKey, null);

      GenericUIHelper.ReportMessage(owner,
        executionOptions,
        null,
        StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_successfully_loaded_license_key_par1, licenseSystem),
        messageCode: "itgenltf003");

      SignalIfValidityExpires(owner, executionOptions);
    }
    else
    {
      GenericUIHelper.ReportMessage(owner,
        executionOptions,
        null,
        StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_no_license_key_provided_par1, licenseSystem),
        messageCode: "itgenltf007");
    }
  }

  /// <summary>
  /// Prints the full license text in the language returned as preferred.
  /// </summary>
  private void ShowAgreementText(GlobalState  owner,
    ExecutionOptions  executionOptions)
  {
    var preferredLanguage = LicenseUtility.GetPreferredLicenseLanguage(owner, executionOptions);

    Console.WriteLine(LicenseUtility.GetLicenseText(owner, executionOptions, preferredLanguage));
  }

  /// <summary>
  /// Asks for a target path and writes the license text there in the preferred language. An empty
  /// answer writes nothing and reports that no path was given.
  /// </summary>
  private void SaveAgreementtext(GlobalState owner, ExecutionOptions executionOptions)
  {
    string? filePath = null;

    GenericUIHelper.AskQuestionString(
      owner,
      executionOptions,
      null,
      ref filePath,
      DataContext.Current.Translations.fenladex_agreement_file_path,
      width: 600, height: 100,
      messageCode: "itgenltf017");

    if (!string.IsNullOrEmpty(filePath))
    {
      var preferredLanguage = LicenseUtility.GetPreferredLicenseLanguage(owner, executionOptions);

      var licenseText = LicenseUtility.GetLicenseText(owner, executionOptions, preferredLanguage);

      FileBasicUtility.WriteAllTextToFile(owner, executionOptions, filePath, licenseText);

      GenericUIHelper.ReportMessage(owner,
        executionOptions,
        null,
        DataContext.Current.Translations.fenladex_successfully_saved_agreement_text,
        messageCode: "itgenltf025");
    }
    else
    {
      GenericUIHelper.ReportMessage(owner,
        executionOptions,
        null,
        DataContext.Current.Translations.fenladex_no_file_path_provided,
        messageCode: "itgenltf019");
    }
  }
  
  /// <summary>
  /// The default is No, so accepting takes an explicit Yes. Only then is acceptance recorded with
  /// the "interactive" source and confirmed; any other answer does nothing.
  /// </summary>
  private void AcknowledgeAgreement(GlobalState owner, ExecutionOptions executionOptions)
  {
    var acknowledgement = GenericUIHelper.AskQuestionYesNo(
      owner,
      executionOptions,
      null,
      DataContext.Current.Translations.fenladex_did_you_read_and_agree_to_the_agreement_question,
      defaultDecision: QuestionResult.No,
      messageCode: "itgenltf020");

    if (acknowledgement == QuestionResult.Yes)
    {
      AgreementAcceptance.Record(owner, executionOptions, "interactive", null);
        
      GenericUIHelper.ReportMessage(owner,
        executionOptions,
        null,
        DataContext.Current.Translations.fenladex_successfully_acknowledged_agreement,
        messageCode: "itgenltf021");
    }
  }

  /// <summary>
  /// The path prompt is pre-filled with the first item of the default license file tuple. The key
  /// is read from that file and loaded with the file path as its source.
  /// </summary>
  private void LoadLicenseKeyFile(GlobalState owner, ExecutionOptions executionOptions)
  {
    var defaultLicenseFilename = LicenseUtility.GetDefaultLicenseFileNamePath(owner, executionOptions);

    string? questionFilePathResult = defaultLicenseFilename.Item1;

    GenericUIHelper.AskQuestionString(
      owner,
      executionOptions,
      null,
      ref questionFilePathResult,
      DataContext.Current.Translations.fenladex_license_key_file_path,
      width: 600, height: 100,
      messageCode: "itgenltf008");

    // Clearing the prompt skips loading and reports that no key was provided.
    if (!string.IsNullOrEmpty(questionFilePathResult))
    {
      var licenseInfo = LicenseHelper.ReadLicenseKeyFromFile(owner, executionOptions, questionFilePathResult);

      LicenseHelper.LoadLicenseCode(owner, executionOptions, licenseInfo, questionFilePathResult);

      GenericUIHelper.ReportMessage(owner,
        executionOptions,
        null,
        DataContext.Current.Translations.fenladex_successfully_loaded_license_key,
        messageCode: "itgenltf026");

      SignalIfValidityExpires(owner, executionOptions);
    }
    else
    {
      GenericUIHelper.ReportMessage(owner,
        executionOptions,
        null,
        DataContext.Current.Translations.fenladex_no_license_key_provided,
        messageCode: "itgenltf027");
    }
  }
  
  /// <summary>
  /// Only prints the acknowledgements text; nothing is recorded.
  /// </summary>
  private void AcknowledgeThirdPartyLicenses(GlobalState owner, ExecutionOptions executionOptions)
  {
    Console.WriteLine(DataContext.Current.Translations.fenladex_acknowledgements);
  }

  /// <summary>
  /// Set once in the constructor and read in Show. When it holds text, a warning is printed before
  /// the menu.
  /// </summary>
  private string? LicenseInvalidMenuQuestion
  {
    get => licenseInvalidMenuQuestion;
    set => licenseInvalidMenuQuestion = value;
  }

  /// <summary>
  /// The message code for that warning. When empty, Show falls back to its own code.
  /// </summary>
  private string? LicenseInvalidQuestionMessageCode
  {
    get => licenseInvalidQuestionMessageCode;
    set => licenseInvalidQuestionMessageCode = value;
  }

  private string? licenseInvalidMenuQuestion;

  private string? licenseInvalidQuestionMessageCode;

  /// <summary>
  /// The order matters: the access check and the interactive-console check run before any output.
  /// Menu items and handlers are assigned before base.Show, which uses them.
  /// </summary>
  public override bool Show(GlobalState owner, ExecutionOptions executionOptions)
  {
    UtilityBaseCore.Current.CheckFormFunctionAccess(owner, executionOptions, "fenladex_license", false);

    // Every action prompts on the console, so a session without an interactive console is refused
    // with a validation exception.
    if (!ConsoleUtility.GetHasInteractiveConsole(owner, executionOptions))
    {
      throw new ValidationException(owner, executionOptions,
        "itgenltf009",
        DataContext.Current.Translations.fenladex_license_menu_only_in_interactive_mode,
        DataContext.Current.Translations.fenladex_please_restart_program_in_interactive_mode);
    }

    if (!string.IsNullOrEmpty(LicenseInvalidMenuQuestion))
    {
      var messageCode = LicenseInvalidQuestionMessageCode;

      if (string.IsNullOrEmpty(messageCode))
      {
        messageCode = "itgenltf018";
      }

      GenericUIHelper.ReportMessage(owner, executionOptions, null, LicenseInvalidMenuQuestion,
        messageType: MessageType.Warning,
        messageCode: messageCode);
    }

    var menuItems = new List<ConsoleMenuItem>(10);

    string licenseSystem    = LicenseUtility.GetLicenseSystemLabel(owner, executionOptions);

    menuItems.Add(new ConsoleMenuItem(owner, executionOptions, "1", StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_enter_license_key_par1, licenseSystem),
                              LoadLicense));

    menuItems.Add(new ConsoleMenuItem(owner, executionOptions, "2", DataContext.Current.Translations.fenladex_acknowledge_agreement, AcknowledgeAgreement));
    
    // Entries without key, text or handler are placed between groups of menu actions.
    menuItems.Add(new ConsoleMenuItem(owner, executionOptions, null, null, null));

    menuItems.Add(new ConsoleMenuItem(owner, executionOptions,"L", StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_load_license_key_from_file_par1, licenseSystem), LoadLicenseKeyFile));

    // The trial, free and public-data entries appear only when the application reports that such a
    // license is available.
    if (ApplicationHelper.GetApplicationHasTrialLicense(owner, executionOptions))
    {
      // Set trial license.
      menuItems.Add(new ConsoleMenuItem(owner, executionOptions,"T", DataContext.Current.Translations.fenladex_load_trial_license, LoadTrialLicenseKey));
    }

    if (ApplicationHelper.GetApplicationHasFreeLicense(owner, executionOptions))
    {
      // Set free license.
      menuItems.Add(new ConsoleMenuItem(owner, executionOptions,"F", DataContext.Current.Translations.fenladex_load_free_license, LoadFreeLicenseKey));
    }
    
    if (ApplicationHelper.GetApplicationHasPublicDataLicense(owner, executionOptions))
    {
      // Set public data license.
      menuItems.Add(new ConsoleMenuItem(owner, executionOptions,"P", DataContext.Current.Translations.fenladex_load_public_data_license, LoadPublicDataLicenseKey));
    }
    
    menuItems.Add(new ConsoleMenuItem(owner, executionOptions, null, null, null));
    
    menuItems.Add(new ConsoleMenuItem(owner, executionOptions,"4", DataContext.Current.Translations.fenladex_show_agreement_text, ShowAgreementText));
    
    menuItems.Add(new ConsoleMenuItem(owner, executionOptions,"5", DataContext.Current.Translations.fenladex_save_agreement_to_file, SaveAgreementtext));
    
    menuItems.Add(new ConsoleMenuItem(owner, executionOptions,"6", DataContext.Current.Translations.fenladex_show_details, ShowDetails));

    // OnPreMenu prints the license header before the menu is shown. The post-menu handler is
    // cleared.
    MenuItems             = menuItems;
    PreMenuHandler        = OnPreMenu;
    PostMenuHandler       = null;
    
    return base.Show(owner, executionOptions);
  }

  private void OnPreMenu(GlobalState owner, ExecutionOptions executionOptions)
  {
    PopulateHeader(owner, executionOptions);
    Console.WriteLine("");
  }
}
