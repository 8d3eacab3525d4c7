namespace Draritix.Data;

/// <summary>
/// Keys of the entries a partially-failed batch write puts in the additional information of a
/// failure result.
/// </summary>
public static class DmlBatchFailureKeys
{
    /// <summary>
    /// The number of rows the backend reached before its failure. Integer.
    /// </summary>
    public const string BATCH_ROWS_APPLIED = "draritix-dml-batch-rows-applied";

    /// <summary>
    /// The index of the single row the backend identified as the cause of its failure. Integer.
    /// Optional, since the index cannot always be established.
    /// </summary>
    public const string BATCH_FAILED_ROW_INDEX = "draritix-dml-batch-failed-row-index";

    /// <summary>
    /// The index of the single row the failure concerns. Integer; absent when no single row could
    /// be held responsible.
    /// </summary>
    public const string BATCH_ROW_INDEX = "draritix-dml-batch-row-index";

    /// <summary>
    /// The number of rows the backend was given in this batch. Integer.
    /// </summary>
    public const string BATCH_ROWS_ATTEMPTED = "draritix-dml-batch-rows-attempted";

    /// <summary>
    /// Whether the backend provably applied nothing of its failed batch beyond what it counted in
    /// '<see cref="BATCH_ROWS_APPLIED"/>': "true", "false" or the absence of the key for
    /// never established.
    /// </summary>
    public const string BATCH_REST_NOT_APPLIED = "draritix-dml-batch-rest-not-applied";
}
