/*
 * Shows, in a grid, the partition versions that the data cache provider reports for one object
 * definition, and reads them only while the document is active. The constructor builds a fixed set
 * of grid columns and configures the grid with them. SetDataSource stores the object and an
 * optional data container alias, and PerformUpdate then either reads at once or leaves the read to
 * the next Activate. ReadData picks a provider, queries the versions and binds the resulting list
 * to the grid's binding source. The flags _isActiveDocument and _notificationsEnabled together
 * decide when a read happens.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.DataCache;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Document showing the versions of the partitions of a replicated table.
    /// </summary>
    /// <seealso cref="IDocument" />
    [ToolboxItem(false)]  // Document user controls should not be visible in available controls inventory.
    public partial class DataReplicatorTablePartitionVersions : AdvancedControl, IDocument
    {
        /// <summary>
        /// The object whose versions are read. It is null until SetDataSource runs, and ReadData
        /// does nothing while it is null.
        /// </summary>
        private ObjectDefinition _objectDefinition;
        /// <summary>
        /// When non-empty, ReadData finds the provider by this connection alias. When null or
        /// empty, the active connection provider is used.
        /// </summary>
        private string _dataContainerAlias;

        /// <summary>
        /// Should work with the notification?
        /// </summary>
        private bool _notificationsEnabled;

        /// <summary>
        /// Is this document currently active?
        /// </summary>
        private bool _isActiveDocument;

        /// <summary>
        /// Here we keep the column definitions of the grid.
        /// </summary>
        private readonly DisplayColumnDefinitionCollection _columnDefinitions;

        /// <summary>
        /// Gets the actual column definitions based on the state of the object.
        /// </summary>
        /// <returns>Column definitions.</returns>
        protected DisplayColumnDefinitionCollection GetColumnDefinitions(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // A new collection is built on every call, so each caller gets its own instance.
            DisplayColumnDefinitionCollection columnDefinitions
                = new DisplayColumnDefinitionCollection();

            // Each Add contributes one grid column, given by a name, a translated caption, a type
            // token and a width. Fifteen columns are added in all.
            columnDefinitions.Add(
                owner,
                executionOptions,
                null,
                "Version",
                DataContext.Current.Translations.fenladex_version,
                "integer",
                100);

            columnDefinitions.Add(
                owner,
                executionOptions,
                null,
                "State",
                DataContext.Current.Translations.fenladex_state,
                "text",
                100);

            columnDefinitions.Add(
                owner,
                executionOptions,
                null,
                "SeedingApproachUsed",
                DataContext.Current.Translations.fenladex_seeding_approach_used_code,
                "text",
                100);

            // This is the only column given width 300; every other column gets 100.
            columnDefinitions.Add(
               owner,
               executionOptions,
               null,
               "NumberOfRows",
                DataContext.Current.Translations.fenladex_number_of_rows,
                "integer",
                300);

            columnDefinitions.Add(
               owner,
               executionOptions,
               null,
               "EstimatedSizeCharacters",
                DataContext.Current.Translations.fenladex_estimated_size_characters,
                "integer",
                100);

            columnDefinitions.Add(
               owner,
               executionOptions,
               null,
               "DateLogicalViewsLastGotCreatedUtc",
                DataContext.Current.Translations.fenladex_date_last_got_created,
                "datetime",
                100);

            columnDefinitions.Add(
               owner,
               executionOptions,
               null,
               "DateLastGotSeedingUtc",
                DataContext.Current.Translations.fenladex_date_last_got_seeding,
                "datetime",
                100);

            columnDefinitions.Add(
               owner,
               executionOptions,
               null,
               "DateLastLoadStartUtc",
                DataContext.Current.Translations.fenladex_date_last_load_start,
                "datetime",
                100);

            columnDefinitions.Add(
               owner,
               executionOptions,
               null,
               "DateLastGotActiveUtc",
                DataContext.Current.Translations.fenladex_date_last_got_active,
                "datetime",
                100);

            columnDefinitions.Add(
               owner,
               executionOptions,
               null,
               "DateLastGotObsoletedUtc",
                DataContext.Current.Translations.fenladex_date_last_got_obsoleted,
                "datetime",
                100);

            columnDefinitions.Add(
               owner,
               executionOptions,
               null,
               "DateLastGotDroppedUtc",
                DataContext.Current.Translations.fenladex_date_last_got_dropped,
                "datetime",
                100);

            columnDefinitions.Add(
               owner,
               executionOptions,
               null,
               "DateLogicalPartitionViewLastGotCreatedUtc",
                DataContext.Current.Translations.fenladex_date_logical_view_last_got_created,
                "datetime",
                100);

            // The identifier columns come after the date columns, so they are added last.
            columnDefinitions.Add(
               owner,
               executionOptions,
               null,
               "Id",
                DataContext.Current.Translations.fenladex_id,
                "integer",
                100);

            columnDefinitions.Add(
               owner,
               executionOptions,
               null,
               "TbeId",
               DataContext.Current.Translations.fenladex_table,
                "integer",
                100);

            columnDefinitions.Add(
               owner,
               executionOptions,
               null,
               "PtnId",
               DataContext.Current.Translations.fenladex_partition,
                "integer",
                100);


            // Callers receive the collection with all fifteen columns.
            return columnDefinitions;
        }

        /// <summary>
        /// Gets the column definitions of the grid.
        /// </summary>
        /// <value>
        /// The column definitions.
        /// </value>
        public DisplayColumnDefinitionCollection ColumnDefinitions
        {
            get 
            {
                // The field is readonly and is set once in the constructor, so every call returns
                // the same collection instance.
                return _columnDefinitions;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataReplicatorTablePartitionVersions" /> class.
        /// </summary>
        public DataReplicatorTablePartitionVersions()
        {
            // This must run first: it creates ultraGrid1 and the binding source that the lines
            // below use.
            InitializeComponent();

            // The definitions must exist before Configure runs, because Configure gets them
            // through ColumnDefinitions, and that property returns null until this line has run.
            _columnDefinitions = GetColumnDefinitions(ownerClass, executionOptionsClass);

            // The grid gets the owner context, this control and the column set built above.
            ultraGrid1.Configure(
                ownerClass,
                executionOptionsClass,
                this,
                ColumnDefinitions,
                null,
                false,
                true);
        }

        /// <summary>
        /// Sets the object whose table partition versions are shown, and shows them when the document is active.
        /// </summary>
        /// <param name="objectDefinition">The object definition to set the source of.</param>
        /// <param name="dataContainerAlias">Data container alias if applicable.</param>
        public void SetDataSource(ObjectDefinition objectDefinition, string dataContainerAlias)
        {
            try
            {
                // Both values are stored before PerformUpdate runs, since ReadData takes the alias
                // from the field.
                this._objectDefinition = objectDefinition;
                _dataContainerAlias = dataContainerAlias;

                PerformUpdate();
            }
            catch (Exception ex)
            {
                // Any exception that escapes here goes to the application handler, not to the
                // caller.
                ApplicationErrorHelper.HandleUnexpectedException(
                    this.ownerClass,
                    this.executionOptionsClass,
                    null,
                    ex);
            }
        }

        private void PerformUpdate()
        {
            try
            {
                // Clearing the flag makes the next Activate read again. For example, if
                // SetDataSource runs while the document is inactive, nothing is read now; a later
                // Activate finds the flag false, reads the data and sets the flag to true.
                _notificationsEnabled = false;

                // Only an active document reads at once. An inactive one waits for Activate.
                if (this._isActiveDocument)
                {
                    ReadData(_objectDefinition);
                }

            }
            catch (Exception ex)
            {
                // A failed read while active is reported here, and the grid keeps its previous
                // rows.
                ApplicationErrorHelper.HandleUnexpectedException(
                    this.ownerClass,
                    this.executionOptionsClass,
                    null,
                    ex);
            }
        }

        /// <summary>
        /// Gets or sets the document manager that manages the document.
        /// </summary>
        /// <value>
        /// The document manager.
        /// </value>
        public IDocumentManager DocumentManager 
        {
            // The value stays null until Initialize is called.
            get;
            private set; 
        }

        /// <summary>
        /// Needed for Designer support.
        /// </summary>
        /// <returns><c>false</c>.</returns>
        public bool ShouldSerializeDocumentManager()
        {
            // By the Windows Forms designer convention, a ShouldSerialize method that returns
            // false keeps this property out of the generated designer code.
            return false;
        }

        /// <summary>
        /// Activates this document.
        /// </summary>
        public void Activate()
        {
            // This is set before the read, so later SetDataSource calls made while the document is
            // active read directly.
            _isActiveDocument = true;

            // After one read, repeated Activate calls skip reading until SetDataSource clears the
            // flag again. Exceptions from ReadData are not caught in this method.
            if (!_notificationsEnabled)
            {
                ReadData(_objectDefinition);

                _notificationsEnabled = true;
            }
        }

        private void ReadData(ObjectDefinition objectDefinition)
        {
            // If the definition is null, nothing is read and the grid keeps whatever it showed
            // before.
            if (objectDefinition != null)
            {
                ConnectionManager connectionManager
                    = DataContext.Current.GetConnectionManager(this.ownerClass, this.executionOptionsClass);

                // Only one data cache connection active.
                DataCacheProvider dataCacheProvider =
                    connectionManager
                        .GetActiveDataProviderByType<DataCacheProvider>(this.ownerClass, this.executionOptionsClass);

                // If no data cache provider is active, the binding source is left unchanged.
                if (dataCacheProvider != null)
                {
                    IDataProvider apiProvider;

                    // A non-empty alias selects a specific connection's provider. Otherwise the
                    // currently active connection is used.
                    if (!string.IsNullOrEmpty(_dataContainerAlias))
                    {
                        apiProvider = connectionManager.GetActiveProviderByConnectionAlias(
                            this.ownerClass,
                            this.executionOptionsClass,
                            _dataContainerAlias,
                            true);
                    }
                    else 
                    { 
                        apiProvider = connectionManager.ActiveConnectionProvider;
                    }

                    // The data container id of the chosen provider, together with the object's
                    // fully qualified name, selects which versions are returned.
                    string dataContainerId = apiProvider.DataContainerId;

                    // ToList runs the query once, here, so the binding source receives a finished
                    // list rather than a sequence evaluated later.
                    List<DcTablePartitionVersion> dcTablePartitionVersions
                        = dataCacheProvider
                          .GetTablePartitionVersions(
                            this.ownerClass,
                            this.executionOptionsClass,
                            null,
                            dataContainerId,
                            objectDefinition.GetFullQualifiedName(this.ownerClass, this.executionOptionsClass),
                            null)
                          .ToList();

                    // Assigning a new DataSource rebinds the grid to the new rows.
                    dcTablePartitionVersionBindingSource.DataSource = dcTablePartitionVersions;
                }
            }
        }

        /// <summary>
        /// Deactivates this document. Returns <c>false</c> to cancel.
        /// </summary>
        /// <returns><c>true</c> or <c>false</c>depending on whether you want to cancel document closure. Default <c>true</c>.</returns>
        public bool Deactivate()
        {
            // Only the active flag is cleared. _notificationsEnabled stays as it is, so
            // reactivating does not read again unless SetDataSource was called in between.
            _isActiveDocument = false;

            // Always returns true, so closing the document is never cancelled.
            return true;
        }

        /// <summary>
        /// Initializes the document with the <see cref="IDocumentManager" /> that manages it.
        /// </summary>
        /// <param name="documentManager"></param>
        public void Initialize(IDocumentManager documentManager)
        {
            // This is the only place DocumentManager is set; nothing else in this class reads it.
            DocumentManager = documentManager;
        }
    }
}
