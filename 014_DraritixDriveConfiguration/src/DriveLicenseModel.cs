using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Drive.Repository;

namespace Draritix.Drive.Configuration
{
  /// <summary>
  ///   The rules for using Draritix Drive, and who needs to accept them.
  /// </summary>
  /// <remarks>
  ///   <para>
  ///     An acceptance holds for the variant of the license it was given for, and is stored in the acceptance file together with its moment. A changed license
  ///     variant requires a new acceptance.
  ///   </para>
  ///   <para lang="nl">
  ///     De acceptatie geldt voor de variant van de licentie waarvoor deze is gegeven, en wordt met het tijdstip in het acceptatiebestand vastgelegd.
  ///   </para>
  /// </remarks>
  public sealed class DriveLicenseModel
  {
    private readonly GlobalState _gs;
    private readonly ExecutionOptions _opts;
    private readonly string _acceptancePath;
    private readonly string? _keyPath;
    private bool _validationDone;

    /// <summary>
    ///   Constructs the model and applies the built-in defaults of Draritix Drive.
    /// </summary>
    /// <param name="acceptancePath">
    ///   The file in which the acceptance is stored. Defaults to a file in the profile of the user.
    /// </param>
    /// <param name="keyPath">
    ///   The file with the license key, or <c>null</c> for the default.
    /// </param>
    public DriveLicenseModel(
      string? acceptancePath = null,
      string? keyPath = null)
    {
      (_gs, _opts) = DriveRuntime.Bootstrap(DriveRuntime.ApplicationAssembly ?? System.Reflection.Assembly.GetEntryAssembly() ?? typeof(DriveLicenseModel).Assembly);
      _acceptancePath = acceptancePath ?? DefaultAcceptancePath;
      _keyPath = keyPath;
    }

    /// <summary>
    ///   The file in which Draritix Drive stores that an agreement was accepted.
    /// </summary>
    public static string DefaultAcceptancePath => Path.Combine(
      Environment.GetFolderPath(
        Environment.SpecialFolder.LocalApplicationData
      )
      , "Draritix.Drive"
      , "license-acceptance.json"
    );

    /// <summary>
    ///   Is there a stored acceptance for the given agreement variant?
    /// </summary>
    /// <param name="variantCode">
    ///   The code of the agreement variant.
    /// </param>
    /// <param name="acceptancePath">
    ///   The file in which the acceptance is stored; the default location by default.
    /// </param>
    public static bool IsAccepted(string variantCode, string? acceptancePath = null)
    {
      // A missing, unreadable or malformed acceptance file reads as no acceptance, so this returns
      // false instead of throwing; an empty variant code never matches.
      var (who, accepted) = ReadAcceptance(acceptancePath ?? DefaultAcceptancePath);
      return who.HasValue
             && !string.IsNullOrEmpty(variantCode)
             && string.Equals(accepted, variantCode, StringComparison.Ordinal);
    }

    /// <summary>
    /// Only I/O, JSON and access errors are swallowed and turn into (null, null); any other
    /// exception still reaches the caller.
    /// </summary>
    private static (DateTime? accepted, string? variant) ReadAcceptance(string path)
    {
      try
      {
        if (File.Exists(path))
        {
          // A file holding the JSON literal null deserializes to null and is treated like a
          // missing file.
          var record = JsonSerializer.Deserialize<AcceptanceRecord>(File.ReadAllText(path));

          if (record != null)
          {
            return (record.AcceptedUtc, record.VariantCode);
          }
        }
      }
      catch (Exception ex) when (ex is IOException or JsonException or UnauthorizedAccessException)
      {
      }

      return (null, null);
    }

