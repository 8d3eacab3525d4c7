using System;
using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Text;
using System.Xml.XPath;

using Draritix.Basics;
using Draritix.Data.OData;
using Draritix.Data.Providers.Query;
using Draritix.Http;
using Draritix.Query;
using Draritix.SqlDataType;
using Draritix.SqlDataType.ADonet;
using Draritix.Util;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.OData {
/// <summary>
///   Meta information about a view.
///
///   Note the definition is specific for the URI; due to query criteria they can change after each query.
/// </summary>
public class ODataObjectDefinition : ObjectDefinition {
  /// <summary>
  ///   Data service metadata URL.
  /// </summary>
  public string MetadataUrl {
    get; private set;
  }

  /// <summary>
  ///   Service URL to query for records.
  /// </summary>
  public string ServiceUrlForSelect {
    get; private set;
  }

  /// <summary>
  ///   Service URL to insert records.
  /// </summary>
  public string ServiceUrlForInsert {
    get; private set;
  }

  /// <summary>
  ///   Service URL to update records.
  /// </summary>
  public string ServiceUrlForUpdate {
    get; private set;
  }

  /// <summary>
  ///   Service URL to remove records.
  /// </summary>
  public string ServiceUrlForDelete {
    get;
    private set;
  }

  /// <summary>
  ///   Contains the fields that can be filtered server side using parameters.
  /// </summary>
  public ServerSideFilters ServerSideFilterFields {
    get; private set;
  }

  /// <summary>
  /// Default filter values.
  /// </summary>
  public Dictionary<string, string> DefaultFilters {
    get; private set;
  }

  /// <summary>
  /// Method for field selection.
  /// </summary>
  public ODataFieldSelectionMethod FieldSelectionMethod {
    get; private set;
  }

  /// <summary>
  /// Unlike the private setters above, this can be changed from anywhere in the assembly after
  /// construction.
  /// </summary>
  public string BasePath {
    get;
    internal set;
  }

  /// <summary>
  ///   Whether the OData Batch feature supporting inserts.
  /// </summary>
  public bool SupportsBatchInsert {
    get; private set;
  }

  /// <summary>
  ///   Whether the OData feature supporting filters is available for this object.
  /// </summary>
  public bool SupportsFiltering {
    get; private set;
  }

  /// <summary>
  ///   Echo of value provided during construction.
  /// </summary>
  public bool? ServiceReturnsXml {
    // There is no setter, so the value cannot change after construction.
    get;
  }

  /// <summary>
  /// HTTP method used for SELECT.
  /// </summary>
  public string HttpMethodForSelect {
    // Settable from within the assembly, so it can differ between queries on the same definition.
    get; internal set;
  }

  /// <summary>
  /// Treat an array as a single value?
  /// </summary>
  public bool TreatArrayResponseAsSingleRow {
    get;
    internal set;
  }

  /// <summary>
  /// The request body for PUT/POST/PATCH.
  /// </summary>
  public byte[] RequestBodyForSelect {
    get;
    internal set;
  }

  /// <summary>
  /// The request body content-type for PUT/POST/PATCH.
  /// </summary>
  public string RequestContentTypeForSelect {
    get;
    internal set;
  }

  /// <summary>
  /// The request headers for PUT/POST/PATCH.
  /// </summary>
  public Dictionary<string, string> RequestHeadersForSelect {
    get;
    internal set;
  }

  /// <summary>
  ///   Single line with description and return type of object.
  /// </summary>
  public override string ToolTipText() {
    // Without server-side filter fields the tooltip is just the base text; otherwise the base text
    // is followed by a list of the filterable columns.
    if (ServerSideFilterFields != null) {
      StringBuilder sb = new StringBuilder(base.ToolTipText());

      sb.AppendSeparated((StringBuilder)null, Environment.NewLine);
      sb.AppendSeparated((StringBuilder)null, Environment.NewLine);
      // The "{res:...}" tokens are appended as literal text here; nothing in this method replaces
      // them.
      sb.Append("{res:fenladex_additional_where_clause_columns_supported}");
      sb.Append("{res:fenladex_colon_as_separator}");

      // The list uses a fixed CR LF, not Environment.NewLine. The same "\r\n- " string is passed
      // to GetDocumentation below, and this line puts it before the first column as well.
      sb.Append("\r\n- ");
      sb.Append(
                ServerSideFilterFields.GetDocumentation("\r\n- ")
               );

      return sb.ToString();
    } else {
      return base.ToolTipText();
    }
  }
}
}
