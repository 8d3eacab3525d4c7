/*
 * Groups the OpenAPI operations that act on one named resource. A name and a select operation are
 * required when the group is created. The insert, update and delete operations are optional and
 * can be attached afterwards.
 */
using Draritix.Basics;
using NSwag;

namespace Draritix.Data.Providers.Swagger
{
    public class SwaggerOperationGroup
    {
        /// <summary>
        /// The name is checked before the select operation. A group missing both therefore fails
        /// with code itgenswp001, not itgenswp002.
        /// </summary>
        public SwaggerOperationGroup(
            GlobalState owner
            , ExecutionOptions executionOptions
            , string name,
            OpenApiOperationDescription selectOperation)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenswp001", "No name defined on Swagger operation group.");
            }

            Name = name;

            if (selectOperation == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenswp002", "No select operation defined on Swagger operation group.");
            }

            SelectOperation = selectOperation;
        }

        public string Name { get; private set; }
        public OpenApiOperationDescription SelectOperation { get; private set; }
        /// <summary>
        /// The write operations have public setters and are not validated, so each one is null
        /// until a caller assigns it.
        /// </summary>
        public OpenApiOperationDescription InsertOperation { get; set; }
        public OpenApiOperationDescription UpdateOperation { get; set; }
        public OpenApiOperationDescription DeleteOperation { get; set; }
    }
}
