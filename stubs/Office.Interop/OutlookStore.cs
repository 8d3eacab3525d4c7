// Stand-in for the Outlook host's mail store (Microsoft.Office.Interop.Outlook): the session's stores, their folders and
// the folders' items, held in memory, with the folder tables through which Outlook hands out rows of item properties.
// A host program (or a check) makes the stores, folders and items with the stand-in's own constructors and Add methods,
// as Outlook's user would in Outlook; 030's Outlook provider lists, reads, changes and deletes them through the members
// that it calls. Entry ids are made here (store and folder ids the same way).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlDefaultFolders
    {
        olFolderInbox = 6,
        olFolderCalendar = 9,
        olFolderContacts = 10
    }

    public enum OlInspectorClose
    {
        olSave = 0,
        olDiscard = 1,
        olPromptForSave = 2
    }

    public enum OlObjectClass
    {
        olFolder = 2,
        olNavigationFolder = 167
    }

    public partial class NameSpace
    {
        private readonly List<Store> stores = new List<Store>();

        /// <summary>
        /// The name of the Exchange server of the user's mailbox; empty without an Exchange account.
        /// </summary>
        public string ExchangeMailboxServerName { get; set; } = string.Empty;

        public IEnumerable<Store> Stores => stores;

        /// <summary>
        /// Adds a store (a mail file or account) to the session; the first one holds the default folders.
        /// </summary>
        public Store AddStore(string displayName, string filePath)
        {
            var store = new Store(this, displayName, filePath);
            stores.Add(store);
            return store;
        }

        public MAPIFolder GetDefaultFolder(OlDefaultFolders folderType)
            => stores.Select(store => store.GetDefaultFolder(folderType)).FirstOrDefault(folder => folder != null)
               ?? throw new System.Runtime.InteropServices.COMException("The default folder " + folderType + " does not exist.", unchecked((int)0x8004010F));

        public MAPIFolder GetFolderFromID(string entryIdFolder, object entryIdStore = null)
            => AllFolders(entryIdStore as string).FirstOrDefault(folder => folder.EntryID == entryIdFolder) ?? throw NotFound(entryIdFolder);

        public Store GetStoreFromID(string id) => stores.FirstOrDefault(store => store.StoreID == id) ?? throw NotFound(id);

        public dynamic GetItemFromID(string entryIdItem, object entryIdStore = null)
            => AllFolders(entryIdStore as string).SelectMany(folder => folder.Items).FirstOrDefault(item => item.EntryID == entryIdItem) ?? throw NotFound(entryIdItem);

        private IEnumerable<Folder> AllFolders(string storeId)
            => stores.Where(store => storeId == null || store.StoreID == storeId).SelectMany(store => store.RootFolder.AllFolders());

        private static System.Runtime.InteropServices.COMException NotFound(string id)
            => new System.Runtime.InteropServices.COMException("The item with the id " + id + " does not exist.", unchecked((int)0x8004010F));
    }

    public class Store
    {
        private static int lastId;

        internal Store(NameSpace session, string displayName, string filePath)
        {
            Session = session;
            DisplayName = displayName;
            FilePath = filePath;
            StoreID = "S" + ++lastId;
            RootFolder = new Folder(this, null, displayName, null);
        }

        public NameSpace Session { get; }

        public string StoreID { get; }

        public string DisplayName { get; }

        public string FilePath { get; }

        public bool IsCachedExchange { get; set; }

        internal Folder RootFolder { get; }

        public MAPIFolder GetRootFolder() => RootFolder;

        internal MAPIFolder GetDefaultFolder(OlDefaultFolders folderType) => RootFolder.AllFolders().FirstOrDefault(folder => folder.DefaultFolderType == folderType);
    }

    public class MAPIFolder
    {
        private static int lastId;
        private readonly List<Folder> folders = new List<Folder>();
        internal readonly List<OutlookItem> Items = new List<OutlookItem>();

        internal MAPIFolder(Store store, MAPIFolder parent, string name, OlDefaultFolders? defaultFolderType)
        {
            Store = store;
            Name = name;
            FolderPath = (parent == null ? @"\\" : parent.FolderPath + @"\") + name;
            DefaultFolderType = defaultFolderType;
            EntryID = "F" + ++lastId;
        }

        internal Store Store { get; }

        internal OlDefaultFolders? DefaultFolderType { get; }

        public string EntryID { get; }

        public string StoreID => Store.StoreID;

        public string Name { get; set; }

        public string FolderPath { get; }

        public string Description { get; set; }

        public string DefaultMessageClass => DefaultFolderType == OlDefaultFolders.olFolderContacts ? "IPM.Contact" : DefaultFolderType == OlDefaultFolders.olFolderCalendar ? "IPM.Appointment" : "IPM.Note";

        public string AddressBookName { get; set; }

        public string WebViewURL { get; set; }

        public bool IsSharePointFolder => false;

        public OlObjectClass Class => OlObjectClass.olFolder;

        public int UnReadItemCount => Items.OfType<MailItem>().Count(mail => mail.UnRead);

        public IEnumerable<Folder> Folders => folders;

        /// <summary>
        /// Adds a sub folder; a default folder (inbox, calendar, contacts) is found by the session as that default.
        /// </summary>
        public Folder AddFolder(string name, OlDefaultFolders? defaultFolderType = null)
        {
            var folder = new Folder(Store, this, name, defaultFolderType);
            folders.Add(folder);
            return folder;
        }

        /// <summary>
        /// Adds an item to the folder, which gives it its entry id.
        /// </summary>
        public T Add<T>(T item) where T : OutlookItem
        {
            item.Folder = this;
            Items.Add(item);
            return item;
        }

        /// <summary>
        /// A table of the folder's items whose properties match the filter (the [Property] = 'value' form).
        /// </summary>
        public Table GetTable(object filter = null, object tableContents = null) => new Table(Items.Where(item => Matches(item, filter as string)).ToList());

        internal IEnumerable<Folder> AllFolders() => new[] { (Folder)this }.Concat(folders.SelectMany(folder => folder.AllFolders()));

        private static bool Matches(OutlookItem item, string filter)
        {
            if (string.IsNullOrEmpty(filter))
            {
                return true;
            }

            Match match = Regex.Match(filter, @"^\[(\w+)\]\s*=\s*'(.*)'$");
            return match.Success && string.Equals(item.GetProperty(match.Groups[1].Value) as string, match.Groups[2].Value, StringComparison.Ordinal);
        }
    }

    public class Folder : MAPIFolder
    {
        internal Folder(Store store, MAPIFolder parent, string name, OlDefaultFolders? defaultFolderType)
            : base(store, parent, name, defaultFolderType)
        {
        }
    }

    /// <summary>
    /// An item of a folder: its properties by name.
    /// </summary>
    public abstract class OutlookItem
    {
        private static int lastId;
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        protected OutlookItem(string messageClass)
        {
            properties["EntryID"] = "I" + ++lastId;
            properties["MessageClass"] = messageClass;
        }

        internal MAPIFolder Folder { get; set; }

        public string EntryID => (string)properties["EntryID"];

        public string MessageClass => (string)properties["MessageClass"];

        public object this[string name]
        {
            get => GetProperty(name);
            set => properties[name] = value;
        }

        public bool Saved { get; private set; } = true;

        internal object GetProperty(string name) => properties.TryGetValue(name, out object value) ? value : null;

        public void Save() => Saved = true;

        public void Delete()
        {
            Folder?.Items.Remove(this);
            Folder = null;
        }

        public void Close(OlInspectorClose saveMode)
        {
        }
    }

    public interface _MailItem
    {
        void Close(OlInspectorClose saveMode);
    }

    public interface _ContactItem
    {
        void Close(OlInspectorClose saveMode);
    }

    public interface _AppointmentItem
    {
        void Close(OlInspectorClose saveMode);
    }

    public class MailItem : OutlookItem, _MailItem
    {
        public MailItem() : base("IPM.Note")
        {
        }

        public string Subject { get => (string)this["Subject"]; set => this["Subject"] = value; }

        public string Body { get => (string)this["Body"]; set => this["Body"] = value; }

        public string HTMLBody { get => (string)this["HTMLBody"]; set => this["HTMLBody"] = value; }

        public bool UnRead { get => this["UnRead"] as bool? ?? false; set => this["UnRead"] = value; }
    }

    /// <summary>
    /// A note; the provider also opens mails through this type.
    /// </summary>
    public class NoteItem : MailItem
    {
    }

    public class ContactItem : OutlookItem, _ContactItem
    {
        public ContactItem() : base("IPM.Contact")
        {
        }
    }

    public class AppointmentItem : OutlookItem, _AppointmentItem
    {
        public AppointmentItem() : base("IPM.Appointment")
        {
        }
    }

    /// <summary>
    /// The rows of a folder's items with the columns asked for, handed out a page at a time.
    /// </summary>
    public class Table
    {
        private readonly List<OutlookItem> rows;
        private int position;

        internal Table(List<OutlookItem> rows)
        {
            this.rows = rows;
            Columns.Add("EntryID");
        }

        public Columns Columns { get; } = new Columns();

        public int GetRowCount() => rows.Count;

        public bool EndOfTable => position >= rows.Count;

        /// <summary>
        /// The next rows, at most the number asked, as [row, column]; null at the end of the table.
        /// </summary>
        public dynamic GetArray(int maxRows)
        {
            int count = Math.Min(maxRows, rows.Count - position);

            if (count <= 0)
            {
                return null;
            }

            var values = new object[count, Columns.Count];

            for (int row = 0; row < count; row++)
            {
                int column = 0;

                foreach (Column each in Columns)
                {
                    values[row, column++] = rows[position + row].GetProperty(each.Name);
                }
            }

            position += count;
            return values;
        }
    }

    public class Columns : IEnumerable
    {
        private readonly List<Column> columns = new List<Column>();

        public int Count => columns.Count;

        public Column Add(string name)
        {
            var column = new Column(name);
            columns.Add(column);
            return column;
        }

        public void RemoveAll() => columns.Clear();

        public IEnumerator GetEnumerator() => columns.GetEnumerator();
    }

    public class Column
    {
        internal Column(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// The groups of the folders shown in a module of the navigation pane (such as the shared calendars).
    /// </summary>
    public class NavigationGroups : IEnumerable
    {
        private readonly List<NavigationGroup> groups = new List<NavigationGroup>();

        public NavigationGroup Create(string groupDisplayName)
        {
            var group = new NavigationGroup(groupDisplayName) { Position = groups.Count + 1 };
            groups.Add(group);
            return group;
        }

        public IEnumerator GetEnumerator() => groups.GetEnumerator();
    }

    public class NavigationGroup
    {
        private readonly List<NavigationFolder> folders = new List<NavigationFolder>();

        internal NavigationGroup(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public IEnumerable NavigationFolders => folders;

        public int Position { get; internal set; }

        public NavigationFolder Add(MAPIFolder folder)
        {
            var navigationFolder = new NavigationFolder(folder) { Position = folders.Count + 1 };
            folders.Add(navigationFolder);
            return navigationFolder;
        }
    }

    public class NavigationFolder
    {
        internal NavigationFolder(MAPIFolder folder)
        {
            Folder = folder;
        }

        public MAPIFolder Folder { get; }

        public int Position { get; internal set; }

        public string DisplayName => Folder.Name;

        public OlObjectClass Class => OlObjectClass.olNavigationFolder;
    }
}
