/*
 * Wraps one message for the Customer Service together with its addressee URL, its delivery and
 * retry fields, and a seal flag. Both Newtonsoft.Json and System.Text.Json map it to the same
 * property names, and two flags are left out of both. Sealing freezes the Message property and
 * records a size estimate. From then on GetEstimateSizeBytes returns that recorded figure instead
 * of recomputing. Errors from the Message setter are reported through a per-type owner and lazily
 * cached execution options, because a property setter has no caller-supplied context.
 */
using Draritix.Basics;
using Newtonsoft.Json;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

namespace Draritix.Basics
{

    /// <summary>
    /// Envelope holding a message to be delivered to an addressee at the Customer Service.
    /// </summary>
    
    [JsonDocumentation(
        "Envelope wrapping a message of type T for delivery to Draritix Customer Service: its addressee, delivery/retry state and seal status.",
        Title = "Customer Service Envelope",
        AvailableSince = "17.32")]
    public sealed class CustomerServiceEnvelope<T> : ICustomerServiceEnvelope, IMeasurable
        where T: IMeasurable
    {
        
      
        /// <summary>
        /// Static members of a generic class exist once per closed type, so each
        /// CustomerServiceEnvelope&lt;T&gt; has its own owner and its own cached options for
        /// reporting Message setter errors.
        /// </summary>
        private static GlobalState ownerMessage { get; }
            = GlobalState.ForProperty(nameof(Message));

        private static ExecutionOptions? executionOptionsMessageCached;

        /// <summary>
        /// This is read only when the Message setter throws; the cache field is passed by reference
        /// to the options lookup.
        /// </summary>
        private static ExecutionOptions executionOptionsMessage =>
            ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(CustomerServiceEnvelope<T>.ownerMessage, ref CustomerServiceEnvelope<T>.executionOptionsMessageCached);

        /// <summary>
        /// Only the Message setter writes this backing field, and that setter applies the sealed
        /// check.
        /// </summary>
        private T message;

        /// <summary>
        /// When this envelope was created.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "CreatedUtc")]
        [System.Text.Json.Serialization.JsonPropertyName("CreatedUtc")]
        [JsonDocumentation(
      "Date and time (UTC) the envelope was created.",
      Example = "2026-01-01T00:00:00Z",
      AvailableSince = "17.32")]
        public DateTime CreatedUtc { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// Type of the message in the envelope.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("MetadataType")]
        [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
        [JsonDocumentation(
      "Full name of the .NET type of this object, which tells a reader what shape the JSON has.",
      AvailableSince = "24.0")]
        public string MetadataType { get; } = typeof(CustomerServiceEnvelope<T>).FullName!;

        /// <summary>
        /// Unique key of this instance.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Id")]
        [System.Text.Json.Serialization.JsonPropertyName("Id")]
        [JsonDocumentation(
      "Unique identifier of the envelope.",
      AvailableSince = "17.32")]
        public Guid Id { get; set; } = Uuid7Utility.CreateNew();

        /// <summary>
        /// The message in the envelope.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Message")]
        [System.Text.Json.Serialization.JsonPropertyName("Message")]
        [JsonDocumentation(
      "Message carried by the envelope.",
      AvailableSince = "17.32")]
        public T Message
        {
            get
            {
                return message;
            }
            set
            {
                // Once Seal has run, every assignment to Message throws, even one with the same
                // value; reading stays allowed.
                if (this.IsSealed)
                {
                    throw new DraritixSystemException(
                        CustomerServiceEnvelope<T>.ownerMessage
                        , CustomerServiceEnvelope<T>.executionOptionsMessage
                        , "itgencse001"
                        , "The message of a sealed envelope can not be changed.");
                }

                message =
                    value;
            }
        }

        /// <summary>
        /// Whether to wait for the result.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "WaitTillSent")]
        [System.Text.Json.Serialization.JsonPropertyName("WaitTillSent")]
        [JsonDocumentation(
      "Whether to wait for the envelope to be sent, halting the calling process; critical or essential messages are preferably sent synchronously.",
      AvailableSince = "17.32")]
        public bool WaitTillSent { get; private set; }

        /// <summary>
        /// Whether to force sending the envelope. Otherwise the manager my decide not to send when the
        /// queue is not full enough.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "ForceSend")]
        [System.Text.Json.Serialization.JsonPropertyName("ForceSend")]
        [JsonDocumentation(
      "Whether to force sending the envelope regardless of whether the queue has enough entries.",
      AvailableSince = "22.0")]
        public bool ForceSend { get; private set; }

        /// <summary>
        /// Indication of the Uri to send the envelopes' message to.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "AddresseeUrl")]
        [System.Text.Json.Serialization.JsonPropertyName("AddresseeUrl")]
        [JsonDocumentation(
      "Address to send the envelope's message to.",
      Format = "uri",
      AvailableSince = "17.32")]
        public string AddresseeUrl { get; set; } = null!;

        /// <summary>
        /// Number of delivery and invocation attempts that have failed until this moment.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "AttemptsFailed")]
        [System.Text.Json.Serialization.JsonPropertyName("AttemptsFailed")]
        [JsonDocumentation(
      "Number of delivery attempts that have failed.",
      AvailableSince = "17.32")]
        public int AttemptsFailed { get; set; }

        /// <summary>
        /// Indication the message must not be delivered before this instant.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "DoNotDeliverBeforeUtc")]
        [System.Text.Json.Serialization.JsonPropertyName("DoNotDeliverBeforeUtc")]
        [JsonDocumentation(
      "Date and time (UTC) before which the envelope must not be delivered.",
      Example = "2026-01-01T00:00:00Z",
      AvailableSince = "17.32")]
        public DateTime? DoNotDeliverBeforeUtc { get; set; }

        /// <summary>
        /// When true, this envelope is part of a changing state at the Customer Service.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        [JsonDocumentation(
      "Not part of the JSON contract; kept for the application's own use.",
      AvailableSince = "22.0")]
        public bool IsChangingCustomerServiceState { get; }

        /// <summary>
        /// Restart allowed when having difficulties.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        [JsonDocumentation(
      "Not part of the JSON contract; kept for the application's own use.",
      AvailableSince = "22.0")]
        public bool IsRestartable { get; }

        /// <summary>
        /// Draritix User which is used to run this request.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Iuid")]
        [System.Text.Json.Serialization.JsonPropertyName("Iuid")]
        [JsonDocumentation(
      "Draritix User ID identifying the user the envelope concerns.",
      AvailableSince = "20.0")]
        public string Iuid { get; }

        /// <summary>
        /// Identifier of the container the envelope is for.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "DataContainerId")]
        [System.Text.Json.Serialization.JsonPropertyName("DataContainerId")]
        [JsonDocumentation(
      "Identifier of the data container the envelope concerns.",
      AvailableSince = "22.0")]
        public string DataContainerId { get; }

        /// <summary>
        /// Iuid, DataContainerId, IsChangingCustomerServiceState and IsRestartable are get-only, so
        /// this constructor is the only place they are set. WaitTillSent and ForceSend have private
        /// setters and are likewise fixed here.
        /// </summary>
        public CustomerServiceEnvelope(
            T message
            , string addresseeUrl
            , bool waitTillSent
            , bool forceSend
            , string iuid
            , string dataContainerId
            , bool isChangingCustomerServiceState
            , bool isRestartable
        )
        {
            // This assignment goes through the Message setter. It cannot throw, because IsSealed
            // still holds its default false here, before the explicit reset below.
            this.Message = message;
            this.AddresseeUrl = addresseeUrl;
            this.WaitTillSent = waitTillSent;
            this.ForceSend = forceSend;
            // A new envelope starts unsealed and with no recorded size, so GetEstimateSizeBytes
            // computes a live figure until Seal is called.
            this.SealedEstimatedBytesCount = null;
            this.IsSealed = false;
            this.Iuid = iuid;
            this.DataContainerId = dataContainerId;
            this.IsChangingCustomerServiceState = isChangingCustomerServiceState;
            this.IsRestartable = isRestartable;
        }

        /// <summary>
        /// Message as loaded in the manager.
        /// </summary>
        object? ICustomerServiceEnvelope.Message => this.Message;

        /// <summary>
        /// The estimate is the sum of the addressee URL's estimate and the message's own estimate.
        /// Id, timestamps, flags and other fields are not counted, and an envelope with an empty
        /// URL and a null message yields 0.
        /// </summary>
        public long GetEstimateSizeBytes(
            GlobalState owner
            , ExecutionOptions executionOptions)
        {
            // A sealed envelope returns the size recorded at sealing, say 1200, even if the
            // message's own estimate has changed since. If the envelope is sealed but no size is
            // recorded, the code falls through to the live sum.
            if (this.IsSealed)
            {
                if (this.SealedEstimatedBytesCount.HasValue)
                {
                    return this.SealedEstimatedBytesCount.Value;
                }
            }

            long estimatedSize =
                0;

            // A null or empty URL is skipped and so adds nothing to the total.
            if (!string.IsNullOrEmpty(this.AddresseeUrl))
            {
                estimatedSize +=
                    SizeUtility.GetEstimateSizeBytes(
                        owner
                        , executionOptions
                        , this.AddresseeUrl
                    );
            }

            // For a value-type T this check always passes, so the message's estimate is always
            // added.
            if (this.Message != null)
            {
                estimatedSize +=
                    this.Message.GetEstimateSizeBytes(
                        owner,
                        executionOptions
                    );
            }

            return estimatedSize;
        }

        /// <summary>
        /// Estimated bytes count when the message became sealed.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "SealedEstimatedBytesCount")]
        [System.Text.Json.Serialization.JsonPropertyName("SealedEstimatedBytesCount")]
        [JsonDocumentation(
      "Estimated size in bytes of the envelope's contents at the moment it was sealed.",
      AvailableSince = "20.0")]
        public long? SealedEstimatedBytesCount { get; private set; }

        /// <summary>
        /// Sealed status which means that the envelope content can not be changed anymore.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "IsSealed")]
        [System.Text.Json.Serialization.JsonPropertyName("IsSealed")]
        [JsonDocumentation(
      "Whether the envelope has been sealed; a sealed envelope's message can no longer change.",
      AvailableSince = "20.0")]
        public bool IsSealed { get; private set; }

        /// <summary>
        /// IsSealed is set before the size is measured. On the first call the recorded size is
        /// still null, so the live sum is stored. On any later call GetEstimateSizeBytes returns
        /// the earlier value, so the recorded count never changes after the first seal.
        /// </summary>
        internal void Seal(
            GlobalState owner
            , ExecutionOptions executionOptions)
        {
            this.IsSealed = true;

            // After sealing, this stored value is what callers of GetEstimateSizeBytes receive,
            // and it is written into the JSON as SealedEstimatedBytesCount.
            this.SealedEstimatedBytesCount =
                this.GetEstimateSizeBytes(
                    owner
                    , executionOptions);
        }
    }
}
