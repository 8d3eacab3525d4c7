namespace Draritix.Basics;

/// <summary>
///     <para>English     : A phrase or word known from a glossary, possibly with translations</para>
///     <para>Nederlands  : Een uit een glossarium bekende frase of woord, mogelijk met vertalingen</para>
/// </summary>
/// <param name="term">
///     <para>English     : Phrase or word, usually in English</para>
///     <para>Nederlands  : Frase of woord, meestal in het Engels</para>
/// </param>
/// <param name="glossaryCode">
///     <para>English     : The glossary where the term is defined</para>
///     <para>Nederlands  : Het glossarium waarin de term gedefinieerd is</para>
/// </param>
/// <param name="definition">
///     <para>English     : Definition, if the glossary defines one</para>
///     <para>Nederlands  : Definitie, indien in dit glossarium gedefinieerd</para>
/// </param>
/// <param name="isLanguageIndependent">
///     <para>English     : True when the term is the same phrase in every language</para>
///     <para>Nederlands  : True wanneer de term dezelfde frase in elke taal is</para>
/// </param>
/// <param name="translation">
///     <para>English     : The translation of the term, if any</para>
///     <para>Nederlands  : De vertaling van de term, indien aanwezig</para>
/// </param>
public sealed class GlossaryTerm(
    string      term,
    string ?    glossaryCode             = null,
    string ?    definition               = null,
    bool        isLanguageIndependent    = false,
    string ?    translation              = null)
{
    /// <summary>
    ///     <para>English     : Phrase or word, usually in English</para>
    ///     <para>Nederlands  : Frase of woord, meestal in het Engels</para>
    /// </summary>
    public string Term => term;

    /// <summary>
    ///     <para>English     : The glossary where the term is defined</para>
    ///     <para>Nederlands  : Het glossarium waarin de term gedefinieerd is</para>
    /// </summary>
    public string? GlossaryCode => glossaryCode;

    /// <summary>
    ///     <para>English     : Definition, if the glossary defines one</para>
    ///     <para>Nederlands  : Definitie, indien in dit glossarium gedefinieerd</para>
    /// </summary>
    public string? Definition => definition;

    /// <summary>
    ///     <para>English     : True when the term is the same phrase in every language</para>
    ///     <para>Nederlands  : True wanneer de term dezelfde frase in elke taal is</para>
    /// </summary>
    public bool IsLanguageIndependent => isLanguageIndependent;

    /// <summary>
    ///     <para>English     : The translation of the term, if any</para>
    ///     <para>Nederlands  : De vertaling van de term, indien aanwezig</para>
    /// </summary>
    public string? Translation => translation;
}
