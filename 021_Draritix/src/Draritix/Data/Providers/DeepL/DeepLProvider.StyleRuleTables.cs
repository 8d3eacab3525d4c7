/*
 * Describes three related tables for style rule lists: one container for the lists themselves and
 * two child containers whose endpoint paths carry a {style_id} placeholder. Each AddDataContainer
 * call returns the object that the following AddField calls take as their owner, so a container
 * must be added before its fields. All three containers share the "StyleRules" group and turn on
 * default columns, limit and offset, and every field passes explicitSortOrder as true.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;


namespace Draritix.Data.Providers.DeepL;



public partial class DeepLProvider : JsonProviderFromHttpBase
{
    /// <summary>
    /// Builds only metadata. The four incoming context objects are passed unchanged to every
    /// AddDataContainer and AddField call. Passing a different container variable to an AddField
    /// call moves that column to another table.
    /// </summary>
    private void DefineStyleRuleTables(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetaData)
    {
        // The top-level list uses "style_id" as its rows path and has no array parameters. The two
        // child containers below differ on both points: they pass a null rows path and list their
        // key columns as array parameters.
        var styleRuleListObject = this.AddDataContainer(globalState, executionOptions, sqlExecutionStep, dataContainerMetaData,
            "StyleRules",
            "StyleRuleLists",
            BusinessData.DeepLOperation.StyleRuleLists,
            "fenladex_dpl_style_rule_lists",
            "/v3/style_rules",
            rowsPath: "style_id",
            defaultColumns: true,
            hasLimit: true,
            hasOffset: true,
            description: "The style rule lists of the account.");

        // Declared non-nullable here. The style_id columns of the child containers omit
        // isNullable, so they get whatever default AddField applies.
        this.AddField(globalState, executionOptions, sqlExecutionStep, styleRuleListObject, "style_id", /* dbType */ "string",
            hasIdentifierFormatConstraint: false,
            isNullable: false,
            explicitSortOrder: true,
            comment: "The id of the style rule list.");

        this.AddField(globalState, executionOptions, sqlExecutionStep, styleRuleListObject, "name", /* dbType */ "string",
            hasIdentifierFormatConstraint: false,
            explicitSortOrder: true,
            comment: "The name of the list.");

        this.AddField(globalState, executionOptions, sqlExecutionStep, styleRuleListObject, "language", /* dbType */ "string",
            hasIdentifierFormatConstraint: false,
            explicitSortOrder: true,
            comment: "The language the list applies to; not changeable after creation.");

        // In this container, version, creation_time and updated_time set
        // hasIdentifierFormatConstraint to true, while the name, language and count columns set it
        // to false.
        this.AddField(globalState, executionOptions, sqlExecutionStep, styleRuleListObject, "version", /* dbType */ "int32",
            hasIdentifierFormatConstraint: true,
            isNullable: false,
            explicitSortOrder: true,
            comment: "The version, raised on every change.");

        this.AddField(globalState, executionOptions, sqlExecutionStep, styleRuleListObject, "configured_rule_count", /* dbType */ "int32",
            hasIdentifierFormatConstraint: false,
            isNullable: false,
            explicitSortOrder: true,
            comment: "The number of configured rules.");

        this.AddField(globalState, executionOptions, sqlExecutionStep, styleRuleListObject, "custom_instruction_count", /* dbType */ "int32",
            hasIdentifierFormatConstraint: false,
            isNullable: false,
            explicitSortOrder: true,
            comment: "The number of custom instructions.");

        this.AddField(globalState, executionOptions, sqlExecutionStep, styleRuleListObject, "creation_time", /* dbType */ "datetime",
            hasIdentifierFormatConstraint: true,
            isNullable: false,
            explicitSortOrder: true,
            comment: "When the list was created (UTC).");

        this.AddField(globalState, executionOptions, sqlExecutionStep, styleRuleListObject, "updated_time", /* dbType */ "datetime",
            hasIdentifierFormatConstraint: true,
            isNullable: false,
            explicitSortOrder: true,
            comment: "When the list was last changed (UTC).");

        // The {style_id} placeholder in the path matches the style_id column of the list container
        // above. The array parameters name style_id, category and rule, which are also declared as
        // fields below, but not value. Renaming any of those fields without changing the array
        // would put the two sets of names out of step.
        var configuredRulesContainer = this.AddDataContainer(globalState, executionOptions, sqlExecutionStep, dataContainerMetaData,
            "StyleRules",
            "StyleRuleListConfiguredRules",
            BusinessData.DeepLOperation.StyleRuleListConfiguredRules,
            "fenladex_dpl_style_rule_list_rules",
            "/v3/style_rules/{style_id}/configured_rules",
            rowsPath: null,
            arrayParameters: new[]
            {
                 "style_id"
            , "category"
            , "rule"
            },
            defaultColumns: true,
            hasLimit: true,
            hasOffset: true,
            description: "The configured rules of the style rule lists. Every change reads the list and replaces all its rules, so two writers of one list can lose each other's change.");

        this.AddField(globalState, executionOptions, sqlExecutionStep, configuredRulesContainer, "style_id", /* dbType */ "string",
            hasIdentifierFormatConstraint: false,
            explicitSortOrder: true,
            comment: "The id of the style rule list.");

        this.AddField(globalState, executionOptions, sqlExecutionStep, configuredRulesContainer, "category", /* dbType */ "string",
            hasIdentifierFormatConstraint: false,
            explicitSortOrder: true,
            comment: "The category, such as dates_and_times, numbers or punctuation.");

        this.AddField(globalState, executionOptions, sqlExecutionStep, configuredRulesContainer, "rule", /* dbType */ "string",
            hasIdentifierFormatConstraint: false,
            explicitSortOrder: true,
            comment: "The rule within the category.");

        // Unlike style_id, category and rule, this column is not listed among the container's
        // array parameters.
        this.AddField(globalState, executionOptions, sqlExecutionStep, configuredRulesContainer, "value", /* dbType */ "string",
            hasIdentifierFormatConstraint: false,
            explicitSortOrder: true,
            comment: "The option chosen for the rule.");

        // Follows the same shape as the configured-rules container. The path carries {style_id},
        // and the array parameters name style_id and instruction_id, both of which are declared as
        // fields below.
        var customInstructionsContainer = this.AddDataContainer(globalState, executionOptions, sqlExecutionStep, dataContainerMetaData,
            "StyleRules",
            "StyleRuleListCustomInstructions",
            BusinessData.DeepLOperation.StyleRuleListCustomInstructions,
            "fenladex_dpl_style_rule_list_instructions",
            "/v3/style_rules/{style_id}/custom_instructions",
            rowsPath: null,
            arrayParameters: new[]
            {
                 "style_id"
            , "instruction_id"
            },
            defaultColumns: true,
            hasLimit: true,
            hasOffset: true,
            description: "The custom instructions of the style rule lists.");

        this.AddField(globalState, executionOptions, sqlExecutionStep, customInstructionsContainer, "style_id", /* dbType */ "string",
            hasIdentifierFormatConstraint: false,
            explicitSortOrder: true,
            comment: "The id of the style rule list.");

        // This is the only column in this container declared non-nullable. It is one of two here
        // with hasIdentifierFormatConstraint set to true; the other is source_language.
        this.AddField(globalState, executionOptions, sqlExecutionStep, customInstructionsContainer, "instruction_id", /* dbType */ "string",
            hasIdentifierFormatConstraint: true,
            isNullable: false,
            explicitSortOrder: true,
            comment: "The id of the instruction.");

        this.AddField(globalState, executionOptions, sqlExecutionStep, customInstructionsContainer, "label", /* dbType */ "string",
            hasIdentifierFormatConstraint: false,
            explicitSortOrder: true,
            comment: "The label of the instruction.");

        this.AddField(globalState, executionOptions, sqlExecutionStep, customInstructionsContainer, "prompt", /* dbType */ "string",
            hasIdentifierFormatConstraint: false,
            explicitSortOrder: true,
            comment: "The instruction itself.");

        // Like label and prompt, this column is not an array parameter. It still sets
        // hasIdentifierFormatConstraint to true, while isNullable is left to the default.
        this.AddField(globalState, executionOptions, sqlExecutionStep, customInstructionsContainer, "source_language", /* dbType */ "string",
            hasIdentifierFormatConstraint: true,
            explicitSortOrder: true,
            comment: "The source language the instruction is limited to.");

    }
}
