/*
 * Plain data classes describe a JSON collection format of requests: items and nested groups of
 * items, each request's URL, method, headers, body and auth, saved example responses, script
 * events, variables and proxy settings. Newtonsoft.Json fills them through the JsonProperty names,
 * and custom converters handle the request, item, url and host fields, whose JSON can take more
 * than one shape. Properties marked Required.Always make deserialization throw when the key is
 * missing or null. The DataAnnotations Required attributes only take effect if something runs
 * validation on the objects. Each ToString override builds a short display label from whichever
 * identifying fields are set.
 */
namespace Draritix.Data.Providers.Postman
{
    /// <summary>
    /// One request entry: an optional id and name, variables, script events, the required request,
    /// and any saved example responses.
    /// </summary>
    public class Item : Base
    {
        private string _id;
        private string _name;
        private Description _description;
        private VariableList _variable;
        private EventList _event;
        private Request _request;
        /// <summary>
        /// Starts as an empty list, so an Item that is built in code, or read from JSON that has no
        /// "response" key, has a list to add to. A JSON null for "response" still replaces it with
        /// null.
        /// </summary>
        private System.Collections.Generic.List<Response> _response = new System.Collections.Generic.List<Response>();
        private ProtocolProfileBehavior _protocolProfileBehavior;

        [Newtonsoft.Json.JsonProperty("id")]
        public string Id { get { return _id; } set { _id = value; } }

        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get { return _name; } set { _name = value; } }

        [Newtonsoft.Json.JsonProperty("description")]
        public Description Description { get { return _description; } set { _description = value; } }

        [Newtonsoft.Json.JsonProperty("variable")]
        public VariableList Variables { get { return _variable; } set { _variable = value; } }

        [Newtonsoft.Json.JsonProperty("event")]
        public EventList Events { get { return _event; } set { _event = value; } }

        /// <summary>
        /// Required.Always makes deserialization throw if "request" is absent or null. The value is
        /// read through RequestJsonConverter rather than the default object mapping.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("request", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required()]
        [Newtonsoft.Json.JsonConverter(typeof(RequestJsonConverter))]
        public Request Request { get { return _request; } set { _request = value; } }

        [Newtonsoft.Json.JsonProperty("response")]
        public System.Collections.Generic.List<Response> Response { get { return _response; } set { _response = value; } }

        [Newtonsoft.Json.JsonProperty("protocolProfileBehavior")]
        public ProtocolProfileBehavior ProtocolProfileBehavior { get { return _protocolProfileBehavior; } set { _protocolProfileBehavior = value; } }

        /// <summary>
        /// Returns a string that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Name and Id are both shown when both are set, e.g. Name "Get user" and Id "42" give
            // "Get user (42)". With only an Id the result is "42". With no Id the Name is returned
            // as is, which may be null or empty.
            if (!string.IsNullOrEmpty(this.Id))
            {
                if (!string.IsNullOrEmpty(this.Name))
                {
                    return this.Name + " (" + this.Id + ")";
                }

                return this.Id;
            }

