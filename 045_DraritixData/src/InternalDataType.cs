using System;

namespace Draritix.Data {
    /// <summary>
    /// Data types understood internally by Unified Data Access. 
    /// </summary>
    public static class InternalDataType {
        /// <summary>
        /// Oracle VARCHAR2 type.
        /// Oracle restricts (e.g. platform dependent) <code>VARCHAR2</code> to variable length strings up to 2000 bytes.
        /// It is not needed to explicitly provide this length. Input strings will be truncated to this length prior to
        /// passing values as parameters. The limit near 2000 bytes is platform dependent. For more information, see <code>http://docs.oracle.com/cd/E16655_01/win.121/e17732/featUsingParams.htm#ODPNT258</code>.
        /// </summary>
        public const String varchar2 = "varchar2";
        /// <summary>
        /// Oracle number type.
        /// </summary>
        public const String number = "number";
        /// <summary>
        /// Oracle DATETIME type.
        /// </summary>
        public const String datetime = "datetime";
        /// <summary>
        /// Oracle DATE type.
        /// </summary>
        public const String date = "date";
        /// <summary>
        /// Oracle TIME type.
        /// </summary>
        public const String time = "time";
        /// <summary>
        /// Oracle CHAR type.
        /// </summary>
        public const String _char = "char";
        /// <summary>
        /// Oracle BFILE type.
        /// </summary>
        public const String bfile = "bfile";
        /// <summary>
        /// Oracle CLOB type.
        /// </summary>
        public const String clob = "clob";
        /// <summary>
        /// Oracle BLOB type.
        /// </summary>
        public const String blob = "blob";
        /// <summary>
        /// Oracle RAW type.
        /// </summary>
        public const String raw = "raw";
        /// <summary>
        /// Oracle XML type.
        /// </summary>
        public const String xmltype = "xmltype";
    }
}
