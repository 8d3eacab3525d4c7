namespace Draritix.Data.Providers.Knack.Session
{
    /// <summary>
    /// The answer of a log-on of a user of the application (the session), written from its reader
    /// (OnAfterOpenInternal), which reads the token of its user.
    /// </summary>
    public class RootObject
    {
        [Newtonsoft.Json.JsonPropertyAttribute("session")]
        [System.Text.Json.Serialization.JsonPropertyName("session")]
        public Session Session { get; set; }
    }

    /// <summary>
    /// The session of a log-on.
    /// </summary>
    public class Session
    {
        [Newtonsoft.Json.JsonPropertyAttribute("user")]
        [System.Text.Json.Serialization.JsonPropertyName("user")]
        public User User { get; set; }
    }

    /// <summary>
    /// The user of a session, with the token sent on later requests.
    /// </summary>
    public class User
    {
        [Newtonsoft.Json.JsonPropertyAttribute("token")]
        [System.Text.Json.Serialization.JsonPropertyName("token")]
        public string Token { get; set; }
    }
}
