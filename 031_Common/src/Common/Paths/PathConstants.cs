/*
 * Holds internal path constants: a forward-slash separator and a base index of one.
 */
namespace Common.Paths;

internal static class PathConstants
{
    internal const string PathSeparator = "/";

    internal const int BaseIndex = 1;
}
