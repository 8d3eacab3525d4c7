
namespace Draritix.Basics;

/// <summary>
/// Constants used in the Draritix Keychain.
/// </summary>
public static class KeychainConstants
{
    /// <summary>
    /// Name of the Keychain, without a path.
    /// </summary>
    public static string GetCredentialsCacheFileName(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The owner and execution options are not used, so every caller gets the same fixed file
        // name.
        return KeychainFileName;
    }

    /// <summary>
    /// Stays null until the first call and is then kept for the process, even if the keychain
    /// folder would resolve differently later.
    /// </summary>
    private static string _credentialsCacheFilePath;

    /// <summary>
    /// Fixed file name; changing it points every caller at a different keychain file.
    /// </summary>
    const string KeychainFileName = @"draritix-own-v2.keychain";
    static readonly object _lock = new();

    /// <summary>
    /// Path to the Keychain.
    /// </summary>
    public static string GetCredentialsCacheFilePath(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The path is built once and cached for the whole process; later calls ignore their
        // arguments.
        if (string.IsNullOrEmpty(_credentialsCacheFilePath))
        {
            lock (_lock)
            {
                // Checked again under the lock so that two threads racing past the first check
                // build the path only once.
                if (string.IsNullOrEmpty(_credentialsCacheFilePath))
                {
                    string keyChainFolder = Helpers.Environment.GetKeychainFolder(owner, executionOptions);

                    _credentialsCacheFilePath = Path.Combine(keyChainFolder, GetCredentialsCacheFileName(owner, executionOptions));
                }
            }
        }

        return _credentialsCacheFilePath;
    }
}
