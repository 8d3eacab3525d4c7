/*
 * EmailMessage is a mutable holder for one e-mail: its addresses, subject and bodies, SMTP
 * connection settings, binary parts such as attachment, image and signature, and its delivery
 * state. The constructor takes 35 arguments and passes each one, unchanged and unvalidated,
 * through its property setter. It also draws a process-wide numeric id from a static counter.
 * Archive, error, comment, keyword, sent and schedule state is never set by the constructor; it
 * starts at false or null and changes only through the setters.
 */
using Draritix.Data;
using System;
using System.Text;

namespace Discretion
{
    /// <summary>
    /// Holds an e-mail message to be sent through the SMTP protocol.
    /// </summary>
    internal class EmailMessage
    {
        /// <summary>
        /// Counter shared by every instance and starting at 0, so the first message built gets id
        /// 1, the second 2, and so on.
        /// </summary>
        private static long lastId;
        /// <summary>
        /// Written only in the constructor; Id exposes no setter, so the value stays fixed for the
        /// object's lifetime.
        /// </summary>
        private readonly long id;
        private string category;
        private string charset;
        private string encoding;
        private string sender;
        private string fromAddress;
        private string fromName;
        private string replyTo;
        private string subject;
        private string tag;
        private string footer;
        private string[] toAddresses;
        private string[] ccAddresses;
        private string[] bccAddresses;
        private string[] headers;
        private string bodyText;
        private string bodyHtml;
        private string smtpHost;
        /// <summary>
        /// Nullable value fields can hold null rather than being forced to 0 or false, so a port of
        /// null stays distinct from a port of 0.
        /// </summary>
        private int? smtpPort;
        private string smtpUserName;
        private string smtpPassword;
        private bool? enableSsl;
        private bool? useDefaultCredentials;
        private int? timeoutSeconds;
        private int? maxRetries;
        /// <summary>
        /// Byte arrays are kept as the references handed in, not copies.
        /// </summary>
        private byte[] attachment;
        private string contentId;
        private string contentLocation;
        private byte[] image;
        private string language;
        private string contentType;
        private byte[] signature;
        private string priority;
        private string messageId;
        private bool isHtml;
        private string organization;
        /// <summary>
        /// This field and those below it are not constructor parameters, so a new message starts
        /// with IsArchived and IsSent false and the remaining ones null.
        /// </summary>
        private bool isArchived;
        private Exception lastError;
        private string comments;
        private string keywords;
        private bool isSent;
        private System.DateTime? sentAt;
        private System.DateTime? scheduledAt;

