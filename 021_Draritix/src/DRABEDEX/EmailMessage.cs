/*
 * Holds every input needed to send one e-mail (sender and reply-to, recipient lists, raw headers,
 * subject and body, SMTP connection settings, up to three attachments, encoding names and a caller
 * reference) together with fields for the result of the attempt. The constructor copies each
 * argument into a public settable property and stamps the object with a process-wide sequential
 * id. The result fields are not constructor inputs, so they keep their default values until other
 * code assigns them.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace DRABEDEX
{
    /// <summary>
    /// Represents an e-mail.
    /// </summary>
    [SuppressMessage(
        "Style",
        "IDE1006:Naming Styles",
        Justification = "OData name.")]
    internal class EmailMessage
    {
        /// <summary>
        /// Set only in the constructor and readonly afterwards, so Id stays stable even though
        /// every other property can be reassigned.
        /// </summary>
        private readonly long id;
        /// <summary>
        /// Shared by all instances and starting at zero, so the first message created in the
        /// process gets id 1, the next 2, and so on.
        /// </summary>
        private static long lastId;

        /// <summary>
        /// Parameter names match the property names exactly, which is why each assignment below
        /// needs the this qualifier; without it each parameter would be assigned to itself and the
        /// property would stay unset. Arrays are stored by reference, so later changes to a
        /// caller's array show through these properties.
        /// </summary>
        public EmailMessage(
            string FromEmailAddress,
            string FromName,

            string ReplyToEmailAddress,
            string ReplyToName,

            string[] ToEmailAddresses,
            string[] CcEmailAddresses,
            string[] BccEmailAddresses,

            string[] Headers,

            string Subject,
            string Body,

            string SmtpHostAddress,
            int? SmtpHostPortNumber,
            string SmtpUserName,
            string SmtpPassword,
            bool? SmtpEnableSsl,

            bool? IsBodyHtml,
            int? MinimumDeliverDurationMsec,
            int? Priority,

            byte[] Attachment1Contents,
            string Attachment1Name,
            string Attachment1MimeType,
            byte[] Attachment2Contents,
            string Attachment2Name,
            string Attachment2MimeType,
            byte[] Attachment3Contents,
            string Attachment3Name,
            string Attachment3MimeType,
            bool FailOnError,

            string OrigSystemReference,

            string SubjectEncoding,
            string BodyEncoding,
            string HeadersEncoding,
            string MailAddressEncoding,
            string DispositionNotificationToEmailAddress,
            string ReturnReceiptToEmailAddress)
        {
            // Interlocked.Increment makes the read, add and write one atomic step, so two messages
            // built on different threads at the same moment still get distinct ids.
            id = System.Threading.Interlocked.Increment(ref lastId);

            this.FromEmailAddress = FromEmailAddress;
            this.FromName = FromName;
            this.ReplyToEmailAddress = ReplyToEmailAddress;
            this.ReplyToName = ReplyToName;

            this.ToEmailAddresses = ToEmailAddresses;
            this.CcEmailAddresses = CcEmailAddresses;
            this.BccEmailAddresses = BccEmailAddresses;

            this.Headers = Headers;
            this.Subject = Subject;
            this.Body = Body;
            this.SmtpHostAddress = SmtpHostAddress;
            this.SmtpHostPortNumber = SmtpHostPortNumber;
            this.SmtpUserName = SmtpUserName;
            this.SmtpPassword = SmtpPassword;
            this.SmtpEnableSsl = SmtpEnableSsl;
            this.IsBodyHtml = IsBodyHtml;
            this.MinimumDeliverDurationMsec = MinimumDeliverDurationMsec;
            this.Priority = Priority;
            this.Attachment1Contents = Attachment1Contents;
            this.Attachment1Name = Attachment1Name;
            this.Attachment1MimeType = Attachment1MimeType;
            this.Attachment2Contents = Attachment2Contents;
            this.Attachment2Name = Attachment2Name;
            this.Attachment2MimeType = Attachment2MimeType;
            this.Attachment3Contents = Attachment3Contents;
            this.Attachment3Name = Attachment3Name;
            this.Attachment3MimeType = Attachment3MimeType;
            this.FailOnError = FailOnError;

            this.OrigSystemReference = OrigSystemReference;

            this.SubjectEncoding = SubjectEncoding;
            this.BodyEncoding = BodyEncoding;
            this.HeadersEncoding = HeadersEncoding;
            this.MailAddressEncoding = MailAddressEncoding;
            this.DispositionNotificationToEmailAddress = DispositionNotificationToEmailAddress;
            this.ReturnReceiptToEmailAddress = ReturnReceiptToEmailAddress;
        }

        public long Id => id;

        public string MailAddressEncoding { get; set; }

        public string SubjectEncoding { get; set; }

        public string BodyEncoding { get; set; }

        public string HeadersEncoding { get; set; }

        public string FromEmailAddress { get; set; }

        public string FromName { get; set; }

        public string ReplyToEmailAddress { get; set; }

        public string ReplyToName { get; set; }

        public string DispositionNotificationToEmailAddress { get; set; }

        public string ReturnReceiptToEmailAddress { get; set; }

        public string[] ToEmailAddresses { get; set; }

        public string[] CcEmailAddresses { get; set; }

        public string[] BccEmailAddresses { get; set; }

        public string[] Headers { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }

        public string SmtpHostAddress { get; set; }

        /// <summary>
        /// These options are nullable so that "not given" can be told apart from a real value such
        /// as port 0 or SSL set to false.
        /// </summary>
        public int? SmtpHostPortNumber { get; set; }

        public string SmtpUserName { get; set; }

        public string SmtpPassword { get; set; }

        public bool? SmtpEnableSsl { get; set; }

        public bool? IsBodyHtml { get; set; }

        public int? MinimumDeliverDurationMsec { get; set; }

        public int? Priority { get; set; }

        public byte[] Attachment1Contents { get; set; }

        public string Attachment1Name { get; set; }

        public string Attachment1MimeType { get; set; }

        public byte[] Attachment2Contents { get; set; }

        public string Attachment2Name { get; set; }

        public string Attachment2MimeType { get; set; }

        public byte[] Attachment3Contents { get; set; }

        public string Attachment3Name { get; set; }

        public string Attachment3MimeType { get; set; }

        /// <summary>
        /// A plain bool, unlike the nullable options above, so the caller of the constructor must
        /// always choose a value.
        /// </summary>
        public bool FailOnError { get; set; }

        public string OrigSystemReference { get; set; }

        /// <summary>
        /// Not set by the constructor, so it reads false until an outcome is recorded; a message
        /// that was never attempted also reads false here.
        /// </summary>
        public bool Successful { get; set; }

        public Exception Exception { get; set; }

        public bool CanRetry { get; set; }

        /// <summary>
        /// Null means the time has not been recorded yet. With both times set, DateEndedUtc minus
        /// DateStartedUtc gives the attempt's duration; for example, 12:00:00 to 12:00:02 is two
        /// seconds.
        /// </summary>
        public DateTime? DateStartedUtc { get; set; }

        public DateTime? DateEndedUtc { get; set; }
    }
}
