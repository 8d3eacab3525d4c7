using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// The columns of the XML providers, read from the XML schema of an object: the schema is walked
/// from the base element of the object, taking the nodes that occur once and the repeating nodes
/// on the path of the rows, and leaving out the paths a provider excludes per table. Also the
/// filtering of rows on the client and the checks before reading an object.
/// </summary>
/// <remarks>
/// The path of a node is its XPath with the namespace prefixes and a trailing slash, such as
/// "/xaf:auditfile/xaf:company/"; that of an attribute ends with "/@name". The path of the rows of
/// an object is its base path followed by its path.
/// </remarks>
#nullable disable
public abstract partial class XmlProviderBase
{
    /// <summary>
    /// Whether each decision of the schema walk is traced; off, since it gives a line per node.
    /// </summary>
    private static readonly bool EXTENSIVE_LOG = false;

    /// <summary>
    /// The namespace of the built-in types of XML schema.
    /// </summary>
    private const string XmlSchemaNamespace = "http://www.w3.org/2001/XMLSchema";

    /// <summary>
    /// Deepest path walked; deeper nodes belong to a schema that refers to itself.
    /// </summary>
    private const int MaximumSchemaWalkDepth = 64;

    /// <summary>
    /// New XML provider.
    /// </summary>
    protected XmlProviderBase(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// A step of a path: the name with the namespace prefix, when there is one.
    /// </summary>
    private static string QualifiedStep(string prefix, string name) => string.IsNullOrEmpty(prefix) ? name : prefix + ":" + name;

    /// <summary>
    /// The paths, with the table they apply to, whose node and descendants give no columns to that
    /// table.
    /// </summary>
    protected virtual IgnoreRuleForType[] XmlPathsNotToBeDescended => Array.Empty<IgnoreRuleForType>();

    /// <summary>
    /// The paths of repeating nodes, with the table they apply to (all tables when null), that are
    /// walked although they repeat, as are the nodes on the way to them.
    /// </summary>
    protected virtual IgnoreRuleForType[] AcceptedPathsWithMultipleOccurrences => Array.Empty<IgnoreRuleForType>();

    /// <summary>
    /// The length that shorter text columns are widened to; null keeps the lengths of the schema.
    /// </summary>
    protected virtual int? ExtendedStringMaximumLength => null;

    /// <summary>
    /// The XML schema describing the data of the object.
    /// </summary>
    public abstract XmlSchema GetXmlSchema(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlObjectDefinition xmlObjectDefinition);

    /// <summary>
    /// The namespace of the XML data, bound to <see cref="TopLevelDefaultNamespacePrefix"/>.
    /// </summary>
    protected abstract string NamespaceUrl { get; }

    /// <summary>
    /// The prefix of the namespace of the XML data in the paths of the objects and columns.
    /// </summary>
    public abstract string TopLevelDefaultNamespacePrefix { get; }

    /// <summary>
    /// The parsed schemas by their text, for <see cref="GetSingleXmlSchema"/>.
    /// </summary>
    private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, XmlSchema> SingleXmlSchemas = new();

    /// <summary>
    /// The XML schema in <paramref name="xmlSchemaText"/>; parsed once and kept when <paramref name="cacheSchema"/>.
    /// </summary>
    protected XmlSchema GetSingleXmlSchema(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string xmlSchemaText, bool cacheSchema)
    {
        if (string.IsNullOrEmpty(xmlSchemaText))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenxml196", $"The XML schema of provider '{Name}' is missing.");
        }

        XmlSchema Read(string text)
        {
            using var reader = new System.IO.StringReader(text);

            return XmlSchema.Read(reader, null);
        }

        return cacheSchema ? SingleXmlSchemas.GetOrAdd(xmlSchemaText, Read) : Read(xmlSchemaText);
    }

    /// <summary>
    /// Reads the rows of the object from the source, per partition, with the values at the positions
    /// of <paramref name="allAvailableFields"/>.
    /// </summary>
    protected abstract PartitionData[] FetchData(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, string topic, string requestedFullyQualifiedName, XmlObjectDefinition xmlObjectDefinition, QueryObject queryObject, XmlDatabaseColumnDefinitionCollection allAvailableFields, ParameterList parameters);

    /// <inheritdoc cref="FetchData(GlobalState, ExecutionOptions, SqlExecutionStep, SparseArrayPool, string, string, XmlObjectDefinition, QueryObject, XmlDatabaseColumnDefinitionCollection, ParameterList)"/>
    protected PartitionData[] FetchData(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string topic, string requestedFullyQualifiedName, XmlObjectDefinition xmlObjectDefinition, QueryObject queryObject, XmlDatabaseColumnDefinitionCollection allAvailableFields, ParameterList parameters)
        => FetchData(owner, executionOptions, sqlExecutionStep, executionOptions.GetSparseArrayObjectPool(), topic, requestedFullyQualifiedName, xmlObjectDefinition, queryObject, allAvailableFields, parameters);

