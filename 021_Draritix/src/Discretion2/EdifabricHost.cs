/*
 * Holds string settings for an EDIFACT interchange: sender and recipient identities with
 * qualifiers, syntax identifier and version, control and application references, document type,
 * version and release, and preparation date and time. Each property is a plain get/set over one
 * private field, so values pass through unchanged, with no validation, trimming or format checks.
 * A few fields get default values from their initializers, and every other field stays null until
 * a caller assigns it. No property depends on another, so the order in which callers assign them
 * does not change the resulting state.
 */
namespace Discretion2
{
    using Draritix.Basics;
    using Draritix.Data.Providers.Edifact;
    using System.Data.Common;

    /// <summary>
    /// Because the type is internal, its public members are reachable only from inside its own
    /// assembly.
    /// </summary>
    internal class EdifabricHost
    {
        /// <summary>
        /// The empty constructor leaves all setup to the field initializers, which run before its
        /// body, so a new instance already carries the defaults set on the fields.
        /// </summary>
        public EdifabricHost()
        {
        }

        /// <summary>
        /// Starts as "UNOA". The setter stores null or an empty string just like any other value.
        /// </summary>
        public string SyntaxIdentifier
        {
            get
            {
                return this.syntaxIdentifier;
            }
            set
            {
                this.syntaxIdentifier = value;
            }
        }

        /// <summary>
        /// Starts as "3" and is kept as text, not a number, so "3" and "03" stay distinct values.
        /// </summary>
        public string SyntaxVersion
        {
            get
            {
                return this.syntaxVersion;
            }
            set
            {
                this.syntaxVersion = value;
            }
        }

        public string SenderIdentification
        {
            get
            {
                return this.senderIdentification;
            }
            set
            {
                this.senderIdentification = value;
            }
        }

        public string SenderQualifier
        {
            get
            {
                return this.senderQualifier;
            }
            set
            {
                this.senderQualifier = value;
            }
        }

        public string RecipientIdentification
        {
            get
            {
                return this.recipientIdentification;
            }
            set
            {
                this.recipientIdentification = value;
            }
        }

        /// <summary>
        /// Starts as "14". documentVersion also starts as "14", but the two fields are independent,
        /// so setting one leaves the other unchanged.
        /// </summary>
        public string RecipientQualifier
        {
            get
            {
                return this.recipientQualifier;
            }
            set
            {
                this.recipientQualifier = value;
            }
        }

        public string InterchangeControlReference
        {
            get
            {
                return this.interchangeControlReference;
            }
            set
            {
                this.interchangeControlReference = value;
            }
        }

        public string ApplicationReference
        {
            get
            {
                return this.applicationReference;
            }
            set
            {
                this.applicationReference = value;
            }
        }

        public string DocumentType
        {
            get
            {
                return this.documentType;
            }
            set
            {
                this.documentType = value;
            }
        }

        public string DocumentVersion
        {
            get
            {
                return this.documentVersion;
            }
            set
            {
                this.documentVersion = value;
            }
        }

        public string DocumentRelease
        {
            get
            {
                return this.documentRelease;
            }
            set
            {
                this.documentRelease = value;
            }
        }

        public string AssociationCode
        {
            get
            {
                return this.associationCode;
            }
            set
            {
                this.associationCode = value;
            }
        }

        /// <summary>
        /// Date and time are kept as text, so nothing here parses them or checks their range; any
        /// string a caller sets is stored as given.
        /// </summary>
        public string PreparationDate
        {
            get
            {
                return this.preparationDate;
            }
            set
            {
                this.preparationDate = value;
            }
        }

        public string PreparationTime
        {
            get
            {
                return this.preparationTime;
            }
            set
            {
                this.preparationTime = value;
            }
        }

        /// <summary>
        /// From here on the setters are internal while the getters stay public. The class itself is
        /// internal, so these setters can be reached from exactly the same code as the public
        /// setters above, and the difference restricts no caller.
        /// </summary>
        public string ControlAgency
        {
            get
            {
                return this.controlAgency;
            }
            internal set
            {
                this.controlAgency = value;
            }
        }

        public string InterchangeReference
        {
            get
            {
                return this.interchangeReference;
            }
            internal set
            {
                this.interchangeReference = value;
            }
        }

        public string MessageReference
        {
            get
            {
                return this.messageReference;
            }
            internal set
            {
                this.messageReference = value;
            }
        }

        public string MessageType
        {
            get
            {
                return this.messageType;
            }
            internal set
            {
                this.messageType = value;
            }
        }

        public string FileFormat
        {
            get
            {
                return this.fileFormat;
            }
            internal set
            {
                this.fileFormat = value;
            }
        }

        public string FileVersion
        {
            get
            {
                return this.fileVersion;
            }
            internal set
            {
                this.fileVersion = value;
            }
        }

        /// <summary>
        /// Defaults to "file.edifact", so a new instance has a non-null name even if no caller ever
        /// sets one.
        /// </summary>
        public string FileName
        {
            get
            {
                return this.fileName;
            }
            internal set
            {
                this.fileName = value;
            }
        }

        /// <summary>
        /// Only five backing fields have initializers: syntaxIdentifier, syntaxVersion,
        /// recipientQualifier, documentVersion and fileName. All the others default to null.
        /// </summary>
        private string syntaxIdentifier = "UNOA";

        private string syntaxVersion = "3";

        private string senderIdentification;

        private string senderQualifier;

        private string recipientIdentification;

        /// <summary>
        /// The default of "14" shown here is only a starting value, and callers may replace it
        /// through the public setter.
        /// </summary>
        private string recipientQualifier = "14";

        private string interchangeControlReference;

        private string applicationReference;

        private string documentType;

        private string documentVersion = "14";

        private string documentRelease;

        private string associationCode;

        private string preparationDate;

        private string preparationTime;

        private string controlAgency;

        private string interchangeReference;

        private string messageReference;

        private string messageType;

        private string fileFormat;

        private string fileVersion;

        /// <summary>
        /// This is the only default among the fields with internal setters. controlAgency,
        /// interchangeReference, messageReference, messageType, fileFormat and fileVersion start as
        /// null.
        /// </summary>
        private string fileName = "file.edifact";
    }
}
