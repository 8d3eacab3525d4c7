using System;
using System.Collections.Generic;

namespace Draritix.Basics
{
    /// <summary>
    /// A known topic of questions, recognized by forum tags and words.
    /// </summary>
    public sealed class KnownTopic
    {
        private readonly String _code;
        private readonly String _labelResourceCode;
        private readonly IReadOnlyList<String> _forumTags;
        private readonly IReadOnlyList<String> _words;

        /// <summary>
        /// Initializes a new known topic.
        /// </summary>
        /// <param name="code">Code of the topic.</param>
        /// <param name="labelResourceCode">Resource code of the label.</param>
        /// <param name="forumTags">Forum tags of the topic.</param>
        /// <param name="words">Words indicating the topic.</param>
        public KnownTopic(String code, String labelResourceCode, IReadOnlyList<String> forumTags, IReadOnlyList<String> words)
        {
            // Lists are stored as given, without copying, so the caller must not change them
            // afterwards.
            _code = code;
            _labelResourceCode = labelResourceCode;
            _forumTags = forumTags;
            _words = words;
        }

        /// <summary>
        /// Code of the topic.
        /// </summary>
        public String Code => _code;

        /// <summary>
        /// Resource code of the label.
        /// </summary>
        public String LabelResourceCode => _labelResourceCode;

        /// <summary>
        /// Forum tags of the topic.
        /// </summary>
        public IReadOnlyList<String> ForumTags => _forumTags;

        /// <summary>
        /// Words indicating the topic.
        /// </summary>
        public IReadOnlyList<String> Words => _words;
    }
}
