/*
 * Serves report requests for the web site. A report code selects a fixed report model, and the
 * controller then either shows a parameter form or runs the report at once. Running builds a GET
 * URL from the model's base URL, posted form values and defaults. It then fetches the report bytes
 * from the application's web server and returns them as a file download. The outbound calls share
 * a cookie container that Login creates and fills: Run logs in when the container is missing, and
 * logs in again once when the server answers with HTML. Server error pages are turned into
 * validation exceptions, with their message split out when their layout is recognised.
 */
namespace Draritix.Producer.Web.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Web.Mvc;

    using Draritix.Basics;
    using Draritix.Producer.Data;
    using Draritix.Producer.Web.Models;

    /// <summary>
    /// Controller for hosting the web site MVC.Net actions.
    /// </summary>
    [ActiveSessionAuthorize]
    public class ReportingController : BaseController
    {
        /// <summary>
        /// Holds the session cookies from Login so that later downloads through DownloadUrlToBytes
        /// reuse the same server session; Login sets it back to null when logging in fails.
        /// </summary>
        private System.Net.CookieContainer CookieContainer { get; set; }

        /// <summary>
        /// Writes a trace line naming the action, for example "Executing action Reporting.Run.",
        /// tagged with a fixed message code.
        /// </summary>
        private void Log(GlobalState globalState, ExecutionOptions executionOptions, string action)
        {
            DraritixTrace.WriteLine(globalState, executionOptions, "Executing action Reporting.{0}.".FormatSafe(action), "itgenacr033");
        }

        /// <summary>
        /// Entry point that chooses between the parameter form and a direct run for the given
        /// report code.
        /// </summary>
        public ActionResult ParametersOrRun(string report)
        {
            GlobalState globalState = Draritix.Basics.GlobalState.FromAspNetFramework(Draritix.Basics.Helpers.State.SessionId, "ParametersOrRun");
            ExecutionOptions executionOptions = null;

            Log(globalState, executionOptions, "ParametersOrRun");

            Trace.Assert(!string.IsNullOrEmpty(report), "Report cannot be null!");

            var reportModel = GetReportModel(report);

            Trace.Assert(reportModel != null, "Model cannot be null!");

            // The flag starts true and is cleared by the first parameter whose Display is set, so
            // it stays true only when no parameter is displayed. For bubs_tak_pdf_rpt every
            // parameter is displayed, so the form is shown; for the project report the only
            // parameter is hidden, so the report runs at once.
            bool hasVisibleParameters = true;
            foreach (var parameter in reportModel.Parameters)
            {
                if (parameter.Display)
                {
                    hasVisibleParameters = false;
                    break;
                }
            }

            if (hasVisibleParameters)
            {
                // Both branches call the other actions directly on this instance, so their own
                // logging and asserts run again within the same request.
                return (Run(report));
            }

            return (Parameters(report));
        }

        /// <summary>
        /// Maps a report code to a new model with its code, title, base URL and parameter list.
        /// Only bubs_tak_pdf_rpt is matched explicitly; any other code, unknown ones included,
        /// yields the project overview report, so the result is never null.
        /// </summary>
        private ReportModel GetReportModel(string report)
        {
            ReportModel rt = new ReportModel();

            if (report == "bubs_tak_pdf_rpt")
            {
                rt.Code = "bubs_tak_pdf_rpt";
                rt.Name = "Task overview (PDF)";
                rt.BaseUrl = "bubs_rpt.do?FTE_CODE=bubs_tak_pdf_rpt";
                // Only this picklist parameter passes the three trailing lookup values; every
                // other parameter leaves them null.
                rt.Parameters.Add(new ReportParameter("P_TOG_ID", "Process Origin", "picklist", null, true, "bubs_taak_oorsprongen_v", "tog_id", "tog_label"));
                rt.Parameters.Add(new ReportParameter("P_GBR_ID", "Process Owner", "text", null, true, null, null, null));
                rt.Parameters.Add(new ReportParameter("P_TCE_ID", "Process Category", "text", null, true, null, null, null));
                rt.Parameters.Add(new ReportParameter("P_TSS_ID", "Process Status", "text", null, true, null, null, null));
                rt.Parameters.Add(new ReportParameter("P_TIT_ID", "Process Impact", "text", null, true, null, null, null));
                // The checkbox default "N" matches the Y/N text that Run produces for posted
                // checkbox values.
                rt.Parameters.Add(new ReportParameter("P_TSS_EIND_STATUS_VLAG", "End Status", "checkbox", "N", true, null, null, null));
                rt.Parameters.Add(new ReportParameter("P_PJT_ID", "Project", "text", null, true, null, null, null));
                rt.Parameters.Add(new ReportParameter("P_TAK_ID", "Process", "text", "", true, null, null, null));
            }
            else
            {
                rt.Code = "bubs_pjt_pdf_rpt";
                rt.Name = "Project overview (PDF)";
                rt.BaseUrl = "bubs_rpt.do?FTE_CODE=bubs_pjt_pdf_rpt";
                // Passed with display set to false, so this report never shows a form and Run
                // fills P_PJT_ID from its null default.
                rt.Parameters.Add(new ReportParameter("P_PJT_ID", "Project", "text", null, false, null, null, null));
            }

            return (rt);
        }

        /// <summary>
        /// Fetches the rendered report from the web server and returns it as a file; any exception
        /// on the way becomes a JSON error result instead.
        /// </summary>
        public ActionResult Run(string report)
        {
            GlobalState globalState = Draritix.Basics.GlobalState.FromAspNetFramework(Draritix.Basics.Helpers.State.SessionId, "Run");
            ExecutionOptions executionOptions = null;

            try
            {
                Log(globalState, executionOptions, "Run");

                Trace.Assert(!string.IsNullOrEmpty(report), "Report cannot be null!");

                ReportModel model = GetReportModel(report);

                Trace.Assert(model != null, "Model cannot be null!");

                // Collects query parameters by name. Later assignments to the same name overwrite
                // earlier ones, so form values and defaults win over values taken from the base
                // URL.
                Dictionary<string, string> dict = new Dictionary<string, string>();

                // Split the base URL into path and query.
                int idx = model.BaseUrl.IndexOf('?');
                string nonParamBaseUrl;
                string existingParmBaseUrl;

                // A split needs idx greater than zero; a URL that starts with '?' or has no '?' is
                // used whole as the path. For bubs_rpt.do?FTE_CODE=bubs_pjt_pdf_rpt, idx is 11,
                // giving the path bubs_rpt.do and the query FTE_CODE=bubs_pjt_pdf_rpt.
                if (idx > 0)
                {
                    nonParamBaseUrl = model.BaseUrl.Substring(0, idx);
                    existingParmBaseUrl = model.BaseUrl.Substring(idx + 1);
                }
                else
                {
                    nonParamBaseUrl = model.BaseUrl;
                    existingParmBaseUrl = null;
                }

                // First: explicit default parameter values.
                if (!string.IsNullOrEmpty(existingParmBaseUrl))
                {
                    foreach (var existingParmPerValue in existingParmBaseUrl.Split('&'))
                    {
                        var parm_value = existingParmPerValue.Split('=');

                        // A pair like A=B gives key A and value B; a bare name, or a pair with
                        // more than one '=', is added under its first part with an empty value.
                        if (parm_value.Length == 2)
                        {
                            dict.AddSafe(globalState, executionOptions, parm_value[0], parm_value[1]);
                        }
                        else
                        {
                            dict.AddSafe(globalState, executionOptions, parm_value[0], string.Empty);
                        }
                    }
                }

                // Then take over the report parameters.
                foreach (var parameter in model.Parameters)
                {
                    string value;

                    // Hidden parameters ignore any posted value and always take their default.
                    if (parameter.Display)
                    {
                        // Only values from the form available for displayed. Not hidden.
                        string formValue = Request.Form[parameter.Name];

                        if (!string.IsNullOrEmpty(formValue))
                        {
                            string formValueConverted;

                            switch (parameter.DisplayControl)
                            {
                                case "checkbox":
                                    // Convert.ToBoolean accepts only true or false text, ignoring
                                    // case. "true" becomes Y, and any other text throws and ends
                                    // in the JSON error result.
                                    formValueConverted = Convert.ToBoolean(formValue) ? "Y" : "N";
                                    break;
                                default:
                                    formValueConverted = Convert.ToString(formValue);
                                    break;
                            }

                            value = formValueConverted;
                        }
                        else
                            value = DataBasicUtility.ConvertToString(globalState, executionOptions, parameter.DefaultValue);
                    }
                    else
                        value = DataBasicUtility.ConvertToString(globalState, executionOptions, parameter.DefaultValue);

                    dict[parameter.Name] = value;
                }

                // Form requires it.
                dict["GO"] = "Y";

                StringBuilder sb = new StringBuilder();
                sb.Append(nonParamBaseUrl);
                sb.Append("?");

                bool first = true;

                // Keys are appended as they are while values are URL-encoded; for example,
                // P_PJT_ID with value "a b" becomes P_PJT_ID=a+b.
                foreach (var kvp in dict)
                {
                    if (first)
                        first = false;
                    else
                        sb.Append("&");

                    sb.AppendFormat("{0}={1}", kvp.Key, System.Web.HttpUtility.UrlEncode(kvp.Value));
                }

                string getUrl = sb.ToString();

                // A missing cookie container means no login has happened yet, so log in before the
                // first download.
                if (CookieContainer == null)
                {
                    Login(globalState, executionOptions, DraritixAuthenticator.Current.UserLogonCode, DraritixAuthenticator.Current.Password);
                }

                string contentType;
                string contentDisposition;
                Byte[] bytes = DownloadUrlToBytes(globalState, executionOptions, getUrl, null, out contentType, out contentDisposition);

                // An HTML answer instead of the report is treated as a lost server session. The
                // code logs in again and retries once, and fails with a validation error if the
                // retry is HTML too.
                if (contentType.Contains("html"))
                {
                    // Maybe a no longer valid session on the producer website.
                    Login(globalState, executionOptions, DraritixAuthenticator.Current.UserLogonCode, DraritixAuthenticator.Current.Password);

                    bytes = DownloadUrlToBytes(globalState, executionOptions, getUrl, null, out contentType, out contentDisposition);

                    if (contentType.Contains("html"))
                        throw new ValidationException(globalState, executionOptions, "itgenrcr005", DataContext.Current.Translations.fenladex_unexpected_http_content_type.FormatSafe("application/pdf, application/excel", contentType));
                }

                FileContentResult rt = new FileContentResult(bytes, contentType);

                // The name comes from the Content-Disposition header and is null when that header
                // is missing or holds no attachment filename.
                rt.FileDownloadName = contentDisposition;

                return rt;
            }
            catch (Exception e)
            {
                return this.JsonError(globalState, executionOptions, e);
            }
        }

        /// <summary>
        /// Prefixes a relative path and an optional query with the application base URL. With base
        /// URL B: (null, null) gives B, (null, x=1) gives B/?x=1, (r.do, null) gives B/r.do, and
        /// (r.do, x=1) gives B/r.do?x=1. Run passes the whole path and query as baseUrl with null
        /// parameters.
        /// </summary>
        private string BuildUrl(string baseUrl, string parameters)
        {
            if (string.IsNullOrEmpty(baseUrl))
            {
                if (string.IsNullOrEmpty(parameters))
                    return (Utility.Current.ApplicationBaseUrl);

                return ("{0}/?{1}".FormatSafe(Utility.Current.ApplicationBaseUrl, parameters));
            }

            if (string.IsNullOrEmpty(parameters))
            {
                return ("{0}/{1}".FormatSafe(Utility.Current.ApplicationBaseUrl, baseUrl));
            }

            return (
                "{0}/{1}?{2}"
                    .FormatSafe(
                        Utility.Current.ApplicationBaseUrl
                        , baseUrl
                        , parameters
                    )
                );
        }

        /// <summary>
        /// Performs a GET with the shared cookie container and returns the whole body, the content
        /// type and any attachment file name. HTTP failures that carry a body are converted into
        /// validation exceptions.
        /// </summary>
        private byte[] DownloadUrlToBytes(GlobalState globalState, ExecutionOptions executionOptions, string baseUrl, string parameters, out string contentType, out string contentDisposition)
        {
            string url = BuildUrl(baseUrl, parameters);

            var request = Draritix.Basics.HttpHelper.GetHttpGetWebRequest(
                globalState, 
                executionOptions, 
                DataContext.Current.ConnectionManager, 
                url, 
                userAgent: Draritix.Basics.HttpHelper.GetUserAgent(globalState, executionOptions, Utility.Current.ApplicationName, Utility.Current.CurrentVersion)
                );

            request.CookieContainer = this.CookieContainer;

            System.Net.WebResponse response = null;

            try
            {
                response = request.GetResponse();
            }
            catch (System.Net.WebException webex)
            {
                // HTTP errors normally give a lot of undesired exceptions that are not in the expected PATTERN exceptions forever.
                byte[] errorBytes = null;

                // Only a failure with a server response has a body to inspect; otherwise the
                // exception is reported and rethrown below.
                if (webex.Response != null)
                {
                    using (Stream responseStream = webex.Response.GetResponseStream())
                    {
                        errorBytes = ReadFully(responseStream);
                    }
                }

                if (errorBytes != null)
                {
                    string errorString = Encoding.UTF8.GetString(errorBytes);

                    // Looks for the error page's request URL cell and its full message block;
                    // Singleline lets .* cross line breaks.
                    Regex engineError = new System.Text.RegularExpressions.Regex(@".*<td class=""bubsDataTDText"" id=""bubs_error_request_url"">(?<url>(.*?))</td>.*<pre id=""bubs_error_full_message"">(?<error>(.*?))</pre>.*", RegexOptions.Singleline);

                    try
                    {
                        Match engineErrorMatches = engineError.Match(errorString);

                        if (engineErrorMatches.Success)
                        {
                            // Groups 1 and 2 are the unnamed inner groups, which .NET numbers
                            // before the named url and error groups, so they hold the same text as
                            // those.
                            string urlResult = engineErrorMatches.Groups[1].Captures[0].Value;
                            string errorResult = engineErrorMatches.Groups[2].Captures[0].Value;

                            if (!string.IsNullOrEmpty(urlResult))
                                urlResult = urlResult.TrimAllWhitespaces();

                            string systemError;

                            if (!string.IsNullOrEmpty(errorResult))
                            {
                                errorResult = errorResult.TrimAllWhitespaces();

                                // If newlines remain after trimming, the message is split at the
                                // first one. For "A\nB\nC", A becomes the message and "B\nC" the
                                // system error; a single-line message leaves systemError null.
                                var platformErrorLines = new Regex(@"(.*?)\n(.*)", RegexOptions.Singleline);
                                var platformErrorLinesMatch = platformErrorLines.Match(errorResult);

                                if (platformErrorLinesMatch.Success)
                                {
                                    errorResult = platformErrorLinesMatch.Groups[1].Captures[0].Value;
                                    systemError = platformErrorLinesMatch.Groups[2].Captures[0].Value;
                                }
                                else
                                    systemError = null;
                            }
                            else
                                systemError = null;

                            throw new ValidationException(globalState, executionOptions, "itgenrcr001", errorResult, null, systemError, urlResult, webex);
                        }
                        else
                        {
                            // The bare throw rethrows the web exception inside this try, so the
                            // general catch below also wraps an unrecognised error page in an
                            // itgenrcr002 validation exception.
                            Utility.Current.HandleUnexpectedException(globalState, executionOptions, null, webex);

                            throw;
                        }
                    }
                    catch (ValidationException)
                    {
                        // Keeps the parsed error as it is, instead of letting the general catch
                        // wrap it.
                        throw;
                    }
                    catch (System.Exception)
                    {
                        // Some terrible literal pattern mismatch. Report all, so something gets reported anyway and gets fixed in due time.
                        throw new ValidationException(globalState, executionOptions, "itgenrcr002", errorString, null, null, url, webex);
                    }
                }
                else
                    Utility.Current.HandleUnexpectedException(globalState, executionOptions, null, webex);

                throw;
            }

            contentType = response.ContentType;
            string contentDispositionHeader = response.Headers["Content-Disposition"];

            if (!string.IsNullOrEmpty(contentDispositionHeader))
            {
                // Replaces the matched attachment part with the quoted name, so attachment;
                // filename="r.pdf" yields r.pdf. A header the pattern does not match comes back
                // unchanged and gives null.
                string contentDispositionResult = new Regex(@"attachment; filename=""(.*)""").Replace(contentDispositionHeader, "$1");

                if (!string.Equals(contentDispositionHeader, contentDispositionResult))
                    contentDisposition = contentDispositionResult;
                else
                    contentDisposition = null;
            }
            else
                contentDisposition = null;

            using (Stream stream = response.GetResponseStream())
            {
                Byte[] rt = ReadFully(stream);
                response.Close();

                return rt;
            }
        }

        /// <summary>
        /// Copies a stream to a byte array in 16 KB chunks until Read returns zero, so the whole
        /// body is held in memory.
        /// </summary>
        private byte[] ReadFully(Stream input)
        {
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }

                return ms.ToArray();
            }
        }

        /// <summary>
        /// Posts the user's credentials to the server's login form and keeps the resulting session
        /// cookies in CookieContainer. Success needs both a session id in the final response URL
        /// and a fixed marker text in the body. Any failure clears the container and passes the
        /// exception to HandleUnexpectedException.
        /// </summary>
        private void Login(GlobalState globalState, ExecutionOptions executionOptions, string userLogin, string userPassword, string loginUrl = "bubs_login.do", string successUrl = "bubs-dotnet-success.html")
        {
            System.Net.HttpWebResponse httpResponse = null;

            try
            {
                // Add &ret_link to load detail page.
                string httpRequestUri = 
                    "{0}/{1}?{2}&ret_link={3}".FormatSafe(
                        Utility.Current.ApplicationBaseUrl,
                        "bubs_login.do", 
                        "ccsForm=Login",
                        successUrl
                    );
            
                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                // Both values are URL-encoded for the form body, which is then sent as ASCII
                // bytes; ContentLength is set from that byte count.
                string postData = "login={0}&password={1}".FormatSafe(System.Web.HttpUtility.UrlEncode(userLogin), System.Web.HttpUtility.UrlEncode(userPassword));
                byte[] data = encoding.GetBytes(postData);

                // An existing container is reused, so cookies from an earlier login stay alongside
                // the new ones.
                if (CookieContainer == null)
                {
                    CookieContainer = new System.Net.CookieContainer();
                }

                System.Net.HttpWebRequest request = Draritix.Basics.HttpHelper.GetHttpPostWebRequest(globalState, executionOptions, DataContext.Current.ConnectionManager, httpRequestUri, "application/x-www-form-urlencoded");
                request.CookieContainer = CookieContainer;

                request.ContentLength = data.Length;

                System.IO.Stream requestStream = request.GetRequestStream();
                requestStream.Write(data, 0, data.Length);
                requestStream.Close();

                httpResponse = (System.Net.HttpWebResponse)request.GetResponse();

                // ResponseUri is the address after any redirects, so the session id must appear in
                // the final URL.
                if (!httpResponse.ResponseUri.PathAndQuery.Contains(";jsessionid="))
                    throw new ValidationException(globalState, executionOptions, "itgenrcr003", DataContext.Current.Translations.fenladex_could_not_log_on_web_server_no_session_id_provided);

                string responseString = new System.IO.StreamReader(httpResponse.GetResponseStream()).ReadToEnd();

                if (!responseString.Contains("*** SUCCESS LOG ON DOTNET ***"))
                    throw new ValidationException(globalState, executionOptions, "itgenrcr004", DataContext.Current.Translations.fenladex_could_not_log_on_web_server_validation_log_results_failed);

                httpResponse.Close();
            }
            catch (System.Exception e)
            {
                CookieContainer = null;

                Utility.Current.HandleUnexpectedException(globalState, executionOptions, null, e);
            }
        }

        /// <summary>
        /// GET: /Reporting/Parameters
        /// </summary>
        public ActionResult Parameters(string report)
        {
            GlobalState globalState = Draritix.Basics.GlobalState.FromAspNetFramework(Draritix.Basics.Helpers.State.SessionId, "Parameters");
            ExecutionOptions executionOptions = null;

            Log(globalState, executionOptions, "Parameters");

            Trace.Assert(!string.IsNullOrEmpty(report), "Report cannot be null!");

            var reportModel = GetReportModel(report);

            Trace.Assert(reportModel != null, "Model cannot be null!");

            // Renders the Parameters view with the report's model, which lists the parameters to
            // ask for.
            return View("Parameters", reportModel);
        }
    }
}
