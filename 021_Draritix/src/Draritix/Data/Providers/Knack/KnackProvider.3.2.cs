/*
 * Builds virtual child tables that turn each Knack multiple-choice field into one row per chosen
 * value, for both application objects and scene views. Each builder derives a unique table name
 * and registers an OData entity. The entity's JSON path walks the field's raw array inside every
 * returned record. Two columns are then added: record_id, read from the enclosing record, and
 * value, read from the array element itself. The entity returned by AddODataEntity is passed
 * straight into both AddField calls, so the entity must be created before its columns. The short
 * AddField overload forwards to a fuller overload and fills the remaining slots with defaults.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Security.Cryptography;
using System.Text.Json;

using Draritix.Basics;

using Draritix.Data.Providers;
using Draritix.Data.Providers.AWSAdministration;
using Draritix.Data.Providers.AWSNitroTPM;
using Draritix.Data.Providers.AWSSystemsManager;
using Draritix.Data.Providers.Google;
using Draritix.Data.Providers.Google.Cloud;
using Draritix.Data.Providers.Google.Cloud.AI;
using Draritix.Data.Providers.Google.Cloud.Authentication;
using Draritix.Data.Providers.Google.Cloud.Data.Directory;
using Draritix.Data.Providers.Google.Cloud.Data.User;
using Draritix.Data.Providers.Google.Cloud.PubSublite;
using Draritix.Data.Providers.Knack;
using Draritix.Data.Providers.Knack.Applications;
using Draritix.Data.Providers.Microsoft;
using Draritix.Data.Providers.Microsoft.Graph;
using Draritix.Data.Providers.Microsoft.Graph.Beta;
using Draritix.Data.Providers.Office365AuditLogs;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.PoEditor;
using Draritix.Data.Providers.SalesforceBulkAPI2;
using Draritix.Data.Providers.SQLServer.ServerBacked;
using Draritix.Data.Providers.Teradata;
using Draritix.Data.Providers.Text;
using Draritix.Data.Providers.v0;
using Draritix.Data.Providers.v0.AzureDevOps;
using Draritix.Data.Providers.v0.AzureDevOps.GitAPI1;
using Draritix.Data.Providers.v0.ContentfulDelivery;
using Draritix.Data.Providers.v0.Freshdesk;
using Draritix.Data.Providers.v0.Google.Bulk;
using Draritix.Data.Providers.v0.Google.Sheets;
using Draritix.Data.Providers.v0.Google.StorageObjects;
using Draritix.Data.Providers.v0.Google.UserAccounts;
using Draritix.Data.Providers.v0.HPQualityCenter;
using Draritix.Data.Providers.v0.HTTP;
using Draritix.Data.Providers.v0.HTTP.DefaultValues;
using Draritix.Data.Providers.v0.HTTP.Json;
using Draritix.Data.Providers.v0.HTTP.Json.JPath;
using Draritix.Data.Providers.v0.HTTP.Text;
using Draritix.Data.Providers.v0.HTTP.Xml;
using Draritix.Data.Providers.v0.HTTP.Xml.XPath;
using Draritix.Data.Providers.v0.ImapIT;
using Draritix.Data.Providers.v0.LinkedIn;
using Draritix.Data.Providers.v0.Logs;
using Draritix.Data.Providers.v0.Media;
using Draritix.Data.Providers.v0.NetSuite;
using Draritix.Data.Providers.v0.PayPal;
using Draritix.Data.Providers.v0.Saasplaza;
using Draritix.Data.Providers.v0.Smtp;
using Draritix.Data.Providers.v0.SystemElements;
using Draritix.Data.Providers.v0.Twitter;
using Draritix.Data.Providers.v0.Web;
using Draritix.Data.Providers.v0.Xero;
using Draritix.Data.Providers.v0.YouTrack;
using Draritix.Data.Providers.v0.Zendesk;
using Draritix.Persistence;

using LinqExpression = System.Linq.Expressions.Expression;
using LinqExpressions = System.Linq.Expressions;

using Microsoft.OData.UriParser;

using NSwag;


namespace Draritix.Data.Providers.Knack;

/// <summary>
/// Provides information about a Knack SQL Provider.
/// </summary>
public partial class KnackProvider : ODataProvider
{
  /// <summary>
  /// Adds virtual multiple choice fields to the database.
  /// </summary>
  private void AddApplicationVirtualMultipleChoiceField(
    GlobalState                        owner,
    ExecutionOptions                   selectOptions,
    SqlExecutionStep                   sqlExecutionStep,
    DataContainerMetadata              dataContainerMetadata,
    string                             schemaName,
    string                             domainKey,
    HashSet<string>                    usedNames,
    Draritix.Data.Providers.Knack.Applications.Object apiObject,
    Field                              field
  )
  {
    // Joining the object and field names gives, for example, "Orders" + "Tags" = "OrdersTags"
    // before normalization.
    string objectName = apiObject.Name + field.Name;

    // usedNames is shared with the caller and passed in here so that the normalized name can be
    // checked against names already taken; the returned name replaces the raw one.
    objectName = DataUtility.NormalizeObjectName(owner, selectOptions, objectName, usedNames, "c");

    // The object key is placed in the records URI, so a key "object_1" gives
    // "/objects/object_1/records".
    string uniqueId              = apiObject.Key;
    // If Inflections is null, the null-conditional yields null and string concatenation treats it
    // as empty, so the label becomes "Multiple choices for ".
    string tableLabel            = "Multiple choices for " + apiObject.Inflections?.Plural;
    string tableDescription      = "Multiple choice for " + apiObject.Inflections?.Plural;
    string navigationResourceUri = "/objects/" + uniqueId + "/records";

    // The path "records[*].<key>_raw[*]" selects every element of the field's raw array in every
    // record, so a record with three choices yields three rows. record_id is named as the key
    // column, and the same records URI is passed in two argument positions.
    ODataObjectDefinition?  od =
      AddODataEntity(
        owner
      , selectOptions
      , sqlExecutionStep
      , dataContainerMetadata
      , schemaName
      , domainKey
      , objectName
      , "table"
      , tableLabel
      , navigationResourceUri,
      null,
      null,
      false
      , $"record_id"
      , ODataFieldSelectionMethod.NotRequired
      , null
      , null
      , null
      , null
      , null
      , "records[*]." + field.Key + "_raw[*]"
      , null
      , navigationResourceUri
      );

    // "::ancestor.id" reads id from the enclosing record rather than from the array element, which
    // links each choice row back to its record.
    AddField(
      owner
      , selectOptions
      , sqlExecutionStep
      , od
      , $"record_id"
      , "string"
      , false
      , null
      , "::ancestor.id"
    );

    // "::self" takes the array element itself as the column value, so each chosen option becomes
    // one string cell.
    AddField(
      owner
      , selectOptions
      , sqlExecutionStep
      , od
      , $"value"
      , "string"
      , false
      , null
      , "::self"
    );
  }

  /// <summary>
  /// Adds virtual multiple choice fields to the database.
  /// </summary>
  private void AddSceneVirtualMultipleChoiceField(
    GlobalState                        owner,
    ExecutionOptions                   selectOptions,
    SqlExecutionStep                   sqlExecutionStep,
    DataContainerMetadata              dataContainerMetadata,
    string                             schemaName,
    string                             domainKey,
    HashSet<string>                    usedNames,
    Scene                              scene,
    View                               view,
    Field                              field
  )
  {
    // Scene tables are built per view, so the view name rather than the object name is combined
    // with the field name.
    string objectName = view.Name + field.Name;

    objectName = DataUtility.NormalizeObjectName(owner, selectOptions, objectName, usedNames, "c");

    string viewKey = view.Key;
    string title = view.Label;

    // For scene "scene_1" and view "view_2", this gives "/pages/scene_1/views/view_2/records".
    string isopath = $"/pages/{scene.Key}/views/{viewKey}/records";

    // The entity has the same shape as the application variant, but its label is the view's label
    // and its records come from the view endpoint.
    ODataObjectDefinition? od =
        AddODataEntity(
          owner
        , selectOptions
        , sqlExecutionStep
        , dataContainerMetadata
        , schemaName
        , domainKey
        , objectName
        , "table"
        , title
        , isopath,
      null,
      null,
      false
        , $"record_id"
        , ODataFieldSelectionMethod.NotRequired
        , null
        , null
        , null
        , null
        , null
        , "records[*]." + field.Key + "_raw[*]"
        , null
        , isopath
        );

    // As for objects, record_id comes from the record that encloses each array element.
    AddField(
      owner
    , selectOptions
    , sqlExecutionStep
    , od
    , $"record_id"
    , "string"
    , false
    , null
    , "::ancestor.id"
    );

    // Each raw array element becomes the string value of one row.
    AddField(
    owner
    , selectOptions
    , sqlExecutionStep
    , od
    , $"value"
    , "string"
    , false
    , null
    , "::self"
    );
  }

  /// <summary>
  /// Adds a field.
  /// </summary>
  private void AddField(
    GlobalState                        owner,
    ExecutionOptions                   selectOptions,
    SqlExecutionStep                   sqlExecutionStep,
    ObjectDefinition                   objectDefinition,
    string                             fieldName,
    string                             edmDataType,
    bool                               mandatory,
    JsonGetValueDelegate?              fieldGetValueDelegate       = null,
    string                             jsonPath                    = null,
    string                             isopath                     = null,
    string                             jsonName                    = null,
    DataFormat?                        format                      = null,
    bool?                              allowFilter                 = null,
    string                             incomingName                = null,
    string                             label                       = null,
    string                             documentation               = null
  )
  {
    // Arguments are mapped into positional slots of the fuller overload, and their order differs
    // from this overload's parameters: jsonPath comes before isopath. allowFilter is passed to two
    // slots, and a fixed true and a trailing false are passed. When editing, keep each value in
    // its slot.
    AddField(
      owner
    , selectOptions
    , sqlExecutionStep
    , objectDefinition
    , fieldName
    , edmDataType
    , mandatory
    , null
    , null
    , null
    , jsonPath
    , format
    , null
    , isopath
    , fieldGetValueDelegate
    , true
    , null
    , jsonName
    , null
    , null
    , null
    , null
    , null
    , null
    , null
    , null
    , allowFilter
    , null
    , allowFilter
    , incomingName
    , label
    , documentation
    , null
    , false
    );
  }

}
