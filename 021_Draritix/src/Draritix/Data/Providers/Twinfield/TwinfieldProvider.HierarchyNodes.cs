/*
 * Flattens a Twinfield hierarchy tree into result rows by walking it depth-first and lazily
 * yielding each node before its children. For every node, a pooled sparse array is filled with the
 * node's fixed columns, its dotted code path and its depth, plus any computed field values, then
 * compressed against objects shared across the result set. Any failure while building a row is
 * tagged with the request's partition code and rethrown.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Draritix.Basics;
using Draritix.Data.Providers.Twinfield.Hierarchy;
using Draritix.Data.Providers.Soap;
using Microsoft.OData.Edm;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Npgsql;
using NpgsqlTypes;
using Microsoft.Data.SqlClient;
using System.Runtime.CompilerServices;

namespace Draritix.Data.Providers.Twinfield;

/// <summary>
/// Implementation of a Draritix.Data.Provider.IProvider for the Twinfield provider.
///
/// The Twinfield provider executes SQL on web services on Twinfield's infrastructure.
/// </summary>
public partial class TwinfieldProvider : SoapWithOAuthProvider
{
	/// <summary>
	/// Recursive iterator where a root call passes a null parent and an empty path. Each nested
	/// call adds one level to the recursion, so stack depth follows tree depth.
	/// </summary>
	private IEnumerable<SparseArray> EnumerateNodes(GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep sqlExecutionStep,
		SparseArrayPool sparseArrayPool,
		LoadResponseHierarchyRootNode hierarchyNode,
		LoadResponseHierarchyRootNode parentHierarchyNode,
		string parentNodePath,
		ObjectDefinition objectDefinition,
		ServiceRequest serviceRequest,
		XmlDatabaseColumnDefinitionCollection fieldDefinitions,
		SharedResultSetObjects sharedObjects,
		HierarchyColumns columns,
		int level)
	{
		string nodePath;
		SparseArray result;

		try
		{
			// A root "A" gets path "A", and its child "B" gets "A.B".
			nodePath = string.IsNullOrEmpty(parentNodePath) ? 
				hierarchyNode.Code : 
				$"{parentNodePath}.{hierarchyNode.Code}";
			
            // The 9 matches the nine fixed columns filled below.
            result = SparseArray.CreateWithPooling(owner, executionOptions,
                9 + fieldDefinitions.PostProcessFields.Count, 
                objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep).Count, sparseArrayPool);

			result[columns.I_IDENTIFICATIE] = hierarchyNode.Id;
			result[columns.I_CODE] = hierarchyNode.Code;
			result[columns.I_NAAM] = hierarchyNode.Name;
			result[columns.I_OMSCHRIJVING] = hierarchyNode.Description;
			
			result[columns.I_AANGEPAST_OP] = hierarchyNode.Touched;

			// Parent columns stay null for root nodes.
			result[columns.I_PARENT_IDENTIFICATIE] = 
				parentHierarchyNode?.Id;
			result[columns.I_PARENT_CODE] = 
				parentHierarchyNode?.Code;
			
			result[columns.I_CODE_VOLLEDIG] = 
				nodePath;
			result[columns.I_NIVEAU] = 
				level;
			
			foreach(XmlDatabaseColumnDefinition currentField in fieldDefinitions.Fields)
			{
				if (currentField.GetValue != null)
				{
					XmlNode? unused=null;
					string? golfPendingName = null;
					AdditionalResultInformation resultInformation = serviceRequest.AdditionalInfo;
	
					// The row being built is passed in, so a computed field can read the fixed
					// columns already set.
					result[currentField.Position] = currentField.GetValue(
						owner,
						executionOptions,
						sqlExecutionStep,
						unused,
						objectDefinition,
						golfPendingName,
						resultInformation,
						result,
						fieldDefinitions,
						currentField);
				}
			}

            SharedResultSetObjects.CompressISparseArray(owner, executionOptions, sqlExecutionStep, sharedObjects, result);
		}
		catch (Exception e)
		{
			// The partition code is attached before rethrowing, so the error shows which partition
			// failed.
			e.Data.AddOrKeepUntyped (owner, executionOptions, "draritix-exception-partition", serviceRequest.PartitionCode, false);

			throw;
		}

        // C# forbids yield inside a try with a catch, so the row is built first and yielded here.
        yield return result;
		
		if (hierarchyNode.ChildNodes != null)
		{
            int nextLevel = level + 1;

            foreach (LoadResponseHierarchyRootNode childNode in hierarchyNode.ChildNodes)
			{
				// Child rows follow their parent, giving pre-order output.
				foreach (SparseArray loadResponseHierarchyRootNode in
				         EnumerateNodes(
					         owner, executionOptions, sqlExecutionStep, sparseArrayPool, childNode,
					         hierarchyNode, nodePath, objectDefinition, serviceRequest,
					         fieldDefinitions, sharedObjects, columns, nextLevel))
				{
					yield return loadResponseHierarchyRootNode;
				}
			}
		}
	}
}
