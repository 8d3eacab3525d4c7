using System;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data.Providers.Soap;

namespace Draritix.Data.Providers.Twinfield;

/// <summary>
/// The core of the Twinfield provider that no fragment holds, written from the fragments' calls.
/// </summary>
public partial class TwinfieldProvider
{
  public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

  public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

  public override int DiscoveryGroupSortingOrder => 3000;

  public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

  public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

  /// <summary>
  /// Place in the group; Twinfield's is in no file.
  /// </summary>
  public override int DiscoveryDatabaseSortingOrder => 0;

  /// <summary>
  /// Namespace of the Twinfield services (as GetNamespaceUrl answers it), bound to the prefix of its paths.
  /// </summary>
  protected override string NamespaceUrl => "http://www.twinfield.com/";

  public override string TopLevelDefaultNamespacePrefix => "tns";

  protected override IEnumerable<ServiceRequest> ConstructServiceRequests(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string dataTopic, string requestedTable, XmlObjectDefinition xmlObjectDefinition, QueryObject queryObject, XmlDatabaseColumnDefinitionCollection fields, string urlFilter, ParameterList parameters, ServerSideFilters serverSideFilters)
    => throw new NotImplementedException();

  /// <summary>
  /// Positions of the columns of the hierarchy tables: bound by their names (BindColumnPosition) and read by the rows
  /// (EnumerateNodes) under the names these give them.
  /// </summary>
  private sealed class HierarchyColumns
  {
    public int id, code, name, description, level, parent_id, parent_code, path, touched;

    public int I_IDENTIFICATIE => id;
    public int I_CODE => code;
    public int I_NAAM => name;
    public int I_OMSCHRIJVING => description;
    public int I_NIVEAU => level;
    public int I_PARENT_IDENTIFICATIE => parent_id;
    public int I_PARENT_CODE => parent_code;
    public int I_CODE_VOLLEDIG => path;
    public int I_AANGEPAST_OP => touched;
  }

  /// <summary>
  /// Positions of the columns of the rows of the accounts of a hierarchy: bound by their names (BindColumnPosition) and
  /// read by the rows (EnumerateHierarchyRows) under the names these give them.
  /// </summary>
  private sealed class HierarchyElementRowColumns
  {
    public int hierarchyelementid, type, code, balancetype, level, parent_id, parent_code, path;

    public int ID_ROOT => hierarchyelementid;
    public int ACCOUNT_TYPE => type;
    public int ACCOUNT_CODE => code;
    public int BALANCE_TYPE => balancetype;
    public int NODE_LEVEL => level;
    public int ID_PARENT => parent_id;
    public int CODE_PARENT => parent_code;
    public int NODE_PATH => path;
  }

  /// <summary>
  /// What a browse answer says of the rows to count: why the count is refused (Reason, set by GetRows; InvalidAnswer, as
  /// the count reads it).
  /// </summary>
  private sealed class BrowseRowSink
  {
    public string Reason { get; set; }

    public string InvalidAnswer => Reason;
  }

  /// <summary>
  /// The counts of a page of the finder: the rows the service states for all pages (TotalRowCount) and those of the page
  /// (ActualRowCount), set by ReadFinderResults and read by the paging under the names it gives them.
  /// </summary>
  private sealed class PageState
  {
    public long TotalRowCount { get; set; }

    public long ActualRowCount { get; set; }

    public long TotalReportedRowsForAllPages => TotalRowCount;

    public long TotalRowsInPage => ActualRowCount;
  }

  /// <summary>
  /// A call of a package procedure: the provider, the arguments and the procedure's name.
  /// </summary>
  private sealed class ProcedureInvocation(GlobalState owner, ExecutionOptions executionOptions, TwinfieldProvider provider, Dictionary<string, object> arguments, string procedureName)
  {
    public GlobalState Owner => owner;

    public ExecutionOptions ExecutionOptions => executionOptions;

    public TwinfieldProvider Provider => provider;

    public Dictionary<string, object> Arguments => arguments;

    public string ProcedureName => procedureName;
  }
}
