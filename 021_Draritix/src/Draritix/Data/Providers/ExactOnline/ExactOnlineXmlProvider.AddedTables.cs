using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

// Members of the XML provider's added application tables (ExactOnlineXmlProvider.AddedTableData.cs) that no file declares,
// written from their callers: the select columns of its reads of the XML tables and the division code column that
// they read and filter on. The column lists of the time transactions and project planning lines (with their
// employment organizations) are in no file: declared absent, as empty lists, so those tables read no columns.
public partial class ExactOnlineXmlProvider
{
  private DatabaseColumn partitionCodeColumnRaw;
  private DatabaseColumn partitionCodeColumnAliased;

  /// <summary>
  /// The division code column of the XML tables (DIVISION_CODE), as the rows read give it.
  /// </summary>
  private DatabaseColumn _partitionCodeColumnRaw
    => partitionCodeColumnRaw ??= new DatabaseColumn(GlobalState.ForProperty(nameof(_partitionCodeColumnRaw)), null, "DIVISION_CODE", "string", "varchar2");

  /// <summary>
  /// The division code under the name of the tables' division parameter (division).
  /// </summary>
  private DatabaseColumn _partitionCodeColumnAliased
    => partitionCodeColumnAliased ??= new DatabaseColumn(GlobalState.ForProperty(nameof(_partitionCodeColumnAliased)), null, "division", "string", "varchar2");

  /// <summary>Columns of the time transactions: in no file.</summary>
  private static readonly string[] _timeTransactionColumns = [];

  /// <summary>Columns of the employment organizations of the time transactions: in no file.</summary>
  private static readonly string[] _timeTransactionEmploymentOrganizationColumns = [];

  /// <summary>Columns of the project planning lines: in no file.</summary>
  private static readonly string[] _projectPlanningLineColumns = [];

  /// <summary>Columns of the employment organizations of the project planning lines: in no file.</summary>
  private static readonly string[] _projectPlanningEmploymentOrganizationColumns = [];

  /// <summary>
  /// The GL accounts of the classifications (scheme, classification, account code, name and balance side): the XML
  /// tables and columns they are read from are in no file (the XSD eexact_xsd is empty), so the read fails.
  /// </summary>
  private ResultSet FetchGLClassificationAccounts(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string partitionCode)
    => throw new DraritixSystemException(owner, executionOptions, "itgenerr103", $"Could not fetch the GL accounts of the classifications of division {partitionCode}: the XML tables they are read from are in no file.");

  /// <summary>
  /// The classifications of the schemes (scheme, code, description, depth and parent code): the XML tables and columns
  /// they are read from are in no file (the XSD eexact_xsd is empty), so the read fails.
  /// </summary>
  private ResultSet FetchGLClassificationMembers(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string partitionCode)
    => throw new DraritixSystemException(owner, executionOptions, "itgenerr103", $"Could not fetch the classifications of division {partitionCode}: the XML tables they are read from are in no file.");

