/*
 * Keeps a drive in memory as a tree of DirectoryInfo nodes under RootDirectory, and every file in
 * it is a VersionAwareFileInfo. A file's Id is its current version Guid, and its FileVersions
 * dictionary keeps earlier snapshots keyed by their old Ids. Paths are backslash-separated and
 * relative to the root, so the root's own path is an empty string; they are resolved one segment
 * at a time from RootDirectory. Lookups by id or version walk the whole tree depth-first. Each
 * change appends the affected directory's id to a change log, and the log's length serves as a
 * sequence number for GetDirectoriesChangedSince.
 */
using Defaults;

namespace Draritix.Drive.Repository.InMemory;

/// <summary>
/// Repository using in-memory structures, especially useful for testing and finding the fastest possible response times.
/// </summary>
public class InMemoryRepo:ICloudRepo
{
    /// <summary>
    /// Each instance builds its own seed tree: the root (id 1), an empty SubDir1 (11), and SubDir2
    /// (12) holding two files.
    /// </summary>
    internal DirectoryInfo RootDirectory = InitializeRoot();

    /// <summary>
    /// Builds the fixed seed tree, with a small file and a 10000-byte file in SubDir2.
    /// </summary>
    private static DirectoryInfo InitializeRoot()
    {
        // we will create a file with dummy content with almost 10k size.
        // this helps with checking huge file support in UIs.
        byte[] dataBytes = System.Text.Encoding.UTF8.GetBytes("Dit is dummy content");
        // Fills the buffer by repeating the dummy bytes; Math.Min shortens the last copy so
        // BlockCopy never writes past the end. The text is 20 UTF-8 bytes, so this takes 500 full
        // copies and none is partial.
        byte[] largeDataBytes = new byte[10000];
        int copyIndex = 0;
        while (copyIndex < largeDataBytes.Length)
        {
            var length = Math.Min(dataBytes.Length, largeDataBytes.Length - copyIndex);
            System.Buffer.BlockCopy(dataBytes, 0, largeDataBytes, copyIndex, length);
            copyIndex += length;
        }

        // The largest seeded id is 12, so the first CreateDirectory hands out id 13.
        DirectoryInfo rootDir = new DirectoryInfo()
                                {
                                    Name = RootDefaults.RootPath,
                                    Id   = RootDefaults.RootId,
                                    Files = new List<Repository.FileInfo>(),
                                    SubDirectories = new List<DirectoryInfo>()
                                           {
                                               new DirectoryInfo()
                                               {
                                                   Name  = "SubDir1", Id = 11,
                                                   Files = new List<Repository.FileInfo>(),
                                                   SubDirectories = new List<DirectoryInfo>()
                                               },
                                               new DirectoryInfo()
                                               {
                                                   Name  = "SubDir2", Id = 12,
                                                   Files = new List<Repository.FileInfo>()
                                                           {
                                                               new VersionAwareFileInfo()
                                                               {
                                                                   // File1 holds the dummy byte array itself as its
                                                                   // Data. Each seeded file gets a fresh Guid as its
                                                                   // current version.
                                                                   Name              = "File1.txt",
                                                                   Size              = dataBytes.Length,
                                                                   Data              = dataBytes,
                                                                   CreationDate      = DateTime.Now.AddDays(-15),
                                                                   LastModifiedDate  = DateTime.Now.AddDays(-10),
                                                                   Id                = Guid.NewGuid()
                                                               },
                                                               new VersionAwareFileInfo()
                                                               {
                                                                   Name              = "File2.txt",
                                                                   Size              = largeDataBytes.Length,
                                                                   Data              = largeDataBytes,
                                                                   CreationDate      = DateTime.Now.AddDays(-5),
                                                                   LastModifiedDate  = DateTime.Now.AddDays(-1),
                                                                   Id                = Guid.NewGuid()
                                                               }
                                                           },
                                                   SubDirectories = new List<DirectoryInfo>()
                                               },
                                           }
                                };

        return rootDir;
    }
    
    /// <summary>
    /// One directory id is appended per change to that directory, and duplicates are kept. The
    /// list's length is the sequence number that GetLatestChange returns.
    /// </summary>
    private readonly List<int> _directoryChangeLog = [];
    
