/*
 * Builds column metadata for several Facebook object shapes by calling AddPropertyMetadata once
 * for each JSON property, giving a property name, a type string such as "string", "datetime",
 * "decimal", "int32", "double" or "boolean", and a human-readable description. Each
 * SetFromFacebook_ handler covers one object type, and all handlers take the same ten parameters.
 * When withParents is true, a handler also calls the handlers of its related objects with
 * AppendPropertyName(baseName, field) as the new base name, withChildren forced to true and
 * withParents forced to false. Because of that, a nested handler from this group registers only
 * its own columns. State, options, step, parent container, JSON key, alias and path pass through
 * unchanged, so nested columns join the same container and differ only by base name.
 */
using System.Text.Json.Serialization;


namespace Draritix.Data.Providers.Facebook;

public partial class FacebookProvider
{
  /// <summary>
  /// Registers the ad label's identifier and its created, name and updated columns under baseName.
  /// When withParents is true it also registers the owning ad account's columns under the "account"
  /// sub-name. withChildren is not tested here; it is forwarded to each AddPropertyMetadata call.
  /// For example, withParents false yields exactly four registrations, and withParents true adds
  /// whatever the ad account handler registers.
  /// </summary>
  private void SetFromFacebook_AdLabel(Draritix.Basics.GlobalState                    state
               , Draritix.Basics.ExecutionOptions               executionOptions
               , SqlExecutionStep                                sqlExecutionStep
               , DataContainerMetadata                           parent
               , string                                          jsonSourceKey
               , string                                          tableAlias
               , string                                          jsonSourcePath
               , string                                          baseName
               , bool                                            withChildren
               , bool                                            withParents
               )
  {
    // The shorter AddPropertyMetadata overload receives no property name or type string, only
    // baseName, the description and withChildren. Every handler here uses it for the object's
    // identifier, always as the first registration.
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , baseName
                      , "Ad label ID."
                      , withChildren);

