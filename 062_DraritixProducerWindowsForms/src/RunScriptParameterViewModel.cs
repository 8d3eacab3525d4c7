using System;
using System.Collections.Generic;
using System.Windows;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// View model for reporting one parameter.
    /// </summary>
    public class RunScriptParameterViewModel
        : ViewModelBase
    {
        /// <summary>
        /// All supported .NET data types for parameters.
        /// </summary>
        private static readonly HashSet<String> DataTypesSupported = new HashSet<string>
                                                                     {
                                                                         "boolean", "string", "datetime", "int64", "int32", "int16", "decimal", "double", "float", "uint64", "uint32", "uint16", "char", "datetimeoffset", "guid", "timespan"
                                                                     };

        /// <summary>
        /// The value argument is not checked against the data type; only the type name is validated
        /// here.
        /// </summary>
        public RunScriptParameterViewModel(GlobalState owner, ExecutionOptions executionOptions, PluginParameter pluginParameter, String dotnetDataType, Object value)
            : base(owner, executionOptions)
        {
            // The checks run in this order because the later messages read pluginParameter.Code,
            // which needs a non-null parameter.
            if ( pluginParameter == null )
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenrvl006", "Plugin parameter is null.");
            }

            // Null and empty type names are rejected before the lookup, so the set is never
            // queried with null.
            if ( string.IsNullOrEmpty(dotnetDataType) )
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenrvl007", "Data type is missing for parameter '" + pluginParameter.Code + "'." );
            }

            // The lookup uses the default string comparer, so it is case-sensitive and the name
            // must be lower case and without namespace. For example, "int32" is accepted, but
            // "Int32" and "System.Int32" are rejected.
            if ( !DataTypesSupported.Contains( dotnetDataType ) )
            {
                throw new DraritixSystemException( owner, executionOptions, "itgenrvl008", "Data type '" + dotnetDataType + "' is not supported for parameter '" + pluginParameter.Code + "'.", "Please contact Draritix Support.");
            }

            // Properties are copied from the parameter rather than referencing it, so edits made
            // in the screen never change the plug-in definition. The data type comes from the
            // dotnetDataType argument, not from pluginParameter.DotnetDataType.
            Code = pluginParameter.Code;
            Description = pluginParameter.Description;
            DotnetDataType = dotnetDataType;
            Documentation = pluginParameter.Documentation;
            // Value is set last, after all the checks have passed, so an invalid parameter never
            // produces a partially filled view model.
            Value = value;
        }
        
        /// <summary>
        /// Name of the parameter.
        /// </summary>
        public String Code
        {
            get => GetValue<String>(CodeProperty);
            set => SetValue(CodeProperty, value);
        }

        /// <summary>
        /// Registration for binding data to <see cref="Code"/>.
        /// </summary>
        public static readonly DependencyProperty CodeProperty =
            DependencyProperty.Register(nameof(Code), typeof(String), typeof(RunScriptParameterViewModel));

        /// <summary>
        /// Description of the parameter.
        /// </summary>
        public String Description
        {
            get => GetValue<String>(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        /// <summary>
        /// Registration for binding data to <see cref="Description"/>.
        /// </summary>
        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register(nameof(Description), typeof(String), typeof(RunScriptParameterViewModel));

        /// <summary>
        /// Type of the parameter.
        /// </summary>
        public String DotnetDataType
        {
            get => GetValue<String>(DotnetDataTypeProperty);
            set => SetValue(DotnetDataTypeProperty, value);
        }

        /// <summary>
        /// Registration for binding data to <see cref="DotnetDataType"/>.
        /// </summary>
        public static readonly DependencyProperty DotnetDataTypeProperty =
            DependencyProperty.Register(nameof(DotnetDataType), typeof(String), typeof(RunScriptParameterViewModel));

        /// <summary>
        /// Documentation for the parameter.
        /// </summary>
        public String Documentation
        {
            get => GetValue<String>(DocumentationProperty);
            set => SetValue(DocumentationProperty, value);
        }

        /// <summary>
        /// Registration for binding data to <see cref="Documentation"/>.
        /// </summary>
        public static readonly DependencyProperty DocumentationProperty =
            DependencyProperty.Register(nameof(Documentation), typeof(String), typeof(RunScriptParameterViewModel));

        /// <summary>
        /// Current value for the parameter.
        /// </summary>
        public object Value
        {
            get => GetValue<object>(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        /// <summary>
        /// Registration for binding data to <see cref="Value"/>.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(object), typeof(RunScriptParameterViewModel));

        /// <summary>
        /// Displays the code of the parameter and current value in a gui condition.
        /// </summary>
        /// <returns>Parameter and current value.</returns>
        public override string ToString()
        {
            // A null Code or Value shows as empty text. For example, Code "Top", Value 10 and type
            // "int32" gives "Top: 10 (int32)".
            return $"{Code}: {Value} ({DotnetDataType})";
        }
    }
}
