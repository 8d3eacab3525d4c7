/*
 * Pairs a status string with a nested Data object that holds one message string.
 */
namespace Draritix.Deploy.Rocketchat.Models.LogoutResponse
{
    public class Data
    {
        public string message { get; set; }
    }

    public class RootObject
    {
        public string status { get; set; }
        public Data data { get; set; }
    }
}
