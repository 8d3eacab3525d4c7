/*
 * Defines five casing options, numbered 0 to 4.
 */
namespace Draritix.Producer.Composition
{
    public enum ValueOfCasing
    {
        /// <summary>
        /// Normal is 0, the value of a default-initialized ValueOfCasing.
        /// </summary>
        Normal = 0,
        LowerCase = 1,
        UpperCase = 2,
        InitCaps = 3,
        String = 4,
    }
}
