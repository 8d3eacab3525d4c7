/*
 * A string-keyed dictionary of EntityRelation objects that adds no members of its own.
 */
using System.Collections.Generic;

namespace Draritix.Data
{
    public class RelationCollection : Dictionary<string, EntityRelation>
    {
        public RelationCollection()
        {
        }

    }
}
