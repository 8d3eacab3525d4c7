/*
 * Declares generic GET, POST and PUT calls to a URL that send or return a T.
 */
using System.Threading.Tasks;

namespace Draritix.Cloud.Shared.Api;

public interface ICloudApiTransport
{
    Task<T> GetAsync<T>(
        string url);

    Task PostAsync<T>(
        string url,
        T model,
        bool allowAnonymous);

    Task<T> PutWithResultAsync<T>(
        string url,
        T model);
}
