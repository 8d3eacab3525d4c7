namespace Draritix.Producer;

using System;

/// <summary>
/// Represents a password file and its associated information.
/// </summary>
[Serializable]
[System.Xml.Serialization.XmlRoot(ElementName = "PasswordFile")]
public class PasswordFile
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PasswordFile"/> class.
    /// </summary>
    public PasswordFile()
        : this(null, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PasswordFile"/> class with specified name and path.
    /// </summary>
    /// <param name="name">The name of the password file.</param>
    /// <param name="path">The path to the KDBX file.</param>
    public PasswordFile(string name, string path)
    {
        // The parameterless constructor passes null for both values for XmlSerializer.
        // Deserialization then overwrites DateAddedUtc with the stored value.
        Name = name;
        KdbxFilePath = path;
        // The timestamp is taken in UTC at construction, so every instance starts with the current
        // time until it is overwritten.
        DateAddedUtc = DateTime.UtcNow;
    }

    /// <summary>
    /// Gets or sets the name of the password file.
    /// </summary>
    [System.Xml.Serialization.XmlElement("Name")]
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the path to the KDBX file.
    /// </summary>
    [System.Xml.Serialization.XmlElement("Path")]
    public string KdbxFilePath { get; set; }

    /// <summary>
    /// Gets or sets the password to access the vault.
    /// </summary>
    [System.Xml.Serialization.XmlElement("Password")]
    public string Password { get; set; }

    /// <summary>
    /// Gets or sets the path to the key file.
    /// </summary>
    [System.Xml.Serialization.XmlElement("KeyFilePath")]
    public string KeyFilePath { get; set; }

    /// <summary>
    /// Gets or sets the priority used when multiple password files contain the same group.
    /// </summary>
    [System.Xml.Serialization.XmlElement("Priority")]
    public long? Priority { get; set; }

    /// <summary>
    /// Gets or sets the date and time when this password file was added to the program.
    /// </summary>
    [System.Xml.Serialization.XmlElement("DateAdded")]
    public DateTime DateAddedUtc { get; set; }
}
