/*
 * Holds a postal address as four plain string properties, each mapped to the same camelCase JSON
 * key for both Newtonsoft.Json and System.Text.Json.
 */
using Newtonsoft.Json;
using System.Text.Json.Serialization;

namespace Draritix.Data.Providers.Mollie.OrganizationsMe {
  public class Address {
    private string streetAndNumber;
    private string postalCode;
    private string city;
    private string country;

    /// <summary>
    /// Each serializer reads only its own attribute, so removing either one leaves that serializer
    /// using the property name instead of this key.
    /// </summary>
    [JsonProperty( "streetAndNumber" )]
    [JsonPropertyName( "streetAndNumber" )]
    public string StreetAndNumber {
      get { return streetAndNumber; }
      set { streetAndNumber = value; }
    }

    [JsonProperty( "postalCode" )]
    [JsonPropertyName( "postalCode" )]
    public string PostalCode {
      get { return postalCode; }
      set { postalCode = value; }
    }

    [JsonProperty( "city" )]
    [JsonPropertyName( "city" )]
    public string City {
      get { return city; }
      set { city = value; }
    }

    [JsonProperty( "country" )]
    [JsonPropertyName( "country" )]
    public string Country {
      get { return country; }
      set { country = value; }
    }
  }
}
