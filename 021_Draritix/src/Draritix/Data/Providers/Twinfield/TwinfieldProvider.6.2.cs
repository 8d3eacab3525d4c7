using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data.Providers.Soap;
using Draritix.Data.Providers.Twinfield.Hierarchy;


namespace Draritix.Data.Providers.Twinfield;

#nullable disable warnings

/// <summary>
/// Provider for Twinfield.
/// </summary>
public partial class TwinfieldProvider : SoapWithOAuthProvider
{
  /// <summary>
  /// Recursively provide an enumerator for the accounts in a hierarchy.
  /// </summary>
  /// <param name="pGlobalState">Global state for callbacks.</param>
  /// <param name="pExecutionOptions">Execution options for warnings and errors.</param>
  /// <param name="pSqlExecutionStep">Execution step for messages.</param>
  /// <param name="pHierarchyNode">Current hierarchic node for which to provide an enumerator.</param>
  /// <param name="pParentHierarchyNode">Parent hierarchic node of the current hierarchic node for which to provide an enumerator.</param>
  /// <param name="pObjectDefinition">The object for which to provide rows.</param>
  /// <param name="pServiceRequest">More detailed information about the current service request.</param>
  /// <param name="pColumnDefinitions">Defines the database columns for which to provide values.</param>
  /// <param name="pSharedResultSetObjects">Object cache for a result set.</param>
  /// <param name="pColumns">Positions of the columns to fill.</param>
  /// <param name="pCurrentDepth">The current depth in the tree.</param>
  /// <param name="pCrossJoin">Hierarchy code of the parent.</param>
  /// <returns>An iterator for the rows in this table.</returns>
  private IEnumerable<ISparseArray> HierarchyHelper( GlobalState                            pGlobalState
                                                   , ExecutionOptions                       pExecutionOptions
                                                   , SqlExecutionStep                       pSqlExecutionStep
                                                   , LoadResponseHierarchyRootNode          pHierarchyNode
                                                   , LoadResponseHierarchyRootNode          pParentHierarchyNode
                                                   , ObjectDefinition                       pObjectDefinition
                                                   , ServiceRequest                         pServiceRequest
                                                   , XmlDatabaseColumnDefinitionCollection  pColumnDefinitions
                                                   , SharedResultSetObjects                 pSharedResultSetObjects
                                                   , HierarchyElementColumns                pColumns
                                                   , int                                    pCurrentDepth
                                                   , string                                 pCrossJoin
                                                   )
  {
    // First the accounts.
    string crossJoin = string.IsNullOrEmpty(pCrossJoin)
      ? pHierarchyNode.Code
      : $"{pCrossJoin}.{pHierarchyNode.Code}";

    // All accounts of a node are yielded before any row of its child nodes, so a node's own
    // accounts always precede those of its descendants. Null Accounts is treated as none.
    if (pHierarchyNode.Accounts != null)
    {
      foreach (HierarchyAccount account in pHierarchyNode.Accounts)
      {
        // Room for the eight fixed columns set below plus the post-processed ones.
        var result = new SparseArray(pGlobalState, pExecutionOptions, 8 + pColumnDefinitions.PostProcessFields.Count, pObjectDefinition.GetFields(pGlobalState, pExecutionOptions, pSqlExecutionStep).Count);
        // This holds the Id of the node that holds the account, not an id of the account itself.
        result[pColumns.GetHierarchyIntegrationCodePosition()]   = pHierarchyNode.Id;
        result[pColumns.GetElementTypePosition()]                = account.Type;
        result[pColumns.GetElementCodePosition()]                = account.Code;
        result[pColumns.GetElementBalanceTypePosition()]         = account.BalanceType;
        // At the root there is no parent, so both parent columns stay null.
        result[pColumns.GetParentIntegrationCodePosition()]      = pParentHierarchyNode?.Id;
        result[pColumns.GetParentCodePosition()]                 = pParentHierarchyNode?.Code;
        // The path is the node's path plus the account code, so with pCrossJoin "A.B", node code
        // "C" and account code "4000" this gives "A.B.C.4000". The node path drops the leading dot
        // only when pCrossJoin is null or empty, so a root node's path is its own code.
        result[pColumns.GetHierarchyElementCodePosition()]       = $"{crossJoin}.{account.Code}";
        // An account takes the depth of the node that holds it, not that depth plus one.
        result[pColumns.GetDepthPosition()]                      = pCurrentDepth;

        // GetValue receives the row already holding the fixed columns, so those must be set before
        // this loop. Only columns whose GetValue is set are overwritten.
        foreach (XmlDatabaseColumnDefinition post_process_field in pColumnDefinitions.Fields)
        {
          if (post_process_field.GetValue != null)
          {
            result[post_process_field.Position]
              = post_process_field.GetValue(pGlobalState, pExecutionOptions, pSqlExecutionStep, null, pObjectDefinition, null, pServiceRequest.AdditionalInfo, result, pColumnDefinitions, post_process_field);
          }
        }

        // Possibly the cached result is of a lower status level.
        SharedResultSetObjects.CompressISparseArray(pGlobalState, pExecutionOptions, pSharedResultSetObjects, result);
        // Compression runs after the computed columns are filled, so the shared cache sees the
        // finished row.
        yield return result;
      }
    }

    if (pHierarchyNode.ChildNodes != null)
    {
      // All children share one depth, so it is computed once outside the loop.
      int xCurrentDepth = pCurrentDepth + 1;

      foreach (LoadResponseHierarchyRootNode child_node in pHierarchyNode.ChildNodes)
      {
        // Each level wraps the iterator of the level below, so a row from depth d passes through d
        // + 1 nested iterators before reaching the caller. Nothing here runs until the caller
        // enumerates, and each enumeration walks the tree again.
        foreach (ISparseArray result in HierarchyHelper(pGlobalState, pExecutionOptions, pSqlExecutionStep, child_node, pHierarchyNode, pObjectDefinition, pServiceRequest, pColumnDefinitions, pSharedResultSetObjects, pColumns, xCurrentDepth, crossJoin))
        {
          yield return result;
        }
      }
    }
  }

