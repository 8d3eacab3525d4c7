using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Threading;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Text;

using Draritix.Basics;

namespace Draritix.Basics
{
    /// <summary>
    /// The exception that is thrown when one of the arguments provided to a method is not valid.
    /// <para xml:lang="nl">
    ///   Uitzondering die optreedt wanneer één van de argumenten die aan een methode worden gegeven niet geldig is.
    /// </para>
    /// </summary>
    [Serializable]
    [DefaultProperty("Message")]
    public class ValidationException : Exception
    {
        #region Fields

        /// <summary>
        /// Regular expressions used to extract messages from embedded database messages.
        /// <para xml:lang="nl">
        /// Reguliere uitdrukkingen gebruikt om berichten te halen uit ingebedde databaseberichten.
        /// </para>
        /// </summary>
        protected static Regex errormessageRegex = new Regex("ORA-20163\\: (?<msg>(.*?))\\n(?<remainder>(.*))", RegexOptions.Singleline);

        /// <summary>
        /// Cached value of the trace setting; only meaningful once ownExceptionDetailsEnabled is
        /// true.
        /// </summary>
        static bool ownExceptionDetailsToTrace;
        /// <summary>
        /// Set once the setting has been read, after ownExceptionDetailsToTrace has been written,
        /// so a reader that sees true also sees the cached value.
        /// </summary>
        static bool ownExceptionDetailsEnabled;

        static readonly object _lock = new object();

        /// <summary>
        /// Whether own exception details are traced, when already determined.
        /// </summary>
        public static bool? OwnExceptionDetailsToTraceInUse
        {
            get
            {
                // Until the setting has been read for the first time this returns null rather than
                // a guessed false.
                return Volatile.Read(ref ownExceptionDetailsEnabled)
                    ? ownExceptionDetailsToTrace
                    : null;
            }
        }

