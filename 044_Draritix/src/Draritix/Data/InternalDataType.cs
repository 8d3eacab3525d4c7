/*
 * Holds constant data type names as strings; being const, they can serve as case labels when code
 * switches on a type name.
 */
using System;


using Draritix.Data;

namespace Draritix.Data
{
    public static class InternalDataType
    {
        public const String varchar2 = "varchar2";
        public const String number = "number";
        public const String datetime = "datetime";
        public const String date = "date";
        public const String time = "time";
        /// <summary>
        /// The underscore keeps the identifier clear of the C# keyword char, while the stored value
        /// stays plain "char".
        /// </summary>
        public const String _char = "char";
        public const String bfile = "bfile";
        public const String clob = "clob";
        public const String blob = "blob";
        public const String raw = "raw";
        public const String xmltype = "xmltype";
    }
}
