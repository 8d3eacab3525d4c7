#pragma warning disable CS1591
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Data.Core.Messages;

[GeneratedCode("Manual", null)]
[DebuggerNonUserCode]
[ExcludeFromCodeCoverage]
public class MessageCodes
    : Draritix.Data.Messages.MessageCodes
{
    public const string itgencor001 = "itgencor001";

    public const string itgencor002 = "itgencor002";

    public const string itgencor003 = "itgencor003";

    public const string itgencor004 = "itgencor004";

    public const string itgencor005 = "itgencor005";

    public const string itgencor006 = "itgencor006";

    public const string itgencor007 = "itgencor007";

    public const string itgencor008 = "itgencor008";

    public const string itgencor009 = "itgencor009";

    public const string itgencor010 = "itgencor010";

    public const string itgencor011 = "itgencor011";

    public const string itgencor012 = "itgencor012";

    public const string itgencor013 = "itgencor013";

    public const string itgencor014 = "itgencor014";

    public const string itgencor015 = "itgencor015";

    public const string itgencor016 = "itgencor016";

    public const string itgencor017 = "itgencor017";

    public const string itgencor018 = "itgencor018";

    public const string itgencor019 = "itgencor019";

    public const string itgencor020 = "itgencor020";

    public const string itgencor021 = "itgencor021";

    public const string itgencor022 = "itgencor022";

    public const string itgencor023 = "itgencor023";

    public const string itgencor024 = "itgencor024";

    public const string itgencor025 = "itgencor025";

    public const string itgencor026 = "itgencor026";

    public const string itgencor027 = "itgencor027";

    public const string itgencor028 = "itgencor028";

    public const string itgencor029 = "itgencor029";

    public const string itgencor030 = "itgencor030";

    public const string itgencor031 = "itgencor031";

    public const string itgencor032 = "itgencor032";

    public const string itgencor033 = "itgencor033";

    public const string itgencor034 = "itgencor034";

    public const string itgencor035 = "itgencor035";

    public const string itgencor036 = "itgencor036";

    public const string itgencor037 = "itgencor037";

    public const string itgencor038 = "itgencor038";

    public const string itgencor039 = "itgencor039";

    public const string itgencor040 = "itgencor040";

    public const string itgencpe001 = "itgencpe001";

    public const string itgencpe002 = "itgencpe002";

    public const string itgencpe003 = "itgencpe003";

    public const string itgencpe004 = "itgencpe004";

    public const string itgenpvr001 = "itgenpvr001";

    public const string itgenpvr002 = "itgenpvr002";

    public const string itgenpvr003 = "itgenpvr003";
}
