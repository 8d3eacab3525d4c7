using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;

using Draritix.Basics;

// ReSharper disable CheckNamespace
namespace Draritix.Data;

/// <summary>
/// Storage of credentials with alias keys.
/// </summary>
public class CredentialsContainer : IEnumerable<KeyValuePair<string, Credentials>>
{
    /// <summary>
    /// Null and empty aliases are stored under this sentinel key. Because every alias lookup maps
    /// null and empty to the same sentinel, they all address one default entry.
    /// </summary>
    private const string DefaultAlias = "###DEFAULT";
    
    /// <summary>
    /// The capacity of one fits the common case of only the default credentials.
    /// </summary>
    private Dictionary<string, Credentials> Collection = new(1);
    
    /// <summary>
    /// Constructs the label for this object.
    /// </summary>
    /// <returns>Label for this object.</returns>
    public string GetLabel(
        GlobalState owner, ExecutionOptions executionOptions
        )
    {
        StringBuilder result = new(512);

        foreach (var entry in Collection)
        {
            var key = entry.Key;
            
            // The sentinel is shown as "<empty>" so that its internal key value does not appear in
            // labels.
            if (key == DefaultAlias)
            {
                key = "<empty>";
            }
            
            result.AppendSeparated(key);
            result.Append(": [");
            result.Append(entry.Value.GetLabel(
                    owner,
                    executionOptions));
            result.Append("]");
        }

        return result.ToString();
    }

    /// <summary>
    /// Registers a container.
    /// </summary>
    public void Add(GlobalState owner, ExecutionOptions executionOptions,
        string dataContainerAlias, Credentials credentials)
    {
        // Null or empty aliases are mapped to the default key, in line with the indexer and
        // GetOrAdd.
        if (string.IsNullOrEmpty(dataContainerAlias))
        {
          dataContainerAlias = DefaultAlias;
        }
        
        // How a duplicate alias is handled depends on AddSafe; the indexer setter overwrites
        // instead.
        Collection.AddSafe(owner, executionOptions, dataContainerAlias, credentials);
    }
    
    /// <summary>
    /// Gets or sets the credentials for an alias; an empty alias denotes the default credentials.
    /// </summary>
    public Credentials this[string name]
    {
        // A missing alias yields null rather than throwing.
        get => Collection.TryGetValue(name.IfNullOrEmpty(DefaultAlias), out Credentials value) ? value : null;
        set 
        {
            var key = name.IfNullOrEmpty(DefaultAlias);

            // Assigning null removes the entry, so the container never stores a null value through
            // the indexer.
            if (value != null)
            {
                Collection[key] = value;
            }
            else
            {
                Collection.Remove(key);
            }
        }
    }

    /// <summary>
    /// Gets credentials by unique alias, adding new ones if not present.
    /// </summary>
    /// <param name="owner">Owner requesting the credentials.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="alias">Unique alias.</param>
    /// <param name="credentialsCreator">Optional delegate to create new credentials; defaults to empty.</param>
    public Credentials GetOrAdd(
        GlobalState owner, ExecutionOptions executionOptions, string alias, 
        Func<Credentials> credentialsCreator = null)
    {
        alias = alias.IfNullOrEmpty(DefaultAlias);

        // An entry stored as null (for example through Add) is treated as absent and replaced.
        if (!Collection.TryGetValue(alias, out var credentials) || credentials == null)
        {
            // When there is no creator, or the creator returns null, empty credentials are used so
            // the method never returns null.
            credentials = credentialsCreator?.Invoke() ?? new Credentials(owner, executionOptions);

            Collection[alias] = credentials;
        }

        return credentials;
    }

    /// <summary>
    /// Determines whether the container contains the given unique alias.
    /// </summary>
    public bool ContainsKey(string alias)
    {
        alias = alias.IfNullOrEmpty(DefaultAlias);

        return Collection.ContainsKey(alias);
    }

    /// <summary>
    /// Obtains the value of provider specific properties.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="alias">Key for the provider settings for the credentails.</param>
    /// <param name="providerAttributeCode">Attribute connection string code.</param>
    /// <param name="value">Resulting value when the credentials with provider settings are available and the provider attribute.</param>
    /// <returns>True iff the request could be handled.</returns>
    public bool TryGetProviderAttributeValue(
        GlobalState owner, ExecutionOptions executionOptions, string alias, string providerAttributeCode, 
        out object value)
    {
        // A missing attribute code is a caller error and throws; an unknown alias or attribute
        // only returns false.
        if (string.IsNullOrEmpty(providerAttributeCode))
        {
            throw new DraritixSystemException(
                owner, executionOptions,
                "itgenccr001",
                $"Missing provider attribute code for alias '{alias}'.");
        }

        if (ContainsKey(alias))
        {
            var credentials = this[alias];

            // This relies on ProviderAttributeSettings being non-null, which the Credentials
            // constructor guarantees unless the property is later set to null.
            if (credentials != null && credentials.ProviderAttributeSettings.TryGet(providerAttributeCode, out ConnectionStringAttribute setting))
            {
                value = setting.GetValue();
                
                return true;
            }
        }

        value = default(object);
        return false;
    }

    public IEnumerator<KeyValuePair<string, Credentials>> GetEnumerator()
    {
        foreach (var kv in Collection)
        {
            // The default entry is exposed with a null key, so callers enumerate the same alias
            // they would pass in. This literal must match DefaultAlias.
            if (kv.Key == "###DEFAULT")
            {
                yield return new KeyValuePair<string, Credentials>(null, kv.Value);
            }
            else
            {
                yield return new KeyValuePair<string, Credentials>(kv.Key, kv.Value);
            }
        }
    }

    System.Collections.IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
