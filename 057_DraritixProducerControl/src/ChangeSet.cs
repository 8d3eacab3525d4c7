using System.Collections.Generic;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Contains a set of changes, hierarchically structured per business entity and per row there.
    /// </summary>
    public class ChangeSet : Dictionary<string, ChangeSetBlock>
    {
    }
}
