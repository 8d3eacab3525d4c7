/*
 * Extends the test endpoint settings with one value: how many seconds call statistics are gathered
 * before they are fetched and reset. The value defaults to 300 seconds. It is read and written
 * under the key "CloudApiStatisticsFetchAndResetIntervalSec" by Newtonsoft.Json, System.Text.Json
 * and configuration binding alike. That key differs from the property name, so renaming the
 * property leaves existing files working.
 */
using System.Text.Json.Serialization;

using Newtonsoft.Json;

using Draritix.Basics;

using Draritix.Web.Core.TestEndpoint;

using Microsoft.Extensions.Configuration;

namespace Draritix.UniversalSQL.Server.Models.Configuration;

/// <summary>
/// Test endpoint Configuration.
/// </summary>
[JsonDocumentation("Extended test endpoint of Draritix UniversalSQL Server, which reports the health " +
                   "of the node including the success ratio of its calls to the Draritix Data Guard.", 
                   Title = "UniversalSQL Server Test Endpoint Settings",
                   AvailableSince = "26.0")]
public class UssTestEndpointConfig : ExtendedTestEndpointConfig
{
    /// <summary>
    /// Backing value of 300 seconds (five minutes), kept whenever the key is absent from the
    /// source.
    /// </summary>
    private int _dataGuardStatisticsFetchAndResetIntervalSec = 300;

    /// <summary>
    /// After a specified amount of seconds, the Draritix Data Guard statistics are fetched and reset.
    /// </summary>
    [JsonProperty("CloudApiStatisticsFetchAndResetIntervalSec")]
    [JsonDocumentation("Number of seconds over which the statistics of the calls to the Draritix Data Guard are collected before the test endpoint fetches and resets them; best a quarter of the duration of a problem that must not pass unnoticed.", 
        Default = 300,
        AvailableSince = "26.0")]
    [JsonPropertyName("CloudApiStatisticsFetchAndResetIntervalSec")]
    [ConfigurationKeyName("CloudApiStatisticsFetchAndResetIntervalSec")]
    public int DataGuardStatisticsFetchAndResetIntervalSec
    {
        get => _dataGuardStatisticsFetchAndResetIntervalSec;
        // Stores the value unchanged with no range check, so zero or a negative number is accepted
        // as given.
        set => _dataGuardStatisticsFetchAndResetIntervalSec = value;
    }
}
