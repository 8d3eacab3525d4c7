namespace Draritix.Basics;

/// <summary>
///     <para>English     : A glossary term found at a certain place in a piece of text</para>
///     <para>Nederlands  : Een uit een glossarium bekende term, en de plaats ervan in een stuk tekst</para>
/// </summary>
/// <param name="term">
///     <para>English     : The term which was found</para>
///     <para>Nederlands  : De gevonden term</para>
/// </param>
/// <param name="start">
///     <para>English     : Index in the searched text where the term starts</para>
///     <para>Nederlands  : Index in de doorzochte tekst waar de term begint</para>
/// </param>
/// <param name="length">
///     <para>English     : Number of characters the term covers</para>
///     <para>Nederlands  : Aantal karakters dat de term omspant</para>
/// </param>
public readonly struct GlossaryMatch(GlossaryTerm term, int start, int length)
{
    /// <summary>
    ///     <para>English     : The term which was found</para>
    ///     <para>Nederlands  : De gevonden term</para>
    /// </summary>
    public GlossaryTerm Term => term;

    /// <summary>
    ///     <para>English     : Index in the searched text where the term starts</para>
    ///     <para>Nederlands  : Index in de doorzochte tekst waar de term begint</para>
    /// </summary>
    public int Start => start;

    /// <summary>
    ///     <para>English     : Number of characters the term covers</para>
    ///     <para>Nederlands  : Aantal karakters dat de term omspant</para>
    /// </summary>
    public int Length => length;
}
