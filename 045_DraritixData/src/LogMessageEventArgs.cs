using System;

using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Event argument containing all message details for the adapter log event.
    /// </summary>
    public class LogMessageEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the message text.
        /// </summary>
        /// <value>
        /// <para>
        /// The message text in the current <see cref="System.Globalization.CultureInfo" />.
        /// </para>
        /// </value>
        public string MessageText { get; set; }

        /// <summary>
        /// Gets or sets the kind of database object the code refers to.
        /// </summary>
        /// <value>
        /// <para>
        /// This could be a database, data set, table, function, procedure, selection, update etc.
        /// </para>
        /// </value>
        public string KindRequest { get; set; }

        /// <summary>
        /// Gets or sets the natural key of the database, data container or other object from which this message originates.
        /// </summary>
        /// <value>
        /// <para>
        /// The natural key is generally present if the message objects <see cref="KindRequest"/> is a database or data set.
        /// For a table the alias name is used only.
        /// </para>
        /// </value>
        public string NaturalKey { get; set; }

        /// <summary>
        /// Gets or sets the type of message.
        /// </summary>
        /// <value>
        /// <para>
        /// Type is used to set the visual appearance of the message.
        /// </para>
        /// </value>
        public MessageType Type { get; set; }

        /// <summary>
        /// Gets or sets the translated message type.
        /// </summary>
        /// <value>
        /// The translated message type.
        /// </value>
        public string TypeI18n { get; set; }

        /// <summary>
        /// Gets or sets the code of the message. This code might be used to retrieve additional information.
        /// </summary>
        /// <value>
        /// <para>
        /// A code of the message for referral purposes, making it possible to retrieve additional documentation.
        /// </para>
        /// </value>
        public string Code { get; set; }

        /// <summary>
        /// Gets the database.
        /// </summary>
        /// <value>
        /// The database.
        /// </value>
        public GlobalState Owner { get;  private set; }

        /// <summary>
        /// Gets the execution options.
        /// </summary>
        /// <value>The execution options.</value>
        public ExecutionOptions ExecutionOptions { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LogMessageEventArgs"/> class.
        /// </summary>
        /// <param name="owner">The database.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="code">The code used to identify the message, e.g. in external documentation.</param>
        /// <param name="type">The message type.</param>
        /// <param name="messageText">Natural language message.</param>
        /// <param name="kindRequest">Kind of request.</param>
        /// <param name="naturalKey">Natural key related to the message.</param>
        public LogMessageEventArgs(
            GlobalState owner, ExecutionOptions executionOptions,
            string code, MessageType type, string messageText, string kindRequest = null, string naturalKey = null)
        {
            // Owner and ExecutionOptions are only set here and are private to change later, unlike
            // the message fields.
            Owner = owner;
            ExecutionOptions = executionOptions;

            Code = code;
            Type = type;
            MessageText = messageText;
            KindRequest = kindRequest;
            NaturalKey = naturalKey;

            // This is computed once at construction time, so changing Type later leaves TypeI18n
            // holding the old translation.
            TypeI18n = GetTypeI18n(owner, executionOptions, type);
        }

        /// <summary>
        /// Each known message type maps to a fixed translation key.
        /// </summary>
        private string GetTypeI18n(GlobalState owner, ExecutionOptions executionOptions, MessageType type)
        {
            switch (type)
            {
                case MessageType.Information:

                    return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_information");

                case MessageType.Exclamation:

                    return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_exclamation");

                case MessageType.Security:

                    return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_security");

                case MessageType.Warning:

                    return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_warning");

                case MessageType.Error:

                    return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_error");

                case MessageType.Question:

                    return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_question");

                default:

                    // Types without a translation key fall back to the enum name, which keeps
                    // TypeI18n non-null for unknown values.
                    return $"{type}";
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The capacity of 16 plus the message length is an estimate only, and the builder
            // still grows when the code, kind or key make the text longer.
            var sb = new System.Text.StringBuilder(
                16 + (MessageText == null ? 0 : MessageText.Length)
            );

            // This writes the enum name, not TypeI18n, so the text is the same in every culture.
            sb.Append(Type);

            sb.AppendSeparated(Code, " ");

            if (!String.IsNullOrEmpty(MessageText))
            {
                // The colon goes right after the code and the separated append puts the space
                // after it, for example "Error E1: text".
                sb.Append(":");

                sb.AppendSeparated(MessageText, " ");
            }

            // Empty or null parts are left out entirely, so no double spaces or empty brackets
            // appear.
            if (!String.IsNullOrEmpty(KindRequest))
            {
                sb.Append(" ");
                sb.Append(KindRequest);
            }

            if (!String.IsNullOrEmpty(NaturalKey))
            {
                sb.Append(" (");
                sb.Append(NaturalKey);
                sb.Append(")");
            }

            return sb.ToString();
        }
    }
}
