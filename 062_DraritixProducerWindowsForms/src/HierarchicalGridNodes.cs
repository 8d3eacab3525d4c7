using System.Collections.Generic;
using System.Linq;

using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// A node of a document's hierarchy of entities: the entity (its fields), the fields that identify its rows, its key
    /// and caption, the kind of document component that shows it, and the nodes below it.
    /// </summary>
    public interface IHierarchicalGridNode
    {
        EntityFieldCollection Meta { get; }

        IList<EntityField> KeyFields { get; }

        string Key { get; }

        string Caption { get; }

        string ComponentKind { get; }

        IHierarchicalGridNode ParentNode { get; }

        IList<IHierarchicalGridNode> ChildNodes { get; }
    }

    /// <summary>
    /// A node of the entities of collection type C and entity type E.
    /// </summary>
    public interface IHierarchicalGridNode<C, E> : IHierarchicalGridNode
    {
    }

    /// <summary>
    /// A node of the hierarchy, as the document manager appends it.
    /// </summary>
    public class HierarchicalGridNode<C, E> : IHierarchicalGridNode<C, E>
    {
        public HierarchicalGridNode(IHierarchicalGridNode parentNode, EntityFieldCollection meta, IList<EntityField> keyFields, string key, string caption, string componentKind)
        {
            ParentNode = parentNode;
            Meta = meta;
            KeyFields = keyFields;
            Key = key;
            Caption = caption;
            ComponentKind = componentKind;
            ChildNodes = new List<IHierarchicalGridNode>();
            parentNode?.ChildNodes.Add(this);
        }

        public EntityFieldCollection Meta { get; }

        public IList<EntityField> KeyFields { get; }

        public string Key { get; }

        public string Caption { get; }

        public string ComponentKind { get; }

        public IHierarchicalGridNode ParentNode { get; }

        public IList<IHierarchicalGridNode> ChildNodes { get; }
    }

    /// <summary>
    /// An entity shown at the top of a document: its fields, the fields that identify its rows, its key, its caption and
    /// the kind of component that shows it.
    /// </summary>
    public class HierarchicalManagerBaseEntityInput
    {
        public HierarchicalManagerBaseEntityInput(EntityFieldCollection meta, IList<EntityField> keyFields, string key, string caption, string componentKind)
        {
            Meta = meta;
            KeyFields = keyFields;
            Key = key;
            Caption = caption;
            ComponentKind = componentKind;
        }

        public EntityFieldCollection Meta { get; }

        public IList<EntityField> KeyFields { get; }

        public string Key { get; }

        public string Caption { get; }

        public string ComponentKind { get; }
    }

    /// <summary>
    /// An entity shown below another one, through the relation that joins them.
    /// </summary>
    public class HierarchicalManagerRelatedEntityInput
    {
        public HierarchicalManagerRelatedEntityInput(EntityFieldCollection meta, EntityRelation relation)
        {
            Meta = meta;
            Relation = relation;
        }

        public EntityFieldCollection Meta { get; }

        public EntityRelation Relation { get; }
    }

    /// <summary>
    /// An entity that is not shown below another one: through the given relation, or through any relation when it is null.
    /// </summary>
    public class HierarchicalManagerExcludedRelatedEntityInput : HierarchicalManagerRelatedEntityInput
    {
        public HierarchicalManagerExcludedRelatedEntityInput(EntityFieldCollection meta, EntityRelation relation)
            : base(meta, relation)
        {
        }
    }

    /// <summary>
    /// The document manager's hierarchy of entities: the nodes that a document appends below its root.
    /// </summary>
    public static class HierarchicalDocumentManagerExtensions
    {
        /// <summary>
        /// Appends a node for each base entity below the parent node; returns the new nodes, in the order of the inputs.
        /// </summary>
        public static IList<IHierarchicalGridNode<C, E>> AppendBaseEntityNodes<C, E>(this IDocumentManager documentManager, IHierarchicalGridNode<C, E> parentNode, IEnumerable<HierarchicalManagerBaseEntityInput> inputs)
        {
            return inputs
                .Select(input => (IHierarchicalGridNode<C, E>)new HierarchicalGridNode<C, E>(parentNode, input.Meta, input.KeyFields, input.Key, input.Caption, input.ComponentKind))
                .ToList();
        }

        /// <summary>
        /// Appends a node for each related entity below the node, leaving out the excluded ones; returns the new nodes.
        /// </summary>
        public static IList<IHierarchicalGridNode> AppendRelatedEntityNodes(this IDocumentManager documentManager, IHierarchicalGridNode node, IEnumerable<HierarchicalManagerRelatedEntityInput> relatedEntities, IEnumerable<HierarchicalManagerExcludedRelatedEntityInput> excludedRelatedEntities)
        {
            var excluded = excludedRelatedEntities.ToList();

            return relatedEntities
                .Where(related => !excluded.Any(exclusion => exclusion.Meta == related.Meta && (exclusion.Relation == null || exclusion.Relation == related.Relation)))
                .Select(related => (IHierarchicalGridNode)new HierarchicalGridNode<object, object>(node, related.Meta, related.Meta.PkFields, related.Meta.TableName, related.Meta.LabelPlural, node.ComponentKind))
                .ToList();
        }
    }
}
