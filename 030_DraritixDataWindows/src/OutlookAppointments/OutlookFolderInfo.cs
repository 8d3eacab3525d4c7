/*
 * Holds one Outlook folder's attributes and the live interop Folder object behind them. All
 * properties are set in the constructor and can only be read afterwards. The full constructor
 * copies each argument into its property and then writes a debug trace that names the folder.
 * FullName combines FolderName with an optional Label for display and logging. Key exposes EntryId
 * as the folder's identifier.
 */
using Microsoft.Office.Interop.Outlook;

namespace OutlookAppointments
{
    using System.Text;

    using Draritix.Basics;

    /// <summary>
    /// Outlook folder.
    /// </summary>
    internal class OutlookFolderInfo
    {
        #region Properties

        /// <summary>
        /// Outlook entry ID of the folder; Key returns it as the identifier.
        /// </summary>
        public string EntryId { get; private set; }

        public string FolderName { get; private set; }

        public string ItemClass { get; private set; }

        public string ParentId { get; private set; }

        public string Locale { get; private set; }

        public string Description { get; private set; }

        public string StoreId { get; private set; }

        public int ItemCount { get; private set; }

        public bool IsDefault { get; private set; }

        public string DisplayName { get; private set; }

        public string Source { get; private set; }

        public int? Depth { get; private set; }

        public string Version { get; private set; }

        public string Label { get; private set; }

        public string Path { get; private set; }

        public string Comment { get; private set; }

        public int? Priority { get; private set; }

        /// <summary>
        /// Outlook folder.
        /// </summary>
        public Folder Folder { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves every property at its default (null, zero or false). The full constructor chains
        /// to this one before assigning anything.
        /// </summary>
        public OutlookFolderInfo()
        {
        }

        /// <summary>
        /// Takes the values as given, without checks, so any of the strings and the Folder may be
        /// null. ItemCount and IsDefault are required values, while Depth and Priority may be
        /// absent.
        /// </summary>
        public OutlookFolderInfo(GlobalState globalState, ExecutionOptions executionOptions,
            string displayName,
            string source,
            string entryId,
            string itemClass,
            string parentId,
            string path,
            string label,
            string locale,
            string description,
            string folderName,
            string storeId,
            string version,
            int? depth,
            int itemCount,
            bool isDefault,
            string comment,
            int? priority,
            Folder folder
            ): this()
        {
            this.DisplayName = displayName;
            this.Source = source;
            this.EntryId = entryId;
            this.ItemClass = itemClass;
            this.ParentId = parentId;
            this.Path = path;
            this.Label = label;
            this.Locale = locale;
            this.Description = description;
            this.FolderName = folderName;
            this.StoreId = storeId;
            this.Version = version;
            this.Depth = depth;
            this.ItemCount = itemCount;
            this.IsDefault = isDefault;
            this.Comment = comment;
            this.Priority = priority;
            this.Folder = folder;

            // The message reads FullName, which depends on FolderName and Label. It therefore has
            // to run after all the assignments above, or the trace would show an empty name. It is
            // written at Debug level.
            DraritixTrace.WriteLine(
                globalState, executionOptions,
                $"Enumerated Outlook folder '{FullName}' with source '{source}' and class '{ItemClass}' in store ID '{StoreId}'.",
                "itgenofr001",
                null,
                null,
                null,
                null,
                LoggingLevel.Debug);
        }
        
        #endregion

        /// <summary>
        /// Builds the name on every read instead of caching it, so it always reflects the current
        /// FolderName and Label.
        /// </summary>
        public string FullName
        {
            get
            {
                StringBuilder sb = new StringBuilder(
                    64);

                sb.Append(
                    this.FolderName);

                // The separator is added only when a label exists. For example, FolderName
                // "Calendar" with Label "Work" gives "Calendar - Work", while an empty or null
                // Label gives just "Calendar". A null FolderName appends nothing, so the result
                // would then be " - Work".
                if (!string.IsNullOrEmpty(Label))
                {
                    sb.Append(
                        " - ");

                    sb.Append(
                        Label);
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Returns null when the parameterless constructor was used, since EntryId is then never
        /// set.
        /// </summary>
        public string Key => this.EntryId;
    }
}
