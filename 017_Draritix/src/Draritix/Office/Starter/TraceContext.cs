/*
 * Captures one trace event as a record that can be serialized to JSON: the caller's message, code,
 * timing and up to five parameters, plus a sequential id, the current thread and task, and a
 * random Guid. The constructor fills every field at once. Setters are private or fields readonly,
 * except MetadataUid, so a record stays as built apart from that property. Parameters become
 * strings at construction, and ToJson writes the public properties under their JsonProperty names,
 * leaving out nulls.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

using Newtonsoft.Json;

namespace Draritix.Office.Starter
{
    public class TraceContext
    {
        // Used when writing to trace in JSON format.
        private static JsonSerializerSettings JSON_SERIALIZER_SETTINGS =
            new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

        private string messageCode;

        [JsonProperty("MessageCode")]
        public string MessageCode
        {
            get { return messageCode; }

            private set { messageCode = value; }
        }

        private string msg;

        [JsonProperty("Message")]
        public string Message
        {
            get { return msg; }

            private set { msg = value; }
        }

        private string naturalKey;

        [JsonProperty("NaturalKey")]
        public string NaturalKey
        {
            get { return naturalKey; }

            private set { naturalKey = value; }
        }

        private string providerName;

        [JsonProperty("ProviderName")]
        public string ProviderName
        {
            get { return providerName; }

            private set { providerName = value; }
        }

        private string tableName;

        [JsonProperty("TableName")]
        public string TableName
        {
            get { return tableName; }

            private set { tableName = value; }
        }

        private string partitionCode;

        [JsonProperty("PartitionCode")]
        public string PartitionCode
        {
            get { return partitionCode; }

            private set { partitionCode = value; }
        }

        private int? durationMs;

        [JsonProperty("DurationMs")]
        public int? DurationMs
        {
            get { return durationMs; }

            private set { durationMs = value; }
        }

        /// <summary>
        /// Readonly and exposed only through a getter, which Json.NET still serializes.
        /// </summary>
        readonly long? quantity;

        [JsonProperty("Quantity")]
        public long? Quantity
        {
            get { return quantity; }
        }

        /// <summary>
        /// Holds the value already converted by SerializeParameter, so the JSON always carries a
        /// string whatever type the caller passed.
        /// </summary>
        readonly string parameter1;

        /// <summary>
        /// The JSON key is Parameter1, not the property name; the same pattern applies to the other
        /// four parameters.
        /// </summary>
        [JsonProperty("Parameter1")]
        public string Parameter1String
        {
            get { return parameter1; }
        }

        readonly string parameter2;

        [JsonProperty("Parameter2")]
        public string Parameter2String
        {
            get { return parameter2; }
        }

        readonly string parameter3;

        [JsonProperty("Parameter3")]
        public string Parameter3String
        {
            get { return parameter3; }
        }

        readonly string parameter4;

        [JsonProperty("Parameter4")]
        public string Parameter4String
        {
            get { return parameter4; }
        }

        readonly string parameter5;

        [JsonProperty("Parameter5")]
        public string Parameter5String
        {
            get { return parameter5; }
        }

        DateTime occurredUtc;

        [JsonProperty("OccurredUtc")]
        public DateTime OccurredUtc
        {
            get { return occurredUtc; }

            private set { occurredUtc = value; }
        }

        /// <summary>
        /// Assigned from the shared static counter in the constructor, so the first record in the
        /// application domain gets 1.
        /// </summary>
        private long id   = 0;

        [JsonProperty("Id")]
        public long Id
        {
            get { return id; }

            private set { id = value; }
        }

        private int? managedThreadId;

        [JsonProperty("ManagedThreadId")]
        public int? ManagedThreadId
        {
            get { return managedThreadId; }

            private set { managedThreadId = value; }
        }

        private int? taskId;

        [JsonProperty("TaskId")]
        public int? TaskId
        {
            get { return taskId; }

            private set { taskId = value; }
        }

        string sessionId;

        [JsonProperty("SessionId")]
        public string SessionId
        {
            get { return sessionId; }

            private set { sessionId = value; }
        }

        private string poolIdentityId;

        [JsonProperty("PoolIdentityId")]
        public string PoolIdentityId
        {
            get { return poolIdentityId; }

            private set { poolIdentityId = value; }
        }

        string callingProviderAlias;

        [JsonProperty("CallingProviderAlias")]
        public string CallingProviderAlias
        {
            get { return callingProviderAlias; }

            private set { callingProviderAlias = value; }
        }

        string guiAction;

        [JsonProperty("GuiAction")]
        public string GuiAction
        {
            get { return guiAction; }

            private set { guiAction = value; }
        }
        /// <summary>
        /// Always null here, so it never appears in the JSON; its JSON key GuiExternalIpAddress
        /// differs from the property name.
        /// </summary>
        IPAddress guiExternalIpV6Address;

        [JsonProperty("GuiExternalIpAddress")]
        public IPAddress GuiExternalIpV6Address
        {
            get { return guiExternalIpV6Address; }

            private set { guiExternalIpV6Address = value; }
        }

        string guiLanguage;

        [JsonProperty("GuiLanguage")]
        public string GuiLanguage
        {
            get { return guiLanguage; }

            private set { guiLanguage = value; }
        }

        private string guiModuleName;

        [JsonProperty("GuiModuleName")]
        public string GuiModuleName
        {
            get { return guiModuleName; }

            private set { guiModuleName = value; }
        }

        string guiModuleVersion;

        [JsonProperty("GuiModuleVersion")]
        public string GuiModuleVersion
        {
            get { return guiModuleVersion; }

            private set { guiModuleVersion = value; }
        }

        string guiOsUser;

        [JsonProperty("GuiOsUser")]
        public string GuiOsUser
        {
            get { return guiOsUser; }

            private set { guiOsUser = value; }
        }

        string guiUser;

        [JsonProperty("GuiUser")]
        public string GuiUser
        {
            get { return guiUser; }

            private set { guiUser = value; }
        }

        /// <summary>
        /// The only property with a public setter and the only one the constructor leaves alone, so
        /// it appears in the JSON only if a caller assigns it afterwards.
        /// </summary>
        private Guid? metadataUid;

        [JsonProperty("MetadataUid")]
        public Guid? MetadataUid
        {
            get { return metadataUid; }
            set { metadataUid = value; }
        }

        Guid uid;

        [JsonProperty("Uid")]
        public Guid Uid
        {
            get { return uid; }

            private set { uid = value; }
        }

        /// <summary>
        /// Shared by all instances; Interlocked.Increment gives concurrent constructors distinct,
        /// increasing ids.
        /// </summary>
        private static long nextId = 0;

        [Localizable(false)]
        public TraceContext(string                    msg,
            string                    messageCode,
            DateTime?                 occurredUtc = null,
            string                    naturalKey  = null,
            int?                      durationMs  = null,
            long?                     quantity    = null,
            // Extended context:
            string   providerName  = null,
            string   tableName     = null,
            string   partitionCode = null,
            object   parameter1    = null,
            object   parameter2    = null,
            object   parameter3    = null,
            object   parameter4    = null,
            object   parameter5    = null)
        {
            Id = Interlocked.Increment(ref nextId);
            // Thread and task are those of the code constructing the record; Task.CurrentId is
            // null outside a task and is then omitted from the JSON.
            ManagedThreadId = Thread.CurrentThread.ManagedThreadId;
            TaskId = Task.CurrentId;
            Uid = Guid.NewGuid();

            SessionId = null;
            PoolIdentityId = null;

            CallingProviderAlias = null;

            GuiAction = "Starter";
            GuiExternalIpV6Address = null;
            GuiLanguage = null;
            GuiModuleName = null;
            GuiModuleVersion = null;
            GuiOsUser = null;
            GuiUser = null;

            // An explicit time is stored as given, with no conversion to UTC.
            if (!occurredUtc.HasValue)
            {
                OccurredUtc = DateTime.UtcNow;
            }
            else
            {
                OccurredUtc = occurredUtc.Value;
            }

            this.Message = msg;
            this.MessageCode = messageCode;
            this.NaturalKey = naturalKey;
            this.DurationMs = durationMs;
            this.quantity = quantity;

            ProviderName = providerName;
            TableName = tableName;
            PartitionCode = partitionCode;
            this.parameter1 = SerializeParameter(parameter1);
            this.parameter2 = SerializeParameter(parameter2);
            this.parameter3 = SerializeParameter(parameter3);
            this.parameter4 = SerializeParameter(parameter4);
            this.parameter5 = SerializeParameter(parameter5);
        }

        /// <summary>
        /// Day first, with five fractional-second digits that are truncated rather than rounded;
        /// the colon is replaced by the current culture's time separator.
        /// </summary>
        private const string DEFAULT_TIME_FORMAT = "dd-MM-yyyy HH:mm:ss.fffff";

        /// <summary>
        /// Null stays null, so the key is dropped. Strings pass through, and DateTime uses the
        /// format above. A bool gives lowercase true or false instead of True or False. Anything
        /// else goes through string.Format, which uses the current culture, so 1.5 may come out as
        /// 1,5.
        /// </summary>
        private string SerializeParameter(object parameter)
        {
            if (parameter == null)
            {
                return null;
            }

            if (parameter is string s)
            {
                return s;
            }

            if (parameter is DateTime dt)
            {
                return dt.ToString(DEFAULT_TIME_FORMAT);
            }

            if (parameter is bool b)
            {
                return b ? "true" : "false";
            }

            return string.Format("{0}", parameter);
        }

        /// <summary>
        /// Serializes the current values on each call; default formatting produces a single line
        /// with any newlines in the message escaped, which suits one Trace.WriteLine per event.
        /// </summary>
        public string ToJson()
        {
            return JsonConvert.SerializeObject(this, JSON_SERIALIZER_SETTINGS);
        }
    }
}
