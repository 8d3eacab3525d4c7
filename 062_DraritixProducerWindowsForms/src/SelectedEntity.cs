/*
 * Holds the code, name and label of one entity as three read-write string properties. The type is
 * marked serializable.
 */
using System;

namespace Draritix.Producer.Windows.Forms
{
    [Serializable]
    public class SelectedEntity
    {
        private string entityCode;
        private string entityName;
        private string entityLabel;

        /// <summary>
        /// With this constructor all three fields stay null until their properties are set.
        /// </summary>
        public SelectedEntity()
        {
        }

        /// <summary>
        /// The values are stored as given, and null is accepted.
        /// </summary>
        public SelectedEntity(string entityCode, string entityName, string entityLabel)
        {
            this.entityCode = entityCode; 
            this.entityName = entityName; 
            this.entityLabel = entityLabel;
        }

        public string EntityCode
        {
            get { return entityCode; }
            set { entityCode = value; }
        }

        public string EntityName
        {
            get { return entityName; }
            set { entityName = value; }
        }

        public string EntityLabel
        {
            get { return entityLabel; }
            set { entityLabel = value; }
        }
    }
}
