/*
 * Offers a console menu for the user's credentials cache. It can export all entries, or only those
 * of the active database, to an XML v2 file protected by an entered password; import such a file;
 * change the export password; and print counts. Each file handler suggests a path on the desktop,
 * lets the user edit it, and acts only when the question helper returns true, and exports also ask
 * for a password first. Every action goes through the cache returned by
 * UserSettings.GetCredentialsCache. Show checks access and assigns five menu items before running
 * the base menu.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers;
using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer
{
    /// <summary>
    /// Menu for exporting, importing and protecting the keychain.
    /// </summary>
  public class KeychainTextForm : ConsoleMenuForm
  {
    /// <summary>
    /// Only the translated keychain title is given to the base menu form, and the other three base
    /// arguments are null; the menu items are set on each call to Show.
    /// </summary>
    public KeychainTextForm(
      GlobalState owner,
      ExecutionOptions? executionOptions
    )
      : base(owner, executionOptions, DataContext.Current.Translations.fenladex_keychain, null, null, null)
    {
    }

    /// <summary>
    /// The default file name carries the UTC date as yyyyMMdd; for example 5 March 2024 gives
    /// draritix-keychain-export-all-20240305.xml on the desktop.
    /// </summary>
    private void menuItemExportAllToXml_Click(GlobalState owner, ExecutionOptions? executionOptions)
    {
      var dateString = DateTime.UtcNow.ToString("yyyyMMdd");
      var fileName = $"draritix-keychain-export-all-{dateString}.xml";
      // The generated name is normalized before it is joined to the desktop folder. The user may
      // replace the whole path in the next question.
      var path = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
        FileBasicUtility.GetNormalizedFileName(owner, executionOptions, fileName)
      );

      if (GenericUIHelper.AskQuestionString(
            owner
          , executionOptions
          , question: DataContext.Current.Translations.fenladex_file_name
          , value: ref path
          , programName: "itgenktm001"
        ))
      {
        // The password starts as null and is asked with masked input. The export runs only when
        // both the path question and the password question return true.
        var password = (string?) null;
        if (GenericUIHelper.AskQuestionString(
              owner
            , executionOptions
            , question: DataContext.Current.Translations.fenladex_password_for_export
            , value: ref password
            , programName: "itgenktm005"
            , isPassword: true
          ))
        {
          UserSettings.GetCredentialsCache(owner, executionOptions)
            .ExportAllKeePassXmlV2(owner, executionOptions, password, path);
        }
      }
    }


    /// <summary>
    /// The file is named after the active database label and the UTC date. For example, the label
    /// Sales on 5 March 2024 gives draritix-keychain-export-Sales-20240305.xml before
    /// normalization.
    /// </summary>
    private void menuItemExportSpecificToXml_Click(GlobalState owner, ExecutionOptions? executionOptions)
    {
      var dateString = DateTime.UtcNow.ToString("yyyyMMdd");
      string fileName = $@"draritix-keychain-export-{((Draritix.Data.DataContextBase)DataContext.Current)
                                                      .GetConnectionManager(owner, executionOptions)
                                                      .GetActiveDatabaseLabel(owner, executionOptions)}-{dateString}.xml";

      string path = Path.Combine(
          Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
          FileBasicUtility.GetNormalizedFileName(owner, executionOptions, fileName)
        );

      if (GenericUIHelper.AskQuestionString(
                         owner
            , executionOptions
            , question: DataContext.Current.Translations.fenladex_file_name
            , value: ref path
            , programName: "itgenktm003"
          ))
      {
        var password = (string?) null;
        if (GenericUIHelper.AskQuestionString(
                              owner
              , executionOptions
              , question: DataContext.Current.Translations.fenladex_password_for_export
              , value: ref password
              , programName: "itgenktm004"
              , isPassword: true
            ))
        {
          // The export is limited to the active database, identified by its parent's name and its
          // own name. The active database is looked up twice, so both lookups must return the same
          // database for the pair to match.
          Draritix.Data.ConnectionManager connectionManager =
                  ((Draritix.Data.DataContextBase)DataContext.Current).GetConnectionManager(
                          owner
                , executionOptions
                );

          UserSettings.GetCredentialsCache(owner, executionOptions)
                      .ExportSpecificKeePassXmlV2(
                                              owner
                  , executionOptions
                  , password
                  , path
                  , connectionManager.GetActiveDatabase(owner, executionOptions)
                                  .Parent.Name
                  , connectionManager.GetActiveDatabase(owner, executionOptions).Name
                );
        }
      }
    }

    private void menuItemImportFromXml_Click(GlobalState owner, ExecutionOptions? executionOptions)
    {
      const string fileName   = @"draritix-keychain-import.xml";
      string path = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
        FileBasicUtility.GetNormalizedFileName(owner, executionOptions, fileName)
      );

      // Import uses a fixed suggested name on the desktop and, unlike the exports, asks for no
      // password.
      if (GenericUIHelper.AskQuestionString(
            owner
          , executionOptions
          , question: DataContext.Current.Translations.fenladex_file_name
          , value: ref path
          , programName: "itgenktm002"
        ))
      {
        // The file's last write time in UTC is passed to the import together with the path.
        FileInfo fileInfo = new FileInfo(path);

        UserSettings.GetCredentialsCache(owner, executionOptions)
          .ImportKeePassXmlV2(
            owner
            , executionOptions
            , path
            , fileInfo.LastWriteTimeUtc
          );
      }
    }

    /// <summary>
    /// Asks for the current password, the new one and a repeat of the new one, all masked. If any
    /// question returns false, the handler stops without a message.
    /// </summary>
    private void menuItemSetPassword_Click(GlobalState owner, ExecutionOptions? executionOptions)
    {
      string currentExportPassword = null;
      if (
          GenericUIHelper.AskQuestionString(
              owner
              , executionOptions
                      , question: DataContext.Current.Translations.fenladex_current_export_password
              , value: ref currentExportPassword
              , programName: "itgenktm006"
              , isPassword: true
            ))
      {
        string newExportPassword = null;
        if (
            GenericUIHelper.AskQuestionString(
                          owner
                , executionOptions
                          , question: DataContext.Current.Translations.fenladex_new_export_password
                , value: ref newExportPassword
                , programName: "itgenktm007"
                , isPassword: true
              ))
        {
          string newExportPasswordConfirm = null;
          if (GenericUIHelper.AskQuestionString(
                owner
              , executionOptions
                                , question: DataContext.Current.Translations.fenladex_repeat_new_export_password
              , value: ref newExportPasswordConfirm
              , programName: "itgenktm008"
              , isPassword: true
            ))
          {
            // The two new entries are compared with ordinal string equality. A mismatch throws a
            // validation exception before the cache is touched, so the stored export password
            // stays unchanged.
            if (newExportPassword != newExportPasswordConfirm)
            {
              throw new ValidationException(
                owner,
                executionOptions,
                "itgenktm009",
                                    DataContext.Current.Translations.fenladex_ktm009_user_message,
                                    DataContext.Current.Translations.fenladex_ktm009_hint
              );
            }

            // The current password is not checked here; it is passed to SetExportPassword together
            // with the new one.
            UserSettings.GetCredentialsCache(owner, executionOptions)
              .SetExportPassword(owner, executionOptions, currentExportPassword, newExportPassword);
          }
        }
      }
    }


    private void menuItemStatistics_Click(GlobalState owner, ExecutionOptions? executionOptions)
    {
      const string programName = "itgenktm010";

      // The header carries a timestamp only when the shared user-interaction setting asks for one.
      bool prefixWithTimestamp = GenericUIHelper.UserInteraction.PrefixWithTimestamp;

      ConsoleUtility.PrintHeader(
          owner,
          executionOptions,
                  msg              : DataContext.Current.Translations.fenladex_statistics,
          includeNow         : prefixWithTimestamp,
          appendNewLine      : true,
          msgCode            : programName
        );

      Draritix.Data.CredentialsCacheStatistics stats = UserSettings.GetCredentialsCache(owner, executionOptions)
                                                  .GetStatistics(owner, executionOptions);

      // N0 formats each count with group separators and no decimals; for example, 12345 prints as
      // 12,345 under an English culture.
      List<(string name, string value)> nameValues = new ()
                                                   {
                                                     (
                                                         DataContext.Current.Translations.fenladex_stat_cred_group_cnt,
                                                         $"{stats.NumberOfGroups:N0}"
                                                     ),
                                                     (
                                                         DataContext.Current.Translations.fenladex_stat_cred_db_cnt,
                                                         $"{stats.NumberOfDatabases:N0}"
                                                     ),
                                                     (
                                                         DataContext.Current.Translations.fenladex_stat_cred_totp_cnt,
                                                         $"{stats.NumberOfTotpSecrets:N0}"
                                                     ),
                                                     (
                                                         DataContext.Current.Translations.fenladex_stat_cred_refresht_cnt,
                                                         $"{stats.NumberOfRefreshTokens:N0}"
                                                     ),
                                                   };

      // The label column is as wide as the longest label plus 5. For labels of 20 and 28
      // characters that gives 33, so the format becomes {0,-33}{1}, which left-aligns every label
      // in 33 characters before its value.
      var lenMax       = nameValues.Max(s => s.name.Length) + 5;
      var formatString = $"{{0,-{lenMax}}}{{1}}";

      foreach ((string name, string value) nameValue in nameValues)
      {
        ConsoleUtility.Print(
          owner,
          executionOptions,
          StringifyFormat.FormatSafe(
            formatString,
            nameValue.name,
            nameValue.value
          ),
          msgCode: "itgenktm011"
        );
      }
    }

    /// <summary>
    /// Function access is checked before the menu is built, so a user without the "fenladex_keychain"
    /// function never reaches any keychain action.
    /// </summary>
    public override bool Show(
      GlobalState owner,
      ExecutionOptions? executionOptions
    )
    {
      UtilityBaseCore.Current.CheckFormFunctionAccess(owner, executionOptions, "fenladex_keychain");

      List<ConsoleMenuItem> lstMenuItems =
        [
          new ConsoleMenuItem(
            owner,
            executionOptions,
            key   : "1",
            label : DataContext.Current.Translations.fenladex_export_all_keepass_xml_2,
            action: menuItemExportAllToXml_Click
          ),
          new ConsoleMenuItem(
            owner,
            executionOptions,
            key   : "2",
            label : DataContext.Current.Translations.fenladex_export_current_keepass_xml_2,
            action: menuItemExportSpecificToXml_Click
          ),
          new ConsoleMenuItem(
            owner,
            executionOptions,
            key   : "3",
            label : DataContext.Current.Translations.fenladex_import_keepass_xml_2,
            action: menuItemImportFromXml_Click
          ),
          new ConsoleMenuItem(
            owner,
            executionOptions,
            key   : "4",
            label : DataContext.Current.Translations.fenladex_set_export_password,
            action: menuItemSetPassword_Click
          ),
          new ConsoleMenuItem(
            owner,
            executionOptions,
            key   : "5",
            label : DataContext.Current.Translations.fenladex_keychain_statistics,
            action: menuItemStatistics_Click
          ),
        ];

      // MenuItems is replaced on every call to Show, so the labels reflect the current
      // translations before the base menu runs.
      MenuItems = lstMenuItems;

      return base.Show(owner, executionOptions);
    }
  }
}
