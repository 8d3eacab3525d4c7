/*
 * Static helpers that turn loosely typed query values into UUIDs, converting each input through
 * the shared owner and execution options and building a UUID only when every conversion yields a
 * value.
 */
using System;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1
{
    /// <summary>
    /// Visitor which creates of an Draritix.Data query expression construction.
    /// </summary>
    internal partial class TransformToExpression
        : DraritixSQLBaseVisitor<ExpressionAndFilter>
    {
        public static Guid? UuidGenerateNameBased(GlobalState owner, ExecutionOptions executionOptions, int version, object? namespaceValue, object? name)
        {
            var convertedNamespace = DataUtility.ConvertToGuid(owner, executionOptions, namespaceValue);
            var convertedName = DataBasicUtility.ConvertToString(owner, executionOptions, name);

            // A null namespace or name yields null rather than reaching the builder; the version
            // is passed through unchecked.
            return convertedNamespace.HasValue && convertedName != null
                ? Basics.UuidUtility.CreateNameBased(version, convertedNamespace.Value, convertedName)
                : null;
        }

        public static Guid? UuidGenerateVersion8(GlobalState owner, ExecutionOptions executionOptions, object? data)
        {
            var convertedData = DataUtility.ConvertToGuid(owner, executionOptions, data);

            // The builder takes a whole GUID, so data that does not convert to one gives null.
            return convertedData.HasValue
                ? Basics.UuidUtility.CreateVersion8(convertedData.Value)
                : null;
        }
    }
}
