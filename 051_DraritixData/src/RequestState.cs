/*
 * Holds the state of one HttpWebRequest read: the request, its response and stream, a fixed read
 * buffer, a MemoryStream for received bytes, a ManualResetEvent for signalling, plus the start
 * time and any exception.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace Draritix.Data
{
    internal class RequestState
    {
        /// <summary>
        /// Size in bytes of BufferRead, allocated once per state object.
        /// </summary>
        public const int BUFFER_SIZE = 1024;

        public RequestState(HttpWebRequest request)
        {
            // A null request is rejected here, and Request has a private setter, so it is never
            // null afterwards.
            if (request == null)
                throw new ArgumentNullException(@"request");

            Request = request;
            ResponseData = new MemoryStream();
            BufferRead = new byte[BUFFER_SIZE];
            // The event starts unsignaled, so a wait on it blocks until something calls Set.
            ResetEvent = new ManualResetEvent(false);
        }

        internal ManualResetEvent ResetEvent { get; private set; }

        internal HttpWebRequest Request { get; private set; }

        internal HttpWebResponse Response { get; set; }

        internal Stream ResponseStream { get; set; }

        internal byte[] BufferRead { get; private set; }

        public MemoryStream ResponseData { get; private set; }

        public DateTime StartTime { get; internal set; }

        public Exception Exception { get; internal set; }
    }
}
