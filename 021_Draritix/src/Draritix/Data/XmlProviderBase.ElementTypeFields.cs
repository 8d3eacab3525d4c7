/*
 * Turns one XSD element into column definitions for an XML-backed table, appending to a
 * caller-owned result collection. The element's type is resolved in stages; a complex type is
 * handed to a GetFieldsForComplexType overload to expand its content, and a leaf becomes a single
 * XmlDatabaseColumnDefinition. Every path that adds columns, directly or through the overloads,
 * shares the same result collection and the same ref idCounter, so column ids follow the order of
 * the walk. Structures the resolver cannot place are first written to DraritixTrace and then
 * raised as DraritixSystemException, so the walk stops at the first one.
 */
using System.Xml.Schema;
using Draritix.Basics;

namespace Draritix.Data
{
    public abstract partial class XmlProviderBase : GenericConnectionDataProvider
    {
        /// <summary>
        /// Adds the columns for one schema element to result, recursing into complex types, or adds
        /// nothing when the element is filtered out. Checks run in a fixed order: inline type, type
        /// name, ref, inline simple type, then a lookup by the element's own name. An element with
        /// both a type name and a ref is handled only by its type name. idCounter is shared across
        /// the whole walk and advances once per column added, so ids are consecutive in the order
        /// columns are added: entering with 5 and adding two columns leaves 7 for the caller.
        /// Unsupported structures are traced, then raised as DraritixSystemException.
        /// </summary>
        protected void GetFieldsForElementType(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlSchema xmlSchema, XmlDatabaseColumnDefinitionCollection result, XmlObjectDefinition xmlObjectDefinition, string defaultNamespacePrefix, string requestedTableName, string requestedXPath, string elementName, XmlSchemaElement itemElement, string pathNodeToInclude, ref int idCounter)
        {
            // The inclusion filter is checked once for the whole element; when it rejects the
            // element, no branch below runs and neither result nor idCounter changes.
            if (IsNodeAndChildrenToBeIncluded(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, itemElement, requestedXPath, pathNodeToInclude))
            {
                // An inline anonymous complex type takes priority over any type name or ref the
                // element also carries.
                var itemElementType = itemElement.SchemaType as XmlSchemaComplexType;
                if (itemElementType != null)
                {
                    // This branch passes the element's own Name as the element name, while every
                    // later branch passes the elementName argument unchanged.
                    GetFieldsForComplexType(owner
                        , executionOptions
                        , sqlExecutionStep
                        , xmlSchema
                        , result
                        , xmlObjectDefinition
                        , defaultNamespacePrefix
                        , requestedTableName
                        , requestedXPath
                        , itemElement.Name
                        , itemElementType
                        , pathNodeToInclude
                        , ref idCounter);
                }
                else
                {
                    // A SchemaTypeName that exists but is empty counts as absent, so an element
                    // with no type attribute moves on to the ref check.
                    if (itemElement.SchemaTypeName != null && !itemElement.SchemaTypeName.IsEmpty)
                    {
                        // This lookup uses the overload that takes the XmlSchema itself and
                        // searches by local name only. A hit that is not a complex type yields
                        // null here and is treated as a simple type.
                        var includedComplexElementType = GetXmlSchemaObjectByNamedComplexType(xmlSchema, itemElement.SchemaTypeName.Name) as XmlSchemaComplexType;
                        if (includedComplexElementType != null)
                        {
                            GetFieldsForComplexType(owner
                                , executionOptions
                                , sqlExecutionStep
                                , xmlSchema
                                , result
                                , xmlObjectDefinition
                                , defaultNamespacePrefix
                                , requestedTableName
                                , requestedXPath
                                , elementName
                                , includedComplexElementType
                                , pathNodeToInclude
                                , ref idCounter);
                        }
                        else
                        {
                            // The leaf case reads size, precision, occurrence and nullability
                            // facets from the element itself, not from the named type.
                            GetColumnMetadataParameters(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, itemElement, out var dataTypeLength, out var dataTypeScale, out var minimumOccurrences, out var maximumOccurrences, out var digitsTotal, out var digitsAfterDecimalSeparator, out var nullable);

                            // The column name is the XPath built from elementName,
                            // pathNodeToInclude and requestedXPath; for a leaf it is tagged as an
                            // element node.
                            var fullName = GetXPath(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, elementName, pathNodeToInclude, requestedXPath, XmlTypeCode.Element);

                            // idCounter++ hands the current value to this column and then advances
                            // it, so a column added when idCounter is 7 gets id 7 and leaves 8 for
                            // the next one.
                            AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions, idCounter++, fullName, dataTypeLength, dataTypeScale, pathNodeToInclude, XmlTypeCode.Element, maximumOccurrences, digitsTotal, digitsAfterDecimalSeparator, GetLabelSingularForName(owner, executionOptions, requestedXPath, pathNodeToInclude, null, null), GetDescription(owner, executionOptions, itemElement), nullable, false, null, null, null, null));
                        }
                    }
                    else
                    {
                        // A ref points at a global declaration, so the referenced object is
                        // fetched and its own type decides what is added; the referencing element
                        // contributes only its name through elementName.
                        if (itemElement.RefName != null && !itemElement.RefName.IsEmpty)
                        {
                            // This lookup goes through the xmlObjectDefinition overload and can
                            // return an element or a complex type; both outcomes are handled
                            // below.
                            var includedComplexElementType = GetXmlSchemaObjectByNamedComplexType(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, itemElement.RefName.Name);
                            if (includedComplexElementType != null)
                            {
                                // A referenced element may carry an inline complex type, a named
                                // type, or no type at all, and each is handled separately.
                                if (includedComplexElementType is XmlSchemaElement includedElement)
                                {
                                    if (includedElement.SchemaType is XmlSchemaComplexType includedElementType)
                                    {
                                        GetFieldsForComplexType(owner
                                            , executionOptions
                                            , sqlExecutionStep
                                            , xmlSchema
                                            , result
                                            , xmlObjectDefinition
                                            , defaultNamespacePrefix
                                            , requestedTableName
                                            , requestedXPath
                                            , elementName
                                            , includedElementType
                                            , pathNodeToInclude
                                            , ref idCounter);
                                    }
                                    else
                                    {
                                        // The property pattern is false both when SchemaTypeName
                                        // is null and when it is empty; either case falls to the
                                        // error branch for an untyped referenced element.
                                        if (includedElement.SchemaTypeName is { IsEmpty: false })
                                        {
                                            // complexTypeHandled decides whether the referenced
                                            // element still needs a leaf column after the type
                                            // lookup below.
                                            var complexTypeHandled = false;

                                            // Types in the XML Schema namespace are built-in
                                            // simple types such as string or int, so no schema
                                            // lookup is made and the element becomes a leaf
                                            // column.
                                            if (includedElement.SchemaTypeName.Namespace != "http://www.w3.org/2001/XMLSchema")
                                            {
                                                // A user-defined type is looked up by local name
                                                // only. If nothing is found, the flag stays false
                                                // and a leaf column is added.
                                                var newItemElementType = GetXmlSchemaObjectByNamedType(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, includedElement.SchemaTypeName.Name);
                                                if (newItemElementType != null)
                                                {
                                                    // Only a complex type with a content particle can be
                                                    // expanded; a simple type, or a complex type with no
                                                    // particle, falls to the error branch rather than
                                                    // becoming a column.
                                                    if (newItemElementType is XmlSchemaComplexType { Particle: { } } includedElementComplexType)
                                                    {
                                                        GetFieldsForComplexType(owner
                                                            , executionOptions
                                                            , sqlExecutionStep
                                                            , xmlSchema
                                                            , result
                                                            , xmlObjectDefinition
                                                            , defaultNamespacePrefix
                                                            , requestedTableName
                                                            , requestedXPath
                                                            , elementName
                                                            , includedElementComplexType
                                                            , pathNodeToInclude
                                                            , ref idCounter);

                                                        // Setting the flag stops the leaf column below from
                                                        // being added as well as the expanded fields.
                                                        complexTypeHandled = true;
                                                    }
                                                    else
                                                    {
                                                        // The trace is written before the throw so the
                                                        // schema topic and the element remain in the trace
                                                        // log when the exception is caught higher up.
                                                        DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Category 1: Unhandled type in '{0}' for item element {1}", xmlObjectDefinition.Topic, itemElement), "itgenxml154", null, null, null, null, null, null, Name, xmlObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
                                                        throw new DraritixSystemException(owner, executionOptions, "itgenxml031", "Need to implement category 1: " + xmlObjectDefinition.Topic + "/" + requestedXPath + "/" + elementName + " -> " + itemElement);
                                                    }
                                                }
                                            }

                                            // This step is reached for a built-in type, or for a
                                            // user-defined name that the lookup did not find.
                                            if (!complexTypeHandled)
                                            {
                                                // Facets and the description come from the
                                                // referenced element, not from itemElement, because
                                                // the referenced declaration holds the type
                                                // information.
                                                GetColumnMetadataParameters(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, includedElement, out var dataTypeLength, out var dataTypeScale, out var minimumOccurrences, out var maximumOccurrences, out var digitsTotal, out var digitsAfterDecimalSeparator, out var nullable);

                                                var fullName = GetXPath(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, elementName, pathNodeToInclude, requestedXPath, XmlTypeCode.Element);

                                                AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions, idCounter++, fullName, dataTypeLength, dataTypeScale, pathNodeToInclude, XmlTypeCode.Element, maximumOccurrences, digitsTotal, digitsAfterDecimalSeparator, GetLabelSingularForName(owner, executionOptions, requestedXPath, pathNodeToInclude, null, null), GetDescription(owner, executionOptions, includedElement), nullable, false, null, null, null, null));
                                            }
                                        }
                                        else
                                        {
                                            // A referenced element with neither an inline complex
                                            // type nor a type name cannot be typed, so it is
                                            // traced and rejected.
                                            DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Category 3: Unhandled type in '{0}' for item element {1}", xmlObjectDefinition.Topic, itemElement), "itgenxml155", null, null, null, null, null, null, Name, xmlObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
                                            throw new DraritixSystemException(owner, executionOptions, "itgenxml032", "Need to implement category 13: " + xmlObjectDefinition.Topic + "/" + requestedXPath + "/" + elementName + " -> " + itemElement);
                                        }
                                    }
                                }
                                else
                                {
                                    // When the ref resolves to a complex type directly instead of
                                    // to an element, that type is expanded under elementName.
                                    var complexTypeElement = includedComplexElementType as XmlSchemaComplexType;
                                    if (complexTypeElement != null)
                                    {
                                        GetFieldsForComplexType(owner
                                            , executionOptions
                                            , sqlExecutionStep
                                            , xmlSchema
                                            , result
                                            , xmlObjectDefinition
                                            , defaultNamespacePrefix
                                            , requestedTableName
                                            , requestedXPath
                                            , elementName
                                            , complexTypeElement
                                            , pathNodeToInclude
                                            , ref idCounter);
                                    }
                                    else
                                    {
                                        // A ref that resolves to an object that is neither an
                                        // element nor a complex type is rejected here.
                                        DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Category 4: Unhandled type in '{0}' for item element {1}", xmlObjectDefinition.Topic, itemElement), "itgenxml156", null, null, null, null, null, null, Name, xmlObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

                                        throw new DraritixSystemException(owner, executionOptions, "itgenxml033", "Need to implement category 4: " + xmlObjectDefinition.Topic + "/" + requestedXPath + "/" + elementName + " -> " + itemElement);
                                    }
                                }
                            }
                            else
                            {
                                // A ref name that resolves to nothing is an error, unlike the name
                                // lookup further down, which adds nothing when it misses.
                                DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Category 11: Unhandled type in '{0}' for item element {1}", xmlObjectDefinition.Topic, itemElement), "itgenxml157", null, null, null, null, null, null, Name, xmlObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

                                throw new DraritixSystemException(owner, executionOptions, "itgenxml034", "Need to implement category 11: " + xmlObjectDefinition.Topic + "/" + requestedXPath + "/" + elementName + " -> " + itemElement);
                            }
                        }
                        else
                        {
                            // This step is reached only when there is no inline complex type, no
                            // type name and no ref.
                            if (itemElement.SchemaType != null)
                            {
                                // With no type name and no ref, the only remaining inline type
                                // handled is a simple type, which becomes a single leaf column.
                                if (itemElement.SchemaType is XmlSchemaSimpleType itemElementType2)
                                {
                                    // In this branch, facets and the description are read from the
                                    // inline simple type instead of from the element.
                                    GetColumnMetadataParameters(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, itemElementType2, out var dataTypeLength, out var dataTypeScale, out var minimumOccurrences, out var maximumOccurrences, out var digitsTotal, out var digitsAfterDecimalSeparator, out var nullable);

                                    var fullName = GetXPath(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, elementName, pathNodeToInclude, requestedXPath, XmlTypeCode.Element);

                                    AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions, idCounter++, fullName, dataTypeLength, dataTypeScale, pathNodeToInclude, XmlTypeCode.Element, maximumOccurrences, digitsTotal, digitsAfterDecimalSeparator, GetLabelSingularForName(owner, executionOptions, requestedXPath, pathNodeToInclude, null, null), GetDescription(owner, executionOptions, itemElementType2), nullable, false, null, null, null, null));
                                }
                                else
                                {
                                    DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Category 12: Unhandled type in '{0}' for item element {1}", xmlObjectDefinition.Topic, itemElement), "itgenxml158", null, null, null, null, null, null, Name, xmlObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

                                    throw new DraritixSystemException(owner, executionOptions, "itgenxml035", "Need to implement category 12: " + xmlObjectDefinition.Topic + "/" + requestedXPath + "/" + elementName + " -> " + itemElement);
                                }
                            }
                            else
                            {
                                // Final fallback: the element's own local name is looked up as a
                                // global declaration. If the lookup returns null, nothing is added
                                // and no error is raised.
                                var schemaElement = GetXmlSchemaObjectByNamedComplexType(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, itemElement.Name);
                                if (schemaElement != null)
                                {
                                    // A global element with the same name supplies the type
                                    // information, through either an inline complex type or a
                                    // named type.
                                    if (schemaElement is XmlSchemaElement newItemElement)
                                    {
                                        if (newItemElement.SchemaType is XmlSchemaComplexType newItemElementType)
                                        {
                                            GetFieldsForComplexType(owner
                                                , executionOptions
                                                , sqlExecutionStep
                                                , xmlSchema
                                                , result
                                                , xmlObjectDefinition
                                                , defaultNamespacePrefix
                                                , requestedTableName
                                                , requestedXPath
                                                , elementName
                                                , newItemElementType
                                                , pathNodeToInclude
                                                , ref idCounter);
                                        }
                                        else
                                        {
                                            // The type name found here is looked up without the
                                            // namespace check used in the ref branch, so a
                                            // built-in type name also goes through the named-type
                                            // lookup.
                                            if (newItemElement.SchemaTypeName is { IsEmpty: false })
                                            {
                                                // A hit must be a complex type with a particle, and
                                                // any other hit throws. A miss makes the global
                                                // element a leaf column.
                                                var includedElementObject = GetXmlSchemaObjectByNamedType(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, newItemElement.SchemaTypeName.Name);
                                                if (includedElementObject != null)
                                                {
                                                    // Only a complex type with a content particle is
                                                    // expanded; every other non-null result throws
                                                    // below.
                                                    if (includedElementObject is XmlSchemaComplexType { Particle: { } } includedElementType)
                                                    {
                                                        GetFieldsForComplexType(owner
                                                            , executionOptions
                                                            , sqlExecutionStep
                                                            , xmlSchema
                                                            , result
                                                            , xmlObjectDefinition
                                                            , defaultNamespacePrefix
                                                            , requestedTableName
                                                            , requestedXPath
                                                            , elementName
                                                            , includedElementType
                                                            , pathNodeToInclude
                                                            , ref idCounter);
                                                    }
                                                    else
                                                    {
                                                        // This reuses the category 1 message text with its
                                                        // own trace and error codes, so the codes tell this
                                                        // path apart from the matching failure in the ref
                                                        // branch.
                                                        DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Category 1: Unhandled type in '{0}' for item element {1}", xmlObjectDefinition.Topic, itemElement), "itgenxml159", null, null, null, null, null, null, Name, xmlObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

                                                        throw new DraritixSystemException(owner, executionOptions, "itgenxml036", "Need to implement category 1: " + xmlObjectDefinition.Topic + "/" + requestedXPath + "/" + elementName + " -> " + itemElement);
                                                    }
                                                }
                                                else
                                                {
                                                    // Facets and the description come from the global
                                                    // element found by name, while the column name still
                                                    // comes from elementName.
                                                    GetColumnMetadataParameters(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, newItemElement, out var dataTypeLength, out var dataTypeScale, out var minimumOccurrences, out var maximumOccurrences, out var digitsTotal, out var digitsAfterDecimalSeparator, out var nullable);

                                                    var fullName = GetXPath(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, elementName, pathNodeToInclude, requestedXPath, XmlTypeCode.Element);

                                                    AddToResult(owner, executionOptions, result, new XmlDatabaseColumnDefinition(owner, executionOptions, idCounter++, fullName, dataTypeLength, dataTypeScale, pathNodeToInclude, XmlTypeCode.Element, maximumOccurrences, digitsTotal, digitsAfterDecimalSeparator, GetLabelSingularForName(owner, executionOptions, requestedXPath, pathNodeToInclude, null, null), GetDescription(owner, executionOptions, newItemElement), nullable, false, null, null, null, null));
                                                }
                                            }
                                            else
                                            {
                                                // Unlike the other unhandled cases, an untyped
                                                // global element is only traced, with its schema
                                                // line number, and no exception follows, so the walk
                                                // continues with nothing added for it.
                                                DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Category 3: Unhandled type in '{0}' for item element {1}. No type defined on element on line {2:N0}.", xmlObjectDefinition.Topic, itemElement, itemElement.LineNumber), "itgenxml160", null, null, null, null, null, null, Name, xmlObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A global complex type sharing the element's name is
                                        // expanded directly under elementName.
                                        var schemaComplexTypeElement = schemaElement as XmlSchemaComplexType;
                                        if (schemaComplexTypeElement != null)
                                        {
                                            GetFieldsForComplexType(owner
                                                , executionOptions
                                                , sqlExecutionStep
                                                , xmlSchema
                                                , result
                                                , xmlObjectDefinition
                                                , defaultNamespacePrefix
                                                , requestedTableName
                                                , requestedXPath
                                                , elementName
                                                , schemaComplexTypeElement
                                                , pathNodeToInclude
                                                , ref idCounter);
                                        }
                                        else
                                        {
                                            // A name lookup that returns an object that is neither
                                            // an element nor a complex type stops the walk.
                                            DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Category 2: Unhandled type in '{0}' for item element {1}", xmlObjectDefinition.Topic, itemElement), "itgenxml161", null, null, null, null, null, null, Name, xmlObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

                                            throw new DraritixSystemException(owner, executionOptions, "itgenxml037", "Need to implement category 2: " + xmlObjectDefinition.Topic + "/" + requestedXPath + "/" + elementName + " -> " + itemElement);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Expands a named model group by handing its particle to another GetFieldsForComplexType
        /// overload, under the group's name, with the same result collection and idCounter.
        /// </summary>
        private void GetFieldsForComplexType(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlSchema xmlSchema, XmlDatabaseColumnDefinitionCollection result, XmlObjectDefinition xmlObjectDefinition, string defaultNamespacePrefix, string requestedTableName, string requestedXPath, XmlSchemaGroup group, string pathNodeToInclude, ref int idCounter)
        {
            // A null group is an error; a non-null group whose content does not fit the filter
            // below adds nothing and raises nothing.
            if (group != null)
            {
                // Only a sequence that occurs exactly once is expanded. A repeated sequence,
                // including one marked unbounded, which reads back as decimal.MaxValue, is
                // skipped, and so is a choice or all particle.
                if (group.Particle is XmlSchemaSequence { MaxOccurs: 1 } complexTypeSequence)
                {
                    // The group's Name is passed where other callers pass an element name, so
                    // column XPaths below are built from the group name.
                    GetFieldsForComplexType(owner, executionOptions, sqlExecutionStep, xmlSchema, result, xmlObjectDefinition, defaultNamespacePrefix, requestedTableName, requestedXPath, group.Name, complexTypeSequence, pathNodeToInclude, ref idCounter);
                }
            }
            else
            {
                // The trace and the exception both render the group, which is null on this path.
                DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Category 6: Unhandled type in '{0}' for item element {1}", xmlObjectDefinition.Topic, group), "itgenxml162", null, null, null, null, null, null, Name, xmlObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
                throw new DraritixSystemException(owner, executionOptions, "itgenxml038", "Need to implement category 6: " + xmlObjectDefinition.Topic + "/" + requestedXPath + " -> " + group);
            }
        }
    }
}
