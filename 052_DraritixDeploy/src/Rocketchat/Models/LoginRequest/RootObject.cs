/*
 * Holds a username and password as settable strings, with no checks of its own.
 */
namespace Draritix.Deploy.Rocketchat.Models.LoginRequest
{
    public class RootObject
    {
        public string username { get; set; }
        public string password { get; set; }
    }
}
