using System;
using System.Collections.Generic;
using System.Reflection;
using System.ServiceModel;
using System.Text;
using System.Web;

using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Abstract base class of the Data Context for implementation by a data provider.
    /// </summary>
    public abstract class DataContextBase : IDataContext
    {
        private Dictionary<string, IFactory> factories;

        private IActionProcedures actionProcedures;
        private IIntegrationManager integrationManager;
        private ITranslations translations;
        private ITranslationKeys translationKeys;

        private static TranslationStore translationStore;
private static ConnectionManager connectionManager;

        /// <summary>
        /// Version.
        /// </summary>
        public abstract string Version { get; }

        /// <summary>
        /// Copyright text.
        /// </summary>
        public virtual string CopyrightText => DefaultCopyrightText;

        /// <summary>
        /// Procedure to time travel in the data structures.
        /// </summary>
        public virtual string TimeTravelProcedure => null;

        /// <summary>
        /// Procedure to retrieve the last auto-generated key from the server.
        /// </summary>
        public virtual string GetLastIdProcedure => null;

        /// <summary>
        /// Procedure to register an interaction with the skin.
        /// </summary>
        public virtual string RegisterInteractionProcedure => null;

        /// <summary>
        /// Procedure to set session information.
        /// </summary>
        public virtual string SetSessionInfoProcedure => null;

        /// <summary>
        /// Procedure to set session information.
        /// </summary>
        public virtual string SetSessionInfoWithPasswordProcedure => null;

        /// <summary>
        /// Procedure to unset session information.
        /// </summary>
        public virtual string UnsetSessionInfoProcedure => null;

        /// <summary>
        /// Procedure to translate one or all configuration keys.
        /// </summary>
        public virtual string TranslateKeysProcedure => null;

        /// <summary>
        /// The name of the system in the database.
        /// </summary>
        public abstract string SystemName { get; }

        /// <summary>
        /// Gets or sets the current Data Context.
        /// </summary>
        public static DataContextBase Current
        {
            get
            {
                return current ?? (DataContextBase)DataContextProvider.Current.DataContext;
            }
            protected set
            {
                lock (currentLock)
                {
                    current = value;
                }

                DataContextProvider.Current.DataContext = value;
            }
        }

        /// <summary>
        /// The current data context of the process; null while there is none.
        /// </summary>
        private static DataContextBase current;

        /// <summary>
        /// Lock under which the current data context is looked up and replaced.
        /// </summary>
        private static readonly object currentLock = new object();

        /// <summary>
        /// The copyright notice of the program, from its assembly.
        /// </summary>
        public static string DefaultCopyrightText => typeof(DataContextBase).Assembly.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright ?? string.Empty;

        /// <summary>
        /// The current data context of the process.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <exception cref="DraritixSystemException">There is no current data context.</exception>
        public static DataContextBase GetCurrent(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetCurrentNullable(owner, executionOptions)
                ?? throw new DraritixSystemException(owner, executionOptions, "itgendcb001", "There is no current data context.");
        }

        /// <summary>
        /// The current data context of the process; null while there is none.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        public static DataContextBase GetCurrentNullable(GlobalState owner, ExecutionOptions executionOptions)
        {
            return current;
        }

        /// <summary>
        /// The current data context when it is of the type asked for; else a new one made by the factory, which gets
        /// the data context current until then (null for none) and becomes the current one.
        /// </summary>
        /// <typeparam name="T">Type of data context.</typeparam>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="factory">Makes a data context from the previous one.</param>
        protected static T GetDataContext<T>(GlobalState owner, ExecutionOptions executionOptions, Func<DataContextBase, T> factory)
            where T : DataContextBase
        {
            if (current is T existing)
            {
                return existing;
            }

            lock (currentLock)
            {
                // Checked again under the lock, so two threads make one data context.
                if (current is T created)
                {
                    return created;
                }

                created = factory(current)
                    ?? throw new DraritixSystemException(owner, executionOptions, "itgendcb002", $"The factory of data context {typeof(T).Name} made none.");

                current = created;

                return created;
            }
        }

        /// <summary>
        /// Constructor to be called by the inherited constructor.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="actionProcedures">Action procedures for specific actions.</param>
        /// <param name="translations">Translations visualization.</param>
        /// <param name="rules">Rules of the data model.</param>
        /// <param name="modules">Modules of the data model.</param>
        /// <param name="previous">The data context current until this one; null for none.</param>
        /// <param name="translationStore">Translation store of this data context; null for the one of the session.</param>
        protected DataContextBase(GlobalState owner, ExecutionOptions executionOptions, IActionProcedures actionProcedures, ITranslations translations, IRuleCollection rules, IModuleCollection modules, DataContextBase previous, TranslationStore translationStore = null)
            : this(actionProcedures, null, translations, null)
        {
            this.Rules = rules;
            this.Modules = modules;
            this.Previous = previous;
            this.ownTranslationStore = translationStore;
            this.Error = new Error(owner, executionOptions, this);
        }

        /// <summary>
        /// Rules of the data model.
        /// </summary>
        public IRuleCollection Rules { get; }

        /// <summary>
        /// Modules of the data model.
        /// </summary>
        public IModuleCollection Modules { get; }

        /// <summary>
        /// The data context current before this one; null for none.
        /// </summary>
        public DataContextBase Previous { get; }

        /// <summary>
        /// Error handling of this data context: reporting, logging and showing errors.
        /// </summary>
        public Error Error { get; }

        /// <summary>
        /// Translation store given to this data context; null to use the one of the session.
        /// </summary>
        private readonly TranslationStore ownTranslationStore;

        /// <summary>
        /// Connection manager of this data context; made when first asked for.
        /// </summary>
        private ConnectionManager ownConnectionManager;

        /// <summary>
        /// Constructor to be called by the inherited constructor.
        /// </summary>
        /// <param name="actionProcedures">Action procedures for specific actions.</param>
        /// <param name="integrationManager">Integration manager.</param>
        /// <param name="translations">Translations visualization.</param>
        /// <param name="translationKeys">Transaltion keys.</param>
        protected DataContextBase(IActionProcedures actionProcedures, IIntegrationManager integrationManager, ITranslations translations, ITranslationKeys translationKeys)
        {
            this.actionProcedures = actionProcedures;
            this.integrationManager = integrationManager;
            this.translations = translations;
            this.translationKeys = translationKeys;
            this.factories = new Dictionary<string, IFactory>();

            DataUtility.GetLastErrorCallBack = new GetLastErrorEventHandler(GetLastError);
            this.Error = new Error(GlobalState.ForMethod("DataContextBase"), ExecutionOptions.Current, this);
        }

        private static void GetLastError(out string validationName, out string errorMessage, out string kindRequest, out string stackTrace, out string nk)
        {
            DataContextBase.Current.ActionProcedures.GetLastError(out validationName, out errorMessage, out kindRequest, out stackTrace, out nk);
        }

        /// <summary>
        /// Gets or sets the current connection manager.
        /// </summary>
        public ConnectionManager ConnectionManager
        {
            get
            {
                if (HttpContext.Current != null)
                {
                    if (HttpContext.Current.Session["ConnectionManager"] == null)
                    {
                        HttpContext.Current.Session["ConnectionManager"] = new ConnectionManager() { DataContext = this };
                    }

                    return (ConnectionManager)HttpContext.Current.Session["ConnectionManager"];
                }
                else
                {
                    if (OperationContext.Current != null)
                    {
                        if (WcfInstanceContext.Current["ConnectionManager"] == null)
                        {
                            WcfInstanceContext.Current["ConnectionManager"] = new ConnectionManager() { DataContext = this };
                        }

                        return (ConnectionManager)WcfInstanceContext.Current["ConnectionManager"];
                    }
                    else
                    {
                        if (connectionManager == null)
                        {
                            connectionManager = new ConnectionManager() { DataContext = this };
                        }

                        return connectionManager;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the connection manager of the current session.
        /// </summary>
        /// <param name="owner">Owner.</param>
        /// <param name="executionOptions">Execution options.</param>
        public ConnectionManager GetConnectionManager(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (ownConnectionManager == null)
            {
                lock (factories)
                {
                    ownConnectionManager ??= new ConnectionManager(owner, executionOptions) { DataContext = this };
                }
            }

            return ownConnectionManager;
        }

        /// <summary>
        /// Gets the data context provider for this model.
        /// </summary>
        public DataContextProvider Provider => DataContextProvider.Current;

        /// <summary>
        /// Gets the translation store.
        /// </summary>
        public TranslationStore TranslationStore
        {
            get
            {
                if (ownTranslationStore != null)
                {
                    return ownTranslationStore;
                }

                if (HttpContext.Current != null)
                {
                    if (HttpContext.Current.Session["TranslationStore"] == null)
                    {
                        HttpContext.Current.Session["TranslationStore"] = new TranslationStore();
                    }

                    return (TranslationStore)HttpContext.Current.Session["TranslationStore"];
                }
                else
                {
                    if (OperationContext.Current != null)
                    {
                        if (WcfInstanceContext.Current["TranslationStore"] == null)
                        {
                            WcfInstanceContext.Current["TranslationStore"] = new TranslationStore();
                        }

                        return (TranslationStore)WcfInstanceContext.Current["TranslationStore"];
                    }
                    else
                    {
                        if (translationStore == null)
                        {
                            translationStore = new TranslationStore();
                        }

                        return translationStore;
                    }
                }
            }
        }

        /// <summary>
        /// Load the translations from other sources to be able to translate from that specific language.
        /// </summary>
        /// <param name="translationStoreFileLocation">Location and filename of the generated archive file.</param>
        public void LoadTranslations(string translationStoreFileLocation)
        {
            this.TranslationStore.LoadTranslations(translationStoreFileLocation);

            DataContextProvider.Current.FireEvent(EventType.TranslationsLoaded, null);
        }

        /// <summary>
        /// Refresh the translations from the currently loaded source using new GUIDs, to be able to create a complementary translation archive file.
        /// </summary>
        public void RefreshTranslations()
        {
            this.TranslationStore.RefreshTranslations();

            DataContextProvider.Current.FireEvent(EventType.TranslationsRefreshed, null);
        }

        /// <summary>
        /// Save the loaded translations to the translation store file, possibly merging.
        /// </summary>
        public void SaveTranslations()
        {
            this.TranslationStore.SaveTranslations();
        }

        /// <summary>
        /// Get the translation for the specified key, defaulting to the key itself.
        /// </summary>
        /// <param name="key">Translation key.</param>
        /// <returns>String to store.</returns>
        public string GetTranslation(string key)
        {
            try
            {
                return this.TranslationStore.GetTranslation(key);
            }
            catch (Exception)
            {
            }

            return key;
        }

        /// <summary>
        /// Get the translation for the specified key, defaulting to the key itself.
        /// </summary>
        /// <param name="key">Translation key.</param>
        /// <param name="args">Replacement values.</param>
        /// <returns>String to store.</returns>
        public string GetTranslation(string key, params object[] args)
        {
            string stored = this.TranslationStore.GetTranslation(key);

            string result;

            if (!string.IsNullOrEmpty(stored))
            {
                result = string.Format(stored , args);
            }
            else
            {
                result = stored;
            }

            if (result == stored && args != null && args.Length >= 2)
            {
                // No translation found and parameters specified: only show when both key and value are shown.

                StringBuilder composer = new StringBuilder();

                if (!string.IsNullOrEmpty(result))
                {
                    composer.Append(result);
                }

                foreach(object value in args)
                {
                    composer.AppendFormat(" [{0}]", value);
                }

                return composer.ToString();
            }
            
            return result;
        }

        /// <summary>
        /// Purge all translations from the translation store file, possibly converting it a translation document.
        /// </summary>
        public void PurgeTranslations()
        {
            this.TranslationStore.Purge();
        }

        /// <summary>
        /// Gets the integration manager.
        /// </summary>
        public IIntegrationManager IntegrationManager => integrationManager;

        /// <summary>
        /// The translations visualization.
        /// </summary>
        public ITranslations Translations => translations;

        /// <summary>
        /// The translation keys.
        /// </summary>
        public ITranslationKeys TranslationKeys => translationKeys;

        /// <summary>
        /// Number of translations in the translation store.
        /// </summary>
        public int TranslationsCount => this.TranslationStore.Translations.Count;

        /// <summary>
        /// Gets the action procedures.
        /// </summary>
        public IActionProcedures ActionProcedures => actionProcedures;

        /// <summary>
        /// Gets the factory for the specified provider.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <returns>Factory.</returns>
        public IFactory GetFactory(string tableName)
        {
            IFactory result;

            if (!this.factories.TryGetValue(tableName, out result))
            {
                lock (this.factories)
                {
                    Type type = this.MapTableNameToFactory(tableName);

                    if (type != null)
                    {
                        result = (IFactory)Activator.CreateInstance(type);

                        this.factories[tableName] = result;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets or creates the factory as specified.
        /// </summary>
        /// <typeparam name="T">Factory type to get or create.</typeparam>
        /// <param name="tableName">Name of the table.</param>
        /// <returns>Factory.</returns>
        public T GetFactory<T>(string tableName)
            where T : IFactory, new()
        {
            IFactory result;

            if (!this.factories.TryGetValue(tableName, out result))
            {
                lock (this.factories)
                {
                    result = new T();

                    this.factories[tableName] = result;
                }
            }

            return (T)result;
        }

        /// <summary>
        /// Maps the table name to the factory to be instantiated.
        /// </summary>
        /// <param name="tableName">Name of the table.</param>
        /// <returns>factory type.</returns>
        protected virtual System.Type MapTableNameToFactory(string tableName)
        {
            return null;
        }
    }
}
