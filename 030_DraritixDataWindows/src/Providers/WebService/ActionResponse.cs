/*
 * Holds the outcome of a web-service action: a scalar or a result set, row counts, any error with
 * extra exception data, and the session id. Unlike ActionRequest, it declares no JSON names.
 */
using System;
using System.Collections.Generic;
using System.Net.Cache;
using System.Windows;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Log;
using Draritix.Authentication;

namespace Draritix.Data.Windows.Providers.WebService
{
    public class ActionResponse
    {

        public ActionResponse()
        {
        }

        public object ScalarResult { get; set; }

        public ResultSet Result { get; set; }

        public long NumberOfRowsReturned { get; set; }

        public long CountUnpaged { get; set; }

        public Exception ErrorException { get; set; }

        public string SessionId { get; set; }

        /// <summary>
        /// Kept apart from ErrorException, so extra error details can travel alongside the
        /// exception.
        /// </summary>
        public Dictionary<string, object> ExceptionData { get; set; }
    }
}
