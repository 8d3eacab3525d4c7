/*
 * Builds a new parameter list from a list of table-valued parameters, and returns null when that
 * list is empty. Each entry with non-empty metadata is looked up by that metadata in the list
 * being built. On a match, the entry's value is converted to the found parameter's .NET type.
 * Otherwise a new parameter is added, named after the metadata and typed by guessing from the
 * value.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;

namespace Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest
{
    /// <summary>
    /// The entries are processed in list order by GetParameterList.
    /// </summary>
    public class TableValuedParameters : List<TableValuedParameter>
    {
        public Draritix.Data.ParameterList GetParameterList(GlobalState owner, ExecutionOptions executionOptions)
        {
            // An empty collection gives null rather than an empty list, so callers must handle
            // null.
            if (this != null && this.Count > 0)
            {
                var ipl = new Draritix.Data.ParameterList();

                foreach (var parameter in this)
                {
                    if (!string.IsNullOrEmpty(parameter.ParameterMetadata))
                    {
                        object value = parameter.Value;

                        // The lookup runs against the list being built, so it can only find
                        // parameters added by earlier entries in this loop.
                        var targetParameter = ipl.GetParameterOrDefault(owner, executionOptions, parameter.ParameterMetadata) as Draritix.Data.Parameter;

                        if (targetParameter != null)
                        {
                            // Convert the value to the data type of the known parameter.
                            value = Draritix.Data.DataUtility.ConvertTo(owner, executionOptions, targetParameter.DotnetDataType, value, null, false);

                            // The converted value replaces whatever value the earlier entry stored
                            // on that parameter.
                            targetParameter.Value = value;
                        }
                        else
                        {
                            // Guess the data type from the value if unknown.
                            var parameterName = parameter.ParameterMetadata.TrimStart('@');
                            // The name above has every leading '@' stripped, so "@@id" and "@id"
                            // both become "id". The type depends on the value alone.
                            var parameterDataTypeName = Draritix.Data.DotnetDataType.GetGuessedDotnetDataTypeFromValue(owner, executionOptions, value);

                            targetParameter = new Draritix.Data.Parameter(owner, executionOptions, parameterName, parameterDataTypeName, value, false, null, false);

                            ipl.Add(owner, executionOptions, targetParameter);
                        }
                    }
                    else
                    {
                        var parameterNameDataType = (parameter.ParameterMetadata ?? string.Empty).Split(' ', StringSplitOptions.None);

                        if (parameterNameDataType.Length == 2)
                        {
                            // Map the SQL Server data type name to the .NET data type name.
                            var parameterName        = parameterNameDataType[0];
                            var parameterDataTypeName = parameterNameDataType[1];

                            var parameterDotnetDataTypeName = TdsDataModel.MapSystemDataTypeNameToDotnetDataTypeName(owner, executionOptions, parameterDataTypeName);

                            var targetParameter = new Draritix.Data.Parameter(owner, executionOptions, parameterName, parameterDotnetDataTypeName, null, false, null, false);

                            ipl.Add(owner, executionOptions, targetParameter);
                        }
                    }
                }

                return ipl;
            }

            return null;
        }
    }
}
