/*
 * Turns a Notubiz XML event answer into a flat list of speaker indexations, one for each
 * speaker_index element under any agenda item. The text is checked, parsed and required to hold an
 * event element; each of these three failures raises the same system exception code and message
 * template with a different detail. Speakers are first collected by id from the speakers element.
 * Each indexation then looks up its speaker by speaker_id to supply name, function and party name
 * alongside its own start time, url and description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Draritix.Basics;

namespace Draritix.Data.Providers.Notubiz
{
    public static partial class NotubizLegacyXml
    {
        public static IEnumerable<SpeakerIndexation> ParseSpeakerIndexations(GlobalState owner, ExecutionOptions executionOptions, string path, string xml)
        {
            // Empty or whitespace-only text fails before any parsing, with a translated "an empty
            // answer" as the detail.
            if (string.IsNullOrWhiteSpace(xml))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgennbz025",
                    StringifyFormat.FormatSafe(NotubizProvider.T(owner, executionOptions, "fenladex_nbz_unexpected_answer_par2", "Notubiz answered {0} in a shape the driver does not know: {1}"), path, NotubizProvider.T(owner, executionOptions, "fenladex_nbz_empty_answer", "an empty answer")));
            }

            XDocument document;
            try
            {
                document = XDocument.Parse(xml);
            }
            catch (XmlException ex)
            {
                // Malformed XML is rethrown as the same system error, with the parser's message as
                // the detail.
                throw new DraritixSystemException(owner, executionOptions, "itgennbz025",
                    StringifyFormat.FormatSafe(NotubizProvider.T(owner, executionOptions, "fenladex_nbz_unexpected_answer_par2", "Notubiz answered {0} in a shape the driver does not know: {1}"), path, ex.Message));
            }

            var eventElement = document.Root?.Element("event");
            if (eventElement == null)
            {
                // The root must have an event child; otherwise the detail is the answer cut to 256
                // characters, so a 1000-character answer shows only its first 256.
                throw new DraritixSystemException(owner, executionOptions, "itgennbz025",
                    StringifyFormat.FormatSafe(NotubizProvider.T(owner, executionOptions, "fenladex_nbz_unexpected_answer_par2", "Notubiz answered {0} in a shape the driver does not know: {1}"), path, (xml.Length > 256 ? xml.Substring(0, 256) : xml)));
            }

            // Notubiz laat de namen van de sprekers alleen op het `speakers`-element zien; de indexaties
            // op de agendapunten alleen de `speaker_id`. De sprekers dus eerst bijeenrapen.
            var speakersById = new Dictionary<long, XElement>();
            var speakerIdValue = 0L;
            foreach (var speaker in eventElement.Element("speakers")?.Elements("speaker") ?? Enumerable.Empty<XElement>())
            {
                var speakerId = ToInt64(speaker.Attribute("id")?.Value);
                if (speakerId != null)
                {
                    speakerIdValue = speakerId.Value;
                    // A later speaker with the same id replaces an earlier one, and speakers whose
                    // id does not convert are left out of the lookup.
                    speakersById[speakerIdValue] = speaker;
                }
            }

            var result = new List<SpeakerIndexation>();
            // Descendants also picks up agenda items nested at any depth, and an item id that does
            // not convert is passed on as null.
            foreach (var agendaItem in eventElement.Element("agenda")?.Descendants("agendaitem") ?? Enumerable.Empty<XElement>())
            {
                var agendaItemId = ToInt64(agendaItem.Attribute("id")?.Value);

                foreach (var speakerIndex in agendaItem.Element("speaker_indexation")?.Elements("speaker_index") ?? Enumerable.Empty<XElement>())
                {
                    var indexationIdValue = ToInt64(speakerIndex.Attribute("id")?.Value);
                    if (indexationIdValue == null)
                    {
                        // Indexations without a usable id are dropped, while every other one is
                        // added even when its speaker cannot be found.
                        continue;
                    }

                    var speakerId = ToInt64(speakerIndex.Attribute("speaker_id")?.Value);
                    // A missing or unknown speaker_id leaves speaker null, so name, function and
                    // party are built from null.
                    XElement speaker = speakerId != null && speakersById.TryGetValue(speakerId.Value, out var found) ? found : null;

                    XElement partyName = speaker?.Element("party")?.Element("name");

                    result.Add(new SpeakerIndexation(
                        indexationIdValue.Value,
                        agendaItemId,
                        speakerId,
                        ToText(speaker?.Element("name")),
                        ToText(speaker?.Element("function")),
                        ToText(partyName),
                        ToText(speakerIndex.Attribute("start_time")?.Value),
                        ToText(speakerIndex.Element("url")),
                        ToText(speakerIndex.Element("description"))
                        ));
                }
            }

            // The list is built eagerly, so all errors surface at call time; it is empty when
            // there is no agenda or no indexation.
            return result;
        }
    }
}
