/*
 * Names one case conversion, to lower or upper case, or none.
 */
namespace Draritix.Data {
    public enum EquationOperation
    {
        /// <summary>
        /// First member, so zero and the default: an unset value means no conversion.
        /// </summary>
        None,
        ToLower,
        ToUpper
    }
}
