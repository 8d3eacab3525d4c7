/*
 * Holds what is needed to map one source table: its name, a list of required field names and a
 * list of MappingRule objects, each of which produces the value for one target column.
 */
using System.Collections.Generic;
using Draritix.Basics;

namespace Draritix.Data
{
    public class Mapping
    {
        private string _sourceTableName;
        /// <summary>
        /// Both lists start empty rather than null, so callers can add to them at once; the setters
        /// below replace them without any check, null included.
        /// </summary>
        private List<string> _requiredFields = new List<string>();
        private List<MappingRule> _rules = new List<MappingRule>();

        public Mapping(string sourceTableName)
        {
            SourceTableName = sourceTableName;
        }

        public string SourceTableName
        {
            get { return _sourceTableName; }
            set { _sourceTableName = value; }
        }

        public List<string> RequiredFields
        {
            get { return _requiredFields; }
            set { _requiredFields = value; }
        }

        public List<MappingRule> Rules
        {
            get { return _rules; }
            set { _rules = value; }
        }
    }
}
