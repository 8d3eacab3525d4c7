namespace Draritix.Data.Providers.ExactOnline;

// IConnectionDataProvider.SqlParameterFormat of the combined provider, declared by no file: the statements of the
// combined provider are those of its REST provider, which it hands them to.
public partial class ExactOnlineProvider
{
  /// <summary>
  /// Format of a parameter in an SQL statement, that of the REST provider.
  /// </summary>
  public string SqlParameterFormat => RestProvider.SqlParameterFormat;
}
