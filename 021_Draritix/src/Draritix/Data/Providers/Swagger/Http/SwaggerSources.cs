namespace Draritix.Data.Providers.Swagger.Http
{
    /// <summary>
    /// Collection of Swagger sources.
    /// </summary>
    public class SwaggerSources: IEnumerable<SwaggerSource>
    {
        /// <summary>
        /// Never null from the empty constructor, but the array constructor stores whatever it is
        /// given, null included, so Length and the enumerator both allow for null.
        /// </summary>
        private SwaggerSource[] _swaggerSources;

        /// <summary>
        /// Empty collection of Swagger sources.
        /// </summary>
        public SwaggerSources()
        {
            _swaggerSources = Array.Empty<SwaggerSource>();
        }
        
        /// <summary>
        /// The specified collection of Swagger sources.
        /// </summary>
        /// <param name="swaggerSources">Collection of Swagger sources.</param>
        public SwaggerSources(SwaggerSource[] swaggerSources)
        {
            // The array is kept by reference, not copied, so later changes to the caller's array
            // show through this collection.
            _swaggerSources = swaggerSources;
        }

        /// <summary>
        /// Count.
        /// </summary>
        public int Length => _swaggerSources?.Length ?? 0;
        
        /// <summary />
        public IEnumerator<SwaggerSource> GetEnumerator()
        {
            if (_swaggerSources != null)
            {
                // Enumeration is lazy and reads the array as it stands when iterated.
                foreach (var source in _swaggerSources)
                {
                    yield return source;
                }                
            }
        }
        
        /// <summary />
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
