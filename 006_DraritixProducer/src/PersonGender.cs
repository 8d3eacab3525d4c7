/*
 * Three single-letter values; M comes first, so it is the default.
 */
namespace Draritix.Producer;

public enum PersonGender
{
    M,
    F,
    X
}
