/*
 * Holds one breadcrumb entry that cannot change after construction: a title, action and controller
 * names, an action URL and an optional parent entry, so entries can link into a chain upward. A
 * constructor sets all values once, and the properties only read them back.
 */
using Draritix.Basics;

namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Configuration for breadcrumbs.
    /// </summary>
    public class BreadcrumbConfig
    {
        private readonly string _title;
        private readonly string _actionName;
        private readonly string _controllerName;
        private readonly string _actionUrl;
        /// <summary>
        /// Link to the enclosing breadcrumb; it stays null when the six-argument constructor is
        /// used, so nothing lies above that entry.
        /// </summary>
        private readonly BreadcrumbConfig _parent;

        /// <summary>
        /// Constructor.
        /// </summary>
        public BreadcrumbConfig(GlobalState owner, ExecutionOptions executionOptions, string title, string actionName, string controllerName, string actionUrl)
        {
            // No argument is checked, so null or empty strings are stored exactly as given.
            _title          = title;
            _actionName     = actionName;
            _controllerName = controllerName;
            _actionUrl      = actionUrl;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public BreadcrumbConfig(GlobalState owner, ExecutionOptions executionOptions, string title, string actionName, string controllerName, string actionUrl, BreadcrumbConfig parent)
        {
            // Passing null as parent gives the same result as the shorter constructor.
            _title          = title;
            _actionName     = actionName;
            _controllerName = controllerName;
            _actionUrl      = actionUrl;
            _parent         = parent;
        }

        /// <summary>
        /// Title.
        /// </summary>
        public string Title { get { return _title; } }

        /// <summary>
        /// Action Name.
        /// </summary>
        public string ActionName { get { return _actionName; } }

        /// <summary>
        /// Controller Name.
        /// </summary>
        public string ControllerName { get { return _controllerName; } }

        /// <summary>
        /// Action URL.
        /// </summary>
        public string ActionUrl { get { return _actionUrl; } }

        /// <summary>
        /// Parent.
        /// </summary>
        public BreadcrumbConfig Parent { get { return _parent; } }
    }
}
