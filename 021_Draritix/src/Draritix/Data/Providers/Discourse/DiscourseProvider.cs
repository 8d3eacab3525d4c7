using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.Swagger.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Discourse;

public partial class DiscourseProvider : SwaggerHttpProvider
{
    /// <summary>
    /// Create a new instance.
    /// </summary>
    public DiscourseProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
      : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// Identifier of the discovery group.
    /// </summary>
    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

    /// <summary>
    /// Name of the discovery group defined in the resource file.
    /// </summary>
    public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

    /// <summary>
    /// Sorting order of the group (ascending) within discovery phase.
    /// </summary>
    public override int DiscoveryGroupSortingOrder => 3000;

    /// <summary>
    /// Icon for a 16x16 pixels.
    /// </summary>
    public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

    /// <summary>
    /// Icon for a 32x32 pixels.
    /// </summary>
    public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

    /// <summary>
    /// Relative sorting order in a group for discovery phase.
    /// </summary>
    public override int DiscoveryDatabaseSortingOrder => 3114;

    /// <summary>
    /// No file gives the licence answer of this service's objects: none counts as licensed (the fetch refuses them
    /// with the licence message).
    /// </summary>
    public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => false;

    private static string NormalizeSwaggerJson(
        string jsonSchema,
        string pathToSchemaJson)
    {
        var masterJson =
            JObject.Parse(jsonSchema);

        var schemasOfknownPaths = masterJson["paths"] as JObject;

        // With no "paths" in the main document, the extra schemas are never parsed or merged.
        if (schemasOfknownPaths is not null)
        {
            var pathsJsonObject =
                JObject.Parse(pathToSchemaJson) as JObject;

            var extraSchemasOfPaths = pathsJsonObject["paths"] as JObject;

            if (extraSchemasOfPaths is not null)
            {
                foreach (
                    var pathSchemaProperty in extraSchemasOfPaths.Properties()
                )
                {
                    // Existing paths win: an extra schema is added only for a path the main
                    // document lacks, and DeepClone leaves the extra document untouched.
                    if (!schemasOfknownPaths.ContainsKey(pathSchemaProperty.Name))
                    {
                        schemasOfknownPaths.Add(
                            pathSchemaProperty.Name,
                            pathSchemaProperty.Value.DeepClone()
                        );
                    }
                }
            }
        }

        // ToList takes a snapshot first, because replacing property values while Descendants() is
        // still being enumerated would change the tree mid-walk.
        foreach (var floatingPointNullablePropertyName in
                 masterJson.Descendants()
                     .OfType<JProperty>()
                     .Where(pr => pr.Name == "properties" && pr.Value is JObject)
                     .SelectMany(pr => ((JObject)(pr.Value)).Properties())
                     .Where(
                         pr =>
                             BounceScoreFieldNames.Contains(pr.Name))
                     .ToList())
        {
            // This replaces the whole field schema, so any format or description on it is lost;
            // the type array lets null through.
            var fpPropertiesArray =
                new JObject
                {
                    ["type"] = new JArray("number", "null")
                };

            floatingPointNullablePropertyName.Value = fpPropertiesArray;
        }

        var tagsProperties =
            masterJson.Descendants()
                .OfType<JProperty>()
                .Where(
                    pr => pr.Name == "properties" && pr.Value is JObject)
                .SelectMany(pr => ((JObject)(pr.Value)).Properties())
                .Where(pr => pr.Name == "tags_descriptions")
                .ToList();

        foreach (var tagProperties in
                 tagsProperties
                )
        {
            var propertiesArray =
                new JObject
                {
                    ["type"] = new JArray(
                        "string", "null")
                };

            tagProperties.Value = propertiesArray;
        }


        var primitiveImplementationJsonPath =
            "paths['/tags.json'].get.responses['200'].content['application/json'].schema.properties.tags.items" +
            ".properties.id";

        var primitiveImplementationJsonObject =
            masterJson.SelectToken(primitiveImplementationJsonPath) as JObject;

        // If the tags response has no such id schema, the document is left as it is.
        if (primitiveImplementationJsonObject is not null)
        {
            // RemoveAll also drops any format or other keywords, leaving the id as a plain string.
            primitiveImplementationJsonObject.RemoveAll();
            primitiveImplementationJsonObject["type"] = "string";
        }


        var pathsProperty = masterJson["paths"] as JObject;

        if (pathsProperty is not null)
        {
            // Only "required" arrays under a "responses" property are dropped, so request schemas
            // keep their required fields.
            var requiredFieldsOfReponses =
                pathsProperty.Descendants()
                    .OfType<JProperty>()
                    .Where(pr => pr.Name == "required" && pr.Value is JArray)
                    .Where(
                        pr =>
                            pr.Ancestors()
                                .OfType<JProperty>()
                                .Any(pro => pro.Name == "responses"))
                    .ToList();

            foreach (var requiredFieldOfReponses in requiredFieldsOfReponses)
            {
                requiredFieldOfReponses.Remove();
            }
        }

        // Serialised without indentation.
        return masterJson.ToString(Formatting.None);
    }

