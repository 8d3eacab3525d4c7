/*
 * Decides whether the running application may be used under a license, and keeps asking the user
 * until a usable license with an accepted agreement exists or the application is disabled.
 * CheckLicense picks a key from four sources in a fixed priority and validates it with
 * LicenseUtility.CheckNewLicense. It then calls IsApplicationAllowedByLicense, which maps the
 * current application to the module it needs, and compares the accepted agreement variant with the
 * variant of the license. Each failure becomes a proposed message code and text; these lead either
 * to the license dialog or to DisableApplication, depending on whether the interface is headless.
 * LoadLicenseCode validates and stores a key typed by the user, and the three Get…LicenseKey
 * methods fetch and register the agreement key for an edition.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using LicenseUtility = Draritix.Basics.LicenseUtility;
using Convert = System.Convert;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer;

/// <summary>
/// Helper methods for license related stuff.
/// </summary>
public static class LicenseHelper
{
  /// <summary>
  /// Static backing field shared by every caller in the process. It stays null until the property
  /// setter runs, and CheckLicense treats null or empty as "no externally provided key".
  /// </summary>
  private static string _licenseKeyExternalProvided = null;
  
  /// <summary>
  /// License provided via API, environment variables or in some cases via the command line token `-l:xxx`.
  /// </summary>
  public static string LicenseKeyExternalProvided
  {
    get
    {
      return _licenseKeyExternalProvided;
    }

    set
    {
      // The trimmed value is passed to RegisterSecretValue, but the untrimmed value is what gets
      // stored, so the stored key keeps any surrounding whitespace. A null value reaches
      // RegisterSecretValue as null through the ?. operator.
      SecurityUtility.RegisterSecretValue(value?.Trim());

      _licenseKeyExternalProvided = value;
    }
  }
  
  /// <summary>
  /// Returns whether the used license allows run of the current application.
  /// Any exceptions related to the license are handled.
  /// </summary>
  /// <param name="owner">Owner of the global state.</param>
  /// <param name="executionOptions">Options for this execution.</param>
  /// <param name="msgText">User message.</param>
  /// <param name="msgHint">Hint for the user.</param>
  /// <param name="messageCode">Message code for reference</param>
  /// <param name="showLicenseIssues">True if the license window will be shown in case of errors.</param>
  public static bool IsApplicationAllowedByLicense(
    GlobalState                owner,
    ExecutionOptions           executionOptions,
    bool                       showLicenseIssues,
    out string                 msgText,
    out string                 msgHint,
    out string                 messageCode)
  {
    // Everything sits inside one try, so a failure while resolving the application or checking a
    // module never reaches the caller. It ends in the catch below, which returns false with
    // message code itgenlic706.
    try
    {
      // The switch below picks its branch from the KnownApplication value of this resolved
      // application.
      var application = ApplicationHelper.GetApplication(owner, executionOptions);

      // Each licensable application follows the same pattern. It checks exactly one module name;
      // on success it traces and returns true with all three out values null. On failure it
      // returns false with the "product use impossible" text formatted with the application name,
      // the shared hint, and a message code unique to that application. The remaining cases report
      // the application as unsupported.
      switch (application.KnownApplication)
      {
        case KnownApplication.Business:
          // For example, when the module for this case is licensed, the method traces itgenlhr040
          // and returns true. When it is not, it returns false with message code itgenlic686.
          if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "ProdDraritixBusinessForWindows"))
          {
            DraritixTrace.WriteLine(owner, executionOptions, "License allows use of " + ApplicationHelper.GetApplicationName(owner, executionOptions) + ".", "itgenlhr040");
            msgText     = null;
            msgHint     = null;
            messageCode = null;
            return true;
          }
          else
          {
            msgText     = DataContext.Current.Translations.fenladex_license_product_use_impossible_text_par1.FormatSafe(ApplicationHelper.GetApplicationName(owner, executionOptions));
            msgHint     = DataContext.Current.Translations.fenladex_license_product_use_impossible_hint;
            messageCode = "itgenlic686";
            return false;
          }

        case KnownApplication.Outlook:
          if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "ProdDraritixBusinessForOutlook"))
          {
            DraritixTrace.WriteLine(owner, executionOptions, "License allows use of " + ApplicationHelper.GetApplicationName(owner, executionOptions) + ".", "itgenlhr017");
            msgText     = null;
            msgHint     = null;
            messageCode = null;
            return true;
          }
          else
          {
            msgText     = DataContext.Current.Translations.fenladex_license_product_use_impossible_text_par1.FormatSafe(ApplicationHelper.GetApplicationName(owner, executionOptions));
            msgHint     = DataContext.Current.Translations.fenladex_license_product_use_impossible_hint;
            messageCode = "itgenlic687";
            return false;
          }

        case KnownApplication.ProductSwaf:
          if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "ProdDraritixBusinessServer"))
          {
            DraritixTrace.WriteLine(owner, executionOptions, "License allows use of " + ApplicationHelper.GetApplicationName(owner, executionOptions) + ".", "itgenlhr018");
            msgText     = null;
            msgHint     = null;
            messageCode = null;
            return true;
          }
          else
          {
            msgText     = DataContext.Current.Translations.fenladex_license_product_use_impossible_text_par1.FormatSafe(ApplicationHelper.GetApplicationName(owner, executionOptions));
            msgHint     = DataContext.Current.Translations.fenladex_license_product_use_impossible_hint;
            messageCode = "itgenlic688";
            return false;
          }

        case KnownApplication.ProductDrive:
          if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "ProdDraritixBusinessDrive"))
          {
            DraritixTrace.WriteLine(owner, executionOptions, "License allows use of " + ApplicationHelper.GetApplicationName(owner, executionOptions) + ".", "itgenlhr019");
            msgText     = null;
            msgHint     = null;
            messageCode = null;
            return true;
          }
          else
          {
            msgText     = DataContext.Current.Translations.fenladex_license_product_use_impossible_text_par1.FormatSafe(ApplicationHelper.GetApplicationName(owner, executionOptions));
            msgHint     = DataContext.Current.Translations.fenladex_license_product_use_impossible_hint;
            messageCode = "itgenlic689";
            return false;
          }

        case KnownApplication.PowerPoint:
          if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "ProdDraritixCompositionForPowerPoint"))
          {
            DraritixTrace.WriteLine(owner, executionOptions, "License allows use of " + ApplicationHelper.GetApplicationName(owner, executionOptions) + ".", "itgenlhr020");
            msgText     = null;
            msgHint     = null;
            messageCode = null;
            return true;
          }
          else
          {
            msgText     = DataContext.Current.Translations.fenladex_license_product_use_impossible_text_par1.FormatSafe(ApplicationHelper.GetApplicationName(owner, executionOptions));
            msgHint     = DataContext.Current.Translations.fenladex_license_product_use_impossible_hint;
            messageCode = "itgenlic690";
            return false;
          }

        case KnownApplication.Word:
          if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "ProdDraritixCompositionForWord"))
          {
            DraritixTrace.WriteLine(owner, executionOptions, "License allows use of " + ApplicationHelper.GetApplicationName(owner, executionOptions) + ".", "itgenlhr021");
            msgText     = null;
            msgHint     = null;
            messageCode = null;
            return true;
          }
          else
          {
            msgText     = DataContext.Current.Translations.fenladex_license_product_use_impossible_text_par1.FormatSafe(ApplicationHelper.GetApplicationName(owner, executionOptions));
            msgHint     = DataContext.Current.Translations.fenladex_license_product_use_impossible_hint;
            messageCode = "itgenlic691";
            return false;
          }

        case KnownApplication.Excel:
          if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "ProdDraritixControlForExcel"))
          {
            DraritixTrace.WriteLine(owner, executionOptions, "License allows use of " + ApplicationHelper.GetApplicationName(owner, executionOptions) + ".", "itgenlhr022");
            msgText     = null;
            msgHint     = null;
            messageCode = null;
            return true;
          }
          else
          {
            msgText     = DataContext.Current.Translations.fenladex_license_product_use_impossible_text_par1.FormatSafe(ApplicationHelper.GetApplicationName(owner, executionOptions));
            msgHint     = DataContext.Current.Translations.fenladex_license_product_use_impossible_hint;
            messageCode = "itgenlic692";
            return false;
          }

        case KnownApplication.QueryTool:
          if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "ProdDraritixQueryTool"))
          {
            DraritixTrace.WriteLine(owner, executionOptions, "License allows use of " + ApplicationHelper.GetApplicationName(owner, executionOptions) + ".", "itgenlhr023");
            msgText     = null;
            msgHint     = null;
            messageCode = null;
            return true;
          }
          else
          {
            msgText     = DataContext.Current.Translations.fenladex_license_product_use_impossible_text_par1.FormatSafe(ApplicationHelper.GetApplicationName(owner, executionOptions));
            msgHint     = DataContext.Current.Translations.fenladex_license_product_use_impossible_hint;
            messageCode = "itgenlic693";
            return false;
          }

        case KnownApplication.DataLoader:
          if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "ProdObtaRelLoader"))
          {
            DraritixTrace.WriteLine(owner, executionOptions, "License allows use of " + ApplicationHelper.GetApplicationName(owner, executionOptions) + ".", "itgenlhr024");
            msgText     = null;
            msgHint     = null;
            messageCode = null;
            return true;
          }
          else
          {
            msgText     = DataContext.Current.Translations.fenladex_license_product_use_impossible_text_par1.FormatSafe(ApplicationHelper.GetApplicationName(owner, executionOptions));
            msgHint     = DataContext.Current.Translations.fenladex_license_product_use_impossible_hint;
            messageCode = "itgenlic694";
            return false;
          }

        case KnownApplication.ProductRuntime:
          if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "ProdDraritixProducerRuntime"))
          {
            DraritixTrace.WriteLine(owner, executionOptions, "License allows use of " + ApplicationHelper.GetApplicationName(owner, executionOptions) + ".", "itgenlhr025");
            msgText     = null;
            msgHint     = null;
            messageCode = null;
            return true;
          }
          else
          {
            msgText     = DataContext.Current.Translations.fenladex_license_product_use_impossible_text_par1.FormatSafe(ApplicationHelper.GetApplicationName(owner, executionOptions));
            msgHint     = DataContext.Current.Translations.fenladex_license_product_use_impossible_hint;
            messageCode = "itgenlic695";
            return false;
          }

        case KnownApplication.CoreLibrary:
          if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "ProdObtaRelHubWindows"))
          {
            DraritixTrace.WriteLine(owner, executionOptions, "License allows use of " + ApplicationHelper.GetApplicationName(owner, executionOptions) + ".", "itgenlhr026");
            msgText     = null;
            msgHint     = null;
            messageCode = null;
            return true;
          }
          else
          {
            msgText     = DataContext.Current.Translations.fenladex_license_product_use_impossible_text_par1.FormatSafe(ApplicationHelper.GetApplicationName(owner, executionOptions));
            msgHint     = DataContext.Current.Translations.fenladex_license_product_use_impossible_hint;
            messageCode = "itgenlic696";
            return false;
          }

        case KnownApplication.CoreServices:
          if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "ProdObtaRelHubCore"))
          {
            DraritixTrace.WriteLine(owner, executionOptions, "License allows use of " + ApplicationHelper.GetApplicationName(owner, executionOptions) + ".", "itgenlhr027");
            msgText     = null;
            msgHint     = null;
            messageCode = null;
            return true;
          }
          else
          {
            msgText     = DataContext.Current.Translations.fenladex_license_product_use_impossible_text_par1.FormatSafe(ApplicationHelper.GetApplicationName(owner, executionOptions));
            msgHint     = DataContext.Current.Translations.fenladex_license_product_use_impossible_hint;
            messageCode = "itgenlic697";
            return false;
          }

        case KnownApplication.Studio:
          if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "ProdDraritixStudio"))
          {
            DraritixTrace.WriteLine(owner, executionOptions, "License allows use of " + ApplicationHelper.GetApplicationName(owner, executionOptions) + ".", "itgenlhr028");
            msgText     = null;
            msgHint     = null;
            messageCode = null;
            return true;
          }
          else
          {
            msgText     = DataContext.Current.Translations.fenladex_license_product_use_impossible_text_par1.FormatSafe(ApplicationHelper.GetApplicationName(owner, executionOptions));
            msgHint     = DataContext.Current.Translations.fenladex_license_product_use_impossible_hint;
            messageCode = "itgenlic698";
            return false;
          }

        case KnownApplication.Ide:
          // Unsupported branch: the text is formatted with the application object from
          // GetApplication, not its name. The exception is passed to HandleUnexpectedException,
          // with showLicenseIssues forwarded as its last argument. The hint stays null, and the
          // code itgenlic699 lets the caller tell this outcome apart from a missing module.
          msgText = DataContext.Current.Translations.fenladex_license_appl_unsupported_par1.FormatSafe(ApplicationHelper.GetApplication(owner, executionOptions));
          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, new DraritixLicenceException(owner, executionOptions, "itgenlic113", msgText), false, null, showLicenseIssues);
          msgHint     = null;
          messageCode = "itgenlic699";
          return false;

        // Two enum values share this one case, so both need the same single module to be licensed.
        // Both return itgenlic700 when it is missing.
        case KnownApplication.Vision:
        case KnownApplication.VisionDesigner:
          if (LicenseUtility.IsModuleLicensed(owner, executionOptions, "ProdDraritixVision"))
          {
            DraritixTrace.WriteLine(owner, executionOptions, "License allows use of " + ApplicationHelper.GetApplicationName(owner, executionOptions) + ".", "itgenlhr029");
            msgText     = null;
            msgHint     = null;
            messageCode = null;
            return true;
          }
          else
          {
            msgText     = DataContext.Current.Translations.fenladex_license_product_use_impossible_text_par1.FormatSafe(ApplicationHelper.GetApplicationName(owner, executionOptions));
            msgHint     = DataContext.Current.Translations.fenladex_license_product_use_impossible_hint;
            messageCode = "itgenlic700";
            return false;
          }

        case KnownApplication.ClassicApi:
          // The same unsupported handling as above; only the exception code itgenlic112 and the
          // returned code itgenlic701 differ.
          msgText = DataContext.Current.Translations.fenladex_license_appl_unsupported_par1.FormatSafe(ApplicationHelper.GetApplication(owner, executionOptions));
          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, new DraritixLicenceException(owner, executionOptions, "itgenlic112", msgText), false, null, showLicenseIssues);
          msgHint     = null;
          messageCode = "itgenlic701";
          return false;

        case KnownApplication.CloudRestApi:
          // The same unsupported handling, with exception code itgenlic340 and returned code
          // itgenlic702.
          msgText = DataContext.Current.Translations.fenladex_license_appl_unsupported_par1.FormatSafe(ApplicationHelper.GetApplication(owner, executionOptions));
          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, new DraritixLicenceException(owner, executionOptions, "itgenlic340", msgText), false, null, showLicenseIssues);
          msgHint     = null;
          messageCode = "itgenlic702";
          return false;

        case KnownApplication.AlterDataOnPremises:
          // The same unsupported handling, with exception code itgenlic114 and returned code
          // itgenlic703.
          msgText = DataContext.Current.Translations.fenladex_license_appl_unsupported_par1.FormatSafe(ApplicationHelper.GetApplication(owner, executionOptions));
          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, new DraritixLicenceException(owner, executionOptions, "itgenlic114", msgText), false, null, showLicenseIssues);
          msgHint     = null;
          messageCode = "itgenlic703";
          return false;

        case KnownApplication.Composition:
          // The same unsupported handling, with exception code itgenlic177 and returned code
          // itgenlic704.
          msgText = DataContext.Current.Translations.fenladex_license_appl_unsupported_par1.FormatSafe(ApplicationHelper.GetApplication(owner, executionOptions));
          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, new DraritixLicenceException(owner, executionOptions, "itgenlic177", msgText), false, null, showLicenseIssues);
          msgHint     = null;
          messageCode = "itgenlic704";
          return false;

        case KnownApplication.Draritix:
        // The default label shares this branch with the named member before it. Any
        // KnownApplication value without its own case therefore returns false with itgenlic705, so
        // a newly added application needs its own case to become licensable here.
        default:
          msgText = DataContext.Current.Translations.fenladex_license_appl_unsupported_par1.FormatSafe(ApplicationHelper.GetApplication(owner, executionOptions));
          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, new DraritixLicenceException(owner, executionOptions, "itgenlic115", msgText), false, null, showLicenseIssues);
          msgHint     = null;
          messageCode = "itgenlic705";
          return false;
      }
    }
    catch (Exception e2)
    {
      // The finally makes sure DisableApplication runs even if building or reporting the wrapped
      // exception throws. In that case the new exception leaves the method after the application
      // has been disabled, and no value is returned.
      try
      {
        // The caught exception is kept as the inner exception, so the report carries the original
        // cause under code itgenlic092.
        DraritixLicenceException ile = new DraritixLicenceException(owner, executionOptions, "itgenlic092", DataContext.Current.Translations.fenladex_license_appl_failed, null, null, e2);
        // The last argument is true here, whatever the caller passed as showLicenseIssues.
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ile, false, null, true);
      }
      finally
      {
        GenericUIHelper.DisableApplication(owner, executionOptions, "itgenlic251");
      }

      // The returned text is the exception's own messages, gathered through GetAllMessages, not a
      // translated sentence. The hint is left null.
      msgText     = e2.GetAllMessages(owner, executionOptions);
      msgHint     = null;
      messageCode = "itgenlic706";
      return false;
    }
  }

  /// <summary>
  /// Checks whether the acceptance of the agreement has been done, by asking it if needed.
  /// </summary>
  /// <param name="owner">Owner of the global state.</param>
  /// <param name="executionOptions">Options for this execution.</param>
  /// <returns>True if the license is valid, else false.</returns>
  public static bool CheckLicense(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    bool             forceValidation)
  {
    // These two flags outlive each pass of the loop. They decide whether the loop ends, and
    // validLicense is what the method returns. agreementAccepted affects only the loop decision,
    // not the return value.
    bool validLicense                           = false;
    bool agreementAccepted                      = false;

    // The loop repeats only when the license is invalid or unaccepted and the license dialog
    // returns true. Every pass re-resolves the key from all sources, so changes made while the
    // dialog was open are seen on the next pass. Every other route ends with DisableApplication
    // followed by break, or with a plain break once both flags are true.
    while (true)
    {
      // Per-pass state is reset here, so a message or mismatch from an earlier pass cannot leak
      // into the next decision.
      bool needUserToConfigure                    = false;
      bool versionMismatch                        = false;
      string keyCandidate;
      string messageCodeProposed;
      string messageProposed;

      try
      {
        string userSettingsActivationKey = null;

        // Order:
        // - Parameters.
        // - Environment variables.
        // - Default license file.
        // - User settings.
        var licenceKeyCandidate =
          LicenceKeyResolver.Choose(
            owner,
            executionOptions,
            [() => string.IsNullOrEmpty(LicenseKeyExternalProvided)
              ? null
              : new LicenceKeyCandidate(LicenseKeyExternalProvided, LicenceKeyOrigin.CommandLine, null),
            () => LicenceKeyResolver.ReadFromEnvironment(owner, executionOptions),
            () =>
            {
              // The default-file source yields null on absence, an empty key or a read error,
              // because GetLicenseKeyFromDefaultLicenseFile returns (null, null) in each of those
              // cases.
              var (keyFromFile, sourceFile) = GetLicenseKeyFromDefaultLicenseFile(owner, executionOptions);

              return string.IsNullOrEmpty(keyFromFile)
                ? null
                : new LicenceKeyCandidate(keyFromFile, LicenceKeyOrigin.File, sourceFile);
            },
            () =>
            {
              // A null result means no key is stored in the user settings, so this source
              // contributes no candidate.
              var encryptedKeyFromSettings = UserSettings.GetEncryptedLicenseKey(owner, executionOptions);

              if (encryptedKeyFromSettings == null)
              {
                return null;
              }

              // Decryption can raise a CryptographicException. If it leaves Choose, it is handled
              // by the outer catch at the end of the pass, which proposes itgenlhr012 and clears
              // the key.
              var keyFromSettings = LicenseUtility.DecryptLicenseKey(owner, executionOptions, encryptedKeyFromSettings.Bytes, true, null);

              // The activation key is read from the same settings so it can travel with this key
              // into CheckNewLicense.
              userSettingsActivationKey =
                UserSettings.GetLicenseActivationKey(owner, executionOptions);

              return string.IsNullOrEmpty(keyFromSettings)
                ? null
                : new LicenceKeyCandidate(
                  keyFromSettings,
                  LicenceKeyOrigin.UserSettings,
                  ProductInstallationUserSettings.LastUsedUserSettingsFile);
            }]);

        // The key is null when no source produced a candidate, which leads into the empty-key
        // branch below.
        keyCandidate      = licenceKeyCandidate?.Key;
        // An activation key is only paired with a key that itself came from user settings. For a
        // key from the command line, the environment or the file, null is passed on.
        string activationCandidate = licenceKeyCandidate?.Origin == LicenceKeyOrigin.UserSettings ? userSettingsActivationKey : null;

        // The source description passed to validation works out as follows. With no candidate it
        // is the user-settings file path. For the command-line and environment origins it is null.
        // For the file and user-settings origins it is OriginDetail, which is the file path. The
        // externally provided key is always labelled CommandLine, even when it was set through the
        // API.
        string licenseSourceDescription =
          licenceKeyCandidate == null
            ? ProductInstallationUserSettings.LastUsedUserSettingsFile
            : licenceKeyCandidate.Origin == LicenceKeyOrigin.CommandLine
            || licenceKeyCandidate.Origin == LicenceKeyOrigin.Environment
              ? null
              : licenceKeyCandidate.OriginDetail;
        
        // No usable key: both flags are false and the "not configured" text is proposed with
        // needUserToConfigure set, so an interactive session gets the license dialog.
        if (string.IsNullOrEmpty(keyCandidate))
        {
          // The trace names the user-settings file whichever sources were actually tried.
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "The license key in '"
            + ProductInstallationUserSettings.LastUsedUserSettingsFile
            + "' is empty. It is not usable.",
            "itgenlhr031",
            LoggingLevel.Warning,
            null,
            null,
            null,
            null,
            LoggingTags.License);

          validLicense      = false;
          agreementAccepted = false;
          
          var licenseMessage             = DataContext.Current.Translations.fenladex_incorrect_lickey_not_configured;

          needUserToConfigure = true;
          messageCodeProposed = "itgenlhr004";
          messageProposed     = licenseMessage;
        }
        else
        {
          // This is read outside the inner try. An exception here other than a
          // CryptographicException is not caught within CheckLicense and leaves the method.
          var installationSettings = ProductInstallationUserSettings.GetCurrent(owner, executionOptions);

          try
          {
            var pmd = ((DataContextBase)DataContext.Current).GetConnectionManager(owner, executionOptions);

            // Problems with the candidate come out of this call as exceptions. They are sorted by
            // the two catch blocks below into proposed messages.
            LicenseUtility.CheckNewLicense(
              owner,
              executionOptions,
              pmd, 
              keyCandidate,
              activationCandidate,
              forceValidation,
              licenseSourceDescription);

            // Passing true means an unsupported application is reported to the user. The out
            // values from this call feed the "invalid" message composed further down.
            validLicense = IsApplicationAllowedByLicense(owner, executionOptions, true, out var msgText, out var msgHint, out var messageCode);

            var license = LicenseUtility.GetLicenseInfo(owner, executionOptions);

            // The agreement counts as accepted only if an acceptance time is stored and the stored
            // variant equals the current license's variant. For example, accepting under one
            // variant and then loading a license of another variant makes this false again.
            agreementAccepted =
              installationSettings.DateTimeLicenseAcceptedUtc.HasValue
              && installationSettings.LastAcceptedLicenseVariantCode == license?.VariantCode;

            var variantCode = license?.VariantCode;

            // A mismatch means the license names a variant code unknown to this build. An empty or
            // null variant code never counts as a mismatch.
            versionMismatch =
              !string.IsNullOrEmpty(variantCode)
              && !LicenseVariants.AvailableLicenseVariants.Any(a => a.Code == variantCode);

            // The user is asked to accept the agreement only for a valid license of a known
            // variant. An invalid license or an unknown variant goes straight to the messages
            // below.
            if (validLicense
                && !agreementAccepted
                && !versionMismatch)
            {
              agreementAccepted = AgreementAcceptance.TryAcceptRequested(owner, executionOptions, license);
            }

            // Messages are chosen in order of precedence: invalid license first, then unaccepted
            // with version mismatch, then unaccepted. For example, a valid license with an unknown
            // variant that is not yet accepted yields itgenlhr006.
            if (!validLicense)
            {
              messageCodeProposed = "itgenlhr005";
              messageProposed = msgText + " " + msgHint + " " + DataContext.Current.Translations.fenladex_configure_license_question;

              needUserToConfigure = true;
            }
            else if (!agreementAccepted && versionMismatch)
            { 
              messageCodeProposed = "itgenlhr006";
              messageProposed = DataContext.Current.Translations.fenladex_agreement_not_accepted_right_version_message + " " + DataContext.Current.Translations.fenladex_agreement_not_accepted_right_version_hint;

              needUserToConfigure = true;
            }
            else if (!agreementAccepted)
            {
              messageCodeProposed = "itgenlhr041";
              messageProposed     = GetUserMessageDescriptionAndHint(owner, executionOptions);

              needUserToConfigure = true;
            }
            else
            {
              // Valid and accepted: no message is proposed, and the loop ends at the plain break
              // because both flags are true.
              messageCodeProposed = "itgenlhr007";
              messageProposed     = null;

              needUserToConfigure = true;
            }
          }
          catch (DraritixLicenceException lice)
          {
            // The report is shown to the user; both flags are cleared, so the pass continues into
            // the failure handling.
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, lice, false, null, true);
            validLicense = false;
            agreementAccepted = false;

            // License may be incorrect
            if (lice.InnerException == null)
            {
              // A license exception without an inner cause is treated as a wrong key, and the user
              // is invited to correct it in the dialog.
              messageCodeProposed = "itgenlhr009";
              messageProposed = DataContext.Current.Translations.fenladex_incorrect_lickey_correct_question;
              needUserToConfigure = true;
            }
            else
            {
              // When the inner cause is itself a license exception, its MessageCode chooses the
              // message. Any other kind of inner exception falls back to the generic "correct the
              // key" question with itgenlhr010.
              DraritixLicenceException? nestedLicence = lice.InnerException as DraritixLicenceException;

              if (nestedLicence is null)
              {
                messageCodeProposed = "itgenlhr010";
                messageProposed = DataContext.Current.Translations.fenladex_incorrect_lickey_correct_question;
                needUserToConfigure = true;
              }
              else
              {
                // For the codes itgenlic126 and itgenlic136, needUserToConfigure is false, so no
                // dialog is shown. The proposed text is reported as a warning and the application
                // is disabled. Every other nested code offers the dialog with itgenlhr008.
                switch (nestedLicence.MessageCode)
                {
                  case "itgenlic126":
                    messageCodeProposed = "itgenlid001";
                    messageProposed = DataContext.Current.Translations.fenladex_license_lic126_question;
                    needUserToConfigure = false;
                    break;

                  case "itgenlic136":
                    messageCodeProposed = "itgenlid002";
                    messageProposed = DataContext.Current.Translations.fenladex_license_lic136_question;
                    needUserToConfigure = false;
                    break;

                  default:
                    messageCodeProposed = "itgenlhr008";
                    messageProposed = DataContext.Current.Translations.fenladex_incorrect_lickey_correct_question;
                    needUserToConfigure = true;
                    break;
                }
              }
            }
           }
          catch (Exception ext)
          {
            // Any non-license failure during validation is reported and then treated as a wrong
            // key, offering the dialog with code itgenlhr011.
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ext, false, null, true);
            validLicense = false;
            agreementAccepted = false;
            needUserToConfigure = true;
            messageCodeProposed = "itgenlhr011";
            messageProposed = DataContext.Current.Translations.fenladex_incorrect_lickey_correct_question;
          }
        }
      }
      catch (CryptographicException cve)
      {
        // The outer catch covers decryption failures from the key sources. Clearing keyCandidate
        // means the "license issue" warning below is skipped, and the dialog trace describes the
        // key as empty.
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "The license key and/or serial number in '"
          + ProductInstallationUserSettings.LastUsedUserSettingsFile
          + "' could not be decrypted: "
          + cve.Message,
          "itgenlhr032",
          LoggingLevel.Warning);

        keyCandidate = null;
        validLicense      = false;
        agreementAccepted = false;
        
        messageCodeProposed = "itgenlhr012";
        messageProposed = DataContext.Current.Translations.fenladex_incorrect_lickey_correct_question;
        needUserToConfigure = true;
      }

      // Reporting stage, before deciding on interaction. A headless interface can only warn and
      // trace, because nothing can be corrected there.
      if (GenericUIHelper.UserInteraction.HeadlessUserInterface)
      {
        if (!validLicense)
        {
          // The translation receives the two literal arguments "i" and "interactive" through
          // FormatSafe.
          GenericUIHelper.ReportMessage(owner, executionOptions, null, DataContext.Current.Translations.fenladex_license_issue_headless_dot_par2.FormatSafe("i", "interactive"), null, null, MessageType.Warning, "itgenuty690");

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "The application is running in headless mode and the license can not be corrected. License validation remains unsuccessful.",
            "itgenlhr033",
            LoggingLevel.Error);
        }
        else
        if (!agreementAccepted)
        {
          GenericUIHelper.ReportMessage(owner, executionOptions, null, DataContext.Current.Translations.fenladex_license_unaccepted_headless_dot, null, null, MessageType.Warning, "itgenuty727");

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "The application is running in headless mode and the license has not been accepted. License validation remains unsuccessful.",
            "itgenlhr034",
            LoggingLevel.Error);
        }
      }
      else
      {
        if (!validLicense)
        {
          // This warning appears only when a key existed but failed. With no key at all, the
          // dialog or the disable step that follows conveys the problem.
          if (!string.IsNullOrEmpty(keyCandidate))
          {
            GenericUIHelper.ReportMessage(owner, executionOptions, null, DataContext.Current.Translations.fenladex_license_issue_dot, null, null, MessageType.Warning, "itgenuty729");
          }

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "The application is running and the license is not correct.",
            "itgenlhr035",
            LoggingLevel.Warning);
        }
        else
        if (!agreementAccepted)
        {
          // A version mismatch is shown as a warning. A plain missing acceptance is shown as
          // information, using the combined agreement text from GetUserMessageDescriptionAndHint.
          if (versionMismatch)
          {
            var message = DataContext.Current.Translations.fenladex_agreement_not_accepted_right_version_message + " " + DataContext.Current.Translations.fenladex_agreement_not_accepted_right_version_hint;

            GenericUIHelper.ReportMessage(owner, executionOptions, null, message, null, null, MessageType.Warning, "itgenuty728");
          }
          else
          {
            GenericUIHelper.ReportMessage(owner, executionOptions, null, GetUserMessageDescriptionAndHint(owner, executionOptions), null, null, MessageType.Information, "itgenlhr042");
          }

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "The application is running and the license has not been accepted in the right version.",
            "itgenlhr036",
            LoggingLevel.Warning);
        }
      }

      // Decision stage: either open the dialog and loop again, or disable the application and
      // leave the loop.
      if (!validLicense || !agreementAccepted)
      {
        bool proceedWithInteraction;

        if (needUserToConfigure)
        {
          if (GenericUIHelper.UserInteraction.HeadlessUserInterface)
          {
            proceedWithInteraction = false;
          }
          else
          {
            // For example, with a key present the trace reads "… is NOT empty; allow user …", and
            // with no key it reads "… is empty; …".
            string whyUserNeedsToConfigure = !string.IsNullOrEmpty(keyCandidate) ? "NOT " : null;
            
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"License key in '{ProductInstallationUserSettings.LastUsedUserSettingsFile}' is {whyUserNeedsToConfigure}empty; allow user to enter a license code in the license window.",
              "itgenlhr037");

            // The dialog receives the proposed code and text. A true result keeps the loop going
            // for another pass over the key sources.
            proceedWithInteraction =
              GenericUIHelper.UserInteraction.ShowLicenseDialog(owner, executionOptions, messageCodeProposed, messageProposed);
          }
        }
        else
        {
          // Without a dialog, the proposed text is reported only if there is one. Either way
          // interaction ends, and the application is disabled below.
          if (!string.IsNullOrEmpty(messageProposed))
          {
            GenericUIHelper.ReportMessage(owner, executionOptions, null, messageProposed, null, null, MessageType.Warning, "itgenuty317");

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              "No opportunity to enter license information. Status remains unsuccessful.",
              "itgenlhr038",
              LoggingLevel.Error);
          }

          proceedWithInteraction = false;
        }

        if (!proceedWithInteraction)
        {
          string messageToDisableApplication;
          
          // The disable call uses a different code for a headless interface (itgenlic252) than for
          // an interactive one (itgenlic681).
          if (GenericUIHelper.UserInteraction.HeadlessUserInterface)
          {
            messageToDisableApplication = "itgenlic252";
          }
          else
          {
            messageToDisableApplication = "itgenlic681";
          }

          GenericUIHelper.DisableApplication(owner, executionOptions, messageToDisableApplication);
          // The loop is left after disabling, so validLicense can still be false when the method
          // returns.
          break;
        }
      }
      else
      {
        break;
      }
    }

    // This runs on every exit from the loop, including after the application has been disabled.
    LicenseUtility.CheckAllowedCombinationBinaryAndSoftLicense(owner, executionOptions);
    return validLicense;
  }

  /// <summary>
  /// Reads the license key stored in the provided license file.
  /// </summary>
  public static string ReadLicenseKeyFromFile(GlobalState owner, ExecutionOptions executionOptions, string licenseFileNamePath)
  {
    // Despite its name, fileLocation holds the full text of the file. Read errors are not caught
    // here and propagate to the caller.
    var fileLocation =
      FileBasicUtility.ReadAllTextFromFile(
        owner,
        executionOptions,
        licenseFileNamePath);

    // The key is extracted from the text by LicenseUtility. Whether an empty or missing key
    // returns empty or throws depends on that method; GetLicenseKeyFromDefaultLicenseFile handles
    // both outcomes.
    return LicenseUtility.ExtractLicenseKeyFromText(owner, executionOptions, fileLocation);
  }

  /// <summary>
  /// Looks in the default location in the current user's profile for a license file.
  /// </summary>
  public static (string? keyFromFile, string? sourceFile) GetLicenseKeyFromDefaultLicenseFile(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Returns the path of a file that was found, plus the last location tested, which is used only
    // for tracing when nothing was found.
    var (licenseFileNamePath, lastTestedLicenseFileNamePath) = LicenseUtility.GetDefaultLicenseFileNamePath(owner, executionOptions);

    // An empty path means no license file exists in the searched locations, so (null, null) tells
    // the resolver to try the next source.
    if (string.IsNullOrEmpty(licenseFileNamePath))
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "No license file found; last tested location was '"
        + lastTestedLicenseFileNamePath
        + "'.",
        "itgenlhr043",
        tags: LoggingTags.License);
      return (null, null);
    }

    try
    {
      // Yes, this contains a license. Use that one.
      var fileLocation =
        ReadLicenseKeyFromFile(owner, executionOptions, licenseFileNamePath);

      // A file that yields no key is treated like a missing file. The warning trace distinguishes
      // the two cases in the log.
      if (string.IsNullOrEmpty(fileLocation))
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "License file '"
          + licenseFileNamePath
          + "' holds no license key.",
          "itgenlhr044",
          LoggingLevel.Warning,
          tags: LoggingTags.License);

        return(null, null);
      }
      else
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "Use the license key in license file '"
          + licenseFileNamePath
          + "'.",
          "itgenlhr045",
          tags: LoggingTags.License);

        // The path is returned together with the key so that CheckLicense can use it as
        // OriginDetail and the source description.
        return (fileLocation, licenseFileNamePath);
      }
    }
    catch (Exception e)
      when (e is IOException or UnauthorizedAccessException or ValidationException)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "License file '"
        + licenseFileNamePath
        + "' could not be read or holds no usable license key: "
        + e.Message,
        "itgenlhr046",
        LoggingLevel.Warning,
        tags: LoggingTags.License);

      return (null, null);
    }
  }

  /// <summary>
  /// Builds the "agreement not accepted" message and hint, each looked up by key through the
  /// ITranslator interface, and joins them with one space. For example, "Message." and "Hint." give
  /// "Message. Hint.".
  /// </summary>
  private static string GetUserMessageDescriptionAndHint(GlobalState owner, ExecutionOptions executionOptions)
  {
    var space = " ";

    var sentence =
      new[]
        {
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_agreement_not_accepted_message"),
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_agreement_not_accepted_hint")
        };

    return string.Join(space, sentence);
  }

  /// <summary>
  /// Opens the web page to purchase a license.
  /// </summary>
  /// <param name="owner">Owner of the global state.</param>
  /// <param name="executionOptions">Options for this execution.</param>
  public static void PurchaseLicense(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Any failure is reported to the user instead of being thrown, so callers never see an
    // exception from this method.
    try
    {
      var installationSettings = ProductInstallationUserSettings.GetCurrent(owner, executionOptions);

      HttpHelper.RewriteStringAsUrlPath(owner, executionOptions, ApplicationHelper.GetApplicationShortName(owner, executionOptions));
      HttpHelper.RewriteStringAsUrlPath(owner, executionOptions, UserSettings.LastLanguage);
      HttpHelper.RewriteStringAsUrlPath(owner, executionOptions, installationSettings.LastUsedUltimateConnectionProviderName);

      // The page opened is a fixed address and does not depend on the values computed above.
      UtilityBaseCore.Current.OpenUrl(owner, executionOptions, "https://cloud.vendor.example/license/agreements");
    }
    catch (Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex, false, null, true);
    }
  }

  /// <summary>
  /// Available languages in the license screens.
  /// </summary>
  public static List<LicenseLanguageItem> KnownLicenseLanguages
  {
    // A new list is built on every access, so the labels are always taken from the translations
    // current at that moment. The list always holds two entries.
    get
    {
      return new List<LicenseLanguageItem>
             {
               new LicenseLanguageItem(DataContext.Current.Translations.fenladex_english, LicenseLanguage.English),
               new LicenseLanguageItem(DataContext.Current.Translations.fenladex_dutch, LicenseLanguage.Dutch)
             };
    }
  }

  /// <summary>
  /// Loads the provided license key.
  /// Throws LicenseExceptions on problems.
  /// </summary>
  /// <param name="owner">Owner of the global state.</param>
  /// <param name="executionOptions">Options for this execution.</param>
  /// <param name="licenseKey">The license key.</param>
  /// <param name="fileOrigin">The location the license key (partially) came from.</param>
  public static void LoadLicenseCode(GlobalState owner, ExecutionOptions executionOptions, string licenseKey, string fileOrigin)
  {
    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      "Load license key.",
      "itgenlhr039");

    // This is the same connection manager that CheckLicense passes to CheckNewLicense, taken from
    // the current data context.
    var pmd =
      ((DataContextBase)DataContext.Current).GetConnectionManager(owner, executionOptions);

    // Validation uses no activation key, passes true for the flag in the same position as
    // forceValidation in CheckNewLicense, and names fileOrigin as the source.
    var validationResult =
      LicenseUtility.Validate(
        owner,
        executionOptions,
        pmd,
        licenseKey,
	      null,
        true,
        fileOrigin);
    
    var license = validationResult.License;

    // A valid key is stored only if the current application is also allowed by it. Otherwise a
    // license exception is thrown, and nothing is persisted.
    if (validationResult.IsValid)
    {
      if (IsApplicationAllowedByLicense(
            owner,
            executionOptions,
            true,
            out var msgText,
            out var msgHint,
            out var messageCode))
      {
        LicenseUtility.GetIsCurrentLicenseExpiringSoon(owner, executionOptions);

        // The key is encrypted and stored together with the encryption approach, then the settings
        // are saved. On the next CheckLicense pass, the user-settings source will find this key if
        // no higher-priority source yields one.
        var encryptionApproach = LicenseUtility.GetEncryptionApproach(owner, executionOptions);
        UserSettings.SetEncryptedLicenseKey(owner, executionOptions, new SerializableByteArray(LicenseUtility.EncryptLicenseKey(owner, executionOptions, licenseKey, true)), encryptionApproach);
        UtilityBaseCore.Current.SaveApplicationSettings(owner, executionOptions, false);

        // The success message is delivered through HandleUnexpectedException, with a license
        // exception under code itgenlic172 as its carrier. The last argument here is false.
        ApplicationErrorHelper.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          new DraritixLicenceException(owner, executionOptions, "itgenlic172", DataContext.Current.Translations.fenladex_license_validated_success),
          false,
          null,
          false);
      }
      else
      {
        // Fallbacks when IsApplicationAllowedByLicense left values empty. For example, with no
        // text and no code the exception carries itgenlic173 and the generic text formatted with
        // the KnownApplication value. With text but no code it carries itgenlic708.
        if (string.IsNullOrEmpty(msgText))
        {
          // Use fallback if it was not provided.
          if (string.IsNullOrEmpty(messageCode))
          {
            messageCode = "itgenlic173";
          }

          msgText    = DataContext.Current.Translations.fenladex_license_invalid_provided_for_application_par1.FormatSafe(ApplicationHelper.GetApplication(owner, executionOptions).KnownApplication);
          msgHint    = DataContext.Current.Translations.fenladex_license_invalid_provided_for_application_hint;
        }
        else
        {
          // Use fallback if it was not provided.
          if (string.IsNullOrEmpty(messageCode))
          {
            messageCode = "itgenlic708";
          }
        }

        // The thrown exception carries the license's NaturalKey when a license object was
        // returned, and null otherwise.
        throw new DraritixLicenceException(owner, executionOptions, messageCode, msgText, msgHint, null, null, license?.NaturalKey);
      }
    }
    else
    {
      var installationSettings = ProductInstallationUserSettings.GetCurrent(owner, executionOptions);

      // The status text is computed from the key and the stored acceptance time, to describe why
      // validation failed.
      var statusText = Data.LicenseUtility.GetLicenseStatusText(owner, executionOptions, licenseKey, installationSettings.DateTimeLicenseAcceptedUtc);

      var exceptionToThrow = validationResult.Exception;

      // The thrown exception is chosen in order of precedence. A license exception from validation
      // is thrown unchanged. Otherwise a non-empty status text wraps the original under
      // itgenlic175. Otherwise the original exception is thrown if there is one, and itgenlic176
      // is thrown only when validation supplied no exception at all.
      if (exceptionToThrow is not DraritixLicenceException)
      {
        if (!string.IsNullOrEmpty(statusText))
        {
          exceptionToThrow = new DraritixLicenceException(owner, executionOptions, "itgenlic175", statusText, null, null, exceptionToThrow);
        }
        else
        {
          if (exceptionToThrow == null)
          {
            exceptionToThrow = new DraritixLicenceException(owner, executionOptions, "itgenlic176", DataContext.Current.Translations.fenladex_license_invalid_provided);
          }
        }
      }

      throw exceptionToThrow;
    }
  }

  /// <summary>
  /// Tries to obtain the trial license key for this product by autonomously requesting one from the vendor.
  ///
  /// Requires internet connectivity.
  /// </summary>
  /// <returns>Obtained license key.</returns>
  public static string GetTrialLicenseKey(GlobalState owner, ExecutionOptions executionOptions, string? previousLicenseCode)
  {
    // Takes the first agreement key registered for the current application, the Trial edition and
    // the application brand. A null or empty result leads to the itgenlic223 exception below.
    var agreements =
      ApplicationAgreementKeys
        .GetAgreementKeys(owner, executionOptions, ApplicationHelper.GetApplication(owner, executionOptions), LicenseEdition.Trial, ProductBrand.GetApplicationBrand(owner, executionOptions).KnownProductBrand);

    var agreement =
      agreements?.FirstOrDefault();

    if (agreement is null)
    {
      throw new DraritixLicenceException(owner, executionOptions, "itgenlic223", DataContext.Current.Translations.fenladex_lic223_user_message_par1.FormatSafe(ApplicationHelper.GetApplicationName(owner, executionOptions)), DataContext.Current.Translations.fenladex_lic223_hint);
    }

    string licenseKey = agreement.Key;

    var pmd = ((DataContextBase)DataContext.Current).GetConnectionManager(owner, executionOptions);
    
    // The key is checked with validation forced and no activation key. Any failure propagates to
    // the caller before the success messages below.
    LicenseUtility.CheckNewLicense(owner, executionOptions, pmd, licenseKey, null, true, null);

    // If we got this point: the license was successfully obtained.

    DraritixLicenceException exceptionToRaise;
    
    // When an earlier license code is given, it is attached to the exception data under a fixed
    // name, and a different message code is used than for a first registration.
    if (!string.IsNullOrEmpty(previousLicenseCode))
    {
      exceptionToRaise = new DraritixLicenceException(owner, executionOptions, "itgenlic053", DataContext.Current.Translations.fenladex_lic053_user_message);
      exceptionToRaise.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-previously-registered-license-code", previousLicenseCode, false);
    }
    else
    {
      exceptionToRaise = new DraritixLicenceException(owner, executionOptions, "itgenlic082", DataContext.Current.Translations.fenladex_lic082_user_message);
    }

    // As in LoadLicenseCode, this exception is used to deliver a success message rather than to
    // signal an error, with false as the last argument.
    ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exceptionToRaise, false, null, false);

    GenericUIHelper.ReportMessage(owner, executionOptions, null, DataContext.Current.Translations.fenladex_trial_license_configured, null, null, MessageType.Information, "itgenlic179");
    
    // The key is returned to the caller; this method does not store it in the user settings.
    return licenseKey;
  }

  /// <summary>
  /// Tries to obtain the free license key for this product by autonomously requesting one from the vendor.
  ///
  /// Requires internet connectivity.
  /// </summary>
  /// <returns>Obtained license key.</returns>
  public static string GetFreeLicenseKey(GlobalState owner, ExecutionOptions executionOptions, string? previousLicenseCode)
  {
    // The same flow as GetTrialLicenseKey, but for the Free edition.
    var agreements =
      ApplicationAgreementKeys.GetAgreementKeys(
        owner,
        executionOptions,
        ApplicationHelper.GetApplication(owner, executionOptions),
        LicenseEdition.Free,
        ProductBrand.GetApplicationBrand(owner, executionOptions).KnownProductBrand);

    var agreement =
      agreements?.FirstOrDefault();

    if (agreement is null)
    {
      // Unlike the trial case, the message is formatted with the brand's CommercialLabel instead
      // of the application name.
      throw new DraritixLicenceException(owner, executionOptions, "itgenlic232", DataContext.Current.Translations.fenladex_lic232_user_message_par1.FormatSafe(ProductBrand.GetApplicationBrand(owner, executionOptions).CommercialLabel), DataContext.Current.Translations.fenladex_lic232_hint);
    }

    string licenseKey = agreement.Key;

    var pmd = ((DataContextBase)DataContext.Current).GetConnectionManager(owner, executionOptions);

    // Failures propagate to the caller; the success notices below are reached only when this check
    // passes.
    LicenseUtility.CheckNewLicense(owner, executionOptions, pmd, licenseKey, null, true, null);

    // If we got this point: the license was successfully obtained.

    DraritixLicenceException exceptionToRaise;

    // The codes itgenlic763 and itgenlic478 separate replacing an earlier license from a first
    // registration, with the earlier code attached to the exception data in the first case.
    if (!string.IsNullOrEmpty(previousLicenseCode))
    {
      exceptionToRaise = new DraritixLicenceException(owner, executionOptions, "itgenlic763", DataContext.Current.Translations.fenladex_lic763_user_message);
      exceptionToRaise.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-previously-registered-license-code", previousLicenseCode, false);
    }
    else
    {
      exceptionToRaise = new DraritixLicenceException(owner, executionOptions, "itgenlic478", DataContext.Current.Translations.fenladex_lic478_user_message);
    }

    ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exceptionToRaise, false, null, false);

    GenericUIHelper.ReportMessage(owner, executionOptions, null, DataContext.Current.Translations.fenladex_free_license_configured, null, null, MessageType.Information, "itgenlid004");
    
    return licenseKey;
  }
  
  /// <summary>
  /// Tries to obtain the public data license key for this product by autonomously requesting one from the vendor.
  ///
  /// Requires internet connectivity.
  /// </summary>
  /// <returns>Obtained license key.</returns>
  public static string GetPublicDataLicenseKey(GlobalState owner, ExecutionOptions executionOptions, string? previousLicenseCode)
  {
    // The same flow again, for the PublicData edition.
    var agreements = 
      ApplicationAgreementKeys.GetAgreementKeys(owner, executionOptions, ApplicationHelper.GetApplication(owner, executionOptions), LicenseEdition.PublicData, ProductBrand.GetApplicationBrand(owner, executionOptions).KnownProductBrand);

    var agreement =
      agreements?.FirstOrDefault();

    if (agreement is null)
    {
      // When no agreement key exists, itgenlic225 is thrown, formatted with the brand's
      // CommercialLabel.
      throw new DraritixLicenceException(owner, executionOptions, "itgenlic225", DataContext.Current.Translations.fenladex_lic225_user_message_par1.FormatSafe(ProductBrand.GetApplicationBrand(owner, executionOptions).CommercialLabel), DataContext.Current.Translations.fenladex_lic225_hint);
    }

    string licenseKey = agreement.Key;

    var pmd = ((DataContextBase)DataContext.Current).GetConnectionManager(owner, executionOptions);

    // Failures propagate, so the messages below mean the key passed the forced check.
    LicenseUtility.CheckNewLicense(owner, executionOptions, pmd, licenseKey, null, true, null);

    // If we got this point: the license was successfully obtained.

    DraritixLicenceException exceptionToRaise;

    // The codes itgenlic764 and itgenlic205 separate replacing an earlier license from a first
    // registration; the earlier code is attached to the exception data in the first case.
    if (!string.IsNullOrEmpty(previousLicenseCode))
    {
      exceptionToRaise = new DraritixLicenceException(owner, executionOptions, "itgenlic764", DataContext.Current.Translations.fenladex_lic764_user_message);
      exceptionToRaise.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-previously-registered-license-code", previousLicenseCode, false);
    }
    else
    {
      exceptionToRaise = new DraritixLicenceException(owner, executionOptions, "itgenlic205", DataContext.Current.Translations.fenladex_lic205_user_message);
    }

    ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exceptionToRaise, false, null, false);

    GenericUIHelper.ReportMessage(owner, executionOptions, null, DataContext.Current.Translations.fenladex_public_data_license_configured, null, null, MessageType.Information, "itgenlic206");
    
    // The key is returned unstored, as in the other two edition methods.
    return licenseKey;
  }
}