  /// <summary>
  /// Reads the named table in the first active division of each customer of the signed-in user, the customers side by
  /// side, and adds the rows to the list.
  /// </summary>
  private void RetrieveFirstActiveDivisionCustomersDataParallel(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string tableName, List<ISparseArray> dataList)
  {
    var customers = GetConnectionState().Customers;

    if (customers == null)
    {
      return;
    }

    List<Discretion2.CustomerAdministration> customersWithActiveDivision;

    lock (customers)
    {
      customersWithActiveDivision = customers.Values.Where(customer => customer.FirstActive.HasValue).ToList();
    }

    Parallel.ForEach(
      customersWithActiveDivision,
      customer =>
      {
        var divisionExecutionOptions =
          new ExecutionOptions(executionOptions, nameof(RetrieveFirstActiveDivisionCustomersDataParallel))
          {
            Partitions = new[] { customer.FirstActive.Value.ToString() },
            ForcePartitionsOutOfContext = true
          };

        var (status, resultSet, _) = Fetch(owner, divisionExecutionOptions, sqlExecutionStep, new DynamicEntityFieldCollection(tableName), new QueryObject(), null, false, false, 0, false);

        if (!status.IsSuccessState() || resultSet?.Data == null)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenerr103", $"Could not fetch '{tableName}' of division {customer.FirstActive}. Invalid result status '{status}'.");
        }

        dataList.AddRangeLocked(owner, executionOptions, resultSet.Data);
      });
  }

  /// <summary>
  /// Adds a text column of the given name at the next position of the select list.
  /// </summary>
  private void AddSelectColumn(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumnList selectColumns, string name, bool nullable = false)
  {
    selectColumns.Add(new DatabaseColumn(owner, executionOptions, name, "string", "varchar2", nullable, position: selectColumns.Count));
  }

  /// <summary>
  /// Absent: the translation of a default filter of an XML table into the filter of the XML download
  /// URL, which no file holds. The XML tables come from the empty resource eexact_xsd, so no table
  /// has default filters; were there one, the read is refused rather than sent without its filter.
  /// </summary>
  private string ConvertOdataFilterToDiracFilter(GlobalState owner, ExecutionOptions executionOptions, string name, string value, out bool isDivisionFilter)
    => throw new DraritixSystemException(owner, executionOptions, "itgenexl372", $"The default filter '{name}' of an Exact Online XML table cannot be translated: the translation is in no file.");

  /// <summary>
  /// Absent: the text of a table function parameter value in the XML download URL, which no file
  /// holds. As with the default filters, the read is refused rather than sent without the value.
  /// </summary>
  private string ConvertParameterValueToUrlFilterValue(GlobalState owner, ExecutionOptions executionOptions, object value, string dotnetDataType, int length, TextPadding textPadding)
    => throw new DraritixSystemException(owner, executionOptions, "itgenexl373", $"A parameter value of type '{dotnetDataType}' cannot be put in an Exact Online XML download URL: the conversion is in no file.");

  /// <summary>
  /// Absent: the divisions of an XML read determined through the REST provider, which no file holds.
  /// Null, so ConstructServiceRequests falls back to the selected partitions and then to all
  /// system divisions, as it does when the REST lookup finds none.
  /// </summary>
  private List<string> DetermineDivisionCodesWithRest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlObjectDefinition xmlObjectDefinition, QueryObject queryObject)
    => null;

  /// <summary>
  /// Absent: the columns of the source entities that the composed time transaction tables leave out
  /// (ExactOnlineXmlProvider.AddedTableFields.cs), which no file lists.
  /// </summary>
  private static readonly string[] _initialTimeTransactionIgnoreFields = null;

  /// <inheritdoc cref="_initialTimeTransactionIgnoreFields"/>
  private static readonly string[] _fieldsEmploymentOrganization = null;

  /// <inheritdoc cref="_initialTimeTransactionIgnoreFields"/>
  private static readonly string[] _fieldsProjectPlanningLine = null;

  /// <inheritdoc cref="_initialTimeTransactionIgnoreFields"/>
  private static readonly string[] _fieldsProjectPlanningEmploymentOrganization = null;

  /// <summary>
  /// Absent: the copying of a source entity's columns into a composed time transaction table, which no
  /// file holds. The source entities are XML tables of the empty resource eexact_xsd, so the lookups
  /// before it already refuse (itgenexl215 to 218); were they found, the composed table is refused here.
  /// </summary>
  private void PatchIncorrectTimeTransactionFields(GlobalState owner, ExecutionOptions executionOptions, XmlDatabaseColumnDefinitionCollection result, XmlDatabaseColumnDefinitionCollection fields, string[] fieldNames, ref int idCounter)
    => throw new DraritixSystemException(owner, executionOptions, "itgenexl374", "The columns of a composed Exact Online time transaction table cannot be determined: their copying is in no file.");

  /// <summary>
  /// Absent: the name of the parameter that carries the XML import options, which no file names.
  /// A null name finds no parameter, so no import options are sent with an upload.
  /// </summary>
  private const string IMPORT_PARAMETERS_COLUMN_NAME = null;

  /// <summary>
  /// Absent: the provider's memory cache of result sets, which no file declares. There is none, so an
  /// upload purges nothing.
  /// </summary>
  private IResultSetMemoryCache ResultSetMemoryCache => null;

  /// <summary>
  /// The purge PostXmlUpload calls on the result set memory cache, written from that call.
  /// </summary>
  private interface IResultSetMemoryCache
  {
    void Purge(GlobalState owner, ExecutionOptions executionOptions, bool purgeAll);
  }

  /// <summary>
  /// Absent: the session change tracking AddUpdateSessionRow records a changed row in, which no file
  /// declares. Written from that call; nothing is recorded.
  /// </summary>
  private void AddSessionRowChanged(string tableName, string partitionCode, DateTime callFinished, double backendExecutionTimeMs, string uniqueKey, object value1, object value2, object value3, object value4, object value5, string firstColumnName, string firstColumnOriginalValue, string firstColumnNewValue, string updateSql, bool isSuccess, string error)
  {
  }
}

