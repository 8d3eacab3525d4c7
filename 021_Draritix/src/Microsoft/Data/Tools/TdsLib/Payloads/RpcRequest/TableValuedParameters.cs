/*
 * Turns the table-valued parameter list into a ParameterList for a request, reading each entry's
 * ParameterMetadata either as a value assignment or as a "name type" declaration. Entries are
 * handled in list order, and later entries can update parameters that earlier entries added. The
 * string form joins the items with commas inside "TableValuedParameters[...]".
 */
using System;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;

namespace Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest
{
    ///<inheritdoc/>
    public class TableValuedParameters : List<TableValuedParameter>
    {
        ///<inheritdoc/>
        public TableValuedParameters(IEnumerable<TableValuedParameter> collection) : base(collection)
        { }

        ///<inheritdoc/>
        public TableValuedParameters()
        { }

        ///<inheritdoc/>
        public override string ToString()
        {
            return "TableValuedParameters[" + StringifyFormat.JoinNull(",", this) + "]";
        }

        /// <summary>
        /// Gets the parameter list.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <returns>Parameter list or null in case of no parameters in list.</returns>
        public ParameterList GetParameterList(GlobalState owner, ExecutionOptions executionOptions)
        {            
            // An empty list gives null rather than an empty ParameterList, so callers must check
            // for null.
            if (this != null && this.Count > 0)
            {
                ParameterList result = new ParameterList();

                foreach (TableValuedParameter parameter in this)
                {
                    // Metadata without a space is read as a parameter name that carries a value.
                    // Null or empty metadata matches neither branch, so that entry is skipped.
                    if (!string.IsNullOrEmpty(parameter.ParameterMetadata) && parameter.ParameterMetadata.IndexOf(' ') < 0)
                    {
                        object typedValue = parameter.Value;

                        // The lookup only sees parameters added earlier in this loop, so a
                        // declaration must come before its value for the value to be converted to
                        // the declared type.
                        Parameter existingParameter = result.GetParameterOrDefault(owner, executionOptions, parameter.ParameterMetadata);
                        if (existingParameter != null)
                        {
                            typedValue = DataUtility.ConvertTo(owner, executionOptions,
                                existingParameter.DotnetDataType, typedValue, null, false);

                            existingParameter.Value = typedValue;
                        }
                        else
                        {
                            // TrimStart removes every leading '@', so "@@id" becomes "id".
                            string parameterName = parameter.ParameterMetadata.TrimStart('@');

                            // With no earlier declaration, the type is guessed from the runtime
                            // value.
                            string guessedDotnetDatatypeName = DotnetDataType.GetGuessedDotnetDataTypeFromValue(owner, executionOptions, typedValue);

                            existingParameter = new Parameter(owner, executionOptions, parameterName, guessedDotnetDatatypeName, typedValue);

                            result.Add(owner, executionOptions, existingParameter);
                        }
                    }
                    else if (!string.IsNullOrEmpty(parameter.ParameterMetadata))
                    {
                        string[] parameterNameAndDatatype = parameter.ParameterMetadata.Split(' ');
                        // Only exactly two parts are accepted; "@a  int" has two spaces, splits
                        // into three parts and is skipped without error.
                        if (parameterNameAndDatatype.Length == 2)
                        {
                            string parameterName = parameterNameAndDatatype[0];
                            string datatypeName = parameterNameAndDatatype[1];

                            string dotnetDatatypeName = TdsDataModel.MapSystemDataTypeNameToDotnetDataTypeName(owner, executionOptions, datatypeName);

                            // A declared parameter is added without a value; a later value entry
                            // for it supplies one.
                            Parameter parameterToAdd = new Parameter(owner, executionOptions, parameterName, dotnetDatatypeName);

                            result.Add(owner, executionOptions, parameterToAdd);
                        }
                    }
                }

                return result;
            }

            return null;
        }
    }
}
