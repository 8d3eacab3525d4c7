/*
 * Pairs a status string with a nested Data object carrying authToken and userId; data stays null
 * unless assigned.
 */
namespace Draritix.Deploy.Rocketchat.Models.LoginResponse
{
    public class Data
    {
        public string authToken { get; set; }
        public string userId { get; set; }
    }

    public class RootObject
    {
        public string status { get; set; }
        public Data data { get; set; }
    }
}
