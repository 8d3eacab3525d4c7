/*
 * Describes one object by full SQL name, label and type, as a node in a tree whose children sit in
 * Nodes.
 */
using System.Collections.Generic;

namespace Draritix.Producer.Web.Models
{
    public class ObjectMetadataModel
    {
        public ObjectMetadataModel(string fulLSqlName, string label, string objectType)
        {
            FullSqlName = fulLSqlName;
            Label       = label;
            ObjectType  = objectType;
        }

        public string FullSqlName { get; set; }
        public string ObjectType { get; set; }
        public string Label { get; set; }
        public string ToolTipText { get; internal set; }

        /// <summary>
        /// Starts empty and cannot be replaced from outside, so callers add children to this list
        /// instead of assigning a new one.
        /// </summary>
        public List<ObjectMetadataModel> Nodes { get; private set; } = new List<ObjectMetadataModel>();
    }

}
