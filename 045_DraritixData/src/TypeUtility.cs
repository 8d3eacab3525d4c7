using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Collections.Concurrent;
using System.Reflection;
using Draritix.Basics;
using static Draritix.Basics.ExtensionMethods;

namespace Draritix.Data
{
    /// <summary>
    ///     Convenience methods around types.
    /// </summary>
    public static class TypeUtility
    {
        /// <summary>
        ///     Converts a name in text format to a .NET type.
        ///     <ul>
        ///         <li>The datatype "Byte[]" is commonly used in ETL tools, however .NET wants it written in one word, as 'Byte[]' and writes onwards with a lower case for Byte. This method uses a case intensitive comparison to ensure it matches.</li>
        ///         <li>The datatype "string" is commonly used in SQL Server.</li>
        ///     </ul>
        /// </summary>
        /// <param name="owner">Global state holder.</param>
        /// <param name="executionOptions">Context to store execution data.</param>
        /// <param name="typeName">Name by which a type is identified.</param>
        /// <param name="failOnError">Determines whether to raise an exception on an error or silently return nothing.</param>
        /// <returns>.NET type if succesful.</returns>
        public static Type GetType(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string typeName,
            bool failOnError = true)
        {
            if (string.IsNullOrEmpty(typeName))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendid060", "Type not specified.");
            }
            try
            {
                switch (typeName.ToLower())
                {
                    case "boolean":
                        return typeof(bool?);

                    case "byte":
                        return typeof(byte?);

                    case "binary":
                    case "byte[]":
                        return typeof(Byte[]);

                    case "char":
                        return typeof(char?);

                    case "date":
                    case "datetime":
                        return typeof(DateTime?);

                    case "datetimeoffset":
                        return typeof(DateTimeOffset?);

                    case "decimal":
                        return typeof(decimal?);

                    case "double":
                        return typeof(double?);

                    case "single":
                    case "float":
                        return typeof(float?);

                    case "guid":
                        return typeof(Guid?);

                    case "int16":
                        return typeof(Int16?);

                    case "int32":
                        return typeof(Int32?);

                    case "int64":
                        return typeof(Int64?);

                    case "object":
                        return typeof(object);

                    case "sbyte":
                        return typeof(SByte);

                    case "string":
                        return typeof(string);

                    case "timespan":
                        return typeof(TimeSpan?);

                    case "uint16":
                        return typeof(UInt16);

                    case "uint32":
                        return typeof(UInt32);

                    case "uint64":
                        return typeof(UInt64);

                    case "null":
                        return typeof(string);

                    default:

                        var commaPos = typeName.IndexOf(',');
                        if (commaPos > 0)
                        {
                            var fullTypeName = typeName.Substring(0, commaPos);
                            if (!string.IsNullOrEmpty(fullTypeName))
                            {
                                fullTypeName = fullTypeName.TrimAllWhitespaces();
                            }

                            var assemblyName = typeName.Substring(commaPos + 1);
                            if (!string.IsNullOrEmpty(assemblyName))
                            {
                                assemblyName = assemblyName.TrimAllWhitespaces();
                            }

                            try
                            {
#pragma warning disable RS1035
                                var r = Assembly.Load(assemblyName);
#pragma warning restore RS1035

                                DraritixTrace.WriteLine(owner, executionOptions, $"Assembly information for type {typeName} follows.", "itgensuy095", LoggingLevel.Debug);

                                AssemblyInfo.InfoToTrace(owner, executionOptions, r);

                                return r.GetType(fullTypeName, failOnError);
                            }
                            catch (Exception)
                            {
                                if (failOnError)
                                {
                                    throw;
                                }

                                return null;
                            }
                        }

                        return Type.GetType(typeName, true);
                }
            }
            catch (Exception)
            {
                if (failOnError)
                {
                    throw;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        ///     Returns a converter to convert a value of one type to another type.
        /// </summary>
        /// <param name="owner">Global state holder.</param>
        /// <param name="executionOptions">Context to store execution data.</param>
        /// <param name="toColumn">Destination column to maintain a bit of context.</param>
        /// <param name="toType">Destination type to which to convert a source type.</param>
        /// <param name="fromColumn">Source column to maintain a bit of context.</param>
        /// <param name="fromType">Source .NET type.</param>
        /// <param name="format">Format to use for conversion; may be null or empty if not applicable.</param>
        /// <returns>.NET compatible type.</returns>
        public static Func<object, object> GetTypeConverter(
            GlobalState owner,
            ExecutionOptions executionOptions,
            DatabaseColumn toColumn,
            Type toType,
            DatabaseColumn fromColumn,
            Type fromType,
            string format = null)
        {
            try
            {
                Func<object, object> converter;

                // Determine generic converters only to be invoked if the specific fields differ in .NET type.
                if (
                    toType == fromType
                )
                {
                    // Databases will mostly store in the 'right' data type.
                    return null;
                }
                
                // ReSharper disable once ConvertIfStatementToSwitchStatement
                if (toType == typeof(bool) || toType == typeof(bool?))
                {
                    converter = (a) => BoxedValues.Of(DataUtility.ConvertToBoolean(owner, executionOptions, a));
                }
                else if (toType == typeof(char) || toType == typeof(char?))
                {
                    converter = (a) => BoxedValues.Of(DataUtility.ConvertToChar(owner, executionOptions, a));
                }
                else if (toType == typeof(byte[]) || toType == typeof(byte?[]))
                {
                    converter = (a) => DataUtility.ConvertToByteArr(owner, executionOptions, a);
                }
                else if (toType == typeof(DateTime) || toType == typeof(DateTime?))
                {
                    converter = (a) => BoxedValues.Of(DataUtility.ConvertToDateTime(owner, executionOptions, a, format));
                }
                else if (toType == typeof(TimeSpan) || toType == typeof(TimeSpan?))
                {
                    converter = (a) => BoxedValues.Of(DataUtility.ConvertToTimeSpan(owner, executionOptions, a));
                }
                else if (toType == typeof(decimal) || toType == typeof(decimal?))
                {
                    converter = (a) => BoxedValues.Of(DataUtility.ConvertToDecimal(owner, executionOptions, a));
                }
                else if (toType == typeof(String))
                {
                    converter = (a) => DataBasicUtility.ConvertToString(owner, executionOptions, a);
                }
                else if (toType == typeof(char[]))
                {
                    converter = (a) => DataUtility.ConvertToCharArray(owner, executionOptions, a);
                }
                else if (toType == typeof(Int16) || toType == typeof(Int16?))
                {
                    converter = (a) => BoxedValues.Of(DataUtility.ConvertToShort(owner, executionOptions, a));
                }
                else if (toType == typeof(Int32) || toType == typeof(Int32?))
                {
                    converter = (a) => BoxedValues.Of(DataUtility.ConvertToInt32(owner, executionOptions, a));
                }
                else if (toType == typeof(Int64) || toType == typeof(Int64?))
                {
                    converter = (a) => BoxedValues.Of(DataUtility.ConvertToLong(owner, executionOptions, a));
                }
                else if (toType == typeof(float) || toType == typeof(float?))
                {
                    converter = (a) => DataUtility.ConvertToFloat(owner, executionOptions, a);
                }
                else if (toType == typeof(double) || toType == typeof(double?))
                {
                    converter = (a) => BoxedValues.Of(DataUtility.ConvertToDouble(owner, executionOptions, a));
                }
                else if (toType == typeof(Guid) || toType == typeof(Guid?))
                {
                    converter = (a) => DataUtility.ConvertToGuid(owner, executionOptions, a);
                }
                else if (toType == typeof(Byte) || toType == typeof(Byte?))
                {
                    converter = (a) => BoxedValues.Of(DataUtility.ConvertToByte(owner, executionOptions, a));
                }
                else if (toType == typeof(UInt16) || toType == typeof(UInt16?))
                {
                    converter = (a) => BoxedValues.Of(DataUtility.ConvertToUShort(owner, executionOptions, a));
                }
                else if (toType == typeof(UInt32) || toType == typeof(UInt32?))
                {
                    converter = (a) =>  DataUtility.ConvertToUInt32(owner, executionOptions, a);
                }
#if NETCOREAPP
                else if (toType == typeof(DateTimeOffset) || toType == typeof(DateTimeOffset?))
                {
                    converter = (a) => DataUtility.ConvertToDateTimeOffset(owner, executionOptions, a);
                }
#endif
                else if (toType == typeof(NullDataType))
                {
                    converter = (a) => a;
                }
                else if (toType == typeof(Object))
                {
                    converter = (a) => DataUtility.ConvertToObject(owner, executionOptions, a);
                }
                else
                {
                    var stringBuilder = new StringBuilder(128);

                    stringBuilder.Append("Incompatible data types when joining ");
                    if (toColumn != null)
                    {
                        stringBuilder.Append(" column '");
                        stringBuilder.Append(toColumn.Name);
                        stringBuilder.Append("'");
                    }

                    stringBuilder.Append(" with type ");
                    stringBuilder.Append(toType.GetReadableName());

                    stringBuilder.Append(" and ");

                    if (fromColumn != null)
                    {
                        stringBuilder.Append(" column '");
                        stringBuilder.Append(fromColumn.Name);
                        stringBuilder.Append("'");
                    }

                    if (fromType != null)
                    {
                        stringBuilder.Append(" with type ");
                        stringBuilder.Append(fromType.GetReadableName());
                    }
                    else
                    {
                        stringBuilder.Append(" unspecified type");
                    }
                    stringBuilder.Append(".");

                    throw new DraritixSystemException(owner, executionOptions, "itgensuy017", stringBuilder.ToString());
                }

                // Return an anonymous tracing converter.
                return a =>
                {
                    try
                    {
                        return converter(a);
                    }
                    catch (Exception ex)
                    {
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-type-converter-from-name", fromColumn?.Name, false);
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-type-converter-to-name", toColumn?.Name, false);

                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-type-converter-from-position", fromColumn?.Position, false);
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-type-converter-to-position", toColumn?.Position, false);

                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-type-converter-from-origin", fromColumn?.Origin, false);
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-type-converter-to-origin", toColumn?.Origin, false);

                        throw;
                    }
                };
            }
            catch (Exception ex)
            {
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-type-converter-from-type", fromType?.FullName, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-type-converter-to-type", toType?.FullName, false);

                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-type-converter-from-name", fromColumn?.Name, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-type-converter-to-name", toColumn?.Name, false);

                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-type-converter-from-position", fromColumn?.Position, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-type-converter-to-position", toColumn?.Position, false);

                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-type-converter-from-origin", fromColumn?.Origin, false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-type-converter-to-origin", toColumn?.Origin, false);