        /// <summary>
        /// Obtains the own exception details.
        /// </summary>
        /// <returns></returns>
        private static bool ObtainOwnExceptionDetails(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Double-checked lock, so the runtime settings are read once per process and later
            // calls skip the lock.
            if (!ownExceptionDetailsEnabled)
            {
                lock (_lock)
                {
                    if (!ownExceptionDetailsEnabled)
                    {
                        // The value must be stored before the flag below is raised. With the order
                        // reversed, OwnExceptionDetailsToTraceInUse could report a stale false.
                        ownExceptionDetailsToTrace = RuntimeSettings.Current.Basics.Trace.OwnExceptionDetailsEnabled;

                        ownExceptionDetailsEnabled = true;
                    }
                }
            }

            return ownExceptionDetailsToTrace;
        }
        
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ValidationException.
        /// </summary>
        public ValidationException(
            GlobalState owner
            , ExecutionOptions executionOptions
            , string messageCode
            , string errorMessage
            , string kindRequest = null
            , string localStackTrace = null
            , string naturalKey = null
            , Exception innerException = null
            , bool inheritMessageCodeWhenPresent = false
            , Guid? uid = null
            , bool? isRecoverable = null
            , string poolIdentityId = null
            , string url = null
            , Guid? partyUid = null
            , string partitionCode = null
            , string tableName = null
            , string parameter1 = null
            , string parameter2 = null
            , string parameter3 = null
            , string parameter4 = null
            , string parameter5 = null
            , string clientId = null
            , bool iClearSessionCachePlease = false
           )
            : base(GetExceptionMessage(
                      messageCode 
                    , errorMessage
                    , kindRequest
                    , localStackTrace
                    , naturalKey
                    , true
                    , true
                    , true
                    , true
              )
              , innerException)
        {
            this.RaisingOwner = owner;
            this.RaisingExecutionOptions = executionOptions;

            // Reusing the inner validation exception's Uid gives one id to a whole wrapped chain,
            // so the trace entries of each layer can be correlated. An explicit uid still wins.
            if (uid == null && innerException is ValidationException iex)
            {
                uid = iex.Uid;
            }

            if (uid == null)
            {
                // A fresh time-ordered id is made only when neither the caller nor an inner
                // validation exception supplied one.
                uid = Uuid7Utility.CreateNew();
            }

            Uid = uid.Value;
            Url = url;

            var traceTypeCode = TypeCode;

            // Without a supplied trace, the stack at construction time is captured, so a trace
            // exists even before the exception is thrown.
            if (string.IsNullOrEmpty(localStackTrace))
            {
                LocalStackTrace = new System.Diagnostics.StackTrace().ToString();
            }
            else
            {
                LocalStackTrace = localStackTrace;
            }

            // The inner code is resolved with its own fallback code, so a non-validation inner
            // exception still yields a code.
            var innerMessageCode = innerException?.GetMessageCode(
                    owner
                    , executionOptions
                    , "itgenven006"
            );

            var ownType = this.GetType();

            // For exactly these three types, the local stack trace goes to the trace only when the
            // runtime setting enables it. Any other subclass always passes it on. This is an exact
            // type comparison, so subclasses of these three fall into the second group.
            var useLocalStackTrace = ownType == typeof(ValidationException)
                                     || ownType == typeof(DraritixLicenceException)
                                     || ownType == typeof(DraritixSqlException)
                ? ObtainOwnExceptionDetails(owner, executionOptions) ? LocalStackTrace : null
                : LocalStackTrace;

            // The level is computed before MessageCode and the other properties are assigned
            // below, so it cannot depend on them being set yet.
            var exceptionLogLevel =
                this.GetLoggingLevel(
                    owner
                    , executionOptions
                    , false
                );

            // Cancellations are expected flow. Only an Error is lowered to Warning; other levels
            // are left as they are.
            if (exceptionLogLevel == LoggingLevel.Error
                && ErrorConstants.IsCancellationMessageCode(messageCode)
            )
            {
                exceptionLogLevel = LoggingLevel.Warning;
            }

            var innerInfo = string.IsNullOrEmpty(innerMessageCode)
                ? null
                : $" (inner '{innerMessageCode}')";

            var raiseMessageBuilder = new StringBuilder(256);

            raiseMessageBuilder.Append("Instantiate '");
            raiseMessageBuilder.Append(ownType.Name);
            raiseMessageBuilder.Append("', ID '");
            raiseMessageBuilder.Append(Uid);
            raiseMessageBuilder.Append("', code '");
            raiseMessageBuilder.Append(messageCode);
            raiseMessageBuilder.Append("'");
            raiseMessageBuilder.Append(innerInfo);

            // The text is appended when an error message exists or when there is no kind of
            // request. With neither present, the line ends in ": " followed by nothing.
            if (!string.IsNullOrEmpty(errorMessage)
                || string.IsNullOrEmpty(kindRequest)
               )
            {
                raiseMessageBuilder.Append(": ");
                raiseMessageBuilder.Append(errorMessage);
            }

            if (!string.IsNullOrEmpty(kindRequest))
            {
                raiseMessageBuilder.AppendSeparated(kindRequest);
            }

            // The inner exception may carry the hash of execution options it was raised under.
            // Their data is merged in before the trace line is written, so the entry carries the
            // other thread's context.
            if (innerException != null && innerException.Data.Contains("draritix-no-execution-options-handler-id"))
            {
                var otherExecutionOptionsHashCode = innerException.Data["draritix-no-execution-options-handler-id"] as string;

                // Copy thread information from other inner exception.
                //
                DraritixTrace.CompleteExecutionOptionData(
                    owner
                    , executionOptions
                    , otherExecutionOptionsHashCode
                    , false
                );
            }

            // The trace is written during construction, so every instance is logged even if it is
            // never thrown. The passed localStackTrace goes in separately from useLocalStackTrace,
            // and the Uid links the entry to this instance.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                raiseMessageBuilder.ToString(),
                messageCode,
                exceptionLogLevel,
                null,
                naturalKey,
                null,
                null,
                LoggingTags.ExceptionHandlingTags,
                null,
                tableName,
                partitionCode,
                null,
                null,
                traceTypeCode,
                useLocalStackTrace,
                null,
                null,
                null,
                parameter1,
                parameter2,
                parameter3,
                parameter4,
                parameter5,
                null,
                localStackTrace,
                null,
                null,
                null,
                false,
                null,
                Uid
            );

            // OriginalMessageCode keeps the passed code, even when the inherit rule below replaces
            // MessageCode.
            MessageCode      = messageCode;
            MessageCodeInner = innerMessageCode;
            OriginalMessageCode = messageCode;
            ErrorMessage     = errorMessage;
            KindRequest      = kindRequest;
            Parameter1       = parameter1;
            Parameter2       = parameter2;
            Parameter3       = parameter3;
            Parameter4       = parameter4;
            Parameter5       = parameter5;
            ClearSessionCachePlease = iClearSessionCachePlease;
            NaturalKey       = naturalKey;
            IsRecoverable    = isRecoverable;
            InheritMessageCodeWhenPresent = inheritMessageCodeWhenPresent;

