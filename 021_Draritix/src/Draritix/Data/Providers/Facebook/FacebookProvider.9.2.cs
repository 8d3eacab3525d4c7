/*
 * Builds column metadata for nested Facebook Graph objects (albums, events, places and a generic
 * entity with id, name and description) by registering one typed, described column per field for a
 * given schema and table. Each Refresh method passes the same context arguments unchanged to
 * Reflect, adding a field name, a type name and a description, while the caller's prefix keeps
 * nested fields apart. When reflectReferences is set, the album, event and place methods descend
 * into related objects. They extend the prefix with the relation name and call the matching
 * Refresh method with reflectReferences false. Related objects are therefore expanded only one
 * level below the object that asked for them.
 */
using Draritix.Basics;
using Draritix.Data.Providers;
using Draritix.Data.Providers.OData;
using Draritix.Data.Interfaces;

namespace Draritix.Data.Providers.Facebook
{
  public partial class FacebookProvider : ODataWithOAuthProvider
  {
  #region Reflection

    /// <summary>
    /// Declares the album's scalar fields first and then, if requested, its related objects. The
    /// prefix places every column under the album's position in the enclosing row, and
    /// reflectMembers is handed straight to each Reflect call without being inspected here.
    /// </summary>
    private void RefreshAlbum(
      GlobalState registration
      , ExecutionOptions executionOptions
      , SqlExecutionStep parsingProcessor
      , DataContainerMetadata metadata
      , string archiveConnectionName
      , string schemaName
      , string tableName
      , string prefix
      , bool reflectMembers
      , bool reflectReferences
      )
    {
      // The id is declared with an explicit column name and type. RefreshEvent and RefreshPlace
      // instead use the shorter Reflect overload for their id, so a change to how ids are declared
      // must be made in both styles.
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "id", "string", true, prefix, "The album ID.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "can_upload", "boolean", true, prefix, "Whether the viewer can upload photos to this album.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "count", "int32", true, prefix, "The approximate number of photos in the album. This is not necessarily an exact count.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "created_time", "datetime", true, prefix, "The time the album was initially created.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "description", "string", true, prefix, "The description of the album.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "link", "string", true, prefix, "A link to this album on Facebook.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "location", "string", true, prefix, "The textual location of the album.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "name", "string", true, prefix, "The title of the album.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "privacy", "string", true, prefix, "The privacy settings for the album.", reflectMembers);
      // The allowed values are listed only in the description text; the column itself is a plain
      // string and nothing here restricts what it holds.
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "type", "string", true, prefix, "The type of the album: app, cover, profile, mobile, wall, normal, album.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "updated_time", "datetime", true, prefix, "The last time the album was updated.", reflectMembers);

      // Every nested call below passes reflectReferences false, so the related objects' own
      // references are not expanded. This bounds the recursion even though, for example,
      // RefreshEvent refers back to photos through its own cover_photo.
      if (reflectReferences)
      {
        // AddName combines the current prefix with the relation name, so the photo's columns land
        // under cover_photo instead of colliding with the album's own id or name columns.
        RefreshPhoto(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, AddName(prefix, "cover_photo"), true, false);
        RefreshEvent(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, AddName(prefix, "event"), true, false);
        // The from field can be a user or a page, so it goes through the combined method, which
        // takes one more trailing flag than the other Refresh methods.
        RefreshUserOrPage(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, AddName(prefix, "from"), true, false, true);
        // An album's place is reflected with RefreshPage, whereas an event's place goes through
        // RefreshPlace. The two places therefore produce different sets of columns.
        RefreshPage(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, AddName(prefix, "place"), true, false);
      }
    }