                throw;
            }
        }

        private static readonly ConcurrentDictionary<Type, Dictionary<string, (string[], PropertyInfo)>>
            mappingAliasCache =
                new ConcurrentDictionary<Type, Dictionary<string, (string[], PropertyInfo)>>();

        /// <summary>
        ///     Returns all database column names or a set of column name aliases and the corresponding properties available.
        ///     Used for type mapping as used in TypeUtility.GetTypeMapping.
        /// </summary>
        /// <typeparam name="T">Model class.</typeparam>
        /// <param name="owner">Global state holder.</param>
        /// <param name="executionOptions">Context to store execution data.</param>
        /// <param name="sqlExecutionStep">SQL execution step to show in case of an error.</param>
        /// <returns>A dictionary to lookup the object multiple ways of a T.</returns>
        public static Dictionary<string, (string[], PropertyInfo)> GetTypeMappingAliases<T>(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep)
        {
            var type = typeof(T);

            return TypeUtility.GetTypeMappingAliases(owner, executionOptions, sqlExecutionStep, type);
        }

        /// <summary>
        ///     Returns all database column names or a set of column name aliases and the corresponding properties available.
        ///     Used for type mapping as used in TypeUtility.GetTypeMapping.
        /// </summary>
        /// <param name="owner">Global state holder.</param>
        /// <param name="executionOptions">Context to store execution data.</param>
        /// <param name="sqlExecutionStep">SQL execution step to show in case of an error.</param>
        /// <param name="type">Type to get the mapping aliases of.</param>
        /// <returns>A dictionary to lookup the object multiple ways of a T.</returns>
        public static Dictionary<string, (string[], PropertyInfo)> GetTypeMappingAliases(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            Type type
        )
        {
            return
                mappingAliasCache.GetOrAdd(type, (a) =>
                {
                    var properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public);

                    var result = new Dictionary<string, (string[], PropertyInfo)>();

                    foreach (var property in properties)
                    {
                        var propertyName = property.Name;

                        var nameAtt = property.GetCustomAttribute<ObtaRelbaseColumnNameAttribute>();
                        if (nameAtt != null)
                        {
                            string[] v2;

                            var aliases = nameAtt.Aliases;
                            if (aliases != null && aliases.Length > 0)
                            {
                                v2 = aliases;
                            }
                            else
                            {
                                v2 = new[] {propertyName};
                            }

                            result.AddSafe(owner, executionOptions, propertyName, (v2, property), null);
                        }
                    }

                    return result;
                });
        }

        /// <summary>
        ///     Returns a type mapping from database column position to class property.
        /// </summary>
        /// <typeparam name="T">Model class.</typeparam>
        /// <param name="owner">Global state holder.</param>
        /// <param name="executionOptions">Context to store execution data.</param>
        /// <param name="sqlExecutionStep">SQL execution step to show in case of an error.</param>
        /// <param name="databaseColumns">Columns for to generate a type mapping.</param>
        /// <param name="sourceObjectDefinition">Source in database to show in case of an error.</param>
        /// <param name="sourceEntityFieldCollection">Source in Draritix Box to show in case of an error.</param>
        /// <returns>An type mapping from database column number to class property.</returns>
        public static Dictionary<int, (DatabaseColumn, PropertyInfo)> GetTypeMapping<T>(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            DatabaseColumnDefinitionCollection databaseColumns,
            ObjectDefinition sourceObjectDefinition,
            EntityFieldCollection sourceEntityFieldCollection
        ) where T : new()
        {
            var type = typeof(T);

            return GetTypeMapping(
                owner, executionOptions,
                sqlExecutionStep,
                type, databaseColumns,
                sourceObjectDefinition,
                sourceEntityFieldCollection);
        }

        /// <summary>
        ///     Returns a type mapping from database column position to class property.
        /// </summary>
        /// <param name="owner">Global state holder.</param>
        /// <param name="executionOptions">Context to store execution data.</param>
        /// <param name="sqlExecutionStep">SQL execution step to show in case of an error.</param>
        /// <param name="type">Model to get the mapping of.</param>
        /// <param name="databaseColumns">Columns for to generate a type mapping.</param>
        /// <param name="sourceObjectDefinition">Source in database to show in case of an error.</param>
        /// <param name="sourceEntityFieldCollection">Source in Draritix Box to show in case of an error.</param>
        /// <returns>An type mapping from database column number to class property.</returns>
        public static Dictionary<int, (DatabaseColumn, PropertyInfo)> GetTypeMapping(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            Type type,
            DatabaseColumnDefinitionCollection databaseColumns,
            ObjectDefinition sourceObjectDefinition,
            EntityFieldCollection sourceEntityFieldCollection
        )
        {
            try
            {
                var result = new Dictionary<int, (DatabaseColumn, PropertyInfo)>();

                var databaseColumnByName =
                    databaseColumns
                        .Select((a, b) => (a, b))
                        .ToDictionarySafe(owner, executionOptions,
                            t => t.a.Name,
                            t => t, SqlUtility.ColumnNameComparer);

                var aliasesWithoutDirectMatch = new List<string>();

                var mappingsOrAlias = GetTypeMappingAliases(owner, executionOptions, 
                    sqlExecutionStep, type);

                foreach (var (aliases, property) in mappingsOrAlias.Values)
                {
                    var matchFound = false;

                    foreach (var alias in aliases)
                    {
                        if (databaseColumnByName.TryGetValue(alias, out var v))
                        {
                            result.AddSafe(owner, executionOptions, v.Item2, (v.Item1, property), null);
                            matchFound = true;
                            break;
                        }
                    }

                    if (!matchFound)
                    {
                        aliasesWithoutDirectMatch.AddRange(aliases);
                    }
                }

                if (!result.Any())
                {
                    var typeName = type.FullName;
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenemd029", 
                        $"There is not a single property with a mapping of model '{typeName}'.",
                        $"Please define attributes on the type '{typeName}'.",
                        typeName);
                }
                else
                {
                    if (aliasesWithoutDirectMatch.Any())
                    {
                        var aliasesConcatenatedInput = StringifyFormat.JoinNull(",", aliasesWithoutDirectMatch);

                        var typeName = type.FullName;

                        var fullQualifiedObjectName = sourceObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
                        if (string.IsNullOrEmpty(fullQualifiedObjectName))
                        {
                            fullQualifiedObjectName = sourceEntityFieldCollection?.GetFullQualifiedName(owner, executionOptions);
                        }

                        var databaseColumnNamesSomeExamples =   // Only display some examples.
                            StringifyFormat.JoinNull(",",
                            databaseColumns
                                .Take(3)
                                .Select(a => a.Name));

                        var ex = new DraritixSystemException(
                            owner,
                            executionOptions, 
                            "itgenemd027", 
                            $"Can't find the {aliasesWithoutDirectMatch.Count:N0} following column aliases of model '{typeName}' in the list of {databaseColumns.Count:N0} database columns: {aliasesConcatenatedInput}",
                            $"Please add columns to the database table '{fullQualifiedObjectName}', remove the properties from the type '{typeName}' or use others such as {databaseColumnNamesSomeExamples}.",
                            parameter1 : typeName);

                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-type-mapping-type", typeName, false);
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-type-mapping-table-name", fullQualifiedObjectName, false);
                        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-type-mapping-aliases", aliasesConcatenatedInput, false);

                        throw ex;
                    }
                }

                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
