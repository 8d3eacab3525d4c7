namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The Studio's statements. The select of an entity's history (the rows that the Studio shows under a table or view,
    /// narrowed to the entity by its ENTITY_ID) is in no file of the first commit: it is declared absent here, as no SQL
    /// is invented, so that pane shows the error of the incomplete statement.
    /// </summary>
    internal static class UIDefinition
    {
        public const string EntityHistorySelectStatement = "";
    }
}
