namespace Draritix.Producer.Control
{
    /// <summary>
    /// How a column expression ($C{D,...} or $C{E,...}) turns its rows and columns onto the sheet: along the block's
    /// definition (its repeat axes and directions), or as the sheet's own rows and columns.
    /// </summary>
    public enum TurningMethod
    {
        Database = 0,
        Excel = 1,
        // the names that other versions of the add-in give them: along the block's definition, or the sheet's standard rows and columns
        BlockDefinition = Database,
        Standard = Excel,
    }
}
