using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Thrown when an OAuth authorization flow of a provider fails.
/// </summary>
[Serializable]
[DefaultProperty(nameof(Message))]
public class OAuthException : ValidationException
{
    /// <summary>
    /// Name of the provider (driver) the OAuth flow failed for.
    /// </summary>
    private string _providerName;

    /// <summary>
    /// Data Object Definition related to the exception.
    /// </summary>
    private ObjectDefinition _objectDefinition;

    /// <summary>
    /// Name of the provider (driver) whose OAuth flow failed; the only property this exception
    /// writes to and reads from serialization data.
    /// </summary>
    public string ProviderName
    {
        get => _providerName;
        set => _providerName = value;
    }

    /// <summary>
    /// Data object definition the failure relates to. It is held only in memory and never written
    /// to serialization data.
    /// </summary>
    public ObjectDefinition ObjectDefinition
    {
        get => _objectDefinition;
        set => _objectDefinition = value;
    }



    [Obsolete]
    public OAuthException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        // Reads the value under the same key that GetObjectData writes, so the two must stay in
        // step.
        ProviderName = info.GetString(nameof(ProviderName));
    }

    [Obsolete]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        // Writes the provider name after the base data, under its property name as key.
        info.AddValue(nameof(ProviderName), ProviderName, typeof(string));
    }


    /// <summary>
    /// Error code of the exception.
    /// 
    /// ITGENETE030
    /// </summary>
    [IgnoreDataMember]
    public override string TypeCode
    {
        get
        {
            // Fixed error code for every OAuth failure, kept in lower case.
            return "itgenete030";
        }
    }
}
