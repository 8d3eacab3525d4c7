/*
 * Holds two immutable records: one file or folder entry, addressed by a slash-separated path, with
 * size, UTC timestamps, a version string and string properties, and one change set pairing a list
 * of folder paths with a cursor string. Each constructor only stores its arguments, apart from the
 * entry's name and properties defaults, and every member is a read-only property, so instances
 * never change after construction.
 */
using System;
using System.Collections.Generic;

namespace Draritix.Data
{
    /// <summary>
    /// Entry for file management.
    /// </summary>
    public sealed class FileManagementEntry
    {
        /// <summary>
        /// One shared empty dictionary stands in for missing properties, so Properties never
        /// returns null without allocating per entry.
        /// </summary>
        private static readonly IReadOnlyDictionary<string, string> EmptyProperties = new Dictionary<string, string>();

        private readonly string path;
        private readonly string name;
        private readonly bool isFolder;
        private readonly long size;
        private readonly DateTime createdUtc;
        private readonly DateTime modifiedUtc;
        private readonly string version;
        private readonly IReadOnlyDictionary<string, string> properties;

        public FileManagementEntry(string   path,
                                   bool     isFolder,
                                   long     size,
                                   DateTime createdUtc,
                                   DateTime modifiedUtc,
                                   string   version,
                                   IReadOnlyDictionary<string, string> properties = null)
        {
            this.path = path;
            // Takes the text after the last '/', so "docs/a.txt" gives "a.txt"; with no slash
            // LastIndexOf returns -1, the start becomes 0 and the whole path is the name; a
            // trailing '/' yields an empty name, and a null path throws here.
            name = path.Substring(path.LastIndexOf('/') + 1);

            this.isFolder = isFolder;
            this.size = size;
            this.createdUtc = createdUtc;
            this.modifiedUtc = modifiedUtc;
            this.version = version;
            // Callers may omit properties; null is replaced by the shared empty dictionary.
            this.properties = properties ?? EmptyProperties;
        }

        public string Path
        {
            get
            {
                return path;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public bool IsFolder
        {
            get
            {
                return isFolder;
            }
        }

        public long Size
        {
            get
            {
                return size;
            }
        }

        public DateTime CreatedUtc
        {
            get
            {
                return createdUtc;
            }
        }

        public DateTime ModifiedUtc
        {
            get
            {
                return modifiedUtc;
            }
        }

        public string Version
        {
            get
            {
                return version;
            }
        }

        public IReadOnlyDictionary<string, string> Properties
        {
            get
            {
                return properties;
            }
        }
    }

    /// <summary>
    /// Changes since the previous call to the provider.
    /// </summary>
    public sealed class FileManagementChanges
    {
        private readonly IReadOnlyList<string> changedFolderPaths;
        private readonly string cursor;

        public FileManagementChanges(IReadOnlyList<string> changedFolderPaths,
                                    string cursor)
        {
            // Unlike the entry's properties, a null list is stored as is, so ChangedFolderPaths
            // can return null.
            this.changedFolderPaths = changedFolderPaths;
            this.cursor = cursor;
        }

        public IReadOnlyList<string> ChangedFolderPaths
        {
            get
            {
                return changedFolderPaths;
            }
        }

        public string Cursor
        {
            get
            {
                return cursor;
            }
        }
    }
}
