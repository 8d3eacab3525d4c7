using System.Text.Json.Serialization;

using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Parameter of a native routine.
    /// </summary>
    public class NativeRoutineParameter
    {
        /// <summary>
        /// The name of the parameter.
        /// </summary>
        private readonly string _name;

        /// <summary>
        /// The parameter mode: in, out, inout or return.
        /// </summary>
        private readonly NativeRoutineParameterDirection _direction;

        /// <summary>
        /// The type as thought by the database provider, like 'integer' or 'varchar'.
        /// 
        /// This should not be used to provide user feedback, to prevent unexpected verbose namings the user should never know about.
        /// </summary>
        private readonly string _databaseDataType;

        /// <summary>
        /// The .NET data type of the parameter.
        /// </summary>
        private readonly string _dotnetDataType;

        /// <summary>
        /// Available overload of the subject, numbered from 1 to n from more specific to less specific.
        ///
        /// Mainly to be compatible with PostgreSQL which has this "feature" as well.
        /// </summary>
        private readonly string _overload;

        /// <summary>
        /// The position, 1-based.
        /// </summary>
        private readonly int _position;

        /// <summary>
        /// Whether the parameter has a default value.
        /// </summary>
        private readonly bool _hasDefault;

        /// <summary>
        /// Initialization.
        /// </summary>
        public NativeRoutineParameter(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string name,
            string databaseDataType,
            string dotnetDataType,
            NativeRoutineParameterDirection direction,
            int position,
            bool hasDefault,
            string overload)
        {
            // All values are stored exactly as given, without validation; position is documented
            // as 1-based, but neither that nor a non-empty name is checked here.
            _name = name;
            _databaseDataType = databaseDataType;
            _dotnetDataType = dotnetDataType;
            // Direction covers in, out, inout and return, so a function's return value can appear
            // as a parameter in the list next to the real inputs.
            _direction = direction;
            _position = position;
            // A parameter with a default may be left out by the caller when the routine is
            // invoked.
            _hasDefault = hasDefault;
            // Overload repeats the routine's overload, so parameters of different overloads of one
            // routine can be told apart.
            _overload = overload;
        }
        /// <summary>
        /// The name of the parameter.
        /// </summary>
        public string Name => _name;

        /// <summary>
        /// The type of the parameter.
        /// </summary>
        public string DatabaseDataType => _databaseDataType;

        /// <summary>
        /// The .NET data type of the parameter.
        /// </summary>
        public string DotnetDataType => _dotnetDataType;

        /// <summary>
        /// The parameter mode: in, out, inout or return.
        /// </summary>
        public NativeRoutineParameterDirection Direction => _direction;

        /// <summary>
        /// The position, 1-based.
        /// </summary>
        public int Position => _position;

        /// <summary>
        /// Whether the parameter has a default value.
        /// </summary>
        public bool HasDefault => _hasDefault;

        /// <summary>   
        /// Available overload of the subject, numbered from 1 to n from more specific to less specific.
        ///
        /// Mainly to be compatible with PostgreSQL which has this "feature" as well.
        /// </summary>
        public string Overload => _overload;
    }
}
