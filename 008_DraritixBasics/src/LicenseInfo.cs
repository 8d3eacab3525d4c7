/*
 * Holds one license's data, set once through the constructor and read back through getters, plus a
 * natural key built from the product and contract codes. GetDetailsEntriesTxt renders the stored
 * detail entries as text. It groups them into rubrics by runs of equal type, resolves names of the
 * form "{res:key}" through TranslationsManual, and shows values as localized yes, no or n/a. It
 * then sorts the lines inside each rubric. GetStatusText writes the top-level assembly status and
 * a few header lines, then appends that same details text. Both methods pass owner and
 * executionOptions to every translation lookup.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Draritix.Basics;

namespace Draritix.Basics;

/// <summary>
/// Información de la licencia (actual).
/// </summary>
#pragma warning disable CA1001
public class LicenseInfo
#pragma warning restore CA1001
{
  private readonly string _naturalKey;
  private readonly string _keyFileOrigin;
  private readonly int _modelVersion;
  private readonly string _id;
  private readonly string _licenseContractCode;
  private readonly string _variantCode;
  private readonly string _productCode;
  private readonly string _processCode;
  private readonly string _localMachineCode;
  private readonly LicenseEdition _edition;
  private readonly DateTime? _startDateUtc;
  private readonly DateTime? _expirationDateUtc;
  private readonly DateTime? _generationDateUtc;
  private readonly DateTime? _signingDateUtc;
  private readonly string _signingLocation;
  private readonly LicensePaymentForm[] _paymentForms;
  private readonly string _description;
  private readonly string _oneLineDescription;
  private readonly bool _isTrialLicense;
  private readonly bool _isFreemium;
  private readonly bool _isOpenData;
  private readonly bool _isUnpaid;
  private readonly LicensorInfo _licensor;
  private readonly LicenseeInfo _licensee;
  private readonly SupporterInfo _supporter;
  private readonly DealerInfo _dealer;
  private readonly UsageConstraintsInfo _usageConstraints;
  private readonly HashSet<string> _licensedModuleCodes;

  /// <summary>
  /// Holds the list object passed to the constructor, so entries changed through GetDetailsEntries
  /// show up in later text output.
  /// </summary>
  private List<LicenseDetailsEntry> _detailsEntries;

  /// <summary>
  /// Stores each argument exactly as given, with no null or range checks, so null values reach the
  /// getters and the text methods unchanged.
  /// </summary>
  public LicenseInfo(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string keyFileOrigin,
    int modelVersion,
    string id,
    string licenseContractCode,
    string variantCode,
    string productCode,
    string processCode,
    string localMachineCode,
    LicenseEdition edition,
    DateTime? startDateUtc,
    DateTime? expirationDateUtc,
    DateTime? generationDateUtc,
    DateTime? signingDateUtc,
    string signingLocation,
    LicensePaymentForm[] paymentForms,
    string description,
    string oneLineDescription,
    bool isTrialLicense,
    bool isFreemium,
    bool isOpenData,
    bool isUnpaid,
    LicensorInfo licensor,
    LicenseeInfo licensee,
    SupporterInfo supporter,
    DealerInfo dealer,
    UsageConstraintsInfo usageConstraints,
    List<LicenseDetailsEntry> detailsEntries,
    HashSet<string> licensedModuleCodes)
  {
    _keyFileOrigin = keyFileOrigin;
    _modelVersion = modelVersion;
    _id = id;
    _licenseContractCode = licenseContractCode;
    _variantCode = variantCode;
    _productCode = productCode;
    _processCode = processCode;
    _localMachineCode = localMachineCode;
    _edition = edition;
    _startDateUtc = startDateUtc;
    _expirationDateUtc = expirationDateUtc;
    _generationDateUtc = generationDateUtc;
    _signingDateUtc = signingDateUtc;
    _signingLocation = signingLocation;
    _paymentForms = paymentForms;
    _description = description;
    _oneLineDescription = oneLineDescription;
    _isTrialLicense = isTrialLicense;
    _isFreemium = isFreemium;
    _isOpenData = isOpenData;
    _isUnpaid = isUnpaid;
    _licensor = licensor;
    _licensee = licensee;
    _supporter = supporter;
    _dealer = dealer;
    _usageConstraints = usageConstraints;
    _detailsEntries = detailsEntries;
    _licensedModuleCodes = licensedModuleCodes;

    // Joins with a dot: product "PROD-SQL" and contract "C1" give "PROD-SQL.C1". A null part
    // concatenates as empty, so a null product code gives ".C1".
    _naturalKey = productCode + "." + licenseContractCode;
  }

  public string NaturalKey
  {
    get => _naturalKey;
  }

  public string KeyFileOrigin
  {
    get => _keyFileOrigin;
  }

  public int ModelVersion
  {
    get => _modelVersion;
  }

  public string Id
  {
    get => _id;
  }

  public string LicenseContractCode
  {
    get => _licenseContractCode;
  }

  public string VariantCode
  {
    get => _variantCode;
  }

  public string ProductCode
  {
    get => _productCode;
  }

  public string ProcessCode
  {
    get => _processCode;
  }

  public string LocalMachineCode
  {
    get => _localMachineCode;
  }

  public LicenseEdition Edition
  {
    get => _edition;
  }

  public DateTime? StartDateUtc
  {
    get => _startDateUtc;
  }

  public DateTime? ExpirationDateUtc
  {
    get => _expirationDateUtc;
  }

  public DateTime? GenerationDateUtc
  {
    get => _generationDateUtc;
  }

  public DateTime? SigningDateUtc
  {
    get => _signingDateUtc;
  }

  public string SigningLocation
  {
    get => _signingLocation;
  }

  public LicensePaymentForm[] PaymentForms
  {
    get => _paymentForms;
  }

  public string Description
  {
    get => _description;
  }

  public string OneLineDescription
  {
    get => _oneLineDescription;
  }

  public bool IsTrialLicense
  {
    get => _isTrialLicense;
  }

  public bool IsFreemiumLicense
  {
    get => _isFreemium;
  }

  public bool IsOpenDataLicense
  {
    get => _isOpenData;
  }

  public bool IsUnpaidLicense
  {
    get => _isUnpaid;
  }

  public LicensorInfo Licensor
  {
    get => _licensor;
  }

  public LicenseeInfo Licensee
  {
    get => _licensee;
  }

  public SupporterInfo Supporter
  {
    get => _supporter;
  }

  public DealerInfo Dealer
  {
    get => _dealer;
  }

  public UsageConstraintsInfo UsageConstraints
  {
    get => _usageConstraints;
  }

  /// <summary>
  /// Returns the stored list itself rather than a copy, so adding or removing entries changes what
  /// GetDetailsEntriesTxt renders.
  /// </summary>
  public List<LicenseDetailsEntry> GetDetailsEntries(GlobalState owner, ExecutionOptions executionOptions)
  {
    return _detailsEntries;
  }

  public string GetDetailsEntriesTxt(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The four localized strings are fetched once here and reused for every entry in the loop
    // below.
    string fixedYes = TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_yes");
    string fixedNo = TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_no");
    string fixedNa = TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_na");
    string listSeparator = TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_colon_as_separator");

    // A null current type means no rubric has been opened yet.
    string currentType = null;
    List<string> entriesForCurrentType = new List<string>();
    List<Tuple<string, List<string>>> rubrics = new List<Tuple<string, List<string>>>();

    foreach (LicenseDetailsEntry entry in _detailsEntries)
    {
      // A new rubric opens whenever the type differs from the previous entry's type, so input
      // order decides grouping. Types General, Licensee, General give three rubrics, two of them
      // headed General. An entry with a null or empty type always opens its own rubric, because
      // the empty check on currentType is true again.
      if (string.IsNullOrEmpty(currentType) ||
          currentType != entry.Type)
      {
        entriesForCurrentType = new List<string>();
        // A null type is shown as an empty heading, "***  ***".
        var rubric = new Tuple<string, List<string>>(entry.Type ?? string.Empty, entriesForCurrentType);

        rubrics.Add(rubric);

        currentType = entry.Type;
      }

      string name;

      // Only names wrapped exactly in "{res:" and "}" are translated; any other value uses Name,
      // not TranslatableName. Since LicenseDetailsEntry copies Name into TranslatableName when
      // none is given, such entries land in this else branch.
      if (!string.IsNullOrEmpty(entry.TranslatableName) &&
          entry.TranslatableName.StartsWith("{res:") &&
          entry.TranslatableName.EndsWith("}"))
      {
        // Strips the five-character prefix and the closing brace, e.g. "{res:fenladex_x}" gives
        // "fenladex_x"; "{res:}" gives an empty key.
        string translationKey =
          entry.TranslatableName
          .Substring("{res:".Length, entry.TranslatableName.Length - "{res:".Length - "}".Length);

        name = TranslationsManual.GetTranslationOfKey(owner, executionOptions, translationKey);

        // Getting the key itself back is treated as no translation found: a warning is traced with
        // the License and I18N tags, and the plain name is shown instead.
        if (name == translationKey)
        {
          DraritixTrace.WriteLine(owner,
                                              executionOptions,
                                              "Could not translate '" + translationKey + "'.",
                                              "itgensln128",
                                              LoggingLevel.Warning,
                                              default,
                                              default,
                                              default,
                                              default,
                                              new[] { "License", "I18N" });

          // A null Name prints as "?" so the line still has a label.
          name = entry.Name ?? "?";
        }
      }
      else
      {
        name = entry.Name ?? "?";
      }

      // Each line is the name, the localized separator, a space, then the value. With ":" as
      // separator, a true flag named Trial gives "Trial: " followed by the yes text.
      StringBuilder value = new StringBuilder(128);

      value.Append(name);
      value.Append(listSeparator);
      value.Append(" ");

      if (entry.Value != null)
      {
        // Booleans become the yes or no text and empty strings become n/a. Any other type is
        // formatted by string interpolation, so dates and numbers follow the current culture.
        switch (entry.Value)
        {
        case bool bValue:
          {
            if (bValue)
            {
              value.Append(fixedYes);
            }
            else
            {
              value.Append(fixedNo);
            }

            break;
          }

        case string vString:
          {
            if (string.IsNullOrEmpty(vString))
            {
              value.Append(fixedNa);
            }
            else
            {
              value.Append(entry.Value);
            }

            break;
          }

        default:
          {
            value.Append($"{entry.Value}");

            break;
          }
        }
      }
      else
      {
        // A null value also prints the n/a text, same as an empty string.
        value.Append(fixedNa);
      }

      entriesForCurrentType.Add(value.ToString());
    }

    // Each rubric is written as a blank line, a "*** type ***" heading, and then its lines.
    StringBuilder final = new StringBuilder(8192);

    foreach (Tuple<string, List<string>> currentRubric in rubrics)
    {
      final.AppendLine();

      final.AppendLine(StringifyFormat.FormatSafe("*** {0} ***", currentRubric.Item1));

      // Sorts the rubric's lines in place by their full text, so translated names decide the order
      // and the original entry order inside a rubric is lost. Rubrics themselves keep the order in
      // which their types first appeared.
      currentRubric.Item2.Sort();

      foreach (string currentEntry in currentRubric.Item2)
      {
        final.AppendLine(currentEntry);
      }      
    }

    return final.ToString();
  }

  public HashSet<string> LicensedModuleCodes
  {
    get => _licensedModuleCodes;
  }

  /// <summary>
  /// Builds a multi-line status report: the assembly status, a check heading, the license type, the
  /// id and the contract code, the origin when known, and then the grouped detail entries.
  /// </summary>
  public string GetStatusText(GlobalState owner, ExecutionOptions executionOptions)
  {
    StringBuilder builder = new StringBuilder(8192);

    var assemblyInfo = AssemblyInfo.GetTopLevelAssemblyInformation(owner, executionOptions, false);

    // When no assembly information is found, AppendLine receives null and writes only a line
    // break.
    builder.AppendLine(assemblyInfo?.GetStatusAsString(owner, executionOptions));
    // The heading text is upper-cased with the current culture before it is wrapped in asterisks.
    builder.AppendLine(StringifyFormat.FormatSafe("*** {0} ***", TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_license_key_check").ToUpper()));
    builder.AppendLine(
      StringifyFormat.FormatSafe(
        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_type_par1"),
        LicenseUtility.GetTypeName(owner, executionOptions)));
    builder.AppendLine(
      StringifyFormat.FormatSafe(
        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_license_id_par1"),
        Id));
    builder.AppendLine(
      StringifyFormat.FormatSafe(
        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_license_ctt_code_par1"),
        LicenseContractCode));
    // The origin line is left out entirely when KeyFileOrigin is null or empty.
    if (!string.IsNullOrEmpty(KeyFileOrigin))
    {
      builder.AppendLine(
        StringifyFormat.FormatSafe(
          TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_origin_par1"),
          KeyFileOrigin));
    }
    // Append, not AppendLine, is enough here because the details text opens each rubric with its
    // own blank line.
    builder.Append(GetDetailsEntriesTxt(owner, executionOptions));

    return builder.ToString();
  }
}
