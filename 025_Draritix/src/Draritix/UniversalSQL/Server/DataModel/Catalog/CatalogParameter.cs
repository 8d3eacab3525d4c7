/*
 * Holds one parameter's name, id, TDS column type description and output flag as read-only values,
 * set once by the constructor.
 */
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;

namespace Draritix.UniversalSQL.Server.DataModel.Catalog;

/// <summary>
/// One parameter lexically visible in <c>sys.parameters</c>.
/// </summary>
public sealed class CatalogParameter
{
	public CatalogParameter(
		string name,
		int parameterId,
		ColumnTypeInfo typeInfo,
		bool isOutput)
	{
		Name        = name;
		ParameterId = parameterId;
		TypeInfo    = typeInfo;
		IsOutput    = isOutput;
	}

	public string Name { get; }
	public int ParameterId { get; }
	public ColumnTypeInfo TypeInfo { get; }
	public bool IsOutput { get; }
}
