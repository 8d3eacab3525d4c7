using System.Collections.Generic;

namespace Draritix.Data
{
    /// <summary>
    /// Request sent to the remote data service; the parameterless constructor lets a serializer
    /// rebuild it.
    /// </summary>
    public class ActionRequest
    {
        public ActionRequest()
        {
            // Attributes starts empty rather than null, so callers can add entries without a null
            // check.
            this.Attributes = new Dictionary<string, object>();
        }

        /// <summary>
        /// Gets or sets the action.
        /// </summary>
        /// <value>The action.</value>
        public string Action { get; set; }

        /// <summary>
        /// Gets or sets the atrributes.
        /// </summary>
        /// <value>The atrributes.</value>
        public Dictionary<string, object> Attributes { get; set; }

        /// <summary>
        /// Gets or sets the type of the action.
        /// </summary>
        /// <value>The type of the action.</value>
        public WebserviceActionType ActionType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [exclude previous results].
        /// </summary>
        /// <value><c>true</c> if [exclude previous results]; otherwise, <c>false</c>.</value>
        public bool ExcludePreviousResults { get; set; }

        /// <summary>
        /// Gets or sets the session id.
        /// </summary>
        /// <value>The session id.</value>
        public string SessionId { get; set; }
    }
}
