using System.Text.Json.Nodes;

namespace BusinessData;

using System.Runtime;
using System.Runtime.CompilerServices;

/// <summary>
/// Represents a single text for DeepL.
/// </summary>
/// <param name="Ordinal">Row number (index) of the element.</param>
/// <param name="Key">Key for lookup of the element.</param>
/// <param name="Text">Text to translate.</param>
/// <param name="TargetLang">Target language to translate to.</param>
/// <param name="SourceLang">Source language to translate from.</param>
/// <param name="GlossaryId">Glossary ID from DeepL.</param>
/// <param name="Context">Context for translation.</param>
internal sealed record DeepLTextElement(
    int Ordinal,
    string Key,
    string? Text,
    string? TargetLang,
    string? SourceLang,
    string? GlossaryId,
    string? Context
);
