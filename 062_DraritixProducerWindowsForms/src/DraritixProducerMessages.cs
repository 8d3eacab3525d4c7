namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The codes of the messages of the Producer's screens, as the code of each names it.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCode("Manual", null)]
    public class DraritixProducerMessages : Draritix.Data.Messages.MessageCodes
    {
        public const string itgencvr001 = "itgencvr001";
    }
}
