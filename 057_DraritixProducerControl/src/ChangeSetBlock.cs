namespace Draritix.Producer.Control
{
    /// <summary>
    /// Blok in een set wijzigingen.
    /// </summary>
    public class ChangeSetBlock : System.Collections.Generic.Dictionary<string, ChangeSetRow>
    {
        /// <summary>
        /// Blok.
        /// </summary>
        public iea_blocks_v Block { get; private set; }

        /// <summary>
        /// Maakt een nieuw exemplaar.
        /// </summary>
        /// <param name="block">Blok waartoe dit blokje hoort.</param> 
        public ChangeSetBlock(iea_blocks_v block)
        {
            // Block is set only here, so every row this dictionary holds stays tied to one block;
            // null is not rejected.
            Block = block;
        }
    }
}
