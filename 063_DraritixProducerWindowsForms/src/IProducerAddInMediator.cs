using System;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Interface to be implemented by concrete added such as Producer for Excel, Producer for Outlook, etc.
    /// </summary>
    public interface IProducerAddInMediator
    {
        #region Public Properties

        /// <summary>
        /// Gets the application icon.
        /// </summary>
        /// <value>The application icon.</value>
        Icon ApplicationIcon { get; }

        /// <summary>
        /// Gets the name of the application.
        /// </summary>
        /// <value>The name of the application.</value>
        string ApplicationName { get; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Performs the action.
        /// <remarks>
        ///		Use to provide the user with the means to perform an unhandled action by the framework.
        /// </remarks>
        /// </summary>
        /// <param name="action">The action.</param>
        void PerformAction(string action);

        /// <summary>
        /// Formats the window title.
        /// </summary>
        /// <remarks>Used (by UI Element) to add custom suffix to window title bar</remarks>
        /// <param name="text">The text.</param>
        /// <param name="parameter">The parameter.</param>
        string FormatWindowTitle(string text, string parameter = null);

        /// <summary>
        /// Activates the ribbon button.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="text">The text.</param>
        /// <param name="image">The image.</param>
        /// <param name="eventHandler">The event handler.</param>
        void ActivateRibbonButton(string key, string text, Image image, CustomButtonClickEventHandler eventHandler);

        /// <summary>
        /// Sets customization ribbon button text.
        /// </summary>
        /// <param name="text">The text.</param>
        void SetCustomizationRibbonText(string text);

        /// <summary>
        /// Resets to default customization ribbon button text.
        /// </summary>
        void ResetCustomizationRibbonText();

        /// <summary>
        /// Deactivates the ribbon button.
        /// </summary>
        /// <param name="key">The key.</param>
        void DeactivateRibbonButton(string key);

        /// <summary>
        /// Handles the unexpected exception.
        /// </summary>
        /// <param name="e">The e.</param>
        /// <param name="customErrorMessage">Custom error message</param>
        /// <param name="askContinue">Ask user to continue?</param>
        /// <param name="showErrorToUser">Show error to user?</param>
        /// <returns>Continue?</returns>
        bool HandleUnexpectedException(Exception e, bool askContinue = false, string customErrorMessage = null, bool showErrorToUser = true);
        /// <summary>
        /// Handles the unexpected exception.
        /// </summary>
        /// <param name="e">The e.</param>
        /// <param name="customErrorMessage">Custom error message</param>
        /// <param name="askContinue">Ask user to continue?</param>
        /// <param name="showErrorToUser">Show error to user?</param>
        /// <returns>Continue?</returns>
        bool HandleUnexpectedException(string       e,
                                              bool         askContinue       = false,
                                              string       customErrorMessage = null,
                                              bool         showErrorToUser = true);
        /// <summary>
        /// Checks the connection.
        /// </summary>
        /// <returns>Database connection is OK?</returns>
        bool CheckConnection();

        /// <summary>
        /// Passthroughs the delete.
        /// </summary>
        /// <param name="entityFields">The entity fields.</param>
        /// <param name="filterObject">The filter object.</param>
        /// <returns>Rows affected?</returns>
        int PassthroughDelete(EntityFieldCollection entityFields, FilterObject filterObject);

        /// <summary>
        /// Passthroughs the SQL action.
        /// </summary>
        /// <param name="actionSql">The action SQL.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>Rows affected?</returns>
        int PassthroughSqlAction(string actionSql, ParameterList parameters);

        /// <summary>
        /// Passthroughs the SQL action T.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="actionSql">The action SQL.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>Result of action</returns>
        T PassthroughSqlActionScalar<T>(string actionSql, ParameterList parameters);

        /// <summary>
        /// Passthroughs the SQL action.
        /// </summary>
        /// <param name="actionSql">The action SQL.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>Result of action</returns>
        object PassthroughSqlActionScalar(string actionSql, ParameterList parameters);

        /// <summary>
        /// Passthroughs the SQL action.
        /// </summary>
        /// <param name="actionSql">The action SQL.</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns>Result of action</returns>
        ResultSet PassthroughSqlActionTable(string actionSql, ParameterList parameters);

        /// <summary>
        /// Passthroughs the insert.
        /// </summary>
        /// <param name="entityFields">The entity fields.</param>
        /// <param name="values">The values.</param>
        /// <returns>Rows affected?</returns>
        int PassthroughInsert(EntityFieldCollection entityFields, ParameterList values);

        /// <summary>
        /// Passthroughs the update.
        /// </summary>
        /// <param name="entityFields">The entity fields.</param>
        /// <param name="filterObject">The filter object.</param>
        /// <param name="values">The values.</param>
        /// <returns>Rows affected?</returns>
        int PassthroughUpdate(EntityFieldCollection entityFields, FilterObject filterObject, ParameterList values);

        #endregion Public Methods
    }
}
