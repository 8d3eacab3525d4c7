/*
 * Expands an XML template by parsing the same source text into two node trees keyed by
 * Identification: one is kept as a positional reference, and the other is edited and finally
 * printed as the result. The reference pass also produces the text that the lexer and parser read,
 * and the parser is handed this object so it can call back into it for foreach blocks, rows,
 * replaceable text, scopes and variables. Foreach callbacks map text positions to tree nodes,
 * clone the body range from the reference tree, and keep a ForeachBlock stack plus a stack of row
 * trees, so CurrentTree points at the row copy being filled. Variable values are recorded in
 * DestinationModelCache.Variables per scope depth and per block. DestinationModelCache must be set
 * before Process or any callback runs, and start callbacks must be matched by their end callbacks
 * in nested order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Antlr.Runtime;
using Draritix.Data;
using Draritix.Data.Formatting;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Microsoft.CSharp;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using System.Windows;
using Draritix.Configuration;

namespace Draritix.Producer.Composition
{
  /// <summary>
  /// Helper class for parsing.
  /// </summary>
  public abstract partial class ParserHelperBase
  {
    private string[] _xmlElementsExcludedFromExpansion;
    /// <summary>
    /// Values looked up by name in GetValueOfParameter; a name that is not present raises an
    /// exception there rather than yielding null.
    /// </summary>
    private Dictionary<string, object> _parameters;
    /// <summary>
    /// Names of the methods that turned skipping on, most recent on top; SkipProcessing reports
    /// true while the stack is non-empty, and ProcessAsXml replaces it at the start of every run.
    /// </summary>
    private Stack<string> _skip;
    /// <summary>
    /// Tree from the first parse of the source XML; it is read, not edited, and ForeachStart clones
    /// foreach body ranges out of it.
    /// </summary>
    private Tree<Identification, NodeElement> _expandedTemplate;
    /// <summary>
    /// Tree from the second, independent parse; replacements and row copies are written into it,
    /// and ProcessAsXml prints it as the result.
    /// </summary>
    private Tree<Identification, NodeElement> _currentTree;
    /// <summary>
    /// Row trees of the foreach rows currently open, innermost on top; CurrentTree returns the top
    /// entry so edits made during a row go into that row's copy.
    /// </summary>
    private Stack<Tree<Identification, NodeElement>> _foreachTreePositioner;
    /// <summary>
    /// Maps character positions in the expanded template text to the tree nodes they belong to; the
    /// parser reports positions in that text, and the foreach and replace callbacks translate them
    /// through this map.
    /// </summary>
    private Dictionary<int, Tree<Identification, NodeElement>> _expandedTreePositions;
    /// <summary>
    /// Foreach blocks keyed by the master id just after their start tag, so a repeated ForeachStart
    /// for the same range reuses its block until ForeachEnd removes it.
    /// </summary>
    private Dictionary<int, ForeachBlock> _foreachBlocks;
    /// <summary>
    /// Open foreach blocks, innermost on top; FindTreeNodeElementAtPosition uses the top block's
    /// current row tree to choose which subtree to descend into.
    /// </summary>
    private Stack<ForeachBlock> _foreachStack;
    /// <summary>
    /// Incremented by every ForeachRowStart, so each row copy gets its own Sequence and rows of one
    /// block never share a key under CommonRoot; reset to 0 for each run.
    /// </summary>
    private int _maxTreeNodeSequenceNumber;

    public ParserHelperBase(Dictionary<string, object> parameters, object source, object destination, string[] xmlElementsExcludedFromExpansion)
    {
      // These checks only run in debug builds; a release build stores null arguments without
      // complaint.
      Debug.Assert(parameters != null);
      Debug.Assert(source != null);
      Debug.Assert(destination != null);

      _parameters = parameters;
      Source = source;
      Destination = destination;
      _xmlElementsExcludedFromExpansion = xmlElementsExcludedFromExpansion;
    }

    /// <summary>
    /// Raised through ReportProgress, which shields the caller from exceptions thrown by handlers.
    /// </summary>
    public event ProgressChangedEventHandler ProgressChanged;

    #region ProtectedProperties

    public object Source { get; private set; }

    public object Destination { get; private set; }

    /// <summary>
    /// Holds ScopeDepth and the Variables tables used by the scope and variable methods; those
    /// methods and Process dereference it without a null check.
    /// </summary>
    public ModelCache DestinationModelCache { get; protected set; }

    #endregion

    /// <summary>
    /// Resets the destination cache before publishing; overriding classes that call this base
    /// method get the reset first.
    /// </summary>
    public virtual void Process()
    {
      DestinationModelCache.ResetCacheBeforePublish();
    }

    /// <summary>
    /// Runs one full expansion of sourceXml and returns the printed result tree; all per-run state
    /// is reinitialised first, so one instance can be used for several runs in turn.
    /// </summary>
    protected string ProcessAsXml(string sourceXml)
    {
      Debug.Assert(!string.IsNullOrEmpty(sourceXml));

      // A fresh stack drops any skip requests left over from an earlier run.
      _skip = new System.Collections.Generic.Stack<string>();

      // Pre-process template.
      _expandedTemplate = null;
      _currentTree = null;
      _expandedTreePositions = null;

      // Nothing is open at the start, so CurrentTree falls back to _currentTree until a foreach
      // row begins.
      _foreachTreePositioner = new Stack<Tree<Identification, NodeElement>>();

      _maxTreeNodeSequenceNumber = 0;
      _foreachBlocks = new Dictionary<int, ForeachBlock>();
      _foreachStack = new System.Collections.Generic.Stack<ForeachBlock>();

      System.Xml.XmlDocument document = new System.Xml.XmlDocument();
      // LoadXml throws XmlException for malformed input, which ends the run before any tree is
      // built.
      document.LoadXml(sourceXml);

      // The text returned here is what the parser reads, so every position the parser reports
      // indexes into _expandedTreePositions.
      string expandedTemplate = ProcessTemplateNode(document, out _expandedTemplate, out _expandedTreePositions);

      System.Xml.XmlDocument processPlainDocument = new System.Xml.XmlDocument();
      // The same text is loaded again into a separate document, so the tree built next has its own
      // nodes, and editing them leaves _expandedTemplate untouched for later cloning.
      processPlainDocument.LoadXml(sourceXml);

      Dictionary<int, Tree<Identification, NodeElement>> currentTreePositions;
      // Built with counters starting from zero, just like the first pass, so the keys match; this
      // lets positions resolved in the reference tree find the corresponding nodes here.
      string processPlain = ProcessTemplateNode(processPlainDocument, out _currentTree, out currentTreePositions);

      ANTLRStringStream st = new ANTLRStringStream(expandedTemplate);
      icn_documentLexer lexer = new icn_documentLexer(st);
      CommonTokenStream tokens = new CommonTokenStream(lexer);
      icn_documentParser docParser = new icn_documentParser(tokens);
      // The parser drives the run: while it reads the tokens it calls the public callbacks of this
      // object, which edit _currentTree.
      docParser.Process(this);

      // By this point all replacements and foreach row copies have been applied to _currentTree.
      return Print(_currentTree);
    }

    /// <summary>
    /// Indicates whether processing is skipped; tracks the calling methods that requested skipping.
    /// </summary>
    public bool SkipProcessing
    {
      get
      {
        return _skip.Count > 0;
      }
      set
      {
        // The caller's name is recorded so a later request to clear skipping can be checked
        // against the request that set it.
        string methodName = Utility.Current.GetCallingMethod();

        Trace.WriteLine(string.Format("SkipProcessing set to '{0}' by method '{1}'.", value.ToString(), methodName));

        if (value)
        {
          _skip.Push(methodName);
        }
        else
        {
          try
          {
            // Stack.Pop throws InvalidOperationException when nothing is on the stack, so clearing
            // skipping without a matching set falls into the catch below.
            string lastMethod = _skip.Pop();

            // A name mismatch is tolerated only for one pairing: skipping set by IdentifyValidRows
            // and cleared by ExpandSqlQuery. For example, if A sets skipping and B clears it, the
            // assert fires; the entry is popped either way.
            if (!"IdentifyValidRows".Equals(lastMethod) ||
              !"ExpandSqlQuery".Equals(methodName))
            {
              if (!string.Equals(lastMethod, methodName))
                Debug.Assert(false, String.Format("Last method '{0}' is not same as one now leaving, '{1}', when both don't seem to be allowed", lastMethod, methodName));
            }
          }
          catch (Exception)
          {
            // Only reached when the pop fails, that is, when skipping is cleared more times than
            // it was set; the stack stays empty.
            Debug.Assert(false, "No method on the stack: not expected.");
          }
        }

        if (_skip.Count != 0)
        {
          Trace.WriteLine("_skip.Count: " + _skip.Count);
        }

        Debug.Assert(_skip.Count >= 0);
      }
    }

    private Tree<Identification, NodeElement> CurrentTree
    {
      get
      {
        // While a foreach row is open, edits go to that row's copy; otherwise they go to the main
        // result tree.
        return _foreachTreePositioner.Count == 0
          ? _currentTree
          : _foreachTreePositioner.Peek();
      }
    }

    /// <summary>
    /// Marks the current scope as having a group.
    /// 
    /// Keyword here is 'current': it is strictly in order processed for expansion.
    /// </summary>
    /// <param name="scopeGroup">Name of the scope group.</param>
    public void IncreaseScopeDepth(string scopeGroup)
    {
      // Increments the depth first and then registers the group under the new depth; for example,
      // depth 0 becomes 1, and entry 1 gets alias scopeGroup. Dictionary.Add throws if depth 1
      // already has an entry, so every call must be paired with DecreaseScopeDepth.
      Debug.Assert(DestinationModelCache.Variables != null);

      DestinationModelCache.ScopeDepth++;

      AppendToDebug("IncreaseScopeDepth() to: " + DestinationModelCache.ScopeDepth);

      Dictionary<int, ScopeInformation> scopeGroups;
      if (!DestinationModelCache.Variables.TryGetValue(ScopeType.ScopeGroup, out scopeGroups))
      {
        scopeGroups = new Dictionary<int, ScopeInformation>();
        DestinationModelCache.Variables.Add(ScopeType.ScopeGroup, scopeGroups);
      }

      scopeGroups.Add(DestinationModelCache.ScopeDepth, new ScopeInformation(scopeGroup, DestinationModelCache.ScopeDepth));
    }

    /// <summary>
    /// Removes the group marker from the current scope.
    /// </summary>
    public void DecreaseScopeDepth()
    {
      Debug.Assert(DestinationModelCache.Variables != null);

      Dictionary<int, ScopeInformation> scopeGroups;
      if (DestinationModelCache.Variables.TryGetValue(ScopeType.ScopeGroup, out scopeGroups))
      {
        // The entry is removed before the decrement so its key is the same depth that
        // IncreaseScopeDepth used when adding it.
        scopeGroups.Remove(DestinationModelCache.ScopeDepth);
      }

      DestinationModelCache.ScopeDepth--;

      AppendToDebug("DecreaseScopeDepth() to: " + DestinationModelCache.ScopeDepth);
    }

    public object GetValueOfVariableInScope(string name, string alias, string prefix)
    {
      return Utility.Current.EvaluateField(Destination, name, alias, prefix);
    }

    public object GetValueOfParameter(string name)
    {
      Debug.Assert(!string.IsNullOrEmpty(name));

      AppendToDebug("parameter(" + name + ")...");

      object result;
      // A null parameter dictionary is treated the same as a missing name: both end in the
      // translated exception below.
      if (_parameters != null &&
        _parameters.TryGetValue(name, out result))
      {
        AppendToDebug("parameter("+name+")=" + result);

        return result;
      }
      else
      {
        AppendToDebug("parameter(" + name + ") not found.");

        throw new Exception(string.Format(DataContext.Current.Translations.fenladex_composition_cannot_find_parameter, name));
      }
    }

    /// <summary>
    /// Registers the value of a variable in the scopes of the model cache.
    /// </summary>
    /// <param name="blockId">Identifier of the block being queried.</param>
    public void SetValueOfVariable(Int64? blockId, string name, object currentValue, object previousValue, object nextValue)
    {
      // Records one value of a variable in nine tables of DestinationModelCache.Variables: the
      // scope group at the current depth, plus eight tables keyed by block id for first, current,
      // minimum, maximum, previous, next, all and distinct values.
      Debug.Assert(!string.IsNullOrEmpty(name));

      if (!string.IsNullOrEmpty(name))
      {
        // Names are lower-cased, so every table lookup treats variable names without regard to
        // case.
        name = name.ToLower();
      }

      Dictionary<int, ScopeInformation> scopeBlock;

      // A null block id goes into block 1; Convert.ToInt32 throws OverflowException for ids
      // outside the int range.
      int currentBlockId = Convert.ToInt32(blockId ?? 1);

      if (!DestinationModelCache.Variables.TryGetValue(ScopeType.ScopeGroup, out scopeBlock))
      {
        scopeBlock = new Dictionary<int, ScopeInformation>();
        DestinationModelCache.Variables.Add(ScopeType.ScopeGroup, scopeBlock);
      }

      ScopeInformation scopeDepth;
      // Normally IncreaseScopeDepth has created this entry; if it is missing, a debug build
      // asserts, and a release build continues with a scope whose alias is "0".
      if (!scopeBlock.TryGetValue(DestinationModelCache.ScopeDepth, out scopeDepth))
      {
        Debug.Assert(false, string.Format("There is no scope for scope depth {0}", DestinationModelCache.ScopeDepth));

        scopeDepth = new ScopeInformation("0", DestinationModelCache.ScopeDepth);

        scopeBlock.Add(DestinationModelCache.ScopeDepth, scopeDepth);
      }

      // The scope group always holds the latest value of the name at this depth.
      scopeDepth.AddOrReplace(name, currentValue);

      // This alias is given to any block entries first created during this call; block entries
      // that already exist keep the alias and depth they were created with.
      string alias = scopeDepth.Alias;

      if (!DestinationModelCache.Variables.TryGetValue(ScopeType.BlockIdCurrentScopeAnyValue, out scopeBlock))
      {
        scopeBlock = new Dictionary<int, ScopeInformation>();
        DestinationModelCache.Variables.Add(ScopeType.BlockIdCurrentScopeAnyValue, scopeBlock);
      }

      if (!scopeBlock.TryGetValue(currentBlockId, out scopeDepth))
      {
        scopeDepth = new ScopeInformation(alias, DestinationModelCache.ScopeDepth);
        scopeBlock.Add(currentBlockId, scopeDepth);
      }

      // AddOrKeep keeps the first value ever recorded for this block and name; later calls do not
      // change it.
      scopeDepth.AddOrKeep(name, currentValue);    // Value hould not be overwritten; keep first.

      if (!DestinationModelCache.Variables.TryGetValue(ScopeType.BlockIdCurrentScopeCurrentValue, out scopeBlock))
      {
        scopeBlock = new Dictionary<int, ScopeInformation>();
        DestinationModelCache.Variables.Add(ScopeType.BlockIdCurrentScopeCurrentValue, scopeBlock);
      }

      if (!scopeBlock.TryGetValue(currentBlockId, out scopeDepth))
      {
        scopeDepth = new ScopeInformation(alias, DestinationModelCache.ScopeDepth);
        scopeBlock.Add(currentBlockId, scopeDepth);
      }

      scopeDepth.AddOrReplace(name, currentValue);

      if (!DestinationModelCache.Variables.TryGetValue(ScopeType.BlockIdCurrentScopeMinimumValue, out scopeBlock))
      {
        scopeBlock = new Dictionary<int, ScopeInformation>();
        DestinationModelCache.Variables.Add(ScopeType.BlockIdCurrentScopeMinimumValue, scopeBlock);
      }

      if (!scopeBlock.TryGetValue(currentBlockId, out scopeDepth))
      {
        scopeDepth = new ScopeInformation(alias, DestinationModelCache.ScopeDepth);
        scopeBlock.Add(currentBlockId, scopeDepth);
      }

      // Comparer.Default orders values through IComparable and treats null as the smallest, so a
      // null current value becomes the minimum; values of mismatched types can make the comparison
      // throw ArgumentException.
      object minimumValue;
      if (!scopeDepth.TryGetValue(name, out minimumValue))
      {
        scopeDepth.Add(name, currentValue);
      }
      else
      {
        // Example: stored minimum 5 and current value 3 give Compare(5, 3) > 0, so 3 replaces it;
        // a current value of 7 leaves 5 in place.
        if (Compare(minimumValue, currentValue) > 0)
        {
          scopeDepth[name] = currentValue;
        }
      }

      // Maintain maximum.

      if (!DestinationModelCache.Variables.TryGetValue(ScopeType.BlockIdCurrentScopeMaximumValue, out scopeBlock))
      {
        scopeBlock = new Dictionary<int, ScopeInformation>();
        DestinationModelCache.Variables.Add(ScopeType.BlockIdCurrentScopeMaximumValue, scopeBlock);
      }

      if (!scopeBlock.TryGetValue(currentBlockId, out scopeDepth))
      {
        scopeDepth = new ScopeInformation(alias, DestinationModelCache.ScopeDepth);
        scopeBlock.Add(currentBlockId, scopeDepth);
      }

      object maximumValue;
      if (!scopeDepth.TryGetValue(name, out maximumValue))
      {
        scopeDepth.Add(name, currentValue);
      }
      else
      {
        // Mirror of the minimum rule: stored 5 and current value 7 give Compare(5, 7) < 0, so 7
        // becomes the maximum.
        if (Compare(maximumValue, currentValue) < 0)
        {
          scopeDepth[name] = currentValue;
        }
      }

      // Maintain previous.

      if (!DestinationModelCache.Variables.TryGetValue(ScopeType.BlockIdCurrentScopePreviousValue, out scopeBlock))
      {
        scopeBlock = new Dictionary<int, ScopeInformation>();
        DestinationModelCache.Variables.Add(ScopeType.BlockIdCurrentScopePreviousValue, scopeBlock);
      }

      if (!scopeBlock.TryGetValue(currentBlockId, out scopeDepth))
      {
        scopeDepth = new ScopeInformation(alias, DestinationModelCache.ScopeDepth);
        scopeBlock.Add(currentBlockId, scopeDepth);
      }

      // The previous and next values are taken as the caller gives them and are overwritten on
      // every call; no comparison is made.
      scopeDepth.AddOrReplace(name, previousValue);

      // Maintain next.

      if (!DestinationModelCache.Variables.TryGetValue(ScopeType.BlockIdCurrentScopeNextValue, out scopeBlock))
      {
        scopeBlock = new Dictionary<int, ScopeInformation>();
        DestinationModelCache.Variables.Add(ScopeType.BlockIdCurrentScopeNextValue, scopeBlock);
      }

      if (!scopeBlock.TryGetValue(currentBlockId, out scopeDepth))
      {
        scopeDepth = new ScopeInformation(alias, DestinationModelCache.ScopeDepth);
        scopeBlock.Add(currentBlockId, scopeDepth);
      }

      scopeDepth.AddOrReplace(name, nextValue);

      // All Scope Values

      if (!DestinationModelCache.Variables.TryGetValue(ScopeType.BlockIdAnyScopeCurrentValues, out scopeBlock))
      {
        scopeBlock = new Dictionary<int, ScopeInformation>();
        DestinationModelCache.Variables.Add(ScopeType.BlockIdAnyScopeCurrentValues, scopeBlock);
      }

      if (!scopeBlock.TryGetValue(currentBlockId, out scopeDepth))
      {
        scopeDepth = new ScopeInformation(alias, DestinationModelCache.ScopeDepth);
        scopeBlock.Add(currentBlockId, scopeDepth);
      }

      // The same local is reused for the list lookups below; the cast assumes these tables only
      // ever hold a List<object> per name.
      object allScopeValues;
      List<object> allScopeValuesList = null;
      if (!scopeDepth.TryGetValue(name, out allScopeValues))
      {
        allScopeValuesList = new List<object>();
        scopeDepth.Add(name, allScopeValuesList);
      }
      else
      {
        allScopeValuesList = (List<object>)allScopeValues;
      }

      // Every call appends a value, duplicates included, so the list keeps values in the order
      // they were recorded.
      allScopeValuesList.Add(currentValue);

      // All Scope Values (Distinct)

      if (!DestinationModelCache.Variables.TryGetValue(ScopeType.BlockIdAnyScopeDistinctCurrentValues, out scopeBlock))
      {
        scopeBlock = new Dictionary<int, ScopeInformation>();
        DestinationModelCache.Variables.Add(ScopeType.BlockIdAnyScopeDistinctCurrentValues, scopeBlock);
      }

      if (!scopeBlock.TryGetValue(currentBlockId, out scopeDepth))
      {
        scopeDepth = new ScopeInformation(alias, DestinationModelCache.ScopeDepth);
        scopeBlock.Add(currentBlockId, scopeDepth);
      }

      if (!scopeDepth.TryGetValue(name, out allScopeValues))
      {
        allScopeValuesList = new List<object>();
        scopeDepth.Add(name, allScopeValuesList);
      }
      else
      {
        allScopeValuesList = (List<object>)allScopeValues;
      }

      // Contains uses Equals, so values that are equal but boxed separately, such as two boxed 5s,
      // count as one; the check is a linear scan of the list.
      if (!allScopeValuesList.Contains(currentValue))
      {
        allScopeValuesList.Add(currentValue);
      }
    }

    private int Compare(object left, object right)
    {
      // Comparer.Default calls IComparable on the left operand, so both values must be comparable
      // with each other.
      return Comparer.Default.Compare(left, right);
    }

    public string EvaluateExpression(string expr, ValueOfCasing casing)
    {
      return Utility.Current.EvaluateExpression(Destination, expr, casing);
    }

    // Resource-based

    private string EvaluateResource(string ident)
    {
      return Utility.Current.EvaluateResource(Source, ident);
    }

    // System

    private object GetSystemVariableValue(string variable)
    {
      return Utility.Current.EvaluateSystemVariable(Draritix.Basics.GlobalState.ForMethod(nameof(GetSystemVariableValue)), Draritix.Basics.ExecutionOptions.Current, variable, Source).Value;
    }

    /// <summary>
    /// Extracts the parameters from the query.
    /// 
    /// Parameters here are the ones which can be filtered on in the block query.
    /// </summary>
    /// <param name="sqlStatement">The SQL statement.</param>
    /// <param name="sqlParameters">The SQL parameters to fill and replace in the result statement.</param>
    public string ExtractParametersFromQuery(string sqlStatement, ParameterList sqlParameters)
    {
      return Utility.Current.ExtractParametersFromQuery(Destination, sqlStatement, sqlParameters);
    }

    /// <summary>
    /// Looks up the block by code among all blocks in the destination settings, builds its SQL and
    /// parameters, and returns the block code as the alias. When the cache or its settings are
    /// missing, which debug builds assert against, every out value is null instead.
    /// </summary>
    public void GetQueryFromBlock(string blockCode, out string actionSql, out ParameterList parameters, out string alias, out Int64? blockId)
    {
      Debug.Assert(!string.IsNullOrEmpty(blockCode));
      Debug.Assert(DestinationModelCache != null);
      Debug.Assert(DestinationModelCache == null || DestinationModelCache.Settings != null);

      if (DestinationModelCache != null && DestinationModelCache.Settings != null)
      {
        List<icn_blocks_v> blocks = Utility.Current.GetBlocks(DestinationModelCache.Settings);

        // If several blocks share a code, the first one in the list is used; an unknown code
        // throws a translated error.
        icn_blocks_v table = blocks.Where(e => e.blk_code == blockCode).FirstOrDefault();
        if (table == null)
        {
          throw new Exception(string.Format(DataContext.Current.Translations.fenladex_cannot_find_block_error_message, blockCode));
        }

        Dictionary<string, FieldDefinition> fieldDefinitions;
        actionSql = Utility.Current.ConstructSql(DestinationModelCache, table, out parameters, out fieldDefinitions, false, null, false, false);
        alias = table.blk_code;
        blockId = table.blk_id;
      }
      else
      {
        actionSql = null;
        parameters = null;
        alias = null;
        blockId = null;
      }
    }

    /// <summary>
    /// Returns the tree node at the given position, searching recursively.
    /// </summary>
    private Tree<Identification, NodeElement> FindTreeNodeElementAtPosition(Tree<Identification, NodeElement> tree, Identification position)
    {
      // The search walks the children in enumeration order and stops at the first key greater than
      // the target. Along the way it remembers one candidate subtree to descend into: a child
      // whose non-zero Sequence equals the target's Sequence, or the current row tree of the
      // innermost open foreach block.
      Tree<Identification, NodeElement> found = null;

      foreach (KeyValuePair<Identification, Tree<Identification, NodeElement>> node in tree)
      {
        int compareToResult = node.Key.CompareTo(position);

        // An exact key match at this level ends the search at once, without descending further.
        if (compareToResult == 0)
        {
          return node.Value;
        }
        else if (compareToResult > 0)
        {
          // No need to continue: already handled all for position.

          if (found != null)
          {
            // The target lies before this child, so if a candidate subtree was seen earlier, the
            // search continues inside it.
            return FindTreeNodeElementAtPosition(found, position);
          }
          else
          {
            return null;
          }
        }

        // A match on a non-zero Sequence selects a row copy made by ForeachRowStart, since only
        // those copies get non-zero Sequence values in this class.
        if (node.Key.Sequence != 0 && position.Sequence == node.Key.Sequence)
        {
          found = node.Value;
        }
        else
        {
          // Ensure the position in the result set is inside foreach tags or not any foreach tags.

          if (_foreachStack.Count > 0)
          {
            // Otherwise a child counts only if it is the row currently being filled by the
            // innermost foreach; a later matching child replaces an earlier candidate.
            ForeachBlock currentBlock = _foreachStack.Peek();

            if (currentBlock != null && currentBlock.CurrentRowTree != null &&
              node.Key.Equals(currentBlock.CurrentRowTree.Key))
            {
              found = node.Value;
            }
          }
        }
      }

      if (found != null)
      {
        // Reached when every child sorts before the target; the last candidate, if any, is
        // searched recursively, and otherwise the result is null.
        return FindTreeNodeElementAtPosition(found, position);
      }

      return null;
    }

    private string Print(Tree<Identification, NodeElement> treeElement)
    {
      Debug.Assert(treeElement != null);

      StringBuilder result = new StringBuilder();

      // The recursive overload appends the whole tree to the builder.
      Print(treeElement, result);

      return result.ToString();
    }

    private string EscapeXml(string s)
    {
      // SecurityElement.Escape replaces <, >, &, quotes and apostrophes with XML entities; null
      // and empty strings are returned unchanged.
      return !String.IsNullOrEmpty(s)
        ? SecurityElement.Escape(s)
        : s;
    }

    /// <summary>
    /// Finds the first tree having child nodes.
    /// </summary>
    /// <param name="tree">The tree to search.</param>
    /// <param name="position">position of the first parent node with a node element in that tag</param>
    private Tree<Identification, NodeElement> FindFirstParentWithNodeElement(Tree<Identification, NodeElement> tree, out Identification position)
    {
      // Only the first non-null child is examined, since both branches return. If that child has
      // children it is the result; if it has none, the search recurses into it, finds no children
      // there, and returns the child itself when it carries a value. For example, root → A
      // (children B, C) gives A, with position set to A's key.
      Debug.Assert(tree != null);

      foreach (KeyValuePair<Identification, Tree<Identification, NodeElement>> childTree in tree)
      {
        if (childTree.Value != null)
        {
          if (childTree.Value.Count > 0)
          {
            position = childTree.Key;
            return childTree.Value;
          }

          if (childTree.Value.Count == 0)
          {
            // Check deeper in this tree.
            return FindFirstParentWithNodeElement(childTree.Value, out position);
          }
        }
      }

      // A tree with no non-null children is its own answer when it carries a value.
      if (tree.Value != null)
      {
        position = tree.Key;
        return tree;
      }

      // Could not find it ...

      position = default(Identification);
      return null;
    }

    private void ConcatenateTree(Tree<Identification, NodeElement> thisTree, Tree<Identification, NodeElement> concatThisTreePlease)
    {
      // Walks the nodes of the second tree, finds the node with the same key in the first tree,
      // and recurses into it. Afterwards, any matched node in the first tree that has no children
      // left is removed from its parent, so the first tree only gains removals and no nodes are
      // added.
      Debug.Assert(thisTree != null);
      Debug.Assert(concatThisTreePlease != null);

      foreach (var toBeConcatenated in concatThisTreePlease)
      {
        if (toBeConcatenated.Value != null && toBeConcatenated.Value.Value != null)
        {
          // Lookup goes through FindTreeNodeElementAtPosition, so it depends on the open foreach
          // row when keys carry a row Sequence.
          Tree<Identification, NodeElement> commonRoot = FindTreeNodeElementAtPosition(thisTree, toBeConcatenated.Key);
          Debug.Assert(commonRoot != null);

          ConcatenateTree(commonRoot, toBeConcatenated.Value);

          // remove empty

          if (commonRoot.Count == 0 && commonRoot.Parent != null)
          {
            bool removed = commonRoot.Parent.Remove(toBeConcatenated.Key);
          }
        }
      }
    }

    private Tree<Identification, NodeElement> CloneBetween(Tree<Identification, NodeElement> source, int start, int end)
    {
      Debug.Assert(source != null);
      Debug.Assert(start >= 0);
      Debug.Assert(end >= 0);
      Debug.Assert(end >= start);

      // Sequence 0 marks plain template positions, as opposed to row copies.
      Identification pos1 = new Identification(start, 0);
      Identification pos2 = new Identification(end, 0);

      return CloneBetween(source, pos1, pos2);
    }

    /// <summary>
    /// Usage: on beginning of row generation for a block, copy all nodes between the starting and ending foreach tag.
    /// </summary>
    /// <param name="source">the node to clone entirely and check whether it is between the specified positions</param>
    /// <param name="pos1">the position of the starting foreach tag</param>
    /// <param name="pos2">the position of the ending foreach tag</param>
    /// <returns>clone</returns>
    private Tree<Identification, NodeElement> CloneBetween(Tree<Identification, NodeElement> source, Identification pos1, Identification pos2)
    {
      // Deep-copies source, keeping only the branches whose MasterId lies within [pos1, pos2],
      // plus the child just before the first one in range. Example: with children 2, 5, 9 and 14
      // and range 6..10, it clones 5 and 9 and stops at 14.
      Debug.Assert(source != null);
      Debug.Assert(pos1.MasterId >= 0);
      Debug.Assert(pos2.MasterId >= 0);
      Debug.Assert(pos2.MasterId > pos1.MasterId || (pos2.Sequence >= pos1.Sequence));

      Tree<Identification, NodeElement> result = new Tree<Identification, NodeElement>(source.Key.Clone(), source.Value != null ? source.Value.Clone() : null);

      Tree<Identification, NodeElement> previousChildTree = null;
      bool added;
      int compareToPos1, compareToPos2;

      if (source.Value != null)
      {
        int cmpPos1 = source.Key.MasterId.CompareTo(pos1.MasterId);
        int cmpPos2 = source.Key.MasterId.CompareTo(pos2.MasterId);

        // The source node itself counts as in range only when it carries a value; otherwise
        // inclusion depends on its children.
        if (cmpPos1 >= 0 && cmpPos2 <= 0)  // Within the identified positions ...
        {
          added = true;
        }
        else
        {
          added = false;
        }
      }
      else
      {
        added = false;
      }

      bool previousAfterStart = false;

      foreach (KeyValuePair<Identification, Tree<Identification, NodeElement>> node in source)
      {
        compareToPos1 = node.Key.MasterId.CompareTo(pos1.MasterId);
        compareToPos2 = node.Key.MasterId.CompareTo(pos2.MasterId);

        bool comparePos1Equals = compareToPos1 == 0;
        bool afterStart = compareToPos1 >= 0;

        if (afterStart)
        {
          // The loop stops at the first child beyond the end, which relies on children being
          // enumerated in ascending MasterId order.
          if (compareToPos2 > 0)
          {
            // Past the end position.
            break;
          }

          added = true;

          // A range that starts inside the preceding child is caught here: that child is cloned
          // recursively too, unless the current child sits exactly at pos1.
          if (!comparePos1Equals && !previousAfterStart && previousChildTree != null)
          {
            Tree<Identification, NodeElement> child = CloneBetween(previousChildTree, pos1, pos2);
            result.Add(child.Key, child);
          }

          Tree<Identification, NodeElement> child2 = CloneBetween(node.Value, pos1, pos2);
          result.Add(child2.Key, child2);
        }

        previousChildTree = node.Value;

        previousAfterStart = afterStart;
      }

      // If no child reached the start position, the last child may contain the whole range, so
      // only it is cloned and returned.
      if (!previousAfterStart && previousChildTree != null)
      {
        Tree<Identification, NodeElement> child = CloneBetween(previousChildTree, pos1, pos2);
        result.Add(child.Key, child);

        return result;
      }
      else if (!added)
      {
        // Sources is not between foreach tags.
        return null;
      }

      return result;
    }

    /// <summary>
    /// Read the document from a string and parse the different elements one by one,
    /// recreating one result string.
    /// </summary>
    private string ProcessTemplateNode(System.Xml.XmlDocument document, out Tree<Identification, NodeElement> parentNode, out Dictionary<int, Tree<Identification, NodeElement>> tagPositions)
    {
      Debug.Assert(document != null);

      // The counters are passed by reference so numbering continues across the whole recursive
      // walk; starting both calls at zero is what makes the keys of the two trees line up.
      int baseMasterId = 0;
      int prefixSequenceId = 0;
      int postfixSequenceId = 0;

      StringBuilder processedBuilder = new StringBuilder();

      parentNode = new Tree<Identification, NodeElement>();
      tagPositions = new Dictionary<int, Tree<Identification, NodeElement>>();

      ProcessTemplateNodeRecursive(ref baseMasterId, ref prefixSequenceId, ref postfixSequenceId, document, parentNode, tagPositions, processedBuilder);

      return processedBuilder.ToString();
    }

    /// <summary>
    /// The parser passes the character position at the end of the foreach start tag and at the
    /// start of its end tag. Both are mapped to tree nodes, and the range becomes the master ids
    /// strictly between the two tags, so the tags stay outside it.
    /// </summary>
    public void ForeachStart(int endForeachStartTag, int startForeachEndTag, int numberOfRows)
    {
      Debug.Assert(endForeachStartTag >= 0);
      Debug.Assert(startForeachEndTag >= 0);
      Debug.Assert(startForeachEndTag >= endForeachStartTag);

      int start;
      Tree<Identification, NodeElement> ti1;

      if (_expandedTreePositions.TryGetValue(endForeachStartTag, out ti1) && ti1 != null && ti1.Value != null)
      {
        // A position that is not mapped asserts in debug builds and falls back to 0 in release
        // builds.
        start = ti1.Key.MasterId + 1;  // Keep the start tag.
      }
      else
      {
        start = 0;
        Debug.Assert(false);
      }

      int end;
      if (_expandedTreePositions.TryGetValue(startForeachEndTag, out ti1) && ti1 != null && ti1.Value != null)
      {
        end = ti1.Key.MasterId - 1; // keep the end tag
      }
      else
      {
        end = 0;
        Debug.Assert(false);
      }

      // An empty body yields start > end: for example, tag nodes at 7 and 8 give start 8 and end
      // 7. Nothing is pushed then, and the row and end callbacks skip the same range, so the
      // stacks stay balanced.
      if (start <= end)
      {
        ForeachBlock foreachBlock;

        if (!_foreachBlocks.TryGetValue(start, out foreachBlock))
        {
          // On first use the body range is cloned from the reference tree, its first node with
          // children becomes the common root, and the node at the same position in the result tree
          // becomes the template for each row.
          Tree<Identification, NodeElement> commonTree = CloneBetween(_expandedTemplate, start, end);

          Debug.Assert(commonTree != null);

          Identification position;
          Tree<Identification, NodeElement> commonRoot = FindFirstParentWithNodeElement(commonTree, out position);
          Debug.Assert(commonRoot != null);

          Tree<Identification, NodeElement> treeToCopy = FindTreeNodeElementAtPosition(_currentTree, position);
          Debug.Assert(treeToCopy != null);

          foreachBlock = new ForeachBlock(commonRoot, treeToCopy);

          _foreachBlocks.Add(start, foreachBlock);
        }

        if (_foreachStack.Count > 0)
        {
          // Replace common root by the common root just pushed so a replace operation is performed on that record
          // instead of on a record which should not be updated.

          ForeachBlock parentBlock = _foreachStack.Peek();

          // For a nested foreach whose common root is the same node as the parent's, rows are
          // attached under the parent's open row copy rather than the shared root.
          if (parentBlock.CommonRoot.Value.RealIndex == foreachBlock.CommonRoot.Value.RealIndex &&
            parentBlock.CurrentRowTree != null)
          {
            foreachBlock.CommonRoot = parentBlock.CurrentRowTree;
          }
        }

        // The row count is refreshed on every start, because a block reused for the same range may
        // have a different number of rows each time.
        foreachBlock.NumberOfRows = numberOfRows;
        _foreachStack.Push(foreachBlock);

        // Initial iteration is done here.

        if (foreachBlock.NumberOfRows != 0)
        {
          // With at least one row, the matching template nodes are pruned from the common root
          // before ForeachRowStart adds row copies; with zero rows nothing is pruned or added.
          ConcatenateTree(foreachBlock.CommonRoot, foreachBlock.TreeToCopy);
        }
      }
    }

    public void ForeachEnd(int endForeachStartTag, int startForeachEndTag, int numberOfRows)
    {
      Debug.Assert(endForeachStartTag >= 0);
      Debug.Assert(startForeachEndTag >= 0);
      Debug.Assert(startForeachEndTag >= endForeachStartTag);

      int start;
      Tree<Identification, NodeElement> ti1;

      if (_expandedTreePositions.TryGetValue(endForeachStartTag, out ti1) && ti1 != null && ti1.Value != null)
      {
        start = ti1.Key.MasterId + 1;
      }
      else
      {
        start = 0;
        Debug.Assert(false);
      }

      int end;
      if (_expandedTreePositions.TryGetValue(startForeachEndTag, out ti1) && ti1 != null && ti1.Value != null)
      {
        end = ti1.Key.MasterId - 1;
      }
      else
      {
        end = 0;
        Debug.Assert(false);
      }

      if (start <= end)
      {
        // Pops the top block without checking that it is the one for this range, so foreach
        // callbacks must arrive properly nested.
        ForeachBlock foreachBlock = _foreachStack.Pop();

        // Forgetting the block means a later foreach over the same range builds a fresh one from
        // the reference tree.
        _foreachBlocks.Remove(start);
      }
    }

    public void ForeachRowStart(int endForeachStartTag, int startForeachEndTag)
    {
      Debug.Assert(endForeachStartTag >= 0);
      Debug.Assert(startForeachEndTag >= 0);
      Debug.Assert(startForeachEndTag >= endForeachStartTag);

      int start;
      Tree<Identification, NodeElement> ti1;

      if (_expandedTreePositions.TryGetValue(endForeachStartTag, out ti1) && ti1 != null && ti1.Value != null)
      {
        start = ti1.Key.MasterId + 1;
      }
      else
      {
        start = 0;
        Debug.Assert(false);
      }

      int end;
      if (_expandedTreePositions.TryGetValue(startForeachEndTag, out ti1) && ti1 != null && ti1.Value != null)
      {
        end = ti1.Key.MasterId - 1;
      }
      else
      {
        end = 0;
        Debug.Assert(false);
      }

      if (start <= end)
      {
        ForeachBlock foreachBlock;

        // A missing block asserts in debug builds; ForeachStart must have run for this range
        // first.
        if (!_foreachBlocks.TryGetValue(start, out foreachBlock))
        {
          Debug.Assert(false, string.Format("No foreach block at start position '{0}'.", start));
        }

        // The counter advances even for blocks with zero rows, so sequence numbers are unique but
        // not contiguous.
        int currentSequence = ++_maxTreeNodeSequenceNumber;

        if (foreachBlock.NumberOfRows != 0)
        {
          // Each row gets a new Document-type root that carries the template's depth and master
          // id, with deep clones of the template's children under it.
          Tree<Identification, NodeElement> currentTreeTitle = new Tree<Identification, NodeElement>(
            new NodeElement(null, XmlNodeType.Document, null, null, foreachBlock.TreeToCopy.Value.NodeDepth, foreachBlock.TreeToCopy.Key.MasterId));

          foreach (Tree<Identification, NodeElement> subTree in foreachBlock.TreeToCopy.Values)
          {
            currentTreeTitle.Add(subTree.Key, subTree.Clone());
          }

          foreachBlock.CurrentRowTree = currentTreeTitle;
          // The row is keyed by (start, sequence); for example, at start 8 two rows might be (8,
          // 3) and (8, 4), keeping them distinct under the same root.
          foreachBlock.CommonRoot.Add(new Identification(start, currentSequence), foreachBlock.CurrentRowTree);

          // Pushing makes CurrentTree return this row, so replacements made during the row edit
          // the copy rather than the template.
          _foreachTreePositioner.Push(foreachBlock.CurrentRowTree);
        }
      }
    }

    /// <summary>
    /// Ends the current row of a foreach block.
    /// </summary>
    /// <param name="endForeachStartTag">Position of the end of the foreach start tag.</param>
    /// <param name="startForeachEndTag">Position of the start of the foreach end tag.</param>
    public void ForeachRowEnd(int endForeachStartTag, int startForeachEndTag)
    {
      Debug.Assert(endForeachStartTag >= 0);
      Debug.Assert(startForeachEndTag >= 0);
      Debug.Assert(startForeachEndTag >= endForeachStartTag);

      int start;
      Tree<Identification, NodeElement> ti1;

      if (_expandedTreePositions.TryGetValue(endForeachStartTag, out ti1) && ti1 != null && ti1.Value != null)
      {
        start = ti1.Key.MasterId + 1;
      }
      else
      {
        start = 0;
        Debug.Assert(false);
      }

      int end;
      if (_expandedTreePositions.TryGetValue(startForeachEndTag, out ti1) && ti1 != null && ti1.Value != null)
      {
        end = ti1.Key.MasterId - 1;
      }
      else
      {
        end = 0;
        Debug.Assert(false);
      }

      if (start <= end)
      {
        ForeachBlock foreachBlock;

        if (!_foreachBlocks.TryGetValue(start, out foreachBlock))
        {
          Debug.Assert(false, string.Format("No foreach block at start position '{0}'.", start));
        }

        // A pop only happens when ForeachRowStart pushed, that is, for a non-zero row count, which
        // keeps the positioner stack balanced.
        if (foreachBlock.NumberOfRows != 0)
        {
          _foreachTreePositioner.Pop();
        }
      }
    }

    /// <summary>
    /// Every mapped position in the inclusive range start..end is resolved in CurrentTree; the node
    /// at start receives the replacement, and the other nodes are blanked. Example: nodes at 20 and
    /// 22 with range 20..24 give node 20 the new text and node 22 an empty one. If start itself is
    /// unmapped, nothing receives the replacement.
    /// </summary>
    public void ReplacePlainTextInDestination(int start, int end, string replacement)
    {
      Debug.Assert(start >= 0);
      Debug.Assert(end >= 0);
      Debug.Assert(end >= start);

      Tree<Identification, NodeElement> ti1;
      for (int pos = start; pos <= end; pos++)
      {
        if (_expandedTreePositions.TryGetValue(pos, out ti1))
        {
          // Searching CurrentTree rather than _currentTree means that, inside an open foreach row,
          // the row's copy is changed.
          Tree<Identification, NodeElement> match = FindTreeNodeElementAtPosition(CurrentTree, ti1.Key);

          if (match != null && match.Value != null)
          {
            if (pos == start)
            {
              match.Value.Text = replacement;
            }
            else
            {
              match.Value.Text = "";
            }
          }
          else
          {
            Debug.Assert(false, string.Format("Could not find node at position '{0}' in parent tree", ti1.Key.MasterId));
          }
        }
      }
    }

    public void AppendToDebug(string text)
    {
      try
      {
        string sep = "";

        // Indents by ScopeDepth spaces; a negative depth or a missing cache throws here, and the
        // exception is handled below without being rethrown.
        Trace.Write(sep.PadLeft(DestinationModelCache.ScopeDepth, ' '));
        Trace.WriteLine(text);
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex, false /* rethrow */);
      }
    }

    /// <summary>
    /// Writes one trace line per node, prefixed with one '|' per level of depth, then recurses into
    /// the node's subtree.
    /// </summary>
    private void DumpTree(Tree<Identification, NodeElement> node, int offset = 0)
    {
      Debug.Assert(node != null);
      Debug.Assert(offset >= 0);

      try
      {
        foreach (KeyValuePair<Identification, Tree<Identification, NodeElement>> tree in node)
        {
          // Any failure during the dump is handed to the unexpected-exception handler without
          // rethrowing, so diagnostics cannot stop processing.
          Trace.Write("".PadLeft(offset, '|'));
          Trace.WriteLine(string.Format("Identification: '{0}' NodeElement: '{1}'", tree.Key, (tree.Value != null ? tree.Value.ToString() : " NULL")));

          DumpTree(tree.Value, offset + 1);
        }
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex, false /* rethrow */);
      }
    }

    protected void ReportProgress(int percentage, string text)
    {
      // Exceptions thrown by progress handlers are handled without rethrowing, so a faulty
      // subscriber does not stop processing.
      try
      {
        if (ProgressChanged != null)
        {
          ProgressChanged(this, new ProgressChangedEventArgs(percentage, text));
        }
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(ex, false /* rethrow */);
      }
    }
  }
}
