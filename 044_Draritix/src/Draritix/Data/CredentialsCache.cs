/*
 * Keeps the credentials of data containers and the TOTP accounts in one in-memory KeychainFile.
 * The KeychainFile is loaded from a JSON file by the constructor and written back whole and
 * atomically by Save after changes. Passwords, OAuth tokens, client secrets and TOTP secrets are
 * held encrypted with the fixed key inside KeychainEntry and TotpEntry, and are decrypted only
 * when converted back into Credentials or SerializableTotpAccount objects. Public methods lock the
 * keychain instance for in-memory work; Save then takes the static FileLock, which the constructor
 * also holds while reading, so file access is serialized across instances. Export and import map
 * entries to and from KeePass 2 XML, using extra string fields to identify the target entry;
 * exports can be gated by a PBKDF2-hashed export password.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text.Json;
using System.Xml.Linq;

namespace Draritix.Data;

/// <summary>
/// The keychain: the credentials of the data containers of the databases, by group, database and
/// alias, kept in the keychain file (<see cref="KeychainConstants.GetCredentialsCacheFilePath"/>)
/// with the passwords, tokens and secrets encrypted. It is exported to and imported from the XML
/// format of KeePass 2, for which an export password may be set.
/// </summary>
public class CredentialsCache
{
    /// <summary>
    /// Static, so it is shared by every instance: the file reads and writes of all caches are
    /// serialized, whatever their path. In-memory state is guarded by locking the keychain instance
    /// instead.
    /// </summary>
    private static readonly object FileLock = new();

    /// <summary>
    /// Resolved once in the constructor; every Save writes back to this same path.
    /// </summary>
    private readonly string filePath;

    /// <summary>
    /// Never replaced after construction, so it also serves as the lock object for every in-memory
    /// read and change of entries, TOTP accounts and export password.
    /// </summary>
    private readonly KeychainFile keychain;

    /// <summary>
    /// Reads the keychain file; a missing file gives an empty keychain.
    /// </summary>
    /// <param name="connectionManager">The connection manager whose databases the credentials are of.</param>
    public CredentialsCache(GlobalState owner, ExecutionOptions executionOptions, ConnectionManager connectionManager)
    {
        filePath = KeychainConstants.GetCredentialsCacheFilePath(owner, executionOptions);

        lock (FileLock)
        {
            // A file whose JSON deserializes to null gives an empty keychain, the same as a
            // missing file; malformed JSON is not caught here, so the JsonException ends
            // construction.
            keychain = File.Exists(filePath)
                ? JsonSerializer.Deserialize<KeychainFile>(FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, filePath)) ?? new KeychainFile()
                : new KeychainFile();
        }

        // The connection manager is used only for its session id in this trace, and may be null.
        DraritixTrace.WriteLine(owner, executionOptions, $"Keychain '{filePath}' holds credentials of {keychain.Entries.Count:N0} data containers (session '{connectionManager?.SessionId}').", "itgencrc001", LoggingLevel.Debug);
    }

    /// <summary>
    /// Forgets the credentials of every data container of the database.
    /// </summary>
    public void ForgetDatabaseCredentials(GlobalState owner, ExecutionOptions executionOptions, string groupName, string databaseName)
    {
        lock (keychain)
        {
            // Every alias of the database is removed. The file is written only when at least one
            // entry went, so forgetting an unknown database leaves the file untouched.
            if (keychain.Entries.RemoveAll(entry => entry.Matches(groupName, databaseName)) > 0)
            {
                Save(owner, executionOptions);
            }
        }
    }

    /// <summary>
    /// Stores the credentials of the data container of the database, replacing those stored
    /// before; written to the keychain file when <paramref name="save"/> is set.
    /// </summary>
    public void MaintainDataContainerCredentials(GlobalState owner, ExecutionOptions executionOptions, string groupName, string databaseName, string dataContainerAlias, Credentials credentials, bool save)
    {
        lock (keychain)
        {
            // Removing first keeps at most one entry per group, database and alias (ignoring case,
            // null equal to empty) from this path. Passing null credentials therefore just forgets
            // the container.
            keychain.Entries.RemoveAll(entry => entry.Matches(groupName, databaseName, dataContainerAlias));

            if (credentials != null)
            {
                keychain.Entries.Add(KeychainEntry.From(owner, executionOptions, groupName, databaseName, dataContainerAlias, credentials));
            }

            // With save false the change stays in memory only, until a later Save from any method
            // writes the whole keychain.
            if (save)
            {
                Save(owner, executionOptions);
            }
        }
    }

    /// <summary>
    /// The stored credentials of the data container of the database; with a log on code, only
    /// credentials of that code (ignoring case). Null when none are stored.
    /// </summary>
    public Credentials GetDatabaseCredentials(GlobalState owner, ExecutionOptions executionOptions, SerializableDatabase database, DataContainer dataContainer, string userLogOnCode)
    {
        lock (keychain)
        {
            // The group name comes from the database's parent; a null database or container
            // matches entries whose names are null or empty. When several entries match, the first
            // in list order wins. Example: log on code "ADMIN" matches a stored "admin".
            KeychainEntry entry = keychain.Entries.FirstOrDefault(candidate => candidate.Matches(database?.Parent?.Name, database?.Name, dataContainer?.Alias)
                                                                               && (string.IsNullOrEmpty(userLogOnCode) || string.Equals(candidate.UserLogOnCode, userLogOnCode, StringComparison.OrdinalIgnoreCase)));

            // Secrets are decrypted on every call, and a new Credentials object is built each
            // time.
            return entry?.ToCredentials(owner, executionOptions);
        }
    }

    /// <summary>
    /// The stored credentials of each of the data containers of the database that has some.
    /// </summary>
    public IReadOnlyDictionary<DataContainer, Credentials> GetDatabaseCredentialsForDataContainers(GlobalState owner, ExecutionOptions executionOptions, SerializableDatabase database, IEnumerable<DataContainer> dataContainers)
    {
        var result = new Dictionary<DataContainer, Credentials>();

        // A null sequence gives an empty dictionary. No log on code filter is applied, and each
        // lookup takes and releases the keychain lock on its own.
        foreach (DataContainer dataContainer in dataContainers ?? Enumerable.Empty<DataContainer>())
        {
            Credentials credentials = GetDatabaseCredentials(owner, executionOptions, database, dataContainer, null);

            if (credentials != null)
            {
                // Containers without stored credentials are left out rather than mapped to null.
                result[dataContainer] = credentials;
            }
        }

        return result;
    }

    /// <summary>
    /// Counts of the keychain.
    /// </summary>
    public CredentialsCacheStatistics GetStatistics(GlobalState owner, ExecutionOptions executionOptions)
    {
        lock (keychain)
        {
            // Groups are counted ignoring case, with null as empty. Databases are counted by the
            // key group + backslash + name, so "Finance\Sales" and "finance\SALES" count once, but
            // the same name in two groups counts twice. A refresh token counts only when the
            // entry's type is the refresh token's and its encrypted token is not null.
            return new CredentialsCacheStatistics
            {
                NumberOfGroups = keychain.Entries.Select(entry => entry.GroupName ?? string.Empty).Distinct(StringComparer.OrdinalIgnoreCase).Count(),
                NumberOfDatabases = keychain.Entries.Select(entry => (entry.GroupName ?? string.Empty) + "\\" + entry.DatabaseName).Distinct(StringComparer.OrdinalIgnoreCase).Count(),
                NumberOfTotpSecrets = keychain.TotpAccounts.Count,
                NumberOfRefreshTokens = keychain.Entries.Count(entry => entry.TokenType == OAuthTokenType.RefreshToken.Description && entry.EncryptedToken != null)
            };
        }
    }

    /// <summary>
    /// The TOTP accounts of the keychain (the Authenticator's), their secrets decrypted.
    /// </summary>
    public SerializableTotpAccounts GetTotpAccounts(GlobalState owner, ExecutionOptions executionOptions)
    {
        lock (keychain)
        {
            var result = new SerializableTotpAccounts();
            // Each account is decrypted into a new object, so changes to the result reach the
            // keychain only by passing it to EditTotpAccount.
            result.Accounts.AddRange(keychain.TotpAccounts.Select(entry => entry.ToAccount(owner, executionOptions)));
            return result;
        }
    }

    /// <summary>
    /// Whether an account with the same secret, user name and issuer is in the keychain; the entries found, each with
    /// its registration as its creation time (local), in <paramref name="existingEntries"/>.
    /// </summary>
    public bool IsTotpAccountRegistered(GlobalState owner, ExecutionOptions executionOptions, SerializableTotpAccount account, out List<Kdbx.Entry> existingEntries)
    {
        lock (keychain)
        {
            // Every stored account is decrypted to compare secrets. The secret is compared
            // ignoring case, and user name and issuer exactly, with null equal to empty. The out
            // list is assigned even when nothing matches. Each match becomes a Kdbx entry carrying
            // only its id and its three times converted from UTC.
            existingEntries = keychain.TotpAccounts
                .Select(entry => (Entry: entry, Account: entry.ToAccount(owner, executionOptions)))
                .Where(pair => string.Equals(pair.Account.TotpSecret, account.TotpSecret, StringComparison.OrdinalIgnoreCase)
                               && string.Equals(pair.Account.Username ?? string.Empty, account.Username ?? string.Empty, StringComparison.Ordinal)
                               && string.Equals(pair.Account.Issuer ?? string.Empty, account.Issuer ?? string.Empty, StringComparison.Ordinal))
                .Select(pair => new Kdbx.Entry
                {
                    UUID = pair.Account.Id,
                    Times = new Kdbx.Times
                    {
                        CreationTime = pair.Account.RegistrationDateUtc.ToLocalTime(),
                        LastModificationTime = pair.Account.LastModifiedDateUtc.ToLocalTime(),
                        LastAccessTime = pair.Account.LastUsedDateUtc.ToLocalTime()
                    }
                })
                .ToList();

            return existingEntries.Count > 0;
        }
    }

    /// <summary>
    /// Adds the account to the keychain and saves it; an account without an id is given one (on the account itself).
    /// </summary>
    public void AddTotpAccount(GlobalState owner, ExecutionOptions executionOptions, SerializableTotpAccount account)
    {
        lock (keychain)
        {
            // The new id is written onto the caller's object, so the caller can later pass it to
            // EditTotpAccount or DeleteTotpAccount. No duplicate check is made here;
            // IsTotpAccountRegistered does that separately.
            if (string.IsNullOrEmpty(account.Id))
            {
                account.Id = Guid.NewGuid().ToString();
            }

            keychain.TotpAccounts.Add(TotpEntry.From(owner, executionOptions, account));
            Save(owner, executionOptions);
        }
    }

    /// <summary>
    /// Replaces the account of the same id and saves the keychain, its modification now.
    /// </summary>
    public void EditTotpAccount(GlobalState owner, ExecutionOptions executionOptions, SerializableTotpAccount account)
    {
        lock (keychain)
        {
            // The entry is looked up before the modification time is set, so an unknown id throws
            // without touching the caller's account. The caller's object receives the new time,
            // and the stored entry is rebuilt from it, encrypting the secret again.
            int index = FindTotpAccount(owner, executionOptions, account.Id);
            account.LastModifiedDateUtc = DateTime.UtcNow;
            keychain.TotpAccounts[index] = TotpEntry.From(owner, executionOptions, account);
            Save(owner, executionOptions);
        }
    }

    /// <summary>
    /// Removes the account of the same id from the keychain and saves it; an id that is not there changes nothing.
    /// </summary>
    public void DeleteTotpAccount(GlobalState owner, ExecutionOptions executionOptions, SerializableTotpAccount account)
    {
        lock (keychain)
        {
            // Ids are compared ordinally, so case matters; every entry with the id is removed.
            if (keychain.TotpAccounts.RemoveAll(entry => entry.Id == account.Id) > 0)
            {
                Save(owner, executionOptions);
            }
        }
    }

    /// <summary>
    /// The account of the id; with <paramref name="updateUsage"/> it is marked as used now and the keychain saved.
    /// </summary>
    public SerializableTotpAccount IncrementAccountUsage(GlobalState owner, ExecutionOptions executionOptions, string id, bool updateUsage)
    {
        lock (keychain)
        {
            int index = FindTotpAccount(owner, executionOptions, id);
            // The decrypted copy gets the new time for the return value. The stored entry's time
            // is set directly, so the secret is not encrypted again.
            SerializableTotpAccount account = keychain.TotpAccounts[index].ToAccount(owner, executionOptions);

            if (updateUsage)
            {
                account.LastUsedDateUtc = DateTime.UtcNow;
                keychain.TotpAccounts[index].LastUsedDateUtc = account.LastUsedDateUtc;
                Save(owner, executionOptions);
            }

            return account;
        }
    }

    /// <summary>
    /// Callers hold the keychain lock, since the index is only valid until the list changes. Ids
    /// compare ordinally, and an unknown id throws instead of returning -1.
    /// </summary>
    private int FindTotpAccount(GlobalState owner, ExecutionOptions executionOptions, string id)
    {
        int index = keychain.TotpAccounts.FindIndex(entry => entry.Id == id);

        if (index < 0)
        {
            throw new ValidationException(owner, executionOptions, "itgencrc005", $"There is no TOTP account with id '{id}' in the keychain.", "Add the account first.");
        }

        return index;
    }

    /// <summary>
    /// Sets the password that an export asks for. When one is set, the current one must be given.
    /// </summary>
    public void SetExportPassword(GlobalState owner, ExecutionOptions executionOptions, string currentExportPassword, string newExportPassword)
    {
        lock (keychain)
        {
            // With a password already set, the current one must match before anything changes;
            // with none set, any current value passes.
            CheckExportPassword(owner, executionOptions, currentExportPassword);

            // A fresh 16-byte random salt is made each time. An empty new password clears both
            // salt and hash, which turns the export check off. The salt is assigned first because
            // the hash reads it from the keychain.
            keychain.ExportPasswordSalt = string.IsNullOrEmpty(newExportPassword) ? null : Convert.ToBase64String(RandomNumberGenerator.GetBytes(16));
            keychain.ExportPasswordHash = string.IsNullOrEmpty(newExportPassword) ? null : HashExportPassword(newExportPassword, keychain.ExportPasswordSalt);

            Save(owner, executionOptions);
        }
    }

    /// <summary>
    /// Writes all credentials to a file in the XML format of KeePass 2.
    /// </summary>
    public void ExportAllKeePassXmlV2(GlobalState owner, ExecutionOptions executionOptions, string password, string path)
    {
        Export(owner, executionOptions, password, path, entry => true);
    }

    /// <summary>
    /// Writes the credentials of one database to a file in the XML format of KeePass 2.
    /// </summary>
    public void ExportSpecificKeePassXmlV2(GlobalState owner, ExecutionOptions executionOptions, string password, string path, string groupName, string databaseName)
    {
        Export(owner, executionOptions, password, path, entry => entry.Matches(groupName, databaseName));
    }

    /// <summary>
    /// Reads the credentials of a file in the XML format of KeePass 2 that an export wrote. An entry
    /// replaces stored credentials that were updated before the file was written.
    /// </summary>
    /// <param name="fileLastWriteTimeUtc">When the file was written.</param>
    public void ImportKeePassXmlV2(GlobalState owner, ExecutionOptions executionOptions, string path, DateTime fileLastWriteTimeUtc)
    {
        // The file is parsed before the lock is taken, so a parse error leaves the keychain
        // unchanged.
        XDocument document = XDocument.Parse(FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, path), LoadOptions.None);

        int imported = 0;

        lock (keychain)
        {
            // Descendants finds Entry elements at any depth, so the group nesting in the file does
            // not matter; the group comes from its own string field.
            foreach (XElement entryElement in document.Descendants("Entry"))
            {
                // Fields are keyed by their Key element. When a key repeats, the first value wins,
                // and a missing Key becomes the empty key.
                Dictionary<string, string> fields = entryElement.Elements("String")
                    .GroupBy(field => (string)field.Element("Key") ?? string.Empty)
                    .ToDictionary(group => group.Key, group => (string)group.First().Element("Value"));

                // Only entries an export of the keychain wrote name their data container.
                if (!fields.TryGetValue(FieldDatabase, out string databaseName) || string.IsNullOrEmpty(databaseName))
                {
                    continue;
                }

                // A missing group or alias stays null, which Matches treats as empty, so an
                // exported empty value finds the same stored entry.
                fields.TryGetValue(FieldGroup, out string groupName);
                fields.TryGetValue(FieldAlias, out string alias);

                KeychainEntry existing = keychain.Entries.FirstOrDefault(entry => entry.Matches(groupName, databaseName, alias));

                // An entry is skipped only when the stored one was updated strictly later than the
                // file was written. With no stored entry, or no stored update time, the lifted
                // comparison is false and the file wins. Example: stored at 10:05 with file at
                // 10:00 keeps the stored entry; stored at 09:55 replaces it.
                if (existing?.DateLastUpdatedUtc > fileLastWriteTimeUtc)
                {
                    continue;
                }

                fields.TryGetValue("UserName", out string userLogOnCode);
                fields.TryGetValue("Password", out string password);
                fields.TryGetValue(FieldProvider, out string providerName);
                fields.TryGetValue(FieldDataContainerId, out string dataContainerId);

                // Only user name, password, provider and data container id come from the file, and
                // no OAuth token is read. The file's write time is passed as the update time, so
                // importing the same file again replaces these entries again, because equal times
                // are not skipped.
                var credentials = new Credentials(owner, executionOptions, userLogOnCode, password, null, null, providerName, dataContainerId, fileLastWriteTimeUtc);

                // Removing a null entry changes nothing, so a container not yet stored is simply
                // added.
                keychain.Entries.Remove(existing);
                keychain.Entries.Add(KeychainEntry.From(owner, executionOptions, groupName, databaseName, alias, credentials));

                imported++;
            }

            // The keychain is saved even when no entry was imported.
            Save(owner, executionOptions);
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"Imported the credentials of {imported:N0} data containers from '{path}'.", "itgencrc002", LoggingLevel.Info);
    }

    /// <summary>
    /// The five Draritix field keys are written by ToKeePassEntry and read back by
    /// ImportKeePassXmlV2. They must stay the same in both, or exported entries are skipped on
    /// import.
    /// </summary>
    private const string FieldGroup = "DraritixGroup";

    private const string FieldDatabase = "DraritixDatabase";

    private const string FieldAlias = "DraritixAlias";

    private const string FieldProvider = "DraritixProvider";

    private const string FieldDataContainerId = "DraritixDataContainerId";

    /// <summary>
    /// The export password is checked and the XML is built under the keychain lock, decrypting each
    /// selected entry. The file is written after the lock is released.
    /// </summary>
    private void Export(GlobalState owner, ExecutionOptions executionOptions, string password, string path, Func<KeychainEntry, bool> selection)
    {
        XElement root;
        int exported;

        lock (keychain)
        {
            CheckExportPassword(owner, executionOptions, password);

            KeychainEntry[] entries = keychain.Entries.Where(selection).ToArray();

            exported = entries.Length;

            // Entries become a root group named Draritix that holds one subgroup per group name,
            // with null grouped together with empty.
            root = new XElement("Group",
                new XElement("Name", "Draritix"),
                entries.GroupBy(entry => entry.GroupName ?? string.Empty).Select(group =>
                    new XElement("Group",
                        new XElement("Name", group.Key),
                        group.Select(entry => ToKeePassEntry(owner, executionOptions, entry)))));
        }

        var document = new XDocument(new XDeclaration("1.0", "utf-8", "yes"), new XElement("KeePassFile", new XElement("Root", root)));

        // XDocument.ToString leaves out the declaration, so the declaration is written in front of
        // the document text.
        FileBasicUtility.WriteAllTextToFile(owner, executionOptions, path, document.Declaration + Environment.NewLine + document.ToString());

        DraritixTrace.WriteLine(owner, executionOptions, $"Exported the credentials of {exported:N0} data containers to '{path}'.", "itgencrc003", LoggingLevel.Info);
    }

    private static XElement ToKeePassEntry(GlobalState owner, ExecutionOptions executionOptions, KeychainEntry entry)
    {
        Credentials credentials = entry.ToCredentials(owner, executionOptions);

        // Null values become empty strings, and only the password field is marked ProtectInMemory.
        XElement Field(string key, string value, bool protect = false) =>
            new XElement("String", new XElement("Key", key), protect ? new XElement("Value", new XAttribute("ProtectInMemory", "True"), value ?? string.Empty) : new XElement("Value", value ?? string.Empty));

        return new XElement("Entry",
            Field("Title", string.IsNullOrEmpty(entry.Alias) ? entry.DatabaseName : entry.DatabaseName + " " + entry.Alias),
            Field("UserName", credentials.UserLogOnCode),
            Field("Password", credentials.Password, true),
            Field(FieldGroup, entry.GroupName),
            Field(FieldDatabase, entry.DatabaseName),
            Field(FieldAlias, entry.Alias),
            Field(FieldProvider, entry.ProviderName),
            Field(FieldDataContainerId, entry.DataContainerId));
    }

    private void CheckExportPassword(GlobalState owner, ExecutionOptions executionOptions, string password)
    {
        // With no stored hash, exports need no password. A null password is hashed as empty, and
        // the two hashes are compared in fixed time.
        if (keychain.ExportPasswordHash != null
            && !CryptographicOperations.FixedTimeEquals(Convert.FromBase64String(keychain.ExportPasswordHash), Convert.FromBase64String(HashExportPassword(password ?? string.Empty, keychain.ExportPasswordSalt))))
        {
            throw new ValidationException(owner, executionOptions, "itgencrc004", "The export password of the keychain is not correct.", "Give the export password that was set for the keychain.");
        }
    }

    private static string HashExportPassword(string password, string salt)
    {
        // Uses PBKDF2 with SHA-256, 100,000 iterations and a 32-byte output, returned as Base64.
        // The salt must be the Base64 text that SetExportPassword stores.
        return Convert.ToBase64String(Rfc2898DeriveBytes.Pbkdf2(password, Convert.FromBase64String(salt), 100_000, HashAlgorithmName.SHA256, 32));
    }

    private void Save(GlobalState owner, ExecutionOptions executionOptions)
    {
        lock (FileLock)
        {
            // The whole keychain is serialized and replaces the file atomically, under the static
            // lock that the constructor's read also holds.
            FileBasicUtility.EnsureDirectoryExists(owner, executionOptions, Path.GetDirectoryName(filePath));

            FileBasicUtility.WriteAllTextToFileAtomic(owner, executionOptions, filePath, JsonSerializer.Serialize(keychain));
        }
    }

    /// <summary>
    /// Contents of the keychain file.
    /// </summary>
    private sealed class KeychainFile
    {
        /// <summary>
        /// Property names are the JSON keys of the keychain file, so renaming one drops that data
        /// when an existing file is read.
        /// </summary>
        public List<KeychainEntry> Entries { get; set; } = new();

        public string ExportPasswordSalt { get; set; }

        public string ExportPasswordHash { get; set; }

        public List<TotpEntry> TotpAccounts { get; set; } = new();
    }

    /// <summary>
    /// A TOTP account of the Authenticator, its secret encrypted with the fixed key.
    /// </summary>
    private sealed class TotpEntry
    {
        public string Id { get; set; }

        public string Username { get; set; }

        public string Issuer { get; set; }

        /// <summary>
        /// Only this encrypted form of the secret is serialized.
        /// </summary>
        public byte[] EncryptedTotpSecret { get; set; }

        public string Algorithm { get; set; }

        public int GenerationInterval { get; set; }

        public int PasswordLength { get; set; }

        public DateTime? StartOfEpoch { get; set; }

        public DateTime LastUsedDateUtc { get; set; }

        public DateTime LastModifiedDateUtc { get; set; }

        public DateTime RegistrationDateUtc { get; set; }

        public string OriginalUrl { get; set; }

        /// <summary>
        /// Copies every field and encrypts the secret; the times are taken as given and none is set
        /// here.
        /// </summary>
        public static TotpEntry From(GlobalState owner, ExecutionOptions executionOptions, SerializableTotpAccount account) => new()
        {
            Id = account.Id,
            Username = account.Username,
            Issuer = account.Issuer,
            EncryptedTotpSecret = SecurityUtility.EncryptPasswordFixedKey(owner, executionOptions, account.TotpSecret),
            Algorithm = account.Algorithm,
            GenerationInterval = account.GenerationInterval,
            PasswordLength = account.PasswordLength,
            StartOfEpoch = account.StartOfEpoch,
            LastUsedDateUtc = account.LastUsedDateUtc,
            LastModifiedDateUtc = account.LastModifiedDateUtc,
            RegistrationDateUtc = account.RegistrationDateUtc,
            OriginalUrl = account.OriginalUrl
        };

        /// <summary>
        /// Decrypts the secret anew on each call.
        /// </summary>
        public SerializableTotpAccount ToAccount(GlobalState owner, ExecutionOptions executionOptions) =>
            new(Id, Username, Issuer, SecurityUtility.DecryptPasswordFixedKey(owner, executionOptions, EncryptedTotpSecret, true, Id), GenerationInterval, PasswordLength, StartOfEpoch, Algorithm, LastUsedDateUtc, LastModifiedDateUtc, RegistrationDateUtc, OriginalUrl);
    }

    /// <summary>
    /// Credentials of one data container, the secrets encrypted with the fixed key.
    /// </summary>
    private sealed class KeychainEntry
    {
        /// <summary>
        /// These are the types a stored description maps back to; an unknown or null description
        /// becomes RefreshToken in ToCredentials.
        /// </summary>
        private static readonly OAuthTokenType[] KnownTokenTypes = { OAuthTokenType.AuthorizationCode, OAuthTokenType.AccessToken, OAuthTokenType.RefreshToken, OAuthTokenType.ClientCredentials };

        public string GroupName { get; set; }

        public string DatabaseName { get; set; }

        public string Alias { get; set; }

        public string UserLogOnCode { get; set; }

        public byte[] EncryptedPassword { get; set; }

        public string ProviderName { get; set; }

        public string DataContainerId { get; set; }

        public byte[] EncryptedToken { get; set; }

        public string TokenType { get; set; }

        public DateTime? TokenExpiresUtc { get; set; }

        public string TokenClientId { get; set; }

        public byte[] EncryptedTokenClientSecret { get; set; }

        public string TokenRedirectUri { get; set; }

        /// <summary>
        /// Compared with a file's write time on import; a null value never keeps an entry from
        /// being replaced.
        /// </summary>
        public DateTime? DateLastUpdatedUtc { get; set; }

        /// <summary>
        /// Names compare ignoring case, with null equal to empty, so a null group and an empty
        /// group are the same group.
        /// </summary>
        public bool Matches(string groupName, string databaseName) =>
            string.Equals(GroupName ?? string.Empty, groupName ?? string.Empty, StringComparison.OrdinalIgnoreCase)
            && string.Equals(DatabaseName ?? string.Empty, databaseName ?? string.Empty, StringComparison.OrdinalIgnoreCase);

        public bool Matches(string groupName, string databaseName, string alias) =>
            Matches(groupName, databaseName) && string.Equals(Alias ?? string.Empty, alias ?? string.Empty, StringComparison.OrdinalIgnoreCase);

        public static KeychainEntry From(GlobalState owner, ExecutionOptions executionOptions, string groupName, string databaseName, string alias, Credentials credentials)
        {
            // Without a token, the type, expiry, client id and redirect URI stay null.
            OAuthToken token = credentials.OAuthToken;

            // Credentials without an update time are stamped with the current UTC time.
            return new KeychainEntry
            {
                GroupName = groupName,
                DatabaseName = databaseName,
                Alias = alias,
                UserLogOnCode = credentials.UserLogOnCode,
                EncryptedPassword = SecurityUtility.EncryptPasswordFixedKey(owner, executionOptions, credentials.Password),
                ProviderName = credentials.ProviderName,
                DataContainerId = credentials.DataContainerId,
                EncryptedToken = SecurityUtility.EncryptPasswordFixedKey(owner, executionOptions, token?.TokenValue),
                TokenType = token?.Type?.Description,
                TokenExpiresUtc = token?.ExpiresUtc,
                TokenClientId = token?.ClientId,
                EncryptedTokenClientSecret = SecurityUtility.EncryptPasswordFixedKey(owner, executionOptions, token?.ClientSecret),
                TokenRedirectUri = token?.RedirectUri,
                DateLastUpdatedUtc = credentials.DateLastUpdatedUtc ?? DateTime.UtcNow
            };
        }

        public Credentials ToCredentials(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The token is decrypted first, and only a non-empty value rebuilds an OAuthToken,
            // which also receives the entry's provider name.
            string tokenValue = SecurityUtility.DecryptPasswordFixedKey(owner, executionOptions, EncryptedToken, true, DatabaseName);

            OAuthToken token = string.IsNullOrEmpty(tokenValue)
                ? null
                : new OAuthToken(owner, executionOptions, tokenValue, KnownTokenTypes.FirstOrDefault(type => type.Description == TokenType) ?? OAuthTokenType.RefreshToken, TokenExpiresUtc, TokenClientId, SecurityUtility.DecryptPasswordFixedKey(owner, executionOptions, EncryptedTokenClientSecret, true, DatabaseName), TokenRedirectUri, null) { ProviderName = ProviderName };

            // Each call decrypts again and returns a new Credentials object.
            return new Credentials(owner, executionOptions, UserLogOnCode, SecurityUtility.DecryptPasswordFixedKey(owner, executionOptions, EncryptedPassword, true, DatabaseName), token, null, ProviderName, DataContainerId, DateLastUpdatedUtc);
        }
    }
}
