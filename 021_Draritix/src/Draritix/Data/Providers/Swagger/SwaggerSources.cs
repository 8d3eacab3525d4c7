/*
 * Wraps an array of SwaggerSource values and lets callers enumerate it with foreach.
 */
using System.Collections;
using System.Collections.Generic;

namespace Draritix.Data.Providers.Swagger
{
    public class SwaggerSources
        : IEnumerable<SwaggerSource>
    {
        private SwaggerSource[] swaggerSources;

        public SwaggerSources()
        {
            // Starts from an empty array, so enumeration yields nothing and Length is 0.
            this.swaggerSources = new SwaggerSource[0];
        }

        public SwaggerSources(SwaggerSource[] swaggerSources)
        {
            this.swaggerSources = swaggerSources;
        }

        /// <summary>
        /// Length is null only when the array passed to the second constructor was null.
        /// Enumeration then yields nothing instead of throwing.
        /// </summary>
        public int? Length => this.swaggerSources?.Length;

        public IEnumerator<SwaggerSource> GetEnumerator()
        {
            if (swaggerSources != null)
                foreach (SwaggerSource aResult in swaggerSources)
                {
                    yield return aResult;
                }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