        /// <summary>
        /// Initializes a new instance of the EmailMessage class.
        /// </summary>
        public EmailMessage(
            string fromEmailAddress, string fromName, string replyTo, string subject, string[] toEmailAddresses, string[] ccEmailAddresses, string[] bccEmailAddresses, string[] headers,
            string bodyText, string bodyHtml, string smtpHostAddress, int? smtpPort, string smtpUserName, string smtpPassword, bool? enableSsl, bool? useDefaultCredentials, int? timeoutSeconds, int? maxRetries,
            byte[] attachment, string contentId, string contentLocation, byte[] image, string language, string contentType,
            byte[] signature, string priority, string messageId, bool isHtml, string organization, string charset, string encoding, string sender, string category, string tag, string footer)
        {
            // Interlocked.Increment performs the read-add-write atomically and returns the new
            // value, so two threads constructing at the same moment get 1 and 2 rather than both
            // reading 0 and getting 1.
            id = System.Threading.Interlocked.Increment(ref lastId);
            // Every argument is stored as given; null strings or arrays are accepted and no
            // address or setting is checked.
            this.FromAddress = fromEmailAddress;
            this.FromName = fromName;
            this.ReplyTo = replyTo;
            this.Subject = subject;
            this.ToAddresses = toEmailAddresses;
            this.CcAddresses = ccEmailAddresses;
            this.BccAddresses = bccEmailAddresses;
            this.Headers = headers;
            this.BodyText = bodyText;
            this.BodyHtml = bodyHtml;
            this.SmtpHost = smtpHostAddress;
            this.SmtpPort = smtpPort;
            this.SmtpUserName = smtpUserName;
            this.SmtpPassword = smtpPassword;
            this.EnableSsl = enableSsl;
            this.UseDefaultCredentials = useDefaultCredentials;
            this.TimeoutSeconds = timeoutSeconds;
            this.MaxRetries = maxRetries;
            this.Attachment = attachment;
            this.ContentId = contentId;
            this.ContentLocation = contentLocation;
            this.Image = image;
            this.Language = language;
            this.ContentType = contentType;
            this.Signature = signature;
            this.Priority = priority;
            // The caller's string message id is stored unchanged and is unrelated to the numeric
            // Id drawn above.
            MessageId = messageId;
            // IsHtml is stored independently of BodyText and BodyHtml; nothing here reconciles the
            // flag with which body is filled.
            this.IsHtml = isHtml;
            this.Organization = organization;
            this.Charset = charset;
            this.Encoding = encoding;
            this.Sender = sender;
            this.Category = category;
            this.Tag = tag;
            this.Footer = footer;
        }
        /// <summary>
        /// Read-only view of the counter value assigned at construction.
        /// </summary>
        public long Id {get {return id; }}
        public string Category {get {return category; } set {category=value;}}
        public string Charset {get {return charset; } set {charset=value;}}
        public string Encoding {get {return encoding; } set {encoding=value;}}
        public string Sender {get {return sender; } set {sender=value;}}
        public string FromAddress {get {return fromAddress; } set {fromAddress=value;}}
        public string FromName {get {return fromName; } set {fromName=value;}}
        public string ReplyTo {get {return replyTo; } set {replyTo=value;}}
        public string Subject {get {return subject; } set {subject=value;}}
        public string Tag {get {return tag; } set {tag=value;}}
        public string Footer {get {return footer; } set {footer=value;}}
        /// <summary>
        /// Array getters and setters pass the same array reference in and out, so a caller that
        /// changes elements of a returned array changes this message too.
        /// </summary>
        public string[] ToAddresses {get {return toAddresses; } set {toAddresses=value;}}
        public string[] CcAddresses {get {return ccAddresses; } set {ccAddresses=value;}}
        public string[] BccAddresses {get {return bccAddresses; } set {bccAddresses=value;}}
        public string[] Headers {get {return headers; } set {headers=value;}}
        public string BodyText {get {return bodyText; } set {bodyText=value;}}
        public string BodyHtml {get {return bodyHtml; } set {bodyHtml=value;}}
        public string SmtpHost {get {return smtpHost; } set {smtpHost=value;}}
        public int? SmtpPort {get {return smtpPort; } set {smtpPort=value;}}
        public string SmtpUserName {get {return smtpUserName; } set {smtpUserName=value;}}
        public string SmtpPassword {get {return smtpPassword; } set {smtpPassword=value;}}
        public bool? EnableSsl {get {return enableSsl; } set {enableSsl=value;}}
        public bool? UseDefaultCredentials {get {return useDefaultCredentials; } set {useDefaultCredentials=value;}}
        public int? TimeoutSeconds {get {return timeoutSeconds; } set {timeoutSeconds=value;}}
        public int? MaxRetries {get {return maxRetries; } set {maxRetries=value;}}
        public byte[] Attachment {get {return attachment; } set {attachment=value;}}
        public string ContentId {get {return contentId; } set {contentId=value;}}
        public string ContentLocation {get {return contentLocation; } set {contentLocation=value;}}
        public byte[] Image {get {return image; } set {image=value;}}
        public string Language {get {return language; } set {language=value;}}
        public string ContentType {get {return contentType; } set {contentType=value;}}
        public byte[] Signature {get {return signature; } set {signature=value;}}
        public string Priority {get {return priority; } set {priority=value;}}
        public string MessageId {get {return messageId; } set {messageId=value;}}
        public bool IsHtml {get {return isHtml; } set {isHtml=value;}}
        public string Organization {get {return organization; } set {organization=value;}}
        /// <summary>
        /// Not set by the constructor; defaults to false until a caller assigns it.
        /// </summary>
        public bool IsArchived {get {return isArchived; } set {isArchived=value;}}
        /// <summary>
        /// Holds an Exception object, null until a caller records one.
        /// </summary>
        public Exception LastError {get {return lastError; } set {lastError=value;}}
        public string Comments {get {return comments; } set {comments=value;}}
        public string Keywords {get {return keywords; } set {keywords=value;}}
        /// <summary>
        /// IsSent and SentAt are separate fields; setting IsSent to true leaves SentAt null unless
        /// it is assigned as well.
        /// </summary>
        public bool IsSent {get {return isSent; } set {isSent=value;}}
        public System.DateTime? SentAt {get {return sentAt; } set {sentAt=value;}}
        /// <summary>
        /// Not set by the constructor; null until a caller assigns a time.
        /// </summary>
        public System.DateTime? ScheduledAt {get {return scheduledAt; } set {scheduledAt=value;}}
    }
}
