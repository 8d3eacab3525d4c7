namespace Draritix.Data.Providers.Knack.Errors
{
    using System.Collections.Generic;

    /// <summary>
    /// An error answer of Knack whose errors are objects with a message and the field concerned (the first form its
    /// reader tries; Message2 is the form with plain texts). Written from its reader (GetErrorFromResponseContent).
    /// </summary>
    public class Message
    {
        [Newtonsoft.Json.JsonPropertyAttribute("errors")]
        [System.Text.Json.Serialization.JsonPropertyName("errors")]
        public List<Error> Errors { get; set; }
    }

    /// <summary>
    /// One error of an error answer.
    /// </summary>
    public class Error
    {
        [Newtonsoft.Json.JsonPropertyAttribute("message")]
        [System.Text.Json.Serialization.JsonPropertyName("message")]
        public string Message { get; set; }

        [Newtonsoft.Json.JsonPropertyAttribute("field")]
        [System.Text.Json.Serialization.JsonPropertyName("field")]
        public string Field { get; set; }
    }
}
