using System;
using System.Xml.Serialization;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Class which describes an expression object.
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "ExpressionObject")]
    public class ExpressionObject
    {
        private string objectNameEscaped     ;
        private string objectFields ;
        private string objectFilter;
        private string objectSorting;
        private string defaultVisibleColumns ;

        /// <summary>
        /// Initializer.
        /// </summary>
        public ExpressionObject()
        {
        }

        /// <summary>
        /// Initializer.
        /// </summary>
        public ExpressionObject(
            string objectNameEscaped
          , string objectFields
          , string objectFilter = null
          , string objectSorting = null
          , string defaultVisibleColumns = null
          )
        {
            this.ObjectNameEscaped          = objectNameEscaped;
            this.ObjectFields      = objectFields;
            this.ObjectFilters     = objectFilter;
            this.ObjectSorting     = objectSorting;
            this.DefaultVisibleColumns  = defaultVisibleColumns;
        }

        /// <summary>
        /// Name of the data object for the expression.
        /// </summary>
        [XmlElement("ObjectName")]
        public String ObjectNameEscaped
        {
            get
            {
                return objectNameEscaped;
            }

            set
            {
                this.objectNameEscaped = value;
            }
        }

        /// <summary>
        /// List of requested fields for the expression.
        /// </summary>
        [XmlElement("ObjectFields")]
        public String ObjectFields
        {
            get
            {
                return objectFields;
            }

            set
            {
                this.objectFields = value;
            }
        }

        /// <summary>
        /// List of filters for the expression.
        /// </summary>
        [XmlElement("ObjectFilters")]
        public String ObjectFilters
        {
            get
            {
                return objectFilter;
            }

            set
            {
                this.objectFilter = value;
            }
        }

        /// <summary>
        /// Sorting directions for the expression.
        /// </summary>
        [XmlElement("ObjectSorting")]
        public String ObjectSorting
        {
            get
            {
                return objectSorting;
            }

            set
            {
                this.objectSorting = value;
            }
        }

        /// <summary>
        /// Columns which are visible by default.
        /// </summary>
        [XmlElement("DefaultVisibleColumns")]
        public String DefaultVisibleColumns
        {
            get
            {
                return defaultVisibleColumns;
            }

            set
            {
                this.defaultVisibleColumns = value;
            }
        }
    }
}
