/*
 * Implements the function-to-control lookup, loading of the Scintilla libraries, and the
 * comparison and text-difference helpers of the application service. On its first call,
 * OpenFunction builds a cache that maps function codes to control types. It does this by creating
 * an instance of each list or details control found in the loaded product assemblies. It then
 * opens the control for a privileged code, or falls back to the query tool or the studio. The
 * entity comparers order entities by key or caller-given fields through CompareFields, and they
 * report failures through HandleUnexpectedException and return 0 instead of throwing. Difference
 * turns the per-character deleted and inserted marks, which BuildModificationData sets by
 * recursive middle-snake splitting, into edit blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;

using Draritix.Data;
using Draritix.Producer.Data;


namespace Draritix.Producer.Windows.Forms
{
	/// <summary>
	/// util
	/// </summary>
	public abstract partial class UtilityBase : IApplicationService
	{
        /// <summary>
        /// OpenFunction
        /// </summary>
        public void OpenFunction(string function, object parameter = null)
		{
            // The wait cursor covers the one-time type scan below. It is reset before the
            // privilege check whether or not a scan ran.
            Cursor.Current = Cursors.WaitCursor;

            // The map is built only once, on the first call, and later calls reuse it. Assemblies
            // loaded after that first scan are therefore never searched.
            if (this.functionTypes == null)
            {
                functionTypes = new Dictionary<string, Type>();
                DateTime tsLoad = DateTime.Now;

                Trace
                    .WriteLine(
                        string.Format(
                            "Looking for #UI user controls for the menu item with function {0}.",
                            function));

                // Only assemblies already loaded into the current AppDomain are scanned; nothing
                // is loaded by name here.
                Assembly[] assemblies =
                    AppDomain.CurrentDomain.GetAssemblies();

                for (int a = 0; a < assemblies.Length; a++)
                {
                    Assembly assembly = assemblies[a];

                    string name = assembly.GetName().Name;

                    // Speed up.
                    if (!name.StartsWith("Draritix.Producer.")
                        || name.EndsWith(".Data")
                        || name.EndsWith(".Translations"))
                    {
                        Trace
                            .WriteLine(
                                string.Format(
                                    "Assembly [{0}] does not start with Draritix.Producer.",
                                    name));
                        continue;
                    }

                    DateTime tsBegin = DateTime.Now;
                    int foundFunctions = 0;

                    Trace
                        .WriteLine(
                            string.Format(
                                "Searching user control in assembly [{0}]...",
                                name));

                    // A failure anywhere in this assembly, including GetTypes, is logged by the
                    // catch below and ends the scan of this assembly only; the loop then moves on
                    // to the next assembly.
                    try
                    {
                        Type[] types = assembly.GetTypes();

                        for (int t = 0; t < types.Length; t++)
                        {
                            Type type = types[t];

                            // The interface is matched by comparing the FullName of the closed
                            // generic type. Only types that implement exactly
                            // ISimpleContainer<IListBase, ITableSingleKeyRelation<IListBase,
                            // IDraritixMetadata>, object> count as list controls.
                            TypeFilter myFilter =
                                new TypeFilter(delegate(Type m, Object filterCriteria)
                                {
                                    return
                                        m
                                            .FullName
                                            .Equals(typeof(IListBase).FullName);
                                });

                            // Abstract types are skipped because Activator.CreateInstance cannot
                            // create them.
                            if (!type.IsAbstract)
                            {
                                Type[] interfaceTypes = type.FindInterfaces(myFilter, null);

                                for (int i = 0; i < interfaceTypes.Length; i++)
                                {
                                    Type interfaceType = interfaceTypes[i]; // SimpleContainer<xx

                                    // Find #UI-component.
                                    DateTime ts = DateTime.Now;

                                    try
                                    {
                                        // An instance is created only to read its FunctionCode and
                                        // is then dropped, so each matching control's public
                                        // parameterless constructor runs during the scan.
                                        IListBase ucu1 = (IListBase)Activator.CreateInstance(type);

                                        TimeSpan ts1 = DateTime.Now - ts;

                                        // Creations taking more than 1000 ms get a louder trace
                                        // line. For example, 1500 ms gets the !!!!! suffix and 800
                                        // ms gets the plain one.
                                        if (ts1.TotalMilliseconds > 1000)
                                        {
                                            Trace
                                                .WriteLine(
                                                    string.Format(
                                                        "Time to create user control {0} is {1} ms !!!!!",
                                                        type.Name,
                                                        ts1.TotalMilliseconds));
                                        }
                                        else
                                        {
                                            Trace
                                                .WriteLine(
                                                    string.Format(
                                                        "Time to create user control {0} is {1} ms.",
                                                        type.Name,
                                                        ts1.TotalMilliseconds));
                                        }

                                        try
                                        {
                                            // Controls with a null or empty function code are
                                            // neither registered nor counted.
                                            if (!string.IsNullOrEmpty(ucu1.FunctionCode))
                                            {
                                                functionTypes.AddSafe(ucu1.FunctionCode, type);
                                                foundFunctions += 1;
                                            }
                                        }
                                        catch (ArgumentException)
                                        {
                                            // Function already exists, conflict.
                                        }

                                        // Leaves the interface loop once this type has been
                                        // handled, whether or not it was registered.
                                        break;
                                    }
                                    catch (Exception ex)
                                    {
                                        // A constructor failure, or any FunctionCode failure other
                                        // than ArgumentException, is reported without ending the
                                        // scan; only this type is skipped.
                                        Current.HandleUnexpectedException(ex, false);

                                        break;
                                    }
                                }

                                // The same type is checked separately for the details interface,
                                // so a type implementing both interfaces is instantiated twice.
                                Type[] detailsInterfaces =
                                    type.FindInterfaces(
                                        new TypeFilter(
                                            delegate(Type m, Object filterCriteria)
                                            {
                                                return
                                                    m
                                                        .FullName
                                                        .Equals(typeof(IDetailsBase).FullName);
                                            }
                                        ),
                                        null);

                                for (int i = 0; i < detailsInterfaces.Length; i++)
                                {
                                    Type detailsInterfaceType =
                                        detailsInterfaces[i]; // SimpleContainer<D, ITableSingleKeyRelation<D, IDraritixMetadata>, long>

                                    // Find #UI-component.
                                    DateTime ts = DateTime.Now;
                                    // Unlike the list case, this creation has no per-type catch.
                                    // An exception here reaches the per-assembly catch, which
                                    // skips the rest of this assembly's types.
                                    IDetailsBase dcu1 = (IDetailsBase)Activator.CreateInstance(type);
                                    TimeSpan ts1 = DateTime.Now - ts;

                                    if (ts1.TotalMilliseconds > 1000)
                                    {
                                        Trace
                                            .WriteLine(
                                                string.Format(
                                                    "Time to create user control {0} is {1} ms !!!!!",
                                                    type.Name,
                                                    ts1.TotalMilliseconds));
                                    }
                                    else
                                    {
                                        Trace
                                            .WriteLine(
                                                string.Format(
                                                    "Time to create user control {0} is {1} ms.",
                                                    type.Name,
                                                    ts1.TotalMilliseconds));
                                    }
                                    
                                    try
                                    {
                                        if (!string.IsNullOrEmpty(dcu1.FunctionCode))
                                        {
                                            functionTypes.AddSafe(dcu1.FunctionCode, type);
                                            foundFunctions += 1;
                                        }


                                        foundFunctions += 1;
                                        break;
                                    }
                                    catch (ArgumentException)
                                    {
                                        // Function already exists, conflict.
                                        break; // Ready with this DCU
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logs the full exception text with the assembly name; functions already
                        // registered from this assembly stay in the map.
                        Trace
                            .WriteLine(
                                string.Format(
                                    "Problem for searching user control in assembly [{0}]: {1}.",
                                    assembly.GetName().Name,
                                    ex.ToString()));
                    }

                    Trace
                        .WriteLine(
                            string.Format(
                                "Found {0} functions in assembly [{1}] user control in {2} ms.",
                                assembly.GetName().Name,
                                foundFunctions,
                                (DateTime.Now - tsBegin).TotalMilliseconds));
                }

                // Reports the total time of the one-time scan across all assemblies.
                Trace
                    .WriteLine(
                        string.Format(
                            "Finished looking for #UI user controls in {0} ms.",
                            (DateTime.Now - tsLoad).TotalMilliseconds));
            }

            Cursor.Current = Cursors.Default;

            // Privilege is checked before the map lookup, so an unprivileged user gets the
            // no-access message even for codes that have no control.
            if (IsUserPrivileged(function))
            {
                Type tp;

                // A mapped code opens a control only when it ends in .init or .init.pl; any other
                // mapped code does nothing here.
                if (functionTypes.TryGetValue(function, out tp))
                {
                    if (function.EndsWith(".init") || 
                        function.EndsWith(".init.pl"))
                    {
                        // A fresh instance, separate from the one made during the scan, is wrapped
                        // in a ListForm that loads its data before it is shown.
                        IListBase uc = (IListBase)Activator.CreateInstance(tp);
                        ListForm list = new ListForm(uc);
                        list.SetDataSource();
                        list.Show();
                    }
                }
                else
                {
                    try
                    {
                        // Codes with no registered control but one of these two fixed values open
                        // built-in tools instead.
                        if (function.Equals("100,10054.0.10100101"))
                        {
                            this.OpenQueryTool(true);                  
                        }
                        else if(function.Equals("100,10054.0.10100100"))
                        {
                            this.OpenStudio();
                        }
                        else
                        {
                            // Any other unmapped code is logged and then thrown, so that the catch
                            // below reports it through the common exception handler rather than to
                            // the caller.
                            Trace.WriteLine(string.Format(DataContext.Current.Translations.fenladex_no_control_attached_to_function, function));

                            throw new Exception(
                                string.Format(
                                    DataContext.Current.Translations.fenladex_no_control_attached_to_function,
                                    function));
                        }
                    }
                    catch (Exception ex)
                    {
                        Current.HandleUnexpectedException(ex, false);
                    }
                }
            }
            else
            {
                // The translated text may hold literal backslash-n pairs, which become real line
                // breaks before the code is formatted in. The dialog result is not used.
                DialogResult result =
                    MessageBox
                        .Show(
                            string.Format(
                                DataContext
                                    .Current
                                    .Translations
                                    .fenladex_no_access_to_function_with_code
                                    .Replace("\\n", "\n"),
                                function));
            }
        }

		/// <summary>
		/// Load the Scintilla library to support the style Scintilla.
		/// </summary>
		public void LoadScintillaLibraries()
		{
			// Load the Scintilla library to support the style Scintilla.
            string dllNameScintilla = Path.Combine(this.GetApplicationFolder(), "SciLexer.dll");

			// The library is written from the embedded resource only when the file is absent, so
			// an existing file is kept as is. It is loaded in every process.
			if (!File.Exists(dllNameScintilla))
			{
				Trace.WriteLine(String.Format("Copying Scintilla dll to application folder as [{0}].", dllNameScintilla));
				File.WriteAllBytes(dllNameScintilla, Properties.Resources.SciLexer);
			}

            IntPtr scintillaModule = LoadLibrary(dllNameScintilla);

            // A 64-bit process also gets SciLexer64.dll, extracted and loaded the same way. The
            // module handles from both loads are held only in locals.
            if (DataUtility.GetProcessArchitectureBits() == 64)
            {
                dllNameScintilla = Path.Combine(this.GetApplicationFolder(), "SciLexer64.dll");

                if (!File.Exists(dllNameScintilla))
                {
                    Trace.WriteLine(String.Format("Copying 64-bit Scintilla dll to application folder as [{0}].", dllNameScintilla));
                    File.WriteAllBytes(dllNameScintilla, Properties.Resources.SciLexer64);
                }

                IntPtr scintillaModule64 = LoadLibrary(dllNameScintilla);
            }
        }

        /// <summary>
        /// Create the form to show the data retrieved from Draritix Producer.
        /// </summary>
        public virtual IStudioForm CreateStudioForm(TreeNode treeNode, Dictionary<string, string> rootNodes)
        {
            // The base implementation has no studio form and returns null; derived classes supply
            // one by overriding.
            return null;
        }

        /// <summary>
        /// Compares two entities by the last field of their natural key.
        /// </summary>
        /// <param name="left">left.</param>
        /// <param name="right">right.</param>
        public int CompareEntitiesByIdentity(IEntity left, IEntity right)
        {
            // Nulls sort before any entity, and two nulls are equal. Both entities must have the
            // same natural-key field count. Only the last key field is compared; it is looked up
            // through the left entity's factory and read from both entities. A count mismatch or a
            // failing comparison is reported and yields 0, so a sort treats the pair as equal.
            try
            {
                if (left == null && right == null)
                {
                    return 0;
                }

                if (left == null)
                {
                    return -1;
                }

                if (right == null)
                {
                    return 1;
                }

                // Default to one field, namely the last field of the NK.
                if (left.Factory.EntityFields.NK.Count == right.Factory.EntityFields.NK.Count)
                {
                    EntityField ef = left.Factory.EntityFields.NK[left.Factory.EntityFields.NK.Count - 1];

                    return this.CompareFields(left.GetField(ef), right.GetField(ef), ef.FieldType);
                }
                else
                {
                    throw new Exception(
                        String.Format(
                            "Cannot compare [{0}] with NK {1} and [{2}] with NK {3}.",
                            left.GetType().ToString(),
                            left.Factory.EntityFields.NK.Count,
                            right.GetType().ToString(),
                            right.Factory.EntityFields.NK.Count));
                }
            }
            catch (Exception ex)
            {
                HandleUnexpectedException(ex, false);

                return 0;
            }
        }

        /// <summary>
        /// Helper for comparer.
        /// </summary>
        /// <param name="left">AvailableEntity in left branch</param>
        /// <param name="right">AvailableEntity in right branch</param>
        public int CompareEntitiesInOrder(IEntity left, IEntity right, object[,] collectionSorts, string leftRemove, string rightRemove)
        {
            // Each sort row holds a field name in column 0 and a SortDirection in column 1. Rows
            // are tried in order until one gives a non-zero result, and the direction of the last
            // row tried sets the sign. For example, with rows (Name, ascending) and (Size,
            // descending), equal names fall through to Size, tn ends at 2 and the Size result is
            // negated. Differing names stop at tn 1 and keep their sign. Nulls sort first, and any
            // exception is reported and gives 0.
            try
            {
                if (left == null && right == null)
                {
                    return 0;
                }

                if (left == null)
                {
                    return -1;
                }

                if (right == null)
                {
                    return 1;
                }

                int ts = 0;
                int tn = 0;

                while (ts == 0 && tn < collectionSorts.GetLength(0))
                {
                    // The field is resolved through the left entity's factory and then read from
                    // both entities, so both must share the same field definitions.
                    EntityField ef = left.Factory.EntityFields[collectionSorts[tn, 0].ToString()];

                    // For string fields, the matching regular expression is removed from each side
                    // first: leftRemove from the left value and rightRemove from the right. The
                    // results are then compared culture-sensitively with string.Compare.
                    if (string.Equals("string", ef.FieldType))
                    {
                        // Remove prefixes (like the "Namespace: " from 
                        // "Namespace: namespacename".
                        string leftString = left.GetField(ef).ToString();
                        string rightString = right.GetField(ef).ToString();

                        leftString = Regex.Replace(leftString, leftRemove, string.Empty);
                        rightString = Regex.Replace(rightString, rightRemove, string.Empty);

                        ts = string.Compare(leftString, rightString);
                    }
                    else
                    {
                        ts = this.CompareFields(left.GetField(ef), right.GetField(ef), ef.FieldType);
                    }

                    tn++;
                }

                // Only the direction of the row that decided the result applies, or that of the
                // last row when all rows were equal. Negating 0 leaves ties at 0.
                if (object.Equals(collectionSorts[tn - 1, 1], SortDirection.Descending))
                {
                    ts *= -1;
                }

                return ts;
            }
            catch (Exception ex)
            {
                HandleUnexpectedException(ex, false);

                return 0;
            }
        }

        /// <summary>
        /// Compares the fields.
        /// </summary>
        /// <param name="left">left</param>
        /// <param name="right">right</param>
        /// <param name="fieldType">General field type</param>
        private int CompareFields(object left, object right, string fieldType)
        {
            // Both values are unboxed to the type named by fieldType, so a value of any other
            // runtime type throws InvalidCastException, which the callers catch. Date values are
            // held as int and their difference gives the sign; for example, 5 and 3 give 2. Any
            // unlisted type name throws NotSupportedException.
            switch (fieldType)
            {
                case "boolean":
                    {
                        return ((bool)left).CompareTo((bool)right);
                    }
                case "date":
                    {
                        return (int)left - (int)right;
                    }
                case "decimal":
                    {
                        return ((decimal)left).CompareTo((decimal)right);
                    }
                case "string":
                    {
                        return string.Compare((string)left, (string)right);
                    }
                case "datetime":
                    {
                        return DateTime.Compare(((DateTime)left), (DateTime)right);
                    }
                default:
                    {
                        throw new NotSupportedException(
                            string.Format("Unsupported datatype from Designer®: [{0}].", fieldType));
                    }
            }
        }

        /// <summary>
        /// Toon de verschillen tussen twee records-collecties.
        /// </summary>
        /// <param name="entityCollection">Verschillen tussen twee records-collecties.</param>
        public virtual void ShowPropertyDifferences(IEntityCollection entityCollection, PropertyCategoryDefinition cellDefinitions)
        {
        }

        /// <summary>
        /// Toon de content die voor properties wordt gebruikt, maar dan content.
        /// </summary>
        public virtual void ShowContentDifferences(object left, DateTime? leftdate, object right, DateTime? rightdate, string nodeName)
        {
        }

        /// <summary>
        /// difference
        /// </summary>
        public DifferenceResult Difference(string left, string right)
        {
            // The result lists edit blocks from left to right. Each block pairs a run deleted from
            // left with the run inserted into right at that point. It also holds both text lengths
            // and the total deleted and inserted character counts. For example, "abc" against
            // "abd" gives one block at position 2 that replaces "c" with "d", with delete and
            // insert counts of 1.
            DifferenceResult mResult = new DifferenceResult();

            // If both texts are null or empty, an empty result is returned with zero lengths and
            // no edits.
            left = left ?? string.Empty;
            // Null inputs are treated as empty strings, so the code below always works on non-null
            // text.
            right = right ?? string.Empty;

                {
                    // Build the d-path arrays.

                    int max = left.Length + right.Length + 1;
                    // The two work arrays hold the furthest x reached on each diagonal, indexed
                    // with an offset, for the forward and backward searches. Each is sized for the
                    // combined length of the full texts and is reused by every recursive call.
                    int[] a1 = new int[max + 1];
                    int[] a2 = new int[max + 1];

                    // Build the difference fields.
                    bool[] x = new bool[left.Length];
                    // x marks characters of left that are deleted and y marks characters of right
                    // that are inserted; unmarked characters are the common ones.
                    bool[] y = new bool[right.Length];

                    // An empty side marks the whole other text as inserted or deleted.
                    this.BuildModificationData(left, x, 0, left.Length, right, y, 0, right.Length, a1, a2);

                    // Find the "snakes" going through the squares.
                    int leftIndex = 0;
                    int rightIndex = 0;
                    int deleteCount = 0;
                    int insertCount = 0;

                    // Walks both texts together: unmarked pairs advance diagonally, and each run
                    // of marks becomes one edit block.
                    while (leftIndex < left.Length || rightIndex < right.Length)
                    {
                        // A match needs both positions in range and unmarked; otherwise the
                        // difference branch consumes the marks at the current positions.
                        if ((leftIndex < left.Length) && (!x[leftIndex])
                            && (rightIndex < right.Length) && (!y[rightIndex]))
                        {
                            // Equal element, go to next square diagonally.
                            leftIndex++;
                            rightIndex++;
                        }
                        else
                        {
                            // Difference. Go horizontally/vertically until diagonal.
                            int left0 = leftIndex;
                            // The start positions of the block are kept so that its lengths and
                            // texts can be cut out after skipping.
                            int right0 = rightIndex;

                            // Skip the deleted text.
                            while (leftIndex < left.Length && x[leftIndex])
                            {
                                leftIndex++;
                            }

                            // Skip the inserted text.
                            while (rightIndex < right.Length && y[rightIndex])
                            {
                                rightIndex++;
                            }

                            int deleteLength = leftIndex - left0;
                            int insertLength = rightIndex - right0;

                            // An empty block is not added, so every block has a deletion, an
                            // insertion or both; a block with both is a replacement.
                            if (deleteLength > 0 || insertLength > 0)
                            {
                                deleteCount += deleteLength;
                                insertCount += insertLength;

                                mResult
                                    .edits
                                    .Add(new EditBlock(
                                            left0,
                                            deleteLength,
                                            left.Substring(left0, deleteLength),
                                            right0,
                                            insertLength,
                                            right.Substring(right0, insertLength)));
                            }
                        }
                    }

                    // The totals equal the summed block lengths, and the lengths are those of the
                    // texts after null became empty.
                    mResult.leftLength = left.Length;
                    mResult.deleteCount = deleteCount;
                    mResult.rightLength = right.Length;
                    mResult.insertCount = insertCount;
                }

            return mResult;
        }
            /// <summary>
        /// Marks the characters of left[lowLeft..highLeft) that are deleted (x) and of right[lowRight..highRight) that are
        /// inserted (y) by a shortest edit script: the common start and end are matches; the rest is split at the middle
        /// snake of the shortest path (its d-paths forward and backward kept per diagonal in forward and backward), and
        /// both sides of the snake are marked the same way.
        /// </summary>
        private void BuildModificationData(string left, bool[] x, int lowLeft, int highLeft, string right, bool[] y, int lowRight, int highRight, int[] forward, int[] backward)
        {
            // Common leading characters are trimmed first and stay unmarked as matches.
            while (lowLeft < highLeft && lowRight < highRight && left[lowLeft] == right[lowRight])
            {
                lowLeft++;
                lowRight++;
            }

            // Common trailing characters are trimmed the same way, which limits the search below
            // to the differing middle.
            while (lowLeft < highLeft && lowRight < highRight && left[highLeft - 1] == right[highRight - 1])
            {
                highLeft--;
                highRight--;
            }

            // When one side is empty after trimming, every remaining character of the other side
            // is an edit: all left ones are deleted and all right ones inserted. When both are
            // empty, nothing is marked. This is where the recursion ends.
            if (lowLeft == highLeft || lowRight == highRight)
            {
                for (int i = lowLeft; i < highLeft; i++)
                {
                    x[i] = true;
                }

                for (int j = lowRight; j < highRight; j++)
                {
                    y[j] = true;
                }

                return;
            }

            // n and m are the trimmed range lengths. delta is the diagonal, counted as x minus y,
            // on which the backward search starts. The parity of delta decides which pass can
            // detect the overlap.
            int n = highLeft - lowLeft;
            int m = highRight - lowRight;
            int delta = n - m;
            bool odd = (delta & 1) != 0;
            // The middle snake lies within half the combined length, rounded up, so d never
            // exceeds maxD. offset keeps the diagonal indexes from -maxD-1 to maxD+1 non-negative.
            int maxD = (n + m + 1) / 2;
            int offset = maxD + 1;

            // A larger pair of arrays is allocated when the shared ones are too short for this
            // range's diagonals.
            if (forward.Length < 2 * offset + 1)
            {
                forward = new int[2 * offset + 1];
                backward = new int[2 * offset + 1];
            }

            // Seeding diagonal 1 with 0 makes the first step, d 0 on diagonal 0, start at x 0 in
            // both directions.
            forward[offset + 1] = 0;
            backward[offset + 1] = 0;

            for (int d = 0; d <= maxD; d++)
            {
                for (int k = -d; k <= d; k += 2)
                {
                    // Each path on diagonal k extends one of two neighbours, whichever reaches
                    // further. It takes the path on k+1 with a step down (an insertion) or the
                    // path on k-1 with a step right (a deletion). The edge diagonals have only one
                    // choice.
                    int startX = (k == -d || (k != d && forward[offset + k - 1] < forward[offset + k + 1])) ? forward[offset + k + 1] : forward[offset + k - 1] + 1;
                    int endX = startX;

                    // The snake then follows matching characters diagonally, with right's position
                    // at x minus k, both offset into the current range.
                    while (endX < n && endX - k < m && left[lowLeft + endX] == right[lowRight + endX - k])
                    {
                        endX++;
                    }

                    forward[offset + k] = endX;

                    // With odd delta, the forward path may meet a backward path of the previous
                    // round on diagonal delta minus k. If the two together cover n characters of
                    // left, they overlap. The range is then split before the snake start and after
                    // the snake end, and both parts are solved recursively.
                    if (odd && Math.Abs(delta - k) <= d - 1 && endX + backward[offset + delta - k] >= n)
                    {
                        this.BuildModificationData(left, x, lowLeft, lowLeft + startX, right, y, lowRight, lowRight + startX - k, forward, backward);
                        this.BuildModificationData(left, x, lowLeft + endX, highLeft, right, y, lowRight + endX - k, highRight, forward, backward);
                        return;
                    }
                }

                for (int k = -d; k <= d; k += 2)
                {
                    // The backward pass runs the same search from the ends of both ranges, with x
                    // counted back from highLeft.
                    int startX = (k == -d || (k != d && backward[offset + k - 1] < backward[offset + k + 1])) ? backward[offset + k + 1] : backward[offset + k - 1] + 1;
                    int endX = startX;

                    while (endX < n && endX - k < m && left[highLeft - 1 - endX] == right[highRight - 1 - (endX - k)])
                    {
                        endX++;
                    }

                    backward[offset + k] = endX;

                    // With even delta, the overlap is detected here against this round's forward
                    // path, and the split points are mapped from end-relative to absolute
                    // positions. For example, with left "c" and right "d" (n = m = 1, delta 0), it
                    // hits at d 1 on k -1 with endX 0. The first call gets one left character and
                    // no right ones, marking the deletion. The second gets one right character,
                    // marking the insertion.
                    if (!odd && Math.Abs(delta - k) <= d && endX + forward[offset + delta - k] >= n)
                    {
                        this.BuildModificationData(left, x, lowLeft, highLeft - endX, right, y, lowRight, highRight - (endX - k), forward, backward);
                        this.BuildModificationData(left, x, highLeft - startX, highLeft, right, y, highRight - (startX - k), highRight, forward, backward);
                        return;
                    }
                }
            }
        }
    }
}
