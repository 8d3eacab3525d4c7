using NSwag;

namespace Draritix.Data.Providers.Swagger;

/// <summary>
/// The tag of a package function made for a Swagger operation that became no table: it links the function back to its
/// operation, for the call of the function (ISwaggerProvider.CallSwaggerOperationPSqlFunction).
/// </summary>
public class SwaggerOperationTag
{
    public SwaggerOperationTag(OpenApiOperationDescription operation, string? inputParameterDefaultValue)
    {
        Operation = operation;
        InputParameterDefaultValue = inputParameterDefaultValue;
    }

    public OpenApiOperationDescription Operation { get; }

    public string? InputParameterDefaultValue { get; }

    /// <summary>The function made for the operation; set once the function exists.</summary>
    public PredefinedPackageFunction? PredefinedPackageFunction { get; set; }
}
