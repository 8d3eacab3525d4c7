using System.Data.Common;


namespace Draritix.Data;

/// <summary>
/// Builds connection strings.
/// </summary>
public partial class DbConnectionStringBuilder
{
}
