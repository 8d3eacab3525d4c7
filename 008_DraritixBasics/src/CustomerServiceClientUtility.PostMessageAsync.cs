/*
 * Sends one object as a JSON POST to a Customer Service URL, retrying failed attempts when the
 * caller marks the send as restartable. Both overloads of PostMessageToCustomerServiceUrlAsync
 * serialize the item once, then loop over the lower-level overload that takes the raw bytes.
 * Between failed tries they sleep for a wait that RetryAfterUtility.ShouldRetry approves. The
 * generic overload also keeps the response text and deserializes it into TR.
 * PostEnvelopeMessageToCustomerServiceManagerAsync checks an envelope and forwards its message,
 * addressee and flags to the generic overload.
 */
using Draritix.Basics;
using Newtonsoft.Json;
using System;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;



namespace Draritix.Basics;



public static partial class CustomerServiceClientUtility
{
    /// <summary>
    /// Posts a message to the Customer Service, retrying when restartable, and discards the response body.
    /// </summary>
    internal static async Task PostMessageToCustomerServiceUrlAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IBasicProviderManager manager,
        string url,
        object itemToSend,
        string iuid,
        string dataContainerId,
        bool isChangingCustomerServiceState,
        bool isRestartable,
        CancellationToken cancellationToken)
    {
        // The item is serialized only once, with Newtonsoft.Json and the shared default settings,
        // and encoded as UTF-8 without a byte order mark, so every retry resends exactly these
        // bytes.
        string json = JsonConvert.SerializeObject(itemToSend, BasicJsonUtility.DefaultJsonSerializerSettings);
        byte[] payload = EncodingUtility.Utf8NoBom.GetBytes(json);

        bool sent = false;
        int attempt = 0;
        // This is the timeout for each attempt, handed to the inner overload; it starts at 30000
        // ms and rises to 60000 ms once four attempts have failed.
        long timeoutMs = 30000L;

        while (!sent)
        {
            try
            {
                // The counter goes up before the call, so inside the catch it equals the number of
                // failed tries, counting the one that just failed.
                attempt++;

                // The lower-level overload gets the payload, a user agent fetched anew on each
                // attempt, the timeout, the JSON content type and sharedCookies.
                await PostMessageToCustomerServiceUrlAsync(
                    owner,
                    executionOptions,
                    manager,
                    url,
                    payload,
                    iuid,
                    dataContainerId,
                    GetUserAgent(owner, executionOptions),
                    isChangingCustomerServiceState,
                    isRestartable,
                    cancellationToken,
                    null,
                    false,
                    timeoutMs,
                    "application/json",
                    sharedCookies).ConfigureAwait(false);

                sent = true;
            }
            catch (Exception ex) when (isRestartable && !cancellationToken.IsCancellationRequested)
            {
                // This caps the loop at six calls: the sixth failure is rethrown without asking
                // ShouldRetry.
                if (attempt >= 6)
                {
                    throw;
                }

                // Failures one to three ask for a wait of at least 2500 ms, and failures four and
                // five for at least 15000 ms; 60000 ms is passed as the upper bound in both cases.
                long minimumWaitMs = attempt >= 4 ? 15000L : 2500L;

                // A response payload is passed only for a DraritixHttpException; other failures
                // give null, and ShouldRetry decides from the bounds alone. When it refuses, the
                // original exception is rethrown.
                if (!RetryAfterUtility.ShouldRetry(owner, executionOptions, (ex as DraritixHttpException)?.ResponsePayload, true, minimumWaitMs, 60000L, out long waitMs))
                {
                    throw;
                }

                // For example, after the fourth failure the thread sleeps waitMs and the fifth try
                // then runs with a 60000 ms timeout; the two branches differ only in the Sleep
                // code and this timeout change.
                if (attempt >= 4)
                {
                    ThreadBasicUtility.Sleep(owner, executionOptions, waitMs, "itgencsy254", "send CS message", null, null, attempt);
                    timeoutMs = 60000L;
                }
                else
                {
                    ThreadBasicUtility.Sleep(owner, executionOptions, waitMs, "itgencsy255", "send CS message", null, null, attempt);
                }
            }
        }
    }

    /// <summary>
    /// Posts a message to the Customer Service, retrying when restartable, and returns the deserialized response body.
    /// </summary>
    internal static async Task<TR?> PostMessageToCustomerServiceUrlAsync<TR>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IBasicProviderManager manager,
        string url,
        object itemToSend,
        string iuid,
        string dataContainerId,
        bool isChangingCustomerServiceState,
        bool isRestartable,
        CancellationToken cancellationToken)
    {
        // Serialization and retries work as in the non-generic overload; the only addition is that
        // the response text of the successful attempt is kept.
        string json = JsonConvert.SerializeObject(itemToSend, BasicJsonUtility.DefaultJsonSerializerSettings);
        byte[] payload = EncodingUtility.Utf8NoBom.GetBytes(json);

        string? responseText = null;
        bool sent = false;
        int attempt = 0;
        long timeoutMs = 30000L;

        while (!sent)
        {
            try
            {
                attempt++;

                responseText = await PostMessageToCustomerServiceUrlAsync(
                    owner,
                    executionOptions,
                    manager,
                    url,
                    payload,
                    iuid,
                    dataContainerId,
                    GetUserAgent(owner, executionOptions),
                    isChangingCustomerServiceState,
                    isRestartable,
                    cancellationToken,
                    null,
                    false,
                    timeoutMs,
                    "application/json",
                    sharedCookies).ConfigureAwait(false);

                sent = true;
            }
            catch (Exception ex) when (isRestartable && !cancellationToken.IsCancellationRequested)
            {
                if (attempt >= 6)
                {
                    throw;
                }

                long minimumWaitMs = attempt >= 4 ? 15000L : 2500L;

                if (!RetryAfterUtility.ShouldRetry(owner, executionOptions, (ex as DraritixHttpException)?.ResponsePayload, true, minimumWaitMs, 60000L, out long waitMs))
                {
                    throw;
                }

                if (attempt >= 4)
                {
                    ThreadBasicUtility.Sleep(owner, executionOptions, waitMs, "itgencsy256", "send CS message", null, null, attempt);
                    timeoutMs = 60000L;
                }
                else
                {
                    ThreadBasicUtility.Sleep(owner, executionOptions, waitMs, "itgencsy257", "send CS message", null, null, attempt);
                }
            }
        }

        // A null or empty response body gives default(TR), which is null for reference types,
        // instead of a deserialization attempt.
        if (!string.IsNullOrEmpty(responseText))
        {
            return _deserializeObjectWithErrorDetail<TR>(owner, executionOptions, responseText, BasicJsonUtility.DefaultJsonSerializerSettings);
        }

        return default;
    }

    /// <summary>
    /// Sends the message of an envelope to its addressee and returns the deserialized response.
    /// </summary>
    internal static async Task<TR?> PostEnvelopeMessageToCustomerServiceManagerAsync<T, TR>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IBasicProviderManager manager,
        CustomerServiceEnvelope<T>? envelope,
        CancellationToken cancellationToken)
        where T : IMeasurable
    {
        // The checks run in a fixed order (envelope, message, addressee URL), each with its own
        // error code, and all of them run before any network call.
        if (envelope == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgencsy010", "Envelope missing for registration.");
        }

        T message = envelope.Message;

        // For a value-type T this comparison is always false, so only a reference-type message can
        // fail here.
        if (message == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgencsy008", "Message missing for registration.");
        }

        if (envelope.AddresseeUrl == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgencsy002", "Addressee url missing for registration.");
        }

        // The envelope's IsRestartable and IsChangingCustomerServiceState flags are passed through
        // to the send. WaitTillSent, ForceSend, DoNotDeliverBeforeUtc and AttemptsFailed are not
        // read on this path.
        return await PostMessageToCustomerServiceUrlAsync<TR>(
            owner,
            executionOptions,
            manager,
            envelope.AddresseeUrl,
            message,
            envelope.Iuid,
            envelope.DataContainerId,
            envelope.IsChangingCustomerServiceState,
            envelope.IsRestartable,
            cancellationToken).ConfigureAwait(false);
    }
}
