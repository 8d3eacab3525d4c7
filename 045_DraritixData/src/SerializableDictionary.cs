using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Serializable dictionary.
/// </summary>
/// <typeparam name="TKey">The type used for keys.</typeparam>
/// <typeparam name="TValue">The type used for values.</typeparam>
[XmlRoot("dictionary")]
public class SerializableDictionary<TKey, TValue>
    : IDictionary<TKey, TValue>, IXmlSerializable
{
    /// <summary>
    /// Storage goes through NullAcceptingDictionary. All members delegate to it, so its key and
    /// duplicate rules apply here too.
    /// </summary>
    private readonly NullAcceptingDictionary<TKey, TValue> _dictionary;

    /// <summary>
    /// Constructor with capacity.
    /// </summary>
    /// <param name="capacity">The initial capacity to use.</param>
    public SerializableDictionary(
        int capacity)
    {
        _dictionary = new NullAcceptingDictionary<TKey, TValue>(capacity);
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public SerializableDictionary()
    {
        _dictionary = new NullAcceptingDictionary<TKey, TValue>();
    }

    /// <summary>
    /// Inserts the specified element into a collection, if it does not already exist, otherwise fails.
    /// </summary>
    /// <param name="owner">State of the code block calling this method.</param>
    /// <param name="executionOptions">Options specifying the execution.</param>
    /// <param name="key">Key to add or retrieve the existing value for.</param>
    /// <param name="val">Value to use.</param>
    /// <param name="exceptionFunc">Optional function to execute instead of the standard exception generation of a duplicate key.</param>
    /// <param name="context">Optional to aid in debugging.</param>
    public void AddSafe(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TKey key,
        TValue val,
        Func<TKey, Exception> exceptionFunc = null,
        string context = null)
    {
        // Duplicate keys fail, either through exceptionFunc when one is supplied or through the
        // standard duplicate-key exception.
        _dictionary.AddSafe(
            owner,
            executionOptions,
            key,
            val,
            exceptionFunc,
            context);
    }

    #region .NET dictionary members

    #region IDictionary<TKey,TValue> Members

    /// <summary>
    /// Gets the keys.
    /// </summary>
    public ICollection<TKey> Keys
    {
        get
        {
            return _dictionary.Keys;
        }
    }

    /// <summary>
    /// Gets the values.
    /// </summary>
    public ICollection<TValue> Values
    {
        get
        {
            return _dictionary.Values;
        }
    }

    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    public TValue this[TKey key]
    {
        get
        {
            return _dictionary[key];
        }
        set
        {
            _dictionary[key] = value;
        }
    }

    /// <summary>
    /// Add the value.
    /// </summary>
    public void Add(
        TKey key,
        TValue value)
    {
        _dictionary.Add(key, value);
    }

    /// <summary>
    /// Whether the key is present.
    /// </summary>
    public bool ContainsKey(
        TKey key)
    {
        return _dictionary.ContainsKey(key);
    }

    /// <summary>
    /// Remove the given key.
    /// </summary>
    public bool Remove(
        TKey key)
    {
        return _dictionary.Remove(key);
    }

    /// <summary>
    /// Tries to retrieve the value.
    /// </summary>
    public bool TryGetValue(
        TKey key,
        [MaybeNullWhen(false)] out TValue value)
    {
        return _dictionary.TryGetValue(key, out value!);
    }

    #endregion

    #region ICollection<KeyValuePair<TKey,TValue>> Members

    /// <summary>
    /// Adds the value for the key.
    /// </summary>
    public void Add(
        KeyValuePair<TKey, TValue> item)
    {
        _dictionary.Add(item);
    }

    /// <summary>
    /// Clears the object.
    /// </summary>
    public void Clear()
    {
        _dictionary.Clear();
    }

    /// <summary>
    /// Whether the object contains the given key.
    /// </summary>
    public bool Contains(
        KeyValuePair<TKey, TValue> item)
    {
        return _dictionary.Contains(item);
    }

    /// <summary>
    /// Copies the object to the given array at the given index.
    /// </summary>
    public void CopyTo(
        KeyValuePair<TKey, TValue>[] array,
        int arrayIndex)
    {
        _dictionary.CopyTo(array, arrayIndex);
    }

    /// <summary>
    /// Gets the count.
    /// </summary>
    public int Count
    {
        get
        {
            return _dictionary.Count;
        }
    }

    /// <summary>
    /// Returns if it is read-only.
    /// </summary>
    public bool IsReadOnly
    {
        get
        {
            return _dictionary.IsReadOnly;
        }
    }

    /// <summary>
    /// Removes the given key.
    /// </summary>
    public bool Remove(
        KeyValuePair<TKey, TValue> item)
    {
        return _dictionary.Remove(item);
    }

    #endregion

    #region IEnumerable<KeyValuePair<TKey,TValue>> Members

    /// <summary>
    /// Gets the enumerator.
    /// </summary>
    public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
    {
        return _dictionary.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    #endregion
    #endregion

    #region IXmlSerializable Members

    /// <summary>
    /// Gets the schema.
    /// </summary>
    /// <returns>An XML schema.</returns>
    public XmlSchema GetSchema()
    {
        return null;
    }

    /// <summary>
    /// Reads XML to create an instance.
    /// </summary>
    /// <param name="reader">XML reader.</param>
    public void ReadXml(
        XmlReader reader)
    {
        // IXmlSerializable gives no caller state, so default state and options are created for the
        // AddSafe and exception calls below.
        var globalState = GlobalState.ForMethod();
        var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(globalState);

        var keySerializer = XmlSerializerUtility.GetSerializer(typeof(TKey));
        var valueSerializer = XmlSerializerUtility.GetSerializer(typeof(TValue));

        // The empty flag must be read before Read moves off the element. A self-closing element
        // has no end tag to consume, so returning early avoids a stray ReadEndElement.
        var wasEmpty = reader.IsEmptyElement;
        reader.Read();

        if (wasEmpty)
        {
            return;
        }

        // Expected layout per entry is item, then key, then value, each wrapped in its own
        // element. Any other element order makes the Read calls throw.
        while (reader.NodeType != XmlNodeType.EndElement)
        {
            reader.ReadStartElement("item");

            reader.ReadStartElement("key");

            var key = (TKey)keySerializer.Deserialize(reader);

            reader.ReadEndElement();

            reader.ReadStartElement("value");

            var value = (TValue)valueSerializer.Deserialize(reader);

            reader.ReadEndElement();

            // A null value is rejected here even though the writer can emit one, so such XML does
            // not read back.
            if(value is null)
            {
                throw new DraritixSystemException(globalState, executionOptions, "itgensdy002", "Error deserializing value.");
            }

            // AddSafe makes a duplicate key in the XML an error rather than letting a later entry
            // overwrite an earlier one.
            _dictionary.AddSafe(globalState, executionOptions, key, value);

            reader.ReadEndElement();
            // Skips whitespace between items so that the loop test sees the next item or the
            // closing element.
            reader.MoveToContent();
        }

        // Consumes the dictionary's own end element, leaving the reader on the following node as
        // XmlSerializer expects.
        reader.ReadEndElement();
    }

    /// <summary>
    /// Writes the XML to produce an instance.
    /// </summary>
    /// <param name="writer"><see cref="XmlWriter"/> to write to.</param>
    public void WriteXml(
        XmlWriter writer)
    {
        var keySerializer = XmlSerializerUtility.GetSerializer(typeof(TKey));
        var valueSerializer = XmlSerializerUtility.GetSerializer(typeof(TValue));

        // Only entries are written. The enclosing element is written by the serializer calling
        // this method, which matches ReadXml consuming it.
        foreach (var key in _dictionary.Keys)
        {
            writer.WriteStartElement("item");

            writer.WriteStartElement("key");
            keySerializer.Serialize(writer, key);
            writer.WriteEndElement();

            var value = _dictionary[key];
            writer.WriteStartElement("value");
            valueSerializer.Serialize(writer, value);
            writer.WriteEndElement();

            writer.WriteEndElement();
        }
    }

    #endregion
}
