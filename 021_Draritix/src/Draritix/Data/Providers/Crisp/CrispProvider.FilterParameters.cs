/*
 * Declares the table function parameters and the timestamp result fields for the conversation and
 * people profile lists. It also tells the query layer which SQL date filters may be handed to the
 * platform as parameters, so a list can be narrowed before its rows come back. The two parameter
 * methods register parameters by string name, and the mapping method refers to "filter_date_start"
 * and "filter_date_end" by those same strings. The mapping is built lazily once, under
 * filterMappingLock, and kept in the shared filterMapping field. The field helpers add timestamp
 * columns read from JSON under a caller-given path prefix, and their constant field names are the
 * ones the child routes map on.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Crisp;

public partial class CrispProvider : JsonProviderFromHttpBase
{
    /// <summary>
    /// Registers sixteen parameters for a conversation list, each added to the caller's list in the
    /// order written here. The names are the contract with the rest of the provider: the filter
    /// mapping later in this class names "filter_date_start" and "filter_date_end" as literal
    /// strings, so renaming either one here silently detaches the date filters on every
    /// conversation route.
    /// </summary>
    private static void AddConversationFilterParameters(GlobalState owner, ExecutionOptions executionOptions, TableFunctionParameterList tableFunctionParameters)
    {
        // Both date bounds are inclusive and in UTC. They are passed with null,
        // unlike the boolean flags, which use null.
        tableFunctionParameters.Add(
            new TableFunctionParameter(owner, executionOptions, "filter_date_start", "datetime"
                                     , "datetime"
                                     , false, null
                                     , "Retrieve only the conversations updated at or after this moment (UTC)."
                                     , null));

        // Paired with filter_date_start, this forms the range the conversation mapping fills from
        // predicates on the update date. Only the update date feeds this end, because a
        // conversation created before a moment may still have been updated after it.
        tableFunctionParameters.Add(
            new TableFunctionParameter(owner, executionOptions, "filter_date_end", "datetime"
                                     , "datetime"
                                     , false, null
                                     , "Retrieve only the conversations updated at or before this moment (UTC)."
                                     , null));

        // String parameters are declared with the "string" and "varchar2" type pair and pass one
        // argument fewer than the datetime and boolean parameters, which end with an extra null.
        tableFunctionParameters.Add(
            new TableFunctionParameter(owner, executionOptions, "filter_inbox_id", "string"
                                     , "varchar2"
                                     , false, null
                                     , "Retrieve only the conversations categorized under this inbox; use all for every inbox."));

        // Takes an operator user identifier as free text. Nothing in this method checks it against
        // filter_unassigned, so a caller can supply both.
        tableFunctionParameters.Add(
            new TableFunctionParameter(owner, executionOptions, "filter_assigned", "string"
                                     , "varchar2"
                                     , false, null
                                     , "Retrieve only the conversations assigned to this operator user identifier."));

        // Declared independently of filter_assigned; this method does no cross-checking, so any
        // combination of the two flags is passed through as given.
        tableFunctionParameters.Add(
            new TableFunctionParameter(owner, executionOptions, "filter_unassigned", "boolean"
                                     , "boolean"
                                     , false, null
                                     , "Retrieve only the conversations which are not assigned to any operator."
                                     , null));

        tableFunctionParameters.Add(
            new TableFunctionParameter(owner, executionOptions, "filter_unread", "boolean"
                                     , "boolean"
                                     , false, null
                                     , "Retrieve only the conversations with unread messages."
                                     , null));

        // filter_resolved and filter_not_resolved are two separate flags rather than one tri-state
        // value. Nothing here stops both being set at once.
        tableFunctionParameters.Add(
            new TableFunctionParameter(owner, executionOptions, "filter_resolved", "boolean"
                                     , "boolean"
                                     , false, null
                                     , "Retrieve only the conversations which are resolved."
                                     , null));

        tableFunctionParameters.Add(
            new TableFunctionParameter(owner, executionOptions, "filter_not_resolved", "boolean"
                                     , "boolean"
                                     , false, null
                                     , "Retrieve only the conversations which are not resolved."
                                     , null));

        // Its result depends on whose token makes the request, so the same query can return
        // different rows for different credentials.
        tableFunctionParameters.Add(
            new TableFunctionParameter(owner, executionOptions, "filter_mention", "boolean"
                                     , "boolean"
                                     , false, null
                                     , "Retrieve only the conversations in which the user of the token is mentioned."
                                     , null));

        tableFunctionParameters.Add(
            new TableFunctionParameter(owner, executionOptions, "include_empty", "boolean"
                                     , "boolean"
                                     , false, null
                                     , "Whether to include the conversations without any message."
                                     , null));

        // The meaning of this value is chosen by search_type, so the two parameters are read
        // together: with search_type text or segment it is a term, with filter it is a filter
        // expression.
        tableFunctionParameters.Add(
            new TableFunctionParameter(owner, executionOptions, "search_query", "string"
                                     , "varchar2"
                                     , false, null
                                     , "Search term over all conversations; a text when search_type is text or segment and a filter when it is filter."));

        tableFunctionParameters.Add(
            new TableFunctionParameter(owner, executionOptions, "search_type", "string"
                                     , "varchar2"
                                     , false, null
                                     , "Search type; one of text, segment and filter."));

        // Only relevant when search_type is filter. The people list declares its own parameter
        // under the same name, and each list keeps its own declaration.
        tableFunctionParameters.Add(
            new TableFunctionParameter(owner, executionOptions, "search_operator", "string"
                                     , "varchar2"
                                     , false, null
                                     , "Search operator when the search type is filter; and or or, defaults to and."));

        // The three ordering flags are separate booleans, and this method does not decide between
        // them if more than one is set.
        tableFunctionParameters.Add(
            new TableFunctionParameter(owner, executionOptions, "order_date_created", "boolean"
                                     , "boolean"
                                     , false, null
                                     , "Whether to order the conversations by creation date instead of the default order."
                                     , null));

        tableFunctionParameters.Add(
            new TableFunctionParameter(owner, executionOptions, "order_date_updated", "boolean"
                                     , "boolean"
                                     , false, null
                                     , "Whether to order the conversations by update date instead of the default order."
                                     , null));

        // Unlike the other two ordering flags, its description says it also drops conversations
        // that are not waiting, so setting it changes which rows come back and not only their
        // order.
        tableFunctionParameters.Add(
            new TableFunctionParameter(owner, executionOptions, "order_date_waiting", "boolean"
                                     , "boolean"
                                     , false, null
                                     , "Whether to order the conversations by longest waiting date instead of the default order; this also leaves out the conversations which are not waiting."
                                     , null));
    }

    /// <summary>
    /// Registers seven parameters for a people profile list. It reuses the names filter_date_start
    /// and filter_date_end, but here they bound the creation date, while for conversations they
    /// bound the update date. The filter mapping depends on that difference: people routes map
    /// their creation date to both ends and their update date to the end only.
    /// </summary>
    private static void AddPeopleFilterParameters(GlobalState owner, ExecutionOptions executionOptions, TableFunctionParameterList tableFunctionParameters)
    {
        // sort_field is expected to be one of the search field names, and sort_order is a separate
        // parameter, so a sort needs both to be meaningful.
        tableFunctionParameters.Add(
            new TableFunctionParameter(owner, executionOptions, "sort_field", "string"
                                     , "varchar2"
                                     , false, null
                                     , "Sort the people profiles on this field; one of the available search field names."));

        tableFunctionParameters.Add(
            new TableFunctionParameter(owner, executionOptions, "sort_order", "string"
                                     , "varchar2"
                                     , false, null
                                     , "Sort order; ascending or descending."));

        tableFunctionParameters.Add(
            new TableFunctionParameter(owner, executionOptions, "search_operator", "string"
                                     , "varchar2"
                                     , false, null
                                     , "Search operator when a search filter is given; and or or, defaults to and."));

        // search_filter carries a JSON text and search_text a plain term. search_operator combines
        // the conditions only when a search filter is given.
        tableFunctionParameters.Add(
            new TableFunctionParameter(owner, executionOptions, "search_filter", "string"
                                     , "varchar2"
                                     , false, null
                                     , "Search filter as the JSON text the route documents."));

        tableFunctionParameters.Add(
            new TableFunctionParameter(owner, executionOptions, "search_text", "string"
                                     , "varchar2"
                                     , false, null
                                     , "Search term over all people profiles."));

        // Unlike the conversation date parameters, these two pass their trailing null on the same
        // line as the description, but the argument list is the same.
        tableFunctionParameters.Add(
            new TableFunctionParameter(owner, executionOptions, "filter_date_start", "datetime"
                                     , "datetime"
                                     , false, null
                                     , "Retrieve only the people profiles created at or after this moment (UTC).", null));

        tableFunctionParameters.Add(
            new TableFunctionParameter(owner, executionOptions, "filter_date_end", "datetime"
                                     , "datetime"
                                     , false, null
                                     , "Retrieve only the people profiles created at or before this moment (UTC).", null));
    }

    /// <summary>
    /// Adds the profile creation and update timestamps to objectDefinition, reading them from JSON
    /// under jsonPathDoc. Because the path is built by plain concatenation, jsonPathDoc must be
    /// empty or already end with whatever separator the path syntax needs. The field names
    /// PersonCreatedAtField and PersonUpdatedAtField are the ones the people child routes name in
    /// the filter mapping, so these fields must exist on those routes for their date filters to
    /// apply.
    /// </summary>
    private void AddPeopleTimestampFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, string jsonPathDoc)
    {
        AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, PersonCreatedAtField, "datetime", false, null, null, null, jsonPathDoc + "created_at", DataFormat.DateTimeAsRfc3339, null, null, null, true, null, "Profile creation timestamp.");

        // UpdatedAtField serves here as the JSON property name, while the column is named
        // PersonUpdatedAtField. Changing the UpdatedAtField constant therefore also changes the
        // JSON key that is read.
        AddField(owner, executionOptions, sqlExecutionStep, objectDefinition, PersonUpdatedAtField, "datetime", false, null, null, null, jsonPathDoc + UpdatedAtField, DataFormat.DateTimeAsRfc3339, null, null, null, true, null, "Profile update timestamp.");
    }

    /// <summary>
    /// Builds the filter mapping once and caches it in filterMapping. Callers read filterMapping outside the lock,
    /// and the second null check under filterMappingLock stops two racing callers from both building it. Only
    /// the first caller's owner, executionOptions and sqlExecutionStep are used to build it. Every
    /// later call returns the cached mapping whatever arguments it passes.
    /// </summary>
    public override SimpleFilterToTableFunctionParameterMapping GetFilterToTableFunctionParameterMapping(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // This unlocked read is the fast path once the mapping exists. It returns whatever
        // reference is stored, which is either null or a complete mapping, because the assignment
        // below happens last.
        if (filterMapping == null)
        {
            lock (filterMappingLock)
            {
                if (filterMapping == null)
                {
                    // The base mapping is taken first, and this provider's routes are added to
                    // that same object. Entries the base class supplies therefore remain in the
                    // cached result.
                    var result = base.GetFilterToTableFunctionParameterMapping(owner, executionOptions, sqlExecutionStep);

                    // The top-level conversation list maps on its plain columns UpdatedAtField and
                    // "created_at". For example, with updated_at between day 10 and day 20,
                    // filter_date_start becomes day 10 and filter_date_end becomes day 20. With
                    // created_at >= day 10, a conversation created on day 12 and updated on day 15
                    // still passes filter_date_start = day 10, because 15 >= 10.
                    result.Add(
                        ConversationsByWebsiteIdRoute
                      , new[]
                        {
                            new SimpleFilterToTableFunctionParameter(
                                UpdatedAtField, "filter_date_start", "filter_date_end"
                              , "A restriction on the update date of the conversation is handed to the platform as the date range of the conversation list.")
                          , new SimpleFilterToTableFunctionParameter(
                                "created_at", "filter_date_start", null
                              , "A lower bound on the creation date of the conversation is handed to the platform as the start of the date range of the conversation list, which narrows on the update date; a conversation is never updated before it was created, so no conversation the predicate keeps is lost. An upper bound is not handed over, since a conversation created long ago may have been updated today.")
                        });

                    // Child routes of a conversation map on ConversationUpdatedAtField and
                    // ConversationCreatedAtField, the names AddConversationFields gives to the
                    // parent conversation's timestamps on each child row. The plain names of the
                    // top-level route would not match those columns.
                    result.Add(
                        ConversationParticipantsRoute
                      , new[]
                        {
                            new SimpleFilterToTableFunctionParameter(
                                ConversationUpdatedAtField, "filter_date_start", "filter_date_end"
                              , "A restriction on the update date of the conversation is handed to the platform as the date range of the conversation list.")
                          , new SimpleFilterToTableFunctionParameter(
                                ConversationCreatedAtField, "filter_date_start", null
                              , "A lower bound on the creation date of the conversation is handed to the platform as the start of the date range of the conversation list, which narrows on the update date; a conversation is never updated before it was created, so no conversation the predicate keeps is lost. An upper bound is not handed over, since a conversation created long ago may have been updated today.")
                        });

                    // Same pair as the participants route: the update date feeds both ends of the
                    // range, and the creation date feeds only the start.
                    result.Add(
                        ConversationMentionsRoute
                      , new[]
                        {
                            new SimpleFilterToTableFunctionParameter(
                                ConversationUpdatedAtField, "filter_date_start", "filter_date_end"
                              , "A restriction on the update date of the conversation is handed to the platform as the date range of the conversation list.")
                          , new SimpleFilterToTableFunctionParameter(
                                ConversationCreatedAtField, "filter_date_start", null
                              , "A lower bound on the creation date of the conversation is handed to the platform as the start of the date range of the conversation list, which narrows on the update date; a conversation is never updated before it was created, so no conversation the predicate keeps is lost. An upper bound is not handed over, since a conversation created long ago may have been updated today.")
                        });

                    // Same conversation date mapping. Each child route gets its own array, so
                    // changing one route's entries leaves the others unchanged.
                    result.Add(
                        ConversationDeviceCapabilitiesRoute
                      , new[]
                        {
                            new SimpleFilterToTableFunctionParameter(
                                ConversationUpdatedAtField, "filter_date_start", "filter_date_end"
                              , "A restriction on the update date of the conversation is handed to the platform as the date range of the conversation list.")
                          , new SimpleFilterToTableFunctionParameter(
                                ConversationCreatedAtField, "filter_date_start", null
                              , "A lower bound on the creation date of the conversation is handed to the platform as the start of the date range of the conversation list, which narrows on the update date; a conversation is never updated before it was created, so no conversation the predicate keeps is lost. An upper bound is not handed over, since a conversation created long ago may have been updated today.")
                        });

                    // Same conversation date mapping, with the creation date handed over only as a
                    // lower bound.
                    result.Add(
                        ConversationDeviceLocalesRoute
                      , new[]
                        {
                            new SimpleFilterToTableFunctionParameter(
                                ConversationUpdatedAtField, "filter_date_start", "filter_date_end"
                              , "A restriction on the update date of the conversation is handed to the platform as the date range of the conversation list.")
                          , new SimpleFilterToTableFunctionParameter(
                                ConversationCreatedAtField, "filter_date_start", null
                              , "A lower bound on the creation date of the conversation is handed to the platform as the start of the date range of the conversation list, which narrows on the update date; a conversation is never updated before it was created, so no conversation the predicate keeps is lost. An upper bound is not handed over, since a conversation created long ago may have been updated today.")
                        });

                    // Same conversation date mapping; the segments rows filter on their parent
                    // conversation's dates.
                    result.Add(
                        ConversationSegmentsRoute
                      , new[]
                        {
                            new SimpleFilterToTableFunctionParameter(
                                ConversationUpdatedAtField, "filter_date_start", "filter_date_end"
                              , "A restriction on the update date of the conversation is handed to the platform as the date range of the conversation list.")
                          , new SimpleFilterToTableFunctionParameter(
                                ConversationCreatedAtField, "filter_date_start", null
                              , "A lower bound on the creation date of the conversation is handed to the platform as the start of the date range of the conversation list, which narrows on the update date; a conversation is never updated before it was created, so no conversation the predicate keeps is lost. An upper bound is not handed over, since a conversation created long ago may have been updated today.")
                        });

                    // Last of the seven conversation routes, with the same update and creation
                    // date mapping as the rest.
                    result.Add(
                        ConversationVerificationsRoute
                      , new[]
                        {
                            new SimpleFilterToTableFunctionParameter(
                                ConversationUpdatedAtField, "filter_date_start", "filter_date_end"
                              , "A restriction on the update date of the conversation is handed to the platform as the date range of the conversation list.")
                          , new SimpleFilterToTableFunctionParameter(
                                ConversationCreatedAtField, "filter_date_start", null
                              , "A lower bound on the creation date of the conversation is handed to the platform as the start of the date range of the conversation list, which narrows on the update date; a conversation is never updated before it was created, so no conversation the predicate keeps is lost. An upper bound is not handed over, since a conversation created long ago may have been updated today.")
                        });

                    // People profiles map the other way round, since their list narrows on
                    // creation date. With updated_at <= day 9, a profile created on day 5 and
                    // updated on day 8 passes, and filter_date_end = day 9 keeps it because 5 <=
                    // 9. A lower bound would not be safe: with updated_at >= day 9, a profile
                    // created on day 5 and updated on day 12 passes, but filter_date_start = day 9
                    // would drop it.
                    result.Add(
                        PeopleProfilesRoute
                      , new[]
                        {
                            new SimpleFilterToTableFunctionParameter(
                                "created_at", "filter_date_start", "filter_date_end"
                              , "A restriction on the creation date of the people profile is handed to the platform as the date range of the people profile list, which narrows on exactly that date.")
                          , new SimpleFilterToTableFunctionParameter(
                                UpdatedAtField, null, "filter_date_end"
                              , "An upper bound on the update date of the people profile is handed to the platform as the end of the date range of the people profile list, which narrows on the creation date; a profile is never created after it was updated, so no profile the predicate keeps is lost. A lower bound is not handed over, since a profile created long ago may have been updated today.")

                        });

                    // People child routes map on PersonCreatedAtField and PersonUpdatedAtField,
                    // the columns AddPeopleTimestampFields adds. They do not use the plain names
                    // of the top-level profile route.
                    result.Add(
                        PeopleSocialMediaProfilesRoute
                      , new[]
                        {
                            new SimpleFilterToTableFunctionParameter(
                                PersonCreatedAtField, "filter_date_start", "filter_date_end"
                              , "A restriction on the creation date of the people profile is handed to the platform as the date range of the people profile list, which narrows on exactly that date.")
                          , new SimpleFilterToTableFunctionParameter(
                                PersonUpdatedAtField, null, "filter_date_end"
                              , "An upper bound on the update date of the people profile is handed to the platform as the end of the date range of the people profile list, which narrows on the creation date; a profile is never created after it was updated, so no profile the predicate keeps is lost. A lower bound is not handed over, since a profile created long ago may have been updated today.")
                        });

                    // Same people date mapping: creation date to both ends, update date to the end
                    // only.
                    result.Add(
                        PeopleLocalesRoute
                      , new[]
                        {
                            new SimpleFilterToTableFunctionParameter(
                                PersonCreatedAtField, "filter_date_start", "filter_date_end"
                              , "A restriction on the creation date of the people profile is handed to the platform as the date range of the people profile list, which narrows on exactly that date.")
                          , new SimpleFilterToTableFunctionParameter(
                                PersonUpdatedAtField, null, "filter_date_end"
                              , "An upper bound on the update date of the people profile is handed to the platform as the end of the date range of the people profile list, which narrows on the creation date; a profile is never created after it was updated, so no profile the predicate keeps is lost. A lower bound is not handed over, since a profile created long ago may have been updated today.")
                        });

                    // Same people date mapping as the social media profiles route.
                    result.Add(
                        PeopleSegmentsRoute
                      , new[]
                        {
                            new SimpleFilterToTableFunctionParameter(
                                PersonCreatedAtField, "filter_date_start", "filter_date_end"
                              , "A restriction on the creation date of the people profile is handed to the platform as the date range of the people profile list, which narrows on exactly that date.")
                          , new SimpleFilterToTableFunctionParameter(
                                PersonUpdatedAtField, null, "filter_date_end"
                              , "An upper bound on the update date of the people profile is handed to the platform as the end of the date range of the people profile list, which narrows on the creation date; a profile is never created after it was updated, so no profile the predicate keeps is lost. A lower bound is not handed over, since a profile created long ago may have been updated today.")
                        });

                    // Same people date mapping; the rows of this route are filtered through their
                    // parent profile's dates.
                    result.Add(
                        PeopleCompanyTagsRoute
                      , new[]
                        {
                            new SimpleFilterToTableFunctionParameter(
                                PersonCreatedAtField, "filter_date_start", "filter_date_end"
                              , "A restriction on the creation date of the people profile is handed to the platform as the date range of the people profile list, which narrows on exactly that date.")
                          , new SimpleFilterToTableFunctionParameter(
                                PersonUpdatedAtField, null, "filter_date_end"
                              , "An upper bound on the update date of the people profile is handed to the platform as the end of the date range of the people profile list, which narrows on the creation date; a profile is never created after it was updated, so no profile the predicate keeps is lost. A lower bound is not handed over, since a profile created long ago may have been updated today.")
                        });

                    // Same people date mapping, again with a separate array for this route.
                    result.Add(
                        PeopleCompanyPhonesRoute
                      , new[]
                        {
                            new SimpleFilterToTableFunctionParameter(
                                PersonCreatedAtField, "filter_date_start", "filter_date_end"
                              , "A restriction on the creation date of the people profile is handed to the platform as the date range of the people profile list, which narrows on exactly that date.")
                          , new SimpleFilterToTableFunctionParameter(
                                PersonUpdatedAtField, null, "filter_date_end"
                              , "An upper bound on the update date of the people profile is handed to the platform as the end of the date range of the people profile list, which narrows on the creation date; a profile is never created after it was updated, so no profile the predicate keeps is lost. A lower bound is not handed over, since a profile created long ago may have been updated today.")
                        });

                    // Last of the seven people routes. Together with the conversation routes,
                    // fourteen route entries are added to the base mapping here.
                    result.Add(
                        PeopleCompanyEmailsRoute
                      , new[]
                        {
                            new SimpleFilterToTableFunctionParameter(
                                PersonCreatedAtField, "filter_date_start", "filter_date_end"
                              , "A restriction on the creation date of the people profile is handed to the platform as the date range of the people profile list, which narrows on exactly that date.")
                          , new SimpleFilterToTableFunctionParameter(
                                PersonUpdatedAtField, null, "filter_date_end"
                              , "An upper bound on the update date of the people profile is handed to the platform as the end of the date range of the people profile list, which narrows on the creation date; a profile is never created after it was updated, so no profile the predicate keeps is lost. A lower bound is not handed over, since a profile created long ago may have been updated today.")
                        });

                    // Publish the mapping only after every route has been added. Assigning filterMapping
                    // earlier would let a concurrent caller pass the outer null check and use a
                    // mapping that lacks some routes.
                    filterMapping = result;
                }
            }
        }

        // Every caller gets the same cached instance, so a change made through the returned object
        // would be seen by all later callers.
        return filterMapping;
    }

    /// <summary>
    /// Adds five conversation columns to objectDefinition, reading them from JSON under
    /// jsonPathDoc, which is concatenated directly with each property path. The creation and update
    /// fields use the constant names that the conversation child routes name in the filter mapping,
    /// so those routes must include these fields for their date filters to match.
    /// </summary>
    private void AddConversationFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, string jsonPathDoc)
    {
        // The topic column is the only one added here with no DataFormat, so its JSON value is
        // taken as it is. Each timestamp column below is parsed as RFC 3339 text.
        AddField(
            owner, executionOptions, sqlExecutionStep, objectDefinition, "conversation_topic", "string"
            , true, null, null, null
            , jsonPathDoc + "topic"
            , null
            , null, null, null, true, null
            , "Topic for conversation (based on messages).");

        // The path "active.last" reaches one level deeper than the other fields. jsonPathDoc is
        // prepended to it in the same way as to the single-name paths.
        AddField(
            owner, executionOptions, sqlExecutionStep, objectDefinition, "conversation_active_last", "datetime"
            , true, null, null, null
            , jsonPathDoc + "active.last"
            , DataFormat.DateTimeAsRfc3339
            , null, null, null, true, null
            , "Timestamp at which the user was last active in the conversation.");

        // ConversationCreatedAtField is both the column name here and the key in the mapping, so
        // renaming the constant keeps the two in step, while renaming only the literal in the
        // mapping would not.
        AddField(
            owner, executionOptions, sqlExecutionStep, objectDefinition, ConversationCreatedAtField, "datetime"
            , false, null, null, null
            , jsonPathDoc + "created_at"
            , DataFormat.DateTimeAsRfc3339
            , null, null, null, true, null
            , "Conversation creation timestamp.");

        // The JSON property is taken from UpdatedAtField, the same constant the top-level
        // conversation route uses as its column name, while the column here is
        // ConversationUpdatedAtField.
        AddField(
            owner, executionOptions, sqlExecutionStep, objectDefinition, ConversationUpdatedAtField, "datetime"
            , false, null, null, null
            , jsonPathDoc + UpdatedAtField
            , DataFormat.DateTimeAsRfc3339
            , null, null, null, true, null
            , "Conversation update timestamp.");

        // Read from "waiting_since" and parsed as RFC 3339 text, like the other timestamp columns.
        AddField(
            owner, executionOptions, sqlExecutionStep, objectDefinition, "conversation_waiting_since", "datetime"
            , true, null, null, null
            , jsonPathDoc + "waiting_since"
            , DataFormat.DateTimeAsRfc3339
            , null, null, null, true, null
            , "Conversation waiting since timestamp (if any).");
    }
}
