/*
 * Adapts the generic Swagger-driven HTTP provider to the Discourse API. It decides where the rows
 * sit in each response, turns operation names into table names, chooses how duplicate rows are
 * handled, and follows the continuation links Discourse puts in its responses to page through
 * results. HasMoreResults asks FindNextPageQuery for a next-page query. That method scans the
 * top-level properties and those inside 'topic_list' and 'meta' through FindLoadMoreQuery, and
 * HasMoreResults appends the query it finds to the request URL stripped of its own query. Static
 * lookup tables feed GetTableName and GetDuplicateRowHandlingModeUlt, and the Swagger
 * specifications are built lazily from embedded resources. The only per-instance state is the page
 * token and the rows-per-page count, each reached through a small getter and setter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using App.Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.Swagger;
using Draritix.Data.Providers.Swagger.Http;
using Microsoft.Net.Http.Headers;
using NSwag;
using NJsonSchema;

namespace Draritix.Data.Providers.Discourse;

public partial class DiscourseProvider
  : SwaggerHttpProvider
  {
  /// <summary>
  /// Returns false for every operation, whatever is passed, so no Discourse operation is treated as
  /// tied to a partition.
  /// </summary>
  protected override bool IsPartitionSpecific(OpenApiOperationDescription operation)
    => false;

  /// <summary>
  /// Determines the path of the rows within the response.
  /// </summary>
  protected override string GetBasePath(GlobalState owner, ExecutionOptions executionOptions, SwaggerSpecificationBase swaggerSpecification, OpenApiOperationDescription selectOperation, OpenApiResponse successResponse, JsonSchema responseSchema)
    {
    // The tags endpoint is matched by its exact path before any schema inspection, so its rows
    // always come from the 'tags' array whatever the response schema declares.
    if (selectOperation.Path == "/tags.json")
      // Tags are returned in the 'tags' array.
      return "tags[*]";

    // Without a response schema nothing can be inspected, and control falls through to the base
    // implementation at the end.
    if (responseSchema is not null)
      {
      // A schema with no own properties is replaced by its resolved ActualSchema, so the
      // single-property checks below look at the real shape of the response.
      if (responseSchema.ActualProperties.Count == 0)
        // No own properties, use the actual schema.
        responseSchema = responseSchema.ActualSchema;

      // Guards the possibly reassigned schema before its properties are read.
      if (responseSchema is not null)
        {
        // A response object with exactly one property is taken as a wrapper whose only property
        // holds the rows. With zero or several properties this rule does not apply.
        var firstResponseActualProperties = responseSchema.GetActualPropertiesSafe();

        if (firstResponseActualProperties is not null && firstResponseActualProperties.Count == 1)
          {
          // Worked example: a single array property 'users' gives "users[*]", so each element
          // becomes a row; a single non-array property 'user' gives "user", so that one object is
          // the row.
          var collectionProperty = firstResponseActualProperties.FirstOrDefault().Value;
          if (collectionProperty is not null)
            return collectionProperty.IsArray
                ? collectionProperty.Name + "[*]"
                : collectionProperty.Name;
          }

        // When the response is an array, Item is its element schema, and the same single-property
        // rule is tried one level down. If both levels have zero or several properties, the base
        // class chooses the path.
        var secondResponseActualProperties = responseSchema.Item?.GetActualPropertiesSafe();

        if (secondResponseActualProperties is not null && secondResponseActualProperties.Count == 1)
          {
          var collectionProperty = secondResponseActualProperties.FirstOrDefault().Value;
          if (collectionProperty is not null)
            return collectionProperty.IsArray
                ? collectionProperty.Name + "[*]"
                : collectionProperty.Name;
          }
        }
      }

    // Also reached when the schema is null or neither level had exactly one property.
    return base.GetBasePath(owner, executionOptions, swaggerSpecification, selectOperation, successResponse, responseSchema);
    }


  /// <summary>
  /// How to create the operation groups / entities, like Users.
  /// </summary>
  protected override (string schemaName, string packageName, bool isTable, string name) GetTableName(GlobalState owner, ExecutionOptions executionOptions, SwaggerSpecificationBase swaggerSpecification, SwaggerOperationGroup entity, string? contentType, string? defaultSchemaName, string path)
    {
    // The generated operation name is the starting point. rawTableNameVerbose keeps it unchanged
    // for the trace and for the fourth element of the returned tuple.
    var rawTableName = SwaggerSchemaImporter.BuildOperationName(owner, executionOptions, entity.SelectOperation, path, false, null);
    var rawTableNameVerbose = rawTableName;

    if (!string.IsNullOrEmpty(rawTableName))
      {
      // An entry in OperationToTableNames replaces the generic cleanup entirely, e.g.
      // "getAbout.json" becomes "SystemInformation" rather than "About".
      if (OperationToTableNames.TryGetValue(rawTableName, out var hardcoded))
        {
        rawTableName = hardcoded;
        }
      else
        {
        // Generic cleanup: drop a leading "get", then the first ".json", then the first ".js". The
        // ".json" step must come first because ".js" is its prefix; in the other order "Tags.json"
        // would become "Tagson". Example: "getTags.json_Extras" becomes "Tags.json_Extras", then
        // "Tags_Extras".
        if (rawTableName.StartsWith("get"))
          rawTableName = rawTableName.Substring("get".Length);

        // Only the first occurrence is cut out, and the test is greater than zero, so an
        // occurrence at position 0 is left in place.
        var indexOf = rawTableName.IndexOf(".json");
        if (indexOf > 0)
          rawTableName = rawTableName.Substring(0, indexOf) + rawTableName.Substring(indexOf + ".json".Length);

        // Runs on the result of the ".json" step; a name that had ".json" and no separate ".js" is
        // not changed again here.
        indexOf = rawTableName.IndexOf(".js");
        if (indexOf > 0)
          rawTableName = rawTableName.Substring(0, indexOf) + rawTableName.Substring(indexOf + ".js".Length);
        }
      }

    // The default schema name is converted to camel case with the importer's separators; when no
    // default schema name is given, the schema stays null.
    var normalizedSchemaName = defaultSchemaName != null
      ? defaultSchemaName
        .GetCamelCaseName(
          owner,
          executionOptions,
          SwaggerSchemaImporter.CamelCaseSeparators)
      : null;

    // The isTable flag is false for cleaned names listed in ExcludedTableNames and for operations
    // whose path ends in ".ics". A missing operation or path compares as not-true, so the flag
    // stays true.
    var wrapWithDefaultSchemaName = !ExcludedTableNames.Contains(rawTableName)
       && entity.SelectOperation?.Path?.EndsWith(".ics", StringComparison.Ordinal) != true;


    // The trace shows the uncleaned name next to the schema-qualified cleaned name, which helps
    // match table names back to operations.
    DraritixTrace.WriteLine(owner, executionOptions, $"Mapped table name '{rawTableNameVerbose}' to '{normalizedSchemaName}.{rawTableName}'.", "itgendcs011", LoggingLevel.Debug);
    // Returns, in order: the schema name, the cleaned name as the package name, the wrapping flag
    // as isTable, and the uncleaned operation name.
    return (normalizedSchemaName, rawTableName, wrapWithDefaultSchemaName, rawTableNameVerbose);
    }

  /// <summary>
  /// Parameters that are not treated as required.
  /// </summary>
  protected override string[] SwaggerParametersIgnoreRequired
    => new string[]
         {
         HeaderNames.Authorization,
         "Api-Key",
         "Api-Username",
         PageParameterName,
         "pageSize"
         };

  /// <summary>
  /// Holds the two Discourse authentication headers. Both also appear in
  /// SwaggerParametersIgnoreRequired, while Authorization and the paging parameters appear only
  /// there.
  /// </summary>
  protected override string[] SwaggerParametersToIgnore
    => new string[]
         {
         "Api-Key",
         "Api-Username",
         };

  /// <summary>
  /// Chooses in three steps: a configured forced mode, then the array-suffix rule, then the base
  /// class.
  /// </summary>
  protected override DuplicateRowHandlingMode GetDuplicateRowHandlingModeUlt(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SwaggerObjectDefinition objectDefinition)
    {
    // The configured text is parsed case-insensitively, so "keep" and "Keep" both work. A name
    // that matches no DuplicateRowHandlingMode member makes Enum.Parse throw, and a null setting
    // leaves the result null.
    var forceDuplicateRowHandlingMode = ForcedDuplicateRowHandlingMode == null ? (DuplicateRowHandlingMode?)null : Enum.Parse<DuplicateRowHandlingMode>(ForcedDuplicateRowHandlingMode, true);

    if (forceDuplicateRowHandlingMode is null)
      {
      // Only when nothing is forced: base paths ending in one of ArrayPathSuffixes keep duplicate
      // rows. Example: "post_ids[*]" ends with "_ids[*]", so repeated ids stay as separate rows.
      // The comparison is ordinal, so case must match exactly.
      if (objectDefinition?.BasePath is not null
          && ArrayPathSuffixes.Any(i => objectDefinition.BasePath.EndsWith(i, StringComparison.Ordinal)))
        forceDuplicateRowHandlingMode = DuplicateRowHandlingMode.Keep;
      }

    // A forced or suffix-derived mode wins; otherwise the base class decides.
    return forceDuplicateRowHandlingMode ?? base.GetDuplicateRowHandlingModeUlt(owner, executionOptions, sqlExecutionStep, objectDefinition);
    }


  /// <summary>
  /// pageNumber, rowsRetrieved and the headers are not consulted: the next page depends only on
  /// what the response body announces.
  /// </summary>
  protected override (bool hasMoreResults, string? forcedNextPageUrl) HasMoreResults(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SwaggerObjectDefinition objectDefinition, SwaggerRequest swaggerRequest, OpenApiOperationDescription operation, string requestUrl, string partitionCode, int pageNumber, long rowsRetrieved, JsonValueRef resultToken, Dictionary<string, string> headers, AdditionalResultInformation additionalResultInformation)
    {
    // A null result or a top-level array has no named properties that could carry a continuation,
    // so paging stops after this page.
    if (resultToken is null || resultToken.IsArray)
      return (false, null);

    // A null or empty query also ends paging, including when the announced list is already empty.
    var nextLocation = FindNextPageQuery(resultToken);
    if (string.IsNullOrEmpty(nextLocation))
      return (false, null);

    // Everything from the first '?' onward is cut off. The announced query therefore replaces the
    // whole original query, and parameters the announcement does not repeat are dropped.
    var indexQuestionMark = requestUrl.IndexOf('?');
    var requestUrlShort = indexQuestionMark >= 0
      ? requestUrl.Substring(0, indexQuestionMark)
      : requestUrl;

    // Logs the raw query found, before it is joined to the URL.
    DraritixTrace.WriteLine(owner, executionOptions, "Discourse announces a next page: '" + nextLocation + "'.", "itgendcs015", LoggingLevel.Debug);

    // Worked example: a request URL of some path plus "?page=0", with "?page=1" announced, yields
    // that same path plus "?page=1". This is returned as the forced next-page URL.
    return (true, requestUrlShort + nextLocation);
    }

  /// <summary>
  /// Finds a continuation indicator in a Discourse response.
  ///
  /// Searches the top-level properties and the properties within 'topic_list' and 'meta' for a
  /// property named 'load_more_*' or 'more_topics_url'. Its query part, starting with '?', is
  /// the location of the next page.
  /// </summary>
  /// <param name="item">A Discourse response element that may contain a continuation indicator.</param>
  /// <returns>The location of the next page, null if none is announced.</returns>
  private static string? FindNextPageQuery(JsonValueRef item)
    {
    // Properties are visited in response order, and the first qualifying property wins, whether
    // top-level or embedded.
    foreach (var property in item.Properties)
      {
      // For a top-level property, the whole response is the sibling set that is checked for an
      // empty list.
      var nextLocation = FindLoadMoreQuery(property.Key, property.Value, item);

      if (!string.IsNullOrEmpty(nextLocation))
        return nextLocation;

      // Look into the embedded 'topic_list' and 'meta' objects too.
      if (property.Value.IsObject
          && (property.Key == "topic_list"
              || property.Key == "meta"))
        {
        // Only one level into 'topic_list' and 'meta' is searched; deeper objects are not visited.
        foreach (var embeddedProperty in property.Value.Properties)
          {
          // Inside 'topic_list', the sibling set is topic_list itself, so 'more_topics_url' is
          // checked against topic_list.topics. Inside 'meta', the sibling set is the top-level
          // response, so e.g. meta.load_more_notifications is checked against a top-level
          // 'notifications' array.
          nextLocation = FindLoadMoreQuery(embeddedProperty.Key, embeddedProperty.Value, property.Key == "meta"
                                                                                                     ? item
                                                                                                     : property.Value);

          if (!string.IsNullOrEmpty(nextLocation))
            return nextLocation;
          }
        }
      }

    // No qualifying property anywhere means no next page.
    return null;
    }

  /// <summary>
  /// Returns a query string starting with '?', or null. Both callers pass a non-null sibling.
  /// </summary>
  private static string? FindLoadMoreQuery(string propertyName, JsonValueRef propertyValue, JsonValueRef? sibling)
    {
    // The name test is ordinal and comes first; any other property returns null at once.
    var byNameSuggestsNext = propertyName.StartsWith("load_more_", StringComparison.Ordinal)
                             || propertyName == MoreTopicsUrlProperty;

    if (!byNameSuggestsNext)
      return null;

    // Arrays, objects and JSON null cannot hold a link, so only scalar values go on to the string
    // conversion.
    if (propertyValue.IsArray
        || propertyValue.IsObject
        || propertyValue.IsNull)
      return null;

    var propertyValueAsString = propertyValue.ToObject<string>();
    // An empty value announces nothing.
    if (string.IsNullOrEmpty(propertyValueAsString))
      return null;

    // The name of the list the property announces: "load_more_notifications" gives
    // "notifications", and "more_topics_url" gives "topics".
    var propertyNameAsList = propertyName.StartsWith("load_more_", StringComparison.Ordinal)
      ? propertyName.Substring("load_more_".Length)
      : "topics";

    // Stop when the list the property announces next is empty already.
    foreach (var siblingProperty in sibling!.Properties)
      {
      // Only an existing, empty array stops paging. A missing list, a non-array value or a
      // non-empty array lets paging go on.
      if (siblingProperty.Key == propertyNameAsList
          && siblingProperty.Value.IsArray
          && siblingProperty.Value.Count == 0)
        return null;
      }

    // Only the query part is used, so a value without '?' yields no next page. Example: "x?page=2"
    // gives "?page=2".
    int indexOfQuestionMark = propertyValueAsString.IndexOf('?');
    if (indexOfQuestionMark < 0)
      return null;

    return propertyValueAsString.Substring(indexOfQuestionMark);
    }

  /// <summary>
  /// The same table is exposed statically and, through StaticThroughput below, per instance.
  /// </summary>
  public static StaticThroughputTable StaticThroughputOfDiscourseProvider
    => StaticThroughputHolder.Table;

  /// <summary>
  /// Returns the static table, so every instance reports identical figures.
  /// </summary>
  public override StaticThroughputTable StaticThroughput
    => StaticThroughputOfDiscourseProvider;
  

  /// <summary>
  /// Joins between badge tables and between topic tables.
  /// </summary>
  private static readonly (string parentTable, string parentOperationId, string parentKey, string childTable, string childOperationId, string childKey)[] BadgeTopicJoins =
    new[]
      {
      ("Badges", "Admin_BadgesByBadges", "badge_type_id", "Badges", "Admin_Badge_typesByBadges", "id"),
      ("Badges", "Admin_BadgesByBadges", "badge_grouping_id", "Badges", "Admin_Badge_groupingsByBadges", "id"),
      ("Topics", "Top_Topic_listTopicsPosters", "user_id", "Topics", "Top_Users", "id"),
      };

  /// <summary>
  /// Foreign key relations.
  /// </summary>
  private static readonly (string parentTable, string parentOperationId, string parentKey, string childTable, string childOperationId, string childKey)[] ForeignKeyRelations =
    new[]
      {
      ("Posts", "Posts", "category_id", "Categories", "Categories", "id"),
      ("Posts", "Posts_Latest_postsActions_summary", "category_id", "Categories", "Categories", "id"),
      ("Topics", "Top_Topic_listTopics", "category_id", "Categories", "Categories", "id"),
      ("Topics", "Top_Topic_listTopicsPosters", "category_id", "Categories", "Categories", "id"),
      ("Topics", "Top_Topic_listTopicsPosters", "id", "Topics", "Top_Topic_listTopics", "id"),
      ("Posts", "Posts_Latest_postsActions_summary", "id_2", "Posts", "Posts", "id"),
      ("Topics", "Top_Topic_listTopics", "last_poster_username", "Topics", "Top_Users", "username"),
      };

  /// <summary>
  /// The glossary: the terms a user may want explained next to the tables.
  /// </summary>
  private static readonly ProviderGlossary Glossary
    = new ProviderGlossary(
        new[]
          {
          new ProviderGlossaryTerm("Site", "One Discourse forum at its own web address, with its own users, categories, topics and settings.",
"Each Discourse installation is a separate site: a community forum, a support forum or an internal discussion board, reached at its own URL. Users, categories, groups, badges and settings exist per site, and a site never sees the data of another. The site also describes itself: its title and description, the categories and groups visible to the visitor, the kinds of post actions it knows and the periods used for rankings. A connection reads one site (tables Site.Site and About.SystemInformation)."),

          new ProviderGlossaryTerm("API Key", "A secret created by an administrator in the admin panel, sent together with a user name to act on the forum as that user.",
"Discourse authenticates a request by two headers: the key and the user name the request acts as. A key can be tied to one user or be valid for all users, in which case the user name chooses whose rights apply; keys can also be limited to certain scopes. Whatever the request reads or changes follows the rights of that user, so a key acting as a regular member sees only what that member may see, while the administration data needs an administrator. Some public pages need no key at all."),

          new ProviderGlossaryTerm("Category", "A section of the forum that groups related topics, with its own colour, description, permissions and optionally subcategories.",
"Every topic other than a private message lives in exactly one category. Categories give structure to the forum, such as one per product or theme, and can be nested as subcategories under a parent category. Each has a name, a slug used in its web address, a colour and a description, and counts its topics and posts. Permissions are granted per group: a group may see the category, reply in it, or also create topics, so a category can be open to everyone or private to a few. Tags can be restricted to certain categories (tables Categories.Categories and Categories.cById_CategoryGroup_permissionsShow)."),

          new ProviderGlossaryTerm("Topic", "A discussion started under a title in a category, consisting of an opening post followed by the replies to it.",
"A topic is what other forums call a thread. It is created together with its first post, which holds the actual question or announcement, and grows as members reply. It keeps counts of posts, views, likes and participants, the time of the last post and who wrote it, and the highest post number. A topic can carry tags and can be linked to a page outside the forum, for instance when Discourse serves as the comment section of a blog. Lists such as latest and top show topics in a given order (tables Topics.Latest_Topic_listTopics and Topics.tById)."),

          new ProviderGlossaryTerm("Post", "One message within a topic, numbered by its position, written in Markdown and shown as HTML.",
"Each post belongs to one topic and has a post number that counts up from 1, the opening post, in the order of writing. A post may answer an earlier post of the same topic, recorded as the number it replies to, which lets Discourse show conversations within a topic. The author writes the raw text in Markdown, and Discourse renders it into the HTML that readers see. A post keeps the version history of its edits, can be locked against changes by staff, and records the likes and other actions taken on it. The driver offers the procedures dce_posts.updatepost and dce_posts.lockpost (tables Posts.Posts and Posts.PostsById)."),

          new ProviderGlossaryTerm("Topic Status", "Switches that decide how a topic behaves: closed, archived, pinned, pinned globally and visible.",
"A closed topic accepts no new replies but stays readable and changeable by staff. An archived topic is frozen entirely and cannot be changed. A pinned topic stays at the top of its category, and a globally pinned topic at the top of every topic list, both optionally until a given date, while a member can dismiss a pin for themselves. A topic that is not visible is unlisted: it can still be opened through its link but does not appear in the lists. Each switch is set on or off separately with the procedure dce_topics.updatetopicstatus."),

          new ProviderGlossaryTerm("Private Message", "A conversation visible only to the users and groups invited to it, kept as a topic outside all categories.",
"Discourse builds private messages from the same parts as public discussions: a private message is a topic of a separate kind, with posts as its messages, but without a category and readable only by its participants. It is started with a title and a list of recipients, which may include groups, and further people can be invited later. Through the API it is created by the same call that creates topics and posts. Each user has an inbox of received messages and a list of sent ones (tables PrivateMessages.TopicsPrivateMessagesByUsername and PrivateMessages.TopicsPrivateMessagesSentByUsername)."),

          new ProviderGlossaryTerm("Post Action", "A reaction a user records on a post, such as a like or a flag that reports the post to the moderators.",
"Discourse records likes and flags in the same way, as actions of a type on a post. A like shows appreciation and counts towards badges and trust; a flag tells the staff that a post is off-topic, inappropriate, spam or otherwise needs attention, and enough flags can hide a post until staff review it. Each post carries a summary per action type with the count and whether the current user may act; the like has type 2. The site lists which action types exist and to what they apply (tables Posts.Posts_Actions_summaryById and Site.Site_Post_action_types)."),

          new ProviderGlossaryTerm("User", "A member account on the forum, identified by a unique user name, with a profile, preferences and an activity history.",
"A user signs up, or is created by an administrator or a single sign-on system, and is identified by a user name that others use to mention them. A new account may need to be activated by e-mail or approved by staff before it can take part. Discourse also knows staged users, made for people who only took part by e-mail. Users can be listed by state, such as active, new, staff, suspended, blocked or suspect, and an account can be deactivated, anonymised or deleted. The driver offers procedures such as dce_users.createuser and dce_users.updateuser (tables Users.uByUsername and Users.AdminUsersListByFlag)."),

          new ProviderGlossaryTerm("Trust Level", "A level from 0 to 4 that Discourse gives each user based on activity, unlocking more abilities as trust grows.",
"New users start at level 0, with limits on what they can post, to keep spam and abuse out. By reading, visiting and taking part they move up automatically to basic (1), member (2) and regular (3), each level lifting limits and adding tools; regulars may for instance recategorise and rename topics. Level 3 is lost again when activity drops below its requirements. Level 4, leader, is only granted by hand and comes close to the powers of a moderator. The levels let a community moderate itself without making everyone staff, and permissions and automatic groups can depend on them (column trust_level of the user tables)."),

          new ProviderGlossaryTerm("Staff", "The administrators and moderators of a site, who manage its settings, members and content beyond what trust levels allow.",
"Administrators control everything: settings, categories, groups, badges, plugins, backups and the accounts of others, including the creation of API keys. Moderators keep the discussion healthy: they handle flags, edit, move, close and remove topics and posts, and suspend or silence users, but do not change the configuration of the site. Staff is independent of the trust level, and the About page of a site lists both groups (tables About.Administrators and About.Moderators)."),

          new ProviderGlossaryTerm("Suspension and Silencing", "Two measures against a user: suspension blocks logging in until a date, silencing allows reading but no posting.",
"When a member misbehaves, staff can silence or suspend the account, each until a chosen moment and with a reason that is logged. A silenced user can still log in and read but cannot create topics, posts or private messages. A suspended user cannot log in at all. Optionally the user receives an e-mail with an explanation, and the posts that caused the measure can be dealt with at the same time. Both end automatically when their date passes. The driver offers the procedures dce_users.silenceuser and dce_users.suspenduser."),

          new ProviderGlossaryTerm("Group", "A named set of users used to grant category permissions, mention them together, send them messages and show a shared flair.",
"Groups are the main tool for permissions: a category is opened to a group rather than to individual users. Some groups are automatic and maintained by Discourse itself, such as the staff, the moderators and one group per trust level; others are created by administrators, with owners who may manage the members. A group decides who may see it, who may mention it and who may send it messages, may let users join or request to join, and can show a flair on the avatars of its members. The driver offers procedures such as dce_groups.addgroupmembers (tables Groups.Groups_Groups and Groups.GroupsByName_MembersMembers)."),

          new ProviderGlossaryTerm("Badge", "A recognition a user earns for an achievement on the forum, of type gold, silver or bronze, granted automatically or by hand.",
"Badges reward behaviour that the community values, such as completing the profile, giving or receiving many likes, or a long series of visits. Each badge has a type, which is its rank, and belongs to a grouping that orders them on the badge page. Many badges are granted automatically by a query that runs periodically; others are granted by staff. A badge can be granted once or several times to the same user, and some can be shown as a title next to the user name. The driver grants a badge with the procedure dce_badges.grantuserbadge (tables Badges.Admin_BadgesByBadges, Badges.Admin_Badge_typesByBadges, Badges.Admin_Badge_groupingsByBadges and Badges.UserBadges_User_badgesByUsername)."),

          new ProviderGlossaryTerm("Tag", "A free label on a topic, used next to the category to find and filter topics across categories.",
"Where a topic sits in exactly one category, it can carry several tags, so tags cut across the structure of categories. Users with sufficient rights add tags when creating or editing a topic, and users can list the topics of a tag or watch it. Tags can be restricted to certain categories, and the number of topics per tag is counted (tables Tags.Tags and Tags.TagByName)."),

          new ProviderGlossaryTerm("Tag Group", "A named set of tags managed together, for instance to limit them to certain categories or to allow only one per topic.",
"Tag groups bring order to many tags. A tag group can require a parent tag before its tags may be used, can allow only one tag of the group per topic, and can be restricted so that only certain groups of users see or use its tags. Categories can be limited to the tags of particular tag groups (tables Tags.TagGroups and Tags.TagGroupsById)."),

          new ProviderGlossaryTerm("Notification Level", "How closely a user follows a topic, category or tag: muted, normal, tracking or watching.",
"The level decides what a user is told. Watching notifies of every new post and shows a count of unread posts. Tracking shows the count of new posts but notifies only of mentions and replies to the user. Normal notifies only when the user is mentioned or replied to. Muted gives no notifications at all and hides the topic from the latest list. For categories and tags there is also a level that notifies only of the first post of each new topic. Discourse raises the level of a topic by itself when a user replies to it. The driver sets the level of a topic with the procedure dce_topics.setnotificationlevel."),

          new ProviderGlossaryTerm("Notification", "A message to a user that something happened that concerns them, such as a reply, mention, like, badge or private message.",
"Notifications are what a user sees under the avatar in the forum, and optionally receives by e-mail. Each has a type, a time, a link to the topic and post concerned and a read marker. Through the API they are read for the user the request acts as, and they can be marked as read (table Notifications.Notifications)."),

          new ProviderGlossaryTerm("User Action", "One entry in the activity history of a user, such as a topic created, a reply, a like given or received, or a mention.",
"Discourse records the activity of each user as a stream of actions of different types, which is what the activity tab of a user profile shows. Filtering on the type gives, for instance, all likes a user gave or all replies they wrote. The stream respects the rights of the reader, so activity in a private category is only shown to those who may see it (table Users.UserActions)."),

          new ProviderGlossaryTerm("Directory", "The public list of users ranked by their activity over a period, such as likes received, topics and posts created and days visited.",
"The directory compares members by numbers per period: daily, weekly, monthly, quarterly, yearly or of all time. For each user it shows likes received and given, topics and posts created, topics entered, posts read and days visited, and it can be sorted by any of them. It is the quickest way to see who is most active and who helps others most (tables Users.DirectoryItems and Users.DirectoryItems_Directory_items)."),

          new ProviderGlossaryTerm("Top Topics", "The topics that drew most activity over a period, ranked by how much activity they drew.",
"Besides the latest topics, Discourse lists the best topics of a period, from a day to all time, so that a visitor who has been away can catch up on what mattered. The list comes with the users who posted in those topics. It differs from latest, which only orders by the time of the last activity (tables Topics.Top, Topics.Top_Topic_listTopics and Topics.Top_Users)."),

          new ProviderGlossaryTerm("Site Setting", "One of the many configuration options of a site, such as login rules, posting limits, trust level thresholds or e-mail behaviour.",
"Administrators shape the behaviour of a site through settings rather than code: who may sign up, how long posts must be, how many links a new user may post, when trust levels are reached, which features are on, and many more. Each setting has a category, a type, a default and a current value, and some offer a fixed list of choices or valid values. Plugins add settings of their own (tables Admin.Admin_Site_settingsBySiteSettings, Admin.Admin_Site_settingsChoicesBySiteSettings and Admin.Admin_Site_settingsValid_valuesBySiteSettings)."),

          new ProviderGlossaryTerm("Plugin", "An extension installed on a site that adds features, such as polls, events, chat or solved answers, with settings of its own.",
"Discourse is extended by plugins, which are installed with the site by its host and can be switched on and off through their settings. A plugin may add data to topics and posts, such as polls or events, and add operations to the API. Which plugins are present differs per site, so data that one forum offers may be absent on another (table Plugins.AdminPlugins)."),

          new ProviderGlossaryTerm("Backup", "A complete copy of the database of a site, optionally with uploaded files, that can be downloaded or restored.",
"Administrators make backups by hand or let Discourse make them on a schedule, and keep a number of recent ones. A backup holds all content, users and settings, and can hold the uploaded images and files as well. It is the way to move a forum to another host or to recover after a mistake. Downloading a backup sends a link by e-mail to the administrator (table Backups.Backups)."),
          });

  /// <summary>
  /// Development date of driver.
  /// </summary>
  private static readonly DateTime DRIVER_CREATED_ON
    = new DateTime(2017, 12, 27);

  /// <summary>
  /// Last full review of driver.
  /// </summary>
  private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON
    = new DateTime(2026, 11, 1);

  /// <summary>
  /// Last fair treatment review of driver.
  /// </summary>
  private static readonly DateTime DRIVER_LAST_DISCRETION_REVIEW_ON
    = new DateTime(2026, 12, 5);

  /// <summary>
  /// The Swagger specifications, loaded from the embedded resources.
  /// </summary>
  private static readonly LazyEx<Draritix.Data.Providers.Swagger.Http.SwaggerSpecification[]> LazySwaggerSpecifications
    = new LazyEx<Draritix.Data.Providers.Swagger.Http.SwaggerSpecification[]>(
        (owner, executionOptions) =>
          {
          // The factory passes both embedded resources, the main specification and its extra part,
          // through NormalizeSwaggerJson before parsing. It is created with
          // LazyThreadSafetyMode.PublicationOnly.
          return GetSwaggerSpecificationFromConstant(owner, executionOptions, NormalizeSwaggerJson(Draritix.Data.Providers.Properties.Resources.discourse_swagger, Draritix.Data.Providers.Properties.Resources.discourse_swagger_extra));
          },
        LazyThreadSafetyMode.PublicationOnly);

  /// <summary>
  /// Name of the query parameter of the page number.
  /// </summary>
  private const string PageParameterName = "page";

  /// <summary>
  /// Name of the property with the URL of the next page of topics.
  /// </summary>
  private const string MoreTopicsUrlProperty = "more_topics_url";

  /// <summary>
  /// The current page token.
  /// </summary>
  private string pageToken;

  /// <summary>
  /// The number of rows to retrieve per HTTP call.
  /// </summary>
  private Int32 NumberOfRowsPerPage { get; set; }

  /// <summary>
  /// Field names of the bounce score.
  /// </summary>
  private static readonly string[] BounceScoreFieldNames
    = new string[]
      {
      "bounce_score",
      "reset_bounce_score_after_days",
      };

  /// <summary>
  /// Mapping which gives better names for path-based table names.
  /// </summary>
  private static readonly Dictionary<string, string> OperationToTableNames =
    new Dictionary<string, string>
      {
      { "getCategories.json_Category_listCategories", "Categories" },
      { "getCategories.json", "CategorySettings" },
      { "getcById", "CategoryById" },
      { "getAbout.json", "SystemInformation" },
      { "getAbout.json_AboutAdmins", "Administrators" },
      { "getAbout.json_AboutModerators", "Moderators" },
      { "getAdminByBackups", "Backups" },
      { "getAdminByBadges", "BadgeSettings" },
      { "getAdminByEmail", "EmailSettings" },
      { "getAdminBySiteSettings", "SiteSettings" },
      { "getAdminByPlugins", "AdminPlugins" },
      { "getAdminReportsByPageViewTotalReqs", "PageViewTotalReqs" },
      { "getAdminReports_ReportDataByPageViewTotalReqs", "PageViewTotalReqs_ReportData" },
      };

  /// <summary>
  /// Tables that are not wrapped with the default schema name.
  /// </summary>
  private static readonly HashSet<string> ExcludedTableNames = new (StringComparer.Ordinal)
    {
    "AdminBackupsByFilename",
    "UserBadgesByUsername",
    "Tags_ExtrasCategories",

    "DiscoursePostEventByEvents2",
    };

  /// <summary>
  /// Base path suffixes of collections for which duplicate rows are kept.
  /// </summary>
  private static readonly string[] ArrayPathSuffixes
    = new string[]
         {
         "_ids[*]",
         "_names[*]",
         "_filters[*]",
         "_fields[*]",
         "_tags[*]",
         "_tag_names[*]",
         ".stream[*]",
         "_items[*]",
         ".choices[*]",
         };

  /// <summary>
  /// Gets the current page token.
  /// </summary>
  private string GetPageToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    // The owner, options and step arguments are ignored. The token lives in an instance field, so
    // every step run on the same provider instance reads and overwrites one shared value.
    return pageToken;
    }

  /// <summary>
  /// Sets the current page token.
  /// </summary>
  private void SetPageToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, String value)
    {
    // Overwrites the shared token without checks; null is stored as given.
    pageToken = value;
    }

  /// <summary>
  /// Gets the number of rows to retrieve per HTTP call.
  /// </summary>
  private Int32 GetRowsPerPage(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
    // Same pattern as the token: one per-instance value, whatever the step passed.
    return NumberOfRowsPerPage;
    }

  /// <summary>
  /// Sets the number of rows to retrieve per HTTP call.
  /// </summary>
  private void SetRowsPerPage(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, Int32 value)
    {
    // No range check is made; zero or negative values are stored as given.
    NumberOfRowsPerPage = value;
    }

  /// <summary>
  /// Gets the API URL to use.
  /// </summary>
  private String GetApiBaseUrl()
    {
    // Returns ApiBaseUrl unchanged.
    return ApiBaseUrl;
    }

  /// <summary>
  /// HTTP worker configuration that does not read from the caches by default.
  /// </summary>
  internal class NoCacheHttpWorkerConfig : HttpWorkerConfig
    {
    /// <summary>
    /// Reading from the in-memory HTTP cache is off by default for every request made with this
    /// configuration.
    /// </summary>
    public override Boolean HttpMemoryCacheDefaultRead
      => false;

    /// <summary>
    /// Disk cache reads are off by default as well, whatever owner and options are passed.
    /// </summary>
    public override Boolean GetHttpDiskCacheDefaultRead(GlobalState owner, ExecutionOptions executionOptions)
      => false;
    }

  /// <summary>
  /// Nested holder class, so the table is created when the holder is first used rather than when
  /// the provider type loads.
  /// </summary>
  private static class StaticThroughputHolder
    {
    /// <summary>
    /// The figures and the tab-separated text are passed as fixed constants to
    /// StaticThroughputTable.
    /// </summary>
    internal static readonly StaticThroughputTable Table
      = new StaticThroughputTable(new StaticThroughputFigures(243d, null, null, 219), "Discourse.Native.NATIVEPLATFORMSCALARREQUESTS\t\t\t\t219\nusers\t243.0\t\t\t\n");
    }
  } 
