
/*
 * Turns an XSD complex type into a flat list of table columns for an XML object definition.
 * GetFieldsFromSchemaObject reads the type's attributes first, then its content model (complex
 * extension, complex restriction or simple content extension), and then its particle (all,
 * sequence or choice), which it hands to sibling handlers. For a named base type it recurses, so
 * inherited attributes and elements land in the same column collection. Single attributes become
 * columns through GetFieldFromXmlSchemaAttribute, and AddFieldsWithAttributeGroupRef expands a
 * referenced attribute group into one column per attribute. All of them share the caller's column
 * collection and a ref sequence counter that each new column reads and then advances, so column
 * order follows the order in which the schema is walked.
 */
using Draritix.Basics;
using Draritix.Data;

using NSwag;

using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Security.Principal;
using System.Transactions;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Draritix.Data
{
    /// <summary>
    /// XML data provider as a base for file based XML and web based XML providers.
    /// </summary>
    public abstract partial class XmlProviderBase : GenericConnectionDataProvider
    {
        /// <summary>
        /// Resolves an attribute-group reference by its local name and adds one column per plain
        /// attribute of that group to columns, in declaration order. Nothing is added when the
        /// reference name is null, empty or has no local name, when the lookup returns null, or
        /// when the object found is not an attribute group. Group members that are not
        /// XmlSchemaAttribute, such as nested group references, are passed over without expansion
        /// or trace.
        /// </summary>
        private void AddFieldsWithAttributeGroupRef(
            GlobalState gs, ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            XmlSchema xmlSchema,
            XmlDatabaseColumnDefinitionCollection columns,
            XmlSchemaAttributeGroupRef currentXmlSchemaAttributeGroupRef,
            XmlObjectDefinition xmlObjectDefinition,
            string elementName,
            XmlSchemaAttribute singleAttribute,
            string topic,
            string xmlPath,
            ref int xmlPathSequence)
        {
            var newColumns
                = new XmlDatabaseColumnDefinitionCollection(
                      gs, executionOptions, null);

            var refName
                = currentXmlSchemaAttributeGroupRef.RefName;

            // All three checks are needed because an XmlQualifiedName can exist yet be empty. The
            // lookup below goes by the local Name only, so the namespace part of the reference
            // plays no role.
            if (   refName                              != null
                && refName.IsEmpty == false
                && string.IsNullOrEmpty(refName.Name)== false)
            {
                var xmlSchemaObject
                    = GetObjectFromSchema(xmlSchema, refName.Name);

                // The pattern match both rejects null and picks out the attribute-group case. Any
                // other schema object found under that name yields no columns.
                if (   xmlSchemaObject                          != null
                    && xmlSchemaObject is XmlSchemaAttributeGroup xmlSchemaAttributeGroup)
                {
                    var subXmlSchemaAttributes
                        = xmlSchemaAttributeGroup.Attributes;

                    // Iterates the group's own Attributes collection, so the order of columns
                    // follows the order of declarations inside the group.
                    foreach (var item in subXmlSchemaAttributes)
                    {
                        if (   item is XmlSchemaAttribute xmlSchemaElement)
                        {
                            // Each member is resolved with the caller's path, topic and element,
                            // so group members appear as if declared directly on the element. The
                            // counter advances once per member: a group of three attributes
                            // starting at 4 gets 4, 5 and 6 and leaves the counter at 7.
                            var xmlDatabaseColumnDefinition = GetFieldFromXmlSchemaAttribute(gs, executionOptions, sqlExecutionStep, xmlSchema, xmlObjectDefinition, elementName, xmlSchemaElement, xmlPath, topic, ref xmlPathSequence);

                            // AddToResult is given the shared columns collection, so the results
                            // build up there rather than in a local list.
                            AddToResult(gs, executionOptions, columns, xmlDatabaseColumnDefinition);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects the columns of one complex type into columns and recurses for named base types.
        /// The order of work is fixed: the type's own attributes, then its content model, then its
        /// particle, and last a warning if the shared collection is still empty. The sequence
        /// counter is passed by ref through every recursion, so inherited fields take the next
        /// numbers in walk order instead of restarting. xmlPath feeds path naming for base types
        /// and the particle handlers. xmlPath2 is the path that attribute columns sit under and the
        /// path the descend check is asked about.
        /// </summary>
        private void GetFieldsFromSchemaObject(
            GlobalState gs, ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            XmlSchema xmlSchema,
            XmlDatabaseColumnDefinitionCollection columns,
            XmlObjectDefinition xmlObjectDefinition,
            string xmlPath,
            string parentTopic,
            string topic,
            string elementName,
            XmlSchemaComplexType? typeSchemaObject,
            string xmlPath2,
            ref int xmlPathSequence
        )
        {
            // This is checked first because the next error message reads its Topic.
            if (xmlObjectDefinition == null)
            {
                throw new DraritixSystemException(gs, executionOptions, "itgenxml072", "XML Object Information may not be null.");
            }

            if (typeSchemaObject == null)
            {
                throw new DraritixSystemException(gs, executionOptions, "itgenxml060", StringifyFormat.FormatSafe("Complex type in '{0}' may not be null.", xmlObjectDefinition.Topic));
            }

            if (typeSchemaObject is XmlSchemaComplexType typeComplexType)
            {
                // Each attribute declaration or attribute-group reference is mapped on the spot,
                // before any content-model or particle fields. As a result, the attribute columns
                // of this type get the lowest sequence numbers it hands out.
                foreach (var item in typeComplexType.Attributes)
                {
                    // 1. Simple attribute.
                    if (item is XmlSchemaAttribute simpleXmlSchemaAttribute)
                    {
                        // The attribute column is placed under xmlPath2, not xmlPath.
                        var xmlDatabaseColumnDefinition = GetFieldFromXmlSchemaAttribute(gs, executionOptions, sqlExecutionStep, xmlSchema, xmlObjectDefinition, elementName, simpleXmlSchemaAttribute, xmlPath2, topic, ref xmlPathSequence);

                        AddToResult(gs, executionOptions, columns, xmlDatabaseColumnDefinition);
                    }
                    // 2. Attribute reference - i.e. ref. 
                    else if (item is XmlSchemaAttributeGroupRef currentXmlSchemaAttributeGroupRef)
                    {
                        // ga kijken of het veld in feite een pointer is naar een global attribute, zoals: ref="xsi:schemaLocation"
                        if (currentXmlSchemaAttributeGroupRef.RefName != null && !currentXmlSchemaAttributeGroupRef.RefName.IsEmpty)
                        {
                            // Only the local part of the qualified name is used for the lookup, so
                            // a reference into another namespace is matched by local name alone.
                            var currentXmlSchemaAttributeGroupRefQualifiedName = currentXmlSchemaAttributeGroupRef.RefName;
                            var searchedXmlSchemaAttribute                     = GetObjectFromSchema(xmlSchema, currentXmlSchemaAttributeGroupRefQualifiedName.Name);

                            // When the name resolves, the type facts come from the found schema
                            // object; otherwise they are inferred from the reference object
                            // itself. Both branches then build one attribute column named after
                            // the reference, unlike AddFieldsWithAttributeGroupRef, which makes
                            // one column per group member.
                            if (searchedXmlSchemaAttribute != null)
                            {
                                InferFieldFormatPrecisionScale
                                    (
                                     gs, executionOptions, sqlExecutionStep,
                                     xmlObjectDefinition,
                                     searchedXmlSchemaAttribute,
                                     out string dataFormat,
                                     out string type,
                                     out int? minLength,
                                     out int? length,
                                     out short? precision,
                                     out short? scale,
                                     out bool? isNillable
                                    );

                                // The attribute path is built from the reference's local name
                                // under xmlPath2.
                                var xmlPath_ = XmlUtility.GetAttributeXmlPath(gs, executionOptions, currentXmlSchemaAttributeGroupRefQualifiedName.Name, xmlPath2);

                                // The column name is derived from the element name, the attribute
                                // path and the topic, and the Attribute type code marks it as an
                                // attribute column.
                                var columnName = GetColumnNameWithoutReserved(
                                                      gs, executionOptions, sqlExecutionStep,
                                                      xmlObjectDefinition,
                                                      elementName,
                                                      xmlPath_,
                                                      topic,
                                                      XmlTypeCode.Attribute);

                                // AddField takes the current sequence and post-increments it. The
                                // label is built from the topic, the parent path and the reference
                                // name, and the documentation is read from the reference object
                                // rather than from the resolved one.
                                columns.AddField(gs, executionOptions, xmlPathSequence++, columnName, dataFormat!, type, xmlPath_, XmlTypeCode.Attribute, length, precision, scale, GetLabelSingularForName(gs, executionOptions, topic, xmlPath2, currentXmlSchemaAttributeGroupRefQualifiedName.Name), GetXmlDocumentation(gs, executionOptions, currentXmlSchemaAttributeGroupRef), isNillable);
                            }
                            else
                            {
                                // This is the fallback when GetObjectFromSchema finds nothing. The
                                // type facts then rest on how InferFieldFormatPrecisionScale
                                // treats the reference object, which in the schema object model
                                // carries only a reference name.
                                InferFieldFormatPrecisionScale
                                (
                                    gs, executionOptions, sqlExecutionStep,
                                    xmlObjectDefinition,
                                    currentXmlSchemaAttributeGroupRef,
                                    out string dataFormat,
                                    out string type,
                                    out int? minLength,
                                    out int? length,
                                    out short? precision,
                                    out short? scale,
                                    out bool? isNillable
                                 );

                                var xmlPath_ = XmlUtility.GetAttributeXmlPath(gs, executionOptions, currentXmlSchemaAttributeGroupRefQualifiedName.Name, xmlPath2);

                                var columnName = GetColumnNameWithoutReserved
                                                      (gs, executionOptions, sqlExecutionStep,
                                                       xmlObjectDefinition,
                                                       elementName,
                                                       xmlPath_,
                                                       topic,
                                                       XmlTypeCode.Attribute);

                                // The column is built the same way as in the resolved branch; only
                                // the source of the type facts differs.
                                columns.AddField(gs, executionOptions, xmlPathSequence++, columnName, dataFormat, type, xmlPath_, XmlTypeCode.Attribute, length, precision, scale, GetLabelSingularForName(gs, executionOptions, topic, xmlPath2, currentXmlSchemaAttributeGroupRefQualifiedName.Name), GetXmlDocumentation(gs, executionOptions, currentXmlSchemaAttributeGroupRef), isNillable);
                            }
                        }
                    }
                    else
                    {
                        // Any other object type in Attributes stops the whole walk. LineNumber is
                        // the line in the XSD source, and N0 adds group separators, so 1234 prints
                        // as 1,234 under an English culture.
                        throw new DraritixSystemException(gs, executionOptions, "itgenxml085", $"The attribute schema object type on line {item.LineNumber:N0} of the XSD is not supported.");
                    }
                }

                // Both ContentModel and its Content must be present. A type with only attributes
                // and a particle skips this block and goes straight to the particle handling
                // below.
                if (   typeComplexType.ContentModel != null
                    && typeComplexType.ContentModel.Content != null)
                {
                    // 1. Extension
                    if (typeComplexType.ContentModel.Content is XmlSchemaComplexContentExtension typeComplexContentExtension)
                    {
                        // For a complex content extension, the base type's fields are gathered
                        // before the extension's own sequence, so inherited columns come first.
                        // For example, a base with fields a and b, extended with c, yields a, b, c
                        // in sequence order.
                        if (typeComplexContentExtension.BaseTypeName        != null
                            && typeComplexContentExtension.BaseTypeName.IsEmpty == false)
                        {
                            // The base type is looked up by local name only. When
                            // GetObjectFromSchema returns null, the base part is skipped without a
                            // trace.
                            var baseTypeSchemaObject = GetObjectFromSchema(xmlSchema, typeComplexContentExtension.BaseTypeName.Name);

                            if (baseTypeSchemaObject != null)
                            {
                                // The name and schema type of the base are worked out only so that
                                // IsXmlPathToBeDescended can decide whether to follow it, and so
                                // that a skip can be reported.
                                var xmlPathName       = GetXmlPathName(
                                      gs, executionOptions, baseTypeSchemaObject,
                                      xmlPath, true);

                                var xmlPathSchemaType = GetSchemaType(gs, executionOptions,
                                      baseTypeSchemaObject);

                                // don't descend recurring types.
                                if (IsXmlPathToBeDescended(gs, executionOptions, sqlExecutionStep, xmlObjectDefinition, parentTopic, xmlPath2, xmlPathName, xmlPathSchemaType))
                                {
                                    // The recursion passes the same paths, topics and element
                                    // name. The base type's attributes and elements are therefore
                                    // flattened into this element's columns instead of forming a
                                    // nested level.
                                    GetFieldsFromSchemaObject(
                                     gs, executionOptions, sqlExecutionStep,
                                     xmlSchema,
                                     columns,
                                     xmlObjectDefinition, xmlPath, parentTopic, topic, elementName,
                                     baseTypeSchemaObject,
                                     xmlPath2,
                                     ref xmlPathSequence
                                    );
                                }
                                else
                                {
                                    // A skip is traced rather than thrown, so the walk goes on
                                    // with the extension's own particle.
                                    DraritixTrace.WriteLine(gs, executionOptions,
                                $"Rule 16: Skipping name '{xmlPathName}' with type '{xmlPathSchemaType}' on path '{xmlPath2}' since the type is recurring or unknown or the path does not need to be followed.", "itgenxml163", provider: Name, objectName: xmlObjectDefinition.GetFullQualifiedName(gs, executionOptions, sqlExecutionStep));
                                }
                            }
                        }

                        // Only a sequence particle on the extension is read here; a choice or all
                        // particle in this place adds no columns.
                        if (typeComplexContentExtension.Particle is XmlSchemaSequence xmlParticleSchemaSequence)
                        {
                            GetFieldsFromSchemaObjectSchemaSequence(gs, executionOptions, sqlExecutionStep, xmlSchema, columns, xmlObjectDefinition, xmlPath, parentTopic, topic, elementName, xmlParticleSchemaSequence, xmlPath2, ref xmlPathSequence);
                        }
                    }
                    // 2. Restriction
                    else if (typeComplexType.ContentModel.Content is XmlSchemaComplexContentRestriction typeComplexContentRestriction)
                    {
                        // A restriction is handled the same way as an extension: the base type
                        // first, then the restriction's own sequence particle.
                        if (typeComplexContentRestriction.BaseTypeName        != null
                            && typeComplexContentRestriction.BaseTypeName.IsEmpty == false)
                        {
                            var baseTypeSchemaObject = GetObjectFromSchema(xmlSchema, typeComplexContentRestriction.BaseTypeName.Name);

                            if (baseTypeSchemaObject != null)
                            {
                                var xmlPathName       = GetXmlPathName(
                                      gs, executionOptions,
                                      baseTypeSchemaObject,
                                      xmlPath, true);

                                var xmlPathSchemaType = GetSchemaType(gs, executionOptions,
                                      baseTypeSchemaObject);

                                // The same descend check as in the extension case keeps the walk
                                // from looping on types that refer back to themselves.
                                if (IsXmlPathToBeDescended(gs, executionOptions, sqlExecutionStep,
                                         xmlObjectDefinition,
                                         parentTopic, xmlPath2,
                                         xmlPathName,
                                         xmlPathSchemaType))
                                {
                                    GetFieldsFromSchemaObject(gs, executionOptions, sqlExecutionStep, xmlSchema, columns, xmlObjectDefinition, xmlPath, parentTopic, topic, elementName, baseTypeSchemaObject, xmlPath2, ref xmlPathSequence);
                                }
                                else
                                {
                                    // The trace code differs per branch, so the log shows which
                                    // content model caused the skip.
                                    DraritixTrace.WriteLine(gs, executionOptions,
                                $"Rule 16: Skipping name '{xmlPathName}' with type '{xmlPathSchemaType}' on path '{xmlPath2}' since the type is recurring or unknown or the path does not need to be followed.",
                                "itgenxml164",
                               provider: Name,
                               objectName: xmlObjectDefinition.GetFullQualifiedName(gs, executionOptions, sqlExecutionStep));
                                }
                            }
                        }

                        if (typeComplexContentRestriction.Particle is XmlSchemaSequence xmlParticleSchemaSequence)
                        {
                            GetFieldsFromSchemaObjectSchemaSequence(gs, executionOptions, sqlExecutionStep,
                            xmlSchema, columns,
                            xmlObjectDefinition,
                            xmlPath, parentTopic,
                            topic, elementName,
                            xmlParticleSchemaSequence, xmlPath2,
                            ref xmlPathSequence);
                        }
                    }
                    // 3. Simple content extension.
                    else if (typeComplexType.ContentModel.Content is XmlSchemaSimpleContentExtension typeSimpleContentExtension)
                    {
                        // For simple content, the extension's attributes are added first. They
                        // belong to the same element whose text holds the base value.
                        foreach (var item in typeSimpleContentExtension.Attributes)
                        {
                            if (item is XmlSchemaAttribute attributeDefinition)
                            {
                                var xmlDatabaseColumnDefinition = GetFieldFromXmlSchemaAttribute(gs, executionOptions, sqlExecutionStep, xmlSchema, xmlObjectDefinition, elementName, attributeDefinition, xmlPath2, topic, ref xmlPathSequence);

                                AddToResult(gs, executionOptions, columns, xmlDatabaseColumnDefinition);
                            }
                        }

                        // The base type decides whether the element's text gets a column of its
                        // own.
                        if (typeSimpleContentExtension.BaseTypeName        != null
                            && typeSimpleContentExtension.BaseTypeName.IsEmpty == false)
                        {
                            var baseTypeSchemaObject = GetObjectFromSchema(xmlSchema, typeSimpleContentExtension.BaseTypeName.Name);

                            // When the base resolves to a schema object, its fields are merged by
                            // recursion, as in the complex content cases.
                            if (baseTypeSchemaObject != null)
                            {
                                var xmlPathName       = GetXmlPathName(
                                      gs, executionOptions,
                                      baseTypeSchemaObject,
                                      xmlPath, true);

                                var xmlPathSchemaType = GetSchemaType(gs, executionOptions,
                                      baseTypeSchemaObject);

                                if (IsXmlPathToBeDescended(gs, executionOptions, sqlExecutionStep,
                                         xmlObjectDefinition, parentTopic, xmlPath2,
                                         xmlPathName,
                                         xmlPathSchemaType))
                                {
                                    GetFieldsFromSchemaObject(gs, executionOptions, sqlExecutionStep,
                                        xmlSchema,
                                        columns,
                                        xmlObjectDefinition,
                                        xmlPath,
                                        parentTopic,
                                        topic,
                                        elementName,
                                        baseTypeSchemaObject,
                                        xmlPath2, ref xmlPathSequence
                                    );
                                }
                                else
                                {
                                    DraritixTrace.WriteLine(gs, executionOptions,
                                $"Rule 16: Skipping name '{xmlPathName}' with type '{xmlPathSchemaType}' on path '{xmlPath2}' since the type is recurring or unknown or the path does not need to be followed.",
                                "itgenxml165",
                               provider: Name,
                               objectName: xmlObjectDefinition.GetFullQualifiedName(gs, executionOptions, sqlExecutionStep));
                                }
                            }
                            else
                            {
                                // When GetObjectFromSchema finds no base, the element's text
                                // content becomes a single column, with type facts inferred from
                                // the extension object itself.
                                InferFieldFormatPrecisionScale
                                (
                                    gs, executionOptions, sqlExecutionStep,
                                    xmlObjectDefinition,
                                    typeSimpleContentExtension,
                                    out string dataFormat,
                                    out string type,
                                    out int? minLength,
                                    out int? length,
                                    out short? precision,
                                    out short? scale,
                                    out bool? isNillable
                                );

                                // The column is named with the Element type code and placed at
                                // xmlPath2 itself, not under an attribute path, because it maps
                                // the element's own text.
                                string columnName = GetColumnNameWithoutReserved(
                                                         gs, executionOptions, sqlExecutionStep,
                                                         xmlObjectDefinition,
                                                         elementName,
                                                         xmlPath2,
                                                         topic,
                                                         XmlTypeCode.Element);

                                // The column is built directly rather than through AddField, with
                                // no documentation and a label from topic and path only. It takes
                                // the current sequence value and advances it.
                                var xmlFieldDefinition = new XmlDatabaseColumnDefinition(gs, executionOptions, xmlPathSequence++, columnName, dataFormat, type, xmlPath2, XmlTypeCode.Element, length, precision, scale, GetLabelSingularForName(gs, executionOptions, topic, xmlPath2), null, isNillable);

                                // The column is added straight to Fields, bypassing AddToResult.
                                columns.Fields.Add(xmlFieldDefinition);

                                // The early return skips the particle handling and the empty-type
                                // warning below. A simple content type has no particle, and it now
                                // has at least this column.
                                return;
                            }
                        }
                    }
                }

                // The particle checks are exclusive: an all, sequence or choice particle goes to
                // its own handler, which gets the shared columns and the counter.
                if (   typeComplexType.Particle is XmlSchemaAll allElements)
                {
                    // Both paths are passed on, so the handler can place child elements under
                    // xmlPath and attributes under xmlPath2 in the same way as this method.
                    GetFieldsFromSchemaObjectSchemaAll(gs, executionOptions, sqlExecutionStep,
                        xmlSchema, columns,
                        xmlObjectDefinition,
                        xmlPath, parentTopic,
                        topic, elementName,
                        allElements, xmlPath2,
                        ref xmlPathSequence);
                }
                else if (typeComplexType.Particle is XmlSchemaSequence xmlParticleSchemaSequence)
                {
                    GetFieldsFromSchemaObjectSchemaSequence(gs, executionOptions, sqlExecutionStep,
                        xmlSchema, columns,
                        xmlObjectDefinition,
                        xmlPath, parentTopic,
                        topic, elementName,
                        xmlParticleSchemaSequence, xmlPath2, ref xmlPathSequence);
                }
                else if (typeComplexType.Particle is XmlSchemaChoice xmlParticleSchemaChoice)
                {
                    GetFieldsFromSchemaObjectSchemaChoice(gs, executionOptions, sqlExecutionStep,
                        xmlSchema, columns,
                        xmlObjectDefinition,
                        xmlPath, parentTopic,
                        topic, elementName,
                        xmlParticleSchemaChoice, xmlPath2,
                        ref xmlPathSequence);
                }
                else
                {
                    // Any other particle, including none, only produces a trace, unless the type
                    // name is in IgnoredTypesForWarning5. Anonymous complex types have a null
                    // Name, so the message falls back to elementName.
                    if (IgnoredTypesForWarning5.Contains(typeComplexType.Name) == false)
                    {
                        DraritixTrace.WriteLine(gs, executionOptions,
                            StringifyFormat.FormatSafe("Warning 5. Don't know what to do with complex type particle for complex type '{0}' on line number {1}. This happens i.e. when it has only maxOccurs=unbounded elements.", typeComplexType.Name ?? elementName, typeComplexType.LineNumber),
                           "itgenxml166",
                           provider: Name,
                           objectName: xmlObjectDefinition?.GetFullQualifiedName(gs, executionOptions, sqlExecutionStep));
                    }
                }

                // This counts the shared collection, so columns that the caller or a base type
                // added before this call keep the warning silent. The check runs again at every
                // level of recursion.
                if (columns.Fields.Count == 0)
                {
                    // IgnoredTypesForWarning1 suppresses the trace for the type names it lists.
                    // The method returns normally either way.
                    if (IgnoredTypesForWarning1.Contains(typeComplexType.Name) == false)
                    {
                        DraritixTrace.WriteLine(gs, executionOptions,
                            StringifyFormat.FormatSafe("Warning 1. The complex type '{0}' has no fields. This happens i.e. when it has ony maxOccurs=unbounded elements.", typeComplexType.Name ?? elementName),
                           "itgenxml167",
                           provider: Name,
                           objectName: xmlObjectDefinition?.GetFullQualifiedName(gs, executionOptions, sqlExecutionStep));
                    }
                }
            }
        }
        /// <summary>
        /// Turns one attribute declaration into a column. It tries three forms in order: a named
        /// attribute, an unnamed one with a type name, and a reference to a global attribute. In
        /// each form the column path is that form's name under xmlPath, the counter is read and
        /// then incremented, and the documentation comes from the attribute itself. If no form
        /// applies, the method writes a trace and throws, so callers get either a column or an
        /// exception, never null.
        /// </summary>
        private XmlDatabaseColumnDefinition GetFieldFromXmlSchemaAttribute(
            GlobalState gs, ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            XmlSchema xmlSchema,
            XmlObjectDefinition xmlObjectDefinition,
            string elementName,
            XmlSchemaAttribute singleAttribute,
            string xmlPath,
            string topic,
            ref int xmlPathSequence
        ) 
        {
            // A declared name takes precedence even when a type name is also present, so a named
            // attribute never reaches the type-name branch.
            if (string.IsNullOrEmpty(singleAttribute.Name) == false)
            {
                // The type facts are inferred from the attribute declaration itself.
                InferFieldFormatPrecisionScale
                    (
                     gs, executionOptions, sqlExecutionStep,
                     xmlObjectDefinition,
                     singleAttribute,
                     out string dataFormat,
                     out string type,
                     out int? minLength,
                     out int? length,
                     out short? precision,
                     out short? scale,
                     out bool? isNillable
                    );

                var xmlPath2 = XmlUtility.GetAttributeXmlPath(gs, executionOptions, singleAttribute.Name, xmlPath);

                var columnName = GetColumnNameWithoutReserved(
                                      gs, executionOptions, sqlExecutionStep,
                                      xmlObjectDefinition,
                                      elementName,
                                      xmlPath2,
                                      topic,
                                      XmlTypeCode.Attribute);

                // The label uses the parent path and the attribute name, with null as its last
                // argument.
                return new XmlDatabaseColumnDefinition(gs, executionOptions, xmlPathSequence++, columnName, dataFormat, type, xmlPath2, XmlTypeCode.Attribute, length, precision, scale, GetLabelSingularForName(gs, executionOptions, topic, xmlPath, singleAttribute.Name, null), GetXmlDocumentation(gs, executionOptions, singleAttribute), isNillable);
            }
            else if (singleAttribute.SchemaTypeName != null && !singleAttribute.SchemaTypeName.IsEmpty)
            {
                // Without a name, the type name stands in as the attribute's identity, and the
                // type is looked up by its local name.
                var xmlSchemaObject = GetObjectFromSchema(xmlSchema, singleAttribute.SchemaTypeName.Name);

                if (xmlSchemaObject != null)
                {
                    // When the type is found, a warning is traced, yet a column is still produced
                    // from the found type object.
                    DraritixTrace.WriteLine(gs, executionOptions,
                   StringifyFormat.FormatSafe("Warning 3: a used type '{0}' for the attribute type name '{1}' at this location is not yet handled.", xmlSchemaObject, singleAttribute.SchemaTypeName.Name),
                  "itgenxml168",
                   provider: Name,
                   objectName: xmlObjectDefinition.GetFullQualifiedName(gs, executionOptions, sqlExecutionStep));

                    InferFieldFormatPrecisionScale
                            (
                             gs, executionOptions, sqlExecutionStep,
                             xmlObjectDefinition,
                             xmlSchemaObject,
                             out string dataFormat,
                             out string type,
                             out int? minLength,
                             out int? length,
                             out short? precision,
                             out short? scale,
                             out bool? isNillable
                            );

                    // The column path and label use the type name, since there is no attribute
                    // name.
                    var xmlPath2 = XmlUtility.GetAttributeXmlPath(gs, executionOptions, singleAttribute.SchemaTypeName.Name, xmlPath);

                    var columnName = GetColumnNameWithoutReserved(
                                        gs, executionOptions, sqlExecutionStep,
                                        xmlObjectDefinition,
                                        elementName,
                                        xmlPath2,
                                        topic,
                                        XmlTypeCode.Attribute);

                    return new XmlDatabaseColumnDefinition(gs, executionOptions, xmlPathSequence++, columnName, dataFormat, type, xmlPath2, XmlTypeCode.Attribute, length, precision, scale, GetLabelSingularForName(gs, executionOptions, topic, xmlPath, singleAttribute.SchemaTypeName.Name), GetXmlDocumentation(gs, executionOptions, singleAttribute), isNillable);
                }
                else
                {
                    // When the type is not found, the facts come from the attribute declaration
                    // instead; everything else matches the found case.
                    InferFieldFormatPrecisionScale
                                   (
                                    gs, executionOptions, sqlExecutionStep,
                                    xmlObjectDefinition,
                                    singleAttribute,
                                    out string dataFormat,
                                    out string type,
                                    out int? minLength,
                                    out int? length,
                                    out short? precision,
                                    out short? scale,
                                    out bool? isNillable
                                   );

                    var xmlPath2 = XmlUtility.GetAttributeXmlPath(gs, executionOptions, singleAttribute.SchemaTypeName.Name, xmlPath);

                    var columnName = GetColumnNameWithoutReserved(
                                        gs, executionOptions, sqlExecutionStep,
                                        xmlObjectDefinition,
                                        elementName,
                                        xmlPath2,
                                        topic,
                                        XmlTypeCode.Attribute);

                    return new XmlDatabaseColumnDefinition(gs, executionOptions, xmlPathSequence++, columnName, dataFormat, type, xmlPath2, XmlTypeCode.Attribute, length, precision, scale, GetLabelSingularForName(gs, executionOptions, topic, xmlPath, singleAttribute.SchemaTypeName.Name), GetXmlDocumentation(gs, executionOptions, singleAttribute), isNillable);
                }
            }
            else if (singleAttribute.RefName != null && !singleAttribute.RefName.IsEmpty && string.IsNullOrEmpty(singleAttribute.RefName.Name)==false)
            {
                // A reference is resolved to the global attribute by its local name; only the
                // source of the type facts depends on the result of the lookup.
                var searchedXmlSchemaAttribute = GetObjectFromSchema(xmlSchema, singleAttribute.RefName.Name);

                if (searchedXmlSchemaAttribute != null)
                {
                    // The facts come from the referenced global declaration, while the
                    // documentation below is still read from the referencing attribute.
                    InferFieldFormatPrecisionScale
                                   (
                                    gs, executionOptions, sqlExecutionStep,
                                    xmlObjectDefinition,
                                    searchedXmlSchemaAttribute,
                                    out string dataFormat,
                                    out string type,
                                    out int? minLength,
                                    out int? length,
                                    out short? precision,
                                    out short? scale,
                                    out bool? isNillable
                                   );

                    // The path, name and label are all keyed on the reference's local name.
                    var xmlPath2 = XmlUtility.GetAttributeXmlPath(gs, executionOptions, singleAttribute.RefName.Name, xmlPath);

                    var columnName = GetColumnNameWithoutReserved(gs, executionOptions, sqlExecutionStep,
                                        xmlObjectDefinition,
                                        elementName,
                                        xmlPath2,
                                        topic,
                                        XmlTypeCode.Attribute);

                    return new XmlDatabaseColumnDefinition(gs, executionOptions, xmlPathSequence++, columnName, dataFormat, type, xmlPath2, XmlTypeCode.Attribute, length, precision, scale, GetLabelSingularForName(gs, executionOptions, topic, xmlPath, singleAttribute.RefName.Name), GetXmlDocumentation(gs, executionOptions, singleAttribute), isNillable);
                }
                else
                {
                    // For an unresolved reference, the facts are inferred from the referencing
                    // declaration itself.
                    InferFieldFormatPrecisionScale
                                   (
                                    gs, executionOptions, sqlExecutionStep,
                                    xmlObjectDefinition,
                                    singleAttribute,
                                    out string dataFormat,
                                    out string type,
                                    out int? minLength,
                                    out int? length,
                                    out short? precision,
                                    out short? scale,
                                    out bool? isNillable
                                   );

                    var xmlPath2 = XmlUtility.GetAttributeXmlPath(gs, executionOptions, singleAttribute.RefName.Name, xmlPath);

                    var columnName = GetColumnNameWithoutReserved(
                                        gs, executionOptions, sqlExecutionStep,
                                        xmlObjectDefinition,
                                        elementName,
                                        xmlPath2,
                                        topic,
                                        XmlTypeCode.Attribute);

                    return new XmlDatabaseColumnDefinition(gs, executionOptions, xmlPathSequence++, columnName, dataFormat, type, xmlPath2, XmlTypeCode.Attribute, length, precision, scale, GetLabelSingularForName(gs, executionOptions, topic, xmlPath, singleAttribute.RefName.Name), GetXmlDocumentation(gs, executionOptions, singleAttribute), isNillable);
                }
            }

            // Reached only when the attribute has no name, no non-empty type name and no usable
            // reference. The trace is written before the throw, so the log records the attribute's
            // text and the object's name.
            DraritixTrace.WriteLine(gs, executionOptions,
                StringifyFormat.FormatSafe("Category 7: Unhandled type in '{0}' for attribute {1}", xmlObjectDefinition.Topic, singleAttribute.ToString()),
               "itgenxml169",
               provider: Name,
               objectName: xmlObjectDefinition.GetFullQualifiedName(gs, executionOptions, sqlExecutionStep));

            // The message joins the object's topic, the current topic and the element name with
            // slashes, for example T/U/E, then an arrow and the attribute's ToString text.
            throw new DraritixSystemException(gs, executionOptions, "itgenxml039", "Need to implement category 7: " + xmlObjectDefinition.Topic + "/" + topic + "/" + elementName + " -> " + singleAttribute.ToString());
        }
    }
}
