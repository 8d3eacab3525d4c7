using Draritix.Basics;

namespace Draritix.Sql
{
    /// <summary>
    /// Turns trigger settings into the lower-case keywords used in SQL text; each unknown value
    /// throws with its own message code.
    /// </summary>
    public static class TriggerExtensionMethods
    {
        /// <summary>
        /// Retrieves the name for a trigger variable type.
        /// </summary>
        /// <param name="triggerVariableType">Variable type from SQL that provides specific data.</param>
        /// <param name="owner">Owner of runtime.</param>
        /// <param name="executionOptions">Options for this execution.</param>
        /// <returns>Name of the trigger variable type for SQL usage.</returns>
        public static string GetName(this TriggerVariableType triggerVariableType, GlobalState owner, ExecutionOptions executionOptions)
        {
            // Adding a variable type to the enum needs a case here too, or it reaches the default
            // and throws.
            switch (triggerVariableType)
            {
                case TriggerVariableType.Old:
                    return "old";

                case TriggerVariableType.New:
                    return "new";

                case TriggerVariableType.Source:
                    return "source";

                default:
                    // Any value outside Old, New and Source, such as a cast integer, fails here
                    // rather than producing an empty keyword.
                    throw new DraritixSystemException(owner, executionOptions, "itgensql535", $"Unknown trigger variable type '{triggerVariableType}'.");
            }
        }

        /// <summary>
        /// Retrieves the name for a trigger moment.
        /// </summary>
        /// <param name="triggerMoment">Moment that the trigger is activated.</param>
        /// <param name="owner">Owner of runtime.</param>
        /// <param name="executionOptions">Options for this execution.</param>
        /// <returns>Name of the trigger moment for SQL usage.</returns>
        public static string GetName(this TriggerMoment triggerMoment, GlobalState owner, ExecutionOptions executionOptions)
        {
            switch (triggerMoment)
            {
                case TriggerMoment.Before:
                    return "before";

                case TriggerMoment.InsteadOf:
                    // Two words with one space, so it can be placed straight into generated SQL
                    // text.
                    return "instead of";

                case TriggerMoment.After:
                    return "after";

                default:
                    // A moment outside Before, InsteadOf and After fails with its own message
                    // code, separate from the other mappings.
                    throw new DraritixSystemException(owner, executionOptions, "itgensql540", $"Unknown trigger moment '{triggerMoment}'.");
            }
        }

        /// <summary>
        /// Retrieves the name for a trigger action.
        /// </summary>
        /// <param name="triggerAction">Action to trigger on.</param>
        /// <param name="owner">Owner of runtime.</param>
        /// <param name="executionOptions">Options for this execution.</param>
        /// <returns>Name of the trigger action for SQL usage.</returns>
        public static string GetName(this TriggerAction triggerAction, GlobalState owner, ExecutionOptions executionOptions)
        {
            switch (triggerAction)
            {
                case TriggerAction.Insert:
                    return "insert";

                case TriggerAction.Update:
                    return "update";

                case TriggerAction.Delete:
                    return "delete";

                default:
                    // An action outside Insert, Update and Delete fails here; there is no combined
                    // value for several actions.
                    throw new DraritixSystemException(owner, executionOptions, "itgensql541", $"Unknown trigger action '{triggerAction}'.");
            }
        }

        /// <summary>
        /// Retrieves the name for a trigger direction.
        /// </summary>
        /// <param name="triggerDirection">Direction of the trigger as origin.</param>
        /// <param name="owner">Owner of runtime.</param>
        /// <param name="executionOptions">Options for this execution.</param>
        /// <returns>Name of the trigger direction for SQL usage.</returns>
        public static string GetName(this TriggerDirection triggerDirection, GlobalState owner, ExecutionOptions executionOptions)
        {
            switch (triggerDirection)
            {
                case TriggerDirection.OnLeft:
                    // The join side is written with its leading "on", so callers must not add that
                    // word again.
                    return "on left";

                case TriggerDirection.OnRight:
                    return "on right";

                default:
                    // Only the left and right sides are mapped; any other direction value fails
                    // here.
                    throw new DraritixSystemException(owner, executionOptions, "itgensql543", $"Unknown trigger direction '{triggerDirection}'.");
            }
        }
    }
}
