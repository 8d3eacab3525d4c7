/*
 * Holds one email entry: its address and whether it is verified.
 */
using Newtonsoft.Json;


namespace Draritix.Deploy.Rocketchat.Models.MeResponse
{
    public class Email
    {
        public string address { get; set; }
        public bool verified { get; set; }
    }
}
