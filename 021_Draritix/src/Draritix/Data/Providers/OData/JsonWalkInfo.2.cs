/*
 * Holds one node met while walking JSON: its path, name, raw value, optional data format, .NET
 * type, a converter to a .NET object and a column definition, with a debug text built from name,
 * path and type.
 */
using System;
using Draritix.Data.Providers.NuGet;

namespace Draritix.Data.Providers.OData
{
    public partial class JsonWalkInfo
    {
        private bool? _isPrimitive;
        private readonly string _path;
        private readonly string _name;
        private readonly string _value;
        private readonly DataFormat? _format;
        private readonly Type _type;
        private readonly Func<object, object> _convertToDotnet;
        private readonly JsonDatabaseColumnDefinition _column;

        /// <summary>
        /// String representation for debugging.
        /// </summary>
        public override string ToString()
        {
            return $"{Name} (Path '{Path}', Type '{Type}')";
        }
    }
}
