namespace Draritix.Data.DataModel;

/// <summary>
/// Data model operation stages. Operations are executed in stage order first and in row order within the stage second.
/// </summary>
public static class DataModelStage
{
    /// <summary>
    /// Drop foreign keys.
    /// </summary>
    public const int DropForeignKeys = 1;
    /// <summary>
    /// Drop triggers.
    /// </summary>
    public const int DropTriggers = 2;
    /// <summary>
    /// Drop views.
    /// </summary>
    public const int DropViews = 3;
    /// <summary>
    /// Drop code.
    /// </summary>
    public const int DropCode = 4;
    /// <summary>
    /// Drop constraints.
    /// </summary>
    public const int DropConstraints = 5;
    /// <summary>
    /// Drop indexes.
    /// </summary>
    public const int DropIndexes = 6;
    /// <summary>
    /// Add or update sequences.
    /// </summary>
    public const int Sequences = 10;
    /// <summary>
    /// Add or update tables.
    /// </summary>
    public const int Tables = 20;
    /// <summary>
    /// Add or update keys.
    /// </summary>
    public const int Keys = 30;
    /// <summary>
    /// Add or update checks.
    /// </summary>
    public const int Checks = 40;
    /// <summary>
    /// Add or update indexes.
    /// </summary>
    public const int Indexes = 50;
    /// <summary>
    /// Add or update foreign keys.
    /// </summary>
    public const int ForeignKeys = 60;
    /// <summary>
    /// Add or update code.
    /// </summary>
    public const int Code = 70;
    /// <summary>
    /// Add or update views.
    /// </summary>
    public const int Views = 80;
    /// <summary>
    /// Add or update triggers.
    /// </summary>
    public const int Triggers = 90;
    /// <summary>
    /// Add or update rows.
    /// </summary>
    public const int Rows = 100;
    /// <summary>
    /// Set nullable columns without indexes to not null when they are no longer null after seeding.
    /// </summary>
    public const int NotNullAfterSeed = 110;
    /// <summary>
    /// Add or update comments.
    /// </summary>
    public const int Comments = 120;
    /// <summary>
    /// Drop sequences.
    /// </summary>
    public const int DropSequences = 130;
}
