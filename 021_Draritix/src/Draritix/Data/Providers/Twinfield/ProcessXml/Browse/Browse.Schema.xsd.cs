/*
 * Formats a browse column as text: the field name alone, or, when a singular label is set, the
 * field name followed by label, id and filter operator.
 */
using System;
using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.ProcessXml.Browse;

/// <remarks/>
[XmlType(AnonymousType=true)]
public partial class browseColumnsColumn {

    /// <remarks/>
    public override string ToString()
    {
        System.Text.StringBuilder strB = new System.Text.StringBuilder(80);

        strB.Append(FieldName);

        // With a label set, the result has the form "FieldName - LabelSingular@Id (filter:
        // FilterOperator)"; otherwise only the field name is returned.
        if (!String.IsNullOrEmpty(LabelSingular))
        {
            strB.Append(" - ");
            strB.Append(LabelSingular);
            strB.Append("@");
            strB.Append(Id);
            strB.Append(" (filter: ");
            strB.Append(FilterOperator);
            strB.Append(")");
        }
        return strB.ToString();
    }
}
