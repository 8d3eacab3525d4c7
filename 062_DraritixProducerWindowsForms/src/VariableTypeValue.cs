/*
 * Pairs a variable name with an optional type name and value, both null unless given, and provides
 * a list type to hold such entries.
 */
using System;
using System.Collections.Generic;

namespace Draritix.Producer.Windows.Forms
{
    public class VariableTypeValue
    {
        public VariableTypeValue()
        {
        }

        public VariableTypeValue(
            string variable, 
            string type = null,
            object value = null)
        {
            Variable = variable;
            Type = type;
            Value = value;
        }

        public string Variable { get; set; }
        public string Type { get; set; }
        public object Value { get; set; }
    }

    public class VariableTypeValueList : List<VariableTypeValue>
    {
        public VariableTypeValueList()
        {
        }
    }
}
