/*
 * Builds an XML-serializable patch that describes how a tree of compared entities differs between
 * two versions. PatchSaveFormat.Create fills a PatchHeader from the root's first child, walks the
 * tree to add one PatchEntityInformation per edited node, then prunes entries that carry no field
 * change. Each PatchEntityInformation names its entity through a PatchEntity holding NK-field
 * PatchIdentifier values. For inserts and updates it also records PatchFieldChange items, each
 * holding change sets of ordered insert and delete steps. All classes keep public parameterless
 * constructors and read-write properties, with XmlSerializer attributes shaping element and
 * attribute names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Diagnostics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    public class PatchSaveFormat
    {
        private List<EventHandler> handlers;

        /// <summary>
        /// Starts body as an empty list so GeneratePatchFromEntity can append to it right away;
        /// XmlSerializer also needs this public parameterless constructor.
        /// </summary>
        public PatchSaveFormat()
        {
            body = new List<PatchEntityInformation>();
            handlers = new List<EventHandler>();
        }

        public PatchHeader header { get; set; }
        /// <summary>
        /// Entries appear in the order of the tree walk, so a node's own entry comes before the
        /// entries of its differing children.
        /// </summary>
        public List<PatchEntityInformation> body { get; set; }

        /// <summary>
        /// The order of steps matters: the header is built first, the body is then filled, and
        /// ClearBody runs last so that its pruning sees every generated entry.
        /// </summary>
        public static PatchSaveFormat Create(Model.TreeNode tnode, string comment)
        {
            Trace.Assert(tnode != null, "tnode != null");

            PatchSaveFormat file = new PatchSaveFormat();
            file.header = new PatchHeader(tnode, comment);
            file.GeneratePatchFromEntity(tnode);
            file.ClearBody();

            return file;
        }

        /// <summary>
        /// Adds at most one entry for this node, then recurses only into children flagged
        /// HasDifference, so a child that is not flagged is skipped along with everything below it.
        /// </summary>
        private void GeneratePatchFromEntity(Model.TreeNode tnode)
        {
            Trace.Assert(tnode != null, "tnode != null");

            if (tnode.NodeEdit != null)
            {
                var temp       = default(PatchEntityInformation);
                // A node counts as a deletion only when all three hold: an Original exists, the
                // Actual is gone, and the edit is marked Edit.Delete. If the Actual is gone but
                // the edit is not marked Delete, the node falls through to the update branch.
                var isDeletion =
                    null                     != tnode.NodeEdit.Original 
                    && null                  == tnode.NodeEdit.Actual 
                    && Edit.Delete == tnode.NodeEdit.Change;

                if (isDeletion)
                {
                    // A delete entry carries only the identifier of the removed entity and an
                    // empty fieldchange list; ClearBody leaves Delete entries alone, so it
                    // survives pruning.
                    temp = new PatchEntityInformation
                    {
                        identifier = new PatchEntity(tnode.NodeEdit.Original), 
                        action     = PatchEntityInformation.EntityOperation.Delete
                    };
                }
                else if (null != tnode.NodeEdit.Original)
                {
                    // An update names its entity by the Original, so the identifier holds the key
                    // values from before the change.
                    temp = new PatchEntityInformation(
                        tnode.NodeEdit
                        , 
                        PatchEntityInformation.EntityOperation.Update
                        , tnode.NodeEdit.Original);
                }
                else
                {
                    // An insert has no Original, so the entity is identified from the Actual
                    // values.
                    temp = new PatchEntityInformation(
                        tnode.NodeEdit
                        , 
                        PatchEntityInformation.EntityOperation.Insert
                        , tnode.NodeEdit.Actual);
                }

                body.Add(temp);
            }

            foreach (var childTnode in tnode.Children)
            {
                if (childTnode.HasDifference)
                {
                    GeneratePatchFromEntity(childTnode);
                }
            }
        }

        /// <summary>
        /// Removes every non-Delete entry that ends up with no real change. Empty change sets are
        /// dropped first, then field changes left with none, then entries left with no field
        /// changes.
        /// </summary>
        private void ClearBody()
        {
            // Removals are gathered in separate lists and applied after each loop, because
            // removing from a List while a foreach walks it throws InvalidOperationException.
            var deleteItem = new List<PatchEntityInformation>();
            foreach (var item in body)
            {
                if (item.action != PatchEntityInformation.EntityOperation.Delete)
                {
                    if (item.fieldchange != null)
                    {
                        var deleteFieldChange = new List<PatchFieldChange>();
                        foreach (var fieldChange in item.fieldchange)
                        {
                            if (fieldChange.changeset != null)
                            {
                                var deleteChangeSets = new List<PatchChangeSet>();
                                foreach (var changeset in fieldChange.changeset)
                                {
                                    if (changeset.change.Count == 0)
                                    {
                                        deleteChangeSets.Add(changeset);
                                    }
                                }
                                foreach (var changeSet in deleteChangeSets)
                                {
                                    fieldChange.changeset.Remove(changeSet);
                                }
                                // A field change whose change sets were all empty becomes empty
                                // too, and is queued for removal.
                                if (fieldChange.changeset.Count == 0)
                                {
                                    deleteFieldChange.Add(fieldChange);
                                }
                            }
                            else
                            {
                                // A null changeset list is treated the same as an empty one.
                                deleteFieldChange.Add(fieldChange);
                            }
                        }
                        foreach (var deleteItem1 in deleteFieldChange)
                        {
                            item.fieldchange.Remove(deleteItem1);
                        }
                        // For example, an update whose only differing field was a Text field with
                        // no change set added ends here with zero field changes, and is dropped.
                        if (item.fieldchange.Count == 0)
                        {
                            deleteItem.Add(item);
                        }
                    }
                    else
                    {
                        // A non-Delete entry with a null fieldchange list is also dropped.
                        deleteItem.Add(item);
                    }
                }
            }

            foreach (var item in deleteItem)
            {
                body.Remove(item);
            }
        }

    }

    public class PatchHeader
    {
        /// <summary>
        /// Parameterless constructor used by XmlSerializer when reading a patch back.
        /// </summary>
        public PatchHeader()
        { }
        /// <summary>
        /// Describes the compared pair through the tree's first child only: oldEntity comes from
        /// its Original and newEntity from its Actual.
        /// </summary>
        public PatchHeader(Model.TreeNode tnode, string comment)
        {
            Trace.Assert(tnode != null, "tnode != null");

            oldEntity = new PatchEntity();
            newEntity = new PatchEntity();
            this.comment = comment;

            if (tnode.Children[0] != null)
            {
                if (tnode.Children[0].NodeEdit != null)
                {
                    if (tnode.Children[0].NodeEdit.Original != null)
                    {
                        // When a side or its Factory is missing, that PatchEntity keeps an empty
                        // identifier list and a null entityType.
                        if (tnode.Children[0].NodeEdit.Original.Factory != null)
                        {
                            oldEntity.identifier = PatchIdentifier.CreateIdentifier(tnode.Children[0].NodeEdit.Original);
                            oldEntity.entityType = tnode.Children[0].NodeEdit.Original.Factory.EntityFields.TableName;
                            // When the node has no left point in time, pointInTime stays null, and
                            // ShouldSerializepointInTime then leaves it out of the XML.
                            if (tnode.Children[0].PointInTimeLeft.HasValue)
                            {
                                oldEntity.pointInTime = tnode.Children[0].PointInTimeLeft;
                            }
                        }
                    }
                    if (tnode.Children[0].NodeEdit.Actual != null)
                    {
                        if (tnode.Children[0].NodeEdit.Actual.Factory != null)
                        {
                            newEntity.identifier = PatchIdentifier.CreateIdentifier(tnode.Children[0].NodeEdit.Actual);
                            newEntity.entityType = tnode.Children[0].NodeEdit.Actual.Factory.EntityFields.TableName;
                            if (tnode.Children[0].PointInTimeRight.HasValue)
                            {
                                newEntity.pointInTime = tnode.Children[0].PointInTimeRight;
                            }
                        }
                    }
                }
            }
        }

        public PatchEntity oldEntity { get; set; }
        public PatchEntity newEntity { get; set; }
        public string      comment   { get; set; }
    }

    public class PatchIdentifier
    {
        public PatchIdentifier()
        { }
        public PatchIdentifier(string fieldname, string content)
        {
            this.fieldname = fieldname;
            this.content = content;
        }

        public string fieldname { get; set; }
        public string content { get; set; }

        /// <summary>
        /// Returns one identifier per NK field of the entity's factory, holding the field name and
        /// the field value's ToString. The apn_code field is skipped. An entity whose NK fields are
        /// all skipped yields an empty list.
        /// </summary>
        public static List<PatchIdentifier> CreateIdentifier(IEntity entity)
        {
            Trace.Assert(entity != null, "entity != null");
            var identifiers = new List<PatchIdentifier>();
            foreach (var field in entity.Factory.EntityFields.NK)
            {
                // Object.Equals on two strings compares their contents, so the skip matches by
                // field name rather than by reference.
                if (!Object.Equals(field.FieldName,  Producer.Data.FenladexApplicationsVFields.Current.apn_code))
                    identifiers.Add(new PatchIdentifier(field.FieldName, entity.GetField(field).ToString()));
            }

            return identifiers;
        }
    }

    public class PatchEntity
    {
        public PatchEntity()
        {
            identifier = new List<PatchIdentifier>();
        }

        /// <summary>
        /// Chains to the parameterless constructor, then replaces its empty identifier list with
        /// the one built from the entity.
        /// </summary>
        public PatchEntity(IEntity entity)
            : this()
        {
            Trace.Assert(entity != null, "entity != null");

            this.entity = entity;

            identifier = PatchIdentifier.CreateIdentifier(entity);

            entityType = entity.Factory.EntityFields.TableName;
        }

        [XmlElement("identifier")]
        public List<PatchIdentifier> identifier { get; set; }

        public string entityType { get; set; }
        public DateTime? pointInTime { get; set; }

        /// <summary>
        /// The live entity is kept out of the XML; IsPatchable in PatchEntityInformation reads it
        /// to find the entity's NK fields.
        /// </summary>
        [XmlIgnore]
        public IEntity entity { get; set; }

        public void AddIdentifier(string fieldname, string content)
        {
            Trace.Assert(!String.IsNullOrEmpty(fieldname), "!String.IsNullOrEmpty(fieldname)");
            Trace.Assert(!String.IsNullOrEmpty(content), "!String.IsNullOrEmpty(content)");

            identifier.Add(new PatchIdentifier(fieldname, content));
        }

        /// <summary>
        /// XmlSerializer calls ShouldSerialize plus the property name, so the pointInTime element
        /// is written only when it has a value.
        /// </summary>
        public bool ShouldSerializepointInTime()
        {
            return pointInTime.HasValue;
        }

    }


    public class PatchEntityInformation
    {
        public PatchEntityInformation()
        {
            fieldchange = new List<PatchFieldChange>();
        }

        /// <summary>
        /// Builds one PatchFieldChange for each non-NK cell whose value differs between Original
        /// and Actual. Text values get a character-level change set, and other types get a delete
        /// of the old value followed by an insert of the new one.
        /// </summary>
        public PatchEntityInformation(Model.BusinessEdit editblock, EntityOperation action, IEntity entity)
            : this()
        {
            Trace.Assert(editblock != null, "editblock != null");
            Trace.Assert(entity != null, "entity != null");

            this.action = action;            
            // Must be set before the loop, because IsPatchable reads identifier.entity.
            identifier = new PatchEntity(entity);

            foreach (var cell in editblock.CellDefinitions.Values)
            {
                var ef = cell.EntityField;
                if (!IsPatchable(ef))
                    continue;

                // With && binding tighter than ||, this passes when only the Actual exists, when
                // only the Original exists, or when both exist and their field values differ by
                // Object.Equals.
                if (editblock.Original == null && editblock.Actual != null ||
                    (editblock.Original != null && editblock.Actual == null || !object.Equals(editblock.Original.GetField(ef), editblock.Actual.GetField(ef))))
                {
                    var temp = new PatchFieldChange();
                    fieldchange.Add(temp);
                    temp.fieldname = ef.FieldName;

                    switch (ef.FieldType)
                    {
                        case "Text":
                            {
                                // A missing entity or a null value both become "", so text fields
                                // are always compared as strings.
                                string original = "";
                                if (editblock.Original != null && editblock.Original.GetField(ef) != null)
                                {
                                    original = editblock.Original.GetField(ef).ToString();
                                }
                                string actual = "";
                                if ((editblock.Actual != null) && editblock.Actual.GetField(ef) != null)
                                {
                                    actual = editblock.Actual.GetField(ef).ToString();
                                }

                                // When both sides are empty, no change set is added, and ClearBody
                                // later removes this field change.
                                if (!string.IsNullOrEmpty(original) || !string.IsNullOrEmpty(actual))
                                {
                                    var diffResult = UtilityBase.Current.Difference(original, actual);
                                    // A diff with several edits is turned into change sets
                                    // positioned against the original text. With exactly one edit,
                                    // only the two empty-side cases below add a change set;
                                    // otherwise the field change stays empty and is pruned.
                                    if (diffResult.edits.Count > 1)
                                    {
                                        temp.changeset = PatchChangeSet.CreateList(diffResult.edits, original);
                                    }
                                    else if (string.IsNullOrEmpty(original))
                                    {
                                        // add on empty field.
                                        var pc = new PatchChange();
                                        // For example, original "" and actual "abc" yield one set
                                        // at startPoint 0 holding Insert "abc" with order 1.
                                        pc.action = PatchChange.Operation.Insert;
                                        pc.order = 1;
                                        pc.content = actual;
                                        var pcs = new PatchChangeSet();
                                        temp.changeset.Add(pcs);
                                        pcs.startPoint = 0;
                                        pcs.change.Add(pc);
                                    }
                                    else if (string.IsNullOrEmpty(actual))
                                    {
                                        // delete on empty field.
                                        var pc = new PatchChange();
                                        // The mirror case: the whole original text is deleted from
                                        // startPoint 0.
                                        pc.action = PatchChange.Operation.Delete;
                                        pc.order = 1;
                                        pc.content = original;
                                        var pcs = new PatchChangeSet();
                                        temp.changeset.Add(pcs);
                                        pcs.startPoint = 0;
                                        pcs.change.Add(pc);
                                    }
                                }
                                break;
                            }
                        default:
                            {
                                // Non-text values are replaced whole in one change set at
                                // startPoint 0.
                                if (editblock.Original != null && editblock.Original.GetField(ef) != null || editblock.Actual != null && editblock.Actual.GetField(ef) != null)
                                {
                                    // The order counter runs across both steps. For example, old 5
                                    // and new 7 give Delete "5" with order 1 and Insert "7" with
                                    // order 2, while a value that exists only on the new side
                                    // gives Insert with order 1.
                                    int order = 1;
                                    var changeset = new PatchChangeSet();
                                    temp.changeset.Add(changeset);
                                    changeset.startPoint = 0;
                                    if (editblock.Original != null)
                                    {
                                        if (editblock.Original.GetField(ef) != null)
                                        {
                                            var ocition = new PatchChange();
                                            ocition.action = PatchChange.Operation.Delete;
                                            ocition.order = order++;
                                            ocition.content = editblock.Original.GetField(ef).ToString();
                                            changeset.change.Add(ocition);
                                        }
                                    }
                                    if (editblock.Actual != null)
                                    {
                                        if (editblock.Actual.GetField(ef) != null)
                                        {
                                            var acition = new PatchChange();
                                            acition.action = PatchChange.Operation.Insert;
                                            acition.order = order++;
                                            acition.content = editblock.Actual.GetField(ef).ToString();
                                            changeset.change.Add(acition);
                                        }
                                    }
                                }
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true for fields outside the NK set, so key fields never appear as field changes;
        /// they are already carried by the identifier.
        /// </summary>
        private bool                   IsPatchable(EntityField ef)
        {
            return (identifier.entity.Factory.EntityFields.NK.Contains(ef) ? 1 : 0) == 0;
        }

        /// <summary>
        /// The element is named entity-identifier so it does not clash with the identifier elements
        /// inside PatchEntity.
        /// </summary>
        [XmlElement("entity-identifier")]
        public PatchEntity identifier { get; set; }
        public EntityOperation action { get; set; }

        [XmlElement("fieldchange")]
        public List<PatchFieldChange> fieldchange { get; set; }

        /// <summary>
        /// XmlSerializer writes these values by name, so reordering the members does not change the
        /// XML output.
        /// </summary>
        public enum EntityOperation
        {
            Delete,
            Insert,
            Update
        }
    }

    /// <summary>
    /// Holds the change sets for one named field; the list starts empty so that builders can add to
    /// it directly.
    /// </summary>
    public class PatchFieldChange
    {
        public PatchFieldChange()
        {
            changeset = new List<PatchChangeSet>();
        }

        [XmlAttribute]
        public string fieldname { get; set; }

        /// <summary>
        /// With XmlElement on the list, each change set is written as a repeated changeset element
        /// with no wrapping element.
        /// </summary>
        [XmlElement("changeset")]
        public List<PatchChangeSet> changeset { get; set; }

        /// <summary>
        /// Excluded from the XML; true as soon as any change set reports copies, and false for an
        /// empty list.
        /// </summary>
        [XmlIgnore]
        public bool HasCopies
        {
            get
            {
                foreach (var item in this.changeset)
                {
                    if (item.HasCopies)
                        return true;
                }
                return false;
            }
        }
        
        /// <summary>
        /// Excluded from the XML; true as soon as any change set reports deletes, and false for an
        /// empty list.
        /// </summary>
        [XmlIgnore]
        public bool HasDeletes
        {
            get
            {
                foreach (var item in this.changeset)
                {
                    if (item.HasDeletes)
                        return true;
                }
                return false;
            }
        }
    }

}