            return this.Name;
        }
    }

    /// <summary>
    /// A folder: a named container whose "item" array holds items and further groups. It can also
    /// carry auth, variables and events of its own.
    /// </summary>
    public class ItemGroup : Base
    {
        private string _name;
        private Description _description;
        private VariableList _variable;
        /// <summary>
        /// Initialised so a group built in code has a container. A JSON null for "item" would fail
        /// the Required.Always check below anyway.
        /// </summary>
        private ItemsAndGroups _itemsAndGroups = new ItemsAndGroups();
        private EventList _event;
        private Auth _auth;
        private ProtocolProfileBehavior _protocolProfileBehavior;

        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get { return _name; } set { _name = value; } }

        [Newtonsoft.Json.JsonProperty("description")]
        public Description Description { get { return _description; } set { _description = value; } }

        [Newtonsoft.Json.JsonProperty("variable")]
        public VariableList Variables { get { return _variable; } set { _variable = value; } }

        /// <summary>
        /// The "item" key must be present and non-null, or deserialization throws.
        /// ItemsAndGroupsJsonConverter reads the array.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("item", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required()]
        [Newtonsoft.Json.JsonConverter(typeof(ItemsAndGroupsJsonConverter))]
        public ItemsAndGroups ItemsAndGroups { get { return _itemsAndGroups; } set { _itemsAndGroups = value; } }

        [Newtonsoft.Json.JsonProperty("event")]
        public EventList Events { get { return _event; } set { _event = value; } }

        [Newtonsoft.Json.JsonProperty("auth")]
        public Auth Auth { get { return _auth; } set { _auth = value; } }

        [Newtonsoft.Json.JsonProperty("protocolProfileBehavior")]
        public ProtocolProfileBehavior ProtocolProfileBehavior { get { return _protocolProfileBehavior; } set { _protocolProfileBehavior = value; } }

        /// <summary>
        /// Returns a string that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The label comes entirely from the contained items and groups, not from Name. It
            // throws NullReferenceException if ItemsAndGroups has been set to null in code.
            return this.ItemsAndGroups.ToString();
        }
    }

    /// <summary>
    /// A named list type for "event" arrays. It adds nothing beyond BaseList of Event.
    /// </summary>
    public class EventList : BaseList<Event>
    {
    }

    public class VariableList : BaseList<Variable>
    {
    }

    /// <summary>
    /// Auth settings: Type is required, plus one attribute list per scheme, each under its own
    /// lowercase JSON key. Nothing here checks that the list matching Type is the one that is
    /// filled in, or that only one list is set.
    /// </summary>
    public class Auth : Base
    {
        private string _type;
        private AuthAttributeList _noAuth;
        private AuthAttributeList _apiKey;
        private AuthAttributeList _awsV4;
        private AuthAttributeList _basic;
        private AuthAttributeList _bearer;
        private AuthAttributeList _digest;
        private AuthAttributeList _edgeGrid;
        private AuthAttributeList _hawk;
        private AuthAttributeList _ntlm;
        private AuthAttributeList _oAuth1;
        private AuthAttributeList _oAuth2;

        [Newtonsoft.Json.JsonProperty("type", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required()]
        public string Type { get { return _type; } set { _type = value; } }

        [Newtonsoft.Json.JsonProperty("noauth")]
        public AuthAttributeList NoAuth { get { return _noAuth; } set { _noAuth = value; } }

        [Newtonsoft.Json.JsonProperty("apikey")]
        public AuthAttributeList ApiKey { get { return _apiKey; } set { _apiKey = value; } }

        [Newtonsoft.Json.JsonProperty("awsv4")]
        public AuthAttributeList AwsV4 { get { return _awsV4; } set { _awsV4 = value; } }

        [Newtonsoft.Json.JsonProperty("basic")]
        public AuthAttributeList Basic { get { return _basic; } set { _basic = value; } }

        [Newtonsoft.Json.JsonProperty("bearer")]
        public AuthAttributeList Bearer { get { return _bearer; } set { _bearer = value; } }

        [Newtonsoft.Json.JsonProperty("digest")]
        public AuthAttributeList Digest { get { return _digest; } set { _digest = value; } }

        [Newtonsoft.Json.JsonProperty("edgegrid")]
        public AuthAttributeList EdgeGrid { get { return _edgeGrid; } set { _edgeGrid = value; } }

        [Newtonsoft.Json.JsonProperty("hawk")]
        public AuthAttributeList Hawk { get { return _hawk; } set { _hawk = value; } }

        [Newtonsoft.Json.JsonProperty("ntlm")]
        public AuthAttributeList Ntlm { get { return _ntlm; } set { _ntlm = value; } }

        [Newtonsoft.Json.JsonProperty("oauth1")]
        public AuthAttributeList OAuth1 { get { return _oAuth1; } set { _oAuth1 = value; } }

        [Newtonsoft.Json.JsonProperty("oauth2")]
        public AuthAttributeList OAuth2 { get { return _oAuth2; } set { _oAuth2 = value; } }

        /// <summary>
        /// Returns a string that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Only the scheme name is shown, e.g. "bearer". The attribute values are never
            // included.
            return this.Type;
        }
    }

    /// <summary>
    /// A named list type for the key/value attributes of one auth scheme.
    /// </summary>
    public class AuthAttributeList : BaseList<AuthAttribute>
    {
    }

    /// <summary>
    /// Declares no properties of its own, so whatever it holds comes from Base.
    /// </summary>
    public class ProtocolProfileBehavior : Base
    {
    }

    /// <summary>
    /// The request itself: URL, method, auth, proxy, certificate, headers and body. No member is
    /// required, so any of them can be null after deserialization.
    /// </summary>
    public class Request : Base
    {
        private Url _url;
        private Auth _auth;
        private ProxyConfig _proxy;
        private Certificate _certificate;
        private string _method;
        private Description _description;
        private HeaderList _header;
        private Body _body;

        /// <summary>
        /// UrlJsonConverter reads this field rather than the default mapping for the Url class.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("url")]
        [Newtonsoft.Json.JsonConverter(typeof(UrlJsonConverter))]
        public Url Url { get { return _url; } set { _url = value; } }

        [Newtonsoft.Json.JsonProperty("auth")]
        public Auth Auth { get { return _auth; } set { _auth = value; } }

        [Newtonsoft.Json.JsonProperty("proxy")]
        public ProxyConfig Proxy { get { return _proxy; } set { _proxy = value; } }

        [Newtonsoft.Json.JsonProperty("certificate")]
        public Certificate Certificate { get { return _certificate; } set { _certificate = value; } }

        [Newtonsoft.Json.JsonProperty("method")]
        public string Method { get { return _method; } set { _method = value; } }

        [Newtonsoft.Json.JsonProperty("description")]
        public Description Description { get { return _description; } set { _description = value; } }

        [Newtonsoft.Json.JsonProperty("header")]
        public HeaderList Headers { get { return _header; } set { _header = value; } }

        [Newtonsoft.Json.JsonProperty("body")]
        public Body Body { get { return _body; } set { _body = value; } }

        /// <summary>
        /// Returns a string that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Null parts print as empty strings, e.g. Url raw "api/users" with Method "GET" gives
            // "api/users (GET)". A request with a method and no URL gives " (GET)".
            return $"{this.Url} ({this.Method})";
        }
    }

    /// <summary>
    /// A saved example response: the request that produced it, headers, cookies, body text, status
    /// text and code. Timings is kept as an untyped object, so whatever JSON shape it has is passed
    /// through unchanged.
    /// </summary>
    public class Response : Base
    {
        private string _id;
        private Request _originalRequest;
        private string _responseTime;
        private object _timings;
        private HeaderList _header;
        private CookieList _cookie;
        private string _body;
        private string _status;
        /// <summary>
        /// This is nullable so that a response with no "code" key can be told apart from one with
        /// code 0. ToString relies on that difference.
        /// </summary>
        private int? _code;

        [Newtonsoft.Json.JsonProperty("id")]
        public string Id { get { return _id; } set { _id = value; } }

        [Newtonsoft.Json.JsonProperty("originalRequest")]
        public Request OriginalRequest { get { return _originalRequest; } set { _originalRequest = value; } }

        [Newtonsoft.Json.JsonProperty("responseTime")]
        public string ResponseTime { get { return _responseTime; } set { _responseTime = value; } }

        [Newtonsoft.Json.JsonProperty("timings")]
        public object Timings { get { return _timings; } set { _timings = value; } }

        [Newtonsoft.Json.JsonProperty("header")]
        public HeaderList Headers { get { return _header; } set { _header = value; } }

        [Newtonsoft.Json.JsonProperty("cookie")]
        public CookieList Cookies { get { return _cookie; } set { _cookie = value; } }

        [Newtonsoft.Json.JsonProperty("body")]
        public string Body { get { return _body; } set { _body = value; } }

        [Newtonsoft.Json.JsonProperty("status")]
        public string Status { get { return _status; } set { _status = value; } }

        [Newtonsoft.Json.JsonProperty("code")]
        public int? Code { get { return _code; } set { _code = value; } }

        /// <summary>
        /// Returns a string that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Both set gives e.g. Id "r1" and Code 200 → "HTTP 200 (r1)". An Id with no code falls
            // through to the final return and gives "r1". A code alone gives "HTTP 200". Neither
            // set gives null or an empty string.
            if (!string.IsNullOrEmpty(this.Id))
            {
                if (this.Code.HasValue)
                {
                    return $"HTTP {this.Code} ({this.Id})";
                }
            }

            if (this.Code.HasValue)
            {
                return $"HTTP {this.Code}";
            }

            return this.Id;
        }
    }

    /// <summary>
    /// A script hook: Listen names the event it runs on and is required. Disabled is false when the
    /// key is absent.
    /// </summary>
    public class Event : Base
    {
        private string _id;
        private string _listen;
        private Script _script;
        private bool _disabled;

        [Newtonsoft.Json.JsonProperty("id")]
        public string Id { get { return _id; } set { _id = value; } }

        [Newtonsoft.Json.JsonProperty("listen", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required()]
        public string Listen { get { return _listen; } set { _listen = value; } }

        [Newtonsoft.Json.JsonProperty("script")]
        public Script Script { get { return _script; } set { _script = value; } }

        [Newtonsoft.Json.JsonProperty("disabled")]
        public bool Disabled { get { return _disabled; } set { _disabled = value; } }

        /// <summary>
        /// Returns a string that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // With an Id the label is e.g. "test (e1)" for Listen "test" and Id "e1". Otherwise it
            // is Listen alone.
            if (!string.IsNullOrEmpty(this.Id))
            {
                return this.Listen + " (" + this.Id + ")";
            }

            return this.Listen;
        }
    }

    /// <summary>
    /// A variable entry. Value is object because the JSON value may be a string, number, boolean or
    /// nested structure, and Newtonsoft.Json keeps whatever type it reads.
    /// </summary>
    public class Variable : Base
    {
        private string _id;
        private string _key;
        private object _value;
        private string _type;
        private string _name;
        private Description _description;
        private bool _system;
        private bool _disabled;

        [Newtonsoft.Json.JsonProperty("id")]
        public string Id { get { return _id; } set { _id = value; } }

        [Newtonsoft.Json.JsonProperty("key")]
        public string Key { get { return _key; } set { _key = value; } }

        [Newtonsoft.Json.JsonProperty("value")]
        public object Value { get { return _value; } set { _value = value; } }

        [Newtonsoft.Json.JsonProperty("type")]
        public string Type { get { return _type; } set { _type = value; } }

        [Newtonsoft.Json.JsonProperty("name")]
        public string Name { get { return _name; } set { _name = value; } }

        [Newtonsoft.Json.JsonProperty("description")]
        public Description Description { get { return _description; } set { _description = value; } }

        /// <summary>
        /// Within Variable, the simple name System resolves to this property before the namespace.
        /// Code added to this class must therefore write global::System to reach framework types.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("system")]
        public bool System { get { return _system; } set { _system = value; } }

        [Newtonsoft.Json.JsonProperty("disabled")]
        public bool Disabled { get { return _disabled; } set { _disabled = value; } }

        /// <summary>
        /// Returns a string that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Key is preferred over Name, and the Id is appended only alongside a Key. Key "host",
            // Value "local", Id "v1" gives "host=local (v1)". Without the Id it gives
            // "host=local". With only Name "host" it gives "host=local". A null Value prints as
            // nothing, e.g. "host=".
            if (!string.IsNullOrEmpty(this.Key) && !string.IsNullOrEmpty(this.Id))
            {
                return $"{this.Key}={this.Value} ({this.Id})";
            }

            if (!string.IsNullOrEmpty(this.Key))
            {
                return $"{this.Key}={this.Value}";
            }

            if (!string.IsNullOrEmpty(this.Name))
            {
                return $"{this.Name}={this.Value}";
            }

            // With neither Key nor Name set, the label is null rather than an empty string.
            return null;
        }
    }

    /// <summary>
    /// One key/value setting of an auth scheme. Key must be present; Value stays untyped for the
    /// same reason as in Variable.
    /// </summary>
    public class AuthAttribute : Base
    {
        private string _key;
        private object _value;
        private string _type;

        [Newtonsoft.Json.JsonProperty("key", Required = Newtonsoft.Json.Required.Always)]
        [System.ComponentModel.DataAnnotations.Required()]
        public string Key { get { return _key; } set { _key = value; } }

        [Newtonsoft.Json.JsonProperty("value")]
        public object Value { get { return _value; } set { _value = value; } }

        [Newtonsoft.Json.JsonProperty("type")]
        public string Type { get { return _type; } set { _type = value; } }
    }

    /// <summary>
    /// A URL, either as the raw text or split into protocol, host segments, path, port, query,
    /// fragment and variables.
    /// </summary>
    public class Url : Base
    {
        private string _raw;
        private string _protocol;
        private string[] _host;
        private UrlPathList _path;
        private string _port;
        private Query _query;
        private string _hash;
        private VariableList _variable;

        [Newtonsoft.Json.JsonProperty("raw")]
        public string Raw { get { return _raw; } set { _raw = value; } }

        [Newtonsoft.Json.JsonProperty("protocol")]
        public string Protocol { get { return _protocol; } set { _protocol = value; } }

        /// <summary>
        /// StringToArrayOfStringJsonConverter reads "host", so the property is always exposed as an
        /// array whatever JSON form the converter accepts.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("host")]
        [Newtonsoft.Json.JsonConverter(typeof(Draritix.Data.Providers.Postman.StringToArrayOfStringJsonConverter))]
        public string[] Host { get { return _host; } set { _host = value; } }

        [Newtonsoft.Json.JsonProperty("path")]
        public UrlPathList Path { get { return _path; } set { _path = value; } }

        [Newtonsoft.Json.JsonProperty("port")]
        public string Port { get { return _port; } set { _port = value; } }

        [Newtonsoft.Json.JsonProperty("query")]
        public Query Queries { get { return _query; } set { _query = value; } }

        [Newtonsoft.Json.JsonProperty("hash")]
        public string Hash { get { return _hash; } set { _hash = value; } }

        [Newtonsoft.Json.JsonProperty("variable")]
        public VariableList Variable { get { return _variable; } set { _variable = value; } }

        /// <summary>
        /// Returns a string that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // A non-empty Raw wins and is returned verbatim. Only when it is missing is a URL
            // rebuilt from parts.
            if (!string.IsNullOrEmpty(this.Raw))
            {
                return this.Raw;
            }

            // The rebuild uses only Host, Protocol and Hash; Path, Port, Queries and Variable are
            // ignored. Any part left unset keeps the UriBuilder default, which is the http scheme
            // and the localhost host.
            System.UriBuilder uriBuilder = new System.UriBuilder();

            if (this.Host != null && System.Linq.Enumerable.Any(this.Host))
            {
                // The host segments are joined with "/".
                uriBuilder.Host = string.Join("/", this.Host);
            }

            if (!string.IsNullOrEmpty(this.Protocol))
            {
                uriBuilder.Scheme = this.Protocol;
            }

            if (!string.IsNullOrEmpty(this.Hash))
            {
                // UriBuilder adds the leading "#" itself when the hash text lacks one.
                uriBuilder.Fragment = this.Hash;
            }

            return uriBuilder.ToString();
        }
    }

    /// <summary>
    /// Proxy settings for a request. Field initialisers supply the defaults used when the JSON
    /// omits "match" or "port". Tunnel and Disabled default to false.
    /// </summary>
    public class ProxyConfig : Base
    {
        private string _match = "http+https://*/*";
        private string _host;
        /// <summary>
        /// The value 8080 remains only when "port" is absent. An explicit number in the JSON
        /// replaces it, and a JSON null fails, because the property is a non-nullable int.
        /// </summary>
        private int _port = 8080;
        private bool _tunnel;
        private bool _disabled;

        [Newtonsoft.Json.JsonProperty("match")]
        public string Match { get { return _match; } set { _match = value; } }

        [Newtonsoft.Json.JsonProperty("host")]
        public string Host { get { return _host; } set { _host = value; } }

        [Newtonsoft.Json.JsonProperty("port")]
        public int Port { get { return _port; } set { _port = value; } }

        [Newtonsoft.Json.JsonProperty("tunnel")]
        public bool Tunnel { get { return _tunnel; } set { _tunnel = value; } }

        [Newtonsoft.Json.JsonProperty("disabled")]
        public bool Disabled { get { return _disabled; } set { _disabled = value; } }
    }
}
