// The add-in's hidden numbers under the name that some of its files read them by (IntegerConstants, in no file): a number
// at a position of the embedded resource, which the add-in's own reader of it, ResourceBlob, reads (and which stays hidden:
// see PayloadDecoder.cs). Called members only.
using AboutDialogs;

namespace Draritix.Producer.Control
{
    internal static class IntegerConstants
    {
        internal static int Get(int position) => ResourceBlob.ReadInt32(position);

        internal static int GetInteger(int position) => ResourceBlob.ReadInt32(position);
    }
}
