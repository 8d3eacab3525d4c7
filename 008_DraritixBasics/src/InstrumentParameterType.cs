namespace Draritix.Basics
{
    /// <summary>
    /// Semantic role of a numeric parameter.
    /// </summary>
    public enum InstrumentParameterType
    {
        /// <summary>
        /// The values are explicit, so new members can be added without shifting existing numbers.
        /// None = 0 is also the default of an unset field.
        /// </summary>
        None = 0,
        /// <summary>
        /// Parameter1 to Parameter10 carry no meaning of their own; only DurationMs and Quantity
        /// name a role.
        /// </summary>
        Parameter1 = 1,
        Parameter2 = 2,
        Parameter3 = 3,
        Parameter4 = 4,
        Parameter5 = 5,
        Parameter6 = 6,
        Parameter7 = 7,
        Parameter8 = 8,
        Parameter9 = 9,
        Parameter10 = 10,

        /// <summary>Duration in milliseconds.</summary>
        DurationMs = 11,

        /// <summary>Amount of something — handles, rows, bytes, etc.</summary>
        Quantity = 12,
    }
}