    /// <summary>
    ///   Collects everything the license window needs: the editions on offer, the state of the agreement, and — for a valid license of Draritix Drive — the
    ///   conditions themselves with a summary of what the license allows.
    /// </summary>
    /// <param name="reasonText">
    ///   An explanation of why the window is shown to the user; it replaces the status text while the agreement is not accepted.
    /// </param>
    /// <remarks>
    ///   Without a valid license which covers Draritix Drive, the details and the agreement stay empty. A present key is validated again when no validation
    ///   was done yet or the loaded license is not valid.
    /// </remarks>
    public DriveLicenseState Collect(string? reasonText = null)
    {
      var state = new DriveLicenseState();
      // The language is set before any license text is fetched, so the status and conditions below
      // come in the window's language.
      _opts.GuiLanguage = DriveTexts.Current.LanguageCode;

      // An edition is offered only when the agreement holds at least one key for it.
      state.ShowPublicData = HasAgreementKeys(LicenseEdition.PublicData);
      state.ShowFree = HasAgreementKeys(LicenseEdition.Free);
      state.ShowTrial = HasAgreementKeys(LicenseEdition.Trial);

      if (state.ShowTrial)
      {
        try
        {
          // A trial offered by the agreement can still be hidden when validation no longer allows
          // a trial key.
          state.ShowTrial = LicenseUtility.AllowsTrialLicenseKey(_gs, _opts);
        }
        catch (Exception)
        {
          // Without a validation answer the trial offer stays visible.
        }
      }

      // The source is reported for the trace only, never the key.
      string keySource = "none";

      var key = DriveLicenseKeys.Choose(_gs, _opts, _keyPath);
      if (key != null)
      {
        keySource = LicenceKeyResolver.Describe(key);
      }

      if (key != null)
      {
        // Validation runs once per model, and again whenever the loaded license is no longer
        // valid; Activate resets the flag so a newly stored key is validated on the next call.
        if (!_validationDone || !LicenseUtility.GetIsLicenseValid(_gs, _opts))
        {
          // The flag is set before validating, so a throwing validation is not retried until the
          // license turns invalid.
          _validationDone = true;

          try
          {
            // The origin detail is passed only for a key from the key file; other origins pass
            // null.
            var licenseCheck = LicenseUtility.Validate(_gs, _opts, GetBasicProviderManager(), key.Key, prolongationKey: null, forceValidation: false, fileOrigin: key.Origin == LicenceKeyOrigin.File ? key.OriginDetail : null);
            if (!licenseCheck.IsValid)
            {
              DriveTrace.Write("itgendrv092", LoggingLevel.Warning, $"The key from {keySource} is not valid: {licenseCheck.Exception?.Message}");
            }
          }
          catch (Exception ex)
          {
            DriveTrace.Handled("itgendrv092", ex, "Continue without a validated key.");
          }
        }
      }

      // The key in the environment variable overrides the file, and cannot be changed from this window; the key file itself can.
      state.IsForcedByEnvironment = key?.Origin == LicenceKeyOrigin.Environment;
      var license = (LicenseInfo?)null;
      try
      {
        license = LicenseUtility.GetLicenseInfo(_gs, _opts);
      }
      catch (Exception)
      {
        // Without valid license information the details and the agreement section stay empty.
      }

      // Information about an invalid license is dropped, so everything below treats it as no
      // license.
      if (license != null && !LicenseUtility.GetIsLicenseValid(_gs, _opts))
      {
        license = null;
      }

      var validDriveLicense = license != null
                              && LicenseUtility.IsModuleLicensed(_gs, _opts, "ProdDraritixDrive");

      state.IsValidLicenseLoaded = validDriveLicense;
      state.LicensedTo = validDriveLicense
        ? license?.OneLineDescription
        : null;

      var (accepted, acceptedVariant) = ReadAcceptance(_acceptancePath);
      // An acceptance counts only for the variant of the loaded license; after a change of variant
      // it no longer matches and a new acceptance is needed.
      state.IsAccepted = validDriveLicense
                         && accepted.HasValue
                         && string.Equals(acceptedVariant, license?.VariantCode, StringComparison.Ordinal);
      try
      {
        // The contract code is passed only for a valid license carrying Draritix Drive, with "-"
        // when it has none; otherwise null is passed.
        state.StatusText = LicenseUtility.GetLicenseStatusText(_gs, _opts, validDriveLicense ? license?.LicenseContractCode ?? "-" : null, accepted);
      }
      catch (Exception)
      {
        state.StatusText = null;
      }

      // A valid license without the Draritix Drive module gets its own status text instead of the
      // general one.
      if (!validDriveLicense && license != null)
      {
        state.StatusText = DriveTexts.Current.Format("fenladex_drv_license_without_drive", "Draritix Drive");
      }

      // Accepted: Warning when the license expires soon or is a trial, else OK; not accepted:
      // None.
      state.Box = state.IsAccepted
        ? LicenseUtility.GetIsCurrentLicenseExpiringSoon(_gs, _opts)
          || license?.IsTrialLicense == true
            ? DriveLicenseBox.Warning
            : DriveLicenseBox.Valid
        : DriveLicenseBox.Inactive;

      // The reason replaces the status text only while the agreement is not accepted, and is
      // applied last so nothing above overwrites it.
      if (!string.IsNullOrEmpty(reasonText) && !state.IsAccepted)
      {
        state.StatusText = reasonText;
      }

      DriveTrace.Write("itgendrv093", LoggingLevel.Debug, $"License window state: key from {keySource}, license {(license == null ? "none" : $"'{license.LicenseContractCode}' variant '{license.VariantCode}'")}, carries Draritix Drive: {validDriveLicense}, agreement accepted: {state.IsAccepted}.");

      if (state.IsAccepted)
      {
        // accepted has a value here because IsAccepted requires it; the stored UTC moment is shown
        // in local time.
        state.AcceptedText = DriveTexts.Current.Format("fenladex_drv_license_agreed_on", accepted!.Value.ToLocalTime().ToString("yyyy-MM-dd HH:mm"), license?.VariantCode ?? string.Empty);
      }

      if (validDriveLicense && license != null)
      {
        try
        {
          // A failing summary leaves the details partly filled, but the languages and conditions
          // below are still loaded.
          BuildDetails(state, license);
        }
        catch (Exception)
        {
          // The conditions stay available; the summary of what the license allows is complementary information.
        }

        // Clear first so the list holds only English and Dutch when Collect runs again on a state.
        state.Languages.Clear();
        state.Languages.Add(
          new DriveLicenseLanguage(DriveTexts.Current.Get("fenladex_drv_language_english"), LicenseLanguage.English));

        state.Languages.Add(
          new DriveLicenseLanguage(DriveTexts.Current.Get("fenladex_drv_language_dutch"), LicenseLanguage.Dutch));

        // The conditions open in the preferred language, which is also the only one in which
        // CanAgree is true.
        LoadAgreement(
          state,
          LicenseUtility.GetPreferredLicenseLanguage(_gs, _opts));
      }

      return state;
    }