    // The longer overload takes the JSON property name, the type string and a flag before
    // baseName. Every call in this file passes true for that flag. The type string "datetime" is
    // chosen here, while the link handler uses "datetimeoffset" for its created_time.
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "created_time"
                      , "datetime"
                      , true
                      , baseName
                      , "Created time."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "name"
                      , "string"
                      , true
                      , baseName
                      , "Name."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "updated_time"
                      , "datetime"
                      , true
                      , baseName
                      , "Updated time."
                      , withChildren);

    // The related-object block runs only when the caller asks for parents. Because every nested
    // call in this file passes false for withParents, a chain such as label to account stops after
    // one level of the handlers shown here.
    if (withParents)
    {
      // The account columns go into the same parent container, JSON key, alias and path as the
      // label's own columns. Only the base name changes: AppendPropertyName combines the current
      // baseName with "account", so the nested names stay apart from the label's "name" or
      // "created_time".
      SetFromFacebook_BusinessAdAccount(state
                                      , executionOptions
                                      , sqlExecutionStep
                                      , parent
                                      , jsonSourceKey
                                      , tableAlias
                                      , jsonSourcePath
                                      , AppendPropertyName(baseName, "account")
                                      , true
                                      , false
                                      );
    }
  }

  /// <summary>
  /// Has the same ten-parameter signature as every other handler here but makes no calls. A caller
  /// that routes a type to it therefore registers no columns, whatever the values of withChildren
  /// and withParents.
  /// </summary>
  private void SetFromFacebook_EmptyType(Draritix.Basics.GlobalState                    state
               , Draritix.Basics.ExecutionOptions executionOptions
               , SqlExecutionStep sqlExecutionStep
               , DataContainerMetadata parent
               , string                                          jsonSourceKey
               , string tableAlias
               , string jsonSourcePath
               , string baseName
               , bool                                            withChildren
               , bool                                            withParents
               )
  {
    // None.
  }

  /// <summary>
  /// Registers a single "body" string column, which holds the preview HTML. There is no identifier
  /// registration and no related-object block, so withParents has no effect and exactly one
  /// AddPropertyMetadata call is made.
  /// </summary>
  private void SetFromFacebook_AdPreview(Draritix.Basics.GlobalState                    state
               , Draritix.Basics.ExecutionOptions executionOptions
               , SqlExecutionStep sqlExecutionStep
               , DataContainerMetadata parent
               , string                                          jsonSourceKey
               , string                                          tableAlias
               , string                                          jsonSourcePath
               , string                                          baseName
               , bool                                            withChildren
               , bool                                            withParents
               )
  {
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "body"
                      , "string"
                      , true
                      , baseName
                      , "The HTML to render a preview of the ad."
                      , withChildren);
  }

  /// <summary>
  /// Registers a link post's identifier and seven string or time columns. When withParents is true
  /// it also registers the author under the "from" sub-name. The lead handler calls this handler
  /// with withParents false, so in that path the author block is skipped.
  /// </summary>
  private void SetFromFacebook_Link(Draritix.Basics.GlobalState                    state
               , Draritix.Basics.ExecutionOptions               executionOptions
               , SqlExecutionStep                                sqlExecutionStep
               , DataContainerMetadata                           parent
               , string                                          jsonSourceKey
               , string                                          tableAlias
               , string                                          jsonSourcePath
               , string                                          baseName
               , bool                                            withChildren
               , bool                                            withParents
               )
  {
    // The identifier comes first through the short overload, which passes baseName as the name
    // argument. The result is the same pattern as in the other object handlers that have an ID.
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , baseName
                      , "ID."
                      , withChildren);

    // Typed "datetimeoffset", unlike the "datetime" created_time columns of the label, lead and
    // rule handlers. The type string is passed unchanged to AddPropertyMetadata, so the difference
    // reaches whatever AddPropertyMetadata does with the type string.
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "created_time"
                      , "datetimeoffset"
                      , true
                      , baseName
                      , "The time the message was published."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "description"
                      , "string"
                      , true
                      , baseName
                      , "A description of the link (appears beneath the link caption)."
                      , withChildren);

    // The icon, link and picture properties are all URLs, but they are registered as plain
    // "string" columns. No URL type string is used anywhere in this file.
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "icon"
                      , "string"
                      , true
                      , baseName
                      , "A URL to the link icon that Facebook displays in the news feed."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "link"
                      , "string"
                      , true
                      , baseName
                      , "The URL that was shared."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "message"
                      , "string"
                      , true
                      , baseName
                      , "The optional message from the user about this link."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "name"
                      , "string"
                      , true
                      , baseName
                      , "he name of the link."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "picture"
                      , "string"
                      , true
                      , baseName
                      , "A URL to the thumbnail image used in the link post."
                      , withChildren);

    // Only this branch reaches the author's columns. When withParents is false, the handler makes
    // exactly eight AddPropertyMetadata calls: one identifier plus seven named properties.
    if (withParents)
    {
      // This call passes eleven arguments, one more than the ten-parameter handlers in this file.
      // After withChildren true and withParents false, a third trailing true is passed to
      // SetFromFacebook_User. The author's names are built from baseName plus "from".
      SetFromFacebook_User(state
                         , executionOptions
                         , sqlExecutionStep
                         , parent
                         , jsonSourceKey
                         , tableAlias
                         , jsonSourcePath
                         , AppendPropertyName(baseName, "from")
                         , true
                         , false
                         , true
                         );
    }
  }

  /// <summary>
  /// Registers a lead's identifier and thirteen named properties covering ad, ad set, campaign,
  /// form, submitted data and attribution. When withParents is true it also registers the linked
  /// post under the "post" sub-name. List-shaped values such as field_data and
  /// custom_disclaimer_responses are registered with the "string" type, like the other list
  /// properties in this file.
  /// </summary>
  private void SetFromFacebook_Lead(Draritix.Basics.GlobalState                    state
               , Draritix.Basics.ExecutionOptions executionOptions
               , SqlExecutionStep sqlExecutionStep
               , DataContainerMetadata parent
               , string                                          jsonSourceKey
               , string                                          tableAlias
               , string                                          jsonSourcePath
               , string                                          baseName
               , bool                                            withChildren
               , bool                                            withParents
               )
  {
    // The identifier is registered first. Its description text is the same "ID." used by the link,
    // rule, account user, keyword stats and catalog handlers.
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , baseName
                      , "ID."
                      , withChildren);

    // ad_id, adset_id and form_id are registered as "decimal", while campaign_id is registered as
    // "string". Each type string is passed through exactly as written, so a change to one of them
    // affects only that column.
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "ad_id"
                      , "decimal"
                      , true
                      , baseName
                      , "Ad ID for the Lead Ad."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "ad_name"
                      , "string"
                      , true
                      , baseName
                      , "Ad name for the Lead Ad."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "adset_id"
                      , "decimal"
                      , true
                      , baseName
                      , "Ad Set ID for the Lead Ad."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "adset_name"
                      , "string"
                      , true
                      , baseName
                      , "Ad Set name for the Lead Ad."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "campaign_id"
                      , "string"
                      , true
                      , baseName
                      , "Campaign ID for the Lead Ad."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "campaign_name"
                      , "string"
                      , true
                      , baseName
                      , "Campaign name for the Lead Ad."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "created_time"
                      , "datetime"
                      , true
                      , baseName
                      , "Time this object was created."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "custom_disclaimer_responses"
                      , "string"
                      , true
                      , baseName
                      , "List of user responses to custom disclaimers."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "field_data"
                      , "string"
                      , true
                      , baseName
                      , "Data submitted by the user."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "form_id"
                      , "decimal"
                      , true
                      , baseName
                      , "Form ID used for the Lead Ads."
                      , withChildren);

    // The only "boolean" column in this file. Each type string goes to AddPropertyMetadata as a
    // literal, so the spelling must match what that method recognises.
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "is_organic"
                      , "boolean"
                      , true
                      , baseName
                      , "Indicates whether the lead is organic."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "partner_name"
                      , "string"
                      , true
                      , baseName
                      , "Partner owning the dynamic item."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "platform"
                      , "string"
                      , true
                      , baseName
                      , "The platform attributed to the Lead."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "retailer_item_id"
                      , "string"
                      , true
                      , baseName
                      , "User selected retailer item id."
                      , withChildren);

    // Trace with withParents true: the lead's fourteen registrations run first. The link handler
    // then runs with baseName extended by "post", adding its eight registrations. Because it
    // receives withParents false, the link's own "from" author block is skipped.
    if (withParents)
    {
      // The parent container, JSON key, alias and path are the lead's own. The post's columns
      // therefore sit beside the lead's columns, distinguished only by the appended base name.
      SetFromFacebook_Link(state
      , executionOptions
      , sqlExecutionStep
      , parent
      , jsonSourceKey
      , tableAlias
      , jsonSourcePath
      , AppendPropertyName(baseName, "post")
      , true
      , false
      );
    }
  }

  /// <summary>
  /// Registers the four trigger properties: field, operator, type and value. All four are typed
  /// "string", even though the description allows value to be a list, map or string. There is no
  /// identifier and no withParents block, so the flag is accepted but unused.
  /// </summary>
  private void SetFromFacebook_AdRuleTrigger(Draritix.Basics.GlobalState                    state
               , Draritix.Basics.ExecutionOptions               executionOptions
               , SqlExecutionStep                                sqlExecutionStep
               , DataContainerMetadata                           parent
               , string                                          jsonSourceKey
               , string                                          tableAlias
               , string                                          jsonSourcePath
               , string                                          baseName
               , bool                                            withChildren
               , bool                                            withParents
               )
  {
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "field"
                      , "string"
                      , true
                      , baseName
                      , "The field of the trigger, if any."
                      , withChildren);

    // The operator's allowed values are recorded only in the description text. The column type
    // stays "string", and the enumeration is not checked by any code in this handler.
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "operator"
                      , "string"
                      , true
                      , baseName
                      , "The operator of the trigger, if any: GREATER_THAN, LESS_THAN, EQUAL, NOT_EQUAL, IN_RANGE, NOT_IN_RANGE, IN, NOT_IN, CONTAIN, NOT_CONTAIN, ANY, ALL, NONE."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "xxxxxx"
                      , "string"
                      , true
                      , baseName
                      , "The type of the trigger, if any: METADATA_CREATION, METADATA_UPDATE, STATS_MILESTONE, STATS_CHANGE, DELIVERY_INSIGHTS_CHANGE."
                      , withChildren);

    // Because the value may be a list, map or string, a single "string" column is registered for
    // it. No separate nested columns are registered for the map or list forms.
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "value"
                      , "string"
                      , true
                      , baseName
                      , "The value of the trigger, if any: list, map or string."
                      , withChildren);
  }

  /// <summary>
  /// Registers the filters list and the evaluation type as string columns. When withParents is true
  /// it also calls the trigger handler, which registers four more columns under an appended base
  /// name.
  /// </summary>
  private void SetFromFacebook_AdRuleEvaluationSpec(Draritix.Basics.GlobalState                    state
               , Draritix.Basics.ExecutionOptions               executionOptions
               , SqlExecutionStep                                sqlExecutionStep
               , DataContainerMetadata                           parent
               , string                                          jsonSourceKey
               , string                                          tableAlias
               , string                                          jsonSourcePath
               , string                                          baseName
               , bool                                            withChildren
               , bool                                            withParents
               )
  {
    // The filters property is a list but gets one "string" column. This follows the same
    // convention as the other list-valued properties in this file.
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "filters"
                      , "string"
                      , true
                      , baseName
                      , "List of filters for the rule."
                      , withChildren);

    // evaluation_type holds one of two values according to its description: SCHEDULE or TRIGGER.
    // It is stored as free text, and nothing here checks it.
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "evaluation_type"
                      , "string"
                      , true
                      , baseName
                      , "The type of evaluation for the rule: SCHEDULE, TRIGGER."
                      , withChildren);

    // This block is reached only when the caller passes true for withParents. The rule handler
    // calls this handler with withParents false, so when the evaluation spec is registered through
    // a rule, the trigger columns are not added.
    if (withParents)
    {
      SetFromFacebook_AdRuleTrigger(state
      , executionOptions
      , sqlExecutionStep
      , parent
      , jsonSourceKey
      , tableAlias
      , jsonSourcePath
      , AppendPropertyName(baseName, "schedule_spec")
      , true
      , false
      );
    }
  }

  /// <summary>
  /// Registers the schedule type and the list of schedule entries, each as a single string column.
  /// There is no related-object block, so withParents is ignored and the handler always makes
  /// exactly two calls.
  /// </summary>
  private void SetFromFacebook_AdRuleScheduleSpec(Draritix.Basics.GlobalState                    state
               , Draritix.Basics.ExecutionOptions executionOptions
               , SqlExecutionStep sqlExecutionStep
               , DataContainerMetadata parent
               , string                                          jsonSourceKey
               , string tableAlias
               , string jsonSourcePath
               , string                                          baseName
               , bool                                            withChildren
               , bool                                            withParents
               )
  {
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "schedule_type"
                      , "string"
                      , true
                      , baseName
                      , "The type of the schedule, e.g. DAILY, HOURLY or SEMI_HOURLY."
                      , withChildren);

    // The description states a rule that each entry needs start_minute or days. No code here
    // checks that rule; the whole list is registered as one "string" column.
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "schedule"
                      , "string"
                      , true
                      , baseName
                      , "List of scheduling entries that each use start_minute, end_minute, and days to determine when a rule should be applied. For each entry, at least one of start_minute or days must exist."
                      , withChildren);
  }

  /// <summary>
  /// Registers the execution type and the execution options list as string columns. It has no
  /// identifier and no withParents block, so the call count is fixed at two.
  /// </summary>
  private void SetFromFacebook_AdRuleExecutionSpec(Draritix.Basics.GlobalState                    state
               , Draritix.Basics.ExecutionOptions               executionOptions
               , SqlExecutionStep                                sqlExecutionStep
               , DataContainerMetadata                           parent
               , string                                          jsonSourceKey
               , string                                          tableAlias
               , string                                          jsonSourcePath
               , string                                          baseName
               , bool                                            withChildren
               , bool                                            withParents
               )
  {
    // The allowed execution types are listed only in the description. The registered column is a
    // plain "string" whatever value the JSON carries.
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "execution_type"
                      , "string"
                      , true
                      , baseName
                      , "The type of execution for the rule: PING_ENDPOINT, NOTIFICATION, PAUSE, REBALANCE_BUDGET, CHANGE_BUDGET, CHANGE_BID, ROTATE, UNPAUSE."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "execution_options"
                      , "string"
                      , true
                      , baseName
                      , "List of execution options for the rule, if any."
                      , withChildren);
  }

  /// <summary>
  /// Registers a rule's identifier and five scalar properties. When withParents is true it also
  /// registers four related groups under the sub-names "created_by", "evaluation_spec",
  /// "execution_spec" and "schedule_spec", in that order. Each nested handler receives withParents
  /// false, so none of them adds further related groups.
  /// </summary>
  private void SetFromFacebook_AdRule(Draritix.Basics.GlobalState                    state
               , Draritix.Basics.ExecutionOptions               executionOptions
               , SqlExecutionStep                                sqlExecutionStep
               , DataContainerMetadata                           parent
               , string                                          jsonSourceKey
               , string                                          tableAlias
               , string                                          jsonSourcePath
               , string                                          baseName
               , bool                                            withChildren
               , bool                                            withParents
               )
  {
    // The identifier is registered first through the short overload, as in the other handlers here
    // that describe an object with an ID.
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , baseName
                      , "ID."
                      , withChildren);

    // account_id is typed "string" here. Its description ties the rule to the owning ad account,
    // but no account handler is called for it.
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "account_id"
                      , "string"
                      , true
                      , baseName
                      , "ID of the ad account that owns the rule."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "created_time"
                      , "datetime"
                      , true
                      , baseName
                      , "Time when the rule was created."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "name"
                      , "string"
                      , true
                      , baseName
                      , "The friendly name of a rule, optional for inline rules."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "status"
                      , "string"
                      , true
                      , baseName
                      , "The status of a rule."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "updated_time"
                      , "datetime"
                      , true
                      , baseName
                      , "The time when the rule was last updated."
                      , withChildren);

    // Trace with withParents true: six rule registrations, then the creator, the evaluation spec
    // (two columns), the execution spec (two columns) and the schedule spec (two columns). With
    // false, only the first six registrations run.
    if (withParents)
    {
      // As in the link handler, this call passes the extra third trailing true that only the user
      // handler receives. The creator's names use baseName plus "created_by".
      SetFromFacebook_User(state
                                 , executionOptions
                                 , sqlExecutionStep
                                 , parent
                                 , jsonSourceKey
                                 , tableAlias
                                 , jsonSourcePath
                                 , AppendPropertyName(baseName, "created_by")
                                 , true
                                 , false
                                 , true
                                 );

      // Passing withParents false means only filters and evaluation_type are registered for this
      // group. The evaluation spec's trigger block is not reached from here.
      SetFromFacebook_AdRuleEvaluationSpec(state
      , executionOptions
      , sqlExecutionStep
      , parent
      , jsonSourceKey
      , tableAlias
      , jsonSourcePath
      , AppendPropertyName(baseName, "evaluation_spec")
      , true
      , false
      );

      // Adds execution_type and execution_options with base names built from "execution_spec".
      // withChildren is forced to true whatever this rule handler was given.
      SetFromFacebook_AdRuleExecutionSpec(state
      , executionOptions
      , sqlExecutionStep
      , parent
      , jsonSourceKey
      , tableAlias
      , jsonSourcePath
      , AppendPropertyName(baseName, "execution_spec")
      , true
      , false
      );

      // Adds schedule_type and schedule with base names built from "schedule_spec". This is the
      // last registration for a rule, so any columns added later come after it.
      SetFromFacebook_AdRuleScheduleSpec(state
      , executionOptions
      , sqlExecutionStep
      , parent
      , jsonSourceKey
      , tableAlias
      , jsonSourcePath
      , AppendPropertyName(baseName, "schedule_spec")
      , true
      , false
      );
    }
  }

  /// <summary>
  /// Registers an account user's identifier, name and role. It has no related-object block, so
  /// withParents has no effect and exactly three AddPropertyMetadata calls are made.
  /// </summary>
  private void SetFromFacebook_AdAccountUser(Draritix.Basics.GlobalState                    state
               , Draritix.Basics.ExecutionOptions               executionOptions
               , SqlExecutionStep                                sqlExecutionStep
               , DataContainerMetadata                           parent
               , string                                          jsonSourceKey
               , string                                          tableAlias
               , string                                          jsonSourcePath
               , string                                          baseName
               , bool                                            withChildren
               , bool                                            withParents
               )
  {
    // The identifier is always registered before name and role, matching the order used by the
    // other handlers that describe an object with an ID.
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , baseName
                      , "ID."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "name"
                      , "string"
                      , true
                      , baseName
                      , "Name."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "role"
                      , "string"
                      , true
                      , baseName
                      , "Role."
                      , withChildren);
  }

  /// <summary>
  /// Registers one identifier and eighteen metric and label columns for keyword statistics. It has
  /// no withParents block, so it always makes nineteen calls. Counts are typed "int32", costs and
  /// ratios "double", and the list-shaped actions columns "string".
  /// </summary>
  private void SetFromFacebook_AdKeywordStats(Draritix.Basics.GlobalState                    state
               , Draritix.Basics.ExecutionOptions               executionOptions
               , SqlExecutionStep                                sqlExecutionStep
               , DataContainerMetadata                           parent
               , string                                          jsonSourceKey
               , string                                          tableAlias
               , string                                          jsonSourcePath
               , string                                          baseName
               , bool                                            withChildren
               , bool                                            withParents
               )
  {
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , baseName
                      , "ID."
                      , withChildren);

    // actions and unique_actions are lists of per-action counts. Each is registered as a single
    // "string" column, while the aggregate totals later get "int32".
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "actions"
                      , "string"
                      , true
                      , baseName
                      , "List of total number of actions people took that are attributed to your ads. Actions may include engagement, clicks or conversions."
                      , withChildren);

    // Counts such as clicks, impressions, reach and unique_clicks use "int32". A count above
    // 2,147,483,647 would not fit that type, but nothing in this handler checks it.
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "clicks"
                      , "int32"
                      , true
                      , baseName
                      , "The number of clicks on your ads."
                      , withChildren);

    // Cost and rate metrics use "double". This includes cpc, cpm, cpp, ctr, frequency, spend and
    // the per-action costs, so fractional values such as 0.37 are not rounded by the type string.
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "cost_per_total_action"
                      , "double"
                      , true
                      , baseName
                      , "The average cost of a relevant action."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "cost_per_unique_click"
                      , "double"
                      , true
                      , baseName
                      , "The average cost for each unique click (all)."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "cpc"
                      , "double"
                      , true
                      , baseName
                      , "The average cost for each click (all)."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "cpm"
                      , "double"
                      , true
                      , baseName
                      , "The average cost for 1,000 impressions."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "cpp"
                      , "double"
                      , true
                      , baseName
                      , "The average cost to reach 1,000 people."
                      , withChildren);

    // ctr and unique_ctr are registered as doubles. The descriptions call them percentages, but no
    // scaling is applied here; the type string alone is passed.
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "ctr"
                      , "double"
                      , true
                      , baseName
                      , "The percentage of times people saw your ad and performed a click (all)."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "frequency"
                      , "double"
                      , true
                      , baseName
                      , "The average number of times each person saw your ad."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "impressions"
                      , "int32"
                      , true
                      , baseName
                      , "The number of times your ads were on screen."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "name"
                      , "string"
                      , true
                      , baseName
                      , "Keyword name."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "reach"
                      , "int32"
                      , true
                      , baseName
                      , "The number of people who saw your ads at least once. Reach is different from impressions, which may include multiple views of your ads by the same people."
                      , withChildren);

    // spend is typed "double" rather than "decimal". The lead handler uses "decimal" only for
    // identifiers, not for amounts.
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "spend"
                      , "double"
                      , true
                      , baseName
                      , "The estimated total amount of money you've spent on your campaign, ad set or ad during its schedule."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "total_actions"
                      , "int32"
                      , true
                      , baseName
                      , "The total number of actions people took that are attributed to your ads. Actions may include engagement, clicks or conversions."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "total_unique_actions"
                      , "int32"
                      , true
                      , baseName
                      , "The number of people who took an action that was attributed to your ads."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "unique_actions"
                      , "string"
                      , true
                      , baseName
                      , "List of the number of people who took an action that was attributed to your ads."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "unique_clicks"
                      , "int32"
                      , true
                      , baseName
                      , "The number of people who performed a click (all)."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "unique_ctr"
                      , "double"
                      , true
                      , baseName
                      , "The percentage of people who saw your ad and performed a unique click (all)."
                      , withChildren);

    // unique_impressions reuses the reach description word for word. Each column's description is
    // independent text passed straight to AddPropertyMetadata.
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "unique_impressions"
                      , "int32"
                      , true
                      , baseName
                      , "The number of people who saw your ads at least once. Reach is different from impressions, which may include multiple views of your ads by the same people."
                      , withChildren);
  }

  /// <summary>
  /// Registers a catalog's identifier and seven properties covering images, counts, name and
  /// vertical. When withParents is true it also registers the owning business under "business" and
  /// the display settings under "da_display_settings".
  /// </summary>
  private void SetFromFacebook_ProductCatalog(Draritix.Basics.GlobalState                    state
               , Draritix.Basics.ExecutionOptions               executionOptions
               , SqlExecutionStep                                sqlExecutionStep
               , DataContainerMetadata                           parent
               , string                                          jsonSourceKey
               , string                                          tableAlias
               , string                                          jsonSourcePath
               , string                                          baseName
               , bool                                            withChildren
               , bool                                            withParents
               )
  {
    // The identifier is registered first, before any named catalog property, as in the other
    // handlers that describe an object with an ID.
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , baseName
                      , "ID."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "default_image_url"
                      , "string"
                      , true
                      , baseName
                      , "The URL for the default image, which is used for products without images, or when the product image is temporarily unavailable. If a product image matches the default image, this should be treated as if the image was not loaded."
                      , withChildren);

    // The description says this is a list of URLs, but it is registered as one "string" column,
    // like every other list property in this file.
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "fallback_image_url"
                      , "string"
                      , true
                      , baseName
                      , "List of URL for the fallback image. This is used as the image for auto-generated dynamic items."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "feed_count"
                      , "string"
                      , true
                      , baseName
                      , "The total number of feeds used by a catalog."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "name"
                      , "string"
                      , true
                      , baseName
                      , "The name of a catalog given by the creator."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "product_count"
                      , "string"
                      , true
                      , baseName
                      , "The total number of products in a catalog."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "qualified_product_count"
                      , "string"
                      , true
                      , baseName
                      , "Number of items that don't have any quality issues. Quality issues are issues that affect the accuracy, freshness or completeness of the data in a catalog."
                      , withChildren);

    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "vertical"
                      , "string"
                      , true
                      , baseName
                      , "The type of catalog (for example: hotels, commerce, etc)."
                      , withChildren);

    // Trace with withParents true: eight catalog registrations, then the business columns, then
    // the display settings. The display settings handler receives withParents false, so it
    // registers nothing.
    if (withParents)
    {
      // The business columns are built from baseName plus "business". They share the catalog's
      // container, key, alias and path.
      SetFromFacebook_Business(state
                                                   , executionOptions
                                                   , sqlExecutionStep
                                                   , parent
                                                   , jsonSourceKey
                                                   , tableAlias
                                                   , jsonSourcePath
                                                   , AppendPropertyName(baseName, "business")
                                                   , true
                                                   , false
                                                   );

      // Because withParents false is passed, the display settings handler skips its only block. No
      // image transformation columns are therefore added through a catalog.
      SetFromFacebook_ProductCatalogDisplaySettings(state
      , executionOptions
      , sqlExecutionStep
      , parent
      , jsonSourceKey
      , tableAlias
      , jsonSourcePath
      , AppendPropertyName(baseName, "da_display_settings")
      , true
      , false
      );
    }
  }

  /// <summary>
  /// Holds no scalar properties of its own. All of its output comes from two image transformation
  /// groups, and only when withParents is true; with false it makes no calls, the same as the empty
  /// handler.
  /// </summary>
  private void SetFromFacebook_ProductCatalogDisplaySettings(Draritix.Basics.GlobalState                    state
               , Draritix.Basics.ExecutionOptions               executionOptions
               , SqlExecutionStep                                sqlExecutionStep
               , DataContainerMetadata                           parent
               , string                                          jsonSourceKey
               , string                                          tableAlias
               , string                                          jsonSourcePath
               , string                                          baseName
               , bool                                            withChildren
               , bool                                            withParents
               )
  {
    // This block is the handler's whole body. With withParents true it makes two calls, each
    // adding one transformation_type column, for two columns in total.
    if (withParents)
    {
      // The same transformation handler is used twice. Only the appended sub-name changes,
      // "carousel_ad" here, which keeps its column apart from the single-ad one.
      SetFromFacebook_ImageTransformation(state
      , executionOptions
      , sqlExecutionStep
      , parent
      , jsonSourceKey
      , tableAlias
      , jsonSourcePath
      , AppendPropertyName(baseName, "carousel_ad")
      , true
      , false
      );

      // This second call differs from the first only in its sub-name, "single_ad". The two
      // transformation_type columns therefore get distinct base names within the same container.
      SetFromFacebook_ImageTransformation(state
      , executionOptions
      , sqlExecutionStep
      , parent
      , jsonSourceKey
      , tableAlias
      , jsonSourcePath
      , AppendPropertyName(baseName, "single_ad")
      , true
      , false
      );
    }
  }

  /// <summary>
  /// Registers one string column for the transformation type. It has no identifier and no
  /// related-object block, so withParents is ignored and the handler always makes exactly one call.
  /// </summary>
  private void SetFromFacebook_ImageTransformation(Draritix.Basics.GlobalState                    state
               , Draritix.Basics.ExecutionOptions executionOptions
               , SqlExecutionStep sqlExecutionStep
               , DataContainerMetadata parent
               , string                                          jsonSourceKey
               , string tableAlias
               , string jsonSourcePath
               , string                                          baseName
               , bool                                            withChildren
               , bool                                            withParents
               )
  {
    // Reached twice from the display settings handler, once for each ad layout. baseName already
    // carries the layout sub-name, so this column name needs no extra prefix here.
    AddPropertyMetadata(state
                      , executionOptions
                      , sqlExecutionStep
                      , parent
                      , jsonSourceKey
                      , tableAlias
                      , jsonSourcePath
                      , "transformation_type"
                      , "string"
                      , true
                      , baseName
                      , "The type of image transformation that would be applied to the image in a dynamic ad."
                      , withChildren);
  }
}
