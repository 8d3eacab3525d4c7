/*
 * Plain holder for a reply's status and message strings, both null until set.
 */
namespace Draritix.Deploy.Rocketchat.Models.ErrorResponse
{
    public class RootObject        
    {
        public string status { get; set; }
        public string message { get; set; }
    }
}
