using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.Swagger.Http;
using Draritix.Data.Providers.Swagger.OpenApi;
using Draritix.Data.Streaming;
using Draritix.Data.Streaming.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Discourse;

public partial class DiscourseProvider : SwaggerHttpProvider
{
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
        return LazySwaggerSpecifications.GetValue(owner, executionOptions);
    }

    protected override IgnoreRuleForType[] JsonPathsNotToBeDescended => ignoreRules;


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
