namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The menu that a summary shows for one of its data sources: none, or the menu to insert a new entity of that source.
    /// </summary>
    public enum SummaryMenuStyle
    {
        None,

        Insert
    }
}