            // An explicit pool identity or party takes precedence over the execution options,
            // which serve only as the fallback.
            if (!string.IsNullOrEmpty(poolIdentityId))
            {
                PoolIdentityId = poolIdentityId;
            }
            else
            {
                PoolIdentityId   = executionOptions.PoolIdentityId;
            }

            if (partyUid != null)
            {
                PartyUid = partyUid;
            }
            else
            {
                PartyUid = executionOptions.PartyUid;
            }

            // This only applies to a validation exception inner with a non-empty code. Any other
            // inner exception leaves the passed code in place.
            if (InheritMessageCodeWhenPresent && innerException != null)
            {
                if (innerException is ValidationException inner
                    && !string.IsNullOrEmpty(inner.MessageCode))
                {
                    MessageCode = inner.MessageCode;
                }
            }

            // Context goes into Data only when it has a value, so readers must treat each of these
            // keys as optional.
            if (!string.IsNullOrEmpty(partitionCode))
            {
                Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-exception-partition",
                    partitionCode
                );
            }

            if (!string.IsNullOrEmpty(tableName))
            {
                Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-exception-sql-table-name",
                    tableName
                );
            }

            if (!string.IsNullOrEmpty(executionOptions.RequestId))
            {
                Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-exception-request-id",
                    executionOptions.RequestId
                );
            }

            // The trace id comes from the ambient activity and may be absent outside a traced
            // operation.
            var traceId = TraceActivity.GetTraceId();

            if (traceId != null)
            {
                Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-exception-trace-id",
                    traceId
                );
            }

            if (!string.IsNullOrEmpty(owner.SessionId))
            {
                Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-exception-session-id",
                    owner.SessionId
                );
            }

            if (!string.IsNullOrEmpty(executionOptions.InboundCorrelationIds))
            {
                Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-exception-inbound-correlation-ids",
                    executionOptions.InboundCorrelationIds
                );
            }

            if (!string.IsNullOrEmpty(clientId))
            {
                Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-exception-client-id",
                    clientId
                );
            }

            // The inner code is also put in Data, so it survives paths that only look at
            // Exception.Data.
            if (!string.IsNullOrEmpty(innerMessageCode))
            {
                Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-exception-inner-message-code",
                    innerMessageCode
                );
            }
        }


        /// <summary>
        /// Produces an exception message matching the arguments.
        /// </summary>

        public string GetExceptionMessage(
              bool includeMessageCode
            , bool includeMessage
            , bool includeKindRequest
            , bool includeNaturalKey
           )
        {
            // StackTrace here is the combined override, but the static overload does not use that
            // argument in building the text.
            return GetExceptionMessage(
                  MessageCode
                , ErrorMessage
                , KindRequest
                , StackTrace
                , NaturalKey
                , includeMessageCode
                , includeMessage
                , includeKindRequest
                , includeNaturalKey
            );
        }

        /// <summary>
        /// Produces an exception message matching the arguments.
        /// </summary>
        public static string GetExceptionMessage(
              string messageCode
            , string messageText
            , string kindRequest
            , string stackTrace
            , string naturalKey
            , bool includeMessageCode
            , bool includeMessage
            , bool includeKindRequest
            , bool includeNaturalKey
        )
        {
            // Parts are joined with a single space and empty parts are skipped. Example: code
            // "x1", text "Bad", kind "Upd", key "K" gives "x1: Bad Upd (K)". With every flag false
            // or every value empty, the result is an empty string.
            var message = new StringBuilder(256);

            var messageWritten = false;

            if (includeMessageCode && !string.IsNullOrEmpty(messageCode))
            {
                message.Append(messageCode);
                message.Append(':');
                messageWritten = true;
            }

            if (includeMessage && !string.IsNullOrEmpty(messageText))
            {
                if (messageWritten)
                {
                    message.Append(' ');
                }

                message.Append(messageText);
                messageWritten = true;
            }
            
            if (includeKindRequest && !string.IsNullOrEmpty(kindRequest))
            {
                // No space is inserted when the text so far ends in a newline, so multi-line
                // messages are not indented.
                if (messageWritten && message[message.Length - 1] != ('\n'))
                {
                    message.Append(' ');
                }
                message.Append(kindRequest);
                messageWritten = true;
            }

            if (includeNaturalKey && !string.IsNullOrEmpty(naturalKey))
            {
                var naturalKeyFormatted = "("+ naturalKey+")";
                
                // The key is not appended again when the text already ends with "(key)", for
                // instance when a message built here is fed back in as text.
                if (!message.EndsWith(naturalKeyFormatted))
                {
                    if (messageWritten)
                    {
                        message.Append(" ");
                    }

                    message.Append(naturalKeyFormatted);
                    messageWritten = true;
                }
            }

            return message.ToString();
        }

        #endregion Constructors

        #region Serialization

        /// <summary>
        /// Initializes a new instance of the ValidationException class with serialized data.
        /// </summary>
        /// <param name="info">The SerializationInfo that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The StreamingContext that contains contextual information about the source or destination.</param>
        [Obsolete]
        protected ValidationException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // A deserialized instance has no original owner or options, so a fresh automatic owner
            // and default options stand in. Nothing is traced here.
            RaisingOwner = GlobalState.ForAuto(nameof(ValidationException), nameof(ValidationException));

            RaisingExecutionOptions = ExecutionOptions.GetDefaultExecutionOptions(
                RaisingOwner,
                null,
                null,
                false,
                ".ctor");

            MessageCode        = info.GetString("MessageCode");
            ErrorMessage       = info.GetString("ErrorMessage");
            KindRequest        = info.GetString("KindRequest");
            Parameter1         = info.GetString("Parameter1");
            Parameter2         = info.GetString("Parameter2");
            Parameter3         = info.GetString("Parameter3");
            Parameter4         = info.GetString("Parameter4");
            Parameter5         = info.GetString("Parameter5");
            // When Uid is absent from the stream, it stays Guid.Empty instead of getting a new id.
            var uid            = info.GetString("Uid");
            if (uid != null)
            {
                Uid            = Guid.Parse(uid);
            }
            NaturalKey         = info.GetString("NK");

            var localStackTrace = info.GetString("LocalStackTrace");

            // When absent, LocalStackTrace keeps its default, so StackTrace then shows only the
            // base trace.
            if (localStackTrace != null)
            {
                LocalStackTrace = localStackTrace;
            }
        }

        #endregion Serialization

        /// <summary>
        /// Adds the value under the key to the data of this exception, with the data the source exception carries;
        /// returns this exception for the throw.
        /// </summary>
        public ValidationException Enrich(Exception source, GlobalState owner, ExecutionOptions executionOptions, string key, object value)
        {
            if (source != null && source != this)
            {
                foreach (System.Collections.DictionaryEntry entry in source.Data)
                {
                    Data.AddOrKeepUntyped(owner, executionOptions, entry.Key, entry.Value, false);
                }
            }
            Data.AddOrKeepUntyped(owner, executionOptions, key, value, false);
            return this;
        }

        #region Properties

        /// <summary>
        /// Owner.
        /// </summary>
        public GlobalState RaisingOwner {get; }

        /// <summary>
        /// Execution options for this exception.
        /// </summary>
        public ExecutionOptions RaisingExecutionOptions {get; }

        public string Parameter1 {get; }

        public string Parameter2 {get; }

        public string Parameter3 {get; }

        public string Parameter4 {get; }

        public string Parameter5 {get; }

        /// <summary>
        /// Whether the raiser asks the session to clear its cache, as what the session holds no
        /// longer matches the source, such as a settings file changed by another process.
        /// </summary>
        public bool ClearSessionCachePlease {get; }

        /// <summary>
        /// Original message code.
        /// </summary>
        public string OriginalMessageCode {get; private set; }

        /// <summary>
        /// Unique identifier.
        /// </summary>
        public Guid Uid {get; private set;}

        /// <summary>
        /// Url escape hatch.
        /// <para xml:lang="nl">
        ///   Mogelijkheid om toch wel uitwerking aan te geven.
        /// </para>
        /// </summary>
        public string Url {get; set;}
        
        /// <summary>
        /// Message code escape hatch.
        /// <para xml:lang="nl">
        ///   Mogelijkheid om toch wel uitwerking aan te geven.
        /// </para>
        /// </summary>
        public string MessageCode {
            get => _messageCode;
            set
            {
                // The backing field is set before the early return, so an empty code is still
                // stored. MessageCodeNumber is set to 0 in the empty case.
                _messageCode = value;

                // Fins out the default event id.
                //
                if (string.IsNullOrEmpty(value))
                {
                    MessageCodeNumber = 0;

                    DefaultEventId = 20173;

                    return;
                }

                // Trailing digits are read right to left into a number. Example: "itgenven006"
                // reads 6, 0 and 0, giving 6, then stops at 'n' and leaves the pointer at 6. The
                // event id becomes 6 % 1000 * 10 = 60, plus 0 for the leading 'i', so 60.
                var characterPointer = value.Length - 1;

                var stillConvertingChars = true;
                var messageNumber        = 0;
                var numberMultiplier     = 1;

                while (stillConvertingChars && characterPointer >= 0)
                {
                    var actualChar = value[characterPointer];

                    if (actualChar >= '0' && actualChar <= '9')
                    {
                        int decNumber = actualChar switch
                                    {
                                          '0' => 0
                                        , '1' => 1
                                        , '2' => 2
                                        , '3' => 3
                                        , '4' => 4
                                        , '5' => 5
                                        , '6' => 6
                                        , '7' => 7
                                        , '8' => 8
                                        , '9' => 9
                                        , _ => 0
                                    };

                        messageNumber += (decNumber * numberMultiplier);
                        numberMultiplier *= 10;
                    }
                    else
                    {
                        stillConvertingChars = false;
                    }

                    characterPointer--;
                }

                // Only the last three digits count, times ten, leaving the last digit free for the
                // prefix class. Example: "b12345" gives 345 * 10 = 3450.
                MessageCodeNumber = messageNumber;
                DefaultEventId = (messageNumber % 1000) * 10;

                // The prefix digit is added only if a non-digit was found before index 0. In
                // "b12345" the 'b' itself stops the loop at index 0 and the pointer ends at -1, so
                // nothing is added and the result stays 3450. An all-digit code such as "123"
                // gives 1230.
                if (characterPointer >= 0)
                {
                    // Only the first character is classified, whichever character ended the digit
                    // run.
                    var actualChar = value[0];
                    int decNumber = actualChar switch
                                    {
                                          'i' => 0
                                        , 'b' => 1
                                        , 'x' => 8
                                        , _   => 9
                                    };

                    DefaultEventId += decNumber;
                }
            }
        }

        /// <summary>
        /// Message code number.
        /// </summary>
        public int MessageCodeNumber {get; private set;}

        /// <summary>
        /// Message code of inner exception, if any and present.
        /// </summary>
        public string MessageCodeInner {get; private set;}

        /// <summary>
        /// Error message.
        /// </summary>
        public string ErrorMessage {get; private set;}

        /// <summary>
        /// Kind of request, if known.
        /// </summary>
        public string KindRequest {get; private set;}

        /// <summary>
        /// Gets the exception message code with a fallback if the passed/inner exception was no draritix exception.
        /// </summary>
        /// <param name="ex"></param>
        /// <param name="defaultMessageCode"></param>
        /// <returns></returns>
        [return: NotNullIfNotNull("defaultMessageCode")]
        public static string GetMessageCodeDefaulted(Exception ex, string defaultMessageCode)
        {
            // A validation exception's own non-empty code wins. Otherwise the default applies, and
            // the fixed fallback is used only when the default is empty too, so the result is
            // never null.
            if (ex is ValidationException ivex
                && !string.IsNullOrEmpty(ivex.MessageCode)
               )
            {
                return ivex.MessageCode;
            }

            if (!string.IsNullOrEmpty(defaultMessageCode))
            {
                return defaultMessageCode;
            }

            return "itgenven002";
        }

        /// <summary>
        /// Workspace managment specific: natural key.
        /// </summary>
        public string NaturalKey {get; private set;}

        /// <summary>
        /// Whether or not calls may be retried at a later time.
        /// </summary>
        public bool? IsRecoverable {get; private set;}

        /// <summary>
        /// Inherits the message code when present.
        /// Used to make sure the right message code is used at the latest stage possible.
        /// </summary>
        public bool InheritMessageCodeWhenPresent {get; private set;}

        /// <summary>
        /// Stack trace specific for a local call to clarify (very) asynchronous exceptions.
        /// </summary>
        public string LocalStackTrace {get; private set;} = default!;

        /// <summary>
        /// Pool identity.
        /// </summary>
        public string PoolIdentityId {get; private set;}
        /// <summary>
        /// Party identity.
        /// </summary>
        public Guid? PartyUid {get; private set;}

        /// <summary>
        /// Stack trace, preceded by the local stack trace when present.
        /// </summary>
        public override string StackTrace
        {
            get
            {
                var stackTraceBuilder = new StringBuilder(512);

                if (!string.IsNullOrEmpty(LocalStackTrace))
                {
                    stackTraceBuilder.Append(LocalStackTrace.TrimEnd());
                }

                var baseStackTrace = base.StackTrace;

                if (!string.IsNullOrEmpty(baseStackTrace))
                {
                    if (stackTraceBuilder.Length > 0)
                    {
                        stackTraceBuilder.AppendLine();
                    }

                    stackTraceBuilder.Append(baseStackTrace.TrimEnd());
                }

                return stackTraceBuilder.ToString();
            }
        }

        /// <summary>
        /// Converts an exception to an Draritix message.
        /// </summary>
        /// <param name="e">
        /// Exception to convert.
        /// </param>
        /// <param name="defaultMessageCode">
        /// The code to use when message conversion is not possible and the original messsage should be
        /// returned/converted into an Draritix message.
        /// </param>
        /// <param name="newException"></param>
        /// <returns>
        /// Draritix message based on the message code and original message.
        /// </returns>
        public static bool TryConvert(
            GlobalState owner
            , ExecutionOptions executionOptions
            , Exception e
            , string defaultMessageCode
            , [NotNullWhen(true)] out ValidationException newException
        )
        {
            newException = null;

            // A null input gives false with a null out value, so TryConvertInternal can assume a
            // non-null exception.
            if (e == null)
            {
                return false;
            }

            return TryConvertInternal(owner, executionOptions, e, defaultMessageCode, out newException);
        }

        /// <summary>
        /// Converts an exception to an Draritix message.
        /// </summary>
        /// <param name="ex">
        /// Exception to convert.
        /// </param>
        /// <param name="defaultMessageCode">
        /// The code to use when message conversion is not possible and the original messsage should be
        /// returned/converted into an Draritix message.
        /// </param>
        /// <param name="newException"></param>
        /// <returns>
        /// Draritix message based on the message code and original message.
        /// </returns>
        private static bool TryConvertInternal(
            GlobalState owner
            , ExecutionOptions executionOptions
            , Exception ex
            , string defaultMessageCode
            , [NotNullWhen(true)] out ValidationException newException
        )
        {
           if (ex is ValidationException incomingValidation)
           {
               newException = incomingValidation;
               return true;
           }

           // The pattern captures the text after the database prefix up to the first newline as
           // the message, and everything after it as the remainder. Singleline lets the remainder
           // span lines.
           var originalMessage = ex.Message;
           var message = errormessageRegex.Match(originalMessage);

           if (message.Success)
           {
              // Reformat the message provided by the user.
              //
              var localMessage       = (message.Groups["msg"       ] == null) ? string.Empty : message.Groups["msg"       ].Value;
              var localMessageDetail = (message.Groups["remainder" ] == null) ? string.Empty : message.Groups["remainder" ].Value;

              // The original exception is flagged so its raw database text can be hidden where it
              // is shown, since the extracted text replaces it.
              ex.Data.AddOrKeepUntyped(
                  owner,
                  executionOptions,
                  "draritix-exception-message-hide"
                  , true);

              var messageCodeToException = string.IsNullOrEmpty(defaultMessageCode)
                ? "itgenven001"
                : defaultMessageCode;

              // The remainder is passed in the local stack trace position, so the database detail
              // appears ahead of the stack in StackTrace. The original exception becomes the inner
              // one.
              newException =
                  new ValidationException(owner, executionOptions, messageCodeToException, localMessage, null, localMessageDetail, null, ex);

              return true;
           }

           // Without a match the result is false and null.
           newException = null;
           return false;
        }

        /// <summary>
        /// Returns a string representation of the current exception.
        /// </summary>
        /// <param name="naturalKey">Natural key of affected item.</param>
        /// <param name="includeNaturalKey">Whether or not to include the natural key explicitly.</param>
        /// <returns>
        /// A string representation of the current exception.
        /// </returns>
        public string ToString(string naturalKey, bool includeNaturalKey = true)
        {
            var buffer = new StringBuilder(256);

            if (!string.IsNullOrEmpty(ErrorMessage))
            {
                if (buffer.Length > 0)
                {
                    buffer.AppendLine();
                }

                var concatenator = ErrorMessage.TrimAllWhitespaces();

                naturalKey = naturalKey?.TrimAllWhitespaces();

                // A key of "***" is never appended, nor is a key already contained in the
                // untrimmed error message.
                if (includeNaturalKey
                    && !string.IsNullOrEmpty(naturalKey)
                    && naturalKey != "***"
                    && !ErrorMessage.Contains(naturalKey)
                   )
                {
                    buffer.Append(concatenator);
                    buffer.AppendFormat(" ({0})", naturalKey);
                }
                else
                {
                    buffer.Append(concatenator);
                }
            }
            
            // KindRequest is trimmed in place, so calling ToString changes the property.
            KindRequest = KindRequest?.TrimAllWhitespaces();

            if (!string.IsNullOrEmpty(KindRequest))
            {
                if (buffer.Length > 0)
                {
                    buffer.AppendLine();
                    buffer.AppendLine();
                }

                buffer.Append(KindRequest.TrimAllWhitespaces());
            }
            else
            {
                // The kind of request stored in Data is used only when the property is empty,
                // separated by a single line break instead of two.
                if (Data["draritix-exception-kind-request"] is string trimRequest
                    && !string.IsNullOrEmpty(trimRequest)
                   )
                {
                    if (buffer.Length > 0)
                    {
                        buffer.AppendLine();
                    }

                    buffer.Append(trimRequest.TrimAllWhitespaces());
                }
            }

            return buffer.ToString();
        }

        /// <summary>
        /// Natural key or error, if present.
        /// </summary>
        public string GetNaturalKey(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The property wins over Data. A non-string Data value is converted to text.
            if (!string.IsNullOrEmpty(NaturalKey))
            {
                return NaturalKey;
            }

            if (Data.Contains("draritix-exception-natural-key"))
            {
                return DataBasicUtility.ConvertToString(owner, executionOptions, Data["draritix-exception-natural-key"]);
            }

            return null;
        }

        /// <summary>
        /// Sets the natural key.
        /// </summary>
        public void SetNaturalKey(GlobalState owner, ExecutionOptions executionOptions, string value)
        {
            NaturalKey = value;
        }

        /// <summary>
        /// Sets the natural key, stacking a previous value when requested.
        /// </summary>
        public static void SetNaturalKey(
            GlobalState owner,
            ExecutionOptions executionOptions, 
            Exception ex,
            object value,
            bool stack = true)
        {
            // Too duplicated, so let's stack the items.
            //
            if (stack && ex.Data.Contains("draritix-exception-natural-key"))
            {
                {
                    // Each earlier value moves to the first free "-age-N" key. The first overwrite
                    // goes to "-age-1", the next to "-age-2", and so on, so no history is lost.
                    bool available;
                    var age = 1;
                    string keyAge;

                    do
                    {
                        keyAge = $"{"draritix-exception-natural-key"}-age-{age++}";
                        available = !ex.Data.Contains(keyAge);
                    }
                    while(!available);

                    ex.Data.AddOrKeepUntyped(
                          owner,
                          executionOptions,
                          keyAge
                        , ex.Data["draritix-exception-natural-key"]
                    );
                }
            }

            // A null value still triggers stacking above but leaves the current key unchanged. Any
            // non-null value, including an empty string, replaces it.
            if (value is string svalue
                && !string.IsNullOrEmpty(svalue)
                )
            {
                ex.Data.AddOrReplaceUntyped(
                    owner,
                    executionOptions,
                    "draritix-exception-natural-key",
                    value
                );
            }
            else
            {
                if (value != null)
                {
                    ex.Data.AddOrReplaceUntyped(owner, executionOptions, "draritix-exception-natural-key", value);
                }
            }
        }

        /// <summary>
        /// Updates (or sets) the partition value.
        /// </summary>
        public void SetPartitionCode(GlobalState owner, ExecutionOptions executionOptions, object value, bool stack = true)
        {
            SetExceptionPartitionCode(owner, executionOptions, this, value, stack);
        }

        /// <summary>
        /// Updates (or sets) the partition value.
        /// </summary>
        public static void SetExceptionPartitionCode(
            GlobalState owner,
            ExecutionOptions executionOptions, 
            Exception ex,
            object value,
            bool stack = true)
        {
            // Too duplicated, so let's stack the items.
            //
            if (stack && ex.Data.Contains("draritix-exception-partition"))
            {
                {
                    // Same aging scheme as for the natural key: the previous partition moves to
                    // the first free "-age-N" key.
                    bool available;
                    var age = 1;
                    string keyAge;

                    do
                    {
                        keyAge = $"{"draritix-exception-partition"}-age-{age++}";
                        available = !ex.Data.Contains(keyAge);
                    }
                    while(!available);

                    ex.Data.AddOrKeepUntyped(
                          owner,
                          executionOptions,
                          keyAge
                        , ex.Data["draritix-exception-partition"]
                    );
                }
            }

            // Unlike the natural key, the partition is replaced even by null.
            ex.Data.AddOrReplaceUntyped(
                owner,
                executionOptions,
                "draritix-exception-partition",
                value
            );
        }

        /// <summary>
        /// Retrieves the partition value.
        /// </summary>
        public string GetPartitionCode(
            GlobalState owner
            , ExecutionOptions executionOptions
           )
        {
            // This returns null when the stored value is not a string.
            return Data["draritix-exception-partition"] as string;
        }

        /// <summary>
        /// Updates (or sets) the billing id value.
        /// </summary>
        public void SetBillingId(GlobalState owner, ExecutionOptions executionOptions, object value)
        {
            SetExceptionBillingId(owner, executionOptions, this, value);
        }

        /// <summary>
        /// Updates (or sets) the billing id value.
        /// </summary>
        public static void SetExceptionBillingId(
            GlobalState owner, ExecutionOptions executionOptions, Exception ex,
            object value)
        {
            // A null value leaves an existing billing id in place.
            if (value != null)
            {
                ex.Data.AddOrReplaceUntyped(
                    owner,
                    executionOptions,
                    "draritix-billing-id",
                    value
                );
            }
        }

        /// <summary>
        /// Retrieves the billing id value.
        /// </summary>
        public string GetBillingId(
            GlobalState owner
            , ExecutionOptions executionOptions
        )
        {
            return Data["draritix-billing-id"] as string;
        }

        /// <summary>
        /// Default event id derived from the message code.
        /// </summary>
        public int DefaultEventId {get; private set;}

        /// <summary>
        /// A per-type client provided error code to easily identify per API (for instance, localfile143, exoffice007).
        /// </summary>
        public virtual string TypeCode => "itgenete025";
        /// <summary>
        /// The backing field is used directly, so the MessageCode setter, which also derives
        /// DefaultEventId, runs only on explicit assignment.
        /// </summary>
        private string _messageCode = default!;

        #endregion Properties

        /// <summary>
        /// The exception with its message and hint translated into the language of the user by the
        /// translations of the process; everything else, its data included, stays. The exception
        /// itself when no translations are available or nothing changes.
        /// </summary>
        public ValidationException Translate(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (!Helpers.TranslationsIsResolved)
            {
                return this;
            }

            string message = string.IsNullOrEmpty(ErrorMessage) ? ErrorMessage : Helpers.Translations.GetTranslation(owner, executionOptions, ErrorMessage);
            string hint = string.IsNullOrEmpty(KindRequest) ? KindRequest : Helpers.Translations.GetTranslation(owner, executionOptions, KindRequest);

            if (string.Equals(message, ErrorMessage, StringComparison.Ordinal) && string.Equals(hint, KindRequest, StringComparison.Ordinal))
            {
                return this;
            }

            ValidationException result = new ValidationException(
                owner
                , executionOptions
                , MessageCode
                , message
                , hint
                , LocalStackTrace
                , NaturalKey
                , InnerException
                , false
                , Uid
                , IsRecoverable
                , PoolIdentityId
                , Url
                , PartyUid
                , null
                , null
                , Parameter1
                , Parameter2
                , Parameter3
                , Parameter4
                , Parameter5
                , null
                , ClearSessionCachePlease
                );

            foreach (System.Collections.DictionaryEntry entry in Data)
            {
                result.Data.AddOrKeepUntyped(owner, executionOptions, entry.Key, entry.Value, false);
            }

            return result;
        }
    }
}
