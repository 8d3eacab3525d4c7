/*
 * A named list type for shortening results, so a set of them can be passed and serialized as one
 * type.
 */
using Draritix.Deploy;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Draritix.Deploy
{
    [System.Reflection.ObfuscationAttribute(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public class DlvrItShortenResults : System.Collections.Generic.List<DlvrItShortenResult>
    {
    }
}
