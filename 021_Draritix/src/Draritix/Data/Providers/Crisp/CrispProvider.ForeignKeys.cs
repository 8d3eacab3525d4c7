/*
 * Static tables of foreign-key relations between the Crisp tables, plus per-step accessors for the
 * website identifier and a pending flag. Child conversation tables point to
 * ConversationsByWebsiteId through session_id, or through parent_session_id and child_session_id.
 * Conversations point to InboxesByWebsiteId through inbox_id and to PeopleProfilesByWebsiteId
 * through people_id. ForeignKeyDefinitions repeats every pair from the three smaller arrays, with
 * short local table names and full target names. It marks the sample-data pairs and the owner join
 * as Key, and the column-name pairs as Candidate with a remark. The accessors work through shared
 * provider state, not through the step passed in.
 */
using System;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Crisp
  {
  /// <summary>
  /// This API provider makes available the Crisp REST API as ADO.NET IDataReader.
  /// </summary>
  public partial class CrispProvider : JsonProviderFromHttpBase
    {
    /// <summary>
    /// The foreign keys on the most frequently tables.
    /// </summary>
    private static readonly (string SchemaName, string TableName, string ColumnName, string ToSchemaName, string ToTableName, string ToColumnName)[] __foreignKeysOnNameAndSampleData =
      [
        ("Crisp", "ConversationDeviceCapabilitiesByWebsiteId", "session_id", "Crisp", "ConversationsByWebsiteId", "session_id"),
        ("Crisp", "ConversationDeviceLocalesByWebsiteId", "session_id", "Crisp", "ConversationsByWebsiteId", "session_id"),
        ("Crisp", "ConversationMentionsByWebsiteId", "session_id", "Crisp", "ConversationsByWebsiteId", "session_id"),
        ("Crisp", "ConversationMessagesByWebsiteIdAndSessionId", "session_id", "Crisp", "ConversationsByWebsiteId", "session_id"),
        ("Crisp", "ConversationMessageMentionsByWebsiteIdAndSessionId", "session_id", "Crisp", "ConversationsByWebsiteId", "session_id"),
        ("Crisp", "ConversationParticipantsByWebsiteId", "session_id", "Crisp", "ConversationsByWebsiteId", "session_id"),
        ("Crisp", "ConversationSegmentsByWebsiteId", "session_id", "Crisp", "ConversationsByWebsiteId", "session_id"),
        ("Crisp", "ConversationVerificationsByWebsiteId", "session_id", "Crisp", "ConversationsByWebsiteId", "session_id"),
        ("Crisp", "ConversationRelationsByWebsiteIdAndSessionId", "parent_session_id", "Crisp", "ConversationsByWebsiteId", "session_id"),
        ("Crisp", "ConversationRelatedChildrenByWebsiteIdAndSessionId", "child_session_id", "Crisp", "ConversationsByWebsiteId", "session_id"),
        ("Crisp", "PeopleConversationsByWebsiteIdAndPeopleId", "session_id", "Crisp", "ConversationsByWebsiteId", "session_id"),
        ("Crisp", "ConversationsByWebsiteId", "inbox_id", "Crisp", "InboxesByWebsiteId", "inbox_id")
      ];

    /// <summary>
    /// The join from a conversation to the people profile of the visitor.
    /// </summary>
    private static readonly (string SchemaName, string TableName, string ColumnName, string ToSchemaName, string ToTableName, string ToColumnName, string Remark)[] ConversationOwnerJoin =
      [
        ("Crisp", "ConversationsByWebsiteId", "people_id", "Crisp", "PeopleProfilesByWebsiteId", "people_id", "The people profile of the visitor, as long as the profile exists; the conversation stays when the profile is deleted.")
      ];

    /// <summary>
    /// The foreign keys that follow from the name of the column.
    /// </summary>
    private static readonly (string SchemaName, string TableName, string ColumnName, string ToSchemaName, string ToTableName, string ToColumnName)[] __foreignKeysInferredFromColumnName =
      [
        ("Crisp", "ConversationMentionsByWebsiteId", "user_id", "Crisp", "OperatorsByWebsiteId", "user_id"),
        ("Crisp", "PeopleLocalesByWebsiteId", "people_id", "Crisp", "PeopleProfilesByWebsiteId", "people_id"),
        ("Crisp", "PeopleSegmentsByWebsiteId", "people_id", "Crisp", "PeopleProfilesByWebsiteId", "people_id")
      ];

    /// <summary>
    /// The foreign keys with their kind and an optional explanation.
    /// </summary>
    private static readonly (string LocalTableName, IReadOnlyList<string> LocalColumnNames, string ToSchemaName, string ToTableName, IReadOnlyList<string> ToColumnNames, ForeignKeyKind Kind, string Constraint)[] ForeignKeyDefinitions = [
      ( "Conversations", new[] { "inbox_id" }, "Crisp", "InboxesByWebsiteId", new[] { "inbox_id" }, ForeignKeyKind.Key, null ),
      ( "Conversations", new[] { "people_id" }, "Crisp", "PeopleProfilesByWebsiteId", new[] { "people_id" }, ForeignKeyKind.Key, "The people profile of the visitor, as long as the profile exists; the conversation stays when the profile is deleted." ),
      ("ConversationDeviceCapabilities", new[] { "session_id" }, "Crisp", "ConversationsByWebsiteId", new[] { "session_id" }, ForeignKeyKind.Key, null),
      ("ConversationSegments", new[] { "session_id" }, "Crisp", "ConversationsByWebsiteId", new[] { "session_id" }, ForeignKeyKind.Key, null),
      ("ConversationParticipants", new[] { "session_id" }, "Crisp", "ConversationsByWebsiteId", new[] { "session_id" }, ForeignKeyKind.Key, null),
      ("ConversationDeviceLocales", new[] { "session_id" }, "Crisp", "ConversationsByWebsiteId", new[] { "session_id" }, ForeignKeyKind.Key, null),
      ("ConversationMentions", new[] { "session_id" }, "Crisp", "ConversationsByWebsiteId", new[] { "session_id" }, ForeignKeyKind.Key, null),
      ("ConversationMentions", new[] { "user_id" }, "Crisp", "OperatorsByWebsiteId", new[] { "user_id" }, ForeignKeyKind.Candidate, "Follows from the name of the column and held in the data of the smoke website on 2026-10-31; not stated by Crisp."),
      ("ConversationVerifications", new[] { "session_id" }, "Crisp", "ConversationsByWebsiteId", new[] { "session_id" }, ForeignKeyKind.Key, null),
      ("ConversationMessages", new[] { "session_id" }, "Crisp", "ConversationsByWebsiteId", new[] { "session_id" }, ForeignKeyKind.Key, null),
      ("ConversationMessageMentions", new[] { "session_id" }, "Crisp", "ConversationsByWebsiteId", new[] { "session_id" }, ForeignKeyKind.Key, null),
      ("ConversationRelations", new[] { "parent_session_id" }, "Crisp", "ConversationsByWebsiteId", new[] { "session_id" }, ForeignKeyKind.Key, null),
      ("ConversationRelatedChildren", new[] { "child_session_id" }, "Crisp", "ConversationsByWebsiteId", new[] { "session_id" }, ForeignKeyKind.Key, null),
      ("PeopleLocales", new[] { "people_id" }, "Crisp", "PeopleProfilesByWebsiteId", new[] { "people_id" }, ForeignKeyKind.Candidate, "Follows from the name of the column and held in the data of the smoke website on 2026-10-31; not stated by Crisp."),
      ("PeopleSegments", new[] { "people_id" }, "Crisp", "PeopleProfilesByWebsiteId", new[] { "people_id" }, ForeignKeyKind.Candidate, "Follows from the name of the column and held in the data of the smoke website on 2026-10-31; not stated by Crisp."),
      ("PeopleConversations", new[] { "session_id" }, "Crisp", "ConversationsByWebsiteId", new[] { "session_id" }, ForeignKeyKind.Key, null),
];

    /// <summary>
    /// These readonly values come from the year, month and day constructor, so each has midnight as
    /// its time and DateTimeKind.Unspecified, and each is set once when the type initializes.
    /// </summary>
    private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2024,9,17);
    private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2024,9,17);
    private static readonly DateTime DRIVER_LAST_DISCRETION_REVIEW_ON = new DateTime(2026,12,5);

    /// <summary>
    /// Gets the website identifier in use.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="_sqlExecutionStep">Instructions.</param>
    /// <returns>The website identifier.</returns>
    private string GetWebsiteIdForStep(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
      {
      // Only the owner and execution options are passed on to GetWebsiteId, so the step has no say
      // in which identifier comes back; a later SetWebsiteIdForStep with the same owner and
      // options changes what this returns.
      return this.GetWebsiteId(owner, executionOptions);
      }

    /// <summary>
    /// Sets the website identifier to use.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="_sqlExecutionStep">Instructions.</param>
    /// <param name="value">Website identifier.</param>
    private void SetWebsiteIdForStep(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, string value)
      {
      // Writes through SetWebsiteId with the owner and options only, so the value set here is what
      // GetWebsiteIdForStep reads next, whichever step asks.
      this.SetWebsiteId(owner, executionOptions, value);
      }

    /// <summary>
    /// Reads the pendingState instance field, so there is one flag per provider instance, shared by
    /// all steps, owners and options; it holds whatever SetPendingState last stored.
    /// </summary>
    private bool GetPendingState(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
      {
      return this.pendingState;
      }

    /// <summary>
    /// Stores the given value in the single pendingState field, overwriting any earlier value; it
    /// sets the flag for the whole provider instance, not for the one step.
    /// </summary>
    private void SetPendingState(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool firstPage)
      {
      this.pendingState = firstPage;
      }
    }
  }
