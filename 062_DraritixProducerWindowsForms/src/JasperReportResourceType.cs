/*
 * Kinds of report text that can hold a resource: a parameter description, a text field expression
 * or plain text.
 */
namespace Draritix.Producer.Windows.Forms
{
  public enum JasperReportResourceType
  {
    ParameterDescription,
    TextFieldExpression,
    Text
  }
}
