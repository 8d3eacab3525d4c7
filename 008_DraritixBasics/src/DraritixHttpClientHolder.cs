using System;
using System.Net.Http;

namespace Draritix.Basics;

/// <summary>
/// Holds an HTTP(S) client for its owner. A client is costly to construct and pools connections while in use,
/// so it is constructed on first use and kept.
/// </summary>
public sealed class DraritixHttpClientHolder(Func<DraritixHttpClientSettings> settingsProvider)
{
    /// <summary>
    /// Guards creation and disposal so concurrent callers share one client.
    /// </summary>
    private readonly object clientLock = new();

    /// <summary>
    /// The settings provider.
    /// </summary>
    private readonly Func<DraritixHttpClientSettings> fSettingsProvider
        = settingsProvider ?? throw new ArgumentNullException(nameof(settingsProvider));

    /// <summary>
    /// The current client, to be returned on HTTP(S) requests.
    /// </summary>
    private HttpClient? client;

    /// <summary>
    /// Answers the current client, creating it from the settings provider on first use. Later
    /// settings changes take effect only after DisposeCurrentClient.
    /// </summary>
    public HttpClient GetClient(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // Unlocked fast path; the second check under the lock keeps two racing callers from each
        // creating a client.
        if (client != null)
        {
            return client;
        }

        lock (clientLock)
        {
            if (client != null)
            {
                return client;
            }

            // The provider is called only when a client is created, never on every request.
            var clientSettings = fSettingsProvider();

            if (clientSettings == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenhhr214",
                    "The owner of this HTTP client answered no settings to create it with.");
            }

            client = DraritixHttpClientFactory.CreateClient(
                owner,
                executionOptions,
                clientSettings);

            return client;
        }
    }

    /// <summary>
    /// Disposes and forgets the current client, to get a fresh one on the next request.
    /// </summary>
    public void DisposeCurrentClient()
    {
        HttpClient? disposable = null;

        lock (clientLock)
        {
            if (client != null)
            {
                disposable = client;
                client = null;
            }
        }

        // Disposal happens outside the lock so callers waiting in GetClient are not held up by it;
        // a request still using the old client may fail.
        disposable?.Dispose();
    }
}
