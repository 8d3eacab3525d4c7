using System;
using System.Net.WebSockets;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Web.Core;
using Draritix.Web.Core.Authentication.Basic;
using Draritix.Web.Core.WebSockets;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Draritix.Web.Core.CentralizedMonitoring
{
    /// <summary>
    /// A client websocket for receiving updates from monitoring.
    /// </summary>
    internal class ClientWebSocket 
        : DraritixWebSocket<Draritix.Web.Core.CentralizedMonitoring.ClientWebSocketResponse, Draritix.Web.Core.CentralizedMonitoring.ClientWebSocketRequest>, Draritix.Web.Core.CentralizedMonitoring.ICentralizedMonitoringClientConnectionInfo
    {
        /// <summary>
        /// The request.
        /// </summary>
        private readonly HttpContext _httpContext;

        /// <summary>
        /// Plain field with no synchronization; reads and writes from different threads are not
        /// coordinated here.
        /// </summary>
        private DateTime _lastCommunicationUtc;

        /// <summary>
        /// The request.
        /// </summary>
        public HttpContext HttpContext => _httpContext;

        public DateTime LastCommunicationUtc
        {
            get => _lastCommunicationUtc;
            set => _lastCommunicationUtc = value;
        }

        /// <summary>
        /// Creation moment of the websocket connection
        /// </summary>
        private readonly DateTime _creationUtc = DateTime.UtcNow;

        /// <summary>
        /// Creation moment of the websocket connection
        /// </summary>
        public DateTime CreationUtc => _creationUtc;

        /// <summary>
        /// End of the websocket proper.
        /// The only reason to require a TCS is to signal the termination of the websocket for a REAST API endpoint,
        /// because unlike an API endpoint middleware won't wait for the WS to complete before finishing the request.
        /// This is a known limitation of ASP.NET Core.
        /// <see href="https://github.com/dotnet/aspnetcore/issues/22629#issuecomment-839434189"/>
        /// </summary>
        private TaskCompletionSource<object> _clientWebSocketFinished;

        /// <summary>
        /// These settings are set from outside through the public properties below, after
        /// construction.
        /// </summary>
        private bool _clientWebSocketSignUp;
        private bool _canSeeAllRequests;
        private string _sessionIdFilter;
        private string _userName;

        public TaskCompletionSource<object> SocketFinishedTcs
        {
            get => _clientWebSocketFinished;
            set => _clientWebSocketFinished = value;
        }

        public bool SignedUp
        {
            get => _clientWebSocketSignUp;
            set => _clientWebSocketSignUp = value;
        }

        /// <summary>
        /// Whether the client has shown a valid token; until then it gets no monitoring data.
        /// </summary>
        public bool IsAuthenticated { get; set; }

        public bool CanSeeAllRequests
        {
            get => _canSeeAllRequests;
            set => _canSeeAllRequests = value;
        }

        public string SessionIdFilter
        {
            get => _sessionIdFilter;
            set => _sessionIdFilter = value;
        }

        public string UserName
        {
            get => _userName;
            set => _userName = value;
        }

        /// <summary>
        /// True only after sign-up and while the socket is still open, so updates are sent only to
        /// live subscribed clients.
        /// </summary>
        public bool IsOpenAndExistingRequest => SignedUp && (null != WebSocket && WebSocket.State == System.Net.WebSockets.WebSocketState.Open);

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="gsOwner"><inheritdoc/></param>
        /// <param name="options"><inheritdoc/></param>
        /// <param name="webSocket">The web socket.</param>
        /// <param name="httpContext">The request to use for authorization.</param>
        /// <param name="socketFinishedTcs">TCS for signaling the end of the websocket to outside the middleware.</param>
        /// <param name="clientWebSocketSignUp">Has the client requested to participate in centralised monitoring?</param>
        /// <param name="lastCommunicationUtc">Initial moment of last communication.</param>
        public ClientWebSocket(
            GlobalState gsOwner,
            ExecutionOptions options,
            WebSocket webSocket,
            HttpContext httpContext,
            TaskCompletionSource<object> socketFinishedTcs,
            bool clientWebSocketSignUp,
            DateTime lastCommunicationUtc
            ) : base(gsOwner, options, webSocket)
        {
            _httpContext = httpContext;
            // The TCS must be completed when the socket ends; otherwise the endpoint awaiting it
            // never finishes the request.
            this._clientWebSocketFinished = socketFinishedTcs;
            this._clientWebSocketSignUp = clientWebSocketSignUp;
            this._lastCommunicationUtc = lastCommunicationUtc;
        }
    }
}
