/*
 * Registers the schema of the Inspectlet provider with the query engine. The class derives from
 * JsonProviderFromHttpBase and exposes four tables (websites, sessions, session tags, session
 * pages) and three table functions that read one session, or its tags or pages, by session ID.
 * RegisterDataContainerMetadata runs the base registration first. For each entity it then calls
 * AddODataEntity, keeps the returned ObjectDefinition in a local, and passes that local to
 * AddField once per column. Sessions and SessionById get their columns from the shared
 * AddSessionFields, and every tags or pages entity is finished with RegisterSessionChildRows once
 * all of its columns have been added.
 */
using System;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data.Connectors;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Inspectlet
{
    /// <summary>
    ///   Provider for Inspectlet.
    /// </summary>
    public partial class InspectletProvider : JsonProviderFromHttpBase
    {
        /// <summary>
        /// Passed as the provider argument to each of the seven AddODataEntity calls below. It is
        /// internal, so other classes in the same assembly can use the same text without repeating
        /// the literal.
        /// </summary>
        internal const string ProviderName = "Inspectlet";
        /// <summary>
        /// Private constant holding the same text as ProviderName. Because both are const, the
        /// compiler folds this into the identical literal, so the two can never hold different
        /// values.
        /// </summary>
        private const string cProviderName = ProviderName;

        /// <summary>
        /// Name under which the websites table is registered. It is internal, so code elsewhere in
        /// the assembly can find the entity by this exact string.
        /// </summary>
        internal const string WebsitesEntityName = "Websites";

        /// <summary>
        /// Name of the sessions table. The tags and pages names below are registered against the
        /// same request path, "websites/{wid}/sessions", so all three tables are built from the
        /// same listing.
        /// </summary>
        internal const string SessionsEntityName = "Sessions";
        /// <summary>
        /// Name of the table with one row per tag. It has no key column of its own; the entity
        /// registration below passes null where the other tables pass a key name.
        /// </summary>
        internal const string SessionTagsEntityName = "SessionTags";
        /// <summary>
        /// Name of the table with one row per page view. Its key column is "rid", which is declared
        /// alongside a carried-over "sid".
        /// </summary>
        internal const string SessionPagesEntityName = "SessionPages";

        /// <summary>
        /// Entity name of the table function that returns one session. Unlike the table names
        /// above, the three function names are private to this class.
        /// </summary>
        private const string cFunctionSessionById = "SessionById";
        /// <summary>
        /// Entity name of the table function that returns the tags of one session. It is registered
        /// with the same single "sid" parameter and "{sid}" path segment as the other two
        /// functions.
        /// </summary>
        private const string cFunctionSessionTagsBySessionId = "SessionTagsBySessionId";
        /// <summary>
        /// Entity name of the table function that returns the page views of one session. Its key
        /// column is "rid", the same as the SessionPages table.
        /// </summary>
        private const string cFunctionSessionPagesBySessionId = "SessionPagesBySessionId";

        /// <summary>
        /// Same text as the "{wid}" segment in the session request paths below. Those paths spell
        /// the segment out literally, so changing this constant alone would not change them.
        /// </summary>
        internal const string WebsiteIdPlaceholder = "{wid}";

        /// <summary>
        /// List of tuples, each pairing two strings with an optional DateTime. There is no
        /// initializer, so the field is null until something assigns it.
        /// </summary>
        private List<(string, string, DateTime?)> cachedEntries;

        /// <summary>
        ///   Registers the meta data found in the <paramref name="dataContainerMetadata" />
        ///   container in the <paramref name="owner" />.
        /// </summary>
        /// <param name="owner">
        ///   Owner with all the components this provider instance's owner is registered to use.
        /// </param>
        /// <param name="executionOptions">
        ///   Generic execution options.
        /// </param>
        /// <param name="sqlExecutionStep">
        ///   Identifies the execution step within the query to track progress and for error tracking.
        /// </param>
        /// <param name="connection">
        ///   Connection to use to connect to an environment resource, or <c>null</c> if no connection
        ///   is used (for example for a file format provider).
        /// </param>
        /// <param name="dataContainerMetadata">
        ///   Container with the meta data.
        /// </param>
        protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep
                                                            , IConnection connection
                                                            , DataContainerMetadata dataContainerMetadata
                                                             )
        {
            // The base registration runs before anything else, with the same five arguments. Every
            // entity the provider adds is therefore added after whatever the base class registers
            // into the same container.
            base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

            // All seven entities below are placed under MainCatalog. It is read once here and
            // passed as the schema argument to each AddODataEntity call, so a change here moves
            // every table and function together.
            String tableSchema = MainCatalog;

            #region Websites

            // Registers the websites table as a "table" at the path "websites", with "wid" as its
            // key column. This call and the six below differ mainly in entity name, kind, resource
            // label, path, key column and parameter list. The flag after the two nulls that follow
            // the path is false only here; it is true for the six entities whose path contains
            // "{wid}". The returned definition is the target of the three AddField calls that
            // follow.
            ObjectDefinition websites = AddODataEntity(owner
                                                     , executionOptions
                                                     , sqlExecutionStep
                                                     , dataContainerMetadata
                                                     , tableSchema
                                                     , ProviderName
                                                     , WebsitesEntityName
                                                     , "table"

                                                     , "{res:fenladex_inspectlet_websites}" // Websites.
                                                     , "websites"
                                                     , null
                                                     , null
                                                     , false
                                                     , "wid"
                                                     , ODataFieldSelectionMethod.NotRequired
                                                     , null
                                                     , null
                                                     , null
                                                     , null
                                                     , null
                                                     , null
                                                     , null

                                                     , null
                                                     , null
                                                     , null
                                                     , true
                                                     , false
                                                     , false
                                                     , false

                                                     , "Every site registered on the Inspectlet account."
                                                     ,
                                                      null
                                                     ,
                                                       null
                                                     , null
                                                     ,
                                                       null
                                                     , true
                                                     , true
                                                     , true
                                                     , null
                                                     , null
                                                      );

            // Declares "wid" as int64 with the flag after the type set to false. This is the
            // column named as the key in the registration above, and its description calls it the
            // partition code, the same value that appears as "{wid}" in the session paths.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , websites
                   , "wid"
                   , "int64"
                   , false
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The website's ID. It is also the partition code and the identifier by which the website is known everywhere else in Inspectlet."
                 );

            // Plain string column for the site name. Like "wid", it passes false in the flag after
            // the type; the remaining slots stay null except the true before the description.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , websites
                   , "site_name"
                   , "string"
                   , false
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The site's name."
                 );

            // Datetime column for the creation date. Every datetime column in this file passes
            // DataFormat.Default in the slot before the last null of the first group, and every
            // non-datetime column passes null there; keep to that pattern when adding a date
            // field.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , websites
                   , "date_added"
                   , "datetime"
                   , false
                   , null
                   , null
                   , null
                   , null
                   , DataFormat.Default
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The date the website was created (UTC)."
                 );

            #endregion

            #region Sessions

            // Registers the sessions table at "websites/{wid}/sessions" with "sid" as its key. The
            // path has the "{wid}" segment and the flag after the two nulls is true, as for every
            // entity whose path carries that placeholder. The description speaks of the selected
            // websites, so one query can cover sessions of more than one site.
            ObjectDefinition sessions = AddODataEntity(owner
                                                     , executionOptions
                                                     , sqlExecutionStep
                                                     , dataContainerMetadata
                                                     , tableSchema
                                                     , ProviderName
                                                     , SessionsEntityName
                                                     , "table"

                                                     , "{res:fenladex_inspectlet_sessions}" // Sessions.
                                                     , "websites/{wid}/sessions"
                                                     , null
                                                     , null
                                                     , true
                                                     , "sid"
                                                     , ODataFieldSelectionMethod.NotRequired
                                                     , null
                                                     , null
                                                     , null
                                                     , null
                                                     , null
                                                     , null
                                                     , null

                                                     , null
                                                     , null
                                                     , null
                                                     , true
                                                     , false
                                                     , false
                                                     , false

                                                     , "Session recordings of the selected websites, one row per recorded visit."
                                                     ,
                                                      null
                                                     ,
                                                       null
                                                     , null
                                                     ,
                                                       null
                                                     , true
                                                     , true
                                                     , true
                                                     , null
                                                     , null
                                                      );

            // Adds the 22 session columns through the shared helper. SessionById further down
            // calls the same helper, so a column added or changed there shows up in both entities
            // at once.
            AddSessionFields(owner, executionOptions, sqlExecutionStep, sessions);


            #endregion

            #region SessionTags

            // Registers the session tags table on the same "websites/{wid}/sessions" path as
            // Sessions, but with null in the key slot where Sessions passes "sid". None of the
            // four columns declared for it is a tag ID. The sid descriptions say each tag row
            // inherits the session it came from.
            ObjectDefinition sessionTags = AddODataEntity(owner
                                                     , executionOptions
                                                     , sqlExecutionStep
                                                     , dataContainerMetadata
                                                     , tableSchema
                                                     , ProviderName
                                                     , SessionTagsEntityName
                                                     , "table"

                                                     , "{res:fenladex_inspectlet_session_tags}" // Session tags.
                                                     , "websites/{wid}/sessions"
                                                     , null
                                                     , null
                                                     , true
                                                     , null
                                                     , ODataFieldSelectionMethod.NotRequired
                                                     , null
                                                     , null
                                                     , null
                                                     , null
                                                     , null
                                                     , null
                                                     , null

                                                     , null
                                                     , null
                                                     , null
                                                     , true
                                                     , false
                                                     , false
                                                     , false

                                                     , "Tags on every session of the selected websites, one row per tag, each carrying the session it was recorded on."
                                                     ,
                                                      null
                                                     ,
                                                       null
                                                     , null
                                                     ,
                                                       null
                                                     , true
                                                     , true
                                                     , true
                                                     , null
                                                     , null
                                                      );

            // int64 session ID with the flag after the type set to false. Its description says the
            // value is taken over from the enclosing session record, not read from the tag itself,
            // which is why the same column appears on every tag and page entity.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessionTags
                   , "sid"
                   , "int64"
                   , false
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The session this tag belongs to. Inspectlet reports a tag as part of its session rather than with a session of its own, so the value is carried over from that session."
                 );

            // Tag name, declared as string with the flag after the type set to false. Together
            // with sid it is the closest thing the tag rows have to an identity, since no key
            // column was registered.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessionTags
                   , "tag"
                   , "string"
                   , false
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The tag name."
                 );

            // Tag value, declared as string. It passes true in the flag after the type, unlike sid
            // and tag, which pass false.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessionTags
                   , "value"
                   , "string"
                   , true
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The tag value."
                 );

            // Datetime with DataFormat.Default and true in the flag after the type. Its
            // description says tags recorded without their own time come out as the start of the
            // Unix epoch, so filters on this column should expect rows at that instant and not
            // only real times.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessionTags
                   , "timestamp"
                   , "datetime"
                   , true
                   , null
                   , null
                   , null
                   , null
                   , DataFormat.Default
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "When the tag was recorded (UTC). A tag which Inspectlet records without a time of its own is reported as 1 January 1970."
                 );

            // Called only after all four tag columns exist. The same call follows the columns of
            // SessionPages, SessionTagsBySessionId and SessionPagesBySessionId, but it is not made
            // for Sessions or SessionById, which take their columns from AddSessionFields instead.
            RegisterSessionChildRows(owner, executionOptions, sqlExecutionStep, sessionTags);

            #endregion

            #region SessionPages

            // Registers the session pages table on the same sessions path as Sessions and
            // SessionTags, with "rid" as its key. Unlike the tag rows, page views have an ID of
            // their own, declared below.
            ObjectDefinition sessionPages = AddODataEntity(owner
                                                         , executionOptions
                                                         , sqlExecutionStep
                                                         , dataContainerMetadata
                                                         , tableSchema
                                                         , ProviderName
                                                         , SessionPagesEntityName
                                                         , "table"

                                                         , "{res:fenladex_inspectlet_session_pages}" // Session pages.
                                                         , "websites/{wid}/sessions"
                                                         , null
                                                         , null
                                                         , true
                                                         , "rid"
                                                         , ODataFieldSelectionMethod.NotRequired
                                                         , null
                                                         , null
                                                         , null
                                                         , null
                                                         , null
                                                         , null
                                                         , null

                                                         , null
                                                         , null
                                                         , null
                                                         , true
                                                         , false
                                                         , false
                                                         , false

                                                         , "Pages viewed in every session of the selected websites, one row per page view, each carrying the session it was viewed in."
                                                         ,
                                                           null
                                                         ,
                                                           null
                                                         , null
                                                         ,
                                                           null
                                                         , true
                                                         , true
                                                         , true
                                                         , null
                                                         , null
                                                          );

            // int64 session ID with false in the flag after the type. Its description matches the
            // tag tables: the value comes from the session the page view sits in.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessionPages
                   , "sid"
                   , "int64"
                   , false
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The session this page view belongs to. Inspectlet reports a page as part of its session rather than with a session of its own, so the value is carried over from that session."
                 );

            // int64 page-view ID with false in the flag after the type. This is the column named
            // as the key of SessionPages; changing its name here without changing the "rid" in the
            // registration above would leave the key pointing at no column.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessionPages
                   , "rid"
                   , "int64"
                   , false
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The page view's own ID."
                 );

            // Datetime with DataFormat.Default for when the page was opened. It passes false in
            // the flag after the type, while the tag timestamp passes true.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessionPages
                   , "opened_at"
                   , "datetime"
                   , false
                   , null
                   , null
                   , null
                   , null
                   , DataFormat.Default
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "When the page was opened (UTC)."
                 );

            // Page title as string, with true in the flag after the type. It is the only column of
            // the page entities besides the structural ones to take true there.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessionPages
                   , "pagetitle"
                   , "string"
                   , true
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "Title of the page."
                 );

            // Page URL as string with false in the flag after the type. It is the last column
            // before the child-row registration, so page rows carry five columns: sid, rid,
            // opened_at, pagetitle and url.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessionPages
                   , "url"
                   , "string"
                   , false
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "URL of the page."
                 );

            // Completes the pages table in the same way as the tags table: the call comes after
            // the last AddField for the entity, matching the order used for the other three child
            // entities.
            RegisterSessionChildRows(owner, executionOptions, sqlExecutionStep, sessionPages);

            #endregion

            #region SessionById

            // Parameter list sized for one entry, matching the single "sid" parameter added next.
            // The tables above pass null in the slot where this list is handed over.
            TableFunctionParameterList sessionByIdParameters = new TableFunctionParameterList(1);

            // Adds the "sid" parameter as int64 with "number" as the second type text and false in
            // the flag after it. Its name is the same as the "{sid}" segment in the function's
            // path, so both must be renamed together.
            sessionByIdParameters.Add(
                new(owner
                  , executionOptions
                  , "sid"
                  , "int64"
                  , "number"
                  , false

                  , null
                  , "The session ID."
                 )
            );

            // Registers SessionById as a "tablefunction" at "websites/{wid}/sessions/{sid}", the
            // sessions path plus the parameter segment. It reuses the Sessions resource label and
            // key "sid", and passes sessionByIdParameters in the slot that is null for all four
            // tables.
            ObjectDefinition sessionById = AddODataEntity(owner
                                                        , executionOptions
                                                        , sqlExecutionStep
                                                        , dataContainerMetadata
                                                        , tableSchema
                                                        , ProviderName
                                                        , cFunctionSessionById
                                                        , "tablefunction"

                                                        , "{res:fenladex_inspectlet_sessions}" // Session.
                                                        , "websites/{wid}/sessions/{sid}"
                                                        , null
                                                        , null
                                                        , true
                                                        , "sid"
                                                        , ODataFieldSelectionMethod.NotRequired
                                                        , null
                                                        , null
                                                        , null
                                                        , null
                                                        , null
                                                        , null
                                                        , sessionByIdParameters

                                                        , null
                                                        , null
                                                        , null
                                                        , true
                                                        , false
                                                        , false
                                                        , false

                                                        , "One session recording, looked up by its session ID."
                                                        ,
                                                          null
                                                        ,
                                                          null
                                                        , null
                                                        ,
                                                          null
                                                        , true
                                                        , true
                                                        , true
                                                        , null
                                                        , null
                                                         );

            // Gives the function exactly the columns of the Sessions table through the same
            // helper, so a query returns the same row shape whether it reads every session or one
            // session by ID.
            AddSessionFields(owner, executionOptions, sqlExecutionStep, sessionById);

            #endregion

            #region SessionTagsBySessionId

            // Separate one-entry parameter list for the tags function. Its content is built
            // exactly like the list for SessionById.
            TableFunctionParameterList sessionTagsBySessionParameters = new TableFunctionParameterList(1);

            // Same "sid" int64 parameter as for SessionById, again matching the "{sid}" segment of
            // the function path.
            sessionTagsBySessionParameters.Add(
                new(owner
                  , executionOptions
                  , "sid"
                  , "int64"
                  , "number"
                  , false

                  , null
                  , "The session ID."
                 )
            );

            // Registers the tags function on the single-session path with null as key, as for the
            // SessionTags table, and with the parameter list above. Per its description it reads
            // one session only, whereas the table reads every session of the website.
            ObjectDefinition sessionTagsBySessionId = AddODataEntity(owner
                                                                   , executionOptions
                                                                   , sqlExecutionStep
                                                                   , dataContainerMetadata
                                                                   , tableSchema
                                                                   , ProviderName
                                                                   , cFunctionSessionTagsBySessionId
                                                                   , "tablefunction"

                                                                   , "{res:fenladex_inspectlet_session_tags}" // Session tags.
                                                                   , "websites/{wid}/sessions/{sid}"
                                                                   , null
                                                                   , null
                                                                   , true
                                                                   , null
                                                                   , ODataFieldSelectionMethod.NotRequired
                                                                   , null
                                                                   , null
                                                                   , null
                                                                   , null
                                                                   , null
                                                                   , null
                                                                   , sessionTagsBySessionParameters

                                                                   , null
                                                                   , null
                                                                   , null
                                                                   , true
                                                                   , false
                                                                   , false
                                                                   , false

                                                                   , "The tags of one session, looked up by its session ID. Reads that one session only, where SessionTags has to read every session of the website."
                                                                   ,
                                                                     null
                                                                   ,
                                                                     null
                                                                   , null
                                                                   ,
                                                                     null
                                                                   , true
                                                                   , true
                                                                   , true
                                                                   , null
                                                                   , null
                                                                    );

            // Session ID column for the function's tag rows. It is declared exactly as on the
            // SessionTags table; this block and the one for the table must stay in step, because
            // no helper is shared between them.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessionTagsBySessionId
                   , "sid"
                   , "int64"
                   , false
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The session this tag belongs to. Inspectlet reports a tag as part of its session rather than with a session of its own, so the value is carried over from that session."
                 );

            // Tag name as string with false in the flag after the type, the same as on the
            // SessionTags table.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessionTagsBySessionId
                   , "tag"
                   , "string"
                   , false
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The tag name."
                 );

            // Tag value as string with true in the flag after the type, matching the table
            // version.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessionTagsBySessionId
                   , "value"
                   , "string"
                   , true
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The tag value."
                 );

            // Datetime with DataFormat.Default and true in the flag after the type; same
            // epoch-date behaviour as described for the table's timestamp.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessionTagsBySessionId
                   , "timestamp"
                   , "datetime"
                   , true
                   , null
                   , null
                   , null
                   , null
                   , DataFormat.Default
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "When the tag was recorded (UTC). A tag which Inspectlet records without a time of its own is reported as 1 January 1970."
                 );

            // Completes the tags function after its four columns, in the same order as for the
            // SessionTags table.
            RegisterSessionChildRows(owner, executionOptions, sqlExecutionStep, sessionTagsBySessionId);

            #endregion

            #region SessionPagesBySessionId

            // One-entry parameter list for the pages function, built the same way as the two lists
            // above.
            TableFunctionParameterList sessionPagesBySessionParameters = new TableFunctionParameterList(1);

            // Third copy of the "sid" int64 parameter; each function gets its own list instance
            // even though the three lists are built identically.
            sessionPagesBySessionParameters.Add(
                new(owner
                  , executionOptions
                  , "sid"
                  , "int64"
                  , "number"
                  , false

                  , null
                  , "The session ID."
                 )
            );

            // Registers the pages function on the single-session path with key "rid" and its
            // parameter list. Per its description it reads one session where SessionPages reads
            // every session of the website.
            ObjectDefinition sessionPagesBySessionId = AddODataEntity(owner
                                                                    , executionOptions
                                                                    , sqlExecutionStep
                                                                    , dataContainerMetadata
                                                                    , tableSchema
                                                                    , ProviderName
                                                                    , cFunctionSessionPagesBySessionId
                                                                    , "tablefunction"

                                                                    , "{res:fenladex_inspectlet_session_pages}" // Session pages.
                                                                    , "websites/{wid}/sessions/{sid}"
                                                                    , null
                                                                    , null
                                                                    , true
                                                                    , "rid"
                                                                    , ODataFieldSelectionMethod.NotRequired
                                                                    , null
                                                                    , null
                                                                    , null
                                                                    , null
                                                                    , null
                                                                    , null
                                                                    , sessionPagesBySessionParameters

                                                                    , null
                                                                    , null
                                                                    , null
                                                                    , true
                                                                    , false
                                                                    , false
                                                                    , false

                                                                    , "The pages of one session, looked up by its session ID. Reads that one session only, where SessionPages has to read every session of the website."
                                                                    ,
                                                                      null
                                                                    ,
                                                                      null
                                                                    , null
                                                                    ,
                                                                      null
                                                                    , true
                                                                    , true
                                                                    , true
                                                                    , null
                                                                    , null
                                                                     );

            // Session ID for the function's page rows. It repeats the SessionPages declaration, so
            // changes to one belong in both.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessionPagesBySessionId
                   , "sid"
                   , "int64"
                   , false
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The session this page view belongs to. Inspectlet reports a page as part of its session rather than with a session of its own, so the value is carried over from that session."
                 );

            // int64 page-view ID with false in the flag after the type; it is the key column named
            // in the function's registration.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessionPagesBySessionId
                   , "rid"
                   , "int64"
                   , false
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The page view's own ID."
                 );

            // Datetime with DataFormat.Default and false in the flag after the type, as on the
            // table.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessionPagesBySessionId
                   , "opened_at"
                   , "datetime"
                   , false
                   , null
                   , null
                   , null
                   , null
                   , DataFormat.Default
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "When the page was opened (UTC)."
                 );

            // Page title as string with true in the flag after the type, as on the table.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessionPagesBySessionId
                   , "pagetitle"
                   , "string"
                   , true
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "Title of the page."
                 );

            // Page URL as string with false in the flag after the type; the last of the five
            // columns, the same set as SessionPages.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessionPagesBySessionId
                   , "url"
                   , "string"
                   , false
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "URL of the page."
                 );

            // Completes the pages function, the last of the four child entities to get this call,
            // and ends the registration.
            RegisterSessionChildRows(owner, executionOptions, sqlExecutionStep, sessionPagesBySessionId);

            #endregion
        }

        /// <summary>
        ///   The fields all the session entities are made up of.
        /// </summary>
        /// <param name="owner">
        ///   Owner with all the components this provider instance's owner is registered to use.
        /// </param>
        /// <param name="executionOptions">
        ///   Generic execution options.
        /// </param>
        /// <param name="sqlExecutionStep">
        ///   Identifies the execution step within the query to track progress and for error tracking.
        /// </param>
        /// <param name="sessions">
        ///   Object the fields are added to.
        /// </param>
        private void AddSessionFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition sessions)
        {
            // Session ID as int64 with false in the flag after the type. Both callers of this
            // helper register "sid" as their key column, so this column must keep that name.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessions
                   , "sid"
                   , "int64"
                   , false
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The session ID."
                 );

            // Website ID as int64 with false in the flag after the type. This is the same kind of
            // value as the websites table's key and the "{wid}" path segment.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessions
                   , "wid"
                   , "int64"
                   , false
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The website ID."
                 );

            // Datetime column for the session start. The slot that most columns leave null holds
            // "date_start_session" here, so the exposed column name differs from that text. Only
            // this column, date_end_session_utc and referrer_source fill that slot.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessions
                   , "date_start_session_utc"
                   , "datetime"
                   , false
                   , null
                   , null
                   , null
                   , "date_start_session"
                   , DataFormat.Default
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The session's start time (UTC), to fractions of a second."
                 );

            // Datetime column for the last recorded activity. Like the start column it carries a
            // different text, "date_end_session", in the slot before DataFormat.Default.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessions
                   , "date_end_session_utc"
                   , "datetime"
                   , false
                   , null
                   , null
                   , null
                   , "date_end_session"
                   , DataFormat.Default
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The session's last recorded activity (UTC)."
                 );

            // Session duration as int64; its description gives the unit as seconds.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessions
                   , "session_duration"
                   , "int64"
                   , false
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The total session duration in seconds."
                 );

            // Page count as int32, a narrower type than the int64 used for the ID columns.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessions
                   , "num_pages"
                   , "int32"
                   , false
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The total number of pages in this session."
                 );

            // Visitor identifier declared as string with false in the flag after the type, unlike
            // the numeric sid and wid; its description says the value is reported as text.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessions
                   , "uid"
                   , "string"
                   , false
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The identifier Inspectlet uses for the visitor, reported as text."
                 );

            // Visitor IP address as string. It is the first column in this helper with true in the
            // flag after the type; all columns from here to the end pass true there.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessions
                   , "ip"
                   , "string"
                   , true
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The visitor's IP address."
                 );

            // Browser family as string with true in the flag after the type.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessions
                   , "browser"
                   , "string"
                   , true
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The visitor's browser's major family name."
                 );

            // Referrer source as string. The slot that gives the date columns their different name
            // holds "referrer.source" here, a dotted text that differs from the column name
            // referrer_source.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessions
                   , "referrer_source"
                   , "string"
                   , true
                   , null
                   , null
                   , null
                   , "referrer.source"
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The referring traffic source of this session, as free text."
                 );

            // Full user agent string with true in the flag after the type. It sits next to the
            // shorter browser family column above.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessions
                   , "useragent"
                   , "string"
                   , true
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The visitor's browser's complete user agent string."
                 );

            // Boolean for a first visit to the site, with true in the flag after the type.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessions
                   , "new_visitor"
                   , "boolean"
                   , true
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "Whether this is the first session from this visitor on this website."
                 );

            // Boolean for a starred recording, with true in the flag after the type.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessions
                   , "starred"
                   , "boolean"
                   , true
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "Whether this session recording is starred."
                 );

            // Country as string; its description says it holds the full English country name, so
            // joins against ISO code tables need a mapping.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessions
                   , "country"
                   , "string"
                   , true
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The visitor's country, as its full English name rather than as an ISO code."
                 );

            // Landing page URL as string with true in the flag after the type.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessions
                   , "landing_page"
                   , "string"
                   , true
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The URL of the first page in the session."
                 );

            // Exit page URL as string, the counterpart of landing_page.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessions
                   , "exit_page"
                   , "string"
                   , true
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The URL of the last page in the session."
                 );

            // Device type as string with true in the flag after the type; its description names
            // desktop and phone as the values.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessions
                   , "device_type"
                   , "string"
                   , true
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The type of device used during this visit (desktop/phone)."
                 );

            // Visitor display name as string; per its description it is sent from client-side
            // JavaScript when the visitor is identified.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessions
                   , "display_name"
                   , "string"
                   , true
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The visitor's display name, as sent in when identifying the visitor from client-side JavaScript."
                 );

            // Page width as int32 with true in the flag after the type.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessions
                   , "page_width"
                   , "int32"
                   , true
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The browser page width."
                 );

            // Page height as int32, paired with page_width.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessions
                   , "page_height"
                   , "int32"
                   , true
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "The browser page height."
                 );

            // Declared as string with true in the flag after the type; its description says the
            // value is passed through as text without an interpretation.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessions
                   , "mltimebucket"
                   , "string"
                   , true
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "Reported by Inspectlet without a documented meaning, and carried through as text."
                 );

            // Shareable recording URL as string. It is the last column added by the helper, so
            // both Sessions and SessionById end with it.
            AddField(owner
                   , executionOptions
                   , sqlExecutionStep

                   , sessions
                   , "sessionlink"
                   , "string"
                   , true
                   , null
                   , null
                   , null
                   , null
                   , null
                   , null

                   , null
                   , null
                   , true

                   , null
                   , "A guest-accessible, sharable URL to watch this session recording."
                 );
        }
    }
}
