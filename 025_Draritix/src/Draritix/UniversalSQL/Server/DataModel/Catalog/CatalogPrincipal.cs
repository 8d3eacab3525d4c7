/*
 * Describes one database principal as values set once in the constructor. It also supplies a
 * shared fixed list of five built-in principals with ids 0 to 4. IsRole derives role status from
 * the type code alone, so among the fixed entries only "public" (type "R") counts as a role.
 */
using System.Collections.Generic;

namespace Draritix.UniversalSQL.Server.DataModel.Catalog;

/// <summary>
/// One database principal.
/// </summary>
public sealed class CatalogPrincipal
{
	/// <summary>
	/// Values are stored as passed, with no checks. The sid array is kept by reference, so a caller
	/// who changes it later changes this principal too.
	/// </summary>
	public CatalogPrincipal(
		string name,
		int principalId,
		string type,
		string typeDescription,
		string defaultSchemaName,
		int? owningPrincipalId,
		byte[] sid,
		int authenticationType,
		string authenticationTypeDescription)
	{
		Name                        = name;
		PrincipalId                 = principalId;
		Type                        = type;
		TypeDescription             = typeDescription;
		DefaultSchemaName           = defaultSchemaName;
		OwningPrincipalId           = owningPrincipalId;
		Sid                         = sid;
		AuthenticationType          = authenticationType;
		AuthenticationTypeDescription = authenticationTypeDescription;
	}

	/// <summary>
	/// Gets the principals standard known to SQL Server.
	/// </summary>
	public static IReadOnlyList<CatalogPrincipal> Fixed { get; } =
		new ReadOnlyArray<CatalogPrincipal>(new[]
		{
			new CatalogPrincipal("public", 0, "R", "DATABASE_ROLE", null, 1, null, 0, "NONE"),
			new CatalogPrincipal(
				"dbo",
				1,
				"S",
				"SQL_USER",
				"dbo",
				null,
				new byte[] { 1 },
				1,
				"INSTANCE"),
			new CatalogPrincipal("guest", 2, "S", "SQL_USER", "guest", null, new byte[1], 0, "NONE"),
			new CatalogPrincipal("INFORMATION_SCHEMA", 3, "S", "SQL_USER", null, null, null, 0, "NONE"),
			new CatalogPrincipal("sys", 4, "S", "SQL_USER", null, null, null, 0, "NONE")
		});

	public string Name { get; }
	public int PrincipalId { get; }
	public string Type { get; }
	public string TypeDescription { get; }
	public string DefaultSchemaName { get; }
	/// <summary>
	/// Null when no owner id is given. Among the fixed principals only "public" sets it, to 1,
	/// which is the id of "dbo" in that list.
	/// </summary>
	public int? OwningPrincipalId { get; }
	public byte[] Sid { get; }
	public int AuthenticationType { get; }
	public string AuthenticationTypeDescription { get; }

	public bool IsRole =>
		Type == "R";
}
