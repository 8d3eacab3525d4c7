using System.Runtime.CompilerServices;
using Draritix.Basics;

namespace Draritix.Web.Core.Site;

/// <summary>
/// A shown text of the platform, found by its key and rendered in a requested language, falling back to its English source text.
/// </summary>
public sealed record SiteText(
    string Key,
    string? English
)
{
    /// <summary>
    /// The state used when no owner is passed.
    /// </summary>
    private static readonly GlobalState SharedGlobalState = GlobalState.ForMethod(nameof(SiteText));

    /// <summary>
    /// Filled lazily by the call below and then reused.
    /// </summary>
    private static ExecutionOptions? _sharedExecutionOptions;

    /// <summary>
    /// The execution options used when none are passed.
    /// </summary>
    private static ExecutionOptions SharedExecutionOptions
        => ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(
            SharedGlobalState,
            ref _sharedExecutionOptions,
            nameof(SharedExecutionOptions)
        );

    private readonly string? _in = English;
    /// <summary>
    /// Static and never reset: after one failure, every instance in this process skips the
    /// translations and shows source texts.
    /// </summary>
    private static bool _translationsUnavailable;

    /// <summary>
    /// Optional lookup of a translation given language and key; when set, it is used instead of the translations.
    /// </summary>
    public static Func<string, string, string?>? Lookup { get; set; }

    /// <summary>
    /// A key not carrying its English with it.
    /// </summary>
    public SiteText(
        string key
    )
        : this(
            key,
            null
        )
    {
    }

    /// <summary>
    /// The English source text when given, otherwise the translation into English.
    /// </summary>
    public string? English => _in ?? In("en");

    public string In(
        string language
    ) =>
        InOwner(
            SharedGlobalState,
            SharedExecutionOptions,
            language
        );

    private string InOwner(
        GlobalState    owner,
        ExecutionOptions     executionOptions,
        string         language
    )
    {
        // A set lookup replaces the translations entirely; a null result gives the English source
        // text or the key, never a translation.
        if (Lookup is { } lookup)
        {
            return lookup(
                       language,
                       Key
                   )
                   ?? Untranslated;
        }

        if (!_translationsUnavailable)
        {
            try
            {
                var translated = ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                    owner,
                    executionOptions
,
                    Key,
                    language,
                    out var found);

                // A translation equal to the key is treated as missing, so the English source text
                // is preferred over a bare key.
                if (found && !string.IsNullOrEmpty(translated) && !string.Equals(
                        translated,
                        Key,
                        StringComparison.Ordinal
                    ))
                {
                    return translated!;
                }
            }
            catch (Exception exception)
            {
                // Any exception disables the translations for the rest of the process, so the
                // failure is traced only once.
                _translationsUnavailable = true;

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "The translations are not available on this node; the source texts are shown: " +
                    exception.GetMessageWithData(owner, executionOptions),
                    "itgencsx001"
                );
            }
        }

        if (_in is not null)
        {
            return TranslationsManual.Untranslated(
                Key,
                _in
            );
        }

        return Key;
    }

    /// <summary>
    /// Translated into the GUI language of the execution options, or English without them, with the values filled in.
    /// </summary>
    public string In(
        GlobalState owner,
        ExecutionOptions? executionOptions,
        params object?[] values
    )
    {
        string language =
            executionOptions?.GuiLanguage
            ?? "en";

        // Without execution options the shared ones are used, still in English.
        string translated = executionOptions is null
                                 ? In(language)
                                 : InOwner(
                                     owner,
                                     executionOptions,
                                     language);

        var rendered = values.Length == 0
            ? translated
            : StringifyFormat.FormatSafe(
                translated,
                values
            );

        // The source text or key is returned when formatting gives no result.
        if (rendered is null)
        {
            return Untranslated;
        }

        return rendered;
    }

    /// <summary>
    /// Translated using the shared execution options, with the values filled in.
    /// </summary>
    public string InDefault(
        params object?[] values
    )
        => In(
            SharedGlobalState,
            SharedExecutionOptions,
            values
        );

    /// <summary>
    /// A callback translating a key into the given language; null when no text results.
    /// </summary>
    public static Func<string, string?> Translator(
        string language
    )
        => delegate(string key)
        {
            // An empty English text is passed so that a missing translation yields an empty
            // string, turned into null below, while a key that has a translation still resolves.
            var translated = new SiteText(
                key,
                string.Empty
            ).In(language);

            return string.IsNullOrEmpty(translated) ? null : translated;
        };

    /// <summary>
    /// Translated into the given language, with the values filled in.
    /// </summary>
    public string In(
        string language,
        params object?[] values
    ) =>
        StringifyFormat.FormatSafe(
            In(language),
            values
        ) ?? Untranslated;


    /// <summary>
    /// The English source text, or the key when there is none.
    /// </summary>
    private string Untranslated => _in ?? Key;
}