    /// <summary>
    /// Columns computed by the provider that the object has besides those of the schema, numbered
    /// on from <paramref name="idCounter"/>; none by default.
    /// </summary>
    protected virtual XmlDatabaseColumnDefinitionCollection GetPseudoColumnDefinitions(GlobalState owner, ExecutionOptions executionOptions, XmlObjectDefinition objectDefinition, ref int idCounter)
        => new XmlDatabaseColumnDefinitionCollection(owner, executionOptions);

    /// <summary>
    /// The columns of a table the provider adds itself rather than reading them from the schema;
    /// false for the tables of the schema.
    /// </summary>
    protected virtual bool GetFieldsForAddedApplicationTables(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string requestedTableFullQualifiedName, ref int idCounter, out XmlDatabaseColumnDefinitionCollection result)
    {
        result = null;

        return false;
    }

    /// <summary>
    /// The names that columns get instead of the name from their path, the first matching one
    /// applies; <paramref name="defaultName"/> and <paramref name="defaultAttributeName"/> are the
    /// names of the column from its path. None by default.
    /// </summary>
    protected virtual List<XmlColumnNameMapping> CreateXmlColumnNameMappings(GlobalState owner, ExecutionOptions executionOptions, string defaultName, string defaultAttributeName)
        => new List<XmlColumnNameMapping>(0);

    /// <summary>
    /// The columns of the object from its schema: those of the nodes walked from the base element
    /// and the pseudo columns of the provider, numbered from 0 in that order.
    /// </summary>
    protected XmlDatabaseColumnDefinitionCollection GetFieldsForCollectionType(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlSchema xmlSchema, XmlObjectDefinition xmlObjectDefinition)
    {
        if (xmlObjectDefinition == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenxml188", "XML object information may not be null.");
        }

        string fullQualifiedName = xmlObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
        int idCounter = 0;

        if (GetFieldsForAddedApplicationTables(owner, executionOptions, sqlExecutionStep, fullQualifiedName, ref idCounter, out XmlDatabaseColumnDefinitionCollection added))
        {
            return added;
        }

        if (xmlSchema == null && GetRegisteredFields(owner, executionOptions, xmlObjectDefinition) is XmlDatabaseColumnDefinitionCollection registered)
        {
            // The provider registered the columns of the object itself.
            return registered;
        }

        if (xmlSchema == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenxml189", $"No XML schema describes the object '{fullQualifiedName}'.");
        }

        var result = new XmlDatabaseColumnDefinitionCollection(owner, executionOptions);

        string basePath = string.IsNullOrEmpty(xmlObjectDefinition.BaseXPath) ? "/" : xmlObjectDefinition.BaseXPath.TrimEnd('/') + "/";
        string requestedXPath = (xmlObjectDefinition.BaseXPath ?? string.Empty).TrimEnd('/') + (xmlObjectDefinition.XPath ?? string.Empty).TrimEnd('/') + "/";
        string prefix = xmlObjectDefinition.DefaultNamespacePrefix;

        if (!string.IsNullOrEmpty(xmlObjectDefinition.NamedComplexType)
            && GetXmlSchemaObjectByNamedComplexType(xmlSchema, xmlObjectDefinition.NamedComplexType) is XmlSchemaComplexType rowType)
        {
            // The type of the rows is named: its nodes are the columns.
            GetFieldsForComplexType(owner, executionOptions, sqlExecutionStep, xmlSchema, result, xmlObjectDefinition, prefix, xmlObjectDefinition.TableName, requestedXPath, xmlObjectDefinition.Topic, rowType, requestedXPath, ref idCounter);
        }
        else
        {
            // The walk starts at the element the base path ends with; without a base path at the
            // element the path of the rows starts with.
            string[] steps = XmlUtility.GetXPathElements(owner, executionOptions, basePath == "/" ? xmlObjectDefinition.XPath : basePath);
            string startName = steps == null || steps.Length == 0
                ? xmlObjectDefinition.Topic
                : XmlUtility.GetLocalName(basePath == "/" ? steps[0] : steps[^1]);

            if (FindSchemaObjects(xmlSchema).OfType<XmlSchemaElement>().FirstOrDefault(e => e.Name == startName) is XmlSchemaElement startElement)
            {
                string startPath = basePath == "/" ? "/" + QualifiedStep(prefix, startName) + "/" : basePath;

                GetFieldsForElementType(owner, executionOptions, sqlExecutionStep, xmlSchema, result, xmlObjectDefinition, prefix, xmlObjectDefinition.TableName, requestedXPath, startName, startElement, startPath, ref idCounter);
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"The XML schema has no element '{startName}' to start the columns of '{fullQualifiedName}' from.", "itgenxml190", LoggingLevel.Warning, providerName: Name, fullQualifiedObjectName: fullQualifiedName, dataContainerAlias: DataContainerAlias);
            }
        }

