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



    /// <summary>
    /// Failure of the OAuth flow of the provider <paramref name="providerName"/>, on the object and partition given.
    /// </summary>
    public OAuthException(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        string           messageCode,
        string           providerName,
        string           providerDisplayName,
        bool             isUsingCodeGrantFlow,
        Guid?            uid,
        string           errorMessage,
        string           kindRequest,
        string           localStackTrace,
        string           naturalKey,
        Exception        innerException,
        string           url,
        ObjectDefinition objectDefinition,
        string           partitionCode,
        string           poolIdentityId,
        string           parameter1,
        string           parameter2,
        string           parameter3,
        string           parameter4,
        string           parameter5,
        string           clientId)
        : base(owner, executionOptions, messageCode, errorMessage, kindRequest, localStackTrace, naturalKey, innerException
             , uid: uid, poolIdentityId: poolIdentityId, url: url, partitionCode: partitionCode
             , tableName: objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)
             , parameter1: parameter1, parameter2: parameter2, parameter3: parameter3, parameter4: parameter4, parameter5: parameter5, clientId: clientId)
    {
        ProviderName     = providerName;
        ObjectDefinition = objectDefinition;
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
