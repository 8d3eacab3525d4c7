using NSwag;
using Draritix.Basics;

namespace Draritix.Data.Providers.Swagger;

/// <summary>
/// A group of operations (SELECT, INSERT, UPDATE, and DELETE) for a single Swagger Rest object.
/// </summary>
public class SwaggerOperationGroup
{
    /// <summary>
    /// Initializes an instance.
    /// </summary>
    /// <param name="owner">Global context holding database connection references.</param>
    /// <param name="executionOptions">Execution options like verbosity.</param>
    /// <param name="name">The name of the object.</param>
    /// <param name="selectOperation">NSwag SELECT operation description.</param>
    public SwaggerOperationGroup
    (
        GlobalState owner,
            ExecutionOptions executionOptions,
        string name,
        OpenApiOperationDescription selectOperation
    )
    {
        // The name check comes first, so when both the name and the select operation are missing,
        // only itgenswp001 is raised.
        if (string.IsNullOrEmpty(name))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenswp001", $"No name defined on Swagger operation group.");
        }

        // Name is set before the select check, but a throw below means the instance is never
        // handed out half-built.
        Name = name;

        // Only the select operation is required. Insert, update and delete may stay null or be
        // assigned later through their public setters, so a group can remain read-only.
        if (selectOperation == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenswp002", $"No select operation defined on Swagger operation group.");
        }

        SelectOperation = selectOperation;
    }

    /// <summary>
    /// Name of the object in ASCI(7) characters.
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// The selection operation (REST HTTP GET).
    /// </summary>
    public OpenApiOperationDescription SelectOperation { get; private set; }

    /// <summary>
    /// The insert operation (REST HTTP POST).
    /// </summary>
    public OpenApiOperationDescription InsertOperation { get; set; }

    /// <summary>
    /// The update operation (REST HTTP PATCH).
    /// </summary>
    public OpenApiOperationDescription UpdateOperation { get; set; }

    /// <summary>
    /// The delete operation (REST HTTP DELETE).
    /// </summary>
    public OpenApiOperationDescription DeleteOperation { get; set; }
}
