/*
 * Turns an XML speaker-indexation answer into a list of SpeakerIndexation records.
 * ParseSpeakerIndexations rejects an empty, unparsable or event-less answer with the same driver
 * error. It then indexes the event's speakers by id and walks each agenda item's speaker_index
 * entries, joining each entry to its speaker. TrimmedText and Int64At read element text and
 * attribute numbers, turning absent or blank values into null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Draritix.Data.Providers.Notubiz {

  /// <summary>
  /// Reads the speaker indexation of an event's agenda items: one record per "speaker_index",
  /// with the speaker's details looked up in the event's own speaker list.
  /// </summary>
  public static partial class NotubizLegacyXml
  {
    /// <summary>
    /// One speaker indexation of an agenda item. Speaker details (name, function, party) come
    /// from the event's speaker list, matched by the speaker id.
    /// </summary>
    public sealed class SpeakerIndexation
    {
      internal SpeakerIndexation(long id, long? agendaItemId, long? speakerId,
        string speakerName, string speakerFunction, string speakerParty,
        long? startSeconds, string url, string description)
      {
        Id = id;
        AgendaItemId = agendaItemId;
        SpeakerId = speakerId;
        SpeakerName = speakerName;
        SpeakerFunction = speakerFunction;
        SpeakerParty = speakerParty;
        StartSeconds = startSeconds;
        Url = url;
        Description = description;
      }

      public long Id { get; }

      public long? AgendaItemId { get; }

      public long? SpeakerId { get; }

      public string SpeakerName { get; }

      public string SpeakerFunction { get; }

      public string SpeakerParty { get; }

      /// <summary>The start time of the indexation in seconds; null when absent.</summary>
      public long? StartSeconds { get; }

      public string Url { get; }

      public string Description { get; }
    }

    /// <summary>
    /// Answers without a usable document surface as the standard driver error rather than an
    /// empty set.
    /// </summary>
    public static IEnumerable<SpeakerIndexation> ParseSpeakerIndexations(
      Draritix.Basics.GlobalState owner,
      Draritix.Basics.ExecutionOptions executionOptions,
      string path,
      string xml)
    {
      // Whitespace-only text is treated as empty, so XDocument.Parse never sees it and the message
      // names an empty answer instead of a parser error.
      if (string.IsNullOrWhiteSpace(xml))
      {
        throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgennbz025",
          Draritix.Basics.StringifyFormat.FormatSafe(
            NotubizProvider.Translate(owner, executionOptions, "fenladex_nbz_unexpected_answer_par2", "Notubiz answered {0} in a shape the driver does not know: {1}"),
            path,
            NotubizProvider.Translate(owner, executionOptions, "fenladex_nbz_empty_answer", "an empty answer")));
      }

      // Declared outside the try so the parsed document is still in scope after the catch.
      XDocument xDocument;

      try
      {
        xDocument = XDocument.Parse(xml);
      }
      catch (XmlException exc)
      {
        throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgennbz025",
          Draritix.Basics.StringifyFormat.FormatSafe(
            NotubizProvider.Translate(owner, executionOptions, "fenladex_nbz_unexpected_answer_par2", "Notubiz answered {0} in a shape the driver does not know: {1}"),
            path,
            exc.Message));
      }

      // The root element may have any name; only its direct "event" child is read, and the error
      // quotes at most the first 256 characters of the answer.
      var archive = xDocument.Root?.Element("event");

      if (archive == null)
      {
        throw new Draritix.Basics.DraritixSystemException(owner, executionOptions, "itgennbz025",
          Draritix.Basics.StringifyFormat.FormatSafe(
            NotubizProvider.Translate(owner, executionOptions, "fenladex_nbz_unexpected_answer_par2", "Notubiz answered {0} in a shape the driver does not know: {1}"),
            path,
            xml.Length > 256 ? xml.Substring(0, 256) : xml));
      }

      // Built before the agenda walk so each indexation finds its speaker with one lookup; a
      // speaker without a numeric id is left out, and a repeated id keeps the last element.
      var speakers = new Dictionary<long, XElement>();

      foreach (var player in archive.Element("speakers")?.Elements("speaker") ?? Enumerable.Empty<XElement>())
      {
        if (Int64At(player.Attribute("id")?.Value) is long id)
        {
          speakers[id] = player;
        }
      }

      var result = new List<SpeakerIndexation>();

      // Descendants also reaches agenda items nested inside other items; each item yields only the
      // speaker_index children of its own speaker_indexation element.
      foreach (var item in archive.Element("agenda")?.Descendants("agendaitem") ?? Enumerable.Empty<XElement>())
      {
        var agendaItemId = Int64At(item.Attribute("id")?.Value);

        foreach (var index in item.Element("speaker_indexation")?.Elements("speaker_index") ?? Enumerable.Empty<XElement>())
        {
          // An indexation without a numeric id is dropped, since Id is not nullable.
          if (Int64At(index.Attribute("id")?.Value) is not long indexationId)
          {
            continue;
          }

          var speakerId = Int64At(index.Attribute("speaker_id")?.Value);
          // A speaker id that is missing or not in the speaker list still yields a record; only
          // name, function and party are then null.
          var player = speakerId != null && speakers.TryGetValue(speakerId.Value, out var found) ? found : null;

          result.Add(new SpeakerIndexation(
            indexationId,
            agendaItemId,
            speakerId,
            TrimmedText(player?.Element("name")),
            TrimmedText(player?.Element("function")),
            TrimmedText(player?.Element("party")?.Element("name")),
            Int64At(index.Attribute("start_time")?.Value),
            TrimmedText(index.Element("url")),
            TrimmedText(index.Element("description"))));
        }
      }

      // The method is not an iterator, so every error above is thrown at the call and the whole
      // list is built before it returns.
      return result;
    }

    private static string TrimmedText(XElement element)
    {
      // Value joins the text of all descendants, so text in nested child elements is included;
      // blank text becomes null.
      var value = element?.Value?.Trim();

      return string.IsNullOrEmpty(value) ? null : value;
    }

    private static long? Int64At(string text)
    {
      // Parsing as decimal with Float accepts "12.7" and "1e3", and the cast cuts toward zero,
      // giving 12 and 1000; null or non-numeric text gives null.
      return decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number)
        ? (long?)number
        : null;
    }
  }
}
