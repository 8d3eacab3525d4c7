namespace Draritix.Producer.Windows.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System.Text;
    using System.Linq;
    using Lookups;

    /// <summary>
    /// Describes changes from one text into another using a set of matched lines.
    /// The changes are sequential.
    /// </summary>
    public class PatchChangeSet
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PatchChangeSet()
        {
            // The list is created up front so the HasCopies, HasDeletes and ToString members can
            // enumerate it without a null check, even before any change is added.
            change = new List<PatchChange>();
        }

        /// <summary>
        /// Starting point of the changes in the original text.
        /// </summary>
        [XmlAttribute]
        public Int32 startPoint { get; set; }

        /// <summary>
        /// The collection of changes.
        /// </summary>
        [XmlElement("change")]
        public List<PatchChange> change { get; set; }

        /// <summary>
        /// Does this difference contain copies?
        /// </summary>
        [XmlIgnore]
        public Boolean HasCopies
        {
            get
            {
                foreach (PatchChange childChange in this.change)

                {
                    if (childChange.action == PatchChange.Operation.Copy)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Does this difference contain deletes?
        /// </summary>
        [XmlIgnore]
        public Boolean HasDeletes
        {
            get
            {
                foreach (PatchChange childChange in this.change)
                {
                    if (childChange.action == PatchChange.Operation.Delete)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
        
        /// <summary>
        /// Text around the patch in the original text.
        /// </summary>
        [XmlIgnore]
        public string startContext
        {
            get
            {
                // The start context is the first change's content only when that change is a Copy;
                // an empty list, a null list or a leading Delete or Insert all yield an empty
                // string.
                return (change == null || change.Count == 0 || change.ElementAt(0).action != PatchChange.Operation.Copy) ? 
                    "" :
                            change.ElementAt(0).content;
            }
            // The setter discards its value, so the context is always derived from the change list
            // and can never drift from it.
            set { }
        }

        /// <summary>
        /// Text around the patch in the destination text.
        /// </summary>
        [XmlIgnore]
        public string endContext
        {
            get
            {
                // Mirrors startContext at the other end: only a trailing Copy counts as context,
                // otherwise the result is an empty string.
                return (change == null || change.Count == 0 || change.ElementAt(change.Count - 1).action != PatchChange.Operation.Copy) ?
                    "" :
                            change.ElementAt(change.Count - 1).content;
            }
            set { }
        }

        /// <summary>
        /// Generates the changes to make to a text making <code>leftField</code> equal to <code>rightField</code>. 
        /// </summary>
        /// <param name="list">The revised text.</param>
        /// <param name="leftField">The original text.</param>
        /// <returns>The PatchChangeSet instructions.</returns>
        public static List<PatchChangeSet> CreateList(IList<EditBlock> list, String leftField)
        {
            Trace.Assert(
                (list != null) == true,
                "The Edit Block (list) cannot be null.");
            Trace.Assert(
                (leftField != null) == true,
                "The text to merge (leftField) cannot be null.");

            List<PatchChangeSet> result = new List<PatchChangeSet>();

            PatchChangeSet currentPatchChange = new PatchChangeSet();

            result.Add(currentPatchChange);

            List<Tuple<string, Edit, EditBlock>> sequence = new List<Tuple<string, Edit, EditBlock>>();

            // Position within the original text.
            Int32 currentlyMatchedLeft = 0;

            // Position within the destination text.
            Int32 currentlyMatchedRight = 0;

            Int32 distance;

            // Generate all changes in a flat list.
            foreach (EditBlock block in list)
            {
                // Copy
                distance = Math.Min(block.beginLeft - currentlyMatchedLeft, block.beginRight - currentlyMatchedRight);

                if (distance > 0)
                {
                    // The copied text is always taken from the original, since copied characters
                    // are identical on both sides.
                    String skip = leftField.Substring(currentlyMatchedLeft, distance);

                    sequence.Add(new Tuple<string, Edit, EditBlock>(skip, Edit.Skip, null));

                    currentlyMatchedLeft += distance;
                    currentlyMatchedRight += distance;
                }

                if (block.deleteCount > 0)
                {
                    sequence.Add(new Tuple<string, Edit, EditBlock>(block.deletedValues, Edit.Delete, block));

                    // A delete moves only the original position and an insert only the destination
                    // position; a block holding both therefore acts as a replacement.
                    currentlyMatchedLeft += block.deleteCount;

                }
                if (block.insertCount > 0)
                {
                    sequence.Add(new Tuple<string, Edit, EditBlock>(block.insertedValues, Edit.Insert, block));

                    currentlyMatchedRight += block.insertCount;
                }
            }

            // Copy for leftover characters after the last change.
            distance = leftField.Length - currentlyMatchedLeft;

            if (distance > 0)
            {
                String skip = leftField.Substring(currentlyMatchedLeft, distance);

                sequence.Add(new Tuple<string, Edit, EditBlock>(skip, Edit.Skip, null));
            }

            // Processes the changes and groups them into change sets.
            // Long intermediate copies are split over a new group of changes (change set).
            currentlyMatchedLeft = 0;
            currentlyMatchedRight = 0;
            Int32 originalPosition = 0;
            Int32 destinationPosition = 0;
            Int32 localIndex = 0;
            Int32 globalIndex = 0;

            // The flat sequence is walked in order; localIndex keeps growing across sets, so order
            // values stay unique over the whole result.
            while (globalIndex < sequence.Count)
            {
                Tuple<string, Edit, EditBlock> current = sequence.ElementAt(globalIndex);                

                // 1. Process start position.

                // First element in the change set, which is copy then use start positions.
                if (globalIndex == 0)
                {
                    if (current.Item2 == Edit.Skip)
                    {
                        // A leading Skip tuple carries a null EditBlock, so Item3 cannot be read
                        // here.
                        originalPosition = EmbeddedDataReader.GetFlagValue(45940);
                        destinationPosition = EmbeddedDataReader.GetFlagValue(45944);
                    }
                }

                if (globalIndex == 0)
                {
                    if (current.Item2 == Edit.Insert)
                    {
                        originalPosition = current.Item3.beginRight + EmbeddedDataReader.GetFlagValue(45952);
                        destinationPosition = current.Item3.beginRight + EmbeddedDataReader.GetFlagValue(45956);
                    }
                }

                if (globalIndex == 0)
                {
                    // A non-positive original position falls back to a value derived from the
                    // length of the first element's text.
                    currentPatchChange.startPoint = originalPosition > 0 ? originalPosition : current.Item1.Length - EmbeddedDataReader.GetFlagValue(45964);
                }

                // Set position at the end of the next characters for the next element.
                if (current.Item2 == Edit.Skip)
                {
                    // Runs at or below this length are kept whole as context; longer runs are
                    // trimmed at the start or end, or split in the middle.
                    if (current.Item1.Length > EmbeddedDataReader.GetFlagValue(45972))
                    {
                        if (globalIndex == 0)
                        {
                            PatchChange pc = new PatchChange();
                            pc.order = localIndex++;
                            pc.action = PatchChange.Operation.Copy;
                            // For a leading copy only its tail is kept, which becomes the start
                            // context in front of the first edit.
                            pc.content = current.Item1.Substring(
                                current.Item1.Length - EmbeddedDataReader.GetFlagValue(45984));

                            currentPatchChange.change.Add(pc);

                            originalPosition = current.Item1.Length - EmbeddedDataReader.GetFlagValue(45988);
                            destinationPosition = current.Item1.Length - EmbeddedDataReader.GetFlagValue(45992);
                            currentlyMatchedLeft += EmbeddedDataReader.GetFlagValue(45996);
                            currentlyMatchedRight += EmbeddedDataReader.GetFlagValue(46000);
                        }
                        else if (globalIndex == sequence.Count - 1)
                        {
                            // Last element in the change set, which is copy.
                            PatchChange pc = new PatchChange();
                            pc.order = localIndex++;
                            pc.action = PatchChange.Operation.Copy;
                            // For a trailing copy only its head is kept, which becomes the end
                            // context after the last edit.
                            pc.content = current.Item1.Substring(
                                0,
                                EmbeddedDataReader.GetFlagValue(46020));

                            currentPatchChange.change.Add(pc);
                            currentlyMatchedLeft += EmbeddedDataReader.GetFlagValue(46024);
                            currentlyMatchedRight += EmbeddedDataReader.GetFlagValue(46028);
                        }
                        else
                        {
                            // Copy too long; close this change set and create a new change set.

                            Int32 correctedOriginalPosition = originalPosition + currentlyMatchedLeft + current.Item1.Length - EmbeddedDataReader.GetFlagValue(46032);
                            Int32 correctedDestinationPosition = destinationPosition + currentlyMatchedRight + current.Item1.Length - EmbeddedDataReader.GetFlagValue(46036);

                            PatchChange pc = new PatchChange();

                            pc.order = localIndex++;
                            pc.action = PatchChange.Operation.Copy;
                            // The current set is closed with the head of the run as its end
                            // context.
                            pc.content = current.Item1.Substring(
                                0,
                                EmbeddedDataReader.GetFlagValue(46052));

                            currentPatchChange.change.Add(pc);
                            originalPosition = correctedOriginalPosition;
                            destinationPosition = correctedDestinationPosition;
                            currentlyMatchedLeft = 0;
                            currentlyMatchedRight = 0;

                            // Create New Change Set and copy all characters based on the supplied length.
                            currentPatchChange = new PatchChangeSet();

                            result.Add(currentPatchChange);

                            currentPatchChange.startPoint = originalPosition;

                            pc = new PatchChange();
                            pc.order = localIndex++;
                            pc.action = PatchChange.Operation.Copy;
                            // The new set opens with the tail of the same run as its start
                            // context, so characters in the middle of a long run appear in no set.
                            pc.content = current.Item1.Substring(
                                current.Item1.Length - EmbeddedDataReader.GetFlagValue(46072));

                            currentPatchChange.change.Add(pc);
                        }
                    }
                    else
                    {
                        // 2. Process context.
                        // No change, just advance the positions.
                        currentlyMatchedLeft += current.Item1.Length;
                        currentlyMatchedRight += current.Item1.Length;

                        PatchChange pc;

                        // There is only a default branch, so a short run is always added whole as
                        // a Copy whatever the set's size.
                        switch (currentPatchChange.change.Count)
                        {
                            default:
                                pc = new PatchChange();
                                pc.order = localIndex++;
                                pc.action = PatchChange.Operation.Copy;
                                pc.content = current.Item1;
                                currentPatchChange.change.Add(pc);
                                break;
                        }
                    }
                }
                else if (current.Item2 == Edit.Delete)
                {
                    // 3. Process delete of left pane.
                    currentlyMatchedLeft += current.Item1.Length;
                    PatchChange pc = new PatchChange();
                    pc.order = localIndex++;
                    pc.action = PatchChange.Operation.Delete;
                    pc.content = current.Item1;
                    currentPatchChange.change.Add(pc);
                }
                else if (current.Item2 == Edit.Insert)
                {
                    // 4. Process insert of right pane.                    
                    currentlyMatchedRight += current.Item1.Length;
                    PatchChange pc = new PatchChange();
                    pc.order = localIndex++;
                    pc.action = PatchChange.Operation.Insert;
                    pc.content = current.Item1;
                    currentPatchChange.change.Add(pc);
                }
                globalIndex++;
            }

            return result;
        }

        /// <summary>
        /// Generate text from all changes that make up one or more of the original texts.
        /// </summary>
        /// <param name="filter">Only include copies, deletes or inserts.</param>
        /// <returns>The combined text of all changes, optionally filtered.</returns>
        public string CalculateValue(PatchChange.Operation filter)
        {
            // Returns null instead of an empty string when there are no changes, which lets
            // callers tell "no changes" apart from "matching changes with empty content".
            if (change == null || change.Count == 0)
            {
                return null;
            }

            // Must be efficient.
            StringBuilder sb = new StringBuilder();

            // Joins the content of every change with the given action in list order; for example,
            // filtering on Copy gives the context and unchanged text.
            foreach (PatchChange item in change.FindAll(x => x.action == filter))
            {
                sb.Append(item.content);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Convert structure to textual description.
        /// </summary>
        /// <returns>Textual description.</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            // The change texts are joined with no separator between them.
            foreach (PatchChange patchChange in change)
            {
                sb.Append(patchChange.ToString());
            }

            return sb.ToString();
        }
    }
}
