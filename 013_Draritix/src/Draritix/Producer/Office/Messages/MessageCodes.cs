using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
namespace Draritix.Producer.Office.Messages
{
    [GeneratedCode("Manual", null)]
    [DebuggerNonUserCode()]
    [ExcludeFromCodeCoverage()]
    public class MessageCodes : Draritix.Producer.Windows.Forms.Messages.MessageCodes{
        public const string itgenchr001 = "itgenchr001";
        public const string itgenchr002 = "itgenchr002";
        public const string itgenchr003 = "itgenchr003";
        public const string itgenchr004 = "itgenchr004";
        public const string itgenchr005 = "itgenchr005";
        public const string itgenchr006 = "itgenchr006";
        public const string itgenchr007 = "itgenchr007";
        public const string itgenchr008 = "itgenchr008";
        public const string itgenchr009 = "itgenchr009";
        public const string itgenchr010 = "itgenchr010";
        public const string itgenchr011 = "itgenchr011";
        public const string itgenchr012 = "itgenchr012";
        public const string itgenchr013 = "itgenchr013";
        public const string itgenchr014 = "itgenchr014";
        public const string itgenchr015 = "itgenchr015";
        public const string itgenchr257 = "itgenchr257";
        public const string itgenchr258 = "itgenchr258";
        public const string itgenchr259 = "itgenchr259";
        public const string itgenchr260 = "itgenchr260";
        public const string itgenchr261 = "itgenchr261";
        public const string itgenchr262 = "itgenchr262";
        public const string itgenchr263 = "itgenchr263";
        public const string itgenchr264 = "itgenchr264";
        public const string itgenchr265 = "itgenchr265";
        public const string itgenchr266 = "itgenchr266";
        public const string itgenchr267 = "itgenchr267";
        public const string itgenchr268 = "itgenchr268";
        public const string itgenchr269 = "itgenchr269";
        public const string itgenchr270 = "itgenchr270";
        public const string itgenchr271 = "itgenchr271";
        public const string itgenchr272 = "itgenchr272";
        public const string itgenchr273 = "itgenchr273";
        public const string itgenchr274 = "itgenchr274";
        public const string itgenchr275 = "itgenchr275";
        public const string itgenchr276 = "itgenchr276";
        public const string itgenchr277 = "itgenchr277";
        public const string itgenchr278 = "itgenchr278";
        public const string itgenchr279 = "itgenchr279";
        public const string itgenchr280 = "itgenchr280";
        public const string itgenchr281 = "itgenchr281";
        public const string itgenchr282 = "itgenchr282";
        public const string itgenchr283 = "itgenchr283";
        public const string itgenchr284 = "itgenchr284";
        public const string itgenouy001 = "itgenouy001";
        public const string itgenouy002 = "itgenouy002";
        public const string itgenouy003 = "itgenouy003";
        public const string itgenouy004 = "itgenouy004";
        public const string itgenouy005 = "itgenouy005";
        public const string itgenouy006 = "itgenouy006";
        public const string itgenouy007 = "itgenouy007";
        public const string itgenouy008 = "itgenouy008";
        public const string itgenouy009 = "itgenouy009";
        public const string itgenouy010 = "itgenouy010";
        public const string itgenouy011 = "itgenouy011";
        public const string itgenouy012 = "itgenouy012";
        public const string itgenouy013 = "itgenouy013";
        public const string itgenouy014 = "itgenouy014";
        public const string itgenouy015 = "itgenouy015";
        public const string itgenouy016 = "itgenouy016";
        public const string itgenouy017 = "itgenouy017";
        public const string itgenouy018 = "itgenouy018";
        public const string itgenouy019 = "itgenouy019";
        public const string itgenouy020 = "itgenouy020";
        public const string itgenouy021 = "itgenouy021";
        public const string itgenouy022 = "itgenouy022";
        public const string itgenouy023 = "itgenouy023";
        public const string itgenouy024 = "itgenouy024";
        public const string itgenouy025 = "itgenouy025";
        public const string itgenouy026 = "itgenouy026";
        public const string itgenouy027 = "itgenouy027";
        public const string itgenouy028 = "itgenouy028";
        public const string itgenouy029 = "itgenouy029";
        public const string itgenouy030 = "itgenouy030";
        public const string itgenouy031 = "itgenouy031";
        public const string itgenouy032 = "itgenouy032";
        public const string itgenouy033 = "itgenouy033";
    }
}
