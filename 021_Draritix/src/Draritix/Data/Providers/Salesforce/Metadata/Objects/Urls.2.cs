using System.Diagnostics;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Salesforce.Metadata.Objects
{
    /// <summary>
    /// Describes the urls of an object in Salesforce.
    /// </summary>
    [DRABEDEX.QVX(0)]
    [DRABEDEX.HVX(1)]
    public class Urls
    {
        /// <summary>
        /// Gets or sets the row template.
        /// </summary>
        /// <value>The row template.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _rowTemplate;

        /// <summary>
        /// Gets or sets the default values.
        /// </summary>
        /// <value>The default values.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _defaultValues;

        /// <summary>
        /// Gets or sets the describe.
        /// </summary>
        /// <value>The describe.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _describe;

        /// <summary>
        /// Gets or sets the type of the s object.
        /// </summary>
        /// <value>The type of the s object.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _sobject;

        /// <summary>
        /// Gets or sets the compact layouts.
        /// </summary>
        /// <value>The compact layouts.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _compactLayouts;

        /// <summary>
        /// Gets or sets the approval layouts.
        /// </summary>
        /// <value>The approval layouts.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _approvalLayouts;

        /// <summary>
        /// Gets or sets the listviews.
        /// </summary>
        /// <value>The listviews.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _listviews;

        /// <summary>
        /// Gets or sets the quick actions.
        /// </summary>
        /// <value>The quick actions.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _quickActions;

        /// <summary>
        /// Gets or sets the layouts.
        /// </summary>
        /// <value>The layouts.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _layouts;

        /// <summary>
        /// Gets or sets the case article suggestions.
        /// </summary>
        /// <value>The case article suggestions.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _caseArticleSuggestions;

        /// <summary>
        /// Gets or sets the case row article suggestions.
        /// </summary>
        /// <value>The case row article suggestions.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _caseRowArticleSuggestions;

        /// <summary>
        /// Gets or sets the push.
        /// </summary>
        /// <value>The push.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _push;

        /// <summary>
        /// Gets or sets the named layouts.
        /// </summary>
        /// <value>The named layouts.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _namedLayouts;

        /// <summary>
        /// Gets or sets the password utilities.
        /// </summary>
        /// <value>The password utilities.</value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _passwordUtilities;

        /// <summary>
        /// Gets or sets the row template.
        /// </summary>
        /// <value>The row template.</value>
        [JsonProperty("rowTemplate")]
        public string rowTemplate
        {
            // Each member of this class is the raw string from the reply. Nothing here parses,
            // joins or checks it, and a key missing from the reply leaves the member null.
            get => _rowTemplate;
            // Accepts null and empty strings alike. The setter does no checks, so an empty value
            // is kept as given.
            set => _rowTemplate = value;
        }

        /// <summary>
        /// Gets or sets the default values.
        /// </summary>
        /// <value>The default values.</value>
        [JsonProperty("defaultValues")]
        public string defaultValues
        {
            // The JsonProperty string decides which key fills this member. Changing it without a
            // matching key in the reply leaves the member null with no error.
            get => _defaultValues;
            set => _defaultValues = value;
        }

        /// <summary>
        /// Gets or sets the describe.
        /// </summary>
        /// <value>The describe.</value>
        [JsonProperty("describe")]
        public string describe
        {
            get => _describe;
            set => _describe = value;
        }

        /// <summary>
        /// Gets or sets the type of the s object.
        /// </summary>
        /// <value>The type of the s object.</value>
        [JsonProperty("sobject")]
        public string sobject
        {
            // Holds the string found under the "sobject" key. Nothing here resolves it to a type,
            // whatever the doc comment says.
            get => _sobject;
            set => _sobject = value;
        }

        /// <summary>
        /// Gets or sets the compact layouts.
        /// </summary>
        /// <value>The compact layouts.</value>
        [JsonProperty("compactLayouts")]
        public string compactLayouts
        {
            get => _compactLayouts;
            set => _compactLayouts = value;
        }

        /// <summary>
        /// Gets or sets the approval layouts.
        /// </summary>
        /// <value>The approval layouts.</value>
        [JsonProperty("approvalLayouts")]
        public string approvalLayouts
        {
            get => _approvalLayouts;
            set => _approvalLayouts = value;
        }

        /// <summary>
        /// Gets or sets the listviews.
        /// </summary>
        /// <value>The listviews.</value>
        [JsonProperty("listviews")]
        public string listviews
        {
            get => _listviews;
            set => _listviews = value;
        }

        /// <summary>
        /// Gets or sets the quick actions.
        /// </summary>
        /// <value>The quick actions.</value>
        [JsonProperty("quickActions")]
        public string quickActions
        {
            get => _quickActions;
            set => _quickActions = value;
        }

        /// <summary>
        /// Gets or sets the layouts.
        /// </summary>
        /// <value>The layouts.</value>
        [JsonProperty("layouts")]
        public string layouts
        {
            get => _layouts;
            set => _layouts = value;
        }

        /// <summary>
        /// Gets or sets the case article suggestions.
        /// </summary>
        /// <value>The case article suggestions.</value>
        [JsonProperty("caseArticleSuggestions")]
        public string caseArticleSuggestions
        {
            get => _caseArticleSuggestions;
            set => _caseArticleSuggestions = value;
        }

        /// <summary>
        /// Gets or sets the case row article suggestions.
        /// </summary>
        /// <value>The case row article suggestions.</value>
        [JsonProperty("caseRowArticleSuggestions")]
        public string caseRowArticleSuggestions
        {
            // Bound to its own key, separate from "caseArticleSuggestions". Keep the two attribute
            // strings distinct, or one member will never be filled.
            get => _caseRowArticleSuggestions;
            set => _caseRowArticleSuggestions = value;
        }

        /// <summary>
        /// Gets or sets the push.
        /// </summary>
        /// <value>The push.</value>
        [JsonProperty("push")]
        public string push
        {
            get => _push;
            set => _push = value;
        }

        /// <summary>
        /// Gets or sets the named layouts.
        /// </summary>
        /// <value>The named layouts.</value>
        [JsonProperty("namedLayouts")]
        public string namedLayouts
        {
            get => _namedLayouts;
            set => _namedLayouts = value;
        }

        /// <summary>
        /// Gets or sets the password utilities.
        /// </summary>
        /// <value>The password utilities.</value>
        [JsonProperty("passwordUtilities")]
        public string passwordUtilities
        {
            // Like every member here, this is null whenever the reply omits the key. Check for
            // null before use.
            get => _passwordUtilities;
            set => _passwordUtilities = value;
        }
    }
}
