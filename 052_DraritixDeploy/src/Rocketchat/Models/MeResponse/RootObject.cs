/*
 * Flat holder for one user's details: string id, name, username and status fields, a list of Email
 * entries, an integer utcOffset, and active and success flags that default to false.
 */
using System.Collections.Generic;

namespace Draritix.Deploy.Rocketchat.Models.MeResponse
{
    public class RootObject
    {
        public string _id { get; set; }
        public string name { get; set; }
        public List<Email> emails { get; set; }
        public string status { get; set; }
        public string StatusConnection { get; set; }
        public string username { get; set; }
        public int utcOffset { get; set; }
        public bool active { get; set; }
        public bool success { get; set; }
    }
}
