// ParserHelperBase's members that its own code and the template parser (icn_documentParser) call and no file of 054
// holds, written from their callers: the walk that numbers a template document's nodes into the tree the foreach blocks
// are copied in (ProcessTemplateNodeRecursive: each node keyed by its number in document order, each text node also
// mapped from every position of its text in the template's plain text, which is what the parser's positions count), the
// tree written back as XML (Print), and the variables of one row of a foreach block's query (SetValuesOfVariables).
using System.Collections.Generic;
using System.Security;
using System.Text;
using System.Xml;
using Draritix.Data;

namespace Draritix.Producer.Composition
{
  public abstract partial class ParserHelperBase
  {
    private void ProcessTemplateNodeRecursive(ref int baseMasterId, ref int prefixSequenceId, ref int postfixSequenceId, XmlNode node, Tree<Identification, NodeElement> parentNode, Dictionary<int, Tree<Identification, NodeElement>> tagPositions, StringBuilder processedBuilder)
    {
      int depth = parentNode.Value == null ? 0 : parentNode.Value.NodeDepth + 1;

      foreach (XmlNode child in node.ChildNodes)
      {
        int masterId = baseMasterId++;
        bool isText = child is XmlText || child is XmlCDataSection || child is XmlWhitespace || child is XmlSignificantWhitespace;

        NodeElement element = isText
          ? new NodeElement(child.Value, processedBuilder.Length, child, depth, masterId)
          : new NodeElement(child, depth, masterId);

        Tree<Identification, NodeElement> tree = parentNode.Add(new Identification(masterId), element);

        if (isText)
        {
          for (int position = 0; position < child.Value.Length; position++)
          {
            tagPositions[processedBuilder.Length + position] = tree;
          }

          processedBuilder.Append(child.Value);
        }
        else if (child.HasChildNodes)
        {
          ProcessTemplateNodeRecursive(ref baseMasterId, ref prefixSequenceId, ref postfixSequenceId, child, tree, tagPositions, processedBuilder);
        }
      }
    }

    private void Print(Tree<Identification, NodeElement> treeElement, StringBuilder result)
    {
      foreach (KeyValuePair<Identification, Tree<Identification, NodeElement>> child in treeElement)
      {
        NodeElement element = child.Value.Value;

        switch (element?.NodeType)
        {
          case null:
            Print(child.Value, result);
            break;
          case XmlNodeType.Element:
            result.Append('<').Append(element.NodeName);
            foreach (NodeAttribute attribute in element.NodeAttributes)
            {
              result.Append(' ').Append(attribute.Key).Append("=\"").Append(SecurityElement.Escape(attribute.Value)).Append('"');
            }

            if (child.Value.Count == 0)
            {
              result.Append("/>");
            }
            else
            {
              result.Append('>');
              Print(child.Value, result);
              result.Append("</").Append(element.NodeName).Append('>');
            }

            break;
          case XmlNodeType.CDATA:
            result.Append("<![CDATA[").Append(element.Text).Append("]]>");
            break;
          case XmlNodeType.Text:
          case XmlNodeType.Whitespace:
          case XmlNodeType.SignificantWhitespace:
            result.Append(SecurityElement.Escape(element.Text));
            break;
          case XmlNodeType.XmlDeclaration:
          case XmlNodeType.ProcessingInstruction:
            result.Append("<?").Append(element.NodeName).Append(' ').Append(element.NodeValue).Append("?>");
            break;
          case XmlNodeType.Comment:
            result.Append("<!--").Append(element.NodeValue).Append("-->");
            break;
        }
      }
    }

    /// <summary>
    /// The columns of the row of a foreach block's query as variables of the block (blockId, which the block's query
    /// gives), with the previous and the next row's values.
    /// </summary>
    public void SetValuesOfVariables(long? blockId, ResultSet list, int rowIndex)
    {
      ISparseArray row = list.Result[rowIndex];
      ISparseArray previousRow = rowIndex > 0 ? list.Result[rowIndex - 1] : null;
      ISparseArray nextRow = rowIndex + 1 < list.Result.Count ? list.Result[rowIndex + 1] : null;

      for (int column = 0; column < list.FieldCount; column++)
      {
        SetValueOfVariable(blockId, list.Fields[column].Name, row[column], previousRow?[column], nextRow?[column]);
      }
    }
  }
}
