/*
 * Describes an outgoing message as nested plain objects: a RootObject with roomId or channel, text
 * and display settings holds Attachment entries, which in turn hold Field entries. None of the
 * classes has behavior, and each list stays null until assigned.
 */
using System;
using System.Collections.Generic;

namespace Draritix.Deploy.Rocketchat.Models.PostMessageRequest
{
    public class Field
    {
        /// <summary>
        /// The @ prefix escapes the C# keyword so the property is named short exactly.
        /// </summary>
        public bool @short { get; set; }
        public string title { get; set; }
        public string value { get; set; }
    }

    public class Attachment
    {
        public string color { get; set; }
        public string text { get; set; }
        /// <summary>
        /// As a non-nullable DateTime, ts holds DateTime.MinValue unless set.
        /// </summary>
        public DateTime ts { get; set; }
        public string thumb_url { get; set; }
        public string message_link { get; set; }
        public bool collapsed { get; set; }
        public string author_name { get; set; }
        public string author_link { get; set; }
        public string author_icon { get; set; }
        public string title { get; set; }
        public string title_link { get; set; }
        public string title_link_download { get; set; }
        public string image_url { get; set; }
        public string audio_url { get; set; }
        public string video_url { get; set; }
        public List<Field> fields { get; set; }
    }

    public class RootObject   
    {
        public string roomId { get; set; }
        public string channel { get; set; }
        public string text { get; set; }
        public string alias { get; set; }
        public string emoji { get; set; }
        public string avatar { get; set; }
        public List<Attachment> attachments { get; set; }
    }
}
