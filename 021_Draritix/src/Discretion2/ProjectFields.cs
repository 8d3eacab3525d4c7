using Draritix.Data.Providers.Dummy;

namespace Discretion2;

/// <summary>
/// Resolution of the project fields on Bubs project-based tables.
///
/// Bubs has two parallel project identity pairs on several tables:
///
///   source A:  <prefix>_PJT_ID     +   <prefix>_PJT_CODE
///   source B:  <prefix>_PJT_D_ID   +   <prefix>_PJT_D_CODE
///
/// PJT_ID on bubs_uren_v resolves from pjt_d_id and, on rows where pjt_d_id is
/// missing, indirectly from tak_id via bubs_taken_v.
///
/// PJT_CODE on bubs_uren_v resolves from pjt_d_code and, on rows where pjt_d_code
/// is missing, indirectly from tak_id via bubs_taken_v.
/// </summary>
internal static class ProjectFields
{
    /// <summary>
    /// Returns the project code of the current <paramref name="row"/>.
    /// </summary>
    /// <param name="estate">The estate context.</param>
    /// <param name="row">The current row of the primary table.</param>
    [Alias("bubs_projecten_v", "PZR_CODE")]
    internal static object? ProjectCodeOf(
        DummyEstateContext estate,
        DummyReplicaRow row)
    {
        return row.Text("pjt_code");
    }

    /// <summary>
    /// Returns the project code from pjt_d_code, or else the project code
    /// of the task of the current <paramref name="row"/>.
    /// </summary>
    /// <param name="estate">The estate context, providing access to other
    /// tables (e.g. bubs_taken_v).</param>
    /// <param name="row">The current row of the primary table.</param>
    [Alias("bubs_uren_v", "PJT_CODE")]
    internal static object? ResolveProjectCode(
        DummyEstateContext estate,
        DummyReplicaRow row)
    {
        var resultaat = row.Text("pjt_d_code");
        if (resultaat is not null) return resultaat;

        // Only a null pjt_d_code falls back to the task. Code and id fall back independently, so
        // one row can mix source B with the task's values.
        var takRow = LookupTakRow(estate, row);

        return takRow?.Text("pjt_code");
    }

    /// <summary>
    /// Returns the project id from pjt_d_id, or else the project id
    /// of the task of the current <paramref name="row"/>.
    /// </summary>
    /// <param name="estate">The estate context, providing access to other
    /// tables (e.g. bubs_taken_v).</param>
    /// <param name="row">The current row of the primary table.</param>
    [Alias("bubs_uren_v", "PJT_ID")]
    internal static object? ProjectId(
        DummyEstateContext estate,
        DummyReplicaRow row)
    {
        var resultaat = row.Number("pjt_d_id");
        if (resultaat is not null) return resultaat;

        var takRow = LookupTakRow(estate, row);

        return takRow?.Number("pjt_id");
    }

    private static DummyReplicaRow? LookupTakRow(
        DummyEstateContext estate,
        DummyReplicaRow row)
    {
        // derive tak id (if possible) from the current row
        var tak_id = row.Number("tak_id");

        // Needed because Nullable.Equals treats two nulls as equal. Without this check, a row
        // lacking tak_id would match the first task row that also lacks one.
        if (tak_id is null )
        {
            return null;
        }

        // Look up the task row in bubs_taken_v.
        foreach (var takView in estate.Rows("bubs_taken_v"))
        {
            var currentTakId = takView.Number("tak_id");

            // Linear scan where the first matching task wins. Each resolver call scans
            // bubs_taken_v again.
            if (Nullable.Equals(currentTakId, tak_id))
            {
                return takView;
            }
        }

        // A tak_id with no task row also gives null, so both resolvers then return null.
        return null;
    }
}
