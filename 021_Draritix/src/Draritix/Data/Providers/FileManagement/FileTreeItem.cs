using System;

using System.Collections.Generic;
using System.Globalization;

namespace Draritix.Data.Providers.FileManagement
{
    /// <summary>
    /// Description of an item of a file tree as it comes from a platform.
    /// </summary>
    public sealed class FileTreeItem
    {
        private readonly string _name;

        private readonly bool _isFolder;

        private readonly string _kind;

        private string _partition;

        private string _id;

        private object _tag;

        /// <summary>
        /// Zero may also mean the size is unknown, because FileTreeSource.ToSize returns zero for a
        /// missing or unreadable value.
        /// </summary>
        private long _size;

        /// <summary>
        /// DateTime.MinValue marks an unknown moment. SetDate records nothing for it, and
        /// FileTreeSource.ToUtc returns it for a value it cannot read. The same holds for the
        /// modified moment below.
        /// </summary>
        private DateTime _createdUtc = DateTime.MinValue;

        private DateTime _modifiedUtc = DateTime.MinValue;

        private string _version;

        /// <summary>
        /// The dictionary is handed out as is, so callers may change it directly. Keys use the
        /// default ordinal comparer, so names that differ only in case are separate properties.
        /// </summary>
        private readonly Dictionary<string, string> _properties = new Dictionary<string, string>();

        /// <summary>
        /// Creates a description of an item.
        /// </summary>
        /// <param name="name">Name of the item.</param>
        /// <param name="isFolder">Whether the item contains items of itself.</param>
        /// <param name="kind">Kind of item.</param>
        public FileTreeItem(string name, bool isFolder, string kind)
        {
            _name     = name;
            _isFolder = isFolder;
            _kind     = kind;
        }

        /// <summary>
        /// Name of the item.
        /// </summary>
        public string Name => _name;

        /// <summary>
        /// Whether the item contains items of itself.
        /// </summary>
        public bool IsFolder => _isFolder;

        /// <summary>
        /// Kind of item.
        /// </summary>
        public string Kind => _kind;

        /// <summary>
        /// Partition the item resides in, when it could be determined.
        /// </summary>
        public string Partition
        {
            get { return _partition; }

            set { _partition = value; }
        }

        /// <summary>
        /// Identification of the item at the platform.
        /// </summary>
        public string Id
        {
            get { return _id; }

            set { _id = value; }
        }

        /// <summary>
        /// Native tag of the item, as recorded by the data adapter.
        /// </summary>
        public object Tag
        {
            get { return _tag; }

            set { _tag = value; }
        }

        /// <summary>
        /// Size of the item in bytes.
        /// </summary>
        public long Size
        {
            get { return _size; }

            set { _size = value; }
        }

        /// <summary>
        /// Moment of creation of the item.
        /// </summary>
        public DateTime CreatedUtc
        {
            get { return _createdUtc; }

            set { _createdUtc = value; }
        }

        /// <summary>
        /// Moment of the last recorded change of the item.
        /// </summary>
        public DateTime ModifiedUtc
        {
            get { return _modifiedUtc; }

            set { _modifiedUtc = value; }
        }

        /// <summary>
        /// Recorded version of the item.
        /// </summary>
        public string Version
        {
            get { return _version; }

            set { _version = value; }
        }

        /// <summary>
        /// Additional recorded properties of the item.
        /// </summary>
        public Dictionary<string, string> Properties => _properties;

        /// <summary>
        /// Records a property of the item when a value is known.
        /// </summary>
        /// <param name="name">Name of the property.</param>
        /// <param name="value">Recorded value.</param>
        /// <returns>The description, to allow chaining.</returns>
        public FileTreeItem Set(string name, string value)
        {
            // A null, empty or blank value keeps an earlier value of the same name rather than
            // clearing it. A recorded value is trimmed, so " Draft " is stored as "Draft".
            if (!string.IsNullOrWhiteSpace(value))
            {
                Properties[name] = value.Trim();
            }

            return this;
        }

        /// <summary>
        /// Records a date property of the item when a value is known.
        /// </summary>
        /// <param name="name">Name of the property.</param>
        /// <param name="value">Recorded value.</param>
        /// <returns>The description, to allow chaining.</returns>
        public FileTreeItem SetDate(string name, DateTime? value)
        {
            // Null and MinValue record nothing. Only the date is kept, in invariant digits and
            // without converting the time zone. A late-evening local value and its UTC equivalent
            // can therefore record different days.
            if (value.HasValue && value.Value != DateTime.MinValue)
            {
                Properties[name] = value.Value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }

            return this;
        }
    }
}
