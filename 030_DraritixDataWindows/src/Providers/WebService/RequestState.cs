/*
 * Holds the state of one HttpWebRequest: the request, its response and response stream, a
 * 1024-byte read buffer, a MemoryStream for collected response data, a reset event, a start time
 * and a captured exception. Only the request, buffer, data stream and event are set at
 * construction; the rest are assigned later through their setters.
 */
using Draritix.Basics;

using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace Draritix.Data.Windows.Providers.WebService
{

#pragma warning disable CA2235 // Mark all non-serializable fields
    internal class RequestState
    {
        // This class stores the State of the request.
        public const int BUFFER_SIZE = 1024;

        public RequestState(GlobalState owner, ExecutionOptions executionOptions, HttpWebRequest request)
        {
            if (request == null)
            {
                // A null request is rejected before any buffer or event is allocated.
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "2DF92849CE3E48DBAF940669DD267CDE",
                    "HttpWebRequest");
            }

            Request      = request;
            ResponseData = new MemoryStream(BUFFER_SIZE);
            BufferRead   = new byte[BUFFER_SIZE];
            // The event starts unsignaled, so any wait on it blocks until it is set.
            ResetEvent   = new ManualResetEvent(false);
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
