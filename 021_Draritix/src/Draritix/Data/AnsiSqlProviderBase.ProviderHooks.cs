using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// The members of the base that the SQL providers override or read: the release numbers of the database,
/// view maintenance, metadata corrections and dialect statements.
/// </summary>
public abstract partial class AnsiSqlProviderBase
{
    /// <summary>
    /// The MAJOR of the release level of the database, such as 19 of '19.3'; null when the platform reports none.
    /// </summary>
    public int? GetDataBaseVersionNumber1(GlobalState owner, ExecutionOptions executionOptions)
        => TryGetDatabaseVersionNumbers(owner, executionOptions, out var release, out _) ? release : null;

    /// <summary>
    /// The MINOR of the release level of the database, such as 3 of '19.3'; null when the platform reports none.
    /// </summary>
    public int? GetDataBaseVersionNumber2(GlobalState owner, ExecutionOptions executionOptions)
        => TryGetDatabaseVersionNumbers(owner, executionOptions, out _, out var update) ? update : null;

    /// <summary>
    /// Creates (or replaces) a view of the database; a platform without views answers Incapable.
    /// </summary>
    public virtual ActionResultStatus MaintainView(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string nonStandardizedViewName, string viewDefinition, bool replaceWhenExists, out long rowsAffected)
    {
        rowsAffected = -1;

        return ActionResultStatus.Incapable;
    }

    /// <summary>
    /// The precision, scale and nullability of a column as the platform means them, where its catalog reports
    /// them otherwise; as reported by default.
    /// </summary>
    protected virtual (short? newPrecision, short? newScale, bool newNullable) FixWrongMetadataColumnDataType(GlobalState owner, ExecutionOptions executionOptions, string dotnetDataType, string databaseDataType, short? originalPrecision, short? originalScale, bool originalNullable, string columnName)
        => (originalPrecision, originalScale, originalNullable);

    /// <summary>
    /// Statement giving the source of the specification of a native routine (such as a package); none by default.
    /// </summary>
    protected virtual string SqlGetNativeRoutineSpecificationSource => null;

    /// <summary>
    /// The restriction of the where clause limiting the number of rows of the query; none by default.
    /// </summary>
    protected virtual string? GetWhereRestrictionNumberOfRows(QueryObject queryObject, bool allowSampling, ref bool needsWhere) => null;
}
