namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The codes of the messages of the Producer's screens, as the code of each names it.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("Manual", null)]
    public class DraritixProducerMessages : Draritix.Data.Messages.MessageCodes
    {
        public const string itgencvr001 = "itgencvr001";

        public const string itgenccr002 = "itgenccr002";

        public const string itgenccr003 = "itgenccr003";
    }
}
