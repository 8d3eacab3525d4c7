/*
 * Maps a people profile reply, including email, notepad, last activity, segment names and nested
 * person and company objects. Employment and Geolocation each offer IsAnySet, which returns true
 * when at least one of their string fields is neither null nor empty.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.Crisp.PeopleProfile;

public class Root
  {
  [JsonProperty("email")]
  [JsonPropertyName("email")]
  public string EmailAddress { get; set; }

  [JsonProperty("notepad")]
  [JsonPropertyName("notepad")]
  public string Notepad { get; set; }

  /// <summary>
  /// The JSON field active is read into LastActive as a nullable long, so a reply without it leaves
  /// null.
  /// </summary>
  [JsonProperty("active")]
  [JsonPropertyName("active")]
  public long? LastActive { get; set; }

  [JsonProperty("person")]
  [JsonPropertyName("person")]
  public Person Person { get; set; }

  [JsonProperty("company")]
  [JsonPropertyName("company")]
  public Company Company { get; set; }

  /// <summary>
  /// Stays null when segments is absent, since there is no initializer; an empty JSON array gives
  /// an empty list instead.
  /// </summary>
  [JsonProperty("segments")]
  [JsonPropertyName("segments")]
  public List<string> Segments { get; set; }
  }

public class Employment
  {

  [JsonProperty("name")]
  [JsonPropertyName("name")]
  public string Name { get; set; }

  [JsonProperty("domain")]
  [JsonPropertyName("domain")]
  public string Domain { get; set; }

  [JsonProperty("title")]
  [JsonPropertyName("title")]
  public string Title { get; set; }

  [JsonProperty("role")]
  [JsonPropertyName("role")]
  public string Role { get; set; }

  [JsonProperty("seniority")]
  [JsonPropertyName("seniority")]
  public string Seniority { get; set; }

  /// <summary>
  /// Only null and empty count as unset, so whitespace counts as set; for example, a Title of a
  /// single space makes this true even when every other field is null.
  /// </summary>
  public Boolean IsAnySet()
    {
    return
      !String.IsNullOrEmpty(Name) ||
      !String.IsNullOrEmpty(Domain) ||
      !String.IsNullOrEmpty(Title) ||
      !String.IsNullOrEmpty(Role) ||
      !String.IsNullOrEmpty(Seniority)
      ;
    }

  }

public class Geolocation
  {

  [JsonProperty("country")]
  [JsonPropertyName("country")]
  public string CountryCode { get; set; }

  [JsonProperty("region")]
  [JsonPropertyName("region")]
  public string RegionCode { get; set; }

  [JsonProperty("city")]
  [JsonPropertyName("city")]
  public string City { get; set; }

  public Boolean IsAnySet()
    {
    // This follows the same rule as Employment.IsAnySet: it returns false only when country,
    // region and city are all null or empty.
    return !String.IsNullOrEmpty(CountryCode) || !String.IsNullOrEmpty(RegionCode) || !String.IsNullOrEmpty(City);
    }
  }
