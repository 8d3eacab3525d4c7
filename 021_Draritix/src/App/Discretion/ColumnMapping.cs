/*
 * Immutable record that pairs a source column's name and type with a target column's name and
 * type; the constructor stores all four strings as given, without checks.
 */
namespace App.Discretion;

internal sealed class ColumnMapping
{
    private readonly string sourceName;
    private readonly string targetName;
    private readonly string sourceType;
    private readonly string targetType;

    internal ColumnMapping(string sourceName, string targetName, string sourceType, string targetType)
    {
        this.sourceName = sourceName;
        this.targetName = targetName;
        this.sourceType = sourceType;
        this.targetType = targetType;
    }

    internal string SourceName => sourceName;

    internal string TargetName => targetName;

    internal string SourceType => sourceType;

    internal string TargetType => targetType;
}