/// <summary>
/// Adding to a list that other threads fill too (the rows of the XML provider's added application tables), declared
/// by no file; written from its callers.
/// </summary>
internal static class ExactOnlineListExtensions
{
  /// <summary>
  /// The text in pieces of at most the given length, in order (a long payload added to an exception's data).
  /// </summary>
  internal static IEnumerable<string> SplitPer(this string text, int length)
  {
    for (int start = 0; start < text.Length; start += length)
    {
      yield return text.Substring(start, Math.Min(length, text.Length - start));
    }
  }

  /// <summary>
  /// Adds the items to the list under a lock on the list.
  /// </summary>
  internal static void AddRangeLocked<T>(this List<T> list, GlobalState owner, ExecutionOptions executionOptions, IEnumerable<T> items)
  {
    lock (list)
    {
      list.AddRange(items);
    }
  }

  /// <summary>
  /// The ancestors of the row whose key column holds the start key, nearest first: each is the row of the rows given whose
  /// key column holds the parent column of the one before (case-insensitive texts); a key met twice ends the walk.
  /// The result set gives the positions of the named columns.
  /// </summary>
  internal static IEnumerable<ISparseArray> TraverseByParentChildRelationship(this ResultSet resultSet, GlobalState owner, ExecutionOptions executionOptions, string keyColumnName, string parentColumnName, string followColumnName, object startKey, IEnumerable<ISparseArray> rows)
  {
    int keyPosition = resultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, keyColumnName);
    int parentPosition = resultSet.Fields.GetPositionByColumnNameSafe(owner, executionOptions, followColumnName ?? parentColumnName);
    var rowList = rows.ToList();
    var visited = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    var current = rowList.FirstOrDefault(row => string.Equals(row[keyPosition] as string, startKey as string, StringComparison.OrdinalIgnoreCase));

    while (current != null && visited.Add(current[keyPosition] as string ?? string.Empty))
    {
      var parentKey = current[parentPosition] as string;

      current = string.IsNullOrEmpty(parentKey)
        ? null
        : rowList.FirstOrDefault(row => string.Equals(row[keyPosition] as string, parentKey, StringComparison.OrdinalIgnoreCase));

      if (current != null)
      {
        yield return current;
      }
    }
  }
}

/// <summary>
/// A customer of the signed-in user as the row of the table AllAdministrationCustomers (ExactOnlineXmlProvider.AddedTableData.cs),
/// in the order of its columns (ExactOnlineXmlProvider.AddedTableFields.cs): ID, CODE, NAME, DIVISION_CNT, DIVISION_CNT_INACTIVE,
/// DIVISION_CNT_ACTIVE, DIVISION_CNT_ARCHIVED, DIVISION_CNT_MAIN, DIVISION_FIRST_CODE, DIVISION_FIRST_DESCRIPTION,
/// DIVISION_FIRST_INACTIVE, DIVISION_FIRST_ACTIVE, DIVISION_FIRST_ARCHIVED. Declared by no file; written from its callers.
/// </summary>
internal static class CustomerAdministrationColumns
{
  internal static object Column0(this Discretion2.CustomerAdministration customer) => customer.Id;
  internal static object Column1(this Discretion2.CustomerAdministration customer) => customer.Code;
  internal static object Column2(this Discretion2.CustomerAdministration customer) => customer.Name;
  internal static object Column3(this Discretion2.CustomerAdministration customer) => customer.DivisionCount;
  internal static object Column4(this Discretion2.CustomerAdministration customer) => customer.InactiveCount;
  internal static object Column5(this Discretion2.CustomerAdministration customer) => customer.ActiveCount;
  internal static object Column6(this Discretion2.CustomerAdministration customer) => customer.ArchivedCount;
  internal static object Column7(this Discretion2.CustomerAdministration customer) => customer.TotalCount;
  internal static object Column8(this Discretion2.CustomerAdministration customer) => customer.FirstDivisionNumber;
  internal static object Column9(this Discretion2.CustomerAdministration customer) => customer.FirstDivisionName;
  internal static object Column10(this Discretion2.CustomerAdministration customer) => customer.FirstInactive;
  internal static object Column11(this Discretion2.CustomerAdministration customer) => customer.FirstActive;
  internal static object Column12(this Discretion2.CustomerAdministration customer) => customer.FirstArchived;
}

/// <summary>
/// The last part of a column's source path, as the XML upload sorts its fields by it (ExactOnlineXmlProvider.SendInsertUpdate.cs),
/// declared by no file: written from that caller.
/// </summary>
internal static class ExactOnlineSourcePathExtensions
{
  /// <summary>
  /// The text after the last '/' of the source path, the whole path when it holds none; null for null.
  /// "Account/Address/@type" gives "@type".
  /// </summary>
  internal static string GetLastSourceKeyPart(this string sourcePath)
    => sourcePath?.Substring(sourcePath.LastIndexOf('/') + 1);
}