    /// <summary>
    ///   Fills the agreement with the conditions in the given language.
    /// </summary>
    /// <param name="state">
    ///   The state to fill.
    /// </param>
    /// <param name="language">
    ///   The language of the conditions.
    /// </param>
    /// <remarks>
    ///   <see cref="DriveLicenseState.CanAgree"/> tells whether accepting is possible: only in the preferred language the conditions can be agreed to.
    ///   <para lang="nl">
    ///     <see cref="DriveLicenseState.CanAgree"/> vertelt of accepteren mogelijk is: uitsluitend in de voorkeurstaal kunnen de voorwaarden worden
    ///     geaccepteerd.
    ///   </para>
    /// </remarks>
    public void LoadAgreement(DriveLicenseState state, LicenseLanguage language)
    {
      // The conditions to agree to are the ones in the preferred language.
      var preferred = LicenseUtility.GetPreferredLicenseLanguage(_gs, _opts);

      state.SelectedLanguage = language;
      state.AgreementText = LicenseUtility.GetLicenseText(_gs, _opts, language);
      state.AgreementTitle = LicenseUtility.GetLicenseTitle(_gs, _opts, language)?.TrimEnd();
      state.CanAgree = preferred == language;

      // The preferred language is named by its entry in Languages, falling back to the enum name
      // when that list lacks it.
      var preferredName = state.Languages.FirstOrDefault(l => l.Language == preferred)?.Description
                          ?? preferred.ToString();
      state.CannotAgreeText = DriveTexts.Current.Format("fenladex_drv_license_agree_only_in_par1", preferredName);
    }

