using System.Text.RegularExpressions;

#nullable enable
namespace Draritix.Data.Providers.OData;

/// <summary>
/// Description of a specific request to walk through a JSON document.
/// </summary>
public class JsonWalkInfo
{
    /// <summary>
    /// Constructs description of how to walk through a multi level Json object with arrays.
    /// </summary>
    public JsonWalkInfo(string             name, string            path, string? dotnetDataType, DataFormat? dataFormat, Type? type,
                        bool?              nullable, Func<object, object>? converter, JsonDatabaseColumnDefinition? field)
    {
        Name             = name;
        Path             = path;
        DotnetDataType   = dotnetDataType;
        DataFormat       = dataFormat;
        Type             = type;
        Nullable         = nullable;
        Converter        = converter;
        BackingField     = field;

        // An empty or null path falls back to the column name, so a column "id" without a path is
        // read from the top-level member "id".
        EffectivePath    = string.IsNullOrEmpty(path)
                               ? name
                               : path;

        // Split once here so each document row reuses the parts instead of splitting the path
        // again.
        EffectivePathParts = Split(EffectivePath);

        SimplePath         = JsonPathParts.TryParse(EffectivePath);
    }

    /// <summary>
    /// Effective path, maybe set from the name to save memory.
    /// </summary>
    public string EffectivePath { get; }

    /// <summary>
    /// Effective path parts.
    /// </summary>
    public string[] EffectivePathParts { get; }

    /// <summary>
    /// Path in simple access mode, if any.
    /// </summary>
    public JsonPathParts SimplePath { get; }

    /// <summary>
    /// Splits on a '.' or '/' only when no ']' follows it before the next '['. So "a.b[x.y].c" gives "a",
    /// "b[x.y]" and "c", and the dot inside the brackets stays.
    /// </summary>
    private static readonly Regex PathDivisionRegex = new Regex(@"[./](?![^\[]*\])", RegexOptions.Compiled);
    private static readonly char[] PathSeparators = ['/', '.'];

    /// <summary>
    /// Split JSON/OData path in array/subobject names which may contain '.', '/' or '[array index]'.
    ///
    /// Simple one-pass splitting when no '[' is present.
    /// </summary>
    private static String[] Split(string path)
    {
        // Without brackets no dot can be protected, so a plain split on both separators is enough:
        // "a/b.c" gives "a", "b" and "c".
        if (path.IndexOf('[') < 0)
        {
            return path.Split(PathSeparators);
        }

        // On this branch '.' and '/' divide the path only outside brackets.
        return PathDivisionRegex.Split(path);
    }

    /// <summary>
    /// Whether nullable.
    /// </summary>
    public bool? Nullable { get; set; }

    /// <summary>
    /// Whether nullability is defaulted.
    /// </summary>
    public bool NullableDefaulted => Nullable ?? true;

    /// <summary>
    /// Column name.
    /// </summary>
    public string Name { get; }

    /// <summary>
    /// Column .NET datatype.
    /// </summary>
    public string? DotnetDataType { get; }

    /// <summary>
    /// Column path within the JSON document.
    /// </summary>
    public string Path { get; }

    /// <summary>
    /// Explicit specific data format for date/time/date-time for .NET Core, when using a format other than the usual ISO formats.
    ///
    /// Check the Microsoft .NET documentation for more information about date and time formats.
    /// </summary>
    public DataFormat? DataFormat { get; }

    /// <summary>
    /// Column type, may be overridden by conversion.
    /// </summary>
    public Type? Type { get; }

    /// <summary>
    /// Optional conversion to a better managgable type like conversion from a Number/Double to date/time.
    /// </summary>
    public Func<object, object>? Converter { get; }

    /// <summary>
    /// Connected table field, if any.
    ///
    /// Can be used to fine tune the setting, i.e. adding enumeration information.
    /// </summary>
    public JsonDatabaseColumnDefinition? BackingField { get; }

    /// <summary>
    /// String description.
    /// </summary>
    public override string ToString()
    {
        return $"{Name} (Path '{Path}', Type '{Type}')";
    }
}
