/*
 * Holds the deserialized form of a JSON object whose one member, "list", maps through
 * Newtonsoft.Json onto a list of List items; the list stays null if that member is absent.
 */
using System.Collections.Generic;
using System.Diagnostics;
using DRABEDEX;

namespace Draritix.Data.Providers.Chargebee.CustomFields
{
    [QVX(0), HVX(1)]
    public class Root
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<List> list;
        
        public Root()
        {
        }
        
        [Newtonsoft.Json.JsonProperty("list", Required = Newtonsoft.Json.Required.Default)]
        public List<List> List
        {
            get
            {
                return this.list;
            }
            set
            {
                this.list = value;
            }
        }
    }
}
