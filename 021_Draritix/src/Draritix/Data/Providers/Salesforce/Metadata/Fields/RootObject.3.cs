using System.Collections.Generic;
using System.Diagnostics;
using Draritix.Data.Providers.Salesforce.Metadata.Objects;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Salesforce.Metadata.Fields
{
    /// <summary>
    /// Describes the fields of an object in Salesforce.
    /// </summary>
    [DRABEDEX.QVX(0)]
    [DRABEDEX.HVX(1)]
    public class RootObject
    {
        /// <summary>
        /// Gets or sets the action overrides.
        /// </summary>
        /// <value>The action overrides.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<object> _actionOverrides;

        /// <summary>
        /// Gets or sets the activateable.
        /// </summary>
        /// <value>The activateable.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _activateable;

        /// <summary>
        /// Gets or sets the child relationships.
        /// </summary>
        /// <value>The child relationships.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<object> _childRelationships;

        /// <summary>
        /// Gets or sets the compact layoutable.
        /// </summary>
        /// <value>The compact layoutable.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _compactLayoutable;

        /// <summary>
        /// Gets or sets the createable.
        /// </summary>
        /// <value>The createable.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _createable;

        /// <summary>
        /// Gets or sets the custom.
        /// </summary>
        /// <value>The custom.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _custom;

        /// <summary>
        /// Gets or sets the custom setting.
        /// </summary>
        /// <value>The custom setting.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _customSetting;

        /// <summary>
        /// Gets or sets the deletable.
        /// </summary>
        /// <value>The deletable.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _deletable;

        /// <summary>
        /// Gets or sets the deprecated and hidden.
        /// </summary>
        /// <value>The deprecated and hidden.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _deprecatedAndHidden;

        /// <summary>
        /// Gets or sets the feed enabled.
        /// </summary>
        /// <value>The feed enabled.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _feedEnabled;

        /// <summary>
        /// Gets or sets the fields.
        /// </summary>
        /// <value>The fields.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<Field> _fields;

        /// <summary>
        /// Gets or sets the key prefix.
        /// </summary>
        /// <value>The key prefix.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object _keyPrefix;

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>The label.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _label;

        /// <summary>
        /// Gets or sets the label plural.
        /// </summary>
        /// <value>The label plural.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _labelPlural;

        /// <summary>
        /// Gets or sets the layoutable.
        /// </summary>
        /// <value>The layoutable.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _layoutable;

        /// <summary>
        /// Gets or sets the listviewable.
        /// </summary>
        /// <value>The listviewable.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object _listviewable;

        /// <summary>
        /// Gets or sets the lookup layoutable.
        /// </summary>
        /// <value>The lookup layoutable.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object _lookupLayoutable;

        /// <summary>
        /// Gets or sets the mergeable.
        /// </summary>
        /// <value>The mergeable.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _mergeable;

        /// <summary>
        /// Gets or sets the MRU enabled.
        /// </summary>
        /// <value>The MRU enabled.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _mruEnabled;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _name;

        /// <summary>
        /// Gets or sets the named layout infos.
        /// </summary>
        /// <value>The named layout infos.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<object> _namedLayoutInfos;

        /// <summary>
        /// Gets or sets the name of the network scope field.
        /// </summary>
        /// <value>The name of the network scope field.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object _networkScopeFieldName;

        /// <summary>
        /// Gets or sets the queryable.
        /// </summary>
        /// <value>The queryable.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _queryable;

        /// <summary>
        /// Gets or sets the record type infos.
        /// </summary>
        /// <value>The record type infos.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<object> _recordTypeInfos;

        /// <summary>
        /// Gets or sets the replicateable.
        /// </summary>
        /// <value>The replicateable.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _replicateable;

        /// <summary>
        /// Gets or sets the retrieveable.
        /// </summary>
        /// <value>The retrieveable.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _retrieveable;

        /// <summary>
        /// Gets or sets the search layoutable.
        /// </summary>
        /// <value>The search layoutable.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _searchLayoutable;

        /// <summary>
        /// Gets or sets the searchable.
        /// </summary>
        /// <value>The searchable.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _searchable;

        /// <summary>
        /// Gets or sets the supported scopes.
        /// </summary>
        /// <value>The supported scopes.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<SupportedScope> _supportedScopes;

        /// <summary>
        /// Gets or sets the triggerable.
        /// </summary>
        /// <value>The triggerable.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _triggerable;

        /// <summary>
        /// Gets or sets the undeletable.
        /// </summary>
        /// <value>The undeletable.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _undeletable;

        /// <summary>
        /// Gets or sets the updateable.
        /// </summary>
        /// <value>The updateable.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool _updateable;

        /// <summary>
        /// Gets or sets the urls.
        /// </summary>
        /// <value>The urls.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Urls _urls;

        /// <summary>
        /// Gets or sets the action overrides.
        /// </summary>
        /// <value>The action overrides.</value>
        [JsonProperty("actionOverrides")]
        public List<object> actionOverrides
        {
            // The JsonProperty name, not the C# member name, decides which JSON key fills this
            // member. Renaming the property keeps the binding. Changing the string in the
            // attribute makes the member quietly stay at its default.
            get => _actionOverrides;
            // Every element is typed object, so Newtonsoft keeps each entry in its JSON shape. An
            // object entry arrives as a JObject, not as a typed record.
            set => _actionOverrides = value;
        }

        /// <summary>
        /// Gets or sets the activateable.
        /// </summary>
        /// <value>The activateable.</value>
        [JsonProperty("activateable")]
        public bool activateable
        {
            // A bool member cannot tell a missing key from false, since both leave it false. A
            // JSON null under this key makes Newtonsoft throw during deserialization, because bool
            // cannot hold null.
            get => _activateable;
            set => _activateable = value;
        }

        /// <summary>
        /// Gets or sets the child relationships.
        /// </summary>
        /// <value>The child relationships.</value>
        [JsonProperty("childRelationships")]
        public List<object> childRelationships
        {
            // Entries keep their JSON shape as JObject or primitive values. Nothing here maps them
            // to child relationship types.
            get => _childRelationships;
            set => _childRelationships = value;
        }

        /// <summary>
        /// Gets or sets the compact layoutable.
        /// </summary>
        /// <value>The compact layoutable.</value>
        [JsonProperty("compactLayoutable")]
        public bool compactLayoutable
        {
            get => _compactLayoutable;
            set => _compactLayoutable = value;
        }

        /// <summary>
        /// Gets or sets the createable.
        /// </summary>
        /// <value>The createable.</value>
        [JsonProperty("createable")]
        public bool createable
        {
            get => _createable;
            set => _createable = value;
        }

        /// <summary>
        /// Gets or sets the custom.
        /// </summary>
        /// <value>The custom.</value>
        [JsonProperty("custom")]
        public bool custom
        {
            get => _custom;
            set => _custom = value;
        }

        /// <summary>
        /// Gets or sets the custom setting.
        /// </summary>
        /// <value>The custom setting.</value>
        [JsonProperty("customSetting")]
        public bool customSetting
        {
            get => _customSetting;
            set => _customSetting = value;
        }

        /// <summary>
        /// Gets or sets the deletable.
        /// </summary>
        /// <value>The deletable.</value>
        [JsonProperty("deletable")]
        public bool deletable
        {
            // Each flag is stored just as it was read. Nothing in this class ties flags together,
            // so deletable and undeletable, or createable and updateable, are never checked
            // against each other.
            get => _deletable;
            set => _deletable = value;
        }

        /// <summary>
        /// Gets or sets the deprecated and hidden.
        /// </summary>
        /// <value>The deprecated and hidden.</value>
        [JsonProperty("deprecatedAndHidden")]
        public bool deprecatedAndHidden
        {
            get => _deprecatedAndHidden;
            set => _deprecatedAndHidden = value;
        }

        /// <summary>
        /// Gets or sets the feed enabled.
        /// </summary>
        /// <value>The feed enabled.</value>
        [JsonProperty("feedEnabled")]
        public bool feedEnabled
        {
            get => _feedEnabled;
            set => _feedEnabled = value;
        }

        /// <summary>
        /// Gets or sets the fields.
        /// </summary>
        /// <value>The fields.</value>
        [JsonProperty("fields")]
        public List<Field> fields
        {
            // Hands back the stored list itself, never a copy, so edits made through it change
            // this object. The value is null when the reply has no "fields" key. Because the
            // getter returns a list that is already set, Newtonsoft's default object creation
            // handling appends to that list rather than replacing it when the same instance is
            // populated a second time.
            get => _fields;
            // The setter keeps whatever list it is given, including null, with no check on its
            // entries.
            set => _fields = value;
        }

        /// <summary>
        /// Gets or sets the key prefix.
        /// </summary>
        /// <value>The key prefix.</value>
        [JsonProperty("keyPrefix")]
        public object keyPrefix
        {
            // Typed object, so the member holds whatever token arrives. A JSON string becomes a
            // string and a JSON null stays null. Cast with a type check rather than assuming
            // string.
            get => _keyPrefix;
            set => _keyPrefix = value;
        }

        /// <summary>
        /// Gets or sets the label.
        /// </summary>
        /// <value>The label.</value>
        [JsonProperty("label")]
        public string label
        {
            // Kept exactly as received, with no trimming or checks. Null when the key is missing.
            get => _label;
            set => _label = value;
        }

        /// <summary>
        /// Gets or sets the label plural.
        /// </summary>
        /// <value>The label plural.</value>
        [JsonProperty("labelPlural")]
        public string labelPlural
        {
            get => _labelPlural;
            set => _labelPlural = value;
        }

        /// <summary>
        /// Gets or sets the layoutable.
        /// </summary>
        /// <value>The layoutable.</value>
        [JsonProperty("layoutable")]
        public bool layoutable
        {
            get => _layoutable;
            set => _layoutable = value;
        }

        /// <summary>
        /// Gets or sets the listviewable.
        /// </summary>
        /// <value>The listviewable.</value>
        [JsonProperty("listviewable")]
        public object listviewable
        {
            // Unlike the bool flags, this member is typed object. A JSON true or false arrives
            // boxed, and null or a missing key leaves null, so absent can be told apart from false
            // here.
            get => _listviewable;
            set => _listviewable = value;
        }

        /// <summary>
        /// Gets or sets the lookup layoutable.
        /// </summary>
        /// <value>The lookup layoutable.</value>
        [JsonProperty("lookupLayoutable")]
        public object lookupLayoutable
        {
            // Same object typing as listviewable. Test for null and for a boxed bool before
            // casting.
            get => _lookupLayoutable;
            set => _lookupLayoutable = value;
        }

        /// <summary>
        /// Gets or sets the mergeable.
        /// </summary>
        /// <value>The mergeable.</value>
        [JsonProperty("mergeable")]
        public bool mergeable
        {
            get => _mergeable;
            set => _mergeable = value;
        }

        /// <summary>
        /// Gets or sets the MRU enabled.
        /// </summary>
        /// <value>The MRU enabled.</value>
        [JsonProperty("mruEnabled")]
        public bool mruEnabled
        {
            get => _mruEnabled;
            set => _mruEnabled = value;
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [JsonProperty("name")]
        public string name
        {
            // Holds the string under the "name" key with no validation. Null when the key is
            // missing.
            get => _name;
            set => _name = value;
        }

        /// <summary>
        /// Gets or sets the named layout infos.
        /// </summary>
        /// <value>The named layout infos.</value>
        [JsonProperty("namedLayoutInfos")]
        public List<object> namedLayoutInfos
        {
            // Holds untyped entries in the same way as childRelationships. The value is null when
            // the key is missing.
            get => _namedLayoutInfos;
            set => _namedLayoutInfos = value;
        }

        /// <summary>
        /// Gets or sets the name of the network scope field.
        /// </summary>
        /// <value>The name of the network scope field.</value>
        [JsonProperty("networkScopeFieldName")]
        public object networkScopeFieldName
        {
            // Typed object, not string, so a JSON null stays null and any other token is kept as
            // it arrived. Callers must check the runtime type before using it as a name.
            get => _networkScopeFieldName;
            set => _networkScopeFieldName = value;
        }

        /// <summary>
        /// Gets or sets the queryable.
        /// </summary>
        /// <value>The queryable.</value>
        [JsonProperty("queryable")]
        public bool queryable
        {
            get => _queryable;
            set => _queryable = value;
        }

        /// <summary>
        /// Gets or sets the record type infos.
        /// </summary>
        /// <value>The record type infos.</value>
        [JsonProperty("recordTypeInfos")]
        public List<object> recordTypeInfos
        {
            // Holds untyped entries. Null when the reply omits the key, and empty when the reply
            // sends an empty array.
            get => _recordTypeInfos;
            set => _recordTypeInfos = value;
        }

        /// <summary>
        /// Gets or sets the replicateable.
        /// </summary>
        /// <value>The replicateable.</value>
        [JsonProperty("replicateable")]
        public bool replicateable
        {
            get => _replicateable;
            set => _replicateable = value;
        }

        /// <summary>
        /// Gets or sets the retrieveable.
        /// </summary>
        /// <value>The retrieveable.</value>
        [JsonProperty("retrieveable")]
        public bool retrieveable
        {
            get => _retrieveable;
            set => _retrieveable = value;
        }

        /// <summary>
        /// Gets or sets the search layoutable.
        /// </summary>
        /// <value>The search layoutable.</value>
        [JsonProperty("searchLayoutable")]
        public bool searchLayoutable
        {
            get => _searchLayoutable;
            set => _searchLayoutable = value;
        }

        /// <summary>
        /// Gets or sets the searchable.
        /// </summary>
        /// <value>The searchable.</value>
        [JsonProperty("searchable")]
        public bool searchable
        {
            get => _searchable;
            set => _searchable = value;
        }

        /// <summary>
        /// Gets or sets the supported scopes.
        /// </summary>
        /// <value>The supported scopes.</value>
        [JsonProperty("supportedScopes")]
        public List<SupportedScope> supportedScopes
        {
            // Entries are deserialized into SupportedScope. A missing key leaves null, while an
            // empty JSON array yields an empty list, so callers must handle both.
            get => _supportedScopes;
            set => _supportedScopes = value;
        }

        /// <summary>
        /// Gets or sets the triggerable.
        /// </summary>
        /// <value>The triggerable.</value>
        [JsonProperty("triggerable")]
        public bool triggerable
        {
            get => _triggerable;
            set => _triggerable = value;
        }

        /// <summary>
        /// Gets or sets the undeletable.
        /// </summary>
        /// <value>The undeletable.</value>
        [JsonProperty("undeletable")]
        public bool undeletable
        {
            get => _undeletable;
            set => _undeletable = value;
        }

        /// <summary>
        /// Gets or sets the updateable.
        /// </summary>
        /// <value>The updateable.</value>
        [JsonProperty("updateable")]
        public bool updateable
        {
            get => _updateable;
            set => _updateable = value;
        }

        /// <summary>
        /// Gets or sets the urls.
        /// </summary>
        /// <value>The urls.</value>
        [JsonProperty("urls")]
        public Urls urls
        {
            // Null when the reply has no "urls" object, so chained reads such as urls.describe
            // need a null check first.
            get => _urls;
            set => _urls = value;
        }
    }
}
