using System.Data.Common;

using Draritix.Data.Anonymization;
using Draritix.Data.Anonymization.Context;

namespace Draritix.Data;

/// <summary>
/// Builds connection strings.
/// </summary>
public partial class DbConnectionStringBuilder
{
}
