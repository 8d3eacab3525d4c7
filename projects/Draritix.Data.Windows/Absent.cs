// What 030's files read and no file of the build holds, declared absent: the designer class of 030's resources (the .resx
// with the default user picture is not part of the source), whose reading throws, so the last-resort provider's user
// information stops there.
using System;

namespace Draritix.Data.Properties
{
    internal static class Resources
    {
        internal static byte[] default_user_thumbnail_64x64
            => throw new NotSupportedException("Draritix.Data.Properties.Resources (default_user_thumbnail_64x64): 030's resources are not part of the source.");
    }
}
