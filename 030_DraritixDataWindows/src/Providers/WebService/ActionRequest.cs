/*
 * Defines the request sent for a web-service action, with its attributes, action type, a flag to
 * exclude previous results, and the session id. Newtonsoft.Json writes each property under a
 * one-letter name. ToString also reports the hop number of the current web-service context.
 */
using System;
using System.Collections.Generic;
using System.Net.Cache;
using System.Windows;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Log;
using Draritix.Authentication;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Draritix.Data.Windows.Providers.WebService
{
    public class ActionRequest
    {

        public ActionRequest()
        {
            // Attributes start as an empty dictionary, so callers can add entries without checking
            // for null first.
            Attributes = new Dictionary<string, object>();
        }

        /// <summary>
        /// The short JSON names keep the payload small, and every reader must use the same letters.
        /// </summary>
        [JsonProperty(PropertyName = "a")]
        public Dictionary<string, object> Attributes { get; set; }

        [JsonProperty(PropertyName = "t")]
        public WebServiceActionType ActionType { get; set; }

        [JsonProperty(PropertyName = "x")]
        public bool ExcludePreviousResults { get; set; }

        [JsonProperty(PropertyName = "s")]
        public string SessionId { get; set; }

        public override string ToString()
        {
            // The hop number is not stored on the request; ToString reads it each time from
            // DataContextBase.Current's connection manager.
            var gsEntry = GlobalState.ForMethod();
            var eo      = ExecutionOptions.Default;
            
            return
                string
                   .Format(
                       "Action request: type='{0}', session='{1}', hop='{2}'."
                       , ActionType
                       , SessionId
                       , WebServiceUtility.GetCurrent(gsEntry, eo, DataContextBase.Current.ConnectionManager).HopNumber);
            
        }
    }
}
