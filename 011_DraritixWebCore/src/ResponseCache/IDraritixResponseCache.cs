using Draritix.Basics;
using Microsoft.AspNetCore.Http;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;

namespace Draritix.Web.Core.ResponseCache;

/// <summary>
/// Allows for caching of HTTP Responses.
/// </summary>
public interface IDraritixResponseCache
{
    /// <summary>
    /// Stores the result for access after HTTP response completion.
    /// </summary>
    ResponseCacheResult Result { get; }

    /// <summary>
    /// Gets the additional properties.
    /// </summary>
    /// <returns>The additional properties.</returns>
    ReadOnlyDictionary<string, string> GetAdditionalProperties(GlobalState       owner,
                                                               ExecutionOptions  executionOptions);

    /// <summary>
    /// Adds an additional property.
    /// </summary>
    /// <param name="owner">The owning global state (the single lifetime carrier).</param>
    /// <param name="executionOptions">The immutable per-execution options.</param>
    /// <param name="key">The property key.</param>
    /// <param name="value">The property value.</param>
    void AddAdditionalProperty(GlobalState       owner,
                               ExecutionOptions  executionOptions,
                               string            key              ,
                               string            value            );

    /// <summary>
    /// Adds additional properties.
    /// </summary>
    /// <param name="owner">The owning global state (the single lifetime carrier).</param>
    /// <param name="executionOptions">The immutable per-execution options.</param>
    /// <param name="data">The data.</param>
    void AddAdditionalProperties(GlobalState       owner,
                                 ExecutionOptions  executionOptions,
                                 params (string Key, string Value)[] data);
}
