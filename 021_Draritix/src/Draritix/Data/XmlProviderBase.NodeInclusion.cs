/*
 * Decides whether the XML reader should descend into a schema element and its subtree for one
 * object definition. The single method runs an ordered chain of checks where the first match
 * decides. Missing inputs, or paths outside the definition's base XPath, are rejected. The base
 * itself and the requested XPath are accepted. Two IsXmlPathToBeDescended checks may then veto the
 * path. Elements with MaxOccurs of 1 are accepted, while repeating ones pass only when they lead
 * toward the definition's own XPath or an accepted multi-occurrence path.
 */
using System;
using System.Collections.Concurrent;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Schema;

using Draritix.Basics;

namespace Draritix.Data
{
  public abstract partial class XmlProviderBase : GenericConnectionDataProvider
  {
    /// <summary>
    /// Returns true to descend and false to skip the node with all its children. The order of the
    /// checks matters, because an earlier accept skips every later veto, including the
    /// IsXmlPathToBeDescended checks and the occurrence test.
    /// </summary>
    public virtual bool IsNodeAndChildrenToBeIncluded(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlObjectDefinition xmlObjectDefinition, XmlSchemaParticle itemElement, string requestedXPath, string pathNodeToInclude)
    {
      if (itemElement == null)
      {
        if (EXTENSIVE_LOG)
        {
          DraritixTrace.WriteLine(owner, executionOptions, "Do not navigate down '" + pathNodeToInclude + "' since element is null.", "itgenxml145", LoggingLevel.Debug, null, null, null, null, null, Name, xmlObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), null, DataContainerAlias, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, false, null, null);
        }

        return false;
      }

      if (string.IsNullOrEmpty(requestedXPath))
      {
        if (EXTENSIVE_LOG)
        {
          DraritixTrace.WriteLine(owner, executionOptions, "Do not navigate down '" + pathNodeToInclude + "' since requested XPath is null.", "itgenxml146", LoggingLevel.Debug, null, null, null, null, null, Name, xmlObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), null, DataContainerAlias, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, false, null, null);
        }

        return false;
      }

      if (string.IsNullOrEmpty(pathNodeToInclude))
      {
        if (EXTENSIVE_LOG)
        {
          DraritixTrace.WriteLine(owner, executionOptions, "Do not navigate down '" + pathNodeToInclude + "' since it is null.", "itgenxml147", LoggingLevel.Debug, null, null, null, null, null, Name, xmlObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), null, DataContainerAlias, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, false, null, null);
        }

        return false;
      }

      // The trailing slash keeps the prefix test on whole segments. With a base of "/r", the path
      // "/r/x" passes, but "/rx/y" fails because it does not start with "/r/".
      var baseXPathWithSlash = xmlObjectDefinition.BaseXPath + "/";

      if (!pathNodeToInclude.StartsWith(baseXPathWithSlash))
      {
        if (EXTENSIVE_LOG)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Do not navigate down '{pathNodeToInclude}' since it does not start with '{baseXPathWithSlash}'.", "itgenxml148", LoggingLevel.Debug, null, null, null, null, null, Name, xmlObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), null, DataContainerAlias, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, false, null, null);
        }

        return false;
      }

      // Only the exact string base plus slash matches here; the plain base "/r" without the slash
      // was already rejected by the prefix test.
      if (pathNodeToInclude == baseXPathWithSlash)
      {
        if (EXTENSIVE_LOG)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Do navigate down '{pathNodeToInclude}' since it equals object definition base XPath '{baseXPathWithSlash}'.", "itgenxml149", LoggingLevel.Debug, null, null, null, null, null, Name, xmlObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), null, DataContainerAlias, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, false, null, null);
        }

        return true;
      }

      // The requested node itself is always entered, whatever its MaxOccurs, once it lies under
      // the base.
      if (pathNodeToInclude == requestedXPath)
      {
        if (EXTENSIVE_LOG)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Do navigate down '{pathNodeToInclude}' since it equals '{requestedXPath}'.", "itgenxml150", LoggingLevel.Debug, null, null, null, null, null, Name, xmlObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), null, DataContainerAlias, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, false, null, null);
        }

        return true;
      }

      // The path must pass IsXmlPathToBeDescended twice, first keyed by the definition's full
      // qualified name and then by its table name. A false from either one rejects the node, and
      // this method logs nothing of its own for that case.
      var fullQualifiedName = xmlObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

      if (!IsXmlPathToBeDescended(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, fullQualifiedName, pathNodeToInclude, null, null))
      {
        return false;
      }

      // The same variable is reused so the second check runs under the bare table name.
      fullQualifiedName = xmlObjectDefinition.TableName;

      if (!IsXmlPathToBeDescended(owner, executionOptions, sqlExecutionStep, xmlObjectDefinition, fullQualifiedName, pathNodeToInclude, null, null))
      {
        return false;
      }

      // MaxOccurs is a decimal, so only exactly 1 takes this branch. Values such as 0, 2 or
      // unbounded fall through to the multi-occurrence tests.
      if (itemElement.MaxOccurs == 1)
      {
        if (EXTENSIVE_LOG)
        {
          DraritixTrace.WriteLine(owner, executionOptions, "Do navigate down '" + pathNodeToInclude + "' since it has one occurrence.", "itgenxml151", LoggingLevel.Debug, null, null, null, null, null, Name, xmlObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), null, DataContainerAlias, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, false, null, null);
        }

        return true;
      }

      // Include since it can be a path to a subelement.
      if ((xmlObjectDefinition.BaseXPath + xmlObjectDefinition.XPath + "/").StartsWith(pathNodeToInclude))
      {
        // For example, with BaseXPath "/r" and XPath "/o/i", the target is "/r/o/i/". The node
        // "/r/o" is accepted here even if it repeats, and no log line is written.
        return true;
      }

      // An entry with a null RequestedTableName applies to every table, and entries with empty
      // paths are ignored. The node is accepted when an entry's path begins with it, which is a
      // plain string prefix and not limited to segments.
      if (AcceptedPathsWithMultipleOccurrences.Where(
             d => (d.RequestedTableName == null || d.RequestedTableName == xmlObjectDefinition.TableName)
                  && !string.IsNullOrEmpty(d.Path)
                  && d.Path.StartsWith(pathNodeToInclude))
           .Any())
      {
        if (EXTENSIVE_LOG)
        {
          DraritixTrace.WriteLine(owner, executionOptions, "Do navigate down '" + pathNodeToInclude + "' since it is allowed to have multiple occurrences.", "itgenxml152", LoggingLevel.Debug, null, null, null, null, null, Name, xmlObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), null, DataContainerAlias, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, false, null, null);
        }

        return true;
      }

      if (EXTENSIVE_LOG)
      {
        DraritixTrace.WriteLine(owner, executionOptions, "Do not navigate down '" + pathNodeToInclude + "' since it has multiple occurrences.", "itgenxml153", LoggingLevel.Debug, null, null, null, null, null, Name, xmlObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), null, DataContainerAlias, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, false, null, null);
      }

      // Any other element with MaxOccurs other than 1 is skipped.
      return false;
    }
  }
}
