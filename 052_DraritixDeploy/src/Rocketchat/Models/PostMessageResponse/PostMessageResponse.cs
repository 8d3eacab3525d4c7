/*
 * Mirrors a reply to a posted message: RootObject carries a numeric ts, channel and success flag
 * plus a Message, which names its sender through a U object holding _id and username.
 */
using System;

namespace Draritix.Deploy.Rocketchat.Models.PostMessageResponse
{
    public class U
    {
        public string _id { get; set; }
        public string username { get; set; }
    }

    public class Message
    {
        public string alias { get; set; }
        public string msg { get; set; }
        public bool parseUrls { get; set; }
        public bool groupable { get; set; }
        public DateTime ts { get; set; }
        public U u { get; set; }
        public string rid { get; set; }
        public DateTime _updatedAt { get; set; }
        public string _id { get; set; }
    }

    public class RootObject    
    {
        /// <summary>
        /// Here ts is a long, while Message.ts is a DateTime.
        /// </summary>
        public long ts { get; set; }
        public string channel { get; set; }
        public Message message { get; set; }
        public bool success { get; set; }
    }
}
