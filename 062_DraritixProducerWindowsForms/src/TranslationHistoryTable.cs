namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The history tables that an aligner keeps of the repository's time travel tables. No file of the first commit
    /// names them (their names are declared absent here, as no name is invented): none is known, so the translation
    /// workbench lists no earlier versions of a translation.
    /// </summary>
    internal static class TranslationHistoryTable
    {
        public static string? GetHistoryTableName(string timeTravelTableName, string alignerId)
        {
            return null;
        }
    }
}
