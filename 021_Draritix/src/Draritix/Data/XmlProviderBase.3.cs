/*
 * Maps one XML Schema element declaration onto column definitions by trying, in a fixed order,
 * where its type can come from: an inline complex type, a type attribute, a ref to another
 * declaration, an inline simple type, and last a global object found under the element's own name.
 * Complex types go to GetFieldsForComplexType with the same result collection and counter. Simple
 * and built-in types become a single column assembled from ReflectXsiDataType,
 * GetNameWithElementVersusAttribute, GetLabelSingularForName and GetDocumentationForAnnotated. The
 * by-reference idCounter is the only state carried through the walk. Each exception thrown here is
 * preceded by a debug trace naming the topic and element.
 */
using Draritix.Basics;

using System.Xml.Schema;

namespace Draritix.Data;

public abstract partial class XmlProviderBase : 
    GenericConnectionDataProvider
{
/// <summary>
/// Adds the columns one schema element contributes to result, recursing into complex types through
/// GetFieldsForComplexType. Every added column takes the current idCounter and advances it by one,
/// and recursive calls share the same counter, so ids stay unique across the whole walk. Element
/// kinds it cannot map are traced at debug level and then raised as DraritixSystemException. Some
/// cases return without adding anything: the element is excluded, or its own name resolves to
/// nothing.
/// </summary>
protected void GetFieldsForElementType(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlSchema xmlSchema, XmlDatabaseColumnDefinitionCollection result, XmlObjectDefinition xmlObjectDefinition, string defaultNamespacePrefix, string requestedTableName, string requestedXPath, string elementName, XmlSchemaElement itemElement, string pathNodeToInclude, ref int idCounter)
    {
        // The inclusion check guards every branch, so an excluded element also skips its whole
        // subtree; the method then returns with result and idCounter unchanged.
        if (IsNodeAndChildrenToBeIncluded(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, itemElement, requestedXPath, pathNodeToInclude))
        {
            // An inline complex type is tested before the type name and ref, so it wins when
            // present. This is the one recursive call that passes itemElement.Name instead of the
            // caller's elementName.
            if (itemElement.SchemaType is XmlSchemaComplexType schemaType)
            {
                GetFieldsForComplexType(owner, executionOptions, sqlExecutionStep, xmlSchema, result, xmlObjectDefinition, defaultNamespacePrefix, requestedTableName, requestedXPath, itemElement.Name, schemaType, pathNodeToInclude, ref idCounter);

                return;
            }

            // A type attribute comes next; a ref is only considered when the element carries no
            // type name.
            if (itemElement.SchemaTypeName != null && 
                !itemElement.SchemaTypeName.IsEmpty)
            {
                // This lookup uses the schema overload and only the local part of the qualified
                // name, so the namespace is not compared. Anything that does not resolve to a
                // complex type falls through and is treated as a simple or built-in type.
                if (GetXmlSchemaObjectByNamedComplexType(xmlSchema, itemElement.SchemaTypeName.Name) is XmlSchemaComplexType schemaTypeElement)
                {
                    GetFieldsForComplexType(owner, executionOptions, sqlExecutionStep, xmlSchema, result, xmlObjectDefinition, defaultNamespacePrefix, requestedTableName, requestedXPath, elementName, schemaTypeElement, pathNodeToInclude, ref idCounter);

                    return;
                }

                // Type facts come from the element itself; the third out value is not needed for a
                // column and is discarded.
                ReflectXsiDataType(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, itemElement, out var dataType, out var xmlDataType, out _, out var xsiMaxLength, out var xsiDecimalSize, out var xsiDecimalNumDigits, out var xsiRequired);

                var attributeName = GetNameWithElementVersusAttribute(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, elementName, pathNodeToInclude, requestedXPath, XmlTypeCode.Element);

                // idCounter++ hands the current value to the new column and then advances it, so
                // with a counter of 5 the column gets id 5 and the caller sees 6.
                AddToResult(owner, executionOptions,
                    result,
                    new(owner, executionOptions, idCounter++, attributeName,
                        dataType, xmlDataType, pathNodeToInclude, XmlTypeCode.Element, xsiMaxLength, xsiDecimalSize, xsiDecimalNumDigits,
                        GetLabelSingularForName(owner, executionOptions, requestedXPath, pathNodeToInclude), GetDocumentationForAnnotated(owner, executionOptions, itemElement), xsiRequired
                    ));
            }
            else
            {
                // A ref element takes its type from the declaration it points to, found by the
                // ref's local name through the definition-based lookup overload.
                if (itemElement.RefName != null &&
                    !itemElement.RefName.IsEmpty)
                {
                    if (GetXmlSchemaObjectByNamedComplexType(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, itemElement.RefName.Name) is { } xmlSchemaObject)
                    {
                        // The ref resolved to another element declaration, so that declaration's
                        // own type decides the outcome.
                        if (xmlSchemaObject is XmlSchemaElement element)
                        {
                            if (element.SchemaType is XmlSchemaComplexType schemaType2)
                            {
                                GetFieldsForComplexType(owner, executionOptions, sqlExecutionStep, xmlSchema, result, xmlObjectDefinition, defaultNamespacePrefix, requestedTableName, requestedXPath, elementName, schemaType2, pathNodeToInclude, ref idCounter);

                                return;
                            }

                            // A referenced element with a type name is either expanded as a
                            // complex type or, if no such type is found, mapped as a simple column
                            // below.
                            if (element.SchemaTypeName != null &&
                                !element.SchemaTypeName.IsEmpty)
                            {
                                // Types in the XML Schema namespace are built-ins, so they skip
                                // the named-type lookup and go straight to the simple-column path.
                                if (element.SchemaTypeName.Namespace != "http://www.w3.org/2001/XMLSchema") {
                                    if (GetXmlSchemaObjectByNamedType(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, element.SchemaTypeName.Name) is { } refElement) {
                                        // Only a found complex type that has a particle is
                                        // expanded. A found type without a particle, or one that
                                        // is not complex, is reported as unhandled; when the
                                        // lookup finds nothing, control falls through to the
                                        // simple mapping instead.
                                        if (refElement is XmlSchemaComplexType refComplexType && refComplexType.Particle != null) {
                                            GetFieldsForComplexType(owner, executionOptions, sqlExecutionStep, xmlSchema, result, xmlObjectDefinition, defaultNamespacePrefix, requestedTableName, requestedXPath, elementName, refComplexType, pathNodeToInclude, ref idCounter);

                                            return;
                                        } else {
                                            DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Category 1: Unhandled type in '{0}' for item element {1}", xmlObjectDefinition.Topic, itemElement), "itgenxml154", LoggingLevel.Debug, null, null, null, null, null, Name, xmlObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), null, DataContainerAlias);

                                            throw new DraritixSystemException(owner, executionOptions, "itgenxml031",
                                                $"Need to implement category 1: {xmlObjectDefinition.Topic}/{requestedXPath}/{elementName} -> {itemElement}"
                                                );
                                        }
                                    }
                                }

                                // Data type, facets and documentation are read from the referenced
                                // declaration, while the column name still comes from elementName
                                // and the path of the referring element.
                                ReflectXsiDataType(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, element, out var dataType2, out var xmlDataType2, out _, out var xsiMaxLength2, out var xsiDecimalSize2, out var xsiDecimalNumDigits2, out var xsiRequired2);

                                var attributeName2 = GetNameWithElementVersusAttribute(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, elementName, pathNodeToInclude, requestedXPath, XmlTypeCode.Element);

                                AddToResult(owner, executionOptions,
                                    result,
                                    new(owner, executionOptions, idCounter++, attributeName2, dataType2, xmlDataType2,
                                        pathNodeToInclude, XmlTypeCode.Element, xsiMaxLength2, xsiDecimalSize2, xsiDecimalNumDigits2, GetLabelSingularForName(owner, executionOptions, requestedXPath, pathNodeToInclude),
                                        GetDocumentationForAnnotated(owner, executionOptions, element), xsiRequired2
                                    ));
                            }
                            else
                            {
                                // The referenced element has neither an inline complex type nor a
                                // type name, which this branch cannot map.
                                DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Category 3: Unhandled type in '{0}' for item element {1}", xmlObjectDefinition.Topic, itemElement), "itgenxml155", LoggingLevel.Debug, null, null, null, null, null, Name, xmlObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), null, DataContainerAlias);

                                throw new DraritixSystemException(owner, executionOptions, "itgenxml032", $"Need to implement category 13: {xmlObjectDefinition.Topic}/{requestedXPath}/{elementName} -> {itemElement}");
                            }
                        }
                        else
                        {
                            // The ref named a complex type directly rather than an element, so it
                            // is expanded the same way.
                            if (xmlSchemaObject is XmlSchemaComplexType schemaType2)
                            {
                                GetFieldsForComplexType(owner, executionOptions, sqlExecutionStep, xmlSchema, result, xmlObjectDefinition, defaultNamespacePrefix, requestedTableName, requestedXPath, elementName, schemaType2, pathNodeToInclude, ref idCounter);

                                return;
                            }

                            // The ref resolved to some other kind of schema object, which is
                            // reported as unhandled.
                            DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Category 4: Unhandled type in '{0}' for item element {1}", xmlObjectDefinition.Topic, itemElement), "itgenxml156", LoggingLevel.Debug, null, null, null, null, null, Name, xmlObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), null, DataContainerAlias);

                            throw new DraritixSystemException(owner, executionOptions, "itgenxml033", $"Need to implement category 4: {xmlObjectDefinition.Topic}/{requestedXPath}/{elementName} -> {itemElement}");
                        }
                    }
                    else
                    {
                        // A ref that resolves to nothing is an error here, whereas an unresolved
                        // own name further down just adds nothing.
                        DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Category 11: Unhandled type in '{0}' for item element {1}", xmlObjectDefinition.Topic, itemElement), "itgenxml157", LoggingLevel.Debug, null, null, null, null, null, Name, xmlObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), null, DataContainerAlias);

                        throw new DraritixSystemException(owner, executionOptions, "itgenxml034",
                            $"Need to implement category 11: {xmlObjectDefinition.Topic}/{requestedXPath}/{elementName} -> {itemElement}"
                            );
                    }
                }
                else
                {
                    #region Case: SchemaType is direct defined simple type.

                    // With no type name and no ref, an inline type must be simple, because inline
                    // complex types were already handled at the top.
                    if (itemElement.SchemaType != null)
                    {
                        if (itemElement.SchemaType is XmlSchemaSimpleType simpleType)
                        {
                            // Facets and documentation are read from the inline simple type, not
                            // the element, so annotations placed only on the element are not
                            // picked up here.
                            ReflectXsiDataType(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, simpleType, out var dataType, out var xmlDataType, out _, out var xsiMaxLength, out var xsiDecimalSize, out var xsiDecimalNumDigits, out var xsiRequired);

                            var attributeName = GetNameWithElementVersusAttribute(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, elementName, pathNodeToInclude, requestedXPath, XmlTypeCode.Element);

                            AddToResult(owner, executionOptions,
                                result,
                                new(owner, executionOptions, idCounter++, attributeName,
                                    dataType, xmlDataType, pathNodeToInclude, XmlTypeCode.Element, xsiMaxLength, xsiDecimalSize, xsiDecimalNumDigits,
                                    GetLabelSingularForName(owner, executionOptions, requestedXPath, pathNodeToInclude), GetDocumentationForAnnotated(owner, executionOptions, simpleType), xsiRequired
                                ));
                            // The return keeps the name-based lookup below from also running for
                            // this element.
                            return;
                        }

                        // Only an inline type that is neither complex nor simple reaches this
                        // point.
                        DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Category 12: Unhandled type in '{0}' for item element {1}", xmlObjectDefinition.Topic, itemElement), "itgenxml158", LoggingLevel.Debug, null, null, null, null, null, Name, xmlObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), null, DataContainerAlias);

                        throw new DraritixSystemException(owner, executionOptions, "itgenxml035", 
                            $"Need to implement category 12: {xmlObjectDefinition.Topic}/{requestedXPath}/{elementName} -> {itemElement}"
                            );
                    }

                    #endregion
                    
                    // Last resort: the element's own local name is looked up. A null result leaves
                    // the method without adding a column or reporting anything.
                    if (GetXmlSchemaObjectByNamedComplexType(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, itemElement.Name) is { } xmlSchemaObject)
                    {
                        if (xmlSchemaObject is XmlSchemaElement element)
                        {
                            // From here the handling mirrors the ref branch, applied to the object
                            // found under the element's own name.
                            if (element.SchemaType is XmlSchemaComplexType schemaType2)
                            {
                                GetFieldsForComplexType(owner, executionOptions, sqlExecutionStep, xmlSchema, result, xmlObjectDefinition, defaultNamespacePrefix, requestedTableName, requestedXPath, elementName, schemaType2, pathNodeToInclude, ref idCounter);

                                return;
                            }

                            if (element.SchemaTypeName != null &&
                                !element.SchemaTypeName.IsEmpty)
                            {
                                // Unlike the ref branch, the type name is passed to the lookup
                                // whatever its namespace. A null result falls through to the
                                // simple column below.
                                if (GetXmlSchemaObjectByNamedType(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, element.SchemaTypeName.Name) is { } refElement) {
                                    // As in the ref branch, only a found complex type with a
                                    // particle is expanded; any other found type is reported as
                                    // unhandled.
                                    if (refElement is XmlSchemaComplexType refComplexType && refComplexType.Particle != null) {
                                        GetFieldsForComplexType(owner, executionOptions, sqlExecutionStep, xmlSchema, result, xmlObjectDefinition, defaultNamespacePrefix, requestedTableName, requestedXPath, elementName, refComplexType, pathNodeToInclude, ref idCounter);

                                        return;
                                    } else {
                                        DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Category 1: Unhandled type in '{0}' for item element {1}", xmlObjectDefinition.Topic, itemElement), "itgenxml159", LoggingLevel.Debug, null, null, null, null, null, Name, xmlObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), null, DataContainerAlias);

                                        throw new DraritixSystemException(owner, executionOptions, "itgenxml036",
                                            $"Need to implement category 1: {xmlObjectDefinition.Topic}/{requestedXPath}/{elementName} -> {itemElement}"
                                            );
                                    }
                                }

                                // Data type and documentation come from the found declaration,
                                // while the column name still comes from elementName and the
                                // current path.
                                ReflectXsiDataType(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, element, out var dataType2, out var xmlDataType2, out _, out var xsiMaxLength2, out var xsiDecimalSize2, out var xsiDecimalNumDigits2, out var xsiRequired2);

                                var attributeName2 = GetNameWithElementVersusAttribute(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, elementName, pathNodeToInclude, requestedXPath, XmlTypeCode.Element);

                                AddToResult(owner, executionOptions,
                                    result,
                                    new(owner, executionOptions, idCounter++, attributeName2, dataType2, xmlDataType2, pathNodeToInclude,
                                        XmlTypeCode.Element, xsiMaxLength2, xsiDecimalSize2, xsiDecimalNumDigits2, GetLabelSingularForName(owner, executionOptions, requestedXPath, pathNodeToInclude), GetDocumentationForAnnotated(owner, executionOptions, element), xsiRequired2
                                    ));
                            }
                            else
                            {
                                // An untyped declaration found by name is only traced as a
                                // warning, with the source line number, and no column is added.
                                // The ref branch throws for the same shape.
                                DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Category 3: Unhandled type in '{0}' for item element {1}. No type defined on element on line {2:N0}.", xmlObjectDefinition.Topic, itemElement, itemElement.LineNumber), "itgenxml160", LoggingLevel.Warning, null, null, null, null, null, Name, xmlObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), null, DataContainerAlias);
                            }

                            // All paths for a found element declaration end here, so the
                            // complex-type check below never sees an element.
                            return;
                        }

                        // The element's name matched a complex type, which is expanded with the
                        // caller's elementName.
                        if (xmlSchemaObject is XmlSchemaComplexType complexType)
                        {
                            GetFieldsForComplexType(owner, executionOptions, sqlExecutionStep, xmlSchema, result, xmlObjectDefinition, defaultNamespacePrefix, requestedTableName, requestedXPath, elementName, complexType, pathNodeToInclude, ref idCounter);

                            return;
                        }

                        // The found object is neither an element nor a complex type, which is
                        // reported as unhandled and thrown.
                        DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Category 2: Unhandled type in '{0}' for item element {1}", xmlObjectDefinition.Topic, itemElement), "itgenxml161", LoggingLevel.Debug, null, null, null, null, null, Name, xmlObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), null, DataContainerAlias);

                        throw new DraritixSystemException(owner, executionOptions, "itgenxml037", $"Need to implement category 2: {xmlObjectDefinition.Topic}/{requestedXPath}/{elementName} -> {itemElement}");
                    }

                }
            }
        }
    }
}
