using System;
using System.Globalization;
using Draritix.Basics;
using NJsonSchema;
using NSwag;

namespace Draritix.Data.Providers.Swagger.Http;

/// <summary>
/// The type of a Swagger parameter or property and the conversion of a value to it, for the request the HTTP provider
/// builds from its parameters.
/// </summary>
public static class SwaggerParameterTypeUtility
{
    /// <summary>
    /// The JSON type (without Null) and format of a parameter, property or array item; a parameter with a schema (OpenAPI
    /// 3) takes the type of its schema.
    /// </summary>
    public static (JsonObjectType type, string format) GetTypeAndFormat(GlobalState owner, ExecutionOptions executionOptions, JsonSchema schema)
    {
        JsonSchema actual = schema is OpenApiParameter { Schema: { } parameterSchema } ? parameterSchema.ActualSchema : schema.ActualSchema;

        return (actual.Type & ~JsonObjectType.Null, actual.Format);
    }

    /// <summary>
    /// The value as the type and format want it: an integer, a number, a boolean, a date (yyyy-MM-dd) or date-time (ISO
    /// 8601) text, or else the value unchanged; null for null. A value that does not convert is an error naming the
    /// parameter and its object.
    /// </summary>
    public static object? GetParameterValueOrDefault(GlobalState owner, ExecutionOptions executionOptions, JsonObjectType type, string? format, object? value, string fullQualifiedName, string parameterName)
    {
        if (value == null)
        {
            return null;
        }

        try
        {
            switch (type)
            {
                case JsonObjectType.Integer:
                    return Convert.ToInt64(value, CultureInfo.InvariantCulture);
                case JsonObjectType.Number:
                    return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                case JsonObjectType.Boolean:
                    return Convert.ToBoolean(value, CultureInfo.InvariantCulture);
                case JsonObjectType.String when value is DateTime dateTime && format == "date":
                    return dateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                case JsonObjectType.String when value is DateTime dateTime:
                    return dateTime.ToString("o", CultureInfo.InvariantCulture);
                case JsonObjectType.String:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
                default:
                    return value;
            }
        }
        catch (Exception ex) when (ex is FormatException or InvalidCastException or OverflowException)
        {
            throw new DraritixSqlException(owner, executionOptions, "itgensgr378", $"The value '{value}' of parameter '{parameterName}' of '{fullQualifiedName}' is no {type}.", innerException: ex, tableName: fullQualifiedName, parameter1: parameterName);
        }
    }
}
