/*
 * Holds the message codes as public string constants whose values equal their own identifiers, so
 * callers can name a code in source and still pass the exact text that is logged or looked up.
 * Because the members are const, their values are copied into every calling assembly at compile
 * time. A changed value only takes effect in those callers after they are rebuilt. The 38 codes
 * fall into five prefix groups, each numbered with three digits from 001.
 */
using System;

namespace Draritix.AdoNet.Messages
{
    /// <summary>
    ///    List of all message codes which can be raised.
    /// </summary>
    public class MessageCodes
    {
        /// <summary>
        /// Start of the itgenicn group, which runs from 001 to 008.
        /// </summary>
        public const String itgenicn001 = "itgenicn001";

        public const String itgenicn002 = "itgenicn002";

        public const String itgenicn003 = "itgenicn003";

        public const String itgenicn004 = "itgenicn004";

        public const String itgenicn005 = "itgenicn005";

        public const String itgenicn006 = "itgenicn006";

        public const String itgenicn007 = "itgenicn007";

        public const String itgenicn008 = "itgenicn008";

        /// <summary>
        /// Start of the itgenadr group, the largest, which runs from 001 to 021.
        /// </summary>
        public const String itgenadr001 = "itgenadr001";

        public const String itgenadr002 = "itgenadr002";

        public const String itgenadr003 = "itgenadr003";

        public const String itgenadr004 = "itgenadr004";

        public const String itgenadr005 = "itgenadr005";

        public const String itgenadr006 = "itgenadr006";

        public const String itgenadr007 = "itgenadr007";

        public const String itgenadr008 = "itgenadr008";

        public const String itgenadr009 = "itgenadr009";

        public const String itgenadr010 = "itgenadr010";

        public const String itgenadr011 = "itgenadr011";

        public const String itgenadr012 = "itgenadr012";

        public const String itgenadr013 = "itgenadr013";

        public const String itgenadr014 = "itgenadr014";

        public const String itgenadr015 = "itgenadr015";

        public const String itgenadr016 = "itgenadr016";

        public const String itgenadr017 = "itgenadr017";

        public const String itgenadr018 = "itgenadr018";

        public const String itgenadr019 = "itgenadr019";

        public const String itgenadr020 = "itgenadr020";

        public const String itgenadr021 = "itgenadr021";

        /// <summary>
        /// Start of the itgencsr group, which runs from 001 to 006.
        /// </summary>
        public const String itgencsr001 = "itgencsr001";

        public const String itgencsr002 = "itgencsr002";

        public const String itgencsr003 = "itgencsr003";

        public const String itgencsr004 = "itgencsr004";

        public const String itgencsr005 = "itgencsr005";

        public const String itgencsr006 = "itgencsr006";

        /// <summary>
        /// The only code in the itgenicd group.
        /// </summary>
        public const String itgenicd001 = "itgenicd001";

        /// <summary>
        /// The itgenabe group holds 001 and 002.
        /// </summary>
        public const String itgenabe001 = "itgenabe001";

        public const String itgenabe002 = "itgenabe002";
    }
}
