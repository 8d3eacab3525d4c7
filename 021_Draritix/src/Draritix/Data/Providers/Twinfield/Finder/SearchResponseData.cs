/*
 * Maps the tabular part of a finder search result: a row count, the column names, and the rows as
 * a jagged array of strings. Nothing here ties the width of a row to the number of columns, or the
 * row count to the number of rows.
 */
using System.Xml.Serialization;

namespace Draritix.Data.Providers.Twinfield.Finder
{
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.twinfield.com/", AnonymousType=true)]
    public class SearchResponseData
    {
        /// <summary>
        /// An int, so an absent element leaves 0, and text that is not a whole number makes
        /// deserialization fail.
        /// </summary>
        private int totalRowsField;

        private string[] columnsField;
        
        private string[][] itemsField;

        public int TotalRows
        {
            get
            {
                return this.totalRowsField;
            }
            set
            {
                this.totalRowsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public string[] Columns
        {
            get
            {
                return this.columnsField;
            }
            set
            {
                this.columnsField = value;
            }
        }
        
        /// <summary>
        /// The first attribute names each row element ArrayOfString; the second, at nesting level
        /// 1, leaves each value inside a row under the default item name for strings. An empty
        /// Items element gives an empty outer array, while an absent one leaves null.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("ArrayOfString", IsNullable=false)]
        [System.Xml.Serialization.XmlArrayItemAttribute(NestingLevel=1, IsNullable=false)]
        public string[][] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }
    }    
}
