/*
 * Holds string, short, int and bool values as settable properties, each marked
 * ObtaRelbaseColumnName.
 */
namespace Draritix.Data.Provider;

internal class AttributedPropertiesDto
{
    [ObtaRelbaseColumnName]
    public string? A { get; set; }
    /// <summary>
    /// Names differing only in case, such as A and a, are separate properties.
    /// </summary>
    [ObtaRelbaseColumnName]
    public string? a { get; set; }
    [ObtaRelbaseColumnName]
    public string? B { get; set; }
    [ObtaRelbaseColumnName]
    public short? b { get; set; }
    [ObtaRelbaseColumnName]
    public short? C { get; set; }
    [ObtaRelbaseColumnName]
    public int? c { get; set; }
    [ObtaRelbaseColumnName]
    public bool? D { get; set; }
    /// <summary>
    /// d has no initializer, so it starts as null despite its non-nullable type.
    /// </summary>
    [ObtaRelbaseColumnName]
    public string d { get; set; }
    /// <summary>
    /// E and e start false rather than null.
    /// </summary>
    [ObtaRelbaseColumnName]
    public bool E { get; set; }
    [ObtaRelbaseColumnName]
    public bool e { get; set; }
}
