namespace Draritix.Basics;

/// <summary>
/// The glyphs drawn in the icons of the progress pictures, as SVG path data in a 32 by 32 box: a
/// soft layer drawn lightly, a fill, a stroke and a text, each null when the glyph has none.
/// </summary>
internal static class ProgressGlyphPaths
{
    /// <summary>
    /// One glyph.
    /// </summary>
    internal sealed record Glyph(string Soft, string Fill, string Stroke, string Text);

    private const string LeftCircle = "M4 16 a8 8 0 1 0 16 0 a8 8 0 1 0 -16 0 Z";
    private const string RightCircle = "M12 16 a8 8 0 1 0 16 0 a8 8 0 1 0 -16 0 Z";
    private const string Cylinder = "M6 8 C6 4 26 4 26 8 V24 C26 28 6 28 6 24 Z M6 8 C6 12 26 12 26 8";
    private const string Sheet = "M6 6 H26 V26 H6 Z";

    private static readonly Dictionary<string, Glyph> Glyphs = new Dictionary<string, Glyph>(StringComparer.Ordinal)
    {
        ["Eye"] = new Glyph(null, "M12 16 a4 4 0 1 0 8 0 a4 4 0 1 0 -8 0 Z", "M3 16 C8 8 24 8 29 16 C24 24 8 24 3 16 Z", null),
        ["Statement"] = new Glyph(null, null, "M8 4 H20 L26 10 V28 H8 Z M20 4 V10 H26 M12 16 H22 M12 21 H22", null),
        ["TableRead"] = new Glyph(null, null, Cylinder, null),
        ["TableFunction"] = new Glyph(null, null, Cylinder + " M12 18 H20", null),
        ["File"] = new Glyph(null, null, "M8 4 H20 L26 10 V28 H8 Z M20 4 V10 H26", null),
        ["JoinInner"] = new Glyph(null, null, LeftCircle + " " + RightCircle, null),
        ["JoinLeft"] = new Glyph(LeftCircle, null, LeftCircle + " " + RightCircle, null),
        ["JoinRight"] = new Glyph(RightCircle, null, LeftCircle + " " + RightCircle, null),
        ["JoinFull"] = new Glyph(LeftCircle + " " + RightCircle, null, LeftCircle + " " + RightCircle, null),
        ["SemiJoin"] = new Glyph(null, null, LeftCircle + " M24 10 V22", null),
        ["Filter"] = new Glyph(null, null, "M4 6 H28 L18 17 V27 L14 24 V17 Z", null),
        ["Sort"] = new Glyph(null, null, "M10 6 V26 M5 21 L10 26 L15 21 M18 8 H28 M18 14 H25 M18 20 H22", null),
        ["GroupBy"] = new Glyph(null, null, "M4 6 H12 V14 H4 Z M4 18 H12 V26 H4 Z M16 10 H28 M16 22 H28", null),
        ["Aggregate"] = new Glyph(null, null, "M24 6 H8 L17 16 L8 26 H24", null),
        ["Distinct"] = new Glyph(null, "M12 16 a4 4 0 1 0 8 0 a4 4 0 1 0 -8 0 Z", "M4 6 H28 V26 H4 Z", null),
        ["Top"] = new Glyph(null, null, "M6 6 H26 M16 26 V11 M10 17 L16 11 L22 17", null),
        ["SetOperator"] = new Glyph(LeftCircle, null, LeftCircle + " " + RightCircle, null),
        ["Pivot"] = new Glyph(null, null, "M6 26 V10 C6 6 10 6 14 6 H26 M22 2 L26 6 L22 10", null),
        ["ScalarSubquery"] = new Glyph(null, null, Sheet + " M11 11 H21 V21 H11 Z", null),
        ["Projection"] = new Glyph(null, null, Sheet + " M13 6 V26 M19 6 V26", null),
        ["Render"] = new Glyph(null, null, "M4 8 H28 V24 H4 Z M4 12 H28", null),
        ["Insert"] = new Glyph(null, null, "M16 6 V26 M6 16 H26", null),
        ["BulkInsert"] = new Glyph(null, null, "M10 6 V18 M4 12 H16 M22 14 V26 M16 20 H28", null),
        ["Update"] = new Glyph(null, null, "M6 26 L8 19 L22 5 L27 10 L13 24 Z M19 8 L24 13", null),
        ["Delete"] = new Glyph(null, null, "M8 8 L24 24 M24 8 L8 24", null),
        ["CreateTable"] = new Glyph(null, null, Sheet + " M6 13 H26 M6 20 H26 M16 13 V26", null),
        ["Write"] = new Glyph(null, null, "M16 6 V26 M6 16 H26", null),
        ["Synchronize"] = new Glyph(null, null, "M6 14 C6 8 11 5 16 5 C20 5 23 7 25 10 M25 4 V10 H19 M26 18 C26 24 21 27 16 27 C12 27 9 25 7 22 M7 28 V22 H13", null),
        ["Partitions"] = new Glyph(null, null, "M4 6 H28 V26 H4 Z M4 13 H28 M4 20 H28 M15 6 V26", null),
        ["Worker"] = new Glyph(null, null, "M8 6 V26 M16 6 V26 M24 6 V26", null),
        ["Platform"] = new Glyph(null, null, "M5 5 H27 V13 H5 Z M5 19 H27 V27 H5 Z M9 9 H10 M9 23 H10", null),
        ["Folded"] = new Glyph(null, null, "M6 10 H22 V26 H6 Z M10 6 H26 V22", null),
        ["Operator"] = new Glyph(null, null, "M6 16 H26 M18 8 L26 16 L18 24", null)
    };

    /// <summary>
    /// The glyph of the given name; a name without a glyph gives its first two letters as text.
    /// </summary>
    internal static Glyph Get(string name)
    {
        if (name != null && Glyphs.TryGetValue(name, out Glyph glyph))
        {
            return glyph;
        }

        return new Glyph(null, null, null, string.IsNullOrEmpty(name) ? "?" : name.Substring(0, Math.Min(2, name.Length)));
    }
}