        foreach (XmlDatabaseColumnDefinition pseudoColumn in GetPseudoColumnDefinitions(owner, executionOptions, xmlObjectDefinition, ref idCounter)?.Fields ?? Enumerable.Empty<XmlDatabaseColumnDefinition>())
        {
            AddToResult(owner, executionOptions, result, pseudoColumn);
        }

        return result;
    }

    /// <summary>
    /// Adds the columns of a complex type: its attributes, the columns of the type it extends, and
    /// the elements of its content.
    /// </summary>
    private void GetFieldsForComplexType(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlSchema xmlSchema, XmlDatabaseColumnDefinitionCollection result, XmlObjectDefinition xmlObjectDefinition, string defaultNamespacePrefix, string requestedTableName, string requestedXPath, string elementName, XmlSchemaComplexType complexType, string pathNodeToInclude, ref int idCounter)
    {
        if (pathNodeToInclude.Count(c => c == '/') > MaximumSchemaWalkDepth)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Do not navigate down '{pathNodeToInclude}' since the schema refers to itself.", "itgenxml191", LoggingLevel.Debug, providerName: Name, dataContainerAlias: DataContainerAlias);

            return;
        }

        AddAttributeFields(owner, executionOptions, sqlExecutionStep, xmlSchema, result, xmlObjectDefinition, requestedXPath, complexType.Attributes, pathNodeToInclude, ref idCounter);

        switch (complexType.ContentModel?.Content)
        {
            case XmlSchemaComplexContentExtension extension:
                // The columns of the base type come first, on the same element.
                if (GetXmlSchemaObjectByNamedComplexType(xmlSchema, extension.BaseTypeName?.Name) is XmlSchemaComplexType baseType)
                {
                    GetFieldsForComplexType(owner, executionOptions, sqlExecutionStep, xmlSchema, result, xmlObjectDefinition, defaultNamespacePrefix, requestedTableName, requestedXPath, elementName, baseType, pathNodeToInclude, ref idCounter);
                }

                AddAttributeFields(owner, executionOptions, sqlExecutionStep, xmlSchema, result, xmlObjectDefinition, requestedXPath, extension.Attributes, pathNodeToInclude, ref idCounter);
                GetFieldsForParticle(owner, executionOptions, sqlExecutionStep, xmlSchema, result, xmlObjectDefinition, defaultNamespacePrefix, requestedTableName, requestedXPath, extension.Particle, pathNodeToInclude, ref idCounter);
                return;

            case XmlSchemaComplexContentRestriction restriction:
                AddAttributeFields(owner, executionOptions, sqlExecutionStep, xmlSchema, result, xmlObjectDefinition, requestedXPath, restriction.Attributes, pathNodeToInclude, ref idCounter);
                GetFieldsForParticle(owner, executionOptions, sqlExecutionStep, xmlSchema, result, xmlObjectDefinition, defaultNamespacePrefix, requestedTableName, requestedXPath, restriction.Particle, pathNodeToInclude, ref idCounter);
                return;

            case XmlSchemaSimpleContentExtension simpleExtension:
                // The text of the element is a column of its own, beside its attributes.
                AddSimpleContentField(owner, executionOptions, sqlExecutionStep, result, xmlObjectDefinition, requestedXPath, elementName, simpleExtension.BaseTypeName, pathNodeToInclude, ref idCounter);
                AddAttributeFields(owner, executionOptions, sqlExecutionStep, xmlSchema, result, xmlObjectDefinition, requestedXPath, simpleExtension.Attributes, pathNodeToInclude, ref idCounter);
                return;

            case XmlSchemaSimpleContentRestriction simpleRestriction:
                AddSimpleContentField(owner, executionOptions, sqlExecutionStep, result, xmlObjectDefinition, requestedXPath, elementName, simpleRestriction.BaseTypeName, pathNodeToInclude, ref idCounter);
                AddAttributeFields(owner, executionOptions, sqlExecutionStep, xmlSchema, result, xmlObjectDefinition, requestedXPath, simpleRestriction.Attributes, pathNodeToInclude, ref idCounter);
                return;
        }

        GetFieldsForParticle(owner, executionOptions, sqlExecutionStep, xmlSchema, result, xmlObjectDefinition, defaultNamespacePrefix, requestedTableName, requestedXPath, complexType.Particle, pathNodeToInclude, ref idCounter);
    }

    /// <summary>
    /// Adds the columns of the elements of a sequence, as for the sequence of a model group.
    /// </summary>
    private void GetFieldsForComplexType(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlSchema xmlSchema, XmlDatabaseColumnDefinitionCollection result, XmlObjectDefinition xmlObjectDefinition, string defaultNamespacePrefix, string requestedTableName, string requestedXPath, string elementName, XmlSchemaSequence sequence, string pathNodeToInclude, ref int idCounter)
        => GetFieldsForParticle(owner, executionOptions, sqlExecutionStep, xmlSchema, result, xmlObjectDefinition, defaultNamespacePrefix, requestedTableName, requestedXPath, sequence, pathNodeToInclude, ref idCounter);

    /// <summary>
    /// Walks the elements of a sequence, choice or all, and of the groups they refer to; each element
    /// is a child node of <paramref name="pathNodeToInclude"/>.
    /// </summary>
    private void GetFieldsForParticle(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlSchema xmlSchema, XmlDatabaseColumnDefinitionCollection result, XmlObjectDefinition xmlObjectDefinition, string defaultNamespacePrefix, string requestedTableName, string requestedXPath, XmlSchemaParticle particle, string pathNodeToInclude, ref int idCounter)
    {
        switch (particle)
        {
            case XmlSchemaElement element:
                string name = string.IsNullOrEmpty(element.Name) ? element.RefName?.Name : element.Name;

                if (!string.IsNullOrEmpty(name))
                {
                    GetFieldsForElementType(owner, executionOptions, sqlExecutionStep, xmlSchema, result, xmlObjectDefinition, defaultNamespacePrefix, requestedTableName, requestedXPath, name, element, pathNodeToInclude + QualifiedStep(defaultNamespacePrefix, name) + "/", ref idCounter);
                }

                break;

            case XmlSchemaGroupBase groupBase:
                foreach (XmlSchemaObject item in groupBase.Items)
                {
                    if (item is XmlSchemaParticle itemParticle)
                    {
                        GetFieldsForParticle(owner, executionOptions, sqlExecutionStep, xmlSchema, result, xmlObjectDefinition, defaultNamespacePrefix, requestedTableName, requestedXPath, itemParticle, pathNodeToInclude, ref idCounter);
                    }
                }

                break;

            case XmlSchemaGroupRef groupRef:
                XmlSchemaGroup group = FindSchemaObjects(xmlSchema).OfType<XmlSchemaGroup>().FirstOrDefault(g => g.Name == groupRef.RefName?.Name);

                GetFieldsForComplexType(owner, executionOptions, sqlExecutionStep, xmlSchema, result, xmlObjectDefinition, defaultNamespacePrefix, requestedTableName, requestedXPath, group, pathNodeToInclude, ref idCounter);
                break;
        }
    }

    /// <summary>
    /// Adds a column for each attribute, also those of the attribute groups referred to.
    /// </summary>
    private void AddAttributeFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlSchema xmlSchema, XmlDatabaseColumnDefinitionCollection result, XmlObjectDefinition xmlObjectDefinition, string requestedXPath, XmlSchemaObjectCollection attributes, string pathNodeToInclude, ref int idCounter)
    {
        foreach (XmlSchemaObject item in attributes)
        {
            if (item is XmlSchemaAttributeGroupRef groupRef)
            {
                if (FindSchemaObjects(xmlSchema).OfType<XmlSchemaAttributeGroup>().FirstOrDefault(g => g.Name == groupRef.RefName?.Name) is XmlSchemaAttributeGroup group)
                {
                    AddAttributeFields(owner, executionOptions, sqlExecutionStep, xmlSchema, result, xmlObjectDefinition, requestedXPath, group.Attributes, pathNodeToInclude, ref idCounter);
                }
            }
            else if (item is XmlSchemaAttribute attribute && attribute.Use != XmlSchemaUse.Prohibited)
            {
                string attributeName = string.IsNullOrEmpty(attribute.Name) ? attribute.RefName?.Name : attribute.Name;

                if (string.IsNullOrEmpty(attributeName))
                {
                    continue;
                }

                string attributePath = XmlUtility.GetAttributeXmlPath(owner, executionOptions, attributeName, pathNodeToInclude);

                GetColumnMetadataParameters(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, attribute, out string dotnetDataType, out string databaseDataType, out _, out int? maximumLength, out int? scale, out int? precision, out bool? nullable);

                AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions, idCounter++, GetXPath(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, attributeName, attributePath, requestedXPath, XmlTypeCode.Attribute), dotnetDataType, databaseDataType, attributePath, XmlTypeCode.Attribute, maximumLength, scale, precision, GetLabelSingularForName(owner, executionOptions, requestedXPath, pathNodeToInclude, null, attributeName), GetDescription(owner, executionOptions, attribute), nullable, false, null, null, null, null));
            }
        }
    }

    /// <summary>
    /// Adds the column of the text of an element with simple content.
    /// </summary>
    private void AddSimpleContentField(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlDatabaseColumnDefinitionCollection result, XmlObjectDefinition xmlObjectDefinition, string requestedXPath, string elementName, XmlQualifiedName baseTypeName, string pathNodeToInclude, ref int idCounter)
    {
        DescribeSimpleType(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, null, baseTypeName, 0, out string xsdTypeName, out int? maximumLength, out int? totalDigits, out int? fractionDigits);

        string dotnetDataType = ToDotnetDataType(xsdTypeName);

        AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions, idCounter++, GetXPath(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, elementName, pathNodeToInclude, requestedXPath, XmlTypeCode.Element), dotnetDataType, DotnetDataType.DotnetDataTypeToDatabaseDataType(dotnetDataType), pathNodeToInclude, XmlTypeCode.Element, maximumLength, fractionDigits, totalDigits, GetLabelSingularForName(owner, executionOptions, requestedXPath, pathNodeToInclude, elementName, null), null, true, false, null, null, null, null));
    }

    /// <summary>
    /// A top-level complex type or element of the schema by its name; null when there is none.
    /// </summary>
    private static XmlSchemaObject GetXmlSchemaObjectByNamedComplexType(XmlSchema xmlSchema, string name)
    {
        if (xmlSchema == null || string.IsNullOrEmpty(name))
        {
            return null;
        }

        List<XmlSchemaObject> objects = FindSchemaObjects(xmlSchema).ToList();

        return (XmlSchemaObject)objects.OfType<XmlSchemaComplexType>().FirstOrDefault(t => t.Name == name)
            ?? objects.OfType<XmlSchemaElement>().FirstOrDefault(e => e.Name == name);
    }

    /// <summary>
    /// A top-level element of the schema of the object by its name, else a complex type of that
    /// name; null when there is neither.
    /// </summary>
    private XmlSchemaObject GetXmlSchemaObjectByNamedComplexType(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlObjectDefinition xmlObjectDefinition, string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }

        List<XmlSchemaObject> objects = FindSchemaObjects(GetXmlSchema(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition)).ToList();

        return (XmlSchemaObject)objects.OfType<XmlSchemaElement>().FirstOrDefault(e => e.Name == name)
            ?? objects.OfType<XmlSchemaComplexType>().FirstOrDefault(t => t.Name == name);
    }

    /// <summary>
    /// A named type, complex or simple, of the schema of the object; null when there is none.
    /// </summary>
    private XmlSchemaObject GetXmlSchemaObjectByNamedType(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlObjectDefinition xmlObjectDefinition, string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return null;
        }

        return FindSchemaObjects(GetXmlSchema(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition)).OfType<XmlSchemaType>().FirstOrDefault(t => t.Name == name);
    }

    /// <summary>
    /// The top-level objects of the schema and of the schemas it includes or imports.
    /// </summary>
    private static IEnumerable<XmlSchemaObject> FindSchemaObjects(XmlSchema xmlSchema)
    {
        var seen = new HashSet<XmlSchema>();
        var pending = new Stack<XmlSchema>();

        if (xmlSchema != null)
        {
            pending.Push(xmlSchema);
        }

        while (pending.Count > 0)
        {
            XmlSchema schema = pending.Pop();

            if (!seen.Add(schema))
            {
                continue;
            }

            foreach (XmlSchemaObject item in schema.Items)
            {
                yield return item;
            }

            foreach (XmlSchemaObject external in schema.Includes)
            {
                if (external is XmlSchemaExternal { Schema: { } externalSchema })
                {
                    pending.Push(externalSchema);
                }
            }
        }
    }

    /// <summary>
    /// The data type, size and nullability of the column of an element, attribute or simple type:
    /// from its type, following named types and restrictions down to the built-in type.
    /// </summary>
    private void GetColumnMetadataParameters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlObjectDefinition xmlObjectDefinition, XmlSchemaAnnotated item, out string dotnetDataType, out string databaseDataType, out int? minimumOccurrences, out int? maximumLength, out int? scale, out int? precision, out bool? nullable)
    {
        XmlSchemaType schemaType = null;
        XmlQualifiedName typeName = null;

        switch (item)
        {
            case XmlSchemaElement element:
                schemaType = element.SchemaType;
                typeName = element.SchemaTypeName;
                minimumOccurrences = (int)Math.Min(element.MinOccurs, int.MaxValue);
                nullable = element.IsNillable || element.MinOccurs == 0;
                break;

            case XmlSchemaAttribute attribute:
                schemaType = attribute.SchemaType;
                typeName = attribute.SchemaTypeName;
                minimumOccurrences = attribute.Use == XmlSchemaUse.Required ? 1 : 0;
                nullable = attribute.Use != XmlSchemaUse.Required;
                break;

            default:
                schemaType = item as XmlSchemaType;
                minimumOccurrences = null;
                nullable = null;
                break;
        }

        DescribeSimpleType(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, schemaType, typeName, 0, out string xsdTypeName, out maximumLength, out int? totalDigits, out int? fractionDigits);

        dotnetDataType = ToDotnetDataType(xsdTypeName);
        databaseDataType = DotnetDataType.DotnetDataTypeToDatabaseDataType(dotnetDataType);

        // A column takes the precision and scale of a decimal as its total and fraction digits.
        precision = totalDigits;
        scale = fractionDigits;
    }

    /// <summary>
    /// The built-in type that a simple type comes down to, with the facets of length and digits
    /// that its restrictions set; the nearest restriction wins.
    /// </summary>
    private void DescribeSimpleType(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlObjectDefinition xmlObjectDefinition, XmlSchemaType schemaType, XmlQualifiedName typeName, int depth, out string xsdTypeName, out int? maximumLength, out int? totalDigits, out int? fractionDigits)
    {
        xsdTypeName = null;
        maximumLength = null;
        totalDigits = null;
        fractionDigits = null;

        if (depth > 16)
        {
            return;
        }

        if (schemaType == null && typeName != null && !typeName.IsEmpty)
        {
            if (typeName.Namespace == XmlSchemaNamespace)
            {
                xsdTypeName = typeName.Name;

                return;
            }

            schemaType = GetXmlSchemaObjectByNamedType(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, typeName.Name) as XmlSchemaSimpleType;

            if (schemaType == null)
            {
                // A type of another schema is taken for its built-in name.
                xsdTypeName = typeName.Name;

                return;
            }
        }

        if (schemaType is XmlSchemaSimpleType { Content: XmlSchemaSimpleTypeRestriction restriction })
        {
            foreach (XmlSchemaObject facet in restriction.Facets)
            {
                switch (facet)
                {
                    case XmlSchemaMaxLengthFacet or XmlSchemaLengthFacet when int.TryParse(((XmlSchemaFacet)facet).Value, out int length):
                        maximumLength ??= length;
                        break;

                    case XmlSchemaTotalDigitsFacet totalDigitsFacet when int.TryParse(totalDigitsFacet.Value, out int total):
                        totalDigits ??= total;
                        break;

                    case XmlSchemaFractionDigitsFacet fractionDigitsFacet when int.TryParse(fractionDigitsFacet.Value, out int fraction):
                        fractionDigits ??= fraction;
                        break;
                }
            }

            DescribeSimpleType(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, restriction.BaseType, restriction.BaseTypeName, depth + 1, out xsdTypeName, out int? baseMaximumLength, out int? baseTotalDigits, out int? baseFractionDigits);

            maximumLength ??= baseMaximumLength;
            totalDigits ??= baseTotalDigits;
            fractionDigits ??= baseFractionDigits;
        }
    }

    /// <summary>
    /// The .NET data type of a built-in type of XML schema; text for the others, lists and unions.
    /// </summary>
    private static string ToDotnetDataType(string xsdTypeName) => xsdTypeName switch
    {
        XmlDataType.Int => DotnetDataType.Int32,
        XmlDataType.Short => DotnetDataType.Int16,
        XmlDataType.Long => DotnetDataType.Int64,
        XmlDataType.Byte => DotnetDataType.SByte,
        XmlDataType.UnsignedByte => DotnetDataType.Byte,
        XmlDataType.UnsignedShort => DotnetDataType.UInt16,
        XmlDataType.UnsignedInt => DotnetDataType.UInt32,
        XmlDataType.UnsignedLong => DotnetDataType.UInt64,
        XmlDataType.Integer or XmlDataType.NonPositiveInteger or XmlDataType.PositiveInteger or XmlDataType.NonNegativeInteger or XmlDataType.NegativeInteger or XmlDataType.Decimal => DotnetDataType.Decimal,
        XmlDataType.Boolean => DotnetDataType.Boolean,
        XmlDataType.Date or XmlDataType.DateTime => DotnetDataType.DateTime,
        XmlDataType.Time or XmlDataType.Duration => DotnetDataType.TimeSpan,
        XmlDataType.Float => DotnetDataType.Float,
        XmlDataType.Double => DotnetDataType.Double,
        XmlDataType.Base64Binary or XmlDataType.HexBinary => DotnetDataType.ByteArray,
        _ => DotnetDataType.String,
    };

    /// <summary>
    /// The name of the column of the node at <paramref name="pathNodeToInclude"/>: its steps below
    /// the rows of the object, or all its steps for a node outside them, without namespace prefixes
    /// and joined with '_'; unless a name mapping of the provider gives another name.
    /// </summary>
    private string GetXPath(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlObjectDefinition xmlObjectDefinition, string elementName, string pathNodeToInclude, string requestedXPath, XmlTypeCode xmlTypeCode)
    {
        bool insideRows = !string.IsNullOrEmpty(requestedXPath) && pathNodeToInclude.StartsWith(requestedXPath, StringComparison.Ordinal);
        string[] steps = XmlUtility.GetXPathElements(owner, executionOptions, insideRows ? pathNodeToInclude[requestedXPath.Length..] : pathNodeToInclude, true, false) ?? Array.Empty<string>();

        string name = steps.Length == 0 ? XmlUtility.GetLocalName(elementName) : string.Join("_", steps);
        string[] allSteps = XmlUtility.GetXPathElements(owner, executionOptions, pathNodeToInclude, true, false) ?? Array.Empty<string>();
        string parentName = allSteps.Length >= 2 ? allSteps[^2] : null;
        string nodePath = xmlTypeCode == XmlTypeCode.Attribute ? pathNodeToInclude : pathNodeToInclude.TrimEnd('/') + "/";

        foreach (XmlColumnNameMapping mapping in CreateXmlColumnNameMappings(owner, executionOptions, name, name) ?? Enumerable.Empty<XmlColumnNameMapping>())
        {
            if (mapping.Type != xmlTypeCode
                || (!string.IsNullOrEmpty(mapping.Topic) && !string.Equals(mapping.Topic, xmlObjectDefinition.Topic, StringComparison.OrdinalIgnoreCase) && !string.Equals(mapping.Topic, XmlUtility.GetLocalName(allSteps.FirstOrDefault()), StringComparison.OrdinalIgnoreCase))
                || (!string.IsNullOrEmpty(mapping.FromXPath) && !string.Equals(mapping.FromXPath.TrimEnd('/'), nodePath.TrimEnd('/'), StringComparison.Ordinal)))
            {
                continue;
            }

            string mapped = mapping.ToFunc != null
                ? mapping.ToFunc(owner, executionOptions, xmlObjectDefinition, parentName, XmlUtility.GetLocalName(allSteps.LastOrDefault()))
                : mapping.ToName?.Replace("{parent}", parentName ?? string.Empty);

            if (!string.IsNullOrEmpty(mapped))
            {
                return mapped;
            }
        }

        return name;
    }

    /// <summary>
    /// The label of a column: the name of its attribute, else of its element, else the last step of
    /// its path.
    /// </summary>
    private static string GetLabelSingularForName(GlobalState owner, ExecutionOptions executionOptions, string requestedXPath, string pathNodeToInclude, string elementName = null, string attributeName = null)
        => XmlUtility.GetLocalName(attributeName ?? elementName ?? XmlUtility.GetXPathElements(owner, executionOptions, pathNodeToInclude)?.LastOrDefault());

    /// <summary>
    /// The documentation of a schema object: the text of its documentation annotations; null without.
    /// </summary>
    private static string GetDescription(GlobalState owner, ExecutionOptions executionOptions, XmlSchemaAnnotated annotated)
    {
        if (annotated?.Annotation == null)
        {
            return null;
        }

        var sb = new StringBuilder();

        foreach (XmlSchemaObject item in annotated.Annotation.Items)
        {
            if (item is XmlSchemaDocumentation { Markup: { } markup })
            {
                foreach (XmlNode node in markup)
                {
                    string text = node?.InnerText?.Trim();

                    if (!string.IsNullOrEmpty(text))
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(' ');
                        }

                        sb.Append(text);
                    }
                }
            }
        }

        return sb.Length == 0 ? null : sb.ToString();
    }

    /// <summary>
    /// Adds a column: once per path, and with a number after its name when another path already gave
    /// that name, such as "amount_2".
    /// </summary>
    protected void AddToResult(GlobalState owner, ExecutionOptions executionOptions, XmlDatabaseColumnDefinitionCollection result, XmlDatabaseColumnDefinition column)
    {
        if (column == null
            || (!string.IsNullOrEmpty(column.SourcePath) && result.FieldsBySourcePath.ContainsKey(column.SourcePath)))
        {
            return;
        }

        if (result.FieldsByName.ContainsKey(column.Name))
        {
            string baseName = column.Name;
            int sequence = 2;

            while (result.FieldsByName.ContainsKey(baseName + "_" + sequence))
            {
                sequence++;
            }

            column.SetName(owner, executionOptions, baseName + "_" + sequence, column.SourceAlias);
        }

        result.Fields.Add(column);
    }

    /// <summary>
    /// Whether the node at <paramref name="xmlPath"/> and its descendants are walked for the table:
    /// not when the provider excludes the path, or a path it lies under, for that table.
    /// </summary>
    private bool IsXmlPathToBeDescended(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlObjectDefinition xmlObjectDefinition, string tableName, string xmlPath, string xmlPathName, string xmlPathSchemaType)
    {
        string path = xmlPath?.TrimEnd('/') + "/";

        foreach (IgnoreRuleForType rule in XmlPathsNotToBeDescended ?? Array.Empty<IgnoreRuleForType>())
        {
            if (!string.IsNullOrEmpty(rule?.Path)
                && string.Equals(rule.RequestedTableName, tableName, StringComparison.OrdinalIgnoreCase)
                && path.StartsWith(rule.Path.TrimEnd('/') + "/", StringComparison.Ordinal))
            {
                if (EXTENSIVE_LOG)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Do not navigate down '{xmlPath}' since it is excluded for '{tableName}' by '{rule}'.", "itgenxml192", LoggingLevel.Debug, providerName: Name, fullQualifiedObjectName: xmlObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), dataContainerAlias: DataContainerAlias);
                }

                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Checks that the object may be read: it is known and its use is licensed.
    /// </summary>
    private void ValidateObjectUse(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, QueryObject queryObject)
    {
        try
        {
            if (objectDefinition == null)
            {
                throw new ValidationException(owner, executionOptions, "itgenxml193", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda021_user_message"));
            }

            if (!IsObjectUseLicensed(owner, executionOptions, objectDefinition, queryObject))
            {
                LicenseInfo licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

                throw new DraritixLicenceException(owner, executionOptions, "itgenxml194",
                    StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_oda220_msg_par2"), objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), licenseInfo?.LicenseContractCode),
                    Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_oda220_hint"), null, null, objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
            }
        }
        catch (Exception e)
        {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-xml-validation-use-object-name", objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

            throw;
        }
    }

    /// <summary>
    /// Names of columns like the one that was not found, to suggest instead; empty without.
    /// </summary>
    protected static string GetHintsForColumn(GlobalState owner, ExecutionOptions executionOptions, IEnumerable<XmlDatabaseColumnDefinition> fields, string fieldName, int maxLengthHints = 128)
        => fieldName.GetSimilarAlternatives(owner, executionOptions, fields?.Select(f => f.Name).ToArray(), maxLengthHints);

    /// <summary>
    /// Checks that the filters of the group name columns of the object, with the names in the
    /// filters set to those of the columns, and converts their values to the types of the columns.
    /// </summary>
    private void CorrectFiltersAndValidate(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, FilterGroup filterGroup, XmlObjectDefinition xmlObjectDefinition, XmlDatabaseColumnDefinitionCollection fields)
    {
        foreach (SimpleFilter filter in filterGroup.GetAllFilters())
        {
            if (filter.Field != null && !fields.FieldsByName.ContainsKey(filter.Field.Name))
            {
                string hintsForColumn = GetHintsForColumn(owner, executionOptions, fields.Fields, filter.Field.Name);

                throw new ValidationException(
                    owner, executionOptions, "itgenxml195",
                    Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_with_tip_par3").FormatSafe(
                        filter.Field.Name,
                        xmlObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                        string.IsNullOrEmpty(hintsForColumn)
                            ? string.Empty
                            : (" " + Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_tip_par1")).FormatSafe(hintsForColumn)));
            }
        }

        SqlUtility.CorrectFilterValueDataTypes(owner, executionOptions, WrapFilterGroup(filterGroup), xmlObjectDefinition, fields.Fields.Cast<DatabaseColumn>().ToList());
    }

    /// <summary>
    /// Whether the row, with its values at the positions of <paramref name="fields"/>, satisfies the
    /// filters of the group.
    /// </summary>
    private bool SatisfiesFilterGroup(GlobalState owner, ExecutionOptions executionOptions, ISparseArray row, FilterGroup filterGroup, IComparer comparer, XmlDatabaseColumnDefinitionCollection fields, XmlObjectDefinition xmlObjectDefinition)
    {
        List<DatabaseColumn> columns = fields.Fields.Cast<DatabaseColumn>().ToList();

        return SqlUtility.ClientSideFilterData(owner, executionOptions, Manager, null, new[] { row }, xmlObjectDefinition, columns, columns, WrapFilterGroup(filterGroup), true).Count > 0;
    }

    /// <summary>
    /// A query object with the one filter group.
    /// </summary>
    private static QueryObject WrapFilterGroup(FilterGroup filterGroup)
    {
        var queryObject = new QueryObject { FilterGroups = new FilterGroups() };

        queryObject.FilterGroups.Add(filterGroup);

        return queryObject;
    }
}
