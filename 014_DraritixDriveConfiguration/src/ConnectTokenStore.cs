using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

using Draritix.Drive.Repository;

namespace Draritix.Drive.Configuration;

/// <summary>
///     The tokens of Draritix Connect, next to the local settings of the driver.
///
/// <para>
///     The refresh token and the access token are kept protected for the user on the machine; the access token is
///     kept together with its expiry so that a running driver can open a cascade without a browser.
/// </para>
/// </summary>
public sealed class ConnectTokenStore
{
    private static readonly TimeSpan RefreshMargin = TimeSpan.FromMinutes(2);

    private static readonly JsonSerializerOptions WriteOptions = new()
                                                                 {
                                                                     WriteIndented = true
                                                                 };

    private readonly string _path;

    private readonly ConnectClient _connect;

    public ConnectTokenStore(string path, ConnectClient connect)
    {
        _path    = path;
        _connect = connect;
    }

    /// <summary>The file in which the tokens are kept next to the settings of the driver.</summary>
    public string Path => _path;

    /// <summary>
    ///     The path of the token file kept next to the settings file at <paramref name="settingsPath" />.
    /// </summary>
    public static string PathFor(string settingsPath)
    {
        return System.IO.Path.Combine(
                                      System.IO.Path.GetDirectoryName(settingsPath) ?? ".",
                                      System.IO.Path.GetFileNameWithoutExtension(settingsPath) + ".connect.json");
    }

    /// <summary>
    ///     The issuer of the tokens in the file at <paramref name="path" />, or <c>null</c> when there are none.
    /// </summary>
    public static string? ReadIssuer(string path)
    {
        Tokens tokens = Load(path);

        return tokens.Issuer;
    }

    /// <summary>
    ///     Whether a refresh token is kept, so that the tokens can be renewed without a sign-in.
    /// </summary>
    public bool HasRefreshToken => Under(Exists);

    /// <summary>
    ///     Keeps the session of <paramref name="session" />, and the registration towards <paramref name="issuer" />.
    /// </summary>
    public void Store(string issuer, string clientId, ConnectSession session)
    {
        Under(() =>
              {
                  var tokens = new Tokens
                               {
                                   Issuer   = issuer,
                                   ClientId = clientId
                               };

                  Apply(tokens, session);
                  Save(tokens);

                  return true;
              });
    }

    /// <summary>
    ///     Removes the tokens, so that the user is asked to sign in anew.
    /// </summary>
    public void Clear()
    {
        Under(() =>
              {
                  // Taken under the lock so a refresh in another process can not write the tokens
                  // back after they are removed.
                  File.Delete(_path);

                  return true;
              });
    }

    /// <summary>
    ///     The access token for the protected resource, renewed with the refresh token when it is about to expire.
    ///
    /// <para>
    ///     A refresh is taken under the same lock as a sign-in, so that two processes of the driver do not consume
    ///     the one-time refresh token of the identity provider at the same time.
    /// </para>
    /// </summary>
    public string GetAccessToken(CancellationToken cancellationToken)
    {
        // Load, refresh and save happen under one lock, so a second process waiting here reads the
        // renewed tokens instead of spending the old refresh token again.
        return Under(() =>
                     {
                         Tokens tokens = Load(_path);

                         // The margin of two minutes renews a token that would expire while the
                         // caller is still using it; a token expiring at 10:01 is renewed from
                         // 9:59 on.
                         if (tokens.AccessToken is not null && tokens.ExpiresUtc > DateTime.UtcNow + RefreshMargin)
                         {
                             return UserSecret.Unprotect(tokens.AccessToken) ?? string.Empty;
                         }

                         // Without a stored refresh token no renewal is possible, so the caller
                         // must sign in first.
                         string refresh = UserSecret.Unprotect(tokens.RefreshToken) ??
                                          throw DriveFailure.Validation(
                                                                        "itgendrv107",
                                                                        "Sign in with Draritix Connect first.");

                         // Blocks on the asynchronous refresh because a mutex must be released by
                         // the thread that took it, which an await could change.
                         ConnectSession session = _connect.
                             RefreshAsync(tokens.ClientId ?? string.Empty, refresh, cancellationToken).
                             GetAwaiter().
                             GetResult();

                         Apply(tokens, session);
                         Save(tokens);

                         return session.AccessToken;
                     });
    }

    private static void Apply(Tokens tokens, ConnectSession session)
    {
        tokens.AccessToken  = UserSecret.Protect(session.AccessToken);
        tokens.ExpiresUtc   = session.ExpiresUtc;

        // A provider may answer without a new refresh token; the old one is then kept rather than
        // lost.
        if (session.RefreshToken is not null)
        {
            tokens.RefreshToken = UserSecret.Protect(session.RefreshToken);
        }
    }

    private static Tokens Load(string path)
    {
        try
        {
            // A missing or empty file yields empty tokens, which reads as signed out.
            return File.Exists(path)
                       ? JsonSerializer.Deserialize<Tokens>(File.ReadAllText(path)) ?? new Tokens()
                       : new Tokens();
        }
        catch (JsonException failure)
        {
            DriveTrace.Handled(
                               "itgendrv048",
                               failure,
                               "The token file of Draritix Connect is not valid; continue as if signed out.");

            return new Tokens();
        }
    }

    private void Save(Tokens tokens)
    {
        Directory.CreateDirectory(System.IO.Path.GetDirectoryName(_path) ?? ".");

        // Writing to a scratch file and moving it over the target means a reader never sees a
        // half-written file.
        string scratch = _path + ".tmp";

        File.WriteAllText(scratch, JsonSerializer.Serialize(tokens, WriteOptions));
        File.Move(scratch, _path, true);
    }

    private T Under<T>(Func<T> action)
    {
        // The lock name is derived from the full path in upper case, so every process of the user
        // that opens the same token file takes the same mutex; the hash keeps the name short and
        // free of path separators, and only its first 16 bytes are used as 32 hex characters.
        string name = "Local\\Draritix.Drive.Connect." +
                      Convert.ToHexString(
                                          SHA256.HashData(
                                             Encoding.UTF8.GetBytes(System.IO.Path.GetFullPath(_path).ToUpperInvariant())),
                                          0,
                                          16);

        // Local\ limits the mutex to the session of the user, so processes in other sessions do
        // not wait on it.
        using var mutex = new Mutex(false, name);

        try
        {
            // An abandoned mutex is still acquired by this thread, so the action runs and the
            // mutex is released below as usual.
            mutex.WaitOne();
        }
        catch (AbandonedMutexException failure)
        {
            DriveTrace.Handled(
                               "itgendrv049",
                               failure,
                               "The lock of the token file was abandoned by another process; take it over.");
        }

        try
        {
            return action();
        }
        finally
        {
            // Released only after the action has returned or thrown, so a load, refresh and save
            // never interleave with another process.
            mutex.ReleaseMutex();
        }
    }

    private bool Exists()
    {
        return Load(_path).RefreshToken is not null;
    }

    private sealed class Tokens
    {
        [JsonPropertyName("Issuer")]
        public string? Issuer
        {
            get;
            set;
        }

        [JsonPropertyName("ClientId")]
        public string? ClientId
        {
            get;
            set;
        }

        [JsonPropertyName("ProtectedRefreshToken")]
        public string? RefreshToken
        {
            get;
            set;
        }

        [JsonPropertyName("ProtectedAccessToken")]
        public string? AccessToken
        {
            get;
            set;
        }

        [JsonPropertyName("AccessTokenExpiresUtc")]
        public DateTime ExpiresUtc
        {
            get;
            set;
        }
    }
}
