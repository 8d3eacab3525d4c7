using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using Draritix.Data;
using Draritix.Data.Exceptions;
using Draritix.Windows.Forms;
using Draritix.Producer.Data;
using Draritix.Producer.Data.Datasource;
using Draritix.Producer.Windows.Forms.Detail;
using Draritix.Producer.Windows.Forms.Detail.Parameter;
using System.Diagnostics;
using System.Windows.Forms;
using Draritix.Producer.Windows.Forms.Integration.Dialog;
using Draritix.Producer.Windows.Forms.Integration.Manager;
using Debug = System.Diagnostics.Debug;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// De basis voor een detail-control.
    /// </summary>
    public abstract partial class DetailsEditBase<C, E, F, EF, R> :
            AdvancedControl,
            IDataSourceEntity<C, E, F, EF, R>,
            IDocument,
            IDetailsEditBase,
            IGenericUIComponent
            where C : EntityCollectionBase<E>
            where E : EntityBase
            where F : FactoryBase<E, C, EF, R>, new()
            where EF : EntityFieldCollection
            where R : RelationCollection
    {
        #region Members

        /// <summary>If this control should be initialized.</summary>
        private bool shouldInitialize;

        /// <summary>If the datasource was changed.</summary>
        private bool datasourceChanged;

        /// <summary>If the datasource was set by someone.</summary>
        private bool datasourceSet;

        /// <summary>Whether this control has been activated.</summary>
        private bool isActivated;

        /// <summary>Whether this control loaded for the first time.</summary>
        private bool firstLoad;

        /// <summary>If the language has changed.</summary>
        private bool languageChanged;

        private System.Windows.Forms.ToolStrip toolStrip;

        /// <summary>De factory.</summary>
        private F factory;

        /// <summary>The entity being edited.</summary>
        private E entity;

        /// <summary>The source object.</summary>
        private object dataItem;

        /// <summary>The second source object.</summary>
        private object dataItem2;

        /// <summary>The relation being edited.</summary>
        private EntityRelation relation;

        /// <summary>The previously entity being edited.</summary>
        private E previousItem;

        /// <summary>The function to use.</summary>
        private string function;

        /// <summary>A collection of buttons to add to the toolbar.</summary>
        private ToolStripButtonCollection customToolStripButtons;

        /// <summary>Defines the cells of this control.</summary>
        private DetailsEditCellDefinitionCollection cellDefinitions;

        /// <summary>The manager of this document.</summary>
        private IDocumentManager documentManager;

        /// <summary>Handlers of the DataSourceChanged event.</summary>
        private EventHandler DataSourceChanged2;

        /// <summary>Handlers of the InitializeNew event.</summary>
        private EventHandler initializeNewHandler;

        /// <summary>Handlers of the TitleChanged event.</summary>
        private TitleChangedEventHandler TitleChanged2;

        /// <summary>Handlers of the FieldChanged event.</summary>
        private FieldChangedEventHandler<E> fieldChangedHandler;

        /// <summary>Handlers of the ItemSaving event.</summary>
        private ItemSavingEventHandler<E> ItemSaving2;

        /// <summary>Handlers of the ItemSaved event.</summary>
        private ItemSavedEventHandler<E> ItemSaved2;

        /// <summary>Handlers of the BeforeInitialize event.</summary>
        private EventHandler beforeInitializeHandler;

        /// <summary>Handlers of the AfterInitialize event.</summary>
        private EventHandler afterInitializeHandler;

        /// <summary>Handlers of the BeforeActivate event.</summary>
        private EventHandler beforeActivateHandler;

        /// <summary>Handlers of the AfterActivate event.</summary>
        private EventHandler afterActivateHandler;

        #endregion Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        /// <param name="cellDefinitions">The cells to show.</param>
        /// <param name="function">The function to use.</param>
        public DetailsEditBase(DetailsEditCellDefinitionCollection cellDefinitions, string function)
        {

            // The first initialization is still pending when the control is created.
            this.shouldInitialize = true;

            if (cellDefinitions != null)
            {
                // Keeps a private copy, so later changes to the caller's collection do not affect
                // this control. When null is passed, cellDefinitions stays null.
                this.cellDefinitions = (DetailsEditCellDefinitionCollection)cellDefinitions.Clone();
            }

            this.function = function;

            this.customToolStripButtons = new ToolStripButtonCollection();

            // A placeholder message that fills the control until real controls are added.
            Label label = new Label();

            label.Dock = DockStyle.Fill;
            label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            label.Text = Resources.Localization.DetailsEdit_noControlsAdded;

            this.Controls.Add(label);
        }
        #endregion Constructors

        #region Events

        /// <summary>
        /// Het event wat aangeeft dat de datasource is gewijzigd.
        /// </summary>
        public event EventHandler DataSourceChanged
        {
            add { this.DataSourceChanged2 += value; }
            remove { this.DataSourceChanged2 -= value; }
        }

        /// <summary>
        /// Het event die aangeeft dat er een item wordt geinitialiseerd.
        /// </summary>
        public event EventHandler InitializeNew
        {
            add { this.initializeNewHandler += value; }
            remove { this.initializeNewHandler -= value; }
        }

        /// <summary>
        /// Het event die aangeeft dat een titelveld is gewijzigd
        /// </summary>
        public event TitleChangedEventHandler TitleChanged
        {
            add { this.TitleChanged2 += value; }
            remove { this.TitleChanged2 -= value; }
        }

        /// <summary>
        /// Het event wat aangeeft dat een veld is gewijzigd.
        /// </summary>
        public event FieldChangedEventHandler<E> FieldChanged
        {
            add { this.fieldChangedHandler += value; }
            remove { this.fieldChangedHandler -= value; }
        }

        /// <summary>
        /// Het event wat aangeeft dat een item aan het opslaan is.
        /// </summary>
        public event ItemSavingEventHandler<E> ItemSaving
        {
            add { this.ItemSaving2 += value; }
            remove { this.ItemSaving2 -= value; }
        }

        /// <summary>
        /// Het event wat aangeeft dat een item is opgeslagen.
        /// </summary>
        public event ItemSavedEventHandler<E> ItemSaved
        {
            add { this.ItemSaved2 += value; }
            remove { this.ItemSaved2 -= value; }
        }

        /// <summary>
        /// Het event wat aangeeft dat de initialisatie begint.
        /// </summary>
        public event EventHandler BeforeInitialize
        {
            add { this.beforeInitializeHandler += value; }
            remove { this.beforeInitializeHandler -= value; }
        }

        /// <summary>
        /// Het event wat aangeeft dat de initialisatie klaar is.
        /// </summary>
        public event EventHandler AfterInitialize
        {
            add { this.afterInitializeHandler += value; }
            remove { this.afterInitializeHandler -= value; }
        }

        /// <summary>
        /// Het event wat aangeeft dat de activering van het document begint.
        /// </summary>
        public event EventHandler BeforeActivate
        {
            add { this.beforeActivateHandler += value; }
            remove { this.beforeActivateHandler -= value; }
        }

        /// <summary>
        /// Het event wat aangeeft dat de activering van het document klaar is.
        /// </summary>
        public event EventHandler AfterActivate
        {
            add { this.afterActivateHandler += value; }
            remove { this.afterActivateHandler -= value; }
        }

        #endregion Events

        #region Event handlers

        /// <summary>
        /// Ontfangt de events op het Producer component.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event arguments.</param>
        private bool DataContextProvider_StatusChange(object sender, StatusChangeEventArgs e)
        {

            // Notifications can still arrive after disposal. Returning false there skips the work
            // and reports that nothing was handled.
            if (IsDisposed) { return false; }

            switch (e.EventType)
            {
                case EventType.LanguageChanging:
                    {
                        // The refresh only happens when a LanguageChanging was seen before the
                        // LanguageChanged. A lone LanguageChanged is ignored.
                        languageChanged = true;

                        break;
                    }

                case EventType.LanguageChanged:
                    {
                        if (languageChanged)
                        {
                            // The refresh is queued through BeginInvoke, so it runs later on the
                            // control's thread rather than inside the status-change notification.
                            BeginInvoke(
                                new Action(
                                    () =>
                                    {
                                        RefreshContent();
                                        RefreshParentTitle();
                                    })
                                );

                            // Cleared right after queuing, so a repeated LanguageChanged does not
                            // queue a second refresh.
                            languageChanged = false;
                        }

                        break;
                    }
            }

            return true;
        }


        #endregion Event handlers

        #region Methods

        /// <summary>
        /// Releases the resources and event handlers of this control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                #region Release member variables

                // The data source is cleared before OnDataSourceChanged, so listeners see an empty
                // source. This must come before the handler fields are nulled, or nobody is told.
                entity = default(E);
                dataItem = null;

                OnDataSourceChanged();

                this.DataSourceChanged2 = null;
                this.fieldChangedHandler = null;
                this.TitleChanged2 = null;
                this.initializeNewHandler = null;

                if (cellDefinitions != null)
                {
                    // Cell definitions are nested three levels deep. Clearing each Control drops
                    // this control's references to its child controls.
                    foreach (var dlg in cellDefinitions.Values)
                    {
                        foreach (var cld in dlg)
                        {
                            foreach (var def in cld.Values)
                            {
                                def.Control = null;
                            }
                        }
                    }
                }

                #endregion Release member variables

                #region Detach event handlers

                // Unsubscribes from the shared provider so it no longer holds a reference to this
                // disposed control.
                Draritix.Data.DataContextProvider.Current.StatusChange -= DataContextProvider_StatusChange;

                #endregion Detach event handlers
            }

            base.Dispose(disposing);
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Geeft/zet de function die wordt gebruikt.
        /// </summary>
        public string Function
        {
            get
            {
                return this.function;
            }

            protected set
            {
                this.function = value;
            }
        }

        /// <summary>
        /// Bepaalt de gewenste gebiedsgrootte.
        /// </summary>
        public Size DesiredSize
        {
            get
            {
                // The width is always 400. The height follows AutoScrollMinSize, so with no scroll
                // minimum the size is 400 x 0.
                return new Size(400, this.AutoScrollMinSize.Height);
            }
        }

        /// <summary>
        /// Geeft aan of het item kan worden opgeslagen.
        /// </summary>
        public virtual bool ShouldSave
        {
            get
            {
                // With no record loaded there is never anything to save.
                return entity == null ? false : entity.IsDirty;
            }
        }

        /// <summary>
        /// The default fields as the contract of the newer screens takes them.
        /// </summary>
        DatabaseColumnList IDetailsEditBase.GetDefaultFields() => new DatabaseColumnList(GetDefaultFields());

        /// <summary>
        /// Retourneert de meegegeven velden dat opgevraagd moeten worden, rekening
        /// houdend met de zichtbaarheid van de velden en de definitie in de 
        /// meldingenformulier definitie.
        /// </summary>
        /// <returns>Een lijst met EntityField velden.</returns>
        public virtual List<EntityField> GetDefaultFields()
        {
            // This fails when the control was built without cell definitions, because
            // cellDefinitions is then null.
            return cellDefinitions.GetFields().ConvertAll(column => (EntityField)column);
        }

        #endregion Properties

        #region Datasource Set

        /// <summary>
        /// Hiermee wordt aangegeven dat er een nieuw item in het formulier is getoond.
        /// </summary>
        public void SetDataSource()
        {
            try
            {
                // A new blank record. Because entity is not null, the Item getter will not fetch
                // anything for it.
                this.entity = new F().CreateEntity(null, null, null);
                this.dataItem = null;
                this.relation = null;

                // Both flags are set on every data source change, even when the same item is
                // passed again.
                this.datasourceChanged = true;
                this.datasourceSet = true;

                OnDataSourceChanged();

                // Activate is only called when the control is already active. Otherwise the new
                // source is picked up when it is next activated.
                if (this.isActivated)
                {
#pragma warning disable 162
                    Activate();
#pragma warning restore 162
                }
            }
            catch (Exception ex)
            {
                // Errors are reported and swallowed, so a caller of SetDataSource never sees an
                // exception. Fields assigned before the failure keep their new values.
                bool hasBeenHandled =
                    UtilityBase.Current.HandleUnexpectedException(
                        ex,
                        false,
                        null,
                        true,
                        DataContext.Current.Translations.fenladex_unable_to_set_data_source_for_entity);
            }
        }

        /// <summary>
        /// Hiermee wordt aangegeven dat er een item in het formulier is getoond.
        /// </summary>
        /// <param name="entity">The item being shown.</param>
        /// <param name="dataItem">The data item used to filter the item, if any.</param>
        public void SetDataSource(E entity, object dataItem = null)
        {
            try
            {
                // A null entity with a data item makes the Item getter fetch the record on first
                // access.
                this.entity = entity;
                this.dataItem = dataItem;
                this.relation = null;

                this.datasourceChanged = true;
                this.datasourceSet = true;

                OnDataSourceChanged();

                if (this.isActivated)
                {
#pragma warning disable 162
                    Activate();
#pragma warning restore 162
                }
            }
            catch (Exception ex)
            {
                bool hasBeenHandled =
                    UtilityBase.Current.HandleUnexpectedException(
                        ex,
                        false,
                        null,
                        true,
                        DataContext.Current.Translations.fenladex_unable_to_set_data_source_for_entity);
            }
        }

        /// <summary>
        /// Hiermee wordt aangegeven dat er een relatie voor een item in het formulier is getoond.
        /// </summary>
        /// <param name="item">Het item waarvoor de relatie wordt getoond.</param>
        /// <param name="relation">De relatiebeschrijving.</param>
        /// <param name="dataItem2">Een second item die alles identificeert.</param>
        public void SetDataSourceRelation(IEntity item, EntityRelation relation, object dataItem2 = null)
        {
            try
            {
                // The entity is cleared so that Item fetches it from the item through the
                // relation. Only this overload stores dataItem2.
                this.entity = null;
                this.dataItem = item;
                this.relation = relation;
                this.dataItem2 = dataItem2;

                this.datasourceChanged = true;
                this.datasourceSet = true;

                OnDataSourceChanged();

                if (this.isActivated)
                {
#pragma warning disable 162
                    Activate();
#pragma warning restore 162
                }
            }
            catch (Exception ex)
            {
                bool hasBeenHandled =
                    UtilityBase.Current.HandleUnexpectedException(
                        ex,
                        false,
                        null,
                        true,
                        DataContext.Current.Translations.fenladex_unable_to_set_data_source_for_entity);
            }
        }

        /// <summary>
        /// Hiermee wordt aangegeven dat een item en een relatie in het formulier wordt getoond.
        /// </summary>
        /// <param name="entity">Het item wat getoond wordt.</param>
        /// <param name="dataItem">Een second item die alles identificeert.</param>
        /// <param name="relation">De relatiebeschrijving.</param>
        public void SetDataSource(E entity, object dataItem, EntityRelation relation)
        {
            try
            {
                // If entity is set, it is used as is. If it is null, the relation serves as the
                // fallback filter when Item fetches.
                this.entity = entity;
                this.dataItem = dataItem;
                this.relation = relation;

                this.datasourceChanged = true;
                this.datasourceSet = true;

                OnDataSourceChanged();

                if (this.isActivated)
                {
#pragma warning disable 162
                    Activate();
#pragma warning restore 162
                }
            }
            catch (Exception ex)
            {
                bool hasBeenHandled =
                    UtilityBase.Current.HandleUnexpectedException(
                        ex,
                        false,
                        null,
                        true,
                        DataContext.Current.Translations.fenladex_unable_to_set_data_source_for_entity);
            }
        }

        /// <summary>
        /// Hiermee wordt aangegeven dat er een zeer generieke datasource in het formulier wordt geladen.
        /// </summary>
        /// <param name="dataItem">De data item om de entiteit te ontsluiten.</param>
        protected void SetDataSourceObject(object dataItem)
        {
            try
            {
                // Only the data item is kept. Item turns it into a filter through the
                // reflection-based conversion.
                this.entity = default(E);
                this.dataItem = dataItem;
                this.relation = null;

                this.datasourceChanged = true;
                this.datasourceSet = true;

                OnDataSourceChanged();

                if (this.isActivated)
                {
#pragma warning disable 162
                    Activate();
#pragma warning restore 162
                }
            }
            catch (Exception ex)
            {
                bool hasBeenHandled =
                    UtilityBase.Current.HandleUnexpectedException(
                        ex,
                        false,
                        null,
                        true,
                        DataContext.Current.Translations.fenladex_unable_to_set_data_source_for_entity);
            }
        }

        /// <summary>
        /// Haalt de huidige factory op, of als naam een instantie.
        /// </summary>
        public F Factory
        {
            get
            {
                // The factory is created on first use and reused for the lifetime of the control.
                if (this.factory == null)
                {
                    this.factory = new F();
                }

                return this.factory;
            }
        }

        /// <summary>
        /// Geeft het item in het detail.
        /// </summary>
        public object DataItem
        {
            get
            {
                return this.dataItem;
            }
        }

        /// <summary>
        /// Geeft het item in het detail.
        /// This entity gets fetched during first access.
        /// </summary>
        public E Item
        {
            get
            {
                // Loads the record at most once. While entity stays null, each access tries again.
                // With no data item, a blank new E is kept and nothing is fetched. If FetchSingle
                // returns null, the next access fetches again.
                if (this.entity == null)
                {
                    this.entity = new F().CreateEntity(null, null, null);
                    if (dataItem != null)
                    {
                        Trace.WriteLine("Refreshing entity of ");

                        // A subclass's conversion goes first. The relation is only used as a
                        // fallback when that conversion yields no filter.
                        FilterObject dataSourceConstraints = ConvertDataItemToEntity(dataItem);

                        if (dataSourceConstraints == null && relation != null)
                        {
                            if (dataItem is IEntity)
                            {
                                IEntity wi = dataItem as IEntity;

                                // Values are read from the data item through the relation's Target
                                // fields. They are matched against the relation's Source fields of
                                // the record being fetched, so the two arrays are used the other
                                // way round from what the variable names say.
                                EntityField[] sourceEntityFields =
                                    relation.Target.Fields;

                                EntityField[] targetEntityFields =
                                    relation.Source.Fields;

                                if (sourceEntityFields != null &&
                                    sourceEntityFields.Length > 0 &&
                                    targetEntityFields != null &&
                                    targetEntityFields.Length > 0)
                                {
                                    dataSourceConstraints = new FilterObject();

                                    // The two field arrays are paired by index. Source.Fields must
                                    // have at least as many entries as Target.Fields, or the index
                                    // goes out of range.
                                    for (int i = 0; i < sourceEntityFields.Length; i++)
                                    {
                                        // Each pair adds an equality condition to the same
                                        // FilterObject. For example, with two key fields the fetch
                                        // needs both values to match.
                                        Filter filter = dataSourceConstraints.Add(
                                                    targetEntityFields[i],
                                                    CompareOperator.Equals,
                                                    wi.GetField(sourceEntityFields[i])
                                                    );
                                    }
                                }
                            }
                        }

                        // Neither the conversion nor the relation produced a filter, so there is
                        // no way to load the record. This throws to the caller of Item rather than
                        // returning an empty record.
                        if (dataSourceConstraints == null)
                        {
                            throw new Exception(string.Format(DataContext.Current.Translations.fenladex_entity_datasource_not_converted_to_entity_on_eb, this.GetType().ToString()));
                        }
                        else
                        {
                            // Restricts the fetch to the fields the cell definitions need, as
                            // returned by GetDefaultFields.
                            dataSourceConstraints.SelectFields = GetDefaultFields();

                            this.entity = this.Factory.FetchSingle(dataSourceConstraints);
                        }
                    }
                }

                return this.entity;
            }
        }

        /// <summary>
        /// Converts an instance of dataItem to filter conditions for fetching the exact data.
        /// </summary>
        protected virtual FilterObject ConvertDataItemToEntity(object dataItem)
        {
            if (dataItem == null)
            {
                return null;
            }

            object item = null;

            Type thisType = this.GetType();

            // Looks up a method of this exact name by the data item's runtime type. GetMethod
            // without binding flags only finds public methods, so this protected method is not
            // picked up. A subclass supports a data item type by adding a public overload for it.
            MethodInfo dynMethod =
                thisType.GetMethod("ConvertDataItemToEntity", new[]{
                                                                dataItem.GetType()
                                                            }
                                   );

            // No overload exists for this type, so null is returned. The Item getter then falls
            // back to the relation.
            if (dynMethod == null)
            {
                return null;
            }

            MethodInfo mi = dynMethod;

            item = mi.Invoke(this, new[] { dataItem });

            // An overload that returns something other than a FilterObject also gives null here.
            return item as FilterObject;
        }

        #endregion Datasource Set

        #region Buttons

        /// <summary>
        /// Property CustomToolStripButtons retourneert een ButtonCollection met eigen ToolStrip knoppen.
        /// </summary>
        public ToolStripButtonCollection CustomToolStripButtons
        {
            get
            {
                return this.customToolStripButtons;
            }
        }

        #endregion Buttons

        #region Operational

        /// <summary>
        /// Initializes the document. This enables, amongst other actions, the user to cancel
        /// the opening (showing) of the document if it takes too much time (see DocumentManager)
        /// </summary>
        protected virtual void InitializeDocument()
        {
        }

        #endregion Operational

        /// <summary>
        /// The editor's own texts, read from the repository's translations.
        /// </summary>
        private static class Resources
        {
            internal static class Localization
            {
                internal static string DetailsEdit_noControlsAdded
                {
                    get { return DataContext.Current.Translations.fenladex_details_edit_no_controls_added; }
                }
            }
        }

        /// <summary>
        /// Hands the item's field changes on to the editor's FieldChanged subscribers.
        /// </summary>
        private void Item_FieldChanged(object sender, FieldChangedEventArgs e)
        {
            fieldChangedHandler?.Invoke(this, new FieldChangedEventArgs<E>(e.Entity as E, e.EntityField, e.Value));
        }
    }
}
