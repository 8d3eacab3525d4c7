using System;
using System.Globalization;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// The user-editable filter settings of the workbench. The application code and source
  /// language code identify the translation source and cannot be changed.
  /// </summary>
  public sealed class TranslationWorkbenchFilter
  {
    /// <summary>
    /// Fixed at construction; the WHERE clause binds these as :apn_code and :source_lge_code, so
    /// every statement is limited to one application and one source language.
    /// </summary>
    private readonly string _applicationCode;
    private readonly string _sourceLanguageCode;

    private string _targetLanguageCode;
    private string _machineApplicationCode;
    private string _machinePrefix;
    private string _reference1LanguageCode;
    private string _reference2LanguageCode;

    /// <summary>
    /// Starts with untranslated texts and with language-independent texts hidden.
    /// </summary>
    private TranslationWorkbenchShowMode _showMode = TranslationWorkbenchShowMode.Untranslated;
    private string _resourceCodePattern;
    private string _text;
    private TranslationWorkbenchTextColumn _textColumn;
    private int? _minimumLength;
    private int? _maximumLength;
    private DateTime? _changedSince;
    private bool _hideLanguageIndependent = true;

    public TranslationWorkbenchFilter(string applicationCode, string sourceLanguageCode, string targetLanguageCode)
    {
      _applicationCode = applicationCode;
      _sourceLanguageCode = sourceLanguageCode;
      TargetLanguageCode = targetLanguageCode;
    }

    /// <summary>
    /// The application of the texts themselves (for example repos/argo/trunk); immutable.
    /// </summary>
    public string ApplicationCode => _applicationCode;

    /// <summary>
    /// The language of the texts themselves; immutable.
    /// </summary>
    public string SourceLanguageCode => _sourceLanguageCode;

    public string TargetLanguageCode
    {
      get => _targetLanguageCode;
      set => _targetLanguageCode = value;
    }

    /// <summary>
    /// The machine translation application (repos/argo/deepl), or null when there is none.
    /// </summary>
    public string MachineApplicationCode
    {
      get => _machineApplicationCode;
      set => _machineApplicationCode = value;
    }

    /// <summary>
    /// The per-language prefix of machine translation resource codes (for example deeplnl),
    /// or null when there is no machine store.
    /// </summary>
    public string MachinePrefix
    {
      get => _machinePrefix;
      set => _machinePrefix = value;
    }

    public string Reference1LanguageCode
    {
      get => _reference1LanguageCode;
      set => _reference1LanguageCode = value;
    }

    public string Reference2LanguageCode
    {
      get => _reference2LanguageCode;
      set => _reference2LanguageCode = value;
    }

    public TranslationWorkbenchShowMode ShowMode
    {
      get => _showMode;
      set => _showMode = value;
    }

    /// <summary>
    /// A SQL-like pattern over the resource code; it is wrapped in wildcards when it
    /// contains no percent sign.
    /// </summary>
    public string ResourceCodePattern
    {
      get => _resourceCodePattern;
      set => _resourceCodePattern = value;
    }

    /// <summary>
    /// The text to search for.
    /// </summary>
    public string Text
    {
      get => _text;
      set => _text = value;
    }

    /// <summary>
    /// On which text the text search works; works together with any length search.
    /// </summary>
    public TranslationWorkbenchTextColumn TextColumn
    {
      get => _textColumn;
      set => _textColumn = value;
    }

    public int? MinimumLength
    {
      get => _minimumLength;
      set => _minimumLength = value;
    }

    public int? MaximumLength
    {
      get => _maximumLength;
      set => _maximumLength = value;
    }

    public DateTime? ChangedSince
    {
      get => _changedSince;
      set => _changedSince = value;
    }

    public bool HideLanguageIndependent
    {
      get => _hideLanguageIndependent;
      set => _hideLanguageIndependent = value;
    }

    /// <summary>
    /// Saves target, machine application, both references and the show mode as five pipe-separated
    /// fields. A null reference is stored as an empty field; a code that contains a pipe would
    /// shift the later fields. Example: "nl||de||2".
    /// </summary>
    public string ToRememberedChoices()
    {
      return string.Join(
        "|",
        new[]
        {
          TargetLanguageCode, MachineApplicationCode ?? string.Empty,
          Reference1LanguageCode ?? string.Empty, Reference2LanguageCode ?? string.Empty,
          ((int)ShowMode).ToString(CultureInfo.InvariantCulture)
        });
    }

    /// <summary>
    /// Returns false and changes nothing when the text is empty, has fewer than five fields or has
    /// no target language. An unknown or non-numeric mode keeps the current show mode and still
    /// returns true.
    /// </summary>
    public bool ApplyRememberedChoices(string remembered)
    {
      if (string.IsNullOrEmpty(remembered))
        return false;

      string[] parts = remembered.Split('|');

      // Extra fields after the fifth are ignored.
      if (parts.Length < 5 || string.IsNullOrEmpty(parts[0]))
        return false;

      TargetLanguageCode = parts[0];
      // Empty fields come back as null, so HasReference1 and the others test false again.
      MachineApplicationCode = string.IsNullOrEmpty(parts[1]) ? null : parts[1];
      Reference1LanguageCode = string.IsNullOrEmpty(parts[2]) ? null : parts[2];
      Reference2LanguageCode = string.IsNullOrEmpty(parts[3]) ? null : parts[3];

      if (int.TryParse(parts[4], NumberStyles.Integer, CultureInfo.InvariantCulture, out int mode)
        && Enum.IsDefined(typeof(TranslationWorkbenchShowMode), mode))
      {
        ShowMode = (TranslationWorkbenchShowMode)mode;
      }

      return true;
    }

    /// <summary>
    /// The pattern with wildcards added when it contains no percent sign.
    /// </summary>
    public string ResourceCodePatternForLike
    {
      get
      {
        if (string.IsNullOrEmpty(ResourceCodePattern))
          return null;

        // A pattern that already has a percent sign is used as written, so the user controls the
        // anchoring.
        if (ResourceCodePattern.IndexOf('%') >= 0)
          return ResourceCodePattern;

        // This branch needs a leading percent sign, so the check above has already returned for
        // such a pattern and this line never returns.
        if (ResourceCodePattern.IndexOf('_') >= 0 && ResourceCodePattern.StartsWith("%", StringComparison.Ordinal))
          return ResourceCodePattern;

        // Example: "title" becomes "%title%". An underscore still matches any single character
        // under LIKE.
        return "%" + ResourceCodePattern + "%";
      }
    }

    /// <summary>
    /// Both the application and the prefix are needed, because the machine join uses
    /// :machine_apn_code and :machine_prefix.
    /// </summary>
    public bool HasMachineStore => !string.IsNullOrEmpty(MachineApplicationCode) && !string.IsNullOrEmpty(MachinePrefix);

    public bool HasReference1 => !string.IsNullOrEmpty(Reference1LanguageCode);

    public bool HasReference2 => !string.IsNullOrEmpty(Reference2LanguageCode);

    public bool HasResourceCodePattern => !string.IsNullOrEmpty(ResourceCodePattern);

    public bool HasText => !string.IsNullOrEmpty(Text);

    public bool HasLength => MinimumLength.HasValue || MaximumLength.HasValue;

    /// <summary>
    /// Decides whether a reference join is still needed when references are not shown, because a
    /// text or length filter reads from that column.
    /// </summary>
    public bool ReadsTextColumn => HasText || HasLength;
  }
}