    /// <summary>
    /// Maps every file and every stored version in the tree to an R, then lets sort reduce the
    /// whole list to a single result.
    /// </summary>
    private R GetObjectById<P, R>(
        Func<P, VersionAwareFileInfo, R> map,
        Func<IList<R>, R> sort,
        P payload)
    {
        var results = new List<R>();
        GetObjectByVersion(RootDirectory, payload, ref results, map);
        return sort(results);
    }
    
    /// <summary>
    /// Walks depth-first, adding each file's stored versions before the file itself. Cast throws
    /// InvalidCastException if any entry in Files is not a VersionAwareFileInfo.
    /// </summary>
    private static void GetObjectByVersion<P, R>(
        DirectoryInfo dir, P payload, ref List<R> results,
        Func<P, VersionAwareFileInfo, R> map)
    {
        foreach (VersionAwareFileInfo file in dir.Files.Cast<VersionAwareFileInfo>())
        {
            // FileVersions stays null until SetFileContents first keeps a snapshot of the file.
            if (file.FileVersions != null)
            {
                foreach (var item in file.FileVersions)
                {
                    results.Add(map(payload, item.Value));
                }
            }

            results.Add(map(payload, file));
        }

        foreach (DirectoryInfo nested in dir.SubDirectories)
        {
            GetObjectByVersion(nested, payload, ref results, map);
        }
    }


    /// <summary>
    /// Throws a validation DriveFailure instead of returning null when no directory in the tree has
    /// this id.
    /// </summary>
    public DirectoryInfo GetDirectoryById(int Id)
    {
        var directory = GetDirectoryById(RootDirectory, Id);
        
        return directory ?? throw DriveFailure.Validation("itgendrv125", $"There is no directory with id {Id}.");
    }

    /// <summary>
    /// Pre-order search for the first directory with a matching id. Select is lazy, so
    /// FirstOrDefault stops descending once a match is found.
    /// </summary>
    private static DirectoryInfo GetDirectoryById(DirectoryInfo dir, int id)
    {
        if (dir.Id == id)
        {
            return dir;
        }

        return dir.SubDirectories
                  .Select(subdirectory => new { subdirectory, found = GetDirectoryById(subdirectory, id) })
                  .Where(_ => _.found != null)
                  .Select(_ => _.found)
                  .FirstOrDefault();
    }

    /// <summary>
    /// For "SubDir2\File1.txt", it steps from the root into SubDir2 and then looks for File1.txt
    /// there. A name without a backslash is looked up in the root. It returns null if any directory
    /// on the way is missing.
    /// </summary>
    private VersionAwareFileInfo? GetFileByName(string path)
    {
        var segments = path.Split('\\');
        var fileName = segments.Last();

        var dir = RootDirectory;
        foreach (var segment in segments.SkipLast(1))
        {
            dir = dir.SubDirectories.Where(d => d.Name == segment).FirstOrDefault();
            if (dir == null)
            {
                return null;
            }
        }
        return dir.Files.Where(f => f.Name == fileName).FirstOrDefault() as VersionAwareFileInfo;
    }

    /// <summary>
    /// A missing file and an empty file both yield an empty array.
    /// </summary>
    public byte[] GetFileContentsByName(string Path)
    {
        var file = GetFileByName(Path);

        return file == null ? Array.Empty<byte>() : file.Data;
    }

    /// <summary>
    /// Matches either a file's current Id or a stored version's Id. For an older Guid it returns
    /// the snapshot object from FileVersions, not the live file.
    /// </summary>
    private VersionAwareFileInfo? GetFileById(Guid id)
    {
        VersionAwareFileInfo? sort(IList<VersionAwareFileInfo?> files)
        {
            return files
                .FirstOrDefault(file => file != null);
        }

        // A non-matching entry maps to null, so sort returns the first match in traversal order.
        VersionAwareFileInfo? map(Guid fileId, VersionAwareFileInfo file)
        {
            if(file.Id != fileId)
            {
                return null;
            }
            return file;
        }

        return GetObjectById<Guid, VersionAwareFileInfo?>(map, sort, id);
    }

