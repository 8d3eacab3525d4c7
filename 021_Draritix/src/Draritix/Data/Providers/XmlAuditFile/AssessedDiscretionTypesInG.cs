using System;
using System.Collections.Generic;

using Draritix.Basics;

namespace Draritix.Data.Providers.XmlAuditFile;

/// <summary>
/// The assessed discretion types of the columns of the audit file providers, by column name. No
/// assessment of their columns is held, so each provider has none and its columns are classified
/// by their names (see DiscretionUtility.GetType).
/// </summary>
internal static class AssessedDiscretionTypesInG
{
    /// <summary>
    /// The empty set of assessments.
    /// </summary>
    private static readonly IReadOnlyDictionary<string, DiscretionType> None = new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// The assessed discretion types of the columns of <typeparamref name="TProvider"/>.
    /// </summary>
    public static IReadOnlyDictionary<string, DiscretionType> AssessedDiscretionsInG<TProvider>() where TProvider : IDataProvider => None;
}
