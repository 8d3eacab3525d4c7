using System;
using System.Net;
using Draritix.Basics;

namespace Draritix.Data.Providers.Http;

/// <summary>
/// Derives the transport-level facts of a failed HTTP attempt: what kind of exception it was, which HTTP status
/// code and which WebException.Status it carried. This is the single place that decodes the shape of
/// <see cref="DraritixHttpException"/> + inner exceptions, so the classification table does not have to know about
/// exception wrapping.
/// </summary>
public static class HttpFailureDescriptor
{
        /// <param name="statusCode">The HTTP status code when the failure carried a response payload.</param>
        /// <param name="transportStatus">The WebException.Status when this was a transport-level failure.</param>
        public static HttpFailureKind Describe(GlobalState owner, ExecutionOptions executionOptions, Exception exception,
                                               out HttpStatusCode? statusCode, out WebExceptionStatus? transportStatus)
        {
                // Both outputs are reset up front, so every early return leaves them null unless
                // the HTTP branch sets them.
                statusCode = null;
                transportStatus = null;

                // The socket, IO and overload tests look only at the outer exception. The same
                // types nested inside a wrapper reach the chain search instead, or fall through to
                // Other.
                if (exception is System.Net.Sockets.SocketException)
                        return HttpFailureKind.Socket;

                if (exception is System.IO.IOException or System.IO.InvalidDataException)
                        return HttpFailureKind.Io;

                if (exception is ApiOverloadException)
                        return HttpFailureKind.ApiOverload;

                // The whole inner chain is searched, so a Json or other exception that wraps a
                // DraritixHttpException still counts as Transport.
                DraritixHttpException draritixHttpException = FindHttpException(exception);
                if (draritixHttpException != null)
                {
                        transportStatus = draritixHttpException.TransportStatus;

                        statusCode = draritixHttpException.StatusCode;

                        // Transport is returned even when both outputs are null. Classify then
                        // ends at TransportFailure.
                        return HttpFailureKind.Transport;
                }

                // Only reached when no DraritixHttpException appears anywhere in the chain.
                if (exception is Newtonsoft.Json.JsonException)
                        return HttpFailureKind.Json;

                return HttpFailureKind.Other;
        }

        /// <summary>
        /// Extracts the transport facts of an answered response: the status code and reason header, plus the
        /// transport message. They are kept apart from <see cref="Describe" /> because they are not a classification
        /// input.
        /// </summary>
        /// <returns>Null when the failure carried no response payload with a status code.</returns>
        public static HttpFailureResponseFacts DescribeResponse(Exception exception)
        {
                DraritixHttpException httpException = FindHttpException(exception);
                if (httpException == null)
                        return null;

                HttpWebResponsePayload response = httpException.ResponsePayload;
                // A payload without a status code yields null just like a missing payload, so
                // callers cannot tell the two apart.
                if (response == null || !httpException.StatusCode.HasValue)
                        return null;

                return new HttpFailureResponseFacts(
                        httpException.StatusCode.Value,
                        response.GetResponseHeader("Reason"),
                        httpException.Message);
        }

        /// <summary>
        /// Walks the inner-exception chain looking for the first <see cref="DraritixHttpException"/>.
        /// </summary>
        private static DraritixHttpException FindHttpException(Exception exception)
        {
                // Returns the outermost match. A null exception returns null.
                Exception current = exception;
                while (current != null)
                {
                        if (current is DraritixHttpException httpException)
                                return httpException;

                        current = current.InnerException;
                }

                return null;
        }
}
