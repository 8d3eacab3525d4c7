/*
 * Holds a relation's factory, its fields and a label, and renders them as one line of text. Values
 * are set only through the three-argument constructor.
 */
using System;

namespace Draritix.Data
{
    public class RelationAtrribute
    {
        public RelationAtrribute()
        {
        }

        public RelationAtrribute(IFactory factory, EntityField[] fields, string label)
        {
            Factory = factory;
            Fields = fields;
            Label = label;
        }

        public IFactory Factory { get; private set; }

        public EntityField[] Fields { get; private set; }

        public String Label { get; private set; }

        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();
            // Table name comes first, then the label. For example, table Orders, label Customer
            // and fields A and B give Orders.Customer.A,B followed by a double quote.
            sb.AppendFormat("{1}.{0}.", Label, Factory.EntityFields.TableName);

            if (Fields != null && Fields.Length > 0)
            {
                bool first = true;

                foreach (EntityField field in Fields)
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        sb.Append(',');
                    }

                    sb.Append(field);
                }
            }
            else
            {
                // A null or zero-length field array prints as <empty> instead of a field list.
                sb.Append("<empty>");
            }

            sb.Append("\"");

            return sb.ToString();
        }
    }
}
