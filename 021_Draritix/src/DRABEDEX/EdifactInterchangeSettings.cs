/*
 * Holds the string values of an EDIFACT interchange as a mutable settings object with no behavior
 * of its own. Each private field backs one property that reads or writes it directly, with no
 * validation or change notification. Defaults come from field initializers, several computed
 * through MON.J and IZN.I each time an instance is created. Six fields have no initializer and
 * start as null. Callers only need to assign a value before reading it when the default is not
 * wanted.
 */
using System.Diagnostics;

namespace DRABEDEX
{
    internal class EdifactInterchangeSettings
    {
        /// <summary>
        /// DebuggerBrowsable Never hides this backing field from debugger variable windows, so only
        /// the matching property appears there; every field below repeats the attribute. This field
        /// and the five after it have no initializer, so they stay null until assigned through
        /// their internal setters.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string testIndicator;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string interchangeAgreementIdentifier;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string acknowledgementRequest;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string processingPriorityCode;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string applicationReference;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string interchangeControlReference;

        /// <summary>
        /// The S001 fields take their defaults from MON.J and IZN.I at construction. Nothing in
        /// this class recomputes them, so a later assignment replaces the default for the life of
        /// the instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string s001SyntaxIdentifier = MON.J(3006720);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string s001SyntaxVersionNumber = MON.J(202745);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string s001ServiceCodeListDirectoryVersionNumber = IZN.I;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string s001CharacterEncoding = IZN.I;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string s002InterchangeSenderIdentification = IZN.I;

        /// <summary>
        /// This qualifier and s003IdentificationCodeQualifier are both initialised from the same
        /// call, MON.J(163511), and can then be changed independently.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string s002IdentificationCodeQualifier = MON.J(163511);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string s002InterchangeSenderInternalIdentification = IZN.I;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string s002InterchangeSenderInternalSubIdentification = IZN.I;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string s003InterchangeRecipientIdentification = IZN.I;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string s003IdentificationCodeQualifier = MON.J(163511);

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string s003InterchangeRecipientInternalIdentification = IZN.I;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string s003InterchangeRecipientInternalSubIdentification = IZN.I;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string s005RecipientReferencePassword = IZN.I;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string s005RecipientReferencePasswordQualifier = IZN.I;

        /// <summary>
        /// outputFileName also gets a MON.J default, and, like the six header fields without
        /// initializers, it can only be changed through an internal setter.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string outputFileName = MON.J(3006729);

        /// <summary>
        /// The constructor body is empty, and field initializers run before it, so a fresh instance
        /// already carries every default listed above.
        /// </summary>
        public EdifactInterchangeSettings()
        {
        }

        /// <summary>
        /// The S001 to S005 setters are public and store the value exactly as given, including
        /// null, so any check on these values has to happen where they are read.
        /// </summary>
        public string S001SyntaxIdentifier
        {
            get => s001SyntaxIdentifier;
            set => s001SyntaxIdentifier = value;
        }

        public string S001SyntaxVersionNumber
        {
            get => s001SyntaxVersionNumber;
            set => s001SyntaxVersionNumber = value;
        }

        public string S001ServiceCodeListDirectoryVersionNumber
        {
            get => s001ServiceCodeListDirectoryVersionNumber;
            set => s001ServiceCodeListDirectoryVersionNumber = value;
        }

        public string S001CharacterEncoding
        {
            get => s001CharacterEncoding;
            set => s001CharacterEncoding = value;
        }

        public string S002InterchangeSenderIdentification
        {
            get => s002InterchangeSenderIdentification;
            set => s002InterchangeSenderIdentification = value;
        }

        public string S002IdentificationCodeQualifier
        {
            get => s002IdentificationCodeQualifier;
            set => s002IdentificationCodeQualifier = value;
        }

        public string S002InterchangeSenderInternalIdentification
        {
            get => s002InterchangeSenderInternalIdentification;
            set => s002InterchangeSenderInternalIdentification = value;
        }

        public string S002InterchangeSenderInternalSubIdentification
        {
            get => s002InterchangeSenderInternalSubIdentification;
            set => s002InterchangeSenderInternalSubIdentification = value;
        }

        public string S003InterchangeRecipientIdentification
        {
            get => s003InterchangeRecipientIdentification;
            set => s003InterchangeRecipientIdentification = value;
        }

        public string S003IdentificationCodeQualifier
        {
            get => s003IdentificationCodeQualifier;
            set => s003IdentificationCodeQualifier = value;
        }

        public string S003InterchangeRecipientInternalIdentification
        {
            get => s003InterchangeRecipientInternalIdentification;
            set => s003InterchangeRecipientInternalIdentification = value;
        }

        public string S003InterchangeRecipientInternalSubIdentification
        {
            get => s003InterchangeRecipientInternalSubIdentification;
            set => s003InterchangeRecipientInternalSubIdentification = value;
        }

        public string S005RecipientReferencePassword
        {
            get => s005RecipientReferencePassword;
            set => s005RecipientReferencePassword = value;
        }

        public string S005RecipientReferencePasswordQualifier
        {
            get => s005RecipientReferencePasswordQualifier;
            set => s005RecipientReferencePasswordQualifier = value;
        }

        /// <summary>
        /// TestIndicator and the properties after it have a public getter but an internal setter.
        /// Because the class itself is internal, code in this assembly can reach both kinds of
        /// setter.
        /// </summary>
        public string TestIndicator
        {
            get => testIndicator;
            internal set => testIndicator = value;
        }

        public string InterchangeAgreementIdentifier
        {
            get => interchangeAgreementIdentifier;
            internal set => interchangeAgreementIdentifier = value;
        }

        public string AcknowledgementRequest
        {
            get => acknowledgementRequest;
            internal set => acknowledgementRequest = value;
        }

        public string ProcessingPriorityCode
        {
            get => processingPriorityCode;
            internal set => processingPriorityCode = value;
        }

        public string ApplicationReference
        {
            get => applicationReference;
            internal set => applicationReference = value;
        }

        public string InterchangeControlReference
        {
            get => interchangeControlReference;
            internal set => interchangeControlReference = value;
        }

        /// <summary>
        /// OutputFileName returns its MON.J default until code in this assembly assigns another
        /// name through the internal setter.
        /// </summary>
        public string OutputFileName
        {
            get => outputFileName;
            internal set => outputFileName = value;
        }
    }
}
