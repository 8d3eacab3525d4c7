/*
 * Carries XPath selection data between callers: Paths maps each string key to a tuple of an XPath
 * array, the original XPath text and a column definition; RequestedXPath holds one XPath string
 * and XPathToSelectRows an array of them. Each property reads and writes its field directly with
 * no validation or copying, so the arrays and dictionary are shared with whoever assigned them.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Schema;
using System.Xml.XPath;
using Draritix.Basics;

namespace Draritix.Data
{
    internal class XmlPathSelection
    {
        /// <summary>
        /// Backing fields are hidden in the debugger so only the properties show.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<string, (string[] xPaths, string xPathOriginal, Draritix.Data.XmlDatabaseColumnDefinition nameColumn)> _paths;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _requestedXPath;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string[] _xPathToSelectRows;

        public Dictionary<string, (string[] xPaths, string xPathOriginal, Draritix.Data.XmlDatabaseColumnDefinition nameColumn)> Paths
        {
            get
            {
                return _paths;
            }

            set
            {
                _paths = value;
            }
        }

        public string RequestedXPath
        {
            get
            {
                return _requestedXPath;
            }

            set
            {
                _requestedXPath = value;
            }
        }

        public string[] XPathToSelectRows
        {
            get
            {
                return _xPathToSelectRows;
            }

            set
            {
                _xPathToSelectRows = value;
            }
        }
    }
}
