using System;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Marks a method of the worksheet functions (UdfHub, UdfExactOnline) as a function offered to Excel, with its name and
    /// description.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExcelFunctionAttribute : Attribute
    {
        public ExcelFunctionAttribute()
        {
        }

        public ExcelFunctionAttribute(string description)
        {
            Description = description;
        }

        public string Name { get; set; }

        public string Description { get; set; }
    }

    /// <summary>
    /// Describes an argument of a worksheet function: on the function, one for each argument in order, or on the parameter
    /// itself; with the value the argument takes when it is left out.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter, AllowMultiple = true)]
    public sealed class ExcelArgumentAttribute : Attribute
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public object DefaultArgument { get; set; }
    }

    /// <summary>
    /// The kinds of the worksheet functions' parameters: an option changes how the result is given.
    /// </summary>
    public enum ExcelFunctionParameterKind
    {
        Option
    }

    /// <summary>
    /// Marks a parameter of a worksheet function with its kind.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class ExcelFunctionParameterAttribute : Attribute
    {
        public ExcelFunctionParameterAttribute(ExcelFunctionParameterKind kind)
        {
            Kind = kind;
        }

        public ExcelFunctionParameterKind Kind { get; }
    }

    /// <summary>
    /// How an outside function's parameter is looked up: the field of a line of an XML table.
    /// </summary>
    public enum ExternalFunctionParameterType
    {
        XmlTableLineMethod
    }

    /// <summary>
    /// Marks a parameter of a worksheet function with the way its value is looked up.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class ExternalFunctionParameterTypeAttribute : Attribute
    {
        public ExternalFunctionParameterTypeAttribute(ExternalFunctionParameterType type)
        {
            Type = type;
        }

        public ExternalFunctionParameterType Type { get; }
    }

    /// <summary>
    /// The SQL statement that gives the value of a worksheet function's parameter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class ExternalFunctionParameterSqlValueAttribute : Attribute
    {
        public ExternalFunctionParameterSqlValueAttribute(string sql)
        {
            Sql = sql;
        }

        public string Sql { get; }
    }

    /// <summary>
    /// The SQL statement that lists the values a worksheet function's parameter can take.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class ExternalFunctionParameterDecorationAttribute : Attribute
    {
        public ExternalFunctionParameterDecorationAttribute(string sql)
        {
            Sql = sql;
        }

        public string Sql { get; }
    }
}
