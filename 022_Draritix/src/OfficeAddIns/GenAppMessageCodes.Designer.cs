#pragma warning disable CS1591
#pragma warning disable SYSLIB1600
//
// Do not manually update this file! This file has been generated based on the default XML file.
//

using Draritix.Basics.Messages;

namespace OfficeAddIns
{
  /// <summary>
  /// Description: This class provides message codes for messages.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Manual", null)]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage()]
  internal class GenAppMessageCodes : MessageCodes
  {
    public const string GenApp001 = "itgenapp001";

    public const string GenApp005 = "itgenapp005";

    public const string GenApp006 = "itgenapp006";

    public const string GenApp007 = "itgenapp007";

    public const string GenApp040 = "itgenapp040";

    public const string GenApp041 = "itgenapp041";

    public const string GenApp052 = "itgenapp052";

    public const string GenApp053 = "itgenapp053";

    public const string GenApp054 = "itgenapp054";

    public const string GenApp055 = "itgenapp055";

    public const string GenApp056 = "itgenapp056";

    public const string GenApp057 = "itgenapp057";

    public const string GenApp058 = "itgenapp058";

    public const string GenApp059 = "itgenapp059";

    public const string GenApp060 = "itgenapp060";

    public const string GenApp061 = "itgenapp061";

    public const string GenApp062 = "itgenapp062";

    public const string GenApp063 = "itgenapp063";

    public const string GenApp123 = "itgenapp123";

    public const string GenGwp001 = "itgengwp001";

    public const string GenGwp002 = "itgengwp002";

    public const string GenGwp003 = "itgengwp003";

    public const string GenPfy001 = "itgenpfy001";

    public const string GenPfy002 = "itgenpfy002";

    public const string GenPfy003 = "itgenpfy003";

    public const string GenPfy004 = "itgenpfy004";

    public const string GenPfy005 = "itgenpfy005";

    public const string GenPfy006 = "itgenpfy006";

    public const string GenPfy007 = "itgenpfy007";

    public const string GenPfy008 = "itgenpfy008";

    public const string GenPfy009 = "itgenpfy009";

    public const string GenSat001 = "itgensat001";

    public const string GenSat002 = "itgensat002";

    public const string GenSat003 = "itgensat003";

    public const string GenSat006 = "itgensat006";

    public const string GenSat007 = "itgensat007";

    public const string GenSat008 = "itgensat008";

    public const string GenSat009 = "itgensat009";

    public const string GenSat010 = "itgensat010";

    public const string GenSat011 = "itgensat011";

    public const string GenSat012 = "itgensat012";

    public const string GenSat013 = "itgensat013";

    public const string GenSat014 = "itgensat014";

    public const string GenSat015 = "itgensat015";

    public const string GenSat016 = "itgensat016";

    public const string GenSat017 = "itgensat017";

    public const string GenSat018 = "itgensat018";

    public const string GenSat019 = "itgensat019";

    public const string GenSat020 = "itgensat020";

    public const string GenSat021 = "itgensat021";

    public const string GenSat022 = "itgensat022";

    public const string GenSat023 = "itgensat023";

    public const string GenSat024 = "itgensat024";

    public const string GenSat025 = "itgensat025";

    public const string GenSat026 = "itgensat026";

    public const string GenSat027 = "itgensat027";

    public const string GenSat028 = "itgensat028";

    public const string GenSat029 = "itgensat029";

    public const string GenSat030 = "itgensat030";

    public const string GenSat031 = "itgensat031";

    public const string GenSat032 = "itgensat032";

    public const string GenSat033 = "itgensat033";

    public const string GenSat034 = "itgensat034";

    public const string GenSat035 = "itgensat035";

    public const string GenSat036 = "itgensat036";

    public const string GenSat037 = "itgensat037";

    public const string GenSat038 = "itgensat038";

    public const string GenSat039 = "itgensat039";

    public const string GenSat040 = "itgensat040";

    public const string GenSat041 = "itgensat041";

    public const string GenSat042 = "itgensat042";

    public const string GenSat043 = "itgensat043";

    public const string GenSat044 = "itgensat044";

    public const string GenSat045 = "itgensat045";

    public const string GenSat046 = "itgensat046";

    public const string GenSat047 = "itgensat047";

    public const string GenSat048 = "itgensat048";

    public const string GenSat049 = "itgensat049";

    public const string GenSat050 = "itgensat050";

    public const string GenSat051 = "itgensat051";

    public const string GenSat052 = "itgensat052";

    public const string GenSat053 = "itgensat053";

    public const string GenSat054 = "itgensat054";

    public const string GenSat055 = "itgensat055";

    public const string GenSat056 = "itgensat056";

    public const string GenSat057 = "itgensat057";

    public const string GenSat058 = "itgensat058";

    public const string GenSat059 = "itgensat059";

    public const string GenSat060 = "itgensat060";

    public const string GenSat061 = "itgensat061";

    public const string GenSat062 = "itgensat062";

    public const string GenSat063 = "itgensat063";

    public const string GenSat064 = "itgensat064";

    public const string GenSat065 = "itgensat065";

    public const string GenSat066 = "itgensat066";

    public const string GenSat067 = "itgensat067";

    public const string GenSat068 = "itgensat068";

    public const string GenSat069 = "itgensat069";

    public const string GenSat070 = "itgensat070";

    public const string GenSat071 = "itgensat071";

    public const string GenSat072 = "itgensat072";

    public const string GenSat100 = "itgensat100";

    public const string GenSat101 = "itgensat101";

    public const string GenSat102 = "itgensat102";
  }
}
