using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Draritix.Data;

namespace Draritix.Producer;

/// <summary>
/// A resolved or unresolved favourite database of the database selection list.
///
/// </summary>
public sealed class FavoriteDatabaseEntry
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FavoriteDatabaseEntry"/> class for a resolved database.
    ///
    /// </summary>
    /// <param name="kind">The kind of the entry.</param>
    /// <param name="database">The resolved database.</param>
    /// <param name="lastUsedUtc">The last time used or null.</param>
    /// <param name="provisionedByAdministrator">Whether the database is provisioned via the administrator configuration.</param>
    public FavoriteDatabaseEntry(
        FavoriteDatabaseKind kind,
        SerializableDatabase database,
        DateTime? lastUsedUtc,
        bool provisionedByAdministrator)
    {
        Kind = kind;
        Database = database;
        LastUsedUtc = lastUsedUtc;
        // The administrator flag exists only on this constructor. Unresolved entries always have
        // it false.
        ProvisionedByAdministrator = provisionedByAdministrator;
        // A resolved entry gets an empty candidate list, so callers can read Candidates without
        // checking for null. It also keeps no unresolved name or reason.
        this.candidates = Array.Empty<SerializableDatabase>();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FavoriteDatabaseEntry"/> class for an unresolved favourite.
    ///
    /// </summary>
    /// <param name="fullName">The full name of the unresolved favourite.</param>
    /// <param name="lastUsedUtc">The last time used or null.</param>
    /// <param name="unresolvedReason">The specific reason the favourite could not be resolved.</param>
    /// <param name="candidates">The best matching databases. At most 10.</param>
    public FavoriteDatabaseEntry(string fullName, DateTime? lastUsedUtc, string unresolvedReason, IReadOnlyList<SerializableDatabase> candidates)
    {
        // An unresolved entry is always reported as Pinned, whatever kind the stored favourite
        // had.
        Kind = FavoriteDatabaseKind.Pinned;
        // A null Database is what makes IsResolved false. FullName then falls back to the name
        // given here.
        Database = null;
        unresolvedFullName = fullName;
        LastUsedUtc = lastUsedUtc;
        this.unresolvedReason = unresolvedReason;
        // The list is stored as given and not checked, so its limit of 10 depends on the caller. A
        // null list would make Candidates null.
        this.candidates = candidates;
    }

    /// <summary>
    /// Gets the kind of the entry.
    ///
    /// </summary>
    /// <returns>The kind.</returns>
    public FavoriteDatabaseKind Kind { get; }

    /// <summary>
    /// Gets the resolved database.
    ///
    /// </summary>
    /// <returns>The database or null for an unresolved favourite.</returns>
    public SerializableDatabase Database { get; }

    /// <summary>
    /// Gets whether the entry could be resolved to an environment database.
    ///
    /// </summary>
    /// <returns>True if resolved.</returns>
    [MemberNotNullWhen(true, "Database")]
    public bool IsResolved { [MemberNotNullWhen(true, nameof(Database))] get { return Database != null; } }

    /// <summary>
    /// Gets the specific reason the favourite could not be resolved.
    ///
    /// </summary>
    /// <returns>The reason or null when resolved.</returns>
    public string UnresolvedReason { get { return this.unresolvedReason; } }

    /// <summary>
    /// Gets the best matching databases for an unresolved favourite.
    ///
    /// </summary>
    /// <returns>At most 10 databases.</returns>
    public IReadOnlyList<SerializableDatabase> Candidates { get { return this.candidates; } }

    /// <summary>
    /// Gets the full database name.
    ///
    /// </summary>
    /// <returns>The full name.</returns>
    public string FullName { get { return Database?.FullName ?? this.unresolvedFullName ?? string.Empty; } }

    /// <summary>
    /// Gets the last time used, if any.
    ///
    /// </summary>
    /// <returns>A UTC moment or null.</returns>
    public DateTime? LastUsedUtc { get; }

    /// <summary>
    /// Gets whether the database is provisioned via the administrator configuration.
    ///
    /// </summary>
    /// <returns>True when provisioned by administrator.</returns>
    public bool ProvisionedByAdministrator { get; }

    /// <summary>
    /// The full name of an unresolved favourite.
    /// </summary>
    private readonly string unresolvedFullName;

    /// <summary>
    /// The reason an unresolved favourite could not be resolved.
    /// </summary>
    private readonly string unresolvedReason;

    /// <summary>
    /// The best matching databases for an unresolved favourite.
    /// </summary>
    private readonly IReadOnlyList<SerializableDatabase> candidates;
}
