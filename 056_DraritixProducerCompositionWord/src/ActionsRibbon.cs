namespace Draritix.Producer.Composition.Word
{
    /// <summary>
    /// Actions ribbon consisting of buttons and potentially default action invocation.
    /// </summary>
    class ActionsRibbon : Draritix.Producer.Composition.ActionsRibbon
    {
        /// <summary>
        /// Instantiate a new ribbon.
        /// </summary>
        public ActionsRibbon() : base()
        {
            // Creating the ribbon is what triggers the application utility's startup.
            ApplicationUtility.Current.Startup();
        }
    }
}