  /// <summary>
  /// Recursively provide an enumerator for the nodes in a hierarchy.
  /// </summary>
  /// <param name="pGlobalState">Global state for callbacks.</param>
  /// <param name="pExecutionOptions">Execution options for warnings and errors.</param>
  /// <param name="pSqlExecutionStep">Execution step for messages.</param>
  /// <param name="pHierarchyNode">Current hierarchic node for which to provide an enumerator.</param>
  /// <param name="pParentHierarchyNode">Parent hierarchic node of the current hierarchic node for which to provide an enumerator.</param>
  /// <param name="pCrossJoin">Hierarchy code of the parent.</param>
  /// <param name="pObjectDefinition">The object for which to provide rows.</param>
  /// <param name="pServiceRequest">More detailed information about the current service request.</param>
  /// <param name="pColumnDefinitions">Defines the database columns for which to provide values.</param>
  /// <param name="pSharedResultSetObjects">Object cache for a result set.</param>
  /// <param name="pColumns">Positions of the columns to fill.</param>
  /// <param name="pCurrentDepth">The current depth in the tree.</param>
  /// <returns>An iterator for the rows in this table.</returns>
  private IEnumerable<ISparseArray> HierarchyNodeHelper( GlobalState                            pGlobalState
                                                       , ExecutionOptions                       pExecutionOptions
                                                       , SqlExecutionStep                       pSqlExecutionStep
                                                       , LoadResponseHierarchyRootNode          pHierarchyNode
                                                       , LoadResponseHierarchyRootNode          pParentHierarchyNode
                                                       , string                                 pCrossJoin
                                                       , ObjectDefinition                       pObjectDefinition
                                                       , ServiceRequest                         pServiceRequest
                                                       , XmlDatabaseColumnDefinitionCollection  pColumnDefinitions
                                                       , SharedResultSetObjects                 pSharedResultSetObjects
                                                       , HierarchyNodeColumns                   pColumns
                                                       , int                                    pCurrentDepth
                                                       )
  {
    // First the node itself.
    string crossJoin = string.IsNullOrEmpty(pCrossJoin)
      ? pHierarchyNode.Code
      : $"{pCrossJoin}.{pHierarchyNode.Code}";

    // Room for the nine fixed columns set below plus the post-processed ones.
    var result = new SparseArray(pGlobalState, pExecutionOptions, 9 + pColumnDefinitions.PostProcessFields.Count, pObjectDefinition.GetFields(pGlobalState, pExecutionOptions, pSqlExecutionStep).Count);
    result[pColumns.GetHierarchyIntegrationCodePosition()]   = pHierarchyNode.Id;
    result[pColumns.GetHierarchyCodePosition()]              = pHierarchyNode.Code;
    result[pColumns.GetHierarchyNamePosition()]              = pHierarchyNode.Name;
    result[pColumns.GetHierarchyDescriptionPosition()]       = pHierarchyNode.Description;
    result[pColumns.GetTouchedPosition()]                    = pHierarchyNode.Touched;
    result[pColumns.GetParentIntegrationCodePosition()]      = pParentHierarchyNode?.Id;
    result[pColumns.GetParentCodePosition()]                 = pParentHierarchyNode?.Code;
    // A node row carries only its own path, for example "A.B.C", with no element code appended.
    result[pColumns.GetHierarchyElementCodePosition()]       = crossJoin;
    result[pColumns.GetDepthPosition()]                      = pCurrentDepth;

    foreach (XmlDatabaseColumnDefinition post_process_field in pColumnDefinitions.Fields)
    {
      if (post_process_field.GetValue != null)
      {
        result[post_process_field.Position]
          = post_process_field.GetValue(pGlobalState, pExecutionOptions, pSqlExecutionStep, null, pObjectDefinition, null, pServiceRequest.AdditionalInfo, result, pColumnDefinitions, post_process_field);
      }
    }

    // Possibly the cached result is of a lower status level.
    SharedResultSetObjects.CompressISparseArray(pGlobalState, pExecutionOptions, pSharedResultSetObjects, result);
    // The node is yielded before its children, so every parent row precedes the rows of its
    // subtree.
    yield return result;

    // Null ChildNodes marks a leaf and ends this branch.
    if (pHierarchyNode.ChildNodes != null)
    {
      int xCurrentDepth = pCurrentDepth + 1;

      foreach (LoadResponseHierarchyRootNode child_node in pHierarchyNode.ChildNodes)
      {
        // This node becomes the parent and its path the prefix for every child.
        foreach (ISparseArray child_result in HierarchyNodeHelper(pGlobalState, pExecutionOptions, pSqlExecutionStep, child_node, pHierarchyNode, crossJoin, pObjectDefinition, pServiceRequest, pColumnDefinitions, pSharedResultSetObjects, pColumns, xCurrentDepth))
        {
          yield return child_result;
        }
      }
    }
  }
}