    /// <summary>
    /// Registers event columns under the given prefix, following the same pattern as RefreshAlbum:
    /// scalar fields first, then up to three related objects when reflectReferences is set.
    /// </summary>
    private void RefreshEvent(GlobalState registration
      , ExecutionOptions executionOptions
      , SqlExecutionStep parsingProcessor
      , DataContainerMetadata metadata
      , string archiveConnectionName
      , string schemaName
      , string tableName
      , string prefix
      , bool reflectMembers
      , bool reflectReferences
      )
    {
      // This overload takes the prefix and a description but no column name or type, so the id
      // column's name and type are decided inside that overload rather than here.
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, prefix, "The event ID.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "attending_count", "int32", true, prefix, "Number of people attending the event.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "can_guests_invite", "boolean", true, prefix, "Can guests invite friends. Requires an access token of an Admin of the Event.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "category", "string", true, prefix, "The category of the event.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "declined_count", "int32", true, prefix, "Number of people who declined the event.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "description", "string", true, prefix, "Long-form description.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "discount_code_enabled", "boolean", true, prefix, "Is discount code enabled for this event.", reflectMembers);
      // end_time, start_time, scheduled_publish_time and ticket_uri_start_sales_time are declared
      // as string, while updated_time is declared as datetime. Changing one of these type names
      // changes the column type that the metadata reports for it.
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "end_time", "string", true, prefix, "End time, if one has been set.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "guest_list_enabled", "boolean", true, prefix, "Can see guest list. Requires an access token of an Admin of the Event.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "interested_count", "int32", true, prefix, "Number of people interested in the event.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "is_canceled", "boolean", true, prefix, "Whether or not the event has been marked as canceled.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "is_draft", "boolean", true, prefix, "Whether the event is in draft mode or published. Requires an access token of an Admin of the Event.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "is_page_owned", "boolean", true, prefix, "Whether the event is created by page or not.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "maybe_count", "int32", true, prefix, "Number of people who may be going to the event.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "name", "string", true, prefix, "Event name.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "noreply_count", "int32", true, prefix, "Number of people who did not reply to the event.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "scheduled_publish_time", "string", true, prefix, "Time when event is scheduled to be published.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "start_time", "string", true, prefix, "Start time.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "ticket_uri", "string", true, prefix, "The link users can visit to buy a ticket to this event.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "ticket_uri_start_sales_time", "string", true, prefix, "Time when tickets go on sale.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "ticketing_privacy_uri", "string", true, prefix, "URI to seller's privacy policy for ticket purchases.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "ticketing_terms_uri", "string", true, prefix, "URI to seller's terms of service for ticket purchases.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "timezone", "string", true, prefix, "Timezone.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "type", "string", true, prefix, "The type of the event: private, public, group, community.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "updated_time", "datetime", true, prefix, "Last update time (ISO 8601 formatted).", reflectMembers);

      // When an event is reached as a related object, for example as an album's event, it is
      // called with reflectReferences false. In that case none of these three blocks of columns
      // appear.
      if (reflectReferences)
      {
        RefreshPhoto(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, AddName(prefix, "cover_photo"), true, false);
        // The parent group's fields come from RefreshGroup with references off, so only that
        // group's own members are added under the parent_group prefix.
        RefreshGroup(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, AddName(prefix, "parent_group"), true, false);
        // RefreshPlace is called with reflectReferences false, so an event's place gets its id,
        // name and rating columns but no nested location columns.
        RefreshPlace(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, AddName(prefix, "place"), true, false);
      }
    }

    /// <summary>
    /// Registers the place's id, name and rating, plus the location columns when references are
    /// requested. It is the smallest of the object types reflected here that still has a nested
    /// reference.
    /// </summary>
    private void RefreshPlace(GlobalState registration
      , ExecutionOptions executionOptions
      , SqlExecutionStep parsingProcessor
      , DataContainerMetadata metadata
      , string archiveConnectionName
      , string schemaName
      , string tableName
      , string prefix
      , bool reflectMembers
      , bool reflectReferences
      )
    {
      // As in RefreshEvent, the id uses the overload without an explicit column name or type.
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, prefix, "The place ID.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "name", "string", true, prefix, "Name.", reflectMembers);
      // Declared as double. According to its description, a value of 0 stands for too little data
      // rather than a zero-star rating, so code that sums or averages this column needs to treat 0
      // separately.
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "overall_rating", "double", true, prefix, "Overall Rating of Place, on a 5-star scale. 0 means not enough data to get a combined rating.", reflectMembers);

      if (reflectReferences)
      {
        // Location columns only appear when a place is reflected at the top of a request. Any
        // place reached through RefreshEvent is called with references off, so this branch is
        // skipped there.
        RefreshLocation(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, AddName(prefix, "location"), true, false);
      }
    }

    /// <summary>
    /// Registers three string columns (id, name and description) under the prefix. It reflects no
    /// related objects, so it can serve any Graph object whose useful shape is just those three
    /// fields.
    /// </summary>
    private void RefreshNamedEntity(GlobalState registration
      , ExecutionOptions executionOptions
      , SqlExecutionStep parsingProcessor
      , DataContainerMetadata metadata
      , string archiveConnectionName
      , string schemaName
      , string tableName
      , string prefix
      , bool reflectMembers
      , bool reflectReferences
      )
    {
      // Unlike RefreshEvent and RefreshPlace, the id here is declared with an explicit column name
      // and string type, in the same way as in RefreshAlbum.
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "id", "string", true, prefix, "The ID.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "name", "string", true, prefix, "Name.", reflectMembers);
      Reflect(registration, executionOptions, parsingProcessor, metadata, archiveConnectionName, schemaName, tableName, "description", "string", true, prefix, "Description.", reflectMembers);
    }
  #endregion Reflection
  }
}
