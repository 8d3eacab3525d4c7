/*
 * Exposes the tenant, analytics, admin, client and session data of a remote guidance service as
 * SQL tables, driven by one static list of table definitions. When metadata is registered, OData
 * and admin tables are set up to be read over HTTP, while Keyed tables are set up to be filled by
 * this class's own readers; a superuser token only gets the Admin and Session schemas. On opening,
 * the connection checks the token and sets language, user and data container identity. Each
 * request then carries a bearer token and possibly Accept-Language, and error answers below 500
 * are mapped to codes, with 429 marked for retry. Writes find their table, build a JSON body with
 * BuildBody and pick a request by the table's Paging, logging each request under a lock in a
 * bounded list that the Session tables read back.
 */
using App.Discretion;
using ArgumentAccess;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Microsoft.Net.Http.Headers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace Draritix.Data.Providers.Waypoint;

using JsonUtility = ArgumentAccess.JsonUtility;

/// <summary>
/// The driver of Draritix Waypoint, user onboarding and guidance.
/// </summary>
/// <remarks>
/// The driver reads and writes the data of a tenant through the API of Draritix Waypoint:
///
/// <list type="bullet">
/// <item>Tenant: the end users, accounts, segments, experiences and applications</item>
/// <item>Analytics: the states of end users, accounts and steps, the hourly event counts and the statistics per step of an experience</item>
/// <item>Client: the sign-in of an end user from the browser and the experiences that apply on a page</item>
/// <item>Session: the token of this connection and what this connection wrote, batch by batch and row by row</item>
/// <item>Admin: the tenants and the party register, for superuser tokens</item>
/// </list>
///
/// The password is an API token of Draritix Waypoint.
/// </remarks>
public partial class WaypointProvider
   : ODataV4ProviderBase
{
   /// <summary>
   /// The catalog of this application, as mentioned in queries.
   /// </summary>
   private const string CATALOG = "Waypoint";

   /// <summary>
   /// The schema of tables of one tenant.
   /// </summary>
   internal const string SCHEMA_TENANT = "Tenant";

   /// <summary>
   /// The schema of tables with analyses of events and states.
   /// </summary>
   internal const string SCHEMA_ANALYTICS = "Analytics";

   /// <summary>
   /// The schema of tables of tenants itself, available to superusers only.
   /// </summary>
   internal const string SCHEMA_ADMIN = "Admin";

   /// <summary>
   /// The schema of the sign-in of end users from the browser.
   /// </summary>
   internal const string SCHEMA_CLIENT = "Client";

   /// <summary>
   /// The schema of what this connection itself may do and what it wrote.
   /// </summary>
   internal const string SCHEMA_SESSION = "Session";

   /// <summary>
   /// The web address of the service of Draritix Waypoint.
   /// </summary>
   internal const string DEFAULT_API_URL =
      "https://waypoint.example";

   /// <summary>
   /// The configuration attribute for the language of texts.
   /// </summary>
   internal const string ATTRIBUTE_LANGUAGE = "language";

   /// <summary>
   /// The maximum number of rows in one batch of Draritix Waypoint.
   /// </summary>
   internal const int MAX_BATCH_ROWS = 1000;

   /// <summary>
   /// The driver of Draritix Waypoint, user onboarding and guidance.
   /// </summary>
   public WaypointProvider(
      GlobalState          owner,
      ExecutionOptions     executionOptions,
      SqlExecutionStep     sqlExecutionStep
   )
      : base(owner, executionOptions, sqlExecutionStep)
   {
   }

   /// <summary>
   /// The shared glossary of Draritix Waypoint, user onboarding and guidance.
   /// </summary>
   private static readonly ProviderGlossary glossary =
      new ProviderGlossary(new[]
      {
         new ProviderGlossaryTerm(
            "Tenant",
            "An organisation that uses Waypoint for its own products, holding their end users, companies, segments and experiences.",
            "All data in Waypoint belongs to exactly one tenant, and a tenant never sees the data of another. Each tenant rests on a party of the customer administration of Draritix: a system operator of Draritix creates it by hand, or the upload of the party register creates it for a party with a Waypoint contract. A tenant has a code that never changes and appears in the address of its console and of its OData service, a name and address, a default language and a time zone, and is either active or suspended; the snippet of a suspended tenant is refused. Draritix sets its limits: the number of monthly active users, the events per hour, a monthly ceiling in euro on machine translation, and the throttling of guidance per end user. A token of a tenant reads that tenant only; a superuser token of Draritix reaches the list of tenants (tables Admin.Tenants and Session.CurrentTokens)."),

         new ProviderGlossaryTerm(
            "Application",
            "A web product of the tenant in which Waypoint shows its guidance, identified by a public key and limited to its own web addresses.",
            "A tenant registers each of its products as an application, with a code, a name, a default language for end users without one and optionally a default theme. The application gets a public key, unique over all tenants, which its pages pass to the snippet, and a signing secret for identity verification, shown once. Rotating the secret makes a new one, while the previous secret stays accepted for some days, seven by default, so the server of the application can switch over without downtime. Waypoint answers the snippet only from the origins listed for the application, being the scheme, host and port its pages are served from. Switching an application off hides all its experiences at once. Every experience belongs to one application (table Tenant.Applications)."),

         new ProviderGlossaryTerm(
            "Snippet",
            "The script that the pages of an application load, which signs in the end user and shows the experiences that apply.",
            "The snippet is the part of Waypoint that runs in the browser of the end user: a small loader that the page includes, which fetches the renderer. It starts a session with the public key of the application, the user id and its signature, and on every change of page it asks which experiences apply there. Waypoint answers from the published content and the state of the end user, after the segment, triggers, frequency and throttling are applied, in the language of the end user. The snippet reports what happened, such as an experience shown, a step completed, a page view or an event of the application itself; page views and own events are only kept once the page has passed the consent of the end user for statistics. A script interface on the page lets the application start or replay an experience, pass that consent, change the language and send its own events (tables Client.ClientSessionsByKey and Client.ClientExperiencesBySession)."),

         new ProviderGlossaryTerm(
            "Identity Verification",
            "Proof that the user id the browser sends was issued by the server of the application, by a signature made with a secret.",
            "The snippet runs in the browser, where anyone could claim to be someone else. To prevent that, the server of the application computes an HMAC-SHA256 over the current time and the user id with the signing secret of the application, and passes the time and the signature to the page; the secret itself never reaches the browser. Waypoint checks the signature against the current secret and, after a rotation, the previous one, and accepts it for 24 hours by default, allowing for a few minutes of difference between clocks. A missing, malformed, wrong or expired signature is refused. An application can be set not to require a signature; anyone can then pose as any end user, and the events of such a session are marked as unsigned (table Client.ClientSessionsByKey, with its parameters signature and secret)."),

         new ProviderGlossaryTerm(
            "End User",
            "A person using an application of the tenant, identified by the user id the application assigns, to whom experiences are shown.",
            "An end user is known by the id that the application uses for that person, which is also the id that is signed, and can have a name, an e-mail address, a language, a time zone, the moment of sign-up and the company it belongs to; without a language, that of the browser is used. Waypoint records when the end user was first and last seen and how many sessions there were. End users are created when the snippet first identifies them, or written through the API, one at a time or in batches of up to 1,000 rows, in which a wrong row is refused on its own. Deleting an end user, as for a request under the GDPR, removes their attributes, states, events, searches, ideas and votes in one go, while the state of their company stays (table Tenant.EndUsers)."),

         new ProviderGlossaryTerm(
            "Monthly Active User",
            "An end user seen at least once in the current calendar month, counted against a limit that Draritix sets per tenant.",
            "Waypoint counts as monthly active every end user whose last request falls in the current calendar month. The limit comes with the tenant, from its Waypoint contract when the party register created it. When an end user identifies while the count has reached the limit, that end user is marked as beyond the limit for the month: experiences are still shown to them and their progress is kept, but their page views and the events of the application are refused and counted as refusals. The mark is held in the database, so every node of the server gives the same answer, also after a restart (column MaxMonthlyActiveUsers of Admin.Tenants and column LastSeen of Tenant.EndUsers)."),

         new ProviderGlossaryTerm(
            "Account",
            "A company to which end users belong, such as a customer of the tenant, used for targeting and for progress shared by colleagues.",
            "Many products are used by several people of one customer. Waypoint keeps such a customer as an account, known by the id the application gives it, with a name and attributes such as its number of employees or its country. An account is created when an end user names it or when it is written through the API, and it can be deleted through the API. Segments can select on the attributes of the account, and an experience can keep its progress per account instead of per person, so a checklist ticked off by one colleague is ticked off for all (table Tenant.Accounts)."),

         new ProviderGlossaryTerm(
            "Attribute",
            "A named value stored on an end user or an account, such as the plan or the segment codes, on which segments and rules select.",
            "Next to the fixed fields, an end user or account carries any number of attributes, each with a code and a value held as text, with lists separated by commas. Attributes are written through the API, one end user at a time or in batches, such as by an hourly job of the tenant that fills the segment codes. Writing an attribute replaces the value stored, writing an empty value removes it, and attributes not mentioned stay as they are. Segment rules read them, and so do the rules that skip a checklist item or tick it off (columns Attributes, Plan and SegmentCodes of Tenant.EndUsers, and column Attributes of Tenant.Accounts)."),

         new ProviderGlossaryTerm(
            "Segment",
            "An audience defined by rules on attributes of end users and accounts, on events and on experiences done, which an experience targets.",
            "A segment has a code, a name, a description and a rule. The rule is a tree of groups, in which all or any of the parts must hold or a part must not hold, and of conditions on an attribute of the end user or account, on an event or on an experience, compared with operators such as equals, contains, exists, within a number of days or completed. An experience aimed at a segment is shown only to its members; an experience without a segment is for everyone. Each time a segment is written, Waypoint counts the end users it selects and keeps that count with the moment of counting (table Tenant.Segments)."),

         new ProviderGlossaryTerm(
            "Experience",
            "One piece of in-app guidance as the end user sees it: a tour, tooltip, hotspot, checklist, modal, banner, slide-out or resource centre.",
            "An experience belongs to one application, is identified by a code and has a kind, an optional segment, triggers that start it, a frequency, an optional period in which it is shown, whether the end user may close it, and a priority that settles which one goes first when several want the same moment. Its content consists of steps with texts in one or more languages. An experience is a draft while it is built, published once end users can see it, and can later be paused, resumed or archived; a change to a published experience goes into a new draft. Its behaviour is further set by its order mode, its progress scope, whether end users may replay it and whether it stops once its goal is reached (table Tenant.Experiences, with steps, triggers and texts in its column Definition)."),

         new ProviderGlossaryTerm(
            "Version",
            "A numbered state of the content of an experience: the draft version is edited, the published version is what end users see.",
            "Changes to an experience are made in its draft version, so they do not reach end users while being worked on. Publishing freezes the draft, with its steps and only its approved texts, as the new published version, which end users get from then on; the next change starts a new draft. A publication can name the draft version that was reviewed, and is then refused when the draft has changed since. An archived experience cannot be published. Publishing needs a right of its own: the role publisher or administrator for an editor, and for a token both the scope for publishing and the permission to publish (columns DraftVersion, PublishedVersion and PublishDraftVersion of Tenant.Experiences)."),

         new ProviderGlossaryTerm(
            "Step",
            "One part of an experience: a step of a tour, an item of a checklist, the single message of a tooltip or modal, or an entry of a resource centre.",
            "A step has a stable code that survives reordering, a position, the page and element it is attached to, where its bubble appears and whether the rest of the page is dimmed, and texts per language. It moves on when the end user presses next, clicks the element or when a chosen event arrives, optionally only with certain properties. A step can open another experience, for instance a tour from a checklist item, or link to an article; an entry of a resource centre offers search, tours, a checklist, articles, ideas or contact. A step that was part of a published version is never deleted but retired, so the history of what end users saw stays readable (tables Analytics.StepStates and Analytics.ExperienceStepStatisticsByCode)."),

         new ProviderGlossaryTerm(
            "Anchor",
            "The element on a page of the application that a step or trigger is attached to, found by a data attribute, an automation id or a CSS selector.",
            "Guidance points at something on the screen, so a step, or a click or element trigger, names the element it belongs to. Waypoint recognises a dedicated data-waypoint attribute, an automation id or a CSS selector; a step that is not tied to an element has none. The snippet waits for the anchor to appear, five seconds unless the step sets otherwise, before it counts as missing; it then skips the step and reports it. Missing anchors usually mean the application changed; they are listed per step and page for the editors until resolved, and counted per step in the statistics (column AnchorMissing of Analytics.ExperienceStepStatisticsByCode)."),

         new ProviderGlossaryTerm(
            "Trigger",
            "A way in which an experience can start: on a page, when an element becomes visible, on an event, on a click, after a delay or by hand.",
            "An experience can have several triggers, each of which can be switched off without deleting it. A page trigger lists the pages, as paths with an asterisk as wildcard; an element or click trigger names an anchor; an event trigger names an event and optional conditions on its properties; a delay trigger waits a number of seconds; a manual trigger starts only from a script call. A trigger either starts the experience at once or only offers it, starting it when the end user accepts. Per trigger it is set whose earlier completion suppresses it, the end user's or the company's, and whether its showings count against throttling; a click or event of the end user usually does not (column Definition of Tenant.Experiences)."),

         new ProviderGlossaryTerm(
            "Throttling",
            "The limits that keep an end user from receiving too much guidance at once; an experience that would exceed them is held back.",
            "Each experience has a frequency: once, once per session, every time or every so many days. Once means that a completion or dismissal ends it for good; the other frequencies only suppress it within the session or the days. On top of that Draritix sets limits per tenant that apply to all experiences together: how many new experiences an end user gets per day, the minutes between two of them, the number of modals per session and a quiet period right after sign-up; a limit of zero is off. At most one new throttled experience starts per page, and a tour or checklist in progress is not throttled again. When an experience applies but a limit stands in the way, Waypoint holds it back and tells the snippet so, with the first moment it could be shown when that is known (table Client.ClientExperiencesBySession, columns HeldBack, HeldBackReason and NextChance)."),

         new ProviderGlossaryTerm(
            "Order Mode",
            "How the steps of an experience may be taken: one after another, in any order, or all visible but opened one at a time.",
            "In sequential mode a step appears only once the previous one is completed, which is the default for a tour. In free mode every step or item is available at any moment, in any order, the default for a checklist. In locked mode all items are visible, but each can be started only once the one before it is done. Waypoint keeps the last step completed for a sequential experience, so it resumes after it, and the state of every item for the other two modes (column OrderMode of Tenant.Experiences)."),

         new ProviderGlossaryTerm(
            "Progress Scope",
            "Whether the progress of an experience is kept per end user or shared by all end users of the same account.",
            "With scope end user, each person has their own progress. With scope account, a step done by one colleague counts as done for everyone of that company, which suits a checklist for setting up a product once per customer. The first completion by anyone of the company is recorded for the company and is not overwritten by later ones; dismissing an experience is never shared, so one person closing a tour does not take it away from the others (column ProgressScope of Tenant.Experiences, tables Analytics.AccountStates and Analytics.StepStates)."),

         new ProviderGlossaryTerm(
            "Checklist Item",
            "A task in a checklist that is ticked off by an event, by a rule on attributes, by a click or by the end user, or skipped by a rule.",
            "A checklist lists tasks for the end user or the company to complete. Each item is a step, and is done when the application sends its completion event, optionally only with certain properties, when a rule on attributes shows the work was done already, also before the checklist existed, when the end user clicks it through or ticks it by hand. A rule can also skip an item that does not apply. An item can be marked as not required for the checklist to count as complete. Each item records whether it is done or skipped, how and when (table Analytics.StepStates)."),

         new ProviderGlossaryTerm(
            "Goal",
            "The event that an experience should lead to within a number of days, such as a first import, used to measure its effect.",
            "An experience can have a goal: a named event that should follow within a set number of days after the experience was first shown. Waypoint records when the goal was reached, for the end user and for the company, so the effect of a tour can be read as the share of end users that reached the goal afterwards. Whether an event from before the first showing counts can be chosen; it is off by default, which keeps the measurement of the effect clean, and it is needed when an experience should stop being started automatically once its goal is already reached (column StopOnGoal of Tenant.Experiences, column GoalReached of Analytics.UserStates and Analytics.AccountStates)."),

         new ProviderGlossaryTerm(
            "Replay",
            "Starting an experience again that the end user already saw or finished, from the resource centre, a link or a script call.",
            "An experience marked replayable, which is the default, can be started again at any time; a replay skips every check except the segment. A replay is counted separately and never changes the moments of completion or goal reached, so the statistics keep telling what the first time achieved. For every showing Waypoint records how it began: automatically by a trigger, on the end user's own action such as a click, after accepting an offer, or as a replay, and the statistics can be split this way (column Replayable of Tenant.Experiences, columns Replays and OriginFirst of Analytics.UserStates)."),

         new ProviderGlossaryTerm(
            "User State",
            "The record of what one end user did with one experience: when it was first shown, the step reached, completion, dismissal and goal.",
            "For every end user and experience Waypoint keeps one state: the version last seen, how often it was shown, how it was first started, how often it was replayed, the last step completed and the moments it was first shown, completed, dismissed and its goal reached. This state is what keeps an experience from being shown again when it should not be, and it is the source for the analysis per end user. The state of a company is kept beside it, from the first time anyone of the company saw the experience (tables Analytics.UserStates and Analytics.AccountStates)."),

         new ProviderGlossaryTerm(
            "Event",
            "Something that happened in the application and was reported to Waypoint: an experience shown, a step, a page view or an own event.",
            "Events are of three kinds: about experiences, such as shown or a step completed, page views, and events the application defines itself, such as an import completed, with optional properties. The snippet sends them, and a server can send events of the application through the API, up to 1,000 at a time. They feed triggers, goals, checklist items and segments. Page views and own events are refused without the consent of the end user for statistics, beyond the monthly active users of the tenant and above its events per hour; events about experiences are accepted regardless, since they carry progress. Raw events are kept for 90 days by default; Waypoint condenses each closed hour per application, event code, experience, step and way of starting into counts of events and distinct end users, kept for three years, which make analysis over long periods fast (tables Analytics.EventHours and Analytics.ExperienceStepStatisticsByCode)."),

         new ProviderGlossaryTerm(
            "Text",
            "The wording of a step or experience in one language, written by an editor, translated by machine or imported, and shown only once approved.",
            "Every title, body and button label of a step, and the heading, description and completion message of a checklist or resource centre, is held per language in a small subset of Markdown. A text that an editor writes counts as approved when it is saved. An author can have missing languages translated by machine, within the monthly ceiling of the tenant; such a translation is shown only after an editor has reviewed and approved it, and it is marked stale when its source text changes. Only approved texts are published. Where an approved text is missing in the language of the end user, the default language of the application is used, and after that English (column Definition of Tenant.Experiences)."),

         new ProviderGlossaryTerm(
            "Theme",
            "The look of experiences in an application: colours for light and dark mode, corner radius, font and optional custom CSS.",
            "A theme sets the accent, background and text colours for light and dark mode, the rounding of corners and a font, which otherwise follows the page; the snippet picks light or dark after the page it runs on. When a theme is saved, in the console or through the API, its contrast is checked against WCAG 2.2 AA in both modes, and custom CSS is accepted only when it styles the experiences alone, without imports, outside addresses, fonts or script. An application can have a default theme and an experience can choose another (column Theme of Tenant.Applications)."),

         new ProviderGlossaryTerm(
            "Editor",
            "An employee of the tenant who works in the console of Waypoint as viewer, author, publisher or administrator.",
            "An administrator invites an editor by e-mail address with a role; the invitation is bound to the person at the first sign-in through Draritix Cloud with that address, and Waypoint keeps when each editor first and last signed in. The roles build on each other: a viewer looks at results, an author also writes drafts, segments and translations, a publisher also publishes, pauses and archives experiences, and an administrator also manages the editors, applications, themes and tokens and deletes end users. This way content can be reviewed by someone else before it reaches all end users at once. The last administrator cannot be removed, and nobody changes their own role. System operators of Draritix are not editors, but may act in every tenant."),

         new ProviderGlossaryTerm(
            "API Token",
            "A key with which a tool reads and writes the data of one tenant, limited by scopes and by whether it may publish.",
            "An administrator creates a token in the console, or a tool with the scope for settings does so through the API, with a name, a set of scopes and optionally an expiry date; without one the token never expires. The scopes are reading, writing or deleting end users, writing events, writing content, publishing content, changing settings and reading analytics. Publishing needs both its scope and an explicit permission on the token. The token is shown once and stored only as a SHA-256 hash; Waypoint records when it was last used, and revoking it ends it at once. Draritix holds superuser tokens of its own for the tenants and the party register, which belong to no tenant and are accepted only from listed addresses (table Session.CurrentTokens)."),

         new ProviderGlossaryTerm(
            "Party Register",
            "The customers of Draritix as an hourly job of Draritix Cloud uploads them to Waypoint, from which tenants are made and kept up to date.",
            "Draritix keeps its customers, their contracts and addresses in its own customer administration. Every hour a job of Draritix Cloud uploads the complete set of parties with a running contract to Waypoint, using a superuser token. Waypoint stores them as the party register: a party with a Waypoint contract and no tenant becomes a tenant with the limits of that contract, and a known tenant gets its name, address, language and limits refreshed, while its code stays. A party missing from a later upload, or whose Waypoint contract ended, is marked rather than deleted or suspended, so a system operator can decide. One upload runs at a time, and each is recorded with the numbers of parties added, changed, unchanged and absent and of tenants created, refreshed and refused (tables Admin.Parties, Admin.ReplicationParties, Admin.ReplicationStates and Admin.ReplicationRuns)."),
      });

   /// <summary>
   /// The glossary of the terms of Draritix Waypoint.
   /// </summary>
   /// <param name="owner">The global state of the process.</param>
   /// <param name="executionOptions">The options of this execution.</param>
   public override ProviderGlossary GetGlossary(
      GlobalState         owner,
      ExecutionOptions    executionOptions
   ) =>
      glossary;

   /// <summary>
   /// The tables of this application.
   /// </summary>
   private static readonly TableDefinition[] tables = CreateTables();
   /// <summary>
   /// The tables of this application, by schema and table name.
   /// </summary>
   private static readonly Dictionary<string, TableDefinition> tablesByName =
      tables.ToDictionary(
         t =>
            $"{t.Schema}.{t.Name}",
         StringComparer.OrdinalIgnoreCase
      );

   /// <summary>
   /// Every table is registered under the CATALOG constant, so a query names the catalog first and
   /// then schema and table, as the sample statements do.
   /// </summary>
   protected override string MainCatalog => CATALOG;

   /// <summary>
   /// The moment at which the driver was created.
   /// </summary>
   private static readonly DateTime DRIVER_CREATED_ON =
      new(2026, 11, 18);

   /// <summary>
   /// The moment the driver was reviewed for correctness.
   /// </summary>
   private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON =
      new(2026, 11, 18);

   /// <summary>
   /// The moment at which the definition of the data (discretion) was reviewed.
   /// </summary>
   private static readonly DateTime DRIVER_LAST_DISCRETION_REVIEW_ON =
      new(2026, 12, 5);
   /// <summary>
   /// The tables of this application.
   /// </summary>
   internal static IReadOnlyList<TableDefinition> Tables =>
      tables;

   /// <summary>
   /// The tables of this driver with the names of their columns and whether they have a required parameter.
   /// </summary>
   public static IEnumerable<(
      string DataModel,
      string Name,
      string[] InputColumns,
      bool HasRequiredParameter
   )> DescribeTables() =>
      from t in tables
      select
      (
         t.Schema,
         t.Name,
         t.Columns.Select(
            c =>
               c.Name
         ).ToArray(),
         t.Joins != null &&
         t.Joins.Any(
            p => p.Item3
         )
      );

   /// <summary>
   /// The table of this driver a given data container table definition describes.
   /// </summary>
   internal static TableDefinition GetTable(
      ObjectDefinition objectDefinition
   )
   {
      // A missing definition, or one without a schema, cannot belong to this driver, so the lookup
      // stops before it builds a key from null parts.
      if (objectDefinition?.SchemaName == null)
      {
         return null;
      }

      // The key has the form Schema.TableName, the same form tablesByName was built with, and the
      // match ignores case: Tenant.endusers finds Tenant.EndUsers. A name not in the list, such as
      // a table of another driver, yields null, which the read and write paths treat as "not ours"
      // and hand to the base class.
      return
         tablesByName.TryGetValue(
            $"{objectDefinition.SchemaName}.{objectDefinition.TableName}",
            out TableDefinition table
         )
            ? table
            : null;
   }

   /// <summary>
   /// The tables field is initialized from this method, and tablesByName is built from tables;
   /// static initializers in one file run in textual order, so tables must stay declared before
   /// tablesByName. The table names in the list are distinct across schemas, which BuildBodyText
   /// relies on when it looks a table up by name alone, and ToDictionary would throw on a duplicate
   /// Schema.Name.
   /// </summary>
   private static TableDefinition[] CreateTables() =>
      new[]
      {
         // Tenant

         new TableDefinition(
            SCHEMA_TENANT,
            "EndUsers",
            "fenladex_wpd_end_users",
            EndpointKind2.Standard,
            "/odata/v1/{tenant}/EndUsers",
            "Id",
            new[]
            {
               new ColumnDefinition("Id", "string", "id", false, true, true, ColumnFlags.None2),
               new ColumnDefinition("Uid", "guid", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Name", "string", "name", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("Email", "string", "email", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("Language", "string", ATTRIBUTE_LANGUAGE, true, true, false, ColumnFlags.None2),
               new ColumnDefinition("TimeZone", "string", "time_zone", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("Account", "string", "account", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("SignedUp", "datetime", "signed_up", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("FirstSeen", "datetime", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("LastSeen", "datetime", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Sessions", "int32", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("SegmentCodes", "string", "attributes.segment_codes", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("Plan", "string", "attributes.plan", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("Attributes", "string", "attributes", true, true, false, ColumnFlags.Json2),
            }
         )
         {
            // For end users, Paging Full sends inserts, single or bulk, through SendBatch to the
            // batch path in Filter. IsDistinct makes an update go through that same batch path
            // with the key in the body, and OrderBy holds the path a delete sends DELETE to, with
            // {key} replaced by the escaped key.
            Paging = SyncMode.Full,
            Filter = "/api/v1/end-users/batch",
            IsDistinct = true,
            OrderBy = "/api/v1/end-users/{key}",
         },

         new TableDefinition(
            SCHEMA_TENANT,
            "Accounts",
            "fenladex_wpd_accounts",
            EndpointKind2.Standard,
            "/odata/v1/{tenant}/Accounts",
            "Id",
            new[]
            {
               new ColumnDefinition("Id", "string", "id", false, true, true, ColumnFlags.None2),
               new ColumnDefinition("Uid", "guid", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Name", "string", "name", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("Attributes", "string", "attributes", true, true, false, ColumnFlags.Json2),
            }
         )
         {
            // Accounts are written the same way as end users: inserts by batch to Filter, updates
            // as a batch of one with the key in the body, deletes by DELETE on the OrderBy path.
            Paging = SyncMode.Full,
            Filter = "/api/v1/accounts/batch",
            IsDistinct = true,
            OrderBy = "/api/v1/accounts/{key}",
         },

         new TableDefinition(
            SCHEMA_TENANT,
            "Segments",
            "fenladex_wpd_segments",
            EndpointKind2.Standard,
            "/odata/v1/{tenant}/Segments",
            "Code",
            new[]
            {
               new ColumnDefinition("Code", "string", "code", false, true, true, ColumnFlags.None2),
               new ColumnDefinition("Uid", "guid", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Name", "string", "name", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("Rule", "string", "rule", true, true, false, ColumnFlags.Lookup),
               new ColumnDefinition("EndUsersCount", "int32", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Counted", "datetime", null, true, false, false, ColumnFlags.None2),
            }
         )
         {
            // Paging Delta makes an insert a PUT to the path in Filter, with the key escaped into
            // {key} and removed from the body. WhereClause is the path an update sends PATCH to,
            // and OrderBy the path of a delete.
            Paging = SyncMode.Delta,
            Filter = "/api/v1/segments/{key}",
            WhereClause = "/api/v1/segments/{key}",
            OrderBy = "/api/v1/segments/{key}",
         },

         new TableDefinition(
            SCHEMA_TENANT,
            "Experiences",
            "fenladex_wpd_experiences",
            EndpointKind2.Standard,
            "/odata/v1/{tenant}/Experiences",
            "Code",
            new[]
            {
               new ColumnDefinition("Code", "string", "code", false, true, true, ColumnFlags.None2),
               new ColumnDefinition("Uid", "guid", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Name", "string", "name", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("Kind", "string", "kind", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("Application", "string", "application", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("Segment", "string", "segment", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("OrderMode", "string", "order_mode", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("ProgressScope", "string", "progress_scope", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("Replayable", "boolean", "replayable", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("StopOnGoal", "boolean", "stop_on_goal", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("Frequency", "string", "frequency", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("State", "string", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("DraftVersion", "int32", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("PublishedVersion", "int32", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Definition", "string", string.Empty, true, true, false, ColumnFlags.Json2),
               new ColumnDefinition("PublishDraftVersion", "int32", "draft_version", true, true, false, ColumnFlags.Computed),
            }
         )
         {
            // Paging Lookup makes an insert one POST to Filter, sent without retry. GroupBy names
            // PublishDraftVersion: in an update its value is not part of the PATCH body but goes
            // as a separate POST to the PATCH path plus /publish, after the other changes. On
            // insert BuildBody drops it, since its kind is Computed.
            Paging = SyncMode.Lookup,
            Filter = "/api/v1/experiences",
            WhereClause = "/api/v1/experiences/{key}",
            OrderBy = "/api/v1/experiences/{key}",
            GroupBy = "PublishDraftVersion",
         },

         new TableDefinition(
            SCHEMA_TENANT,
            "Applications",
            "fenladex_wpd_applications",
            EndpointKind2.Standard,
            "/odata/v1/{tenant}/Applications",
            "Code",
            new[]
            {
               new ColumnDefinition("Code", "string", "code", false, true, true, ColumnFlags.None2),
               new ColumnDefinition("Uid", "guid", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Name", "string", "name", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("Origins", "string", "origins", true, true, false, ColumnFlags.List2),
               new ColumnDefinition("Theme", "string", "theme", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("DefaultLanguage", "string", "default_language", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("Enabled", "boolean", "enabled", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("PublicKey", "string", null, true, false, false, ColumnFlags.None2),
            }
         )
         {
            // Applications are inserted by POST to Filter, changed by PATCH and deleted by DELETE
            // on the key path; with no GroupBy, an update here never sends a publish request.
            Paging = SyncMode.Lookup,
            Filter = "/api/v1/applications",
            WhereClause = "/api/v1/applications/{key}",
            OrderBy = "/api/v1/applications/{key}",
         },

         // Analytics

         new TableDefinition(
            SCHEMA_ANALYTICS,
            "UserStates",
            "fenladex_wpd_user_states",
            EndpointKind2.Standard,
            "/odata/v1/{tenant}/UserStates",
            null,
            new[]
            {
               new ColumnDefinition("EndUser", "string", null, false, false, false, ColumnFlags.None2),
               new ColumnDefinition("Experience", "string", null, false, false, false, ColumnFlags.None2),
               new ColumnDefinition("Version", "int32", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("TimesShown", "int32", null, false, false, false, ColumnFlags.None2),
               new ColumnDefinition("OriginFirst", "string", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Replays", "int32", null, false, false, false, ColumnFlags.None2),
               new ColumnDefinition("FirstShown", "datetime", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("LastStep", "string", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Completed", "datetime", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Dismissed", "datetime", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("GoalReached", "datetime", null, true, false, false, ColumnFlags.None2),
            }
         ),

         new TableDefinition(
            SCHEMA_ANALYTICS,
            "AccountStates",
            "fenladex_wpd_account_states",
            EndpointKind2.Standard,
            "/odata/v1/{tenant}/AccountStates",
            null,
            new[]
            {
               new ColumnDefinition("Account", "string", null, false, false, false, ColumnFlags.None2),
               new ColumnDefinition("Experience", "string", null, false, false, false, ColumnFlags.None2),
               new ColumnDefinition("OrderMode", "string", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("ProgressScope", "string", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("FirstShown", "datetime", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Completed", "datetime", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("GoalReached", "datetime", null, true, false, false, ColumnFlags.None2),
            }
         ),

         new TableDefinition(
            SCHEMA_ANALYTICS,
            "StepStates",
            "fenladex_wpd_step_states",
            EndpointKind2.Standard,
            "/odata/v1/{tenant}/StepStates",
            null,
            new[]
            {
               new ColumnDefinition("Account", "string", null, false, false, false, ColumnFlags.None2),
               new ColumnDefinition("Experience", "string", null, false, false, false, ColumnFlags.None2),
               new ColumnDefinition("Step", "string", null, false, false, false, ColumnFlags.None2),
               new ColumnDefinition("State", "string", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Origin", "string", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("DoneBy", "string", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("DoneAt", "datetime", null, true, false, false, ColumnFlags.None2),
            }
         ),

         new TableDefinition(
            SCHEMA_ANALYTICS,
            "EventHours",
            "fenladex_wpd_event_hours",
            EndpointKind2.Standard,
            "/odata/v1/{tenant}/EventHours",
            null,
            new[]
            {
               new ColumnDefinition("Hour", "datetime", null, false, false, false, ColumnFlags.None2),
               new ColumnDefinition("Experience", "string", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Step", "string", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Code", "string", null, false, false, false, ColumnFlags.None2),
               new ColumnDefinition("EventsCount", "int64", null, false, false, false, ColumnFlags.None2),
               new ColumnDefinition("EndUsersCount", "int32", null, false, false, false, ColumnFlags.None2),
            }
         ),

         // The driver table reads the analysis of what one step of one experience registered over a period:
         // people who saw it and dropped off at it, how long that took, and where no anchor was found.

         new TableDefinition(
            SCHEMA_ANALYTICS,
            "ExperienceStepStatisticsByCode",
            "fenladex_wpd_experience_step_statistics",
            EndpointKind2.Keyed,
            "/api/v1/analytics/experiences/{code}",
            null,
            new[]
            {
               new ColumnDefinition("Experience", "string", null, false, false, false, ColumnFlags.None2),
               new ColumnDefinition("PeriodFrom", "datetime", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("PeriodTo", "datetime", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Step", "string", "code", false, false, false, ColumnFlags.None2),
               new ColumnDefinition("Seq", "int32", "seq", true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Shown", "int32", "shown", true, false, false, ColumnFlags.None2),
               new ColumnDefinition("EndUsers", "int32", "end_users", true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Completed", "int32", "completed", true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Closed", "int32", "closed", true, false, false, ColumnFlags.None2),
               new ColumnDefinition("MedianSeconds", "int32", "median_seconds", true, false, false, ColumnFlags.None2),
               new ColumnDefinition("AnchorMissing", "int32", "anchor_missing", true, false, false, ColumnFlags.None2),
            }
         )
         {
            // The three entries, all required, turn this table into a table function with
            // parameters code, date_from and date_to; DescribeTables reports it as having a
            // required parameter, and GetExperienceStepStatistics reads the three to build its
            // request.
            Joins = new[]
            {
               ("code", "string", true),
               ("date_from", "datetime", true),
               ("date_to", "datetime", true),
            },
         },

         // Admin

         new TableDefinition(
            SCHEMA_ADMIN,
            "Tenants",
            "fenladex_wpd_tenants",
            EndpointKind2.Global,
            "/api/v1/admin/tenants",
            "Code",
            new[]
            {
               new ColumnDefinition("Code", "string", "code", false, true, true, ColumnFlags.None2),
               new ColumnDefinition("Uid", "guid", "uid", true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Name", "string", "name", true, true, true, ColumnFlags.None2),
               new ColumnDefinition("AddressLine1", "string", "address_line_1", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("AddressLine2", "string", "address_line_2", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("AddressLine3", "string", "address_line_3", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("PostalCode", "string", "postal_code", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("City", "string", "city", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("CountryCode", "string", "country_code", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("Website", "string", "website", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("PtyUid", "guid", "pty_uid", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("State", "string", "state", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("DateSuspended", "datetime", "date_suspended", true, false, false, ColumnFlags.None2),
               new ColumnDefinition("SuspensionReason", "string", "suspension_reason", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("MaxMonthlyActiveUsers", "int32", "max_monthly_active_users", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("MaxEventsPerHour", "int32", "max_events_per_hour", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("TranslationCeiling", "decimal", "translation_ceiling", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("MaxNewPerDay", "int32", "max_new_per_day", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("MinGapMinutes", "int32", "min_gap_minutes", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("MaxModalsPerSession", "int32", "max_modals_per_session", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("QuietSecondsAfterSignUp", "int32", "quiet_seconds_after_sign_up", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("LanguageCode", "string", "language_code", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("TimeZone", "string", "time_zone", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("Note", "string", "note", true, true, false, ColumnFlags.None2),
               new ColumnDefinition("PartyRefreshed", "datetime", "date_party_refreshed", true, false, false, ColumnFlags.None2),
               new ColumnDefinition("PartyAbsentSince", "datetime", "date_party_absent", true, false, false, ColumnFlags.None2),
               new ColumnDefinition("ContractEnd", "datetime", "date_contract_end", true, false, false, ColumnFlags.None2),
            }
         )
         {
            // Tenants use the same write paths as the tenant tables, but under the admin paths.
            // Being in the Admin schema, the table is registered for a superuser token as well.
            Paging = SyncMode.Lookup,
            Filter = "/api/v1/admin/tenants",
            WhereClause = "/api/v1/admin/tenants/{key}",
            OrderBy = "/api/v1/admin/tenants/{key}",
         },

         // Only a superuser token may call the respective paths of the service of Draritix Waypoint.

         new TableDefinition(
            SCHEMA_ADMIN,
            "Parties",
            "fenladex_wpd_parties",
            EndpointKind2.Global,
            "/api/v1/admin/parties?include_absent=true",
            "PtyUid",
            PartyColumns(false)
         ),

         new TableDefinition(
            SCHEMA_ADMIN,
            "ReplicationParties",
            "fenladex_wpd_replication_parties",
            EndpointKind2.Global,
            "/api/v1/admin/parties?include_absent=true",
            "PtyUid",
            PartyColumns(true)
         )
         {
            Paging = SyncMode.Replication,
            Filter = "/api/v1/admin/replication/parties",
         },

         new TableDefinition(
            SCHEMA_ADMIN,
            "ReplicationStates",
            "fenladex_wpd_replication_states",
            EndpointKind2.Keyed,
            "/api/v1/admin/replication",
            null,
            RunColumns()
         ),

         new TableDefinition(
            SCHEMA_ADMIN,
            "ReplicationRuns",
            "fenladex_wpd_replication_runs",
            EndpointKind2.Global,
            "/api/v1/admin/replication/runs",
            "RunAt",
            RunColumns()
         ),

         // Client

         new TableDefinition(
            SCHEMA_CLIENT,
            "ClientSessionsByKey",
            "fenladex_wpd_client_sessions",
            EndpointKind2.Keyed,
            "/api/v1/client/identify",
            null,
            new[]
            {
               new ColumnDefinition("Session", "string", "session", true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Expires", "datetime", "expires", true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Language", "string", ATTRIBUTE_LANGUAGE, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Renderer", "string", "renderer", true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Theme", "string", "theme", true, false, false, ColumnFlags.None2),
               new ColumnDefinition("ExperiencesCount", "int32", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("ExperiencesJson", "string", "experiences", true, false, false, ColumnFlags.None2),
            }
         )
         {
            // key and user_id are required. signature and secret are each optional, but
            // GetClientSessions refuses the call when both are missing and signs with the secret
            // when only it is given. language and page are passed on to the sign-in when present.
            Joins = new[]
            {
               ("key", "string", true),
               ("user_id", "string", true),
               ("signature", "string", false),
               ("secret", "string", false),
               (ATTRIBUTE_LANGUAGE, "string", false),
               ("page", "string", false),
            },
         },

         new TableDefinition(
            SCHEMA_CLIENT,
            "ClientExperiencesBySession",
            "fenladex_wpd_client_experiences",
            EndpointKind2.Keyed,
            "/api/v1/client/experiences",
            null,
            new[]
            {
               new ColumnDefinition("Code", "string", "code", false, false, false, ColumnFlags.None2),
               new ColumnDefinition("Kind", "string", "kind", true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Version", "int32", "version", true, false, false, ColumnFlags.None2),
               new ColumnDefinition("OrderMode", "string", "order_mode", true, false, false, ColumnFlags.None2),
               new ColumnDefinition("ResumeAt", "string", "resume_at", true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Title", "string", "title", true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Body", "string", "body", true, false, false, ColumnFlags.None2),
               new ColumnDefinition("StepsJson", "string", "steps", true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Language", "string", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("HeldBack", "boolean", null, false, false, false, ColumnFlags.None2),
               new ColumnDefinition("HeldBackReason", "string", "reason", true, false, false, ColumnFlags.None2),
               new ColumnDefinition("NextChance", "datetime", "next_chance", true, false, false, ColumnFlags.None2),
            }
         )
         {
            // The session comes from ClientSessionsByKey and the page is required; language falls
            // back to the Language attribute of the connection.
            Joins = new[]
            {
               ("session", "string", true),
               ("page", "string", true),
               (ATTRIBUTE_LANGUAGE, "string", false),
            },
         },

         // Session

         new TableDefinition(
            SCHEMA_SESSION,
            "CurrentTokens",
            "fenladex_wpd_current_tokens",
            EndpointKind2.Keyed,
            null,
            null,
            new[]
            {
               new ColumnDefinition("Name", "string", "token", true, false, false, ColumnFlags.None2),
               new ColumnDefinition("TenantCode", "string", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("TenantName", "string", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("TenantUid", "guid", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Scopes", "string", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("MayPublish", "boolean", "may_publish", true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Expires", "datetime", "expires", true, false, false, ColumnFlags.None2),
            }
         ),

         new TableDefinition(
            SCHEMA_SESSION,
            "WriteBatches",
            "fenladex_wpd_write_batches",
            EndpointKind2.Keyed,
            null,
            null,
            new[]
            {
               new ColumnDefinition("BatchNumber", "int64", null, false, false, false, ColumnFlags.None2),
               new ColumnDefinition("TableName", "string", null, false, false, false, ColumnFlags.None2),
               new ColumnDefinition("Method", "string", null, false, false, false, ColumnFlags.None2),
               new ColumnDefinition("Path", "string", null, false, false, false, ColumnFlags.None2),
               new ColumnDefinition("RowsSent", "int32", null, false, false, false, ColumnFlags.None2),
               new ColumnDefinition("Accepted", "int32", null, false, false, false, ColumnFlags.None2),
               new ColumnDefinition("Refused", "int32", null, false, false, false, ColumnFlags.None2),
               new ColumnDefinition("MessageCode", "string", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("MessageText", "string", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("Started", "datetime", null, false, false, false, ColumnFlags.None2),
               new ColumnDefinition("DurationMs", "int64", null, false, false, false, ColumnFlags.None2),
            }
         ),

         new TableDefinition(
            SCHEMA_SESSION,
            "WriteRefusals",
            "fenladex_wpd_write_refusals",
            EndpointKind2.Keyed,
            null,
            null,
            new[]
            {
               new ColumnDefinition("BatchNumber", "int64", null, false, false, false, ColumnFlags.None2),
               new ColumnDefinition("RowIndex", "int32", null, false, false, false, ColumnFlags.None2),
               new ColumnDefinition("Id", "string", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("MessageCode", "string", null, true, false, false, ColumnFlags.None2),
               new ColumnDefinition("MessageText", "string", null, true, false, false, ColumnFlags.None2),
            }
         ),
      };

   /// <summary>
   /// Registers the tables of this driver that the token may read: a superuser token the tables of the
   /// schemas Admin and Session, any other token all tables.
   /// </summary>
   protected override void RegisterDataContainerMetadata(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IConnection connection,
      DataContainerMetadata dataContainerMetadata
   )
   {
      // The base registration runs first, and the tables of this driver are then added to the same
      // metadata.
      base.RegisterDataContainerMetadata(
         owner,
         executionOptions,
         sqlExecutionStep,
         connection,
         dataContainerMetadata
      );

      // This call precedes the reads of IsSuperuser and TenantCode below, which decide the tenant
      // segment of the paths and which tables are registered, so it must stay first.
      ReadTokenInformation(owner, executionOptions, sqlExecutionStep);

      string tenant;

      // A superuser token belongs to no tenant, so the {tenant} placeholder gets a dash. The
      // tables whose paths contain that placeholder are all in the Tenant and Analytics schemas,
      // which the loop below skips for a superuser.
      if (IsSuperuser)
      {
         tenant = "-";
      }
      else
      {
         // A tenant token without a tenant code cannot address the OData paths, so registration
         // stops with itgenwpd020 instead of registering paths with an empty tenant segment.
         string tenantCode =
            TenantCode
            ??
            throw new DraritixSystemException(
               owner,
               executionOptions,
               "itgenwpd020",
               "Missing tenant code."
            );

         // The code goes into a path segment and is escaped for it: a code "acme co" becomes
         // acme%20co.
         tenant =
            Uri.EscapeDataString(tenantCode);
      }

      // Tables are registered in the order of the list.
      foreach (TableDefinition table in tables)
      {
         // A superuser gets only the Admin and Session schemas; any other token gets all tables,
         // the Admin ones included.
         if (
            IsSuperuser &&
            table.Schema != SCHEMA_ADMIN &&
            table.Schema != SCHEMA_SESSION
         )
         {
            continue;
         }

         // Keyed tables are filled by this driver's own readers in
         // GetDataForAddedApplicationTables, so they are registered as generic entities; Standard
         // and Global tables are read over HTTP by the base OData and JSON code.
         if (table.Owner == EndpointKind2.Keyed)
         {
            RegisterDriverTable(
               owner,
               executionOptions,
               sqlExecutionStep,
               dataContainerMetadata,
               table
            );
         }
         else
         {
            RegisterHttpTable(
               owner,
               executionOptions,
               sqlExecutionStep,
               dataContainerMetadata,
               table,
               tenant
            );
         }
      }

      // Logged at debug level with the tenant code, which is empty in the text when the token has
      // none.
      DraritixTrace.WriteLine(
         owner,
         executionOptions,
         $"Registered {tables.Length:N0} tables of Draritix Waypoint for tenant '{TenantCode}'.",
         "itgenwpd021",
         LoggingLevel.Debug,
         null,
         null,
         null,
         tables.Length
      );
   }

   /// <summary>
   /// Registers a table read over HTTP; an OData table by its column names, any other by the JSON properties.
   /// </summary>
   private void RegisterHttpTable(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      DataContainerMetadata dataContainerMetadata,
      TableDefinition table,
      string tenant
   )
   {
      // Only Standard tables are OData: they require field selection and are read by column name,
      // while the Global admin tables do not allow field selection and are read by JSON property.
      bool isOData =
         table.Owner == EndpointKind2.Standard;

      // Each Standard and Global table in the list has a path; a null path stops registration with
      // itgenwpd023.
      string path =
         table.SelectPath
         ??
         throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgenwpd023",
            $"Missing path of '{table.Name}'."
         );

      // The tenant segment is filled in once, at registration: /odata/v1/{tenant}/EndUsers becomes
      // /odata/v1/acme/EndUsers for tenant acme. Admin paths carry no placeholder and are left as
      // they are.
      string url =
         path.Replace("{tenant}", tenant);

      // The label is the resource key made from the Alias of the table, such as
      // {res:fenladex_wpd_end_users}.
      AddODataEntity(
         owner,
         executionOptions,
         sqlExecutionStep,
         dataContainerMetadata,
         CATALOG,
         table.Schema,
         table.Name,
         "table",
         "{res:" + table.Alias + "}",
         url,
         null,
         null,
         false,
         table.KeyColumn,
         isOData
            ? ODataFieldSelectionMethod.Required
            : ODataFieldSelectionMethod.NotAllowed,
         null,
         GenericProvider.STATIC_AVG_LATENCY_MS,
         GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
         GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
         GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
         null,
         null,
         null,
         null,
         null,
         true,
         table.IsPaged,
         table.HasWhere,
         table.HasOrderBy,
         null,
         null,
         null,
         null,
         null,
         true,
         table.Paging == SyncMode.Full,
         true,
         null,
         table
      );

      // One field per column, in the order of the definition.
      foreach (ColumnDefinition column in table.Columns)
      {
         // An OData answer names its properties after the columns, while the admin JSON uses snake
         // case: Admin.Tenants reads AddressLine1 from address_line_1. A column without a JSON
         // path falls back to its own name.
         string jsonPath =
            isOData
               ? column.Name
               : column.JsonText ?? column.Name;

         // Both path arguments get jsonPath. The flag computed from the kind is true for plain and
         // list columns and false for JSON, lookup and computed ones.
         AddField(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            CATALOG,
            table.Schema,
            table.Name,
            column.Name,
            column.Label,
            column.IsVisible,
            null,
            null,
            null,
            jsonPath,
            null,
            null,
            null,
            null,
            column.Kind == ColumnFlags.None2 || column.Kind == ColumnFlags.List2,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            column.IsKey,
            null,
            null,
            null,
            null,
            jsonPath,
            false,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null,
            null
         );
      }
   }

   /// <summary>
   /// Registers a table that this driver fills itself, as a table function when it has parameters.
   /// </summary>
   private void RegisterDriverTable(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      DataContainerMetadata dataContainerMetadata,
      TableDefinition table
   )
   {
      // Null parameters register a plain table; a table with Joins becomes a table function.
      TableFunctionParameterList parameters =
         null;

      if (table.Joins != null)
      {
         parameters =
            new TableFunctionParameterList();

         // Each Joins entry is a name, a data type and whether it is required, added in the order
         // declared.
         foreach ((string name, string dataType, bool required) in table.Joins)
         {
            parameters.Add(
               owner,
               executionOptions,
               name,
               dataType,
               required,
               null,
               null,
               null,
               null,
               null
            );
         }
      }

      // The entity path is the SelectPath, or the table name for the Session tables, which have no
      // path; the readers dispatch on the table name, not on this path.
      ObjectDefinition objectDefinition =
         AddGenericEntity(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            CATALOG,
            table.Schema,
            table.Name,
            parameters == null ? "table" : "tablefunction",
            "{res:" + table.Alias + "}",
            table.SelectPath ?? table.Name,
            null,
            null,
            false,
            false,
            null,
            GenericProvider.STATIC_AVG_LATENCY_MS,
            GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
            GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
            GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
            null,
            parameters,
            false,
            true,
            false,
            false,
            false,
            null,
            null,
            null,
            null,
            null,
            false,
            null
         );

      // Positions start at 0 and follow the column order, so a column's position is its index in
      // table.Columns.
      int position =
         0;

      foreach (ColumnDefinition column in table.Columns)
      {
         (string edmDataType, string engineDataType) =
            ToDataTypes(column.Label);

         // The two type names come from ToDataTypes on the column's Label: an int32 column is
         // int32 on both sides, a decimal one decimal and number.
         objectDefinition.AddField(
            owner,
            executionOptions,
            new DatabaseColumn(
               owner,
               executionOptions,
               position++,
               column.Name,
               edmDataType,
               engineDataType,
               null,
               false,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               column.IsVisible,
               false,
               false,
               false,
               null,
               null,
               null,
               null,
               false,
               false,
               false,
               false,
               false,
               false,
               0,
               TextPadding.None,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null,
               null
            )
         );
      }
   }

   /// <summary>
   /// The columns of the party register.
   /// </summary>
   /// <param name="writable">Whether the columns may be written (registration tables only).</param>
   private static ColumnDefinition[] PartyColumns(bool writable) =>
      new[]
      {
         new ColumnDefinition("PtyUid", "guid", "pty_uid", false, writable, writable, ColumnFlags.None2),
         new ColumnDefinition("Code", "string", "code", true, writable, false, ColumnFlags.None2),
         new ColumnDefinition("Name", "string", "name", false, writable, writable, ColumnFlags.None2),
         new ColumnDefinition("BubsLvrId", "int64", "bubs_lvr_id", true, writable, false, ColumnFlags.None2),
         new ColumnDefinition("LegalForm", "string", "legal_form", true, writable, false, ColumnFlags.None2),
         new ColumnDefinition("AddressLine1", "string", "address_line_1", true, writable, false, ColumnFlags.None2),
         new ColumnDefinition("AddressLine2", "string", "address_line_2", true, writable, false, ColumnFlags.None2),
         new ColumnDefinition("AddressLine3", "string", "address_line_3", true, writable, false, ColumnFlags.None2),
         new ColumnDefinition("PostalCode", "string", "postal_code", true, writable, false, ColumnFlags.None2),
         new ColumnDefinition("City", "string", "city", true, writable, false, ColumnFlags.None2),
         new ColumnDefinition("CountryCode", "string", "country_code", true, writable, false, ColumnFlags.None2),
         new ColumnDefinition("CocNumber", "string", "coc_number", true, writable, false, ColumnFlags.None2),
         new ColumnDefinition("VatNumber", "string", "vat_number", true, writable, false, ColumnFlags.None2),
         new ColumnDefinition("Website", "string", "website", true, writable, false, ColumnFlags.None2),
         new ColumnDefinition("LanguageCode", "string", "language_code", true, writable, false, ColumnFlags.None2),
         new ColumnDefinition("MaxMonthlyActiveUsers", "int32", "max_monthly_active_users", true, writable, false, ColumnFlags.None2),
         new ColumnDefinition("MaxEventsPerHour", "int32", "max_events_per_hour", true, writable, false, ColumnFlags.None2),
         new ColumnDefinition("TranslationCeiling", "decimal", "translation_ceiling", true, writable, false, ColumnFlags.None2),
         new ColumnDefinition("ContractEnd", "datetime", "date_contract_end", true, writable, false, ColumnFlags.None2),
         new ColumnDefinition("OfferedLast", "datetime", "date_offered_last", true, false, false, ColumnFlags.None2),
         new ColumnDefinition("AbsentSince", "datetime", "date_absent", true, false, false, ColumnFlags.None2),
         new ColumnDefinition("TenantCode", "string", "tenant_code", true, false, false, ColumnFlags.None2),
      };

   /// <summary>
   /// The columns of one upload of the party register.
   /// </summary>
   private static ColumnDefinition[] RunColumns() =>
      new[]
      {
         new ColumnDefinition("RunAt", "datetime", "run_at", true, false, false, ColumnFlags.None2),
         new ColumnDefinition("By", "string", "by", true, false, false, ColumnFlags.None2),
         new ColumnDefinition("Outcome", "string", "outcome", true, false, false, ColumnFlags.None2),
         new ColumnDefinition("Parties", "int64", "parties", true, false, false, ColumnFlags.None2),
         new ColumnDefinition("PartiesAdded", "int64", "parties_added", true, false, false, ColumnFlags.None2),
         new ColumnDefinition("PartiesChanged", "int64", "parties_changed", true, false, false, ColumnFlags.None2),
         new ColumnDefinition("PartiesUnchanged", "int64", "parties_unchanged", true, false, false, ColumnFlags.None2),
         new ColumnDefinition("PartiesAbsent", "int64", "parties_absent", true, false, false, ColumnFlags.None2),
         new ColumnDefinition("TenantsCreated", "int64", "tenants_created", true, false, false, ColumnFlags.None2),
         new ColumnDefinition("TenantsRefreshed", "int64", "tenants_refreshed", true, false, false, ColumnFlags.None2),
         new ColumnDefinition("TenantsRefused", "int64", "tenants_refused", true, false, false, ColumnFlags.None2),
         new ColumnDefinition("TenantsPartyAbsent", "int64", "tenants_party_absent", true, false, false, ColumnFlags.None2),
         new ColumnDefinition("DurationMs", "int64", "duration_ms", true, false, false, ColumnFlags.None2),
         new ColumnDefinition("MessageCode", "string", "code", true, false, false, ColumnFlags.None2),
         new ColumnDefinition("Message", "string", "message", true, false, false, ColumnFlags.None2),
      };
   /// <summary>
   /// Maps a Label of the table definitions to a pair of type names, the first for the EDM side and
   /// the second for the engine. Only decimal gets different names on the two sides, decimal and
   /// number.
   /// </summary>
   internal static (string EdmDataType, string EngineDataType) ToDataTypes(
      string edmDataType
   )
   {
      switch (edmDataType)
      {
         case "datetime":
            return ("datetime", "datetime");

         case "int32":
            return ("int32", "int32");

         case "int64":
            return ("int64", "int64");

         case "boolean":
            return ("boolean", "boolean");

         case "guid":
            return ("guid", "guid");

         case "decimal":
            return ("decimal", "number");

         // Labels not listed, string included, get the text pair string and varchar2 rather than
         // an error.
         default:
            return ("string", "varchar2");
      }
   }

   /// <summary>
   /// Per plug-in unique identifier of the plug-in group used to classify the driver in discovery.
   /// </summary>
   ///
   /// <remarks>
   /// Must be a concrete version 4 GUID (32 hexadecimal digits between hyphens), stable across
   /// releases of the same provider. Once published, the value MUST NOT change; otherwise
   /// discovery breaks for users.
   /// </remarks>
   public override Guid DiscoveryGroupId =>
      SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

   /// <summary>
   /// Per plug-in (resource token wrapped) human-readable name of the plug-in group used to classify the driver in discovery.
   /// </summary>
   ///
   /// <remarks>
   /// Returns a "resource token wrapped" string of the form <c>{res:&lt;key&gt;}</c>.
   /// </remarks>
   public override string DiscoveryGroupName =>
      "{res:fenladex_business_apps}";

   /// <summary>
   /// Per plug-in sorting order of the plug-in group.
   /// </summary>
   /// <remarks>
   /// Groups are ordered by their <c>SortingOrder</c> first, with the name as a tie-breaker.
   /// Lower values sort first.
   /// The functional area groups available in a default plugin installation are:
   /// - 1000: AI providers
   /// - 2000: Big data providers
   /// - 3000: Business apps providers
   /// - 4000: Collaboration providers
   /// - 5000: Document and content providers
   /// - 6000: Financial providers
   /// - 7000: Geo spatial providers
   /// - 8000: News and search providers
   /// - 9000: Social providers
   /// - 10000: Other providers
   /// </remarks>
   public override int DiscoveryGroupSortingOrder =>
      3000;

   /// <summary>
   /// The name of the 16x16 icon resource of the plug-in group.
   /// </summary>
   public override string DiscoveryGroupIconResourceName16 =>
      "business_apps_16.png";

   /// <summary>
   /// The name of the 32x32 icon resource of the plug-in group.
   /// </summary>
   public override string DiscoveryGroupIconResourceName32 =>
      "business_apps_32.png";

   /// <summary>
   /// Per plug-in sorting order of the plug-in within its plug-in group.
   /// </summary>
   /// <remarks>
   /// Plug-ins within a group are ordered by this value, with the name as a tie-breaker. Plug-ins
   /// with a smaller sorting order are listed earlier in the group.
   /// </remarks>
   public override int DiscoveryDatabaseSortingOrder =>
      2214;

   /// <summary>
   /// Set to <c>True</c> when using the new JsonPath implementation for "root." prefix handling; <c>False</c> otherwise for backwards compatibility.
   /// </summary>
   ///
   /// <remarks>
   /// In case <c>UseSystemTextJson</c> is set to <c>False</c>, this value is ignored; the original JsonPath implementation is used for backwards compatibility.
   /// </remarks>
   protected override bool UseNewJsonPathSyntax =>
      true;

   /// <summary>
   /// Indication to use System.Text.Json as the JSON parser library.
   /// </summary>
   public override bool UseSystemTextJson =>
      true;

   /// <summary>
   /// The display name of the driver, for use in the Discovery (console).
   /// </summary>
   public override string DisplayName =>
      "Draritix Waypoint";

   /// <summary>
   /// The name of the driver, for use in the system table dba_plugins.
   /// </summary>
   public override string Name =>
      CATALOG;

   /// <summary>
   /// The short name of the driver, for use in technical contexts and as short display name in the Discovery (console).
   /// </summary>
   public override string ShortName =>
      "wpt";

   /// <summary>
   /// The abbreviation of the driver, for use in technical contexts.
   /// </summary>
   public override string Abbreviation =>
      "wpt";

   /// <summary>
   /// The resource keys of this driver start with fenladex_wpd_ and its message codes with itgenwpd.
   /// </summary>
   public override string ShortNameResource =>
      "wpd";

   /// <summary>
   /// The description of the driver, to be used in the installation wizard or plug-in selection dialog.
   /// </summary>
   public override string Description =>
      "{res:fenladex_wpd_provider_description}";

   /// <summary>
   /// The text shown as documentation of the connection: the password holds a tenant token, whose
   /// scopes limit what may be read and written.
   /// </summary>
   public override string Documentation =>
      "The password is an API token of a tenant of Draritix Waypoint, starting with wpt_tok_, which an administrator creates in the console. Its scopes decide what the connection may read and write.";

   /// <summary>
   /// The link to download instructions on the website of the implementation.
   /// </summary>
   public override string PlatformTechnicalDocumentationURL =>
      null;

   /// <summary>
   /// The e-mail address for contacting the implementation supplier.
   /// </summary>
   public override string PlatformTechnicalSupportEmailAddress { get; } =
      null;

   /// <summary>
   /// The link to vendor contact.
   /// </summary>
   public override string PlatformTechnicalSupportUrl =>
      "https://support.example";

   /// <summary>
   /// The phone number for contacting the implementation supplier.
   /// </summary>
   public override string PlatformTechnicalSupportPhoneNumber =>
      null;

   /// <summary>
   /// The link to community / chat around this subject.
   /// </summary>
   public override string PlatformTechnicalSupportDiscordCommunity =>
      null;

   /// <summary>
   /// The link to business documentation on the website of the implementation.
   /// </summary>
   public override string PlatformFunctionalDocumentationURL =>
      null;

   /// <summary>
   /// The e-mail address for contacting the implementation supplier.
   /// </summary>
   public override string PlatformFunctionalSupportEmailAddress =>
      null;

   /// <summary>
   /// The link to functional vendor contact.
   /// </summary>
   public override string PlatformFunctionalSupportUrl =>
      "https://support.example";

   /// <summary>
   /// The phone number for contacting the implementation supplier.
   /// </summary>
   public override string PlatformFunctionalSupportPhoneNumber =>
      null;

   /// <summary>
   /// The discord community for contacting the implementation supplier.
   /// </summary>
   public override string PlatformFunctionalSupportDiscordCommunity =>
      null;

   /// <summary>
   /// The link to marketplace vendor contact.
   /// </summary>
   public override string PlatformMarketplaceUrl =>
      null;

   /// <summary>
   /// The number of rows per page, being the maximum number of rows in one batch.
   /// </summary>
   public override int PageSize =>
      MAX_BATCH_ROWS;

   /// <summary>
   /// The driver supports a reference for the documentation of a provider.
   /// </summary>
   public override string DocumentationURL =>
      null;

   /// <summary>
   /// The driver supports a URL to download the implementation.
   /// </summary>
   public override string DownloadImplementationURL =>
      null;

   /// <summary>
   /// The driver may be used in production use when <c>true</c>, only for test/evaluations if <c>false</c>.
   /// </summary>
   public override bool IsProductionUseAllowed =>
      false;

   /// <summary>
   /// Set to <c>true</c> when this driver supports open data from public sources.
   /// </summary>
   public override bool IsPublicDataSource =>
      false;

   /// <summary>
   /// None assessed: the table of the discretions of the Waypoint columns (DiscretionTypeMap.Types) is in no file.
   /// </summary>
   public override IReadOnlyDictionary<string, DiscretionType> AssessedDiscretionTypes =>
      null;

   /// <summary>
   /// Set to <c>true</c> when the community edition or when the plug-in supports use in community-use environments.
   /// </summary>
   public override bool IsCommunityEdition =>
      true;

   public override bool IsInfluencerMaximumNumberOfJoins =>
      true;

   /// <summary>
   /// Every object of this driver is treated as licensed, whatever the query.
   /// </summary>
   public override bool IsObjectUseLicensed(
      GlobalState owner,
      ExecutionOptions executionOptions,
      ObjectDefinition objectDefinition,
      QueryObject queryObject
   ) =>
      true;

   /// <summary>
   /// The default logon code of a new connection.
   /// </summary>
   public override string DefaultUserLogonCode =>
      null;

   /// <summary>
   /// The default password of a new connection.
   /// </summary>
   public override string DefaultPassword =>
      null;

   /// <summary>
   /// The behaviour of the log-on code in the connection dialog and in the API: output, optional or mandatory, for input, optional or mandatory.
   /// </summary>
   public override Editability UserLogonCodeMode =>
      Editability.Auto;

   /// <summary>
   /// The behaviour of the password in the connection dialog and in the API: output, optional or mandatory, for input, optional or mandatory.
   /// </summary>
   public override Editability PasswordMode =>
      Editability.Auto;

   /// <summary>
   /// A fixed identifier, the same for every instance of this driver.
   /// </summary>
   public override Guid DefaultConnectionId =>
      new("3B9E2D71-6A4C-4F0E-9D85-2C7A1E6F4B30");

   /// <summary>
   /// The description of the log-on code in the connection dialog and in the API, such as <code>account email</code> or <code>login</code>.
   /// </summary>
   public override string UserLogOnCodeLabel =>
      null;

   /// <summary>
   /// The hint for the log-on code in the connection dialog and in the API, such as <code>The login name</code> or <code>The e-mail address of the account to logon.</code> in case no label is present or to provide a more detailed indication..
   /// </summary>
   public override string UserLogonCodeHint =>
      null;

   /// <summary>
   /// The description of the password in the connection dialog and in the API, such as <code>pass phrase</code>.
   /// </summary>
   public override string PasswordLabel =>
      "{res:fenladex_wpd_api_token}";

   /// <summary>
   /// The hint for the password in the connection dialog and in the API, such as <code>Your top-secret password to authenticate yourself</code> in case no label is present or to provide a more detailed indication..
   /// </summary>
   public override string PasswordHint =>
      "{res:fenladex_wpd_api_token_hint}";

   public override string IconResourceName16 =>
      "waypoint_16.png";

   public override string IconResourceName32 =>
      "waypoint_32.png";

   /// <summary>
   /// The language of the texts shown to end users, when not told by the end user itself.
   /// </summary>
   internal string Language { get; set; }

   /// <summary>
   /// Starts from the base attributes, adjusts the api-url one and adds the language attribute that
   /// backs the Language property.
   /// </summary>
   public override ProviderAttributes GetProviderAttributes(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep
   )
   {
      ProviderAttributes attributes =
         base.GetProviderAttributes(
            owner,
            executionOptions,
            sqlExecutionStep
         );

      // The api-url attribute comes from the base class; when it is absent, nothing here changes.
      IProviderAttribute apiUrl =
         attributes.FirstOrDefault(
            x =>
               x.Code == "api-url"
         );

      if (apiUrl != null)
      {
         // The address may then be set at logon, is shown among the advanced settings and is
         // attributed to this driver type.
         apiUrl.AllowSetFromLogOn = true;
         apiUrl.Category = ProviderAttributeCategories.Advanced;
         apiUrl.DefiningType = typeof(WaypointProvider);
      }

      // The language attribute reads and writes the Language property of this instance, which
      // AddAuthenticationToRequest sends as Accept-Language and the client readers use when no
      // language parameter is given.
      attributes.Add(
         owner,
         executionOptions,
         new ProviderAttribute<string>(
            owner,
            executionOptions,
            sqlExecutionStep,
            typeof(WaypointProvider),
            ATTRIBUTE_LANGUAGE,
            "{res:fenladex_wpd_attr_language}",
            "{res:fenladex_wpd_attr_language_desc}",
            null,
            delegate (
               GlobalState _owner,
               ExecutionOptions _executionOptions,
               SqlExecutionStep _sqlExecutionStep
            )
            {
               return null;
            },
            delegate (
               GlobalState _owner,
               ExecutionOptions _executionOptions,
               SqlExecutionStep _sqlExecutionStep
            )
            {
               // The getter returns the normalized value stored by the setter below.
               return Language;
            },
            delegate (
               GlobalState _owner,
               ExecutionOptions _executionOptions,
               SqlExecutionStep _sqlExecutionStep,
               string _value
            )
            {
               // The value is normalized: "  DE " is stored as de, and blank or whitespace-only
               // input clears it to null, so no empty Accept-Language header is sent afterwards.
               Language = string.IsNullOrWhiteSpace(_value) ? null : _value.Trim().ToLowerInvariant();
            },
            true,
            true,
            true,
            false,
            ProviderAttributeValueDisplaySecurityLevel.Show,
            null,
            ProviderAttributeCategories.Behaviour.DisplayOrderBandStart + 10,
            ProviderAttributeCategories.Behaviour
         )
      );

      return attributes;
   }

   /// <summary>
   /// Checks the urls needed to setup this instance.
   /// </summary>
   /// <param name="owner">The global state of the process.</param>
   /// <param name="executionOptions">The options of this execution.</param>
   /// <param name="sqlExecutionStep"></param>
   public override void CheckUrls(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep
   )
   {
      // Without a configured address the default one is used; otherwise trailing slashes are cut,
      // so a base ending in a slash and one without give the same full addresses when Url appends
      // a path.
      if (string.IsNullOrEmpty(ApiBaseUrl))
      {
         SetApiBaseUrl(
            owner,
            executionOptions,
            DEFAULT_API_URL
         );
      }
      else
      {
         SetApiBaseUrl(
            owner,
            executionOptions,
            ApiBaseUrl.TrimEnd('/')
         );
      }

      // The base check runs after the address is set, so it sees the normalized value.
      base.CheckUrls(
         owner,
         executionOptions,
         sqlExecutionStep
      );
   }

   /// <summary>
   /// The full address of a path of the service of Draritix Waypoint.
   /// </summary>
   internal string Url(
      string path
   ) =>
      $"{ApiBaseUrl ?? DEFAULT_API_URL}".TrimEnd('/') + path;

   /// <summary>
   /// Sends user name and password to the host, in this case returning always the provided API token.
   /// </summary>
   ///
   /// <param name="owner">The global state of the process.</param>
   /// <param name="executionOptions">The options of this execution.</param>
   /// <param name="sqlExecutionStep"></param>
   /// <param name="credentials"></param>
   protected override bool Login(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      Credentials credentials
   ) =>
      true;

   /// <summary>
   /// The session through which this connection reads the tenant, when there is one.
   /// </summary>
   internal JsonNode Me { get; private set; }

   /// <summary>
   /// The code of the tenant to read, when the token reads one tenant.
   /// </summary>
   internal string TenantCode { get; private set; }

   /// <summary>
   /// Whether the token is a superuser token of Draritix.
   /// </summary>
   internal bool IsSuperuser { get; private set; }

   /// <summary>
   /// Runs after the base open: checks that there is a token, reads what the token grants, then
   /// sets language, user identity and data container id from it.
   /// </summary>
   protected override void OnAfterOpenInternal(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      string context
   )
   {
      base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

      // A blank password stops the open with itgenwpd003 before the token read below sends a
      // request with an empty bearer.
      if (string.IsNullOrWhiteSpace(Password))
      {
         throw
            new ValidationException(
               owner,
               executionOptions,
               "itgenwpd003",
               Text(owner, executionOptions, "fenladex_wpd_api_token_missing")
            );
      }

      // Me and TenantCode, used in the identity lines below, are read after this call, so it must
      // come before them.
      ReadTokenInformation(owner, executionOptions, sqlExecutionStep);

      // Without a language attribute the session language is en.
      string language =
         Language ?? "en";

      SetUserLanguageCode(
         owner,
         executionOptions,
         language
      );

      // The user name is the token property of Me; the second value is a fixed prefix and a slash
      // followed by the tenant code, or by superuser when the token has no tenant, so tenant acme
      // ends in /acme.
      SetUserInformation(
         owner,
         executionOptions,
         new UserInformation(
            owner,
            executionOptions,
            JsonUtility.GetStringProperty(Me, "token"),
            $"waypoint/{TenantCode ?? "superuser"}",
            language
         )
      );

      // The id is built lazily from the base address without trailing slash and the tenant code,
      // so two connections to the same address and tenant share one id, and a token without tenant
      // uses superuser in its place.
      SetDataContainerId(
         owner,
         executionOptions,
         () => $"waypoint/{Url(string.Empty)}/{TenantCode ?? "superuser"}"
      );

      DraritixTrace.WriteLine(
         owner,
         executionOptions,
         $"Draritix Waypoint data container ID is '{DataContainerId}'."
      );
   }

   protected override void AddAuthenticationToRequest(
      GlobalState          owner,
      ExecutionOptions     executionOptions,
      SqlExecutionStep     sqlExecutionStep,
      IDraritixHttpRequest request
   )
   {
      // The token is trimmed, so one pasted with spaces or a line break still forms a valid bearer
      // value; OnAfterOpenInternal has already refused a blank one.
      request.Headers.Add(
         HeaderNames.Authorization,
         $"Bearer {Password?.Trim()}"
      );

      // Accept-Language is added only when Language is set.
      if (!string.IsNullOrEmpty(Language))
      {
         request.Headers.Add(
            HeaderNames.AcceptLanguage,
            Language
         );
      }
   }

   protected override string GetInvalidPasswordMessage() =>
      "fenladex_wpd_api_token_refused";

   /// <summary>
   /// Sends a request to one path of the service of Draritix Waypoint, with the JSON media types in both directions.
   /// </summary>
   /// <param name="method">GET to read, otherwise the method of the write.</param>
   /// <param name="allowRetry">Whether the request may be retried.</param>
   /// <param name="authenticate">
   /// Whether the API token of this connection is sent; the client paths use their own key or session instead.
   /// </param>
   internal JsonNode SendJson(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      string method,
      string path,
      JsonNode body,
      bool isWrite,
      bool allowRetry,
      ObjectDefinition objectDefinition,
      QueryObject queryObject,
      ParameterList parameters,
      string callSafeName = null,
      Dictionary<string, string> headers = null,
      bool authenticate = true
   )
   {
      // Url joins the base address and the path, so the path starts with a slash and may carry a
      // query string, as the client and statistics readers pass.
      string url = Url(path);

      // Each call gets the predefined settings that disable user caching, cloned as a temporary
      // cache type.
      CacheSettings cacheSettings =
         PredefinedCacheSettings
            .AllUserDisabledSettings
            .ClonePredefinedAndMerge(
               owner,
               executionOptions,
               CacheType.Temporary,
               IsPublicDataSource
            );

      string response;
      ExecutionStatistics httpStatistics;
      ODataErrorProcessingInstructions instructions;

      // GET takes the read path of the HTTP worker. Every other method, POST, PUT, PATCH or
      // DELETE, goes through Post with the method passed on and the label WRITE or READ from
      // isWrite, so the client sign-in POST is labelled READ.
      if (string.Equals(method, "GET", StringComparison.Ordinal))
      {
         response =
            HttpWorker.GetInternal(
               owner,
               executionOptions,
               sqlExecutionStep,
               this,
               url,
               headers,
               "application/json",
               objectDefinition,
               queryObject,
               "DEFAULT",
               cacheSettings,
               callSafeName,
               allowRetry,
               false,
               parameters,
               null,
               null,
               true,
               out httpStatistics,
               out instructions,
               null,
               authenticate
            );
      }
      else
      {
         // A null body sends neither content nor content type, as for a DELETE; otherwise the body
         // is serialized to UTF-8 JSON with a JSON content type.
         response =
            HttpWorker.Post(
               owner,
               executionOptions,
               sqlExecutionStep,
               this,
               isWrite ? "WRITE" : "READ",
               url,
               headers,
               body == null ? null : JsonUtility.SerializeToUtf8Bytes(body),
               null,
               cacheSettings,
               objectDefinition,
               queryObject,
               allowRetry,
               parameters,
               out httpStatistics,
               out instructions,
               "application/json",
               body == null ? null : "application/json; charset=utf-8",
               authenticate,
               false,
               null,
               method,
               callSafeName,
               true,
               null,
               null
            );
      }

      // The answer text is parsed once here, and callers read properties from the returned node.
      return JsonUtility.ParseJson(response);
   }

   /// <summary>
   /// Maps an error response of Draritix Waypoint, which answers with code and message in a JSON body.
   /// </summary>
   /// <remarks>
   /// A server error or a missing response is left to the core. HTTP 429 may be retried.
   /// </remarks>
   public override ODataErrorProcessingInstructions GetErrorFromResponseContent(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      string responseText,   // Response JSON or HTML, Exception message in case of fully failed HTTP.
      ObjectDefinition objectDefinition,
      QueryObject queryObject,
      string partitionCode,
      HttpWebResponsePayload httpWebResponse,
      ParameterList parameters,
      string url,
      DateTime occurredUtc
   )
   {
      // A missing response object counts as status 0.
      int statusCode =
         (int?) httpWebResponse?.StatusCode ?? 0;

      // Returning null leaves these cases to the base class, so only answers below 500 get their
      // code and message from the body here.
      if (statusCode == 0 || statusCode >= 500)
      {
         // No response, or a server error, which the core maps itself.
         return null;
      }

      // The body is expected to hold code, message and trace_id or traceId; when these are absent
      // the defaults below apply.
      JsonNode response =
         JsonUtility.ParseJson(responseText);

      string providerCode =
         JsonUtility.GetStringProperty(response, "code");

      string message =
         JsonUtility.GetStringProperty(response, "message");

      // Both spellings of the trace id are accepted, trace_id first.
      string traceId =
         JsonUtility.GetStringProperty(response, "trace_id")
         ??
         JsonUtility.GetStringProperty(response, "traceId");

      // Example: a 404 without a message gets the translated refusal text with 404 filled in, and
      // without a code it gets itgenwpd022.
      if (string.IsNullOrEmpty(message))
      {
         message =
            StringifyFormat.FormatSafe(
               Text(owner, executionOptions, "fenladex_wpd_request_refused_par1"),
               statusCode
            );
      }

      if (string.IsNullOrEmpty(providerCode))
      {
         providerCode = "itgenwpd022";
      }

      // With trace id abc, the message "Not found" becomes "Not found (trace id abc)", so the id
      // travels with the error text.
      string fullMessage =
         string.IsNullOrEmpty(traceId)
            ? message
            : $"{message} (trace id {traceId})";

      DraritixTrace.WriteLine(
         owner,
         executionOptions,
         $"Mapped Draritix Waypoint HTTP {statusCode} to '{providerCode}', trace id '{traceId}'.",
         "itgenwpd005",
         LoggingLevel.Debug
      );

      OData4Error error =
         new OData4Error(
            owner,
            executionOptions,
            providerCode,
            fullMessage,
            null,
            null,
            null,
            occurredUtc,
            Name,
            objectDefinition?.GetFullQualifiedName(
               owner,
               executionOptions,
               sqlExecutionStep
            ),
            partitionCode
         );

      // Only 429 is marked for retry, in both retry positions of the instructions; every other
      // status below 500 gets instructions with retry off.
      bool shouldRetry =
         statusCode == 429;

      return
         new ODataErrorProcessingInstructions(
            error,
            shouldRetry,
            shouldRetry,
            false
         );
   }

   /// <summary>
   /// The error code and trace identifier of a server error of Draritix Waypoint in an exception, or null.
   /// </summary>
   /// <remarks>
   /// Walks the causing exceptions, since the retry and failure paths wrap the error of Draritix Waypoint.
   /// </remarks>
   public static (string Code, string TraceId)? ServerError(
      Exception ex
   )
   {
      // The walk goes from the outer exception inward and returns at the first
      // DraritixHttpException with status 500 or above. HTTP exceptions below 500 are passed over
      // and the walk continues.
      for (
         Exception current = ex;
         current != null;
         current = current.InnerException
      )
      {
         // A missing status reads as 0 and is passed over, as are statuses below 500. Example: an
         // exception whose inner exception is an HTTP 503 with a body lacking code gives ("HTTP
         // 503", "-").
         if (
            current is DraritixHttpException http &&
            (int) http.StatusCode.GetValueOrDefault() >= 500
         )
         {
            // The response body of the exception is parsed in the same way as a normal answer.
            JsonNode body =
               JsonUtility.ParseJson(http.ResponseBody);

            // The code falls back to HTTP and the status, the trace id to trace_id, then traceId,
            // then a dash, so a match always carries both values.
            return (
               JsonUtility.GetStringProperty(body, "code") ?? $"HTTP {(int) http.StatusCode.GetValueOrDefault()}",
               JsonUtility.GetStringProperty(body, "trace_id")
                  ?? JsonUtility.GetStringProperty(body, "traceId")
                  ?? "-"
            );
         }
      }

      // Null when no exception in the chain is an HTTP error of 500 or above, and for a null
      // argument.
      return null;
   }

   /// <summary>
   /// A text of the error translations of Draritix Waypoint, with the language of this process.
   /// </summary>
   internal static string Text(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string resourceCode
   ) =>
      ((ITranslator) Helpers.Translations).GetTranslationOfKey(
         owner,
         executionOptions,
         resourceCode
      );

   /// <summary>
   /// Four sample statements over the catalog: a count of end users by language and last seen,
   /// progress per last step of one experience, hourly event counts of that experience, and the
   /// write log of this connection. CRLF line breaks keep their column layout.
   /// </summary>
   public override IEnumerable<string> GetSampleSqlStatements(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      long? productBasedLimit
   )
   {
      yield return
"select count(*)\r\nfrom   Waypoint.Tenant.EndUsers eus\r\nwhere  eus.Language = 'de'\r\nand    eus.LastSeen >= to_date('20261101', 'YYYYMMDD')";

      yield return
"select ust.LastStep\r\n,      count(*)\r\n,      sum(ust.TimesShown)\r\n,      min(ust.Completed)\r\nfrom   Waypoint.Analytics.UserStates ust\r\nwhere  ust.Experience = 'first-import'\r\ngroup\r\nby     ust.LastStep";

      yield return
"select ehr.Code\r\n,      sum(ehr.EventsCount)\r\n,      max(ehr.EndUsersCount)\r\nfrom   Waypoint.Analytics.EventHours ehr\r\nwhere  ehr.Experience = 'first-import'\r\ngroup\r\nby     ehr.Code";

      yield return
"select bch.BatchNumber\r\n,      bch.RowsSent\r\n,      bch.Accepted\r\n,      bch.Refused\r\n,      bch.MessageCode\r\nfrom   Waypoint.Session.WriteBatches bch";
   }

   /// <summary>
   /// The driver has no partitions: the three flags say so, and GetPartitionsUncached answers
   /// successfully with a partition info built from nulls.
   /// </summary>
   public override bool SupportsPartitions =>
      false;

   public override bool SupportsNoSelectedPartitions =>
      false;

   public override bool SupportsMultipleSelectedPartitions =>
      false;

   /// <summary>
   /// The data model is static: the tables come from the fixed list, not from the service.
   /// </summary>
   public override bool IsDataModelStatic =>
      true;

   public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      bool failWhenPartitionListNotAvailable
   ) =>
      (
         ActionResultStatus.Successful,
         new PartitionInfo(
            owner,
            executionOptions,
            Manager,
            this,
            null,
            null
         )
      );

   /// <summary>
   /// Reports that filters with an IN operator are supported.
   /// </summary>
   public override bool GetDefaultSupportsFilterInOperator() =>
      true;

   /// <summary>
   /// The row cap is an OData $top, formatted in invariant culture, so 1500 gives $top=1500 without
   /// group separators.
   /// </summary>
   protected override string GetUrlParameterRowCap(
      long maximumNumberOfRows
   ) =>
      "$top=" + maximumNumberOfRows.ToString(CultureInfo.InvariantCulture);

   /// <summary>
   /// The address to count the rows, for the OData paths only.
   /// </summary>
   protected override string GetUrlForCount(
      string baseUrl,
      string filterQueryParameter
   )
   {
      // Only OData paths are counted with $count; for admin and other paths null is returned, so
      // no count request is built.
      if (!IsODataUrl(baseUrl))
      {
         return null;
      }

      if (!string.IsNullOrEmpty(filterQueryParameter))
      {
         // Example: a base ending in /EndUsers with $filter=Language eq 'de' gives
         // /EndUsers/$count?$filter=Language eq 'de'.
         return baseUrl + "/$count?" + filterQueryParameter;
      }

      return baseUrl + "/$count";
   }

   protected override string GetUrlForExtreme(
      string baseUrl,
      string filterQueryParameter,
      string columnName,
      bool descending
   )
   {
      // The same rule holds for minimum and maximum: only OData paths get an address, from the
      // shared OData builder.
      if (!IsODataUrl(baseUrl))
      {
         return null;
      }

      return
         JsonProviderFromHttpBase.BuildODataUrlForExtreme(
            baseUrl,
            filterQueryParameter,
            columnName,
            descending
         );
   }

   /// <summary>
   /// Spaces are already encoded: column Email gives Email%20ne%20null, ready for a query string.
   /// </summary>
   protected override string GetFilterExpressionColumnIsNotNull(
      string columnName
   ) =>
      columnName + "%20ne%20null";

   protected override string GetUrlForGroupedAggregate(
      string baseUrl,
      string filterExpression,
      string[] groupingColumnNames,
      string aggregateTerms
   )
   {
      // Grouped aggregates are built for OData paths only, by the shared builder.
      if (!IsODataUrl(baseUrl))
      {
         return null;
      }

      return
         JsonProviderFromHttpBase.BuildODataUrlForGroupedAggregate(
            baseUrl,
            filterExpression,
            groupingColumnNames,
            aggregateTerms
         );
   }

   /// <summary>
   /// Grouping and aggregation are allowed on every column.
   /// </summary>
   protected override bool CanGroupByColumn(
      DatabaseColumn column
   ) =>
      true;

   protected override bool CanAggregateOverColumn(
      DatabaseColumn column
   ) =>
      true;

   /// <summary>
   /// Text grouping is declared ordinal, and the platform is declared to compare text as the engine
   /// does.
   /// </summary>
   protected override bool SupportsOrdinalTextGrouping =>
      true;

   protected override bool PlatformComparesTextAsTheEngine =>
      true;

   /// <summary>
   /// Whether an address is a path of the OData service.
   /// </summary>
   private static bool IsODataUrl(
      string url
   ) =>
      url.IndexOf("/odata/", StringComparison.OrdinalIgnoreCase) >= 0;

   /// <summary>
   /// Guards the writes of this connection.
   /// </summary>
   private readonly object writeLocker =
      new object();

   /// <summary>
   /// The writes of this connection, oldest first.
   /// </summary>
   private readonly List<BatchResult> writeLog =
      new List<BatchResult>();

   /// <summary>
   /// The highest number of writes kept with their refusals; older ones are dropped.
   /// </summary>
   private const int MAX_WRITE_LOG_ENTRIES = 10000;

   /// <summary>
   /// The highest number of a write of this connection; see Session.WriteBatches.
   /// </summary>
   private long lastBatchNumber;

   /// <summary>
   /// A copy of the writes of this connection, oldest first.
   /// </summary>
   internal BatchResult[] GetWriteLog()
   {
      // The copy is taken under the lock, so readers of Session.WriteBatches and WriteRefusals get
      // a stable array while writes go on.
      lock (this.writeLocker)
      {
         return this.writeLog.ToArray();
      }
   }

   /// <summary>
   /// Registers a write of this connection, not yet answered.
   /// </summary>
   private BatchResult StartWrite(
      TableDefinition table,
      string method,
      string path,
      int rowsSent
   )
   {
      // Numbering and adding happen under one lock, so concurrent writes get distinct, increasing
      // numbers, starting at 1 for each connection.
      lock (this.writeLocker)
      {
         // BatchResult fields are used this way: Id is the batch number, Status the table as
         // catalog.schema.table, Code the HTTP method, Detail the path, TotalCount the rows sent
         // and Timestamp the UTC start. Later RetryCount takes the rows accepted, Attempts the
         // rows refused, Token and Cursor the message code and text, and Offset the duration in
         // milliseconds.
         BatchResult batch =
            new BatchResult
            {
               Id = ++this.lastBatchNumber,
               Status = $"{CATALOG}.{table.Schema}.{table.Name}",
               Code = method,
               Detail = path,
               TotalCount = rowsSent,
               Timestamp = DateTime.UtcNow,
            };

         // The entry is added before the request, so a write that fails still appears in the log,
         // with the failure filled in by SendWrite.
         this.writeLog.Add(
            batch
         );

         // With 10000 entries kept, the 10001st write pushes out number 1, and its refusals go
         // with it.
         if (this.writeLog.Count > MAX_WRITE_LOG_ENTRIES)
         {
            // Ring buffer: oldest out first so the log does not grow per query.

            this.writeLog.RemoveAt(0);
         }

         // The caller fills in the outcome on the returned object after the lock is released.
         return batch;
      }
   }

   /// <summary>
   /// The table a write goes to, or nothing.
   /// </summary>
   /// <returns>The table of this driver and its data container metadata, or nothing.</returns>
   private (TableDefinition Table, ObjectDefinition Object) GetWriteTable(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      EntityFieldCollection entityFields
   )
   {
      // The qualified name of the written entity is looked up in this connection's metadata, and
      // the definition found there in the table list.
      string fullQualifiedName =
         entityFields.GetFullQualifiedName(
            owner,
            executionOptions
         );

      ObjectDefinition objectDefinition =
         GetDataContainerMetadata(
            owner,
            executionOptions,
            sqlExecutionStep
         ).GetObjectDefinitionByName(
            owner,
            executionOptions,
            sqlExecutionStep,
            fullQualifiedName
         );

      // An unknown name gives null for both, a table of another driver a null table only; the
      // callers then pass the statement to the base class.
      return
         (
            GetTable(objectDefinition),
            objectDefinition
         );
   }

   /// <summary>
   /// A refusal of a write without a server involved.
   /// </summary>
   private static ValidationException Refused(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string messageCode,
      string resourceCode,
      params object[] arguments
   ) =>
      new ValidationException(
         owner,
         executionOptions,
         messageCode,
         StringifyFormat.FormatSafe(Text(owner, executionOptions, resourceCode), arguments)
      );

   /// <summary>
   /// The rows given, as a JSON body and limited to what the table may take.
   /// </summary>
   /// <param name="checkRequired">Whether an empty required column refuses the row.</param>
   internal static JsonObject BuildBody(
      GlobalState owner,
      ExecutionOptions executionOptions,
      TableDefinition table,
      IEnumerable<(string Column, object Value)> values,
      bool checkRequired
   )
   {
      // The body starts empty and gets members only for the values given, though a JSON column may
      // add several members at once.
      JsonObject body =
         new JsonObject();

      List<(ColumnDefinition Column, object Value)> given =
         new List<(ColumnDefinition Column, object Value)>();

      // Each value must name a column of the table, found by FindColumn; an unknown name is
      // refused with itgenwpd009 before anything is sent.
      foreach ((string column, object value) in values)
      {
         ColumnDefinition definition =
            table.FindColumn(column)
            ??
            throw Refused(
               owner,
               executionOptions,
               "itgenwpd009",
               "fenladex_wpd_column_not_writable_par2",
               column,
               table.Name
            );

         // A column is written only with its IsKey flag set and a JSON path: Uid, FirstSeen or
         // PublicKey have no path and are refused just like unknown columns.
         if (!definition.IsKey || definition.JsonText == null)
         {
            throw Refused(
               owner,
               executionOptions,
               "itgenwpd009",
               "fenladex_wpd_column_not_writable_par2",
               definition.Name,
               table.Name
            );
         }

         // Computed columns pass the check but are left out of the body; in Experiences that is
         // PublishDraftVersion, which only UpdateReturningMessage turns into a publish request.
         if (definition.Kind != ColumnFlags.Computed)
         {
            given.Add(
               (
                  definition,
                  value
               )
            );
         }
      }

      // Objects before the other values, so that a dotted value such as attributes.plan is not overwritten by the object.

      foreach ((ColumnDefinition column, object value) in given.OrderBy(s => s.Column.Kind == ColumnFlags.Json2 ? 0 : 1))
      {
         // A null path becomes empty, which for a JSON column means the body root: the Definition
         // of an experience has an empty path, so its members land directly in the body.
         string path =
            column.JsonText ?? string.Empty;

         ColumnFlags role =
            column.Kind;

         switch (role)
         {
            // Example for EndUsers: Plan = pro with Attributes = {"plan":"free","x":1} merges the
            // object into attributes first and then sets attributes.plan, giving attributes
            // {"plan":"pro","x":1}.
            case ColumnFlags.Json2:

               // The members of a JSON object are merged into the object at the path, or into the body itself.

               string text =
                  DataBasicUtility.ConvertToString(owner, executionOptions, value, CultureInfo.InvariantCulture);

               // Empty or whitespace text adds nothing to the body.
               if (!string.IsNullOrWhiteSpace(text))
               {
                  // The text must parse to a JSON object; an array or a plain value is refused
                  // with itgenwpd016.
                  if (!(JsonUtility.ParseJson(text) is JsonObject parts))
                  {
                     throw Refused(owner, executionOptions, "itgenwpd016", "fenladex_wpd_column_not_json_object_par2", column.Name, table.Name);
                  }

                  // The path is used as one member name, not split on dots: the target object is
                  // found or made at that top-level member, such as attributes.
                  JsonObject target =
                     path.Length == 0
                        ? body
                        : GetOrAddObject(body, path);

                  // The keys are copied into a list first, because the loop removes members from
                  // parts while walking them.
                  foreach (string key in parts.Select(m => m.Key).ToList())
                  {
                     JsonNode part =
                        parts[key];

                     // A node in System.Text.Json can have one parent only, so each member is
                     // detached from parts before it is attached to the target; attaching a node
                     // that still has a parent throws.
                     parts.Remove(key);

                     // A member with the same key already in the target is replaced.
                     target[key] = part;
                  }
               }

               break;

            // Lookup columns, such as the Rule of a segment, carry any JSON value as text and are
            // sent as parsed JSON rather than as a string.
            case ColumnFlags.Lookup:

               string statement =
                  DataBasicUtility.ConvertToString(owner, executionOptions, value, CultureInfo.InvariantCulture);

               JsonNode json =
                  null;

               // Blank text sends JSON null at the path; text that parses to null is refused with
               // itgenwpd017.
               if (!string.IsNullOrWhiteSpace(statement))
               {
                  json =
                     JsonUtility.ParseJson(statement)
                     ??
                     throw Refused(owner, executionOptions, "itgenwpd017", "fenladex_wpd_column_not_json_par2", column.Name, table.Name);
               }

               SetMember(
                  body,
                  path,
                  json
               );

               break;

            // List columns, such as the Origins of an application, are comma-separated text sent
            // as a JSON array of strings: " a, b,,c" becomes ["a","b","c"]. Null text sends JSON
            // null, an empty string an empty array.
            case ColumnFlags.List2:

               string array =
                  DataBasicUtility.ConvertToString(owner, executionOptions, value, CultureInfo.InvariantCulture);

               SetMember(
                  body,
                  path,
                  array == null
                     ? null
                     : new JsonArray(
                        array.Split(',')
                           .Select(t => t.Trim())
                           .Where(t => t.Length > 0)
                           .Select(t => (JsonNode) JsonValue.Create(t))
                           .ToArray()
                     )
               );

               break;

            // Any other column is sent as a typed value from ToJsonValue at its dotted path.
            default:

               SetMember(
                  body,
                  path,
                  ToJsonValue(owner, executionOptions, column, value)
               );

               break;
         }
      }

      // The required check runs after the body is built and only when asked: single inserts,
      // BuildBodyText and the complete set ask, bulk batches and updates do not, so an update can
      // change one column alone.
      if (checkRequired)
      {
         // The columns marked IsReadOnly are the required ones here.
         foreach (ColumnDefinition column in table.Columns.Where(c => c.IsReadOnly))
         {
            // FirstOrDefault gives a default tuple with a null value for a column not among the
            // values given, so a column left out counts as empty, as does a null or empty value.
            object value =
               given.FirstOrDefault(s => ReferenceEquals(s.Column, column)).Value;

            if (string.IsNullOrEmpty(DataBasicUtility.ConvertToString(owner, executionOptions, value, CultureInfo.InvariantCulture)))
            {
               // The first empty required column refuses the whole row with itgenwpd010.
               throw Refused(owner, executionOptions, "itgenwpd010", "fenladex_wpd_column_required_par2", column.Name, table.Name);
            }
         }
      }

      return body;
   }

   /// <summary>
   /// Turns one value into a JSON node by the Label of the column; a null, a DBNull or a value the
   /// conversion turns into null becomes a null node, which the body holds as JSON null.
   /// </summary>
   private static JsonNode ToJsonValue(
      GlobalState owner,
      ExecutionOptions executionOptions,
      ColumnDefinition column,
      object value
   )
   {
      if (value == null || value is DBNull)
      {
         return null;
      }

      switch (column.Label)
      {
         // Moments are sent as ISO text in UTC, formatted by JsonUtility.FormatIsoUtc.
         case "datetime":

            DateTime? moment =
               DataUtility.ConvertToDateTime(owner, executionOptions, value);

            return moment == null
               ? null
               : JsonValue.Create(JsonUtility.FormatIsoUtc(moment.Value));

         case "boolean":

            bool? flag =
               DataUtility.ConvertToBoolean(owner, executionOptions, value);

            return flag == null
               ? null
               : JsonValue.Create(flag.Value);

         // The three numeric labels all go through decimal, which holds any 64-bit integer without
         // loss, and are sent as JSON numbers.
         case "int32":
         case "int64":
         case "decimal":

            decimal? number =
               DataUtility.ConvertToDecimal(owner, executionOptions, value);

            return number == null
               ? null
               : JsonValue.Create(number.Value);

         // Any other label is sent as text in invariant culture.
         default:

            return JsonValue.Create(DataBasicUtility.ConvertToString(owner, executionOptions, value, CultureInfo.InvariantCulture));
      }
   }

   /// <summary>
   /// Places a value at a dotted path, making the parents (JSON objects) as needed.
   /// </summary>
   private static void SetMember(
      JsonObject body,
      string path,
      JsonNode value
   )
   {
      // Example: attributes.plan splits into attributes and plan; the walk finds or makes
      // attributes and sets plan in it. A path without a dot, such as id, sets a member of the
      // body itself.
      string[] names =
         path.Split('.');

      JsonObject parent =
         body;

      for (int i = 0; i < names.Length - 1; i++)
      {
         parent =
            GetOrAddObject(
               parent,
               names[i]
            );
      }

      parent[names[names.Length - 1]] = value;
   }

   private static JsonObject GetOrAddObject(
      JsonObject parent,
      string name
   )
   {
      // An existing object is reused, so several dotted columns share one parent object.
      if (parent[name] is JsonObject existing)
      {
         return existing;
      }

      JsonObject added =
         new JsonObject();

      // A member that holds a value other than an object, such as a string, is replaced by the new
      // object.
      parent[name] = added;

      return added;
   }

   /// <summary>
   /// The key is escaped as a path segment before it replaces {key}: a/b becomes a%2Fb.
   /// </summary>
   private static string PathWithKey(
      string path,
      string key
   ) =>
      path.Replace("{key}", Uri.EscapeDataString(key));

   /// <summary>
   /// The body of a write as JSON text.
   /// </summary>
   public static string BuildBodyText(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string tableName,
      IEnumerable<(string Column, object Value)> values
   )
   {
      // Looks the table up by name alone, ignoring case and schema; the names in the list are
      // distinct, and an unknown name makes First throw an InvalidOperationException.
      TableDefinition table =
         tables.First(
            t =>
               string.Equals(
                  t.Name,
                  tableName,
                  StringComparison.OrdinalIgnoreCase
               )
         );

      // Required columns are checked as for a single insert, and the body is returned as compact
      // JSON text.
      return
         BuildBody(
               owner,
               executionOptions,
               table,
               values,
               true
            )
            .ToJsonString();
   }

   /// <summary>
   /// Sends one write and registers it; a failure is recorded on its way out.
   /// </summary>
   /// <param name="parameters">The request parameters.</param>
   private JsonNode SendWrite(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      BatchResult batch,
      JsonNode body,
      bool allowRetry,
      ObjectDefinition objectDefinition,
      ParameterList parameters
   )
   {
      // The stopwatch runs for the whole call, and the finally block stores its time in Offset
      // whether the call succeeds or fails.
      Stopwatch stopwatch =
         Stopwatch.StartNew();

      try
      {
         // batch.Code holds the method and batch.Detail the path set by StartWrite, and the table
         // name in Status is passed as the name of the call.
         return
            this.SendJson(
               owner,
               executionOptions,
               sqlExecutionStep,
               batch.Code,
               batch.Detail,
               body,
               true,
               allowRetry,
               objectDefinition,
               null,
               parameters,
               batch.Status
            );
      }
      catch (Exception ex)
      {
         // The whole write failed, so every row sent counts as refused.

         batch.Attempts = batch.TotalCount;
         // The message code comes from the exception, or is itgenwpd011 when it has none; the text
         // is the exception message, so Session.WriteBatches shows why the write failed.
         batch.Token = ex.GetMessageCode(owner, executionOptions, "itgenwpd011");
         batch.Cursor = ex.Message;

         // A bare throw keeps the original stack, so the caller sees the same exception.
         throw;
      }
      finally
      {
         batch.Offset = stopwatch.ElapsedMilliseconds;
      }
   }

   /// <summary>
   /// Sends rows as one batch and records the rows refused.
   /// </summary>
   internal BatchResult SendBatch(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      TableDefinition table,
      ObjectDefinition objectDefinition,
      IReadOnlyList<JsonObject> rows,
      ParameterList parameters
   )
   {
      // Only tables with a batch path in Filter can take a batch; others stop with itgenwpd012.
      if (table.Filter == null)
      {
         throw
            new DraritixSystemException(
               owner,
               executionOptions,
               "itgenwpd012",
               $"Missing batch path of '{table.Name}'."
            );
      }

      string path =
         table.Filter;

      // The batch is registered with its row count before sending, so a failed request still shows
      // all its rows as refused.
      BatchResult batch =
         this.StartWrite(
            table,
            "POST",
            path,
            rows.Count
         );

      // The request body is {"rows": [...]} with the row objects in the order given; a result
      // without an index is matched to its position in this order.
      JsonObject body =
         new JsonObject
         {
            ["rows"] = new JsonArray(rows.Select(r => (JsonNode) r).ToArray()),
         };

      JsonNode response =
         this.SendWrite(
            owner,
            executionOptions,
            sqlExecutionStep,
            batch,
            body,
            true,
            objectDefinition,
            parameters
         );

      // The per-row answer of Draritix Waypoint.

      JsonNode[] results =
         JsonUtility.GetObjectArrayProperty(response, "rows");

      // Results are walked in order; an entry whose result is not refused, in any case, is passed
      // over and counts toward the accepted fallback below.
      for (int i = 0; i < results.Length; i++)
      {
         JsonNode result =
            results[i];

         if (!string.Equals(JsonUtility.GetStringProperty(result, "result"), "refused", StringComparison.OrdinalIgnoreCase))
         {
            continue;
         }

         // The index of the result is used when given, else its position in the answer: the third
         // entry without an index refers to row 2.
         int index =
            (int?) JsonUtility.GetLongProperty(result, "index") ?? i;

         // The id as echoed, else taken from the row sent.

         string id =
            JsonUtility.GetStringProperty(result, "id");

         // The id is taken from the sent row only when the index is in range, and only from a
         // top-level id member.
         if (id == null && index >= 0 && index < rows.Count)
         {
            id = JsonUtility.GetStringProperty(rows[index], "id");
         }

         // ErrorDetail fields are used with Line as the row index, Path as the id, Message as the
         // refusal code and Code as its text; Session.WriteRefusals and ThrowWhenRefused read them
         // the same way.
         batch.Errors.Add(
            new ErrorDetail
            {
               Line = index,
               Path = id,
               Message = JsonUtility.GetStringProperty(result, "code"),
               Code = JsonUtility.GetStringProperty(result, "message"),
            }
         );
      }

      // Counts from the answer win; without them, accepted is the number of results minus the
      // refusals. Example: three results, one refused, no counters, gives 2 accepted and 1
      // refused.
      batch.RetryCount =
         (int?) JsonUtility.GetLongProperty(response, "accepted") ?? results.Length - batch.Errors.Count;

      batch.Attempts =
         (int?) JsonUtility.GetLongProperty(response, "refused") ?? batch.Errors.Count;

      // The first refusal is the one shown as the batch message and in the warning.
      ErrorDetail first =
         batch.Errors.FirstOrDefault();

      batch.Token = first?.Message;
      batch.Cursor = first?.Code;

      DraritixTrace.WriteLine(
         owner,
         executionOptions,
         $"Draritix Waypoint batch {batch.Id:N0} of '{batch.Status}': {batch.TotalCount:N0} rows, {batch.RetryCount:N0} accepted, {batch.Attempts:N0} refused{(first == null ? string.Empty : " (" + first.Message + ")")}, in {batch.Offset:N0} ms.",
         "itgenwpd006",
         LoggingLevel.Info,
         null,
         null,
         null,
         batch.TotalCount
      );

      // The warning is written only when the refused count is above zero.
      if (batch.Attempts > 0)
      {
         DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Draritix Waypoint refused {batch.Attempts:N0} of {batch.TotalCount:N0} rows of batch {batch.Id:N0} of '{batch.Status}', the first with '{first?.Message}': {first?.Code} " +
            "See Session.WriteRefusals.",
            "itgenwpd007",
            LoggingLevel.Warning,
            null,
            null,
            null,
            batch.Attempts
         );
      }

      // The caller decides whether refusals raise: single writes call ThrowWhenRefused, bulk
      // inserts report them per row.
      return batch;
   }

   /// <summary>
   /// Throws the first row refusal of a batch.
   /// </summary>
   private static void ThrowWhenRefused(
      GlobalState owner,
      ExecutionOptions executionOptions,
      BatchResult batch
   )
   {
      // A count of zero or less means nothing was refused.
      if (batch.Attempts <= 0)
      {
         return;
      }

      ErrorDetail first =
         batch.Errors.FirstOrDefault();

      // The first refusal becomes the exception, with its code, text and id; when the refused
      // count is set but no refusal row was given, itgenwpd008 and the general refusal text are
      // used.
      throw
         new ValidationException(
            owner,
            executionOptions,
            first?.Message ?? "itgenwpd008",
            first?.Code ?? Text(owner, executionOptions, "fenladex_wpd_row_refused"),
            null,
            null,
            first?.Path
         );
   }

   /// <summary>
   /// Inserts one row.
   /// </summary>
   /// <param name="values">The columns, with their values.</param>
   /// <param name="parameters">The request parameters.</param>
   /// <param name="raiseRefusal">Whether a refused row throws; otherwise null is returned.</param>
   /// <returns>The key of the row, or null when refused.</returns>
   private string InsertOne(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      TableDefinition table,
      ObjectDefinition objectDefinition,
      IEnumerable<(string Column, object Value)> values,
      ParameterList parameters,
      bool raiseRefusal
   )
   {
      // The body is built with the required check before any request, so a row missing a required
      // column is refused locally.
      JsonObject body =
         BuildBody(owner, executionOptions, table, values, true);

      // The key is read from the body at the key column's JSON path, as a top-level member: id for
      // end users and accounts, code for segments, experiences and applications.
      ColumnDefinition key =
         table.KeyColumn == null ? null : table.FindColumn(table.KeyColumn);

      string keyValue =
         key?.JsonText == null
            ? null
            : JsonUtility.GetStringProperty(body, key.JsonText);

      // The Paging of the table picks the kind of request.
      switch (table.Paging)
      {
         // End users and accounts: a batch of one row through SendBatch.
         case SyncMode.Full:

            BatchResult batch =
               this.SendBatch(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  table,
                  objectDefinition,
                  new[]
                  {
                     body,
                  },
                  parameters
               );

            // With raiseRefusal the refusal throws; otherwise a null return tells InsertBulk the
            // row was refused, and it is not counted.
            if (raiseRefusal)
            {
               ThrowWhenRefused(owner, executionOptions, batch);
            }

            return
               batch.Attempts <= 0
                  ? keyValue
                  : null;

         case SyncMode.Delta:

            // The key goes in the path, not in the body.

            if (key?.JsonText != null)
            {
               // The key member is removed before the PUT; the path is Filter with {key} replaced
               // by the escaped key, so segments/{key} with key vip gives segments/vip.
               body.Remove(
                  key.JsonText
               );
            }

            // One row is registered for the PUT.
            BatchResult writeBatch =
               this.StartWrite(
                  table,
                  "PUT",
                  PathWithKey(
                     table.Filter ?? string.Empty,
                     keyValue ?? string.Empty
                  ),
                  1
               );

            this.SendWrite(
               owner,
               executionOptions,
               sqlExecutionStep,
               writeBatch,
               body,
               true,
               objectDefinition,
               parameters
            );

            // Reached only when SendWrite did not throw, so one accepted row means the service
            // answered without error.
            writeBatch.RetryCount = 1;

            return keyValue;

         // Experiences, applications and tenants: one POST to Filter with the key in the body,
         // sent without retry, unlike the batch and PUT paths.
         case SyncMode.Lookup:

            BatchResult taken =
               this.StartWrite(
                  table,
                  "POST",
                  table.Filter ?? string.Empty,
                  1
               );

            this.SendWrite(
               owner,
               executionOptions,
               sqlExecutionStep,
               taken,
               body,
               false,
               objectDefinition,
               parameters
            );

            taken.RetryCount = 1;

            return keyValue;

         // Any other Paging, Replication included, cannot insert a single row here.
         default:

            throw
               Refused(
                  owner,
                  executionOptions,
                  "itgenwpd013",
                  "fenladex_wpd_write_not_supported_par2",
                  "insert",
                  table.Name
               );
      }
   }

   /// <summary>
   /// The parameter values of a statement as name and value.
   /// </summary>
   private static IEnumerable<(string Column, object Value)> ToValues(
      ParameterList parameters
   ) =>
      parameters == null
         ? Enumerable.Empty<(string, object)>()
         : parameters.Select(p => (p.Name, (object) p.Value));

   /// <summary>
   /// Inserts many rows: in batches for end users and accounts, as one complete set for the party register,
   /// and one at a time otherwise.
   /// </summary>
   /// <remarks>
   /// A row refused in a batch is not raised, but reported with its row index; see also
   /// <em>Session.WriteRefusals</em>.
   /// </remarks>
   public override (ActionResultStatus, InsertResponse) InsertBulk(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      EntityFieldCollection fields,
      ResultSet inputResultSet,
      long? maxBatchSizeRows,
      string partitionCode,
      int maxBatchRetryCount,
      int retryBatchIntervalMs,
      long retryMaxBatchAcceptableFailedRows
   )
   {
      (TableDefinition table, ObjectDefinition objectDefinition) =
         this.IsOpened
            ? this.GetWriteTable(owner, executionOptions, sqlExecutionStep, fields)
            : (null, null);

      // A connection that is not open, an unknown table or a table of another driver goes to the
      // base class.
      if (table == null || objectDefinition == null)
      {
         return
            base.InsertBulk(
               owner,
               executionOptions,
               sqlExecutionStep,
               fields,
               inputResultSet,
               maxBatchSizeRows,
               partitionCode,
               maxBatchRetryCount,
               retryBatchIntervalMs,
               retryMaxBatchAcceptableFailedRows
            );
      }

      // A table not marked IsPaged takes no insert; the refusal is itgenwpd002.
      if (!table.IsPaged)
      {
         throw Refused(owner, executionOptions, "itgenwpd002", "fenladex_wpd_write_not_supported_par2", "insert", table.Name);
      }

      // Object use is checked before any row is built.
      this.ValidateObjectUse(owner, executionOptions, sqlExecutionStep, objectDefinition, null);

      // Input values are read by each field's Position in the row and matched to table columns by
      // the field name.
      DatabaseColumn[] columns =
         inputResultSet.Fields.ToArray();

      // A result set without data inserts nothing and reports 0 accepted.
      List<ISparseArray> data =
         inputResultSet.Data ?? new List<ISparseArray>();

      long accepted =
         0L;

      List<Exception> refusals =
         null;

      // The party register goes in one request through SendCompleteSet, which refuses a batch
      // size; its count of rows sent is returned as the accepted count.
      if (table.Paging == SyncMode.Replication)
      {
         // The complete set replaces what the service holds.

         return
            (
               ActionResultStatus.Successful,
               new InsertResponse(
                  null,
                  this.SendCompleteSet(
                     owner,
                     executionOptions,
                     sqlExecutionStep,
                     table,
                     objectDefinition,
                     columns,
                     data,
                     maxBatchSizeRows
                  ),
                  null
               )
            );
      }

      if (table.Paging == SyncMode.Full)
      {
         // A batch size from 1 to 999 is used as given; null, zero, a negative value or 1000 and
         // above give 1000. Example: 250 splits 1200 rows into four batches of 250 and one of 200.
         int batchSize =
            maxBatchSizeRows is > 0 and < MAX_BATCH_ROWS
               ? (int) maxBatchSizeRows.Value
               : MAX_BATCH_ROWS;

         int position =
            0;

         while (position < data.Count)
         {
            // Cancellation is checked before each batch, so a cancel stops between batches and
            // batches already sent stay sent.
            executionOptions.CancellationToken.ThrowIfCancellationRequested();

            // The capacity is the batch size or the rows left, whichever is smaller.
            List<JsonObject> rows =
               new List<JsonObject>(Math.Min(batchSize, data.Count - position));

            for (int i = position; i < data.Count && i < position + batchSize; i++)
            {
               ISparseArray row =
                  data[i];

               // Rows are built without the required check, so no row is refused here for an empty
               // required column.
               rows.Add(
                  BuildBody(
                     owner,
                     executionOptions,
                     table,
                     columns.Select(c => (c.Name, row[c.Position])),
                     false
                  )
               );
            }

            // SendBatch throws when the request as a whole fails, which ends the bulk insert;
            // batches sent before stay sent.
            BatchResult batch =
               this.SendBatch(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  table,
                  objectDefinition,
                  rows,
                  null
               );

            // RetryCount holds the rows of this batch that were accepted.
            accepted +=
               batch.RetryCount;

            foreach (ErrorDetail refusal in batch.Errors)
            {
               // A refused row is reported, not raised.

               ValidationException rowRefusal =
                  new ValidationException(
                     owner,
                     executionOptions,
                     refusal.Message ?? "itgenwpd008",
                     refusal.Code ?? Text(owner, executionOptions, "fenladex_wpd_row_refused"),
                     null,
                     null,
                     refusal.Path
                  );

               // The index is made absolute over the whole input: refusal 3 of the batch that
               // starts at position 1000 is row 1003.
               rowRefusal.Data.AddOrKeepUntyped(
                  owner,
                  executionOptions,
                  "draritix-dml-batch-row-index",
                  position + refusal.Line,
                  false
               );

               (refusals ??= new List<Exception>()).Add(
                  rowRefusal
               );
            }

            // The last batch may be short; position then passes data.Count and the loop ends.
            position += batchSize;
         }
      }
      else
      {
         // Other paged tables insert row by row, each as its own request; a request that fails
         // throws and ends the insert.
         foreach (ISparseArray row in data)
         {
            executionOptions.CancellationToken.ThrowIfCancellationRequested();

            // A row counts as accepted when InsertOne returns a non-null key.
            if (
               this.InsertOne(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  table,
                  objectDefinition,
                  columns.Select(c => (c.Name, row[c.Position])).ToArray(),
                  null,
                  false
               ) != null
            )
            {
               accepted++;
            }
         }
      }

      // RowsRefused stays null when no row was refused.
      return
         (
            ActionResultStatus.Successful,
            new InsertResponse(
               null,
               accepted,
               null
            )
            {
               RowsRefused = refusals,
            }
         );
   }

   /// <summary>
   /// Inserts one row and returns its key.
   /// </summary>
   /// <remarks>
   /// The complete set of the party register can only be written by a bulk insert.
   /// </remarks>
   protected override (ActionResultStatus, InsertResponse) InsertReturningMessage(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      EntityFieldCollection entityFields,
      bool allowRetryOnConnectionLoss,
      ParameterList parameters,
      object identifiedBy,
      object attachTo
   )
   {
      (TableDefinition table, ObjectDefinition objectDefinition) =
         this.GetWriteTable(owner, executionOptions, sqlExecutionStep, entityFields);

      // Tables of other drivers go to the base class.
      if (table == null)
      {
         return
            base.InsertReturningMessage(
               owner,
               executionOptions,
               sqlExecutionStep,
               entityFields,
               allowRetryOnConnectionLoss,
               parameters,
               identifiedBy,
               attachTo
            );
      }

      // The party register cannot take a single row; the insert is refused with itgenwpd033 before
      // any request.
      if (table.Paging == SyncMode.Replication)
      {
         throw
            Refused(
               owner,
               executionOptions,
               "itgenwpd033",
               "fenladex_wpd_complete_set_needs_bulk_insert_par1",
               table.Name
            );
      }

      // The statement parameters serve as the column values, and a refused row throws.
      string value =
         this.InsertOne(
            owner,
            executionOptions,
            sqlExecutionStep,
            table,
            objectDefinition,
            ToValues(parameters),
            parameters,
            true
         );

      // The key of the new row is returned with a count of 1.
      return
         (
            ActionResultStatus.Successful,
            new InsertResponse(
               value,
               1L,
               null
            )
         );
   }

   /// <summary>
   /// Sends the rows given as the complete set of parties, in one request.
   /// </summary>
   private long SendCompleteSet(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      TableDefinition table,
      ObjectDefinition objectDefinition,
      DatabaseColumn[] columns,
      List<ISparseArray> data,
      long? maxBatchSizeRows
   )
   {
      // Any positive batch size is refused with itgenwpd034, as the set must go in one request.
      if (maxBatchSizeRows is > 0)
      {
         throw
            Refused(
               owner,
               executionOptions,
               "itgenwpd034",
               "fenladex_wpd_complete_set_no_batchsize_par1",
               table.Name
            );
      }

      // An empty input sends nothing and returns 0, so no empty set is sent.
      if (data.Count == 0)
      {
         return 0L;
      }

      JsonArray parties =
         new JsonArray();

      foreach (ISparseArray row in data)
      {
         executionOptions.CancellationToken.ThrowIfCancellationRequested();

         // Each party is built with the required check, so one party missing a required column
         // stops the whole upload before sending.
         parties.Add(
            BuildBody(
               owner,
               executionOptions,
               table,
               columns.Select(c => (c.Name, row[c.Position])),
               true
            )
         );
      }

      // One log entry covers the whole set, as a PUT to the path in Filter, with the row count as
      // rows sent.
      BatchResult batch =
         this.StartWrite(
            table,
            "PUT",
            table.Filter ?? string.Empty,
            data.Count
         );

      // The body carries a fixed source label and the parties array, and the request may be
      // retried.
      JsonNode response =
         this.SendWrite(
            owner,
            executionOptions,
            sqlExecutionStep,
            batch,
            new JsonObject
            {
               ["source"] = "draritix-cloud",
               ["parties"] = parties,
            },
            true,
            objectDefinition,
            null
         );

      // Each row counts as accepted once the request succeeds; the code and message of the answer
      // become the batch message.
      batch.RetryCount = data.Count;
      batch.Token = JsonUtility.GetStringProperty(response, "code");
      batch.Cursor = JsonUtility.GetStringProperty(response, "message");

      DraritixTrace.WriteLine(
         owner,
         executionOptions,
         $"Draritix Waypoint took the complete set of {data.Count:N0} rows of {table.Name}: {batch.Cursor} ({batch.Token}).",
         "itgenwpd035",
         LoggingLevel.Info,
         null,
         null,
         null,
         data.Count
      );

      return data.Count;
   }
   /// <summary>
   /// Updates and deletes with a simple filter are supported, but they still need an equality on
   /// the key, found by GetKeyFilterValue.
   /// </summary>
   public override bool SupportsSimpleFilterUpdate =>
      true;

   public override bool SupportsSimpleFilterDelete =>
      true;

   /// <summary>
   /// The value of the key of a table given in the filter, undefined for a filter on another column.
   /// </summary>
   private static string GetKeyFilterValue(
      GlobalState owner,
      ExecutionOptions executionOptions,
      QueryObject queryObject,
      string columnName
   )
   {
      // Only filters joined by AND are read; with OR, or with no filter, no key is taken and null
      // is returned.
      if (
         queryObject == null ||
         !queryObject.HasAnyFilter ||
         !queryObject.AreAllFiltersAnd
      )
      {
         return null;
      }

      // The first equality on the named column wins, with the name compared ignoring case: where
      // Code = 'tour' and Name = 'x' gives tour.
      foreach (SimpleFilter filter in queryObject.GetAllFilters())
      {
         if (filter.CompareOperator != CompareOperator.Equals)
         {
            continue;
         }

         if (!string.Equals(filter.Field?.Name, columnName, StringComparison.OrdinalIgnoreCase))
         {
            continue;
         }

         // A comparison with another column, such as Code = Name, is passed over, as it holds no
         // value.
         if (filter.Value is DatabaseColumn)
         {
            continue;
         }

         // The value is turned into invariant text, so a numeric key 12 gives "12".
         return DataBasicUtility.ConvertToString(owner, executionOptions, filter.Value, CultureInfo.InvariantCulture);
      }

      return null;
   }

   /// <summary>
   /// A filter on only the key of the table is used as it is, in the first partition.
   /// </summary>
   protected override bool TryGetPrimaryKeyFiltersFromQueryObject(
      GlobalState owner,
      ExecutionOptions executionOptions,
      QueryObject whereQueryObject,
      ObjectDefinition objectDefinition,
      EntityFieldCollection entityFields,
      string requestedObjectDefinitionFQN,
      string[] partitions,
      out Dictionary<string, List<QueryObject>> pkQueryObjects,
      SqlExecutionStep sqlExecutionStep
   )
   {
      TableDefinition table =
         GetTable(objectDefinition);

      // The shortcut applies when the table has a key, at least one partition is given and the
      // filter is exactly one equality on the key; other filters take the base path.
      if (
         table?.KeyColumn != null &&
         partitions.Length > 0 &&
         whereQueryObject != null &&
         whereQueryObject.GetAllFilters().Count() == 1 &&
         GetKeyFilterValue(owner, executionOptions, whereQueryObject, table.KeyColumn) != null
      )
      {
         Dictionary<string, List<QueryObject>> byKey =
            new Dictionary<string, List<QueryObject>>(1);

         // The first partition code given gets the whole query object.
         string partitionCode =
            partitions[0];

         byKey[partitionCode] =
            new List<QueryObject>
            {
               whereQueryObject,
            };

         pkQueryObjects =
            byKey;

         return true;
      }

      return base.TryGetPrimaryKeyFiltersFromQueryObject(
         owner,
         executionOptions,
         whereQueryObject,
         objectDefinition,
         entityFields,
         requestedObjectDefinitionFQN,
         partitions,
         out pkQueryObjects,
         sqlExecutionStep
      );
   }

   /// <summary>
   /// Changes one row, filtered by the key of the table, and publishes an experience when asked.
   /// </summary>
   /// <remarks>
   /// The key itself cannot be changed.
   /// </remarks>
   protected override (ActionResultStatus, long) UpdateReturningMessage(
      GlobalState owner,
      ExecutionOptions executionOptions,
      EntityFieldCollection entityFields,
      QueryObject queryObject,
      ParameterList parameters,
      SqlExecutionStep sqlExecutionStep,
      string partition
   )
   {
      (TableDefinition table, ObjectDefinition objectDefinition) =
         this.GetWriteTable(owner, executionOptions, sqlExecutionStep, entityFields);

      // Tables of other drivers go to the base class.
      if (table == null)
      {
         return
            base.UpdateReturningMessage(
               owner,
               executionOptions,
               entityFields,
               queryObject,
               parameters,
               sqlExecutionStep,
               partition
            );
      }

      // A table without HasWhere or without a key column cannot be updated; the refusal is
      // itgenwpd014.
      if (!table.HasWhere || table.KeyColumn == null)
      {
         throw Refused(owner, executionOptions, "itgenwpd014", "fenladex_wpd_write_not_supported_par2", "update", table.Name);
      }

      // The key comes from an equality in the filter; without one, as with a range or an OR, the
      // update stops with itgenwpd015, since the request can address one row only.
      string key =
         GetKeyFilterValue(owner, executionOptions, queryObject, table.KeyColumn);

      if (key == null)
      {
         throw
            new DraritixSystemException(
               owner,
               executionOptions,
               "itgenwpd015",
               $"No value for the key '{table.KeyColumn}' of '{table.Name}'."
            );
      }

      List<(string Column, object Value)> values =
         ToValues(parameters).ToList();

      // The key column may not be among the new values: set Code = 'x' is refused with
      // itgenwpd028.
      if (values.Any(v => string.Equals(v.Column, table.KeyColumn, StringComparison.OrdinalIgnoreCase)))
      {
         throw Refused(owner, executionOptions, "itgenwpd028", "fenladex_wpd_key_not_changeable_par2", table.KeyColumn, table.Name);
      }

      // The publication is sent last, after the other values were written.

      (string Column, object Value) publish =
         values.FirstOrDefault(v => table.GroupBy != null && string.Equals(v.Column, table.GroupBy, StringComparison.OrdinalIgnoreCase));

      // The GroupBy value, when present, is pulled out, so it is never part of the PATCH or batch
      // body.
      List<(string Column, object Value)> rest =
         values.Where(
            v => publish.Column == null ||
                 !string.Equals(v.Column, publish.Column, StringComparison.OrdinalIgnoreCase)
         ).ToList();

      // An update that sets only the publish column sends no PATCH, only the publish request.
      if (rest.Count > 0)
      {
         // No required check here, so an update sends just the columns it changes.
         JsonObject body =
            BuildBody(owner, executionOptions, table, rest, false);

         // End users and accounts are changed by a batch of one row.
         if (table.IsDistinct)
         {
            // The row goes through the batch path, with its key in the body.

            ColumnDefinition keyColumn =
               table.FindColumn(table.KeyColumn)
               ??
               throw new DraritixSystemException(owner, executionOptions, "itgenwpd029", $"Missing key column of '{table.Name}'.");

            // The key from the filter is put back into the body at the key column's JSON path, id
            // for end users and accounts.
            body[keyColumn.JsonText ?? "id"] = key;

            BatchResult rows =
               this.SendBatch(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  table,
                  objectDefinition,
                  new[]
                  {
                     body,
                  },
                  parameters
               );

            // A refused row throws here, so the update fails as a single insert would.
            ThrowWhenRefused(owner, executionOptions, rows);
         }
         else
         {
            // Other tables get a PATCH on WhereClause with the key: segments/{key} with key vip
            // gives segments/vip.
            BatchResult batch =
               this.StartWrite(
                  table,
                  "PATCH",
                  PathWithKey(
                     table.WhereClause ?? string.Empty,
                     key
                  ),
                  1
               );

            this.SendWrite(
               owner,
               executionOptions,
               sqlExecutionStep,
               batch,
               body,
               true,
               objectDefinition,
               parameters
            );

            batch.RetryCount = 1;
         }
      }

      // Example: set Name = 'x', PublishDraftVersion = 4 where Code = 'tour' sends the PATCH with
      // the name, then a POST to experiences/tour/publish with draft_version 4.
      if (publish.Column != null)
      {
         // The version is read as a decimal and cut toward zero by the cast, so 4.9 sends 4; a
         // null value sends draft_version as JSON null.
         decimal? version =
            DataUtility.ConvertToDecimal(owner, executionOptions, publish.Value);

         BatchResult publishBatch =
            this.StartWrite(
               table,
               "POST",
               PathWithKey(
                  table.WhereClause ?? string.Empty,
                  key
               )
               + "/publish",
               1
            );

         JsonObject publishBody =
            new JsonObject
            {
               ["draft_version"] = version == null ? null : JsonValue.Create((long) version.Value),
            };

         // The publish request is sent without retry.
         this.SendWrite(
            owner,
            executionOptions,
            sqlExecutionStep,
            publishBatch,
            publishBody,
            false,
            objectDefinition,
            parameters
         );

         publishBatch.RetryCount = 1;
      }

      // One row is reported as changed; no count is read from the answers.
      return
         (
            ActionResultStatus.Successful,
            1L
         );
   }

   /// <summary>
   /// Deletes one row, filtered by the key of the table.
   /// </summary>
   protected override (ActionResultStatus, long) DeleteReturningMessage(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      EntityFieldCollection entityFields,
      QueryObject queryObject,
      bool allowRetryOnConnectionLoss,
      string partitionCode
   )
   {
      (TableDefinition table, ObjectDefinition objectDefinition) =
         this.GetWriteTable(owner, executionOptions, sqlExecutionStep, entityFields);

      if (table == null)
      {
         return
            base.DeleteReturningMessage(
               owner,
               executionOptions,
               sqlExecutionStep,
               entityFields,
               queryObject,
               allowRetryOnConnectionLoss,
               partitionCode
            );
      }

      // A table without HasOrderBy or without a key column cannot delete; the refusal is
      // itgenwpd030.
      if (!table.HasOrderBy || table.KeyColumn == null)
      {
         throw Refused(owner, executionOptions, "itgenwpd030", "fenladex_wpd_write_not_supported_par2", "delete", table.Name);
      }

      // As for updates, the key must come from an equality in the filter, else itgenwpd031.
      string key =
         GetKeyFilterValue(owner, executionOptions, queryObject, table.KeyColumn);

      if (key == null)
      {
         throw
            new DraritixSystemException(
               owner,
               executionOptions,
               "itgenwpd031",
               $"No value for the key '{table.KeyColumn}' of '{table.Name}'."
            );
      }

      // DELETE goes to OrderBy with the key: end-users/{key} with key u1 gives end-users/u1; the
      // request has no body and may be retried.
      BatchResult batch =
         this.StartWrite(
            table,
            "DELETE",
            PathWithKey(
               table.OrderBy ?? string.Empty,
               key
            ),
            1
         );

      this.SendWrite(
         owner,
         executionOptions,
         sqlExecutionStep,
         batch,
         null,
         true,
         objectDefinition,
         null
      );

      // Set only when the request returned without error; the statement reports one row.
      batch.RetryCount = 1;

      return
         (
            ActionResultStatus.Successful,
            1L
         );
   }
}
