using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;
using Draritix.Producer.Data;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// A class that is responsible for loading upgrade patches.
    /// The project value is used to determine which base project to load the pathes into.
    /// </summary>
    public class PatchLoader
    {
        #region PatchError
        /// <summary>
        /// Describes an error that occurred while patching.
        /// </summary>
        public class PatchError
        {
            public Draritix.Data.IEntity entity;
            public Draritix.Data.IFactory factory;
            public string patchtext;
            public string errortext;
            public ErrorType errorType;
            public string index;

            /// <summary>
            /// Patch error constructor
            /// </summary>
            /// <param name="entity">Entity that is being upgraded</param>
            /// <param name="factory">Factory that created entity</param>
            /// <param name="patchtext">The text in the patch</param>
            /// <param name="errortext">The text explaining the error</param>
            public PatchError(Draritix.Data.IEntity entity, Draritix.Data.IFactory factory, string patchtext, string errortext)
            {
                // errorType is not assigned here, so it keeps the default 0, EntityAlreadyExists.
                // index stays null until SetIndex.
                this.entity = entity;
                this.factory = factory;
                this.patchtext = patchtext;
                this.errortext = errortext;
            }

            /// <summary>
            /// Constructor for errors relating to entities
            /// </summary>
            /// <param name="identityString">PK of the entity that failed to find its match</param>
            /// <param name="errorType">The error type. A patch text is only composed for EntityAlreadyExists.</param>
            public PatchError(string identityString, ErrorType errorType)
            {
                this.index = identityString;
                this.errorType = errorType;
                // errortext is the enum member name, such as "FieldNotEmpty".
                this.errortext = errorType.ToString();

                StringBuilder patchtextTemp = new StringBuilder();

                switch (errorType)
                {
                    case ErrorType.EntityAlreadyExists:
                        patchtextTemp.AppendLine("Could not find the entity ");
                        patchtextTemp.AppendLine(string.Concat("with the primary key: ", Environment.NewLine, identityString));
                        break;
                    default:
                        break;
                }

                this.patchtext = patchtextTemp.ToString();
            }

            /// <summary>
            /// A patcherror constructor for entity errors
            /// Accepts the type of error and the two strings it needs to determine the error
            /// </summary>
            /// <param name="errorType">The type of error - currently only supports FieldDifferenceTooHigh</param>
            /// <param name="text1">First error-text - the pattern searched for</param>
            /// <param name="text2">Second error-text - the value found</param>
            public PatchError(Draritix.Data.IEntity entity, ErrorType errorType, string text1, string text2, string prepatchValue)
            {
                this.entity = entity;
                this.errorType = errorType;
                this.errortext = errorType.ToString();

                StringBuilder patchtextTemp = new StringBuilder();

                switch (errorType)
                {
                    case ErrorType.FieldDifferenceTooHigh:
                        patchtextTemp.AppendLine("Found the pattern difference from the current value to the acceptable max was too high");
                        patchtextTemp.AppendLine(string.Concat("The position searched was: ", Environment.NewLine, text1));
                        patchtextTemp.AppendLine(string.Concat("This is what the patch is supposed to match: ", Environment.NewLine, text2));
                        patchtextTemp.AppendLine(string.Concat("This is the current value of the field: ", Environment.NewLine, prepatchValue));
                        break;
                    default:
                        break;
                }

                this.patchtext = patchtextTemp.ToString();
            }

            /// <summary>
            /// A patcherror constructor for field errors
            /// </summary>
            /// <param name="errorType">The type of error - currently only supports FieldNotEmpty and FieldPatternNotFound</param>
            /// <param name="text1">The error text</param>
            /// <param name="prepatchValue">The value prior to patching</param>
            public PatchError(Draritix.Data.IEntity entity, ErrorType errorType, string text1, string prepatchValue)
            {
                this.entity = entity;
                this.errorType = errorType;
                this.errortext = errorType.ToString();

                StringBuilder patchtextTemp = new StringBuilder();

                switch (errorType)
                {
                    case ErrorType.FieldNotEmpty:
                        patchtextTemp.AppendLine("The expected value is not empty");
                        patchtextTemp.AppendLine(string.Concat("The expected value: ", Environment.NewLine, text1));
                        patchtextTemp.AppendLine(string.Concat("The actual value: ", Environment.NewLine, prepatchValue));
                        break;
                    case ErrorType.FieldPatternNotFound:
                        // The pattern is framed by marker lines, and the full prepatch value
                        // follows directly after the closing marker line.
                        string[] errorStringArray = { "Could not find the pattern/text in the file\r\nThe text given is below this: \r\n<<<<<<<<<<<<<<<\r\n", text1, Environment.NewLine, ">>>>>>>>>>>>>>>", Environment.NewLine };
                        patchtextTemp.Append(string.Concat(errorStringArray));
                        patchtextTemp.Append(prepatchValue);
                        break;
                    default:
                        break;
                }

                this.patchtext = patchtextTemp.ToString();
            }

            /// <summary>
            /// Sets the index of a PatchError if it doesn't have one.
            /// </summary>
            /// <param name="index"></param>
            public void SetIndex(string index)
            {
                this.index = index;
            }

            /// <summary>
            /// An enum that expresses the various errors from patches.
            /// </summary>
            public enum ErrorType
            {
                EntityAlreadyExists = 0,
                EntityNotFound = 1,
                FieldDifferenceTooHigh = 2,
                FieldPatternNotFound = 3,
                FieldNotEmpty = 4
            }
        }
        #endregion

        #region PatchMatcher
        /// <summary>
        /// The tuning fields are static and writable, so changing one affects every PatchLoader.
        /// </summary>
        private class PatchMatcher
        {
            /// <summary>
            /// Scores run from 0.0 (exact, at loc) upward, and bitap rejects anything above this
            /// value.
            /// </summary>
            public static float Match_Threshold = 0.5f;
            public static int Match_Distance = 0;
            /// <summary>
            /// The largest ratio of edit count to pattern length that PatchValue accepts.
            /// </summary>
            public static float Patch_DeleteThreshold = 0.5f;

            /// <summary>
            /// Locate the best instance of 'pattern' in 'text' near 'loc'.
            /// Returns -1 if no match found.
            /// </summary>
            /// <param name="text">The text to search.</param>
            /// <param name="pattern">The pattern to search for.</param>
            /// <param name="loc">The location to search around.</param>
            /// <returns>Best match index or -1.</returns>
            public static int match(string text, string pattern, int loc)
            {
                Trace.Assert(text != null, "Text must not be null.");
                Trace.Assert(pattern != null, "Pattern must not be null.");

                // set boundaries on loc. Within confines of (0, text.Length)
                loc = Math.Max(0, Math.Min(loc, text.Length));


                // The equality test runs before the empty-text test, so an empty pattern on empty
                // text returns 0. A non-empty text with an empty pattern always takes the exact
                // branch at loc, so match_bitap never receives an empty pattern.
                if (text.Equals(pattern))
                {
                    // Shortcut (potentially not guaranteed by the subsequent tests).
                    return 0;
                }
                else if (text.Length == 0)
                {
                    // Nothing to match.
                    return -1;
                }
                else if (loc + pattern.Length <= text.Length
                    && text.Substring(loc, pattern.Length).Equals(pattern))
                {
                    // Perfect match at the perfect spot! (Includes case of null pattern)
                    return loc;
                }
                else
                {
                    // Do a fuzzy compare.
                    return match_bitap(text, pattern, loc);
                }
            }

            /// <summary>
            /// Locate the best instance of 'pattern' in 'text' near 'loc' using the
            /// Bitap algorithm.  Returns -1 if no match found.
            /// </summary>
            /// <param name="text">The text to search.</param>
            /// <param name="pattern">The pattern to search for.</param>
            /// <param name="loc">The location to search around.</param>
            /// <returns>Best match index or -1.</returns>
            protected static int match_bitap(String text, String pattern, int loc)
            {
                Trace.Assert(text != null, "Text must not be null.");
                Trace.Assert(pattern != null, "Pattern must not be null.");

                // Initialise the alphabet.
                Dictionary<char, int> s = match_alphabet(pattern);

                // Highest score beyond which we give up.
                double score_threshold = Match_Threshold;

                // Is there a nearby exact match? (speedup)
                int best_loc = text.IndexOf(pattern, loc, StringComparison.Ordinal);
                // An exact hit at or after loc, and a second one searched backward from loc +
                // pattern length, can only lower the threshold to their score. With the default
                // distance, a hit away from loc scores 1.0 and changes nothing.
                if (best_loc != -1)
                {
                    score_threshold = Math.Min(match_bitapScore(0, best_loc, loc, pattern),
                                               score_threshold);

                    // What about in the other direction? (speedup)
                    best_loc = text.LastIndexOf(pattern, Math.Min(loc + pattern.Length, text.Length),
                                                StringComparison.Ordinal);
                    if (best_loc != -1)
                    {
                        score_threshold = Math.Min(match_bitapScore(0, best_loc, loc, pattern),
                                                   score_threshold);
                    }
                }

                // Initialise the bit arrays.
                int matchmask = 1 << (pattern.Length - 1 & 31);
                best_loc = -1;

                int bin_min;
                int bin_mid;
                // The widest distance from loc considered at the first error level. Each level's
                // result narrows it for the next.
                int bin_max = pattern.Length + text.Length;
                // Empty initialization added to appease C# compiler.
                int[] last_rd = new int[] { };
                // Level d allows d errors, so a pattern of length n is tried with 0 to n - 1
                // errors.
                for (int d = 0; d < pattern.Length; d++)
                {
                    // Scan for the best match; each iteration allows for one more error.
                    // Run a binary search to determine how far from 'loc' we can stray at
                    // this error level.
                    bin_min = 0;
                    bin_mid = bin_max;
                    // Finds the largest distance from loc whose score at d errors stays within
                    // score_threshold. With the default Match_Distance of 0, every nonzero
                    // distance scores 1.0, so bin_mid halves down to 0.
                    while (bin_min < bin_mid)
                    {
                        if (match_bitapScore(d, loc + bin_mid, loc, pattern)
                            <= score_threshold)
                        {
                            bin_min = bin_mid;
                        }
                        else
                        {
                            bin_max = bin_mid;
                        }
                        bin_mid = (bin_max - bin_min) / 2 + bin_min;
                    }
                    // Use the result from this iteration as the maximum for the next.
                    bin_max = bin_mid;
                    // j counts 1-based text positions, so text[j - 1] is the character and j - 1
                    // the match start. finish runs pattern.Length past the window so that a match
                    // starting at its edge can complete.
                    int start = Math.Max(1, loc - bin_mid + 1);
                    int finish = Math.Min(loc + bin_mid, text.Length) + pattern.Length;

                    int[] rd = new int[finish + 2];
                    // Seeds the right boundary with the low d bits set (d = 2 gives 0b11), one per
                    // error this level allows.
                    rd[finish + 1] = (1 << d) - 1;

                    for (int j = finish; j >= start; j--)
                    {
                        int charMatch;
                        // Positions past the end of the text, and characters absent from the
                        // pattern, match no pattern bit.
                        if ((text.Length <= j - 1) || (!s.ContainsKey(text[j - 1])))
                        {
                            // Out of range.
                            charMatch = 0;
                        }
                        else
                        {
                            charMatch = s[text[j - 1]];
                        }

                        // Level 0 is an exact shift-and. Later levels also OR in the previous
                        // level's states, each allowing one more edit.
                        if (d == 0)
                        {
                            // First pass: exact match.
                            rd[j] = ((rd[j + 1] << 1) | 1) & charMatch;
                        }
                        else
                        {
                            // Subsequent passes: fuzzy match.
                            rd[j] = (((rd[j + 1] << 1) | 1) & charMatch)
                                    | (((last_rd[j + 1] | last_rd[j]) << 1) | 1)
                                    | last_rd[j + 1];
                        }
                        if ((rd[j] & matchmask) != 0)
                        {
                            double score = match_bitapScore(d, j - 1, loc, pattern);
                            // This match will almost certainly be better than any existing
                            // match.  But check anyway.
                            if (score <= score_threshold)
                            {
                                // Told you so.
                                score_threshold = score;
                                best_loc = j - 1;
                                // The scan runs right to left. After a hit right of loc, start
                                // moves to the mirror point so that later hits are no farther from
                                // loc: loc 10 and a hit at 13 give start 7. A hit at or left of
                                // loc ends the level.
                                if (best_loc > loc)
                                {
                                    // When passing loc, don't exceed our current distance from loc.
                                    start = Math.Max(1, 2 * loc - best_loc);
                                }
                                else
                                {
                                    // Already passed loc, downhill from here on in.
                                    break;
                                }
                            }
                        }
                    }
                    // If even a perfect position at level d + 1 scores worse than the best so far,
                    // higher levels cannot win.
                    if (match_bitapScore(d + 1, loc, loc, pattern) > score_threshold)
                    {
                        // No hope for a (better) match at greater error levels.
                        break;
                    }
                    // The next level is built from this one. The empty initial last_rd is never
                    // read, because level 0 does not use it.
                    last_rd = rd;
                }
                return best_loc;
            }

            private static double match_bitapScore(int e, int x, int loc, String pattern)
            {
                Trace.Assert(pattern != null, "Pattern must not be null.");

                // One error in a 4-character pattern gives 0.25.
                float accuracy = (float)e / (float)pattern.Length;
                int proximity = Math.Abs(loc - x);
                // With Match_Distance at 0, any candidate not exactly at loc scores 1.0. That is
                // above the 0.5 Match_Threshold, so with the defaults shown only a start at loc
                // can be accepted. With a distance of 100, one error in a 4-character pattern
                // found 20 characters away would score 0.25 + 0.2 = 0.45.
                if (Match_Distance == 0)
                {
                    // Dodge divide by zero error.
                    return proximity == 0 ? (double)accuracy : 1.0;
                }
                return accuracy + (proximity / (float)Match_Distance);
            }

            /// <summary>
            /// Initialise the alphabet for the Bitap algorithm.
            /// </summary>
            /// <param name="pattern">The text to encode.</param>
            /// <returns>Hash of character locations.</returns>
            protected static Dictionary<char, int> match_alphabet(String pattern)
            {
                Trace.Assert(pattern != null, "Pattern must not be null.");

                Dictionary<char, int> s = new Dictionary<char, int>();

                // put all used characters in a dictionary
                char[] patternAsCa = pattern.ToCharArray();
                // The first pass registers every pattern character so the second pass can read
                // s[sk] for each one.
                for (int c = 0; c < patternAsCa.Length; c++)
                {
                    char sk = patternAsCa[c];
                    s.AddOrKeep(sk, 0);
                }

                int i = 0;
                // put pattern coded as binary in that dictionary
                foreach (char sk in patternAsCa)
                {
                    // Each character's mask has one bit per position where it occurs, counted from
                    // the right. For "aba", 'a' gets 0b101 and 'b' gets 0b010. The & 31 applies
                    // after the subtraction and an int has 32 bits, so positions 32 apart share a
                    // bit.
                    int c = s[sk] | (1 << (pattern.Length - i - 1 & 31));
                    s[sk] = c;
                    i++;
                }

                return s;
            }

            /// <summary>
            /// Compute the Levenshtein distance; the number of inserted, deleted or
            /// substituted characters.
            /// </summary>
            /// <param name="leb">A List of EditBlock objects.</param>
            /// <returns>Number of changes.</returns>
            public static int diffLevenshtein(IList<EditBlock> leb)
            {
                Trace.Assert(leb != null, "List of EditBlock must not be null.");

                int levenshtein = 0;
                foreach (var editBlock in leb)
                {
                    // Each block counts as the larger of its deletes and inserts, so overlapping
                    // ones count as substitutions: deleting 3 and inserting 2 counts 3.
                    levenshtein += Math.Max(editBlock.deleteCount, editBlock.insertCount);
                }
                return levenshtein;
            }
        }
        #endregion

        /// <summary>
        /// Keyed by entity, so each entity carries exactly one pending operation. Apply reads only
        /// Item1.
        /// </summary>
        private Dictionary<IEntity, Tuple<PatchEntityInformation.EntityOperation, bool, List<EntityField>>> entitiesChanged;

        /// <summary>
        /// A list of all the errors that happened during patching
        /// </summary>
        public List<PatchError> patchErrors;

        /// <summary>
        /// The entity which will be patched
        /// </summary>
        private IEntity baseApplication;

        /// <summary>
        /// The saveformat of the projectfile which will be created by patching
        /// </summary>
        private PatchSaveFormat psf;

        /// <summary>
        /// The default patchloader constructor.
        /// Initializes the list of errors and the list of entities to be changed.
        /// </summary>
        public PatchLoader()
        {
            this.patchErrors = new List<PatchError>();
            this.entitiesChanged = new Dictionary<IEntity, Tuple<PatchEntityInformation.EntityOperation, bool, List<EntityField>>>();
        }

        /// <summary>
        /// Defines the patchloader to initialize patches for the specified project.
        /// </summary>
        /// <param name="baseApplication"></param>
        /// <param name="patchSaveFormat"></param>
		public PatchLoader(IEntity baseApplication, PatchSaveFormat patchSaveFormat)
            : this()
        {
            Trace.Assert(baseApplication != null, "Base application is queried; it must not be null.");
            Trace.Assert(patchSaveFormat != null, "Patch save format must not be null.");

            // Only this constructor sets baseApplication, which FindRebasedEntity reads for every
            // natural-key field.
            this.baseApplication = baseApplication;
			this.psf = patchSaveFormat;
        }

        /// <summary>
        /// Updated dictionary of the changed items.
        /// </summary>
        public Dictionary<IEntity, Tuple<PatchEntityInformation.EntityOperation, bool, List<EntityField>>> Changes
        {
            // Returns a new dictionary on each call, so callers can add or remove keys without
            // changing the pending operations. The tuples and field lists inside are shared.
            get { return new Dictionary<IEntity, Tuple<PatchEntityInformation.EntityOperation, bool, List<EntityField>>>(entitiesChanged); }
        }

        /// <summary>
        /// Are there errors in the patch?
        /// </summary>
        public bool HasErrors
        {
            get { return (this.patchErrors.Count > 0); }
        }

        /// <summary>
        /// A list of entities that has errors in their patches.
        /// </summary>
        public List<PatchError> errorList
        {
            get { return this.patchErrors; }
        }

        /// <summary>
        /// Applies the patch to the database. Will return true or false depending on success.
        /// </summary>
        /// <returns>Did it work?</returns>
        public bool Apply()
        {
            // Any recorded patch error blocks the whole apply, not just the affected entity.
            if (this.Changes == null || this.Changes.Count == 0 || this.HasErrors)
            {
                return false;
            }
            else
            {
                try
                {
                    // Operations run in dictionary enumeration order. Nothing here orders deletes
                    // before or after inserts and saves.
                    foreach (var x in entitiesChanged)
                    {
                        IEntity entity = x.Key;

                        if (x.Value.Item1 == PatchEntityInformation.EntityOperation.Delete)
                        {
                            DeepDelete(entity);
                        }
                        else if (x.Value.Item1 == PatchEntityInformation.EntityOperation.Insert)
                        {
                            IEntity newEntity = entity.Factory.Insert(entity);
                        }
                        else if (x.Value.Item1 == PatchEntityInformation.EntityOperation.Update)
                        {
                            entity.Save();
                        }
                    }

                    // return true if we didn't run into exceptions
                    return true;
                }
                catch (Exception e)
                {
                    // Any exception, including the NotImplementedException from DeepDelete, is
                    // reported here and turns into false. This method does not undo operations
                    // already performed.
                    UtilityBase.Current.HandleUnexpectedException(e, false, null, true, null);

                    return false;
                }
            }
        }

        /// <summary>
        /// Uses the entities name and entity type to perform a retrieval of all child nodes which reference the parent.
        /// This is to allow the deletion of the parent node without causing errors due to hyperlink constraints to be thrown in the child nodes.
        /// </summary>
        /// <param name="entity">Entity to be recursively deleted.</param>
        private void DeepDelete(IEntity entity)
        {
            Trace.Assert(entity != null, "Entity must not be null.");

            foreach (var x in entity.Factory.Relations.Values)
            {
                // Relations whose target is this entity's factory describe rows that refer to this
                // entity, and those rows are handled first.
                if (x.Target.Factory == entity.Factory)
                {
                    FilterObject entityHyperlinkFilter = new FilterObject();
                    foreach (EntityField y in x.Source.Fields)
                    {
                        entityHyperlinkFilter.Add(new Filter(y, CompareOperator.Equals, entity.GetField(y)));
                    }

                    // Required references are deleted depth-first before their parent, so the
                    // parent's delete at the end does not violate them. Optional ones abort with
                    // an exception that Apply reports.
                    if (!x.TargetOptional)
                    {
                        IEntityCollection children = x.Source.Factory.FetchMulti(entityHyperlinkFilter, false, 0, false);

                        if (children.Count > 0)
                        {
                            // if there are children, iterate over them and recursively delete them
                            foreach (IEntity c in children)
                            {
                                DeepDelete(c);
                            }
                        }
                    }
                    else
                    {
                        throw new NotImplementedException(String.Format("Optional hyperlinks of entity '{0}' are not supported.", entity.Factory.EntityFields.TableName));
                    }
                }
            }

            FilterObject keyFilter = new FilterObject();
            keyFilter.Add(new Filter(entity.Factory.EntityFields.PK, CompareOperator.Equals, entity.PK));

            // Runs only after all children are gone, and the row is matched on its PK alone.
            int rowsDeleted = entity.Factory.Delete(keyFilter, false);
        }

        /// <summary>
        /// Function that patches the value of a given field. 
        /// </summary>
        /// <param name="prepatchValue">The current value of the field, basically the file content</param>
        /// <param name="lpcs">A list of all the fields that should be changed</param>
        /// <param name="entity">The entity that the fields belong to</param>
        /// <returns>The pacthed value for a field</returns>
        private Tuple<string, bool> PatchValue(string prepatchValue, List<PatchChangeSet> lpcs, IEntity entity)
        {
            Trace.Assert(prepatchValue != null, "Value to patch must not be null.");
            Trace.Assert(entity != null, "Entity to patch must not be null.");

            // With no change sets, the result text is empty, not prepatchValue.
            if (lpcs == null || lpcs.Count == 0)
            {
                // Nothing to do.
                return new Tuple<string, bool>("", true);
            }

            string patchedValue = string.Copy(prepatchValue);
            // Stays true only while every set matches its left side exactly. A single set applied
            // through the fuzzy path below makes it false.
            bool stringWasCopied = true;
            bool patchError = false;

            int diffMod = 0; // Difference created because of offsets from previous patches.

            foreach (PatchChangeSet patchChanges in lpcs)
            {
                // apply the patch to the specified field
                // first retrieve the side that should be matched by the text, put it together in a single string
                int patchstart_loc = patchChanges.startPoint + diffMod; // match should roughly be in this location 
                // The DELETE side is the text this set expects to find. On an exact match, the
                // INSERT side replaces it in one splice.
                string leftSide = patchChanges.CalculateValue(PatchChange.Operation.Delete);
                int patchIndex = PatchMatcher.match(patchedValue, leftSide, patchstart_loc);

                if (patchIndex == -1)
                {
                    // Record match failure as an error.
                    this.patchErrors.Add(new PatchError(entity, PatchError.ErrorType.FieldPatternNotFound, leftSide, prepatchValue));

                    patchError = true;
                    // Stops at the first failing set, so one call records at most one error and
                    // later sets are not tried.
                    break;
                }
                else
                {
                    // diffMod becomes the gap between where this set was found and where it was
                    // searched for, and it shifts the next set's search. If the first set is
                    // searched at 40 and found at 43, the next set is searched 3 characters
                    // further on.
                    diffMod = patchIndex - patchstart_loc;

                    // get the text around the pattern
                    string patchFound;
                    // Clamps the slice at the end of the text, where a match can start closer to
                    // the end than leftSide's length.
                    if (patchedValue.Length > patchIndex + leftSide.Length)
                    {
                        patchFound = patchedValue.Substring(patchIndex, leftSide.Length);
                    }
                    else
                    {
                        patchFound = patchedValue.Substring(patchIndex);
                    }

                    if (leftSide.Equals(patchFound))
                    {
                        patchedValue = string.Concat(
                            patchedValue.Substring(0, patchIndex),
                            patchChanges.CalculateValue(PatchChange.Operation.Insert),
                            patchedValue.Substring(patchIndex + leftSide.Length));
                    }
                    else
                    {
                        stringWasCopied = false;
                        var diff = PatchMatcher.diffLevenshtein(UtilityBase.Current.Difference(leftSide, patchFound).edits);

                        // leftSide is never empty here, because an empty pattern always compares
                        // equal to patchFound above. A 20-character leftSide accepts up to 10
                        // edits (0.5); 11 edits give 0.55 and are rejected.
                        if (((float)diff / (float)leftSide.Length) > PatchMatcher.Patch_DeleteThreshold)
                        {
                            // Record change make failure as an error
                            this.patchErrors.Add(new PatchError(entity, PatchError.ErrorType.FieldDifferenceTooHigh, leftSide, patchFound, prepatchValue));

                            patchError = true;
                            break;
                        }
                        else
                        {
                            int patchInsert_loc = 0;
                            // Walks the set's changes in order. patchInsert_loc advances only for
                            // non-DELETE changes, and DiffXIndex turns it into an offset from
                            // patchIndex.
                            foreach (var c in patchChanges.change)
                            {
                                if (c.action != PatchChange.Operation.Copy)
                                {
                                    // find a position relative to the change current given the pattern embedded in the document
                                    int locDiffModifier = DiffXIndex(patchChanges.change, patchInsert_loc);

                                    if (c.action == PatchChange.Operation.Insert)
                                    {
                                        patchedValue = patchedValue.Insert(patchIndex + locDiffModifier, c.content);
                                    }
                                    else if (c.action == PatchChange.Operation.Delete)
                                    {
                                        int locDiffModifierEnd = DiffXIndex(patchChanges.change, patchInsert_loc + c.content.Length);
                                        patchedValue = patchedValue.Remove(patchIndex + locDiffModifier, locDiffModifierEnd - locDiffModifier);
                                    }
                                }

                                // if the action is not a deletion, this part of v1 and therefore of the value after editing may be changed, so we add to sum
                                if (c.action != PatchChange.Operation.Delete)
                                {
                                    patchInsert_loc += c.content.Length;
                                }
                            }
                        }
                    }
                }
            }

            // On any error the whole field is rejected, including change sets already applied. The
            // error was added to patchErrors before the loop stopped.
            if (patchError)
            {
                // if there has been an error, we won't save this 
                return null;
            }
            else
            {
                return new Tuple<string, bool>(patchedValue, stringWasCopied);
            }
        }

        /// <summary>
        /// Translates a location in the original text to the matching location in the changed text.
        /// </summary>
        /// <param name="diffs">The changes we have to make.</param>
        /// <param name="loc">Location in the original text.</param>
        /// <returns>Location in the changed text.</returns>
        private int DiffXIndex(List<PatchChange> diffs, int loc)
        {
            Trace.Assert(diffs != null, "List of differences must not be null.");

            int chars1 = 0, chars2 = 0, last_chars1 = 0, last_chars2 = 0;
            PatchChange lastDelta = null;
            // Actions other than INSERT count on the original side and actions other than DELETE
            // on the changed side, so UPSERT counts on both, as unchanged text. With UPSERT "ab",
            // DELETE "cd", INSERT "xyz", UPSERT "e": loc 3 falls inside "cd" and gives 2, loc 4
            // gives 5, and loc 7, past the end, gives 6 + 2 = 8.
            foreach (PatchChange aDiff in diffs)
            {
                if (aDiff.action != PatchChange.Operation.Insert)
                {
                    // Equality or a deletion.
                    chars1 += aDiff.content.Length;
                }
                if (aDiff.action != PatchChange.Operation.Delete)
                {
                    // Equality or an insertion.
                    chars2 += aDiff.content.Length;
                }
                if (chars1 > loc)
                {
                    // Overshot the location.
                    lastDelta = aDiff;
                    break;
                }
                last_chars1 = chars1;
                last_chars2 = chars2;
            }
            // A location inside deleted text maps to where the deletion starts in the changed
            // text.
            if (lastDelta != null)
            {
                if (lastDelta.action == PatchChange.Operation.Delete)
                {
                    // The location was deleted.
                    return last_chars2;
                }
            }
            // Add the remaining character length.
            return last_chars2 + (loc - last_chars1);
        }

        /// <summary>
        /// Helper method to find an entity.
        /// </summary>
        /// <param name="pentity">The PatchEntity to use to look for the correct entity to change.</param>
        /// <returns></returns>
        private IEntity FindRebasedEntity(PatchEntity pentity)
        {
            Trace.Assert(pentity != null, "Entity to find must not be null.");

            // using Factory, take all nodes of said type from factory
            IFactory factory = Draritix.Producer.Data.DataContext.Current.GetFactory(pentity.entityType);

            // make a filterobject of the node identity
            FilterObject foIdentity = new FilterObject();
            foreach (EntityField identity in factory.EntityFields.NK)
            {
                // A value from the base application takes precedence. The patch identifier is
                // consulted only when that value is null, and it is matched by field name with a
                // case-sensitive comparison.
                object refValue = baseApplication.GetField(identity);

                if (refValue == null)
                {
                    PatchIdentifier pi = pentity.identifier.Find(x => x.fieldname.Equals(identity.FieldName));

                    foIdentity.Add(new Filter(identity, CompareOperator.Equals, pi.content));
                }
                else
                {
                    foIdentity.Add(new Filter(identity, CompareOperator.Equals, refValue));
                }
            }

            return factory.FetchSingle(foIdentity);
        }

        /// <summary>
        /// Translates a string to a .NET system type. 
        /// This is useful for when the type of the object that needs to be created is known, but not what it is.
        /// Helper class...
        /// </summary>
        /// <param name="typeString">The string containing the type to convert to.</param>
        /// <returns></returns>
        private Type StringToType(string typeString)
        {
            Trace.Assert(typeString != null, "String type must not be null.");

            // Matching is case-insensitive. Any unrecognized name yields typeof(object).
            switch (typeString.ToLower())
            {
                case "bool":
                    return typeof(bool);
                case "datetime":
                    return typeof(DateTime);
                case "decimal":
                    return typeof(decimal);
                case "string":
                    return typeof(string);
                default:
                    return typeof(object);
            }
        }

        /// <summary>
        /// Loads the patch onto the base application: each entity of the patch is looked up there by its natural key. A
        /// deletion and an update need to find it and an insertion must not; the fields of an update or an insertion get
        /// their patched values. What cannot be patched goes to the errors, the rest to the changes that Apply makes.
        /// </summary>
        public void Load()
        {
            foreach (PatchEntityInformation information in this.psf.body)
            {
                IEntity entity = FindRebasedEntity(information.identifier);
                string identity = string.Join(Environment.NewLine, information.identifier.identifier.Select(x => string.Concat(x.fieldname, ": ", x.content)));

                if (information.action == PatchEntityInformation.EntityOperation.Insert)
                {
                    if (entity != null)
                    {
                        this.patchErrors.Add(new PatchError(identity, PatchError.ErrorType.EntityAlreadyExists));
                        continue;
                    }

                    // The new entity takes its natural key as FindRebasedEntity looks it up: the base application's value first.
                    IFactory factory = Draritix.Producer.Data.DataContext.Current.GetFactory(information.identifier.entityType);
                    entity = factory.CreateEntity(null, null, null);
                    foreach (EntityField identityField in factory.EntityFields.NK)
                    {
                        PatchIdentifier pi = information.identifier.identifier.Find(x => x.fieldname.Equals(identityField.FieldName));
                        entity.SetField(identityField, baseApplication.GetField(identityField) ?? (pi == null ? null : pi.content));
                    }
                }
                else if (entity == null)
                {
                    this.patchErrors.Add(new PatchError(identity, PatchError.ErrorType.EntityNotFound));
                    continue;
                }

                var fieldsChanged = new List<EntityField>();
                bool copied = true;
                bool patched = true;

                if (information.action != PatchEntityInformation.EntityOperation.Delete)
                {
                    foreach (PatchFieldChange fieldChange in information.fieldchange.Where(x => x.changeset != null && x.changeset.Count > 0))
                    {
                        EntityField field = entity.Factory.EntityFields[fieldChange.fieldname];
                        object current = entity.GetField(field);
                        Tuple<string, bool> value = PatchValue(current == null ? string.Empty : current.ToString(), fieldChange.changeset, entity);

                        // PatchValue has listed the error of a value that could not be patched.
                        if (value == null)
                        {
                            patched = false;
                            continue;
                        }

                        Type type = current == null ? StringToType(field.FieldType ?? string.Empty) : current.GetType();
                        entity.SetField(field, value.Item1.Length == 0 && type != typeof(string) ? null : Convert.ChangeType(value.Item1, type));
                        fieldsChanged.Add(field);
                        copied = copied && value.Item2;
                    }
                }

                if (patched)
                {
                    this.entitiesChanged[entity] = new Tuple<PatchEntityInformation.EntityOperation, bool, List<EntityField>>(information.action, copied, fieldsChanged);
                }
            }
        }

        /// <summary>
        /// The newer screens' form: the patch loaded under the state of the form that loads it.
        /// </summary>
        public void Load(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            Load();
        }
    }
}