    /// <summary>
    /// Returns a copy of a slice of the file. With Size 10000, startOffset 9990 and nrOfBytes 100,
    /// readSize is 10. An empty array is returned when the offset is at or past the end.
    /// </summary>
    public byte[] GetFileContentsById(Guid id, long startOffset, int nrOfBytes)
    {
        var file = GetFileById(id);

        if (file == null || startOffset >= file.Size || nrOfBytes <= 0)
        {
            return Array.Empty<byte>();
        }

        int readSize = (int)Math.Min(nrOfBytes, (file.Size - startOffset));

        byte[] dataBytes = new byte[readSize];

        Array.Copy(file.Data, startOffset, dataBytes, 0, readSize);

        return dataBytes;
    }

    /// <summary>
    /// If version is already known, it writes into that entry, resizing it when size differs.
    /// Otherwise the file found at path is snapshotted and given the new version with a zeroed
    /// buffer. Finally Data is copied in at startOffset, clipped to size.
    /// </summary>
    public bool SetFileContents(string path, Guid version, long startOffset, long size, byte[] Data)
    {
        if (size > System.Array.MaxLength)
        {
            return false;
        }

        // This may return a snapshot held in FileVersions, in which case the write goes to that
        // snapshot.
        var file = GetFileById(version);

        // if file version is not found, use the file at the path.
        if (file == null)
        {
            file = GetFileByName(path);
            if (file == null)
            {
                return false;
            }

            // Copy the file to introduce a new one. Use exact same information as the new version
            // is based on. If not, a race condition might mean overwriting data with the a different
            // version than provided.
            VersionAwareFileInfo newFile = new()
                                           {
                                               Name = file.Name,
                                               Size = file.Size,
                                               Data = file.Data,
                                               CreationDate = file.CreationDate,
                                               LastModifiedDate = file.LastModifiedDate,
                                               Id = file.Id
                                           };

            // Created lazily the first time this file gets a new version.
            if (file.FileVersions == null)
            {
                file.FileVersions = new Dictionary<Guid, VersionAwareFileInfo>();
            }

            // The snapshot is keyed by the old Id. It shares the old Data array, which keeps the
            // old bytes because the next lines give the live file a new array.
            file.FileVersions[file.Id] = newFile;

            // Use the current change identifier and set to the latest version.
            file.Id              = version;
            file.Size            = size;
            // The new buffer is zero-filled, so bytes outside this write stay zero and are not
            // carried over from the previous version.
            file.Data            = new byte[size];
            file.LastModifiedDate = DateTime.Now;

            // The live file now carries the new version Id, so this finds its directory for the
            // change log.
            var parentDirectory = GetFileParentDirectory(version, RootDirectory);
            AddToChangeLog(parentDirectory.Item1);
        }
        else if (file.Size != size)
        {
            byte[] newData = file.Data;
            // Array.Resize allocates a new array and copies the prefix that fits. The size check
            // above keeps the int cast within range.
            System.Array.Resize(ref newData, (int)size);
            file.Data = newData;
            file.Size             = size;
            file.LastModifiedDate = DateTime.Now;

            // For a snapshot, the lookup matches through FileVersions and logs the directory of
            // the live file that owns it.
            var parentDirectory = GetFileParentDirectory(version, RootDirectory);
            AddToChangeLog(parentDirectory.Item1);
        }

        // Copies min(Data.Length, size - startOffset) bytes, with a floor of 0. With size 100,
        // startOffset 90 and 20 bytes of Data, 10 bytes are copied; an offset at or past size
        // copies nothing.
        System.Array.Copy(Data, 0, file.Data, startOffset, Math.Max(0, Math.Min(Data.Length, size - startOffset)));
        return true;
    }

    /// <summary>
    /// Returns the new directory's id, or 0 if the parent path does not resolve or the parent
    /// already holds a file or directory with that name.
    /// </summary>
    public int CreateDirectory(string path)
    {
        var pathSegments = path.Split('\\');
        var parentSegments = pathSegments.SkipLast(1);
        var newDirectoryName = pathSegments.Last();
        var parentDir = GetDirectoryByPathSegments(parentSegments);
        if (parentDir == null || DirectoryContainsFileSystemObject(parentDir, newDirectoryName) )
        {
            return 0;
        }

        // The id is one more than the largest id anywhere in the tree, so deleting the directory
        // with the highest id lets that id be handed out again.
        var newDirId = GetNextDirectoryId(RootDirectory) + 1;

        parentDir.SubDirectories.Add(new DirectoryInfo(){
            Name = newDirectoryName,
            Id = newDirId,
            SubDirectories = new List<DirectoryInfo>(),
            Files = new List<Repository.FileInfo>()
        });
        AddToChangeLog(parentDir);
        return newDirId;
    }

