/*
 * Defines a serializable exception for a network loop. Beside the base message, it carries an
 * error code, an error message, a request kind, a natural key and a local stack trace. The
 * constructor builds the base message through ComposeMessage and then stores the parts as
 * properties. GetObjectData writes those five properties under fixed keys, and the serialization
 * constructor reads them back under the same keys. StackTrace joins the stored local trace with
 * the runtime trace, and ToString(naturalKey, ...) builds shorter text from the stored message, a
 * natural key and the request kind.
 */
using Draritix.Basics;

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace Draritix.Data.Windows.Providers.WebService
{
    /// <summary>
    /// Indicates a network loop occurred.
    /// </summary>
    [Serializable]
    [DefaultProperty("Message")]
    public class NetworkLoopException : Exception
    {
        /// <summary>
        /// Constructs a NetworkLoopException based on the invocation error.
        /// </summary>
        /// <param name="errorCode">Error code.</param>
        /// <param name="errorMessage">Message from the double error.</param>
        /// <param name="kindRequest">The kind of request: table or pass-through.</param>
        /// <param name="localStackTrace">Local stack trace.</param>
        /// <param name="nk">The natural keys of the request before expansion.</param>
        /// <param name="innerException">The original error.</param>
        public NetworkLoopException(
            string errorCode,
            string errorMessage,
            string kindRequest = null,

            string localStackTrace = null,
            string nk = null,

            Exception innerException = null)
            : base(
                ComposeMessage(errorCode, errorMessage, kindRequest, localStackTrace, nk),
                innerException)
        {
            // The parts are also kept apart from Message, so GetObjectData and
            // ToString(naturalKey, ...) can reuse them without parsing the composed text.
            this.ErrorCode    = errorCode;
            this.ErrorMessage = errorMessage;
            this.KindRequest  = kindRequest;

            // When no trace is supplied, the trace at construction is captured. A trace therefore
            // exists even before the exception is thrown, while base.StackTrace is still null.
            if (string.IsNullOrEmpty(localStackTrace))
            {
                this.LocalStackTrace = new StackTrace().ToString();
            }
            else
            {
                this.LocalStackTrace = localStackTrace;
            }

            this.NK = nk;
        }

        /// <summary>
        /// Constructs a NetworkLoopException based on serialized information.
        /// Must be implemented for serialization.
        /// </summary>
        /// <param name="info">Serialized information.</param>
        /// <param name="context">Client/server identification.</param>
        public NetworkLoopException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // These key names must match those written in GetObjectData, because
            // SerializationInfo.GetString throws when a key is absent.
            this.ErrorCode       = info.GetString("ApiErrorCode");
            this.ErrorMessage    = info.GetString("ApiErrorMessage");
            this.KindRequest     = info.GetString("KindRequest");
            this.NK              = info.GetString("NK");
            this.LocalStackTrace = info.GetString("LocalStackTrace");
        }

        private static string ComposeMessage(string errorCode, string errorMessage, string kindRequest, string localStackTrace, string naturalKey)
        {
            // Builds the text passed to the base Exception by appending each non-empty part in a
            // fixed order: code, message, request kind, then natural key.
            StringBuilder sb = new StringBuilder(64);
            if (!string.IsNullOrEmpty(errorCode))
            {
                // A single space follows the code before the message part is added.
                sb.Append(errorCode);
                sb.Append(" ");
            }

            if (!string.IsNullOrEmpty(errorMessage))
            {
                sb.AppendSeparated(errorMessage, Environment.NewLine);
            }

            if (!string.IsNullOrEmpty(kindRequest))
            {
                sb.AppendSeparated(kindRequest, Environment.NewLine);
            }

            if (!string.IsNullOrEmpty(naturalKey))
            {
                string naturalKeyText = StringifyFormat.FormatSafe("(natural key {0})", naturalKey);
                // The natural key text is skipped when the message already ends with it, so a
                // message composed from an earlier such error does not repeat the key.
                if (errorMessage == null || !errorMessage.EndsWith(naturalKeyText))
                {
                    sb.AppendSeparated(naturalKeyText, Environment.NewLine);
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns serialized information about this exception.
        /// </summary>
        /// <param name="info">Output for serialized information.</param>
        /// <param name="context">Client/server identification.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first, so Message, the inner exception and the runtime trace
            // are serialized along with the extra keys.
            base.GetObjectData(info, context);

            info.AddValue("ApiErrorCode",    this.ErrorCode,    typeof(String));
            info.AddValue("ApiErrorMessage", this.ErrorMessage, typeof(String));
            info.AddValue("KindRequest",     this.KindRequest,  typeof(String));
            info.AddValue("NK",              this.NK,           typeof(String));

            info.AddValue("LocalStackTrace", this.LocalStackTrace, typeof(String));
        }

        public string ErrorCode { get; private set; }
        public string ErrorMessage { get; private set; }
        public string KindRequest { get; private set; }

        public string NK { get; private set; }

        public string LocalStackTrace { get; private set; }
        public override string StackTrace
        {
            get
            {
                // The local trace comes first and the runtime trace second. Each has trailing
                // whitespace trimmed, and a line break separates them when both exist.
                StringBuilder sb = new StringBuilder(512);

                if (!string.IsNullOrEmpty(LocalStackTrace))
                {
                    if (sb.Length > 0)
                    {
                        sb.AppendLine();
                    }

                    sb.Append(LocalStackTrace.TrimEnd(Array.Empty<char>()));
                }

                // base.StackTrace stays null until the exception is thrown, so before then only
                // the local trace is returned.
                if (!string.IsNullOrEmpty(base.StackTrace))
                {
                    if (sb.Length > 0)
                    {
                        sb.AppendLine();
                    }

                    sb.Append(base.StackTrace.TrimEnd(Array.Empty<char>()));
                }

                return sb.ToString();
            }
        }

        public string ToString(string naturalKey, bool includeNaturalKey = true)
        {
            StringBuilder sb = new StringBuilder(128);

            if (!string.IsNullOrEmpty(ErrorMessage))
            {
                if (sb.Length > 0)
                {
                    sb.AppendLine();
                }

                sb.Append(ErrorMessage.TrimAllWhitespaces());
            }

            // The key is appended only when includeNaturalKey is true and the stored message does
            // not already contain it anywhere. For example, naturalKey "A1" after a message
            // "Timeout" gives "Timeout (natural key A1)".
            if (!string.IsNullOrEmpty(naturalKey) && includeNaturalKey)
            {
                if (ErrorMessage == null || !ErrorMessage.Contains(naturalKey))
                {
                    sb.AppendFormat(" (natural key {0})", naturalKey);
                }
            }

            // The request kind goes on its own line after the message and key, or stands alone
            // when nothing came before it.
            if (!string.IsNullOrEmpty(KindRequest))
            {
                if (sb.Length > 0)
                {
                    sb.AppendLine();
                }

                sb.Append(KindRequest.TrimAllWhitespaces());
            }

            return sb.ToString();
        }
    }
}