    /// <summary>
    ///   Fills the status text, the parties, the restrictions and the included and excluded groups from the entries of the license information which are
    ///   shown to the user.
    /// </summary>
    private void BuildDetails(DriveLicenseState state, LicenseInfo license)
    {
      state.DetailsText = license.GetStatusText(_gs, _opts);

      var entries = license.GetDetailsEntries(_gs, _opts)
                           .Where(f => f.DisplayToUser)
                           .ToList();

      // A licensee is shown only when a licensor entry with the same name exists; unmatched
      // licensees are skipped.
      foreach (var licensee in entries.Where(b => b.Type == "Licensee"))
      {
        var licensor = entries.FirstOrDefault(f => f.Type == "Licensor" && f.Name == licensee.Name);
        if (licensor == null)
        {
          continue;
        }

        string Translated(LicenseDetailsEntry b) =>
          ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(
            _gs
            , _opts
            , b.TranslatableName
          ) ?? b.Name ?? string.Empty;
        state.Parties.Add(new DriveLicenseParty(Translated(licensor), licensee.Value?.ToString(), licensor.Value?.ToString(), null));
      }

      foreach (var entry in entries.Where(b => b.Type == "General" || b.Type == "Limitation"))
      {
        string Translated(LicenseDetailsEntry b) =>
          ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(
            _gs
            , _opts
            , b.TranslatableName
          ) ?? b.Name ?? string.Empty;
        // A boolean value becomes a yes/no restriction; any other value is shown as text.
        if (entry.Value is bool licensed)
        {
          state.Restrictions.Add(new DriveLicenseRestriction(Translated(entry), null, licensed));
        }
        else
        {
          // Array values are joined with ", ", for example two values A and B become "A, B".
          state.Restrictions.Add(new DriveLicenseRestriction(Translated(entry), entry.Value is System.Array values ? string.Join(", ", values.Cast<object>()) : entry.Value?.ToString(), null));
        }
      }

      IReadOnlyList<(string Type, string HeadingKey)> kinds =
      [
        ("Product", "fenladex_drv_license_products"),
        ("DraritixSql", "fenladex_drv_license_draritix_sql"),
        ("Provider", "fenladex_drv_license_connectors"),
        ("UDF", "fenladex_drv_license_excel_functions"),
        ("Country", "fenladex_drv_license_countries")
      ];

      AddGroups(state.Included, true);
      AddGroups(state.Excluded, false);

      void AddGroups(List<DriveLicenseGroup> groups, bool included)
      {
        foreach (var (type, headingKey) in kinds)
        {
          string? Translated(LicenseDetailsEntry b) =>
            ((ITranslator)Draritix.Basics.Helpers.Translations).GetTranslation(
              _gs
              , _opts
              , b.TranslatableName
            );
          // Only boolean entries land in a group, included when true and excluded when false;
          // untranslated names are dropped and the rest sorted.
          var names = entries
                      .Where(b => b.Type == type && b.Value is bool inList && inList == included)
                      .Select(
                        Translated)
                      .Where(b => !string.IsNullOrEmpty(b))
                      .Select(b => b!)
                      .OrderBy(b => b)
                      .ToList();

          // A kind with no names gets no heading.
          if (names.Count > 0)
          {
            groups.Add(new DriveLicenseGroup(DriveTexts.Current.Get(headingKey), names));
          }
        }
      }
    }

    private string? GetKeyFilePath(
      out bool keyFileWritable)
      => DriveLicenseKeys.GetKeyFilePath(_gs, _opts, _keyPath, out keyFileWritable);

    private bool HasAgreementKeys(LicenseEdition edition)
    {
      var keys = ApplicationAgreementKeys.GetAgreementKeys(_gs, _opts, Application.DraritixDrive, edition, ProductBrand.Draritix.KnownProductBrand);
      // A null key list counts as no keys.
      return keys != null && keys.Any();
    }

    /// <summary>
    ///   Fetches the first key of the given edition from the agreement, validates it, and continues with it.
    /// </summary>
    /// <param name="edition">
    ///   The edition of the license.
    /// </param>
    /// <exception cref="DriveLicenseUnavailableException">
    ///   The agreement holds no key of the edition, or the key is not valid.
    /// </exception>
    public void FetchKey(LicenseEdition edition)
    {
      var brand = ProductBrand.Draritix;
      // Only the first key of the edition is used.
      var key = ApplicationAgreementKeys.GetAgreementKeys(_gs, _opts, Application.DraritixDrive, edition, brand.KnownProductBrand)?.FirstOrDefault();

      if (key == null || string.IsNullOrEmpty(key.Key))
      {
        throw new DriveLicenseUnavailableException(DriveTexts.Current.Format("fenladex_drv_license_edition_unavailable_par1", edition.ToString()));
      }

      DriveTrace.Write("itgendrv094", LoggingLevel.Info, $"The user chose the {edition} license of Draritix Drive.");
      Activate(key.Key);
    }

    /// <summary>
    ///   Accepts a license key that the user typed or pasted, validates it, and continues with it.
    /// </summary>
    /// <param name="text">
    ///   The text, possibly a mail message, which contains the license key.
    /// </param>
    /// <exception cref="DriveLicenseUnavailableException">
    ///   No license key was found in the text, or the key is not valid.
    /// </exception>
    public void SetKeyFromText(string text)
    {
      if (string.IsNullOrWhiteSpace(text))
      {
        throw new DriveLicenseUnavailableException(DriveTexts.Current.Get("fenladex_drv_license_nothing_to_use"));
      }

      var key = LicenseUtility.ExtractLicenseKeyFromText(_gs, _opts, text);

      if (string.IsNullOrWhiteSpace(key))
      {
        throw new DriveLicenseUnavailableException(DriveTexts.Current.Get("fenladex_drv_license_no_key_in_text"));
      }

      DriveTrace.Write("itgendrv094", LoggingLevel.Info, "The user pasted or typed a license key for Draritix Drive.");
      Activate(key);
    }

