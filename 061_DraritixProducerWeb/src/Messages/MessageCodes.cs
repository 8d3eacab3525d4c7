/*
 * Adds the web layer's message codes to those it inherits from the data layer, so one class
 * exposes both sets. Each constant's value is the same text as its name, so callers refer to a
 * code by identifier and a typo in the identifier fails at compile time. Because they are const,
 * the values are copied into calling assemblies when those compile, so changing one means
 * rebuilding those callers.
 */
using Draritix.Producer.Data.Messages;

namespace Draritix.Producer.Web.Messages
{
    /// <summary>
    /// The base class is written with its full namespace because the plain name MessageCodes,
    /// inside this namespace, would resolve to this class itself. A constant declared here with the
    /// same name as one in the base would hide it, with a compiler warning unless marked new.
    /// </summary>
    public class MessageCodes : Draritix.Producer.Data.Messages.MessageCodes
    {

        /// <summary>
        /// The only code here with the dalpre prefix; every other constant starts with itgen.
        /// </summary>
        public const string dalpre159 = "dalpre159";
        public const string itgenaae001 = "itgenaae001";
        /// <summary>
        /// The acr series runs without gaps from 001 to 037. Constants are listed in alphabetical
        /// order of name, though the compiler does not depend on that order.
        /// </summary>
        public const string itgenacr001 = "itgenacr001";
        public const string itgenacr002 = "itgenacr002";
        public const string itgenacr003 = "itgenacr003";
        public const string itgenacr004 = "itgenacr004";
        public const string itgenacr005 = "itgenacr005";
        public const string itgenacr006 = "itgenacr006";
        public const string itgenacr007 = "itgenacr007";
        public const string itgenacr008 = "itgenacr008";
        public const string itgenacr009 = "itgenacr009";
        public const string itgenacr010 = "itgenacr010";
        public const string itgenacr011 = "itgenacr011";
        public const string itgenacr012 = "itgenacr012";
        public const string itgenacr013 = "itgenacr013";
        public const string itgenacr014 = "itgenacr014";
        public const string itgenacr015 = "itgenacr015";
        public const string itgenacr016 = "itgenacr016";
        public const string itgenacr017 = "itgenacr017";
        public const string itgenacr018 = "itgenacr018";
        public const string itgenacr019 = "itgenacr019";
        public const string itgenacr020 = "itgenacr020";
        public const string itgenacr021 = "itgenacr021";
        public const string itgenacr022 = "itgenacr022";
        public const string itgenacr023 = "itgenacr023";
        public const string itgenacr024 = "itgenacr024";
        public const string itgenacr025 = "itgenacr025";
        public const string itgenacr026 = "itgenacr026";
        public const string itgenacr027 = "itgenacr027";
        public const string itgenacr028 = "itgenacr028";
        public const string itgenacr029 = "itgenacr029";
        public const string itgenacr030 = "itgenacr030";
        public const string itgenacr031 = "itgenacr031";
        public const string itgenacr032 = "itgenacr032";
        public const string itgenacr033 = "itgenacr033";
        public const string itgenacr034 = "itgenacr034";
        public const string itgenacr035 = "itgenacr035";
        public const string itgenacr036 = "itgenacr036";
        public const string itgenacr037 = "itgenacr037";
        /// <summary>
        /// Codes 001 to 003 of the ems series.
        /// </summary>
        public const string itgenems001 = "itgenems001";
        public const string itgenems002 = "itgenems002";
        public const string itgenems003 = "itgenems003";
        /// <summary>
        /// The gcr series here starts at 002 and runs to 016; no 001 is declared in this class.
        /// </summary>
        public const string itgengcr002 = "itgengcr002";
        public const string itgengcr003 = "itgengcr003";
        public const string itgengcr004 = "itgengcr004";
        public const string itgengcr005 = "itgengcr005";
        public const string itgengcr006 = "itgengcr006";
        public const string itgengcr007 = "itgengcr007";
        public const string itgengcr008 = "itgengcr008";
        public const string itgengcr009 = "itgengcr009";
        public const string itgengcr010 = "itgengcr010";
        public const string itgengcr011 = "itgengcr011";
        public const string itgengcr012 = "itgengcr012";
        public const string itgengcr013 = "itgengcr013";
        public const string itgengcr014 = "itgengcr014";
        public const string itgengcr015 = "itgengcr015";
        public const string itgengcr016 = "itgengcr016";
        /// <summary>
        /// Codes 001 to 004 of the gwe series.
        /// </summary>
        public const string itgengwe001 = "itgengwe001";
        public const string itgengwe002 = "itgengwe002";
        public const string itgengwe003 = "itgengwe003";
        public const string itgengwe004 = "itgengwe004";
        /// <summary>
        /// The iau series runs from 001 to 021 without gaps.
        /// </summary>
        public const string itgeniau001 = "itgeniau001";
        public const string itgeniau002 = "itgeniau002";
        public const string itgeniau003 = "itgeniau003";
        public const string itgeniau004 = "itgeniau004";
        public const string itgeniau005 = "itgeniau005";
        public const string itgeniau006 = "itgeniau006";
        public const string itgeniau007 = "itgeniau007";
        public const string itgeniau008 = "itgeniau008";
        public const string itgeniau009 = "itgeniau009";
        public const string itgeniau010 = "itgeniau010";
        public const string itgeniau011 = "itgeniau011";
        public const string itgeniau012 = "itgeniau012";
        public const string itgeniau013 = "itgeniau013";
        public const string itgeniau014 = "itgeniau014";
        public const string itgeniau015 = "itgeniau015";
        public const string itgeniau016 = "itgeniau016";
        public const string itgeniau017 = "itgeniau017";
        public const string itgeniau018 = "itgeniau018";
        public const string itgeniau019 = "itgeniau019";
        public const string itgeniau020 = "itgeniau020";
        public const string itgeniau021 = "itgeniau021";
        /// <summary>
        /// Codes 001 to 005 of the rcr series.
        /// </summary>
        public const string itgenrcr001 = "itgenrcr001";
        public const string itgenrcr002 = "itgenrcr002";
        public const string itgenrcr003 = "itgenrcr003";
        public const string itgenrcr004 = "itgenrcr004";
        public const string itgenrcr005 = "itgenrcr005";
        /// <summary>
        /// A single code in the scr series, numbered 201.
        /// </summary>
        public const string itgenscr201 = "itgenscr201";
        /// <summary>
        /// The uty codes are not consecutive: 443, 794, 977 and 978 are the only ones declared.
        /// </summary>
        public const string itgenuty443 = "itgenuty443";
        public const string itgenuty794 = "itgenuty794";
        public const string itgenuty977 = "itgenuty977";
        public const string itgenuty978 = "itgenuty978";
        /// <summary>
        /// Codes 001 to 005 of the wed series, the last group in alphabetical order.
        /// </summary>
        public const string itgenwed001 = "itgenwed001";
        public const string itgenwed002 = "itgenwed002";
        public const string itgenwed003 = "itgenwed003";
        public const string itgenwed004 = "itgenwed004";
        public const string itgenwed005 = "itgenwed005";
    }
}
