namespace Draritix.Data;

/// <summary>
/// Kind of a settings file, which decides its precedence and whether it can be edited.
/// </summary>
public enum SettingsFileKind
{
    /// <summary>
    /// The user settings file of the current user, which always wins.
    /// </summary>
    User,

    /// <summary>
    /// Another settings file in the databases or XML folder.
    /// </summary>
    FromElsewhere,

    /// <summary>
    /// The databases found on this system by discovery; never edited.
    /// </summary>
    Discovery,

    /// <summary>
    /// A legacy XML settings file, superseded by a JSON one.
    /// </summary>
    SupersededXml,

    /// <summary>
    /// A file that is not read.
    /// </summary>
    NotRead,

    /// <summary>
    /// A file that cannot be read.
    /// </summary>
    NotReadable,

    /// <summary>
    /// The databases that discovery found before and no longer finds.
    /// </summary>
    WhatDiscoveryRemoved
}