    private void Activate(string key)
    {
      var check = LicenseUtility.Validate(_gs, _opts, GetBasicProviderManager(), key, prolongationKey: null, forceValidation: false, fileOrigin: null);

      if (!check.IsValid)
      {
        DriveTrace.Write("itgendrv092", LoggingLevel.Warning, $"The key is refused: {check.Exception?.Message}");
        // The validation's own exception is rethrown when present, so its message reaches the
        // caller.
        throw check.Exception ?? new DriveLicenseUnavailableException(DriveTexts.Current.Get("fenladex_drv_license_invalid"));
      }

      // A valid key without the Draritix Drive module is refused before it is written, so the key
      // file keeps its previous key.
      if (!LicenseUtility.IsModuleLicensed(_gs, _opts, "ProdDraritixDrive"))
      {
        throw new DriveLicenseUnavailableException(DriveTexts.Current.Format("fenladex_drv_license_without_drive", "Draritix Drive"));
      }

      var path = GetKeyFilePath(out _) ?? throw new DriveLicenseUnavailableException(DriveTexts.Current.Get("fenladex_drv_license_no_place_for_key"));

      // The folder is created first because writing to a missing folder fails; a path without a
      // folder falls back to the current one.
      Directory.CreateDirectory(Path.GetDirectoryName(path) ?? ".");
      File.WriteAllText(path, key);
      // Reset so the next Collect validates the newly stored key.
      _validationDone = false;
      DriveTrace.Write("itgendrv095", LoggingLevel.Info, $"The key is stored in the license file '{path}'.");

      // The key is already stored at this point; this only warns when a key from another origin,
      // such as the environment variable, still overrides it.
      var effective = DriveLicenseKeys.Choose(_gs, _opts, _keyPath);

      if (effective != null && effective.Origin != LicenceKeyOrigin.File)
      {
        throw new DriveLicenseUnavailableException(DriveTexts.Current.Format("fenladex_drv_license_environment_wins_par1", LicenceKeyResolver.Describe(effective)));
      }
    }

    /// <summary>
    ///   Records that the conditions of the agreement which belongs to the loaded license were accepted.
    /// </summary>
    /// <exception cref="DriveLicenseUnavailableException">
    ///   No license with a variant is loaded.
    /// </exception>
    /// <remarks>
    ///   The acceptance is stored in the acceptance file with the current moment and the variant code of the license, and is written to the trace of
    ///   Draritix Drive.
    ///   <para lang="nl">
    ///     De acceptatie wordt met het huidige tijdstip en de variantcode van de licentie in het acceptatiebestand vastgelegd, en in het traceerbestand van
    ///     Draritix Drive geschreven.
    ///   </para>
    /// </remarks>
    public void Accept()
    {
      // The variant is taken from the license loaded now, so the acceptance binds to that variant.
      var license = LicenseUtility.GetLicenseInfo(_gs, _opts);

      // An acceptance makes no sense without the variant it refers to.
      if (license == null || string.IsNullOrEmpty(license.VariantCode))
      {
        throw new DriveLicenseUnavailableException(DriveTexts.Current.Get("fenladex_drv_license_invalid"));
      }

      Directory.CreateDirectory(Path.GetDirectoryName(_acceptancePath) ?? ".");
      // The file is overwritten, so only the most recent acceptance is kept.
      File.WriteAllText(_acceptancePath, JsonSerializer.Serialize(new AcceptanceRecord
      {
        AcceptedUtc = DateTime.UtcNow,
        VariantCode = license.VariantCode
      }));

      DriveTrace.Write("itgendrv096", LoggingLevel.Info, $"The agreement of license variant '{license.VariantCode}' is accepted and stored in '{_acceptancePath}'.");
    }

    private IBasicProviderManager? GetBasicProviderManager() => null;

    private sealed class AcceptanceRecord
    {
      /// <summary>
      /// Fixed property names keep the stored file readable if the properties are renamed.
      /// </summary>
      [JsonPropertyName("AcceptedUtc")]
      public DateTime? AcceptedUtc { get; set; }

      [JsonPropertyName("VariantCode")]
      public string? VariantCode { get; set; }
    }
  }
}
