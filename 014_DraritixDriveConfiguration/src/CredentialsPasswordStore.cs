using System.Text.Json;
using System.Text.Json.Serialization;

using Draritix.Basics;
using Draritix.Drive.Repository;

namespace Draritix.Drive.Configuration;

/// <summary>
///     The login password of a user on the Draritix Credentials Server, next to the settings of the driver.
///
/// <para>
///     The password is stored protected for that user on the machine.
/// </para>
/// </summary>
public sealed class CredentialsPasswordStore
{
    public CredentialsPasswordStore(string path)
    {
        Path = path;
    }

    /// <summary>
    ///     The path of the password file kept next to the settings file at <paramref name="settingsPath" />.
    /// </summary>
    public static string PathFor(string settingsPath)
    {
        return System.IO.Path.Combine(
                                      System.IO.Path.GetDirectoryName(settingsPath) ?? ".",
                                      System.IO.Path.GetFileNameWithoutExtension(settingsPath) + ".password.json");
    }

    /// <summary>
    ///     The file in which the password is kept next to the settings of the driver.
    /// </summary>
    public string Path
    {
        get;
    }

    /// <summary>
    ///     Whether a password is stored for the registration under this settings file.
    /// </summary>
    public bool HasPassword
    {
        get { return Read() is not null; }
    }

    /// <summary>
    ///     The stored account name and password, or <c>null</c> when there is none; a file that can not be read
    ///     counts as no password.
    /// </summary>
    public (
        string UserName,
        string Password)? Read()
    {
        try
        {
            if (!File.Exists(Path))
            {
                return null;
            }

            Line? line = JsonSerializer.Deserialize<Line>(File.ReadAllText(Path));

            // A record counts only with both a password that can be unprotected and a non-empty
            // account name; either missing reads as no password.
            return UserSecret.Unprotect(line?.ProtectedPassword) is { } password &&
                   !string.IsNullOrEmpty(line?.UserName)
                       ? (line!.UserName!, password)
                       : null;
        }
        catch (Exception failure) when (failure is ValidationException or JsonException or
                                            InvalidOperationException or FormatException or IOException)
        {
            DriveTrace.Handled(
                               "itgendrv050",
                               failure,
                               "The stored password could not be read; continue as if none was stored.");

            return null;
        }
    }

    /// <summary>
    ///     Keeps the account and password for the registration under this settings file, protected for the user on
    ///     the machine.
    /// </summary>
    public void Store(string userName, string password)
    {
        Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path) ?? ".");

        // The scratch file and the move keep a reader from seeing a half-written password file.
        string scratch = Path + ".tmp";

        File.WriteAllText(
                          scratch,
                          JsonSerializer.Serialize(new Line
                                                   {
                                                       UserName          = userName,
                                                       ProtectedPassword = UserSecret.Protect(password)
                                                   }));

        File.Move(scratch, Path, true);
    }

    /// <summary>
    ///     Removes the password, so that the user is asked for it again.
    /// </summary>
    public void Clear()
    {
        // Unlike the token store, no lock is taken here or in Store.
        File.Delete(Path);
    }

    /// <summary>
    ///     One login of the password file: the account name next to the password that is protected for the user on
    ///     the machine.
    /// </summary>
    private sealed class Line
    {
        [JsonPropertyName("UserName")]
        public string? UserName
        {
            get;
            set;
        }

        [JsonPropertyName("ProtectedPassword")]
        public string? ProtectedPassword
        {
            get;
            set;
        }
    }
}
