/*
 * Holds the id and username of the user behind a custom attribute change and renders them as one
 * short text line, readable by either Newtonsoft.Json or System.Text.Json.
 */
namespace Draritix.Data.Providers.Bouw7.CustomAttributes;

using Newtonsoft.Json;
using Text = System.Text.Json.Serialization;
using System.Text;

/// <summary>
/// User performing the operation.
/// </summary>
public class ActingUser
{
    [JsonProperty("id")]
    [Text.JsonPropertyName("id")]
    public int? Id { get; set; }

    [JsonProperty("username")]
    [Text.JsonPropertyName("username")]
    public string Username { get; set; }

    public
    override
    string
    ToString
    ()
    {
        StringBuilder
            sb =
                new
                    StringBuilder
                    ( 64
                    );

        // A null Id appends nothing, so Id 7 with a null Username gives "7: ".
        sb.Append (Id);
        sb.Append (": ");
        sb.Append (Username);

        return sb.ToString ();
    }
} // ActingUser
