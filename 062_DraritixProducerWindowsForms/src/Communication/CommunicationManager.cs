using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace Draritix.Producer.Windows.Forms.Communication
{
    /// <summary>
    /// Provides the communication between applications.
    /// </summary>
    public class CommunicationManager
    {
        /// <summary>
        /// The current instance of the communication manager.
        /// </summary>
        private static CommunicationManager current;

        /// <summary>
        /// Provides the instances per running application.
        /// </summary>
        private Dictionary<string, NamedPipeServerStream> pipeServers;

        /// <summary>
        /// Creates a new instance of the <see cref="CommunicationManager"/> class.
        /// </summary>
        private CommunicationManager()
        {
            this.pipeServers = new Dictionary<string, NamedPipeServerStream>();
        }

        /// <summary>
        /// Gets the current communication manager instance.
        /// </summary>
        public static CommunicationManager Current
        {
            get
            {
                // Lazily created without locking, so two threads reading this at the same time can
                // each create an instance.
                if (current == null)
                {
                    current = new CommunicationManager();
                }

                return current;
            }
        }

        /// <summary>
        /// Registers a running application.
        /// </summary>
        /// <param name="applicationName">The name of the application.</param>
        /// <param name="applicationVersion">The version of the application.</param>
        /// <param name="communicationReceivedCallback">The callback that must be executed when communication is received.</param>
        public void RegisterRunningApplication(string applicationName, string applicationVersion, CommunicationReceived communicationReceivedCallback)
        {
            //// Must be done async, otherwise the connection may be lost.
            var thread = new Thread((data) =>
                {
                    // The pipe name is derived from the application name only, so two versions of
                    // the same application share one pipe; the version is passed along but never
                    // used in the name.
                    string pipeName = string.Format("Performinator.{0}", applicationName);
                    // Multiple server instances allowed per pipe name, so a new listener for the same
                    // name can be created while this one is still waiting or serving.
                    var pipeServer = new NamedPipeServerStream(pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                    // The wait does not block this thread; the callback runs on a thread-pool
                    // thread once a client connects.
                    IAsyncResult result = pipeServer.BeginWaitForConnection(
                        (r) =>
                        {
                            // Registration is repeated before serving, so a new listener is
                            // waiting again while this client is still being handled.
                            pipeServer.EndWaitForConnection(r);
     
                            // There can be multiple requests at a certain moment, they will all wait until the pipe is available (the pipe is here unavailable because it is handling a client request).
                            this.RegisterRunningApplication(applicationName, applicationVersion, communicationReceivedCallback);

                            var streamString = new StreamString(pipeServer);
                            string message = streamString.ReadString();

                            // The callback's return value is sent back to the client as the
                            // response, one request and one response per connection.
                            string result2 = communicationReceivedCallback(message);
                            int written = streamString.WriteString(result2);

                            // Each connection serves exactly one message; the pipe is closed
                            // afterwards and the re-registered listener takes the next client.
                            pipeServer.Close();
                        },
                        null);
                });

            thread.Start();
        }

        /// <summary>
        /// Sends a message to a (different) instance/application.
        /// </summary>
        /// <param name="applicationName">The name of the application.</param>
        /// <param name="message">The message to send.</param>
        /// <returns>The response.</returns>
        public string SendMessage(string applicationName, string message)
        {
            string pipeName = string.Format("Performinator.{0}", applicationName);
            NamedPipeClientStream namedPipeClientStream;

            if (!this.Connect(pipeName, out namedPipeClientStream))
            {
                throw new Exception("Failed to connect.");
            }

            var streamString = new StreamString(namedPipeClientStream);
            // The write precedes the read because the listener reads first and answers only after
            // its callback returns.
            int written = streamString.WriteString(message);
            string result = streamString.ReadString();

            namedPipeClientStream.Close();

            return result;
        }

        /// <summary>
        /// Tries to connect to a remote pipe.
        /// </summary>
        /// <param name="pipeName">The name of the pipe.</param>
        /// <param name="pipeClient">The connected pipe.</param>
        /// <returns>Indication if the connection was successfull.</returns>
        private bool Connect(string pipeName, out NamedPipeClientStream pipeClient)
        {
            try
            {
                // The client connects to the local machine only, and opens the pipe both ways so
                // it can read the reply.
                pipeClient = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut, PipeOptions.None, System.Security.Principal.TokenImpersonationLevel.None);

                // Connect without a timeout blocks until a listener with this name is available.
                pipeClient.Connect();

                return true;
            }
            catch (IOException)
            {
            }

            pipeClient = null;
            return false;
        }
    }
}
