using System.Collections.Generic;
using System.ComponentModel;
using Draritix.Basics;
namespace Draritix.Producer;

/// <summary>
/// Container for recent files of a user.
/// </summary>
[System.Serializable()]
[System.Xml.Serialization.XmlRoot(ElementName = @"RecentFile")]
public class RecentFile
{
    /// <summary>
    /// Parameterless constructor required by XmlSerializer.
    /// </summary>
    public RecentFile()
    { }

    public RecentFile
    (
        RecentFileOrigin origin,
        string applicationName,
        string code,
        string fullpath
    )
    {
        Origin = origin;
        ApplicationName = applicationName;
        Code = code;
        Fullpath = fullpath;
    }

    /// <summary>
    /// Where it came from.
    /// </summary>
    [System.Xml.Serialization.XmlElement(nameof(Origin))]
    public RecentFileOrigin Origin { get; set; }

    /// <summary>
    /// Application that uses this file.
    /// </summary>
    [System.Xml.Serialization.XmlElement(nameof(ApplicationName))]
    public string ApplicationName { get; set; }

    /// <summary>
    /// Code to be uniquely identified by in combination with the application name.
    /// </summary>
    [System.Xml.Serialization.XmlElement(nameof(Code))]
    [DefaultValue("")]
    public string Code { get; set; }

    /// <summary>
    /// Fullpath to the file at hard disk.
    /// </summary>
    [System.Xml.Serialization.XmlElement(nameof(Fullpath))]
    [DefaultValue("")]
    public string Fullpath { get; set; }
}

/// <summary>
/// Cache of last used files.
/// </summary>
[System.Serializable()]
[System.Xml.Serialization.XmlRoot(ElementName = @"RecentFiles")]
public class RecentFileCacheList
    : List<RecentFile>
{
    /// <summary>
    /// Adds a recent file. The recently used file is added or moved to index 0.
    /// </summary>
    /// <param name="owner">Owner of action.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="origin">Functional area of the product this is about.</param>
    /// <param name="applicationName">Application that uses this file.</param>
    /// <param name="code">Code to be uniquely identified by in combination with the application name.</param>
    /// <param name="fullpath">Path to the file as it can be opened.</param>
    public void AddOrReplace
    (
        GlobalState owner,
        ExecutionOptions executionOptions,
        RecentFileOrigin origin,
        string applicationName,
        string code,
        string fullpath
    )
    {
        // Remove an existing entry for the same application and code, or for the same path when there is no code.

        var existingIndex =
            FindIndex(a =>
                code == null
                    ? a.ApplicationName == applicationName
                      && a.Fullpath == fullpath
                    : a.ApplicationName == applicationName
                      && a.Code == code
            );

        // At most one earlier entry is removed, so the list holds one entry per key while it is
        // kept only through this method.
        if (existingIndex >= 0)
        { RemoveAt(existingIndex); }

        // And add it at the top of the list.
        Insert(0, new RecentFile(origin, applicationName, code, fullpath));
    }
}
