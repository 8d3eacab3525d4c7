using System;
using System.Collections.Generic;

namespace Draritix.Data;

/// <summary>
/// The settings files holding a group, for a change applied everywhere the group is known.
/// </summary>
public class GroupAcrossFiles
{
    /// <summary>
    /// Constructs the files of a group, none yet.
    /// </summary>
    /// <param name="groupName">Name of the group.</param>
    public GroupAcrossFiles(string groupName)
    {
        GroupName = groupName;
    }

    /// <summary>
    /// Name of the group.
    /// </summary>
    public string GroupName { get; }

    /// <summary>
    /// The files holding the group that can be written.
    /// </summary>
    public List<string> WritableFileNamePaths { get; } = new List<string>();

    /// <summary>
    /// The files holding the group that cannot be written.
    /// </summary>
    public List<string> ReadOnlyFileNamePaths { get; } = new List<string>();
}