    protected override SwaggerSpecification[] GetSwaggerSpecificationOverride(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        ConnectionStringAttributes connectionAttributes)
    {
        // The file of the setting swagger-specification-file comes first; the embedded specification is read without it.
        return base.GetSwaggerSpecificationOverride(owner, executionOptions, sqlExecutionStep, connectionAttributes)
            ?? LazySwaggerSpecifications.GetValue(owner, executionOptions);
    }

    protected override IgnoreRuleForType[] JsonPathsNotToBeDescended => ignoreRules;


    /// <summary>
    /// Paths in the responses that are not descended into; the rules of the service are in no file.
    /// </summary>
    private static readonly IgnoreRuleForType[] ignoreRules = [];

    /// <summary>
    /// The specification in the text, parsed.
    /// </summary>
    private static SwaggerSpecification[] GetSwaggerSpecificationFromConstant(GlobalState owner, ExecutionOptions executionOptions, string specification)
    {
        var document = App.Discretion.SwaggerSchemaImporter.LoadDocumentWithVersion(owner, executionOptions, null, null, specification).Item1;

        return [new SwaggerSpecification(nameof(DiscourseProvider), null, specification, document, null)];
    }

    /// <summary>
    /// The joins between the badge tables and between the topic tables of the API, as foreign keys of the tables.
    /// </summary>
    private static void ModifyMetadataIntersectApi(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
        => AddForeignKeys(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, BadgeTopicJoins);

    /// <summary>
    /// The relations between posts, topics and categories that the API does not state, as foreign keys of the tables.
    /// </summary>
    private static void ModifyMetadataPotentialIssues(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
        => AddForeignKeys(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, ForeignKeyRelations);

    /// <summary>
    /// Adds each relation whose two tables are registered: the key column of the first table refers to the key column of
    /// the second.
    /// </summary>
    private static void AddForeignKeys(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, (string parentTable, string parentOperationId, string parentKey, string childTable, string childOperationId, string childKey)[] relations)
    {
        foreach (var relation in relations)
        {
            if (dataContainerMetadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, $"{relation.parentTable}.{relation.parentOperationId}") is ObjectDefinition table
                && dataContainerMetadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, $"{relation.childTable}.{relation.childOperationId}") is ObjectDefinition referenced)
            {
                table.ForeignKeys = (table.ForeignKeys ?? []).Append(new ForeignKeyDefinition($"fk_{table.TableName}_{relation.parentKey}", [relation.parentKey], referenced.SchemaName, referenced.TableName, [relation.childKey], KeyGuarantee.Declared)).ToArray();
            }
        }
    }

    protected override void RegisterDataContainerMetadata(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IConnection connection,
        DataContainerMetadata dataContainerMetadata)
    {
        base.RegisterDataContainerMetadata(
            owner,
            executionOptions,
            sqlExecutionStep,
            connection,
            dataContainerMetadata);

        // Runs after the base registration so these changes apply to the metadata it has already
        // filled in.
        ModifyMetadataIntersectApi(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);

        ModifyMetadataPotentialIssues(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
    }
}
