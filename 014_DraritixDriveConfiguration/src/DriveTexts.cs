using System.ComponentModel;
using System.Globalization;

namespace Draritix.Drive.Configuration;

/// <summary>
/// The texts of the drive in the language the user chose. The sources hold the English texts only
/// (<see cref="DriveTextKeys.English"/>): a text not translated yet shows in English, and a key without
/// any text shows as the key.
/// </summary>
public sealed class DriveTexts : INotifyPropertyChanged
{
    private const string EnglishCode = "en";

    private string _languageCode = EnglishCode;

    /// <summary>The texts of this process.</summary>
    public static DriveTexts Current { get; } = new();

    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>Raised after another language was taken into use.</summary>
    public event Action? LanguageChanged;

    /// <summary>The code of the language the texts are shown in.</summary>
    public string LanguageCode => _languageCode;

    /// <summary>The languages the texts can be shown in.</summary>
    public IReadOnlyList<DriveLanguage> Available() =>
    [
        new DriveLanguage(EnglishCode, Get(DriveTextKeys.fenladex_drv_language_english)),
        new DriveLanguage("nl", Get(DriveTextKeys.fenladex_drv_language_dutch))
    ];

    /// <summary>Shows the texts in the language of <paramref name="code"/>; no code means English.</summary>
    public void Use(string? code)
    {
        var wanted = string.IsNullOrEmpty(code) ? EnglishCode : code;

        if (wanted == _languageCode)
        {
            return;
        }

        _languageCode = wanted;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LanguageCode)));
        LanguageChanged?.Invoke();
    }

    /// <summary>The text of a key.</summary>
    public string Get(string key) => DriveTextKeys.English.TryGetValue(key, out var text) ? text : key;

    /// <summary>The text of a key with its {0}, {1}, ... filled in.</summary>
    public string Format(string key, params object?[] arguments) =>
        string.Format(CultureInfo.CurrentCulture, Get(key), arguments);
}
