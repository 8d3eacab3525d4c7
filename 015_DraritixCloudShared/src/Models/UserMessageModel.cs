using System;
using System.Text.Json.Serialization;
using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// A message shown to the user, with its level, optional call-to-action link, and whether the user must close the application.
/// </summary>
[JsonDocumentation("A message shown to the user, with its level, optional call-to-action link, and whether the user must close the application.", Title="User Message", AvailableSince="20.0")]
public class UserMessageModel
{
    /// <summary>
    /// Identifier of this message.
    /// </summary>
    [JsonDocumentation ("Identifier of this message.", Example = "12345", AvailableSince="20.0")]
    [ObtaRelbaseColumnName ("id")]
    [JsonProperty ("Id")]
    [JsonPropertyName ("Id")]
        
    public long Id
    {
        // Both JsonProperty and JsonPropertyName carry the same name so Newtonsoft.Json and
        // System.Text.Json produce identical JSON. Changing one without the other makes the two
        // serializers disagree.
        get; set;
    }
    
    /// <summary>
    /// Unique identifier of this message.
    /// </summary>
    [JsonDocumentation ("Unique identifier of this message.", Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301", AvailableSince="22.0")]
    [ObtaRelbaseColumnName ("uid")]
    [JsonProperty ("Uid")]
    [JsonPropertyName ("Uid")]
        
    public Guid Uid
    {
        // A Guid defaults to Guid.Empty when the value is absent, not null, so a message without a
        // uid still deserializes.
        get; set;
    }
    
    /// <summary>
    /// Severity level of this message.
    /// </summary>
    [JsonDocumentation ("Severity level of this message.", Example = "Warning", AvailableSince="20.0")]
    [ObtaRelbaseColumnName ("lvl")]
    [JsonProperty ("Level")]
    [JsonPropertyName ("Level")]
        
    public string Level
    {
        // Level is a free string, so any value passes here. Nothing in this class limits it to a
        // fixed set.
        get; set;
    }
    
    /// <summary>
    /// Message code identifying the kind of user message.
    /// </summary>
    [JsonDocumentation ("Message code identifying the kind of user message.", Example = "itgencld123", AvailableSince="20.0")]
    [ObtaRelbaseColumnName ("message_code")]
    [JsonProperty ("MessageCode")]
    [JsonPropertyName ("MessageCode")]
        
    public string MessageCode
    {
        get; set;
    }
    
    /// <summary>
    /// Text of the message shown to the user.
    /// </summary>
    [JsonDocumentation ("Text of the message shown to the user.", Example = "Your license expires in 7 days.", AvailableSince="20.0")]
    [ObtaRelbaseColumnName ("txt")]
    [JsonProperty ("Text")]
    [JsonPropertyName ("Text")]
        
    public string Text
    {
        get; set;
    }
    
    /// <summary>
    /// Label of the message's call-to-action button.
    /// </summary>
    [JsonDocumentation ("Label of the message's call-to-action button.", Example = "Renew now", AvailableSince="22.0")]
    [ObtaRelbaseColumnName ("action1_text")]
    [JsonProperty ("Action1Text")]
    [JsonPropertyName ("Action1Text")]
        
    public string Action1Text
    {
        // Action1Text and Action1Url are both plain strings and are not checked against each
        // other, so either can be set without the other.
        get; set;
    }
    
    /// <summary>
    /// URL the message's call-to-action button links to.
    /// </summary>
    [JsonDocumentation ("URL the message's call-to-action button links to.", Format="uri", Example = "https://portal.example/license/renew", AvailableSince="22.0")]
    [ObtaRelbaseColumnName ("action1_url")]
    [JsonProperty ("Action1Url")]
    [JsonPropertyName ("Action1Url")]
        
    public string Action1Url
    {
        get; set;
    }
    
    /// <summary>
    /// Whether the application must be closed after showing this message.
    /// </summary>
    [JsonDocumentation ("Whether the application must be closed after showing this message.", AvailableSince="20.0")]
    [ObtaRelbaseColumnName ("close_application_flag")]
    [JsonProperty ("CloseApplication")]
    [JsonPropertyName ("CloseApplication")]
        
    public bool CloseApplication
    {
        // A bool defaults to false when absent, so a message without this field never asks for the
        // application to close.
        get; set;
    }
    
    /// <summary>
    /// Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.UserMessageModel, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation ("Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.UserMessageModel, which tells a reader what shape the JSON has.", Example = "Draritix.Cloud.Shared.Models.UserMessageModel", AvailableSince="24.0")]
    [JsonProperty ("MetadataType")]
    [JsonPropertyName ("MetadataType")]
        
    public string MetadataType
    {
        // Get-only with an initializer, so every instance reports UserMessageModel's full type
        // name and deserializing cannot set it. It has no database column attribute, unlike the
        // other properties, so it travels only in JSON.
        get;
    } = typeof (UserMessageModel).FullName;
}
