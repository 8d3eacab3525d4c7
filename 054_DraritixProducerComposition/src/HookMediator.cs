/*
 * Singleton facade through which add-ins reach the host application. Each member forwards to one
 * of the shared singletons (Utility.Current, GlobalsHandler.Current or DataContext.Current) rather
 * than holding its own state. Database passthrough methods first call CheckConnection(true) and
 * only then reach the connection manager. Most members route exceptions to
 * Utility.Current.HandleUnexpectedException and then return a fallback value such as -1, null,
 * default(T) or an empty ResultSet. Document-bound operations (modes, VBA references, macros)
 * first resolve Repository and the active document, and they do nothing when either is null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Composition
{
    /// <summary>
    /// Should be the one and only instance of the HookMediator class
    /// and provides central point of communication between AddIns and Production for Excel.
    /// </summary>
    public class HookMediator : IAddInMediator, IProducerAddInMediator
    {
        // Instance for singleton design pattern
        private static HookMediator instance;

        /// <summary>
        /// Private constructor. Needed to initialize the instance property.
        /// </summary>
        private HookMediator()
        {
        }

        /// <summary>
        /// Current hook mediator.
        /// </summary>
        public static HookMediator Current
        {
            // The instance is created on the first read of Current and reused by every later read.
            // Because the constructor is private, this getter is the only way to obtain an
            // instance.
            get
            {
                if (instance == null)
                {
                    instance = new HookMediator();
                }
                return instance;
            }
        }

        /// <summary>
        /// Path to current open file.
        /// </summary>
        public string CurrentOpenFile
        {
            get { return (GlobalsHandler.Current.CurrentOpenFilePath); }
        }
        /// <summary>
        /// Implements an external event for hooks
        /// </summary>
        /// <param name="hookEventType">Possible HookEventType-values</param>
        /// <param name="document">Id of the window document</param>
        public void RaiseEvent(object document, string hookEventType)
        {
            try
            {
                // The null check and HasRepository both run before GetModelCache is asked for the
                // document's cache, so a document without a repository raises no event.
                if (document != null && Utility.Current.HasRepository(document))
                {
                    ModelCache modelCache = Utility.Current.GetModelCache(document);
                    if (modelCache != null)
                    {
                        // Every hook provider of the document's model cache receives the event
                        // type, and the other four HandleEvent arguments are passed as null.
                        foreach (Windows.Forms.AddInCache addInCache in modelCache.HookProviders)
                        {
                            addInCache.AddIn.HandleEvent(hookEventType, null, null, null, null);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The catch sits outside the loop. If one add-in throws, the providers after it in
                // HookProviders do not receive the event.
                Utility.Current.HandleUnexpectedException(ex, true);
            }
        }

        public void PerformAction(GlobalState owner, ExecutionOptions executionOptions, string action)
        {
        }

        public Icon ApplicationIcon
        {
            get { return (Utility.Current.ApplicationIcon); }
        }

        public string ApplicationName
        {
            get { return (Utility.Current.ApplicationName); }
        }

        public Icon GetApplicationIcon(GlobalState owner, ExecutionOptions executionOptions)
        {
            return ApplicationIcon;
        }

        public Icon GetApplicationVariantIcon(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Unlike GetApplicationIcon, this passes owner and executionOptions on, so the variant
            // icon can depend on them.
            return WindowsUIHelper.GetApplicationVariantIcon(owner, executionOptions);
        }

        public string GetApplicationName(GlobalState owner, ExecutionOptions executionOptions)
        {
            return ApplicationName;
        }

        /// <summary>
        /// The result is -1 both when the connection check fails and when an exception is handled.
        /// A null result can only come from the connection manager itself.
        /// </summary>
        public long? PassthroughDelete(GlobalState owner, ExecutionOptions executionOptions, EntityFieldCollection entityFields, QueryObject queryObject)
        {
            try
            {
                if (Utility.Current.CheckConnection(true))
                {
                    // The third argument is passed as null, as in Update and
                    // InsertQueryWithAffectedCount further down.
                    return DataContext.Current.ConnectionManager.Delete(owner, executionOptions, null, entityFields, queryObject);
                }
            }
            catch (Exception e)
            {
                Utility.Current.HandleUnexpectedException(e, true);
            }

            return -1;
        }

        public long? PassthroughSqlAction(GlobalState owner, ExecutionOptions executionOptions, string actionSql, ParameterList parameters, string loggingTableName)
        {
            try
            {
                if (Utility.Current.CheckConnection(true))
                {
                    return DataContext.Current.ConnectionManager.PassthroughSqlAction(owner, executionOptions, actionSql, parameters, null, null);
                }
            }
            catch (Exception e)
            {
                Utility.Current.HandleUnexpectedException(e, true);
            }

            // As with PassthroughDelete, -1 is returned for a failed connection check as well as
            // for a handled exception.
            return -1;
        }

        /// <summary>
        /// The connection manager's object result is cast to T. For example, with T as long and a
        /// boxed int result, the unboxing throws InvalidCastException, which is handled and yields
        /// default(T), so 0. A null result with a non-nullable value type for T likewise throws and
        /// yields default(T).
        /// </summary>
        public T PassthroughSqlActionScalar<T>(GlobalState owner, ExecutionOptions executionOptions, string actionSql, ParameterList parameters)
        {
            try
            {
                if (Utility.Current.CheckConnection(true))
                {
                    return (T)DataContext.Current.ConnectionManager.PassthroughSqlActionScalar(owner, executionOptions, actionSql, parameters, null, null);
                }
            }
            catch (Exception e)
            {
                Utility.Current.HandleUnexpectedException(e, true);
            }

            return default(T);
        }

        public object PassthroughSqlActionScalar(GlobalState owner, ExecutionOptions executionOptions, string actionSql, ParameterList parameters)
        {
            try
            {
                if (Utility.Current.CheckConnection(true))
                {
                    return DataContext.Current.ConnectionManager.PassthroughSqlActionScalar(owner, executionOptions, actionSql, parameters, null, null);
                }
            }
            catch (Exception e)
            {
                Utility.Current.HandleUnexpectedException(e, true);
            }

            // The non-generic overload avoids the cast and returns the raw object, or null on
            // failure.
            return null;
        }

        public ResultSet PassthroughSqlActionTable(GlobalState owner, ExecutionOptions executionOptions, string actionSql, ParameterList parameters)
        {
            try
            {
                if (Utility.Current.CheckConnection(true))
                {
                    return DataContext.Current.ConnectionManager.PassthroughSqlActionTable(owner, executionOptions, actionSql, parameters);
                }
            }
            catch (Exception e)
            {
                Utility.Current.HandleUnexpectedException(e, true);
            }

            // On failure the caller gets an empty ResultSet rather than null.
            return new ResultSet();
        }

        public InsertResponse PassthroughInsert(GlobalState owner, ExecutionOptions executionOptions, EntityFieldCollection entityFields, ParameterList values)
        {
            try
            {
                if (Utility.Current.CheckConnection(true))
                {
                    return DataContext.Current.ConnectionManager.InsertQueryWithAffectedCount(owner, executionOptions, null, entityFields, values, null, null, null);
                }
            }
            catch (Exception e)
            {
                Utility.Current.HandleUnexpectedException(e, true);
            }

            // Null signals that no insert took place, either because the connection check failed
            // or because an exception was handled.
            return null;
        }

        public long? PassthroughUpdate(GlobalState owner, ExecutionOptions executionOptions, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList values, ResultSet sourceContext)
        {
            try
            {
                if (Utility.Current.CheckConnection(true))
                {
                    return DataContext.Current.ConnectionManager.Update(owner, executionOptions, null, entityFields, queryObject, values, sourceContext);
                }
            }
            catch (Exception e)
            {
                Utility.Current.HandleUnexpectedException(e, true);
            }

            // The same -1 convention as the other count-returning passthrough methods applies
            // here.
            return -1;
        }

        public bool Publish(bool closeSourceDocument)
        {
            try
            {
                return Utility.Current.Publish(closeSourceDocument);
            }
            catch (Exception e)
            {
                Utility.Current.HandleUnexpectedException(e, true);
            }

            // False is returned only after an exception has been handled. Otherwise the result of
            // Utility.Current.Publish is passed through unchanged.
            return false;
        }

        public void ActivateRibbonButton(GlobalState owner, ExecutionOptions executionOptions, string key, string text, Image image, CustomButtonClickEventHandler eventHandler)
        {
            try
            {
                GlobalsHandler.Current.Ribbon.ActivateRibbonButton(key, text, image, eventHandler);
            }
            catch (Exception e)
            {
                Utility.Current.HandleUnexpectedException(e, true);
            }
        }

        /// <summary>
        /// There is no try/catch here, so any exception from the ribbon reaches the caller, unlike
        /// in ActivateRibbonButton and DeactivateRibbonButton.
        /// </summary>
        public void SetCustomizationRibbonText(GlobalState owner, ExecutionOptions executionOptions, string text)
        {
            GlobalsHandler.Current.Ribbon.CustomizationsGroup.Label = text;
        }

        public void ResetCustomizationRibbonText(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Sets the group label back to its translated default text after
            // SetCustomizationRibbonText has changed it.
            GlobalsHandler.Current.Ribbon.CustomizationsGroup.Label = DataContext.Current.Translations.fenladex_customizations;
        }

        public void DeactivateRibbonButton(GlobalState owner, ExecutionOptions executionOptions, string key)
        {
            try
            {
                GlobalsHandler.Current.Ribbon.DeactivateRibbonButton(key);
            }
            catch (Exception e)
            {
                Utility.Current.HandleUnexpectedException(e, true);
            }
        }

        /// <summary>
        /// Resolved again on every read, with no caching here. The getter prefers the model cache
        /// held by GlobalsHandler and falls back to the cache of the active document. It yields
        /// that cache's Settings, or null when neither cache exists.
        /// </summary>
        public icn_database_v Repository
        {
            get
            {
                ModelCache modelCache = GlobalsHandler.Current.ModelCache;
                if (modelCache == null)
                {
                    modelCache = Utility.Current.GetModelCache(GlobalsHandler.Current.ActiveDocument);
                }

                if (modelCache != null)
                {
                    return (modelCache.Settings);
                }

                return null;
            }
        }

        public icn_models_v Model
        {
            // Repository may be null here, and that null is passed on to GetModel as is.
            get { return (Utility.Current.GetModel(Repository)); }
        }

        public List<icn_parameters_v> Parameters
        {
            get { return (Utility.Current.GetParameters(Repository)); }
        }

        /// <summary>
        /// Ignores owner and executionOptions and calls the parameterless CheckConnection, whereas
        /// the passthrough methods call CheckConnection(true).
        /// </summary>
        public bool CheckConnection(GlobalState owner, ExecutionOptions executionOptions)
        {
            return Utility.Current.CheckConnection();
        }

        public bool HandleUnexpectedException(string e, bool askContinue = false, string customErrorMessage = null, bool showErrorToUser = true)
        {
            return Utility.Current.HandleUnexpectedException(e, askContinue, customErrorMessage, showErrorToUser);
        }

        public bool HandleUnexpectedException(GlobalState owner, ExecutionOptions executionOptions, Exception e, Guid messageId, bool askContinue = false, string customErrorMessage = null, bool showErrorToUser = true)
        {
            // Only the exception and the three display flags are forwarded; owner,
            // executionOptions and messageId are not passed on.
            return (Utility.Current.HandleUnexpectedException(e, askContinue, customErrorMessage, showErrorToUser));
        }

        /// <summary>
        /// Parameter takes priority over text. For text "Settings" with parameter "Sales",
        /// WindowNameFormatWithName receives the application name, "Settings" and "Sales". With an
        /// empty parameter, WindowNameFormat receives the application name and "Settings". With
        /// both empty, only the application name is returned.
        /// </summary>
        public string FormatWindowTitle(GlobalState owner, ExecutionOptions executionOptions, string text, string parameter = null)
        {
            try
            {
                if (!string.IsNullOrEmpty(parameter))
                {
                    return (string.Format(Properties.Resources.WindowNameFormatWithName, Utility.Current.ApplicationName, text, parameter));
                }
                else if (!string.IsNullOrEmpty(text))
                {
                    return (string.Format(Properties.Resources.WindowNameFormat, Utility.Current.ApplicationName, text));
                }
                else
                {
                    return (Utility.Current.ApplicationName);
                }
            }
            catch (Exception e)
            {
                Utility.Current.HandleUnexpectedException(e, true);
            }

            // Reached only after a handled exception, for example a resource format string that
            // does not match its arguments, and it returns the text without the application name.
            return (text);
        }

        public void StartMode(ExternalFeatureMode mode)
        {
            try
            {
                // Reading Repository can itself consult the active document, which is then read
                // again below. If there is no repository or no active document, the method
                // silently does nothing.
                if (Repository != null)
                {
                    object documentInResult = GlobalsHandler.Current.ActiveDocument;
                    if (documentInResult != null)
                    {
                        Utility.Current.StartMode(mode, documentInResult);
                    }
                }
            }
            catch (Exception e)
            {
                Utility.Current.HandleUnexpectedException(e, true);
            }
        }

        public void EndMode(ExternalFeatureMode mode)
        {
            try
            {
                if (Repository != null)
                {
                    object documentInResult = GlobalsHandler.Current.ActiveDocument;
                    if (documentInResult != null)
                    {
                        // Uses the same Repository and active document guard as StartMode.
                        Utility.Current.EndMode(mode, documentInResult);
                    }
                }
            }
            catch (Exception e)
            {
                Utility.Current.HandleUnexpectedException(e, true);
            }
        }

        public void RegisterVbaReference(string fileName)
        {
            try
            {
                if (Repository != null)
                {
                    object documentInResult = GlobalsHandler.Current.ActiveDocument;
                    if (documentInResult != null)
                    {
                        // The file name is registered against the active document only, not
                        // against any other open document.
                        Utility.Current.RegisterVbaReference(documentInResult, fileName);
                    }
                }
            }
            catch (Exception e)
            {
                Utility.Current.HandleUnexpectedException(e, true);
            }
        }

        public void ExecuteMacro(string macro)
        {
            try
            {
                if (Repository != null)
                {
                    object documentInResult = GlobalsHandler.Current.ActiveDocument;
                    if (documentInResult != null)
                    {
                        // The macro string is passed through unchanged to
                        // Utility.Current.ExecuteMacro together with the active document.
                        Utility.Current.ExecuteMacro(documentInResult, macro);
                    }
                }
            }
            catch (Exception e)
            {
                Utility.Current.HandleUnexpectedException(e, true);
            }
        }
    }
}
