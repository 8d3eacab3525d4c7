/*
 * Reports metadata retrieval progress as retrieved versus total counts, plus each pending name
 * with its UTC start time.
 */
using System;

namespace Draritix.Data;

    public readonly record struct MetadataRetrievalProgress(int Retrieved, int Total, System.Collections.Generic.IReadOnlyList<Draritix.Data.MetadataRetrievalPending> Pending);

    public readonly record struct MetadataRetrievalPending(string Name, System.DateTime StartedUtc);
