using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Security;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using Draritix.Deploy.Runtime;

namespace Draritix.Deploy {
  public static class ExtensionMethods {
    /// <summary>
    /// Appends an object to a list.
    /// </summary>
    /// <typeparam name="T">The type of element in the list.</typeparam>
    /// <param name="list">The list.</param>
    /// <param name="objects">The instances to add.</param>
    /// <returns>The list.</returns>
    public static List<T> Append<T>(
      this List<T> list, params T[] objects)
    {
      // Grows capacity once to the final size instead of letting repeated Add calls reallocate;
      // the same list instance is returned for chaining.
      var newSize = list.Count + objects.Length;
      if (newSize > list.Capacity)
        list.Capacity = newSize;

      foreach (T o in objects)
      {
        list.Add(o);
      }
      return list;
    }

    #region xml

    [global::System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
    private static void FromXml_UnknownElement_Fail(object sender, XmlElementEventArgs e) {
      var innerXml = e.Element == null ? null : e.Element.InnerXml;
      var name     = e.Element == null ? null : e.Element.Name;

      throw new DeployException(
        null,
        "itgenmsj117",
        string.Format("Unknown element '{0}' in XML file on line {1}, position {2}. Expected: {3}. Text: {4}",
        name, e.LineNumber, e.LinePosition, e.ExpectedElements, innerXml));
    }

    [global::System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
    private static void FromXml_UnknownNode_Fail(object sender, XmlNodeEventArgs e) {
      SessionState sessionState = null;

      Exception toThrow;

      if (string.IsNullOrEmpty(e.Text))
        toThrow =
          new Exception(
            String.Format(
              "Unknown node '{0}' in XML file on line {1}, position {2}, context {3}.",
              e.Name, e.LineNumber, e.LinePosition, e.Text));
      else
        toThrow =
          new Exception(
            String.Format(
              "Unknown node '{0}' in XML file on line {1}, position {2}, context {3}.",
              e.Name, e.LineNumber, e.LinePosition, e.Text));

      var data = toThrow.Data;

      data.AddOrKeepUntyped(sessionState, "draritix-from-xml-unknown-node-name", e.Name);
      data.AddOrKeepUntyped(sessionState, "draritix-from-xml-unknown-line-number", e.LineNumber);
      data.AddOrKeepUntyped(sessionState, "draritix-from-xml-unknown-line-position", e.LinePosition);
      data.AddOrKeepUntyped(sessionState, "draritix-from-xml-unknown-text", e.Text);

      throw toThrow;
    }

    [global::System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
    private static void FromXml_UnreferencedObject_Fail(object sender, UnreferencedObjectEventArgs e) {
      throw new DeployException(
        null,
        "itgenmsj118",
        string.Format("The object '{0}' with ID {1} is unreferenced.", e.UnreferencedObject, e.UnreferencedId));      
    }

    [global::System.Reflection.Obfuscation(Feature = "renaming", Exclude = true)]
    private static void FromXml_UnknownAttribute_Fail(object sender, XmlAttributeEventArgs e) {
      var attr = e.Attr == null ? null : e.Attr.Name;
      var value = e.Attr == null ? null : e.Attr.Value;

      throw new DeployException(
        null,
        "itgenmsj119",
        string.Format("Unknown attribute '{0}' in XML file on line {1}, position {2}. Expected: {3}. Value: {4}",
        attr, e.LineNumber, e.LinePosition, e.ExpectedAttributes, value));
    }

    /// <summary>
    /// Converts the passed value to an XML string presentation.
    /// </summary>
    /// <param name="value">Value to serialize.</param>
    /// <param name="indent">Whether to indent the output.</param>
    /// <param name="comment">Optional comment at top of file.</param>
    /// <param name="encoding">Object encoding to use: UTF-8 or UTF-16, when defaulted UTF-8.</param>
    /// <returns>String with XML.</returns>
    public static string ToXml<T>(this T value, bool indent = false, string comment = null, Encoding encoding = null) {
      // Null input returns null rather than an empty document.
      if (value == null)
        return null;

      if (encoding == null)
        encoding = Encoding.UTF8;

      var ms = new MemoryStream();
      var serializer = new XmlSerializer(typeof(T));
      var xmlWriterSettings = new XmlWriterSettings();
      xmlWriterSettings.Indent  = indent;
      xmlWriterSettings.Encoding = encoding;
      xmlWriterSettings.NewLineOnAttributes = true;

      using (XmlWriter writer = XmlWriter.Create(ms, xmlWriterSettings)) {
        writer.WriteStartDocument();

        if (!string.IsNullOrEmpty(comment))
          writer.WriteComment(SecurityElement.Escape(comment));

        serializer.Serialize(writer, value);
        writer.WriteEndDocument();
      }

      // Rewinds the stream because the writer left the position at the end; without this ReadToEnd
      // would return an empty string.
      ms.Seek(0, SeekOrigin.Begin);

      string serialized;

      // Detects the BOM written for the chosen encoding, so UTF-16 output is read back correctly.
      using (var reader = new StreamReader(ms, true)) {
        serialized = reader.ReadToEnd();
      }

      return serialized;
    }

    /// <summary>
    /// Instantiates a new instance of the passed type from the XML in the passed string.
    /// </summary>
    /// <typeparam name="T">The type to instantiate.</typeparam>
    /// <param name="xml">String with the XML definition of the instance.</param>
    /// <param name="sessionState">The session state.</param>
    /// <param name="failOnUnknown">When <code>true</code>, fail on unknown elements in the file being opened.</param>
    /// <returns>New instance</returns>
    public static T FromXml<T>(this string xml, SessionState sessionState, bool failOnUnknown = true) where T : class, ISerializableQueryable, new() {
      T value;

      // Empty or null input yields a default instance without SetLoaded being called, which lets
      // callers tell a fresh object from a loaded one.
      if (string.IsNullOrEmpty(xml))
        return new T();

      var startTime = DateTime.UtcNow;
      var serializer = new XmlSerializer(typeof(T));

      if (failOnUnknown) {
        LogUtility.LogLine(sessionState, "Install listeners for XML faulty elements.", "itgenmsi562");

        #pragma warning disable CS0612 // Type or member is obsolete
        // Handlers are static methods, so the same delegate instance is added here and removed in
        // the finally block; a lambda would create a new delegate that the removal would not
        // match.
        serializer.UnknownElement += FromXml_UnknownElement_Fail;
        #pragma warning restore CS0612 // Type or member is obsolete
        // Cannot use lambda's here as they are not cached: @see https://stackoverflow.com/questions/5984984/xmlserializer-unknownnode-event-handler-is-this-xmlserializer-memory-leak
        serializer.UnknownAttribute += FromXml_UnknownAttribute_Fail;
        serializer.UnknownNode += FromXml_UnknownNode_Fail;
        serializer.UnreferencedObject += FromXml_UnreferencedObject_Fail;
      }

      var xmlLength = xml == null ? 0 : xml.Length;
      LogUtility.LogLine(sessionState, $"Load XML of {xmlLength:N0} characters into instance of type '{typeof(T).FullName}'.", "itgenmsi563");

      try {
        #pragma warning disable
        // XmlResolver is cleared so external entities and DTDs referenced by the document are not
        // fetched while loading.
        var r = new global::System.Xml.XmlTextReader(new StringReader(xml));
        // Normalization is off, so attribute values and line endings reach the serializer as
        // written in the file.
        r.Normalization = false;   
        r.XmlResolver = null;
        var rs = new XmlReaderSettings();

        using (var reader = XmlReader.Create(r, rs)) {
          value = (T) serializer.Deserialize(reader);
          value.SetLoaded(true);
        }
      }
      catch (Exception e) {
        // AddOrKeep keeps any value already attached deeper down, so an inner loader's context is
        // not overwritten by this outer one.
        e.Data.AddOrKeepUntyped(sessionState, "draritix-from-xml-type", typeof( T ).FullName);
        if (xml != null && !string.IsNullOrEmpty(xml)) {
          e.Data.AddOrKeepUntyped(sessionState, "draritix-from-xml-length", xml.Length);
          // Only the first 160 characters are attached, enough to identify the file without
          // copying a large document into the exception.
          e.Data.AddOrKeepUntyped(sessionState, "draritix-from-xml-start", xml.Substring(0, Math.Min(160, xml.Length)));
        }

        // Rethrows with throw; so the original stack trace and exception type are preserved.
        throw;
      }
      finally {
        // Detaches the handlers even when deserialization throws, so the serializer is left
        // without the failing listeners.
        if (failOnUnknown) {
          LogUtility.LogLine(sessionState, "Remove listeners for XML faulty elements after finishing loading.", "itgenmsi564");

          #pragma warning disable CS0612 // Type or member is obsolete
          serializer.UnknownElement -= FromXml_UnknownElement_Fail;
          #pragma warning restore CS0612 // Type or member is obsolete
          // Cannot use lambda's here as they are not cached: @see https://stackoverflow.com/questions/5984984/xmlserializer-unknownnode-event-handler-is-this-xmlserializer-memory-leak
          serializer.UnknownAttribute -= FromXml_UnknownAttribute_Fail;
          serializer.UnknownNode      -= FromXml_UnknownNode_Fail;
          serializer.UnreferencedObject -= FromXml_UnreferencedObject_Fail;
        }
      }

      LogUtility.LogLine(sessionState, $"Load of XML took {(DateTime.UtcNow - startTime).TotalMilliseconds:N0} ms.", "itgenmsi565");

      return value;
    }

    public static void WriteElementWithValue(this XmlWriter writer, string elementName, object value) {
      if (value != null) {
        writer.WriteStartElement(elementName);
        writer.WriteValue(value);
        writer.WriteEndElement();
      }
    }

    public static void WriteAttributeWithValue(this XmlWriter writer, string attributeName, object value) {
      if (value != null) {
        writer.WriteStartAttribute(attributeName);
        writer.WriteValue(value);
        writer.WriteEndAttribute();
      }
    }

    #endregion

    /// <summary>
    /// Returns true only when the key was absent and has been added; an existing value is left
    /// unchanged.
    /// </summary>
    public static bool AddOrKeepUntyped(this IDictionary dictionary, SessionState sessionState,
      object key, object val
    ) {
      if (!dictionary.Contains(key)) {
        dictionary.AddSafeUntyped(sessionState, key, val);
        return true;
      }

      return false;
    }

    public static void AddSafeUntyped(this IDictionary dictionary, SessionState sessionState,
      object key, object val
    ) {
      try {
        try {
          dictionary.Add(key, val);
        }
        catch (ArgumentException ae) {
          // Only a duplicate key with a serializable key type is reported as DeployException; any
          // other ArgumentException is rethrown unchanged.
          if (dictionary.Contains(key) && key != null && key.GetType().IsSerializable)
            throw new DeployException(sessionState, "itgenmsj120",
              string.Format("An element with the key '{0}' already exists in the dictionary.", key),
              null, null, null, ae);

          throw;
        }
      }
      catch (Exception e) {
        // Each enrichment step swallows its own failure, so collecting context can never replace
        // the original exception being rethrown below.
        try { e.Data.AddOrKeepUntyped(sessionState, "draritix-dictionary-add-size", dictionary == null ? -1 : dictionary.Count); } catch (Exception) {
          // Nothing to do here.
        }

        if (key != null) {
          // Serializable keys are stored as-is; others only by type name, so exception data stays
          // serializable.
          if (key.GetType().IsSerializable) 
            try { e.Data.AddOrKeepUntyped(sessionState, "draritix-dictionary-add-key", key); } catch (Exception) {
              // Nothing to do here.
            } else
            try { e.Data.AddOrKeepUntyped(sessionState, "draritix-dictionary-add-key-type", key.GetType().Name); } catch (Exception) {
              // Nothing to do here.
            }
        }
        else
          try { e.Data.AddOrKeepUntyped(sessionState, "draritix-dictionary-add-key", "null"); } catch (Exception) {
            // Nothing to do here.
          }

        if (val != null) {
          if (val.GetType().IsSerializable) 
            try { e.Data.AddOrKeepUntyped(sessionState, "draritix-dictionary-add-val", val); } catch (Exception) {
              // Nothing to do here.
            } else
            try { e.Data.AddOrKeepUntyped(sessionState, "draritix-dictionary-add-val-type", val.GetType().Name); } catch (Exception) {
              // Nothing to do here.
            }
        }
        else
          try { e.Data.AddOrKeepUntyped(sessionState, "draritix-dictionary-add-val", "null"); } catch (Exception) {
            // Nothing to do here.
          }

        throw;
      }
    }

    /// <summary>
    /// Shuffles the element order of the specified sequence.
    /// </summary>
    /// <typeparam name="T">The type of elements being shuffled.</typeparam>
    /// <param name="source">The sequence to shuffle.</param>
    /// <returns>Sequence in randomized order.</returns>
    /// <exception cref="ArgumentNullException">Passed source is <code>null</code>.</exception>
    public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source) {
      // A new Random per call seeds from the clock, so calls made in quick succession can produce
      // the same order; pass a shared Random to avoid that.
      return source.Shuffle(new Random());
    }

    /// <summary>
    /// Arguments are checked here, outside the iterator, so null input fails at the call rather
    /// than at first enumeration.
    /// </summary>
    public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> source, Random rng) {
      if (source == null) throw new ArgumentNullException(nameof(source));
      if (rng == null) throw new ArgumentNullException(nameof(rng));

      return ShuffleIterator(source, rng);
    }

    /// <summary>
    /// Materializes the source once when enumeration starts, so later changes to the source are not
    /// seen and a null source is caught eagerly by the public overload instead of here.
    /// </summary>
    private static IEnumerable<T> ShuffleIterator<T>(IEnumerable<T> source, Random rng) {
      var buffer = source.ToList();
      for (int i = 0; i < buffer.Count; i++) {
        // Partial Fisher-Yates: j is drawn from the not-yet-yielded range [i, Count), so each
        // remaining element is equally likely to be picked next.
        int j = rng.Next(i, buffer.Count);
        yield return buffer[j];

        // Moves the element at i into the slot just used, so the unyielded elements stay in [i+1,
        // Count); buffer[i] itself is never overwritten because it is no longer read.
        buffer[j] = buffer[i];
      }
    }

    public static IEnumerable<T0> DistinctBy<T0, T1>(this IEnumerable<T0> source, Func<T0, T1> getKeyFunc) {
      HashSet<T1> hashSet = new HashSet<T1>();

      foreach (T0 obj in source) {
        // HashSet.Add returns false for a key already seen, so only the first element for each key
        // is yielded and source order is kept.
        if (!hashSet.Add(getKeyFunc(obj)))
          continue;

        yield return obj;
      }
    }

    /// <summary>Cuts out the middle of a text if it exceeds the passed limit.</summary>
    /// <param name="text">Original text.</param>
    /// <param name="maxLength">Maximum length to cut the output at.</param>
    /// <returns>Cut or uncut text.</returns>
    public static string CutOutWithEllipsis(this string text, int maxLength) {
      return text.CutOutWithEllipsis(maxLength, "...");
    }

    /// <summary>Cuts out the middle of a text if it exceeds the passed limit.</summary>
    /// <param name="text">Original text.</param>
    /// <param name="maxLength">Maximum length to cut the output at.</param>
    /// <param name="ellipsis">Optional text to replace the removed section with.</param>
    /// <returns>Cut or uncut text.</returns>
    public static string CutOutWithEllipsis(this string text, int maxLength, string ellipsis) {
      // Texts already within the limit, and null, are returned unchanged.
      if (text == null || text.Length <= maxLength)
        return text;

      if (maxLength <= 0)
        return string.Empty;

      // Example: 'abcdefg', maxLength = 4

      int ellipsisLength = ellipsis?.Length ?? 0;

      // When even the ellipsis does not fit, a prefix of it is returned, e.g. maxLength 2 with
      // '...' gives '..'.
      if (maxLength < ellipsisLength)
        return ellipsis.Substring(0, maxLength);

      int maxLengthWithoutEllipsis = maxLength - ellipsisLength; // 4-3=1
      // Integer division gives any odd leftover character to the end part, so the tail is kept
      // slightly longer than the head.
      int halfWithoutEllipsis = maxLengthWithoutEllipsis / 2;    // floor(1/2)=0

      int startLength = halfWithoutEllipsis;                     // 0
      int startIndex = 0;                                        // 0
      int endLength = maxLengthWithoutEllipsis - halfWithoutEllipsis; // 1-0=1
      int endIndex = text.Length - endLength;       // 7 - 1 = 6

      // Yields '' + '...' + 'g', so 0 + 3 + 1 = 4
      return
        text.Substring(startIndex, startLength) +
        ellipsis +
        text.Substring(endIndex);
    }
  }
}
