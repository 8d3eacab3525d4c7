namespace Draritix.Producer;

using System;
using System.Collections.Generic;

/// <summary>
/// A list of password files.
/// </summary>
[Serializable]
[System.Xml.Serialization.XmlRoot(ElementName = "PasswordFiles")]
public class PasswordFileList : List<PasswordFile>
{
    /// <summary>
    /// Adds a new password file to the list by its name and file path.
    /// </summary>
    /// <param name="name">The name of the password file.</param>
    /// <param name="path">The path to the KDBX file.</param>
    public void Add(String name, String path)
    {
        // A match needs both name and path to be equal with ordinal comparison. Re-adding an
        // existing entry moves it to the front instead of making a duplicate.
        var indexFound = FindIndex(a => a.Name == name && a.KdbxFilePath == path);

        if (indexFound >= 0)
        {
            RemoveAt(indexFound);
        }

        // Inserting at index 0 keeps the list most-recent-first. The new entry has no password,
        // key file or priority, even when it replaced an entry that had them.
        this.Insert(0, new(name, path));
    }
}