    /// <summary>
    /// Fails if the version Guid is already in use as a current or stored version. The new file's
    /// buffer is zero-filled to the given size.
    /// </summary>
    public bool CreateFile(string path, Guid version, long size)
    {
        var pathSegments = path.Split('\\');
        var parentSegments = pathSegments.SkipLast(1);
        var newFilename = pathSegments.Last();
        var parentDir = GetDirectoryByPathSegments(parentSegments);
        if (parentDir == null || size > System.Array.MaxLength || DirectoryContainsFileSystemObject(parentDir, newFilename) || GetFileById(version) != null)
        {
            return false;
        }

        parentDir.Files.Add(new VersionAwareFileInfo(){
            Name = newFilename,
            Size = size,
            Data = new byte[size],
            CreationDate = DateTime.Now,
            LastModifiedDate = DateTime.Now,
            Id = version
        });
        AddToChangeLog(parentDir);

        return true;
    }

    /// <summary>
    /// The root maps to "", any other directory to its backslash-joined names (id 12 gives
    /// "SubDir2"), and an unknown id to null.
    /// </summary>
    public string? GetDirectoryPath(int id)
    {
        if(id == RootDirectory.Id)
        {
            return "";
        }
        var path = new List<string>();
        if(!GetDirectoryPath(RootDirectory, id, path))
        {
            return null;
        }
        return String.Join("\\", path);
    }

    /// <summary>
    /// Backtracking: it pushes each child's name, recurses, and pops the name if the branch fails,
    /// so on success path holds exactly the chain of names.
    /// </summary>
    private bool GetDirectoryPath(DirectoryInfo dir, int id, List<string> path)
    {
        foreach(var nested in dir.SubDirectories)
        {
            path.Add(nested.Name);
            if(nested.Id == id || GetDirectoryPath(nested, id, path))
            {
                return true;
            }
            path.RemoveAt(path.Count-1);
        }
        return false;
    }

    /// <summary>
    /// Returns the largest Id in this subtree, including dir's own.
    /// </summary>
    private static int GetNextDirectoryId(DirectoryInfo dir)
    {
        return dir.SubDirectories
            .Select(GetNextDirectoryId)
            .Append(dir.Id)
            .Max();
    }
    
    private void AddToChangeLog(DirectoryInfo directory)
    {
        // Guards against the null parent that GetFileParentDirectory returns when no file matches.
        if (directory != null)
        {
            _directoryChangeLog.Add(directory.Id);
        }
    }
    
    /// <summary>
    /// Callers keep this value and later pass it to GetDirectoriesChangedSince.
    /// </summary>
    public long GetLatestChange()
    {
        return _directoryChangeLog.Count;
    }

    /// <summary>
    /// Skips the entries logged before sequence and returns the distinct ids in order of first
    /// appearance. With log [1,12,1,13] and sequence 1, the result is [12,1,13]. A negative
    /// sequence counts from the start.
    /// </summary>
    public IReadOnlyList<int> GetDirectoriesChangedSince(long sequence)
    {
        var sinceActual = Math.Max(0L, sequence);

        var result = _directoryChangeLog
                                .Skip((Int32)sinceActual)
                                .Distinct()
                                .ToList();

        return result;
    }
    
    /// <summary>
    /// A stored version Guid also matches, and removing the file drops the live file and all its
    /// versions.
    /// </summary>
    public bool DeleteFile(Guid version)
    {
        var dirFile = GetFileParentDirectory(version, RootDirectory);
        DirectoryInfo? file = dirFile.Item1;
        FileInfo? fileInfo = dirFile.Item2;
        if (file == null || fileInfo == null)
        {
            return false;
        }

        file.Files.Remove(fileInfo);
        AddToChangeLog(file);

        return true;
    }

    /// <summary>
    /// The root has no parent here, so it cannot be deleted. The whole subtree goes with the
    /// removed directory.
    /// </summary>
    public bool DeleteDirectory(int id)
    {
        var dirParent = GetDirectoryParent(RootDirectory, id);
        DirectoryInfo? parent = dirParent.Item1;
        DirectoryInfo? dir = dirParent.Item2;
        if (parent == null || dir == null)
        {
            return false;
        }

        parent.SubDirectories.Remove(dir);
        AddToChangeLog(parent);

        return true;
    }

