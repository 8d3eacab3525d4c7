using System.Net.Http;
using System.Text.Json;

using Microsoft.Extensions.ObjectPool;
using Microsoft.OData.Edm;

using Draritix.Data.Providers.OData;
using System.Linq;

namespace Draritix.Data.Providers.Rdw;

/// <summary>
/// Provides (ideally) query functionality for the open data of the RDW (Rijksdienst Wegverkeer).
/// See https://opendata.rdw.nl/
/// </summary>
public sealed partial class RdwNlProvider : Draritix.Data.Providers.OData.ODataV4ProviderBase
{
  #region Private Constant and Readonly Fields


  /// <summary>
  /// The names described the same informantion as in RDW.
  /// </summary>
  private const string ProviderShortName = "RDW";

  /// <summary>
  /// An explicit dataset-side foreign key: the licence plate ("kenteken") is the RDW description of a unique vehicle identification. The key is the same in both sampled datasets.
  /// 
  /// Note: This modeling choice does not mean that the data provider designed the database model this way.
  /// </summary>
  private const string LicencePlateForeignKeyJustification = "Follows from the licence plate (kenteken), which RDW describes as making a vehicle unique and identifiable; held in every sampled row of the datasets on 2026-10-31, but RDW does not state this relation for this dataset.";

  /// <summary>
  /// An explicit dataset-side composite foreign key: the type approval consists of a number, variant, version and revision. Held in every sampled row of all sampled datasets.
  /// 
  /// Note: This modeling choice does not mean that the data provider designed the database model this way.
  /// </summary>
  private const string TypeApprovalForeignKeyJustification = "Follows from the names of the columns (type approval number, variant, version and revision) and held in every sampled row on 2026-10-31; RDW does not state this relation.";

  /// <summary>
  /// An explicit dataset-side composite reference: the area identified by a manager and an area code. Held in every sampled row of the datasets.
  /// 
  /// Note: This modeling choice does not mean that the data provider designed the database model this way.
  /// </summary>
  private const string AreaReferenceJustification = "Follows from the names of the columns (area manager and area) and held in every sampled row on 2026-10-31; RDW does not state this relation. An area is identified by its manager and its own code together.";

  /// <summary>
  /// An explicit dataset-side composite foreign key. Held in every sampled row of the datasets.
  /// 
  /// Note: This modeling choice does not mean that the data provider designed the database model this way.
  /// </summary>
  private const string ColumnNameForeignKeyJustification = "Follows from the names of the columns and held in every sampled row on 2026-10-31; RDW does not state this relation.";

  /// <summary>
  /// The denomination of the provider for statistical purposes.
  /// </summary>
  private const string StatisticsProviderName = "RDW";

  /// <summary>
  /// Default page size.
  /// </summary>
  private const int DefaultPageSize = 1000;

  /// <summary>
  /// Default app token of the provider.
  /// </summary>
  private const string DefaultAppToken = "YOUR_APP_TOKEN";


  #endregion Private Constant and Readonly Fields

  #region Private Fields

  /// <summary>
  /// Per-instance app token, kept apart from the constant DefaultAppToken. It has no initializer
  /// and is not readonly, so it stays null until something assigns it and can be replaced after
  /// construction. Code that reads it must handle null itself, because nothing here makes it fall
  /// back to DefaultAppToken.
  /// </summary>
  private string appToken;


  #endregion Private Fields

  #region Private Constant Fields


  /// <summary>
  /// Name of the key column in the social-data portal.
  /// </summary>
  private const string KeyColumnName = "Kenteken";

  /// <summary>
  /// Name of the response header with the request identifier.
  /// </summary>
  private const string RequestIdHeaderName = "X-Socrata-RequestId";


  #endregion Private Constant Fields
}
