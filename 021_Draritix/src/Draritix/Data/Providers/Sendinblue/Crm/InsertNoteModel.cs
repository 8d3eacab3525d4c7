/*
 * Carries the body for inserting a note, made of its text plus the contact, deal and company ids
 * it links to, written under the same keys by either JSON library.
 */
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Sendinblue.Crm;

public class InsertNoteModel
{
    private string text;

    /// <summary>
    /// Contact ids are long and serialize as JSON numbers, while deal and company ids are strings
    /// and serialize as JSON strings.
    /// </summary>
    private long[] contactIds;

    private string[] dealIds;

    private string[] companyIds;

    [JsonProperty("text")]
    [System.Text.Json.Serialization.JsonPropertyName("text")]
    public string Text
    {
        get { return text; }
        set { text = value; }
    }

    [JsonProperty("contactIds")]
    [System.Text.Json.Serialization.JsonPropertyName("contactIds")]
    public long[] ContactIds
    {
        get { return contactIds; }
        set { contactIds = value; }
    }

    [JsonProperty("dealIds")]
    [System.Text.Json.Serialization.JsonPropertyName("dealIds")]
    public string[] DealIds
    {
        get { return dealIds; }
        set { dealIds = value; }
    }

    [JsonProperty("companyIds")]
    [System.Text.Json.Serialization.JsonPropertyName("companyIds")]
    public string[] CompanyIds
    {
        get { return companyIds; }
        set { companyIds = value; }
    }
}