    /// <summary>
    /// Moves and renames at once. Any existing file or directory with newFileName in the target
    /// blocks the move, including the file itself when it stays in the same directory under the
    /// same name.
    /// </summary>
    public bool MoveFile(Guid version, string targetPath)
    {
        var dirFile = GetFileParentDirectory(version, RootDirectory);
        DirectoryInfo? parent = dirFile.Item1;
        FileInfo? file = dirFile.Item2;

        var pathSegments = targetPath.Split('\\');
        var parentSegments = pathSegments.SkipLast(1);
        var newFileName = pathSegments.Last();
        var target = GetDirectoryByPathSegments(parentSegments);

        if (parent == null || file == null || target == null || DirectoryContainsFileSystemObject(target, newFileName))
        {
            return false;
        }

        parent.Files.Remove(file);
        file.Name = newFileName;
        target.Files.Add(file);

        AddToChangeLog(parent);
        AddToChangeLog(target);

        return true;
    }

    public bool MoveDirectory(int id, string targetPath)
    {
        var dirParent = GetDirectoryParent(RootDirectory, id);
        DirectoryInfo? parent = dirParent.Item1;
        DirectoryInfo? dir = dirParent.Item2;

        var pathSegments = targetPath.Split('\\');
        var parentSegments = pathSegments.SkipLast(1);
        var newDirName = pathSegments.Last();
        var target = GetDirectoryByPathSegments(parentSegments);

        // Searching dir's own subtree for the target's id rejects moving a directory into itself
        // or into one of its descendants.
        if (parent == null || dir == null || target == null || DirectoryContainsFileSystemObject(target, newDirName) || GetDirectoryById(dir, target.Id) != null)
        {
            return false;
        }

        parent.SubDirectories.Remove(dir);
        dir.Name = newDirName;
        target.SubDirectories.Add(dir);

        AddToChangeLog(parent);
        AddToChangeLog(target);

        return true;
    }

    /// <summary>
    /// Matches a file's current Id or a key in its FileVersions, and always returns the live file
    /// with its parent. It returns (null, null) if nothing matches.
    /// </summary>
    private static (DirectoryInfo?, FileInfo? ) GetFileParentDirectory(Guid version, DirectoryInfo dir)
    {
        FileInfo? file = dir.Files.FirstOrDefault(file => file.Id == version || ((file as VersionAwareFileInfo)?.FileVersions?.ContainsKey(version) ?? false));
        if (file != null)
        {
            return (dir, file);
        }

        foreach(var nested in dir.SubDirectories)
        {
            var result = GetFileParentDirectory(version, nested);
            if (result.Item2 != null)
            {
                return result;
            }
        }

        return (null, null);
    }
    /// <summary>
    /// Only children are compared, so asking for the root's id yields (null, null).
    /// </summary>
    private static (DirectoryInfo?,DirectoryInfo?) GetDirectoryParent(DirectoryInfo dir, int id)
    {
        foreach(var nested in dir.SubDirectories)
        {
            if (nested.Id == id)
            {
                return (dir, nested);
            }

            var result = GetDirectoryParent(nested, id);
            if (result.Item2 != null)
            {
                return result;
            }
        }
        return (null, null);
    }

    /// <summary>
    /// Follows names with ordinal, case-sensitive comparison; no segments means the root.
    /// </summary>
    private DirectoryInfo? GetDirectoryByPathSegments(IEnumerable<string> segments)
    {
        var dir = RootDirectory;
        foreach (var segment in segments)
        {
            dir = dir.SubDirectories.FirstOrDefault(d => d.Name == segment);

            if (dir == null)
            {
                return null;
            }
        }

        return dir;
    }

    /// <summary>
    /// Files and subdirectories share one namespace, so a file and a directory in the same parent
    /// cannot have the same name.
    /// </summary>
    private static bool DirectoryContainsFileSystemObject(DirectoryInfo dir, string name)
    {
        return dir.Files.Any(file => file.Name == name)
            || dir.SubDirectories.Any(dir => dir.Name == name);
    }
}
