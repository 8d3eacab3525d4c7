using Draritix.Basics;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Producer.Data.Messages
{
    /// <summary>
    /// Contains constants to message codes.
    /// </summary>
    [GeneratedCode("Manual", null)]
    [DebuggerNonUserCode]
    [ExcludeFromCodeCoverage]
    public class MessageCodes: Draritix.Data.Messages.MessageCodes
    {
        public const string itgenape126 = "itgenape126";
        public const string itgenape127 = "itgenape127";
        public const string itgenape128 = "itgenape128";
        public const string itgenape129 = "itgenape129";
        public const string itgenape130 = "itgenape130";
        public const string itgenape131 = "itgenape131";
        public const string itgenape132 = "itgenape132";
        public const string itgenape133 = "itgenape133";
        public const string itgenape134 = "itgenape134";
        public const string itgenape135 = "itgenape135";
        public const string itgenape136 = "itgenape136";
        public const string itgenape137 = "itgenape137";
        public const string itgenape138 = "itgenape138";
        public const string itgenape139 = "itgenape139";
        public const string itgenape140 = "itgenape140";
        public const string itgenape141 = "itgenape141";
        public const string itgenape142 = "itgenape142";
        public const string itgenape143 = "itgenape143";
        public const string itgenape144 = "itgenape144";
        public const string itgenape145 = "itgenape145";
        public const string itgenape146 = "itgenape146";
        public const string itgenape147 = "itgenape147";
        public const string itgenape148 = "itgenape148";
        public const string itgenape149 = "itgenape149";
        public const string itgenimr002 = "itgenimr002";
        public const string itgenimr003 = "itgenimr003";
        public const string itgenimr004 = "itgenimr004";
        public const string itgenimr005 = "itgenimr005";
        public const string itgenimr006 = "itgenimr006";
        public const string itgenimr007 = "itgenimr007";
        public const string itgenimr008 = "itgenimr008";
        public const string itgenimr009 = "itgenimr009";
        public const string itgenimr010 = "itgenimr010";
        public const string itgenimr011 = "itgenimr011";
        public const string itgenimr012 = "itgenimr012";
        public const string itgenimr013 = "itgenimr013";
        public const string itgenimr014 = "itgenimr014";
        public const string itgenimr015 = "itgenimr015";
        public const string itgenimr016 = "itgenimr016";
        public const string itgenimr017 = "itgenimr017";
        public const string itgenpeo001 = "itgenpeo001";
        public const string itgenwsr002 = "itgenwsr002";
        public const string itgenwsr003 = "itgenwsr003";
        public const string itgenwsr004 = "itgenwsr004";
        public const string itgenwsr005 = "itgenwsr005";
        public const string itgenwsr006 = "itgenwsr006";
        public const string itgenwsr007 = "itgenwsr007";
        public const string itgenwsr008 = "itgenwsr008";
        public const string itgenwsr009 = "itgenwsr009";
        public const string itgenwsr010 = "itgenwsr010";
        public const string itgenwsr011 = "itgenwsr011";
        public const string itgenwsr012 = "itgenwsr012";
        public const string itgenwsr013 = "itgenwsr013";
        public const string itgenwsr014 = "itgenwsr014";
        public const string itgenwsr015 = "itgenwsr015";
        public const string itgenwsr016 = "itgenwsr016";
        public const string itgenwsr017 = "itgenwsr017";
        public const string itgenwsr018 = "itgenwsr018";
        public const string itgenwsr019 = "itgenwsr019";
        public const string itgenwsr020 = "itgenwsr020";
        public const string itgenwsr021 = "itgenwsr021";
        public const string itgenwsr022 = "itgenwsr022";
        public const string itgenwsr023 = "itgenwsr023";
        public const string itgenwsr024 = "itgenwsr024";
        public const string itgenwsr025 = "itgenwsr025";
        public const string itgenwsr026 = "itgenwsr026";
        public const string itgenwsr027 = "itgenwsr027";
        public const string itgenwsr028 = "itgenwsr028";
        public const string itgenwsr029 = "itgenwsr029";
        public const string itgenwsr030 = "itgenwsr030";
        public const string itgenwsr031 = "itgenwsr031";
        public const string itgenwsr032 = "itgenwsr032";
        public const string itgenwsr033 = "itgenwsr033";
        public const string itgenwsr034 = "itgenwsr034";
        public const string itgenwsr035 = "itgenwsr035";
        public const string itgenwsr036 = "itgenwsr036";
        public const string itgenwsr037 = "itgenwsr037";
    }
}
