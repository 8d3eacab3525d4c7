using System;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

using Draritix.Basics;
using Draritix.Cloud.Shared.Api;

using Draritix.UniversalSQL.Server.Integration;
using Draritix.UniversalSQL.Server.Models.Configuration;

namespace AddressBlocking
{
    internal sealed partial class ApiHelper : ICloudClient
    {
        /// <summary>
        /// Maps errors returned by the cloud service onto exceptions.
        /// </summary>
        private sealed partial class DataGuardErrorMapper : IDataGuardErrorMapper
        {
            /// <summary>
            /// Maps an unsuccessful HTTP status onto an error, including whether it is recoverable.
            /// </summary>
            public DataGuardMappedError MapRecoverableStatus(GlobalState owner, ExecutionOptions executionOptions, HttpStatusCode statusCode, string content, string reasonPhrase, string requestUrl)
            {
                // Translator is passed in so the message shown to the user comes out translated
                // rather than as the raw reason phrase or content.
                var exception = BuildUnsuccessfulResponseException(owner, executionOptions, Translator, statusCode, reasonPhrase, content, requestUrl);

                // Only a ValidationException carries its own recoverability; any other exception
                // type yields null here.
                bool? isRecoverable = (exception as ValidationException)?.IsRecoverable;

                // A missing recoverability counts as recoverable, so every non-validation failure
                // is reported with true.
                return new DataGuardMappedError(exception, isRecoverable.GetValueOrDefault(true));
            }

            /// <summary>
            /// Maps a failure to connect onto an exception.
            /// </summary>
            public Exception MapConnectionFailure(GlobalState owner, ExecutionOptions executionOptions, HttpRequestException exception)
            {
                // Connection failures are not given a recoverable flag; only the exception is
                // returned to the caller.
                return MapRequestException(owner, executionOptions, Translator, exception);
            }
        }

        /// <summary>
        /// Sends requests to the cloud service on behalf of a user.
        /// </summary>
        private sealed class DataGuardTransport : IDataGuardTransport
        {
            private readonly GlobalState Globals;
            private readonly ExecutionOptions ExecutionOptions;
            private readonly ServerConfig ServerConfig;
            private readonly TdsCloudServerHelper ServerHelper;
            private readonly string UserName;
            private readonly string EncryptedUserToken;
            /// <summary>
            /// One transport serves a single user and request: the user, token and cancellation
            /// token are fixed at construction and reused for every call.
            /// </summary>
            private readonly CancellationToken CancelToken;

            public DataGuardTransport(GlobalState owner, ExecutionOptions executionOptions, ServerConfig serverConfig, TdsCloudServerHelper serverHelper, string userName, string encryptedUserToken, CancellationToken cancellationToken)
            {
                this.Globals = owner;
                this.ExecutionOptions = executionOptions;
                this.ServerConfig = serverConfig;
                this.ServerHelper = serverHelper;
                this.UserName = userName;
                this.EncryptedUserToken = encryptedUserToken;
                this.CancelToken = cancellationToken;
            }

            /// <summary>
            /// Retrieves a model from the URL.
            /// </summary>
            public Task<T> GetAsync<T>(string url)
            {
                // The trailing null is passed through unchanged to SendRequest for every GET.
                return SendRequest<T>(Globals, ExecutionOptions, ServerConfig, url, ServerHelper, UserName, EncryptedUserToken, CancelToken, null);
            }

            /// <summary>
            /// Posts a model to the URL.
            /// </summary>
            public Task PostAsync<T>(string url, T model, bool allowAnonymous)
            {
                // allowAnonymous is forwarded as given, while the user name and token are still
                // supplied.
                return SendRequestWithBody<T>(Globals, ExecutionOptions, ServerConfig, url, ServerHelper, model, UserName, EncryptedUserToken, CancelToken, allowAnonymous, null);
            }

            /// <summary>
            /// Puts a model to the URL and returns the resulting model.
            /// </summary>
            public Task<T> PutWithResultAsync<T>(string url, T model)
            {
                // Unlike GET and POST, the PUT path goes through RequestModelNoTranslatorAsync,
                // which is given no translator argument.
                return RequestModelNoTranslatorAsync<T>(Globals, ExecutionOptions, ServerConfig, url, ServerHelper, model, UserName, EncryptedUserToken, CancelToken);
            }
        }
    }
}
