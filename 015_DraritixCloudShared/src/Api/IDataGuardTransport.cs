namespace Draritix.Cloud.Shared.Api
{
    /// <summary>
    /// Provides Draritix Data Guard transport operations.
    /// </summary>
    public interface IDataGuardTransport
    {
        /// <summary>
        /// Performs a GET operation.
        /// </summary>
        Task<T> GetAsync<T>(string route);

        /// <summary>
        /// Performs a POST operation.
        /// </summary>
        Task PostAsync<T>(string route, T value, bool allowAnonymous);

        /// <summary>
        /// Performs a PUT operation and returns the result.
        /// </summary>
        Task<T> PutWithResultAsync<T>(string route, T value);
    }
}
