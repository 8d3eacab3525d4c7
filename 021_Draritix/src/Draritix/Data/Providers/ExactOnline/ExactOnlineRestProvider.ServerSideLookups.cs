namespace Draritix.Data.Providers.ExactOnline;

using System.Collections.Generic;

using Draritix.Data.Providers.OData;

// The two records of the REST provider's key lookups, declared by no file; written from their callers
// (ExactOnlineRestProvider.ServerSideFilters.cs, .InFilterValues.cs, .24.cs and .Contexts.cs).
public partial class ExactOnlineRestProvider
{
  /// <summary>
  /// A filter column whose values are looked up in another table and sent as a filter on the key column
  /// (B, the KeyColumnName): the lookup table (TableName), its key column (AlternateName) and its text
  /// column (Name2), in the order of BuildEndpointIndex's arguments.
  /// </summary>
  private sealed record EndpointDefinition(string ColumnName, string B, string TableName, string AlternateName, string Name2)
  {
    public string KeyColumnName => B;

    public string LookupTableName => TableName;

    public string LookupColumnName => Name2;
  }

  /// <summary>
  /// The filters (b) of a query on one lookup column, the key column they are sent on and whether they are
  /// negated (AlternateName: sent as not in).
  /// </summary>
  private sealed record ColumnDescriptor(EndpointDefinition Descriptor, JsonDatabaseColumnDefinition Column, IReadOnlyList<SimpleFilter> b, bool AlternateName)
  {
    public IReadOnlyList<SimpleFilter> Filters => b;
  }
}

// The conversion of a column's values to its declared type while rows are read (ExactOnlineRestProvider.ResponseValidation.cs and
// .Selectors.cs), declared by no file; written from its callers. ColumnType is the type a value that needs no conversion
// has (null: always converted).
internal sealed record ColumnCorrection(string ColumnName, System.Func<object, object> DataConversion, System.Type ColumnType);
