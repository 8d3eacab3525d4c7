/*
 * Turns a parsed JSON response into NamedArray rows, one value per column described by a
 * JsonWalkInfo and stored under that column's Name. ExtractRows is an iterator, so no JSON is read
 * and no exception is thrown until the caller enumerates it. With a row path, each matching token
 * yields one row, and every column is located relative to that token. Without a row path, the root
 * itself yields at most one row. The nested uh class is a mutable record of counters, timestamps
 * and status text behind getter/setter pairs, with an id and creation time fixed when it is
 * constructed.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;

using Newtonsoft.Json.Linq;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Draritix.Data.Providers.Freshdesk
{
    /// <summary>
    /// Freshdesk table provider.
    /// </summary>
    public partial class FreshdeskProvider : OData.ODataProvider
    {
        /// <summary>
        /// Extract rows from a JSON token, using the row path and the column walk information.
        /// </summary>
        private IEnumerable<NamedArray> ExtractRows(
                GlobalState             globalState,
                ExecutionOptions        executionOptions,
                JToken                  root,
                string                  rowPath,
                List<JsonWalkInfo>      walkInfos
            )
        {
            // A row path selects many row tokens. An empty one treats the whole root as a single
            // row.
            if (!string.IsNullOrEmpty(rowPath))
            {
                // SelectTokens is lazy too, so an invalid row path only surfaces when the first
                // row is requested.
                IEnumerable<JToken> rowTokens = root.SelectTokens(rowPath);

                // Splitting only on '.' keeps an indexer such as "tickets[*]" from adding a
                // part to the depth.
                string[] rowPathParts = rowPath.Split('.');
                // Compared below with each column path's part count to decide whether the column
                // lives above, at, or below the row token.
                int rowPathDepth = rowPathParts.Length;
                // Zero-based position of the current row. It indexes into comma-separated values
                // taken from array tokens.
                int rowIndex = 0;

                foreach (JToken rowToken in rowTokens)
                {
                    // Columns whose token is missing or JSON null are never added, so a row can
                    // hold fewer entries than its capacity.
                    NamedArray row = new NamedArray(walkInfos.Count);

                    foreach (JsonWalkInfo walkInfo in walkInfos)
                    {
                        JToken token = rowToken;
                        // A column without an explicit path is looked up by its name.
                        string path = walkInfo.Path.IfNullOrEmpty(walkInfo.Name);

                        if (string.IsNullOrEmpty(path))
                        {
                            throw new DraritixSystemException(
                                globalState,
                                executionOptions,
                                "itgenexl040",
                                "Path is empty."
                            );
                        }

                        // The legacy branch below finds the column by counting dotted parts. It
                        // does not evaluate the column path as JSONPath from the row.
                        if (UseNewJsonPathSyntax)
                        {
                            token = JsonExtensionMethods.SelectTokenIncludingAncestors(token, globalState, executionOptions, path);
                        }
                        else
                        {
                            string[] pathParts;

                            // Without brackets, both '/' and '.' act as separators. With brackets,
                            // only dots outside "[...]" split, so "a['x.y']" stays one part.
                            if (!path.Contains("["))
                            {
                                pathParts = path.Split('/', '.');
                            }
                            else
                            {
                                pathParts = Regex.Split(path, @"\.(?![^\[]*\])", RegexOptions.Compiled);
                            }

                            // When the part counts match, only the last part is read from the row
                            // token itself.
                            if (rowPathDepth != pathParts.Length)
                            {
                                // Worked examples for row path "data.tickets" (depth 2): path
                                // "count" gives 2 - 1 + 1 = 2 and climbs, while
                                // "data.tickets.requester.name" gives 2 - 4 + 1 = -1 and descends.
                                // A path of exactly depth + 1 parts gives 0, which neither climbs
                                // nor descends.
                                int levels = rowPathDepth - pathParts.Length + 1;
                                string previousPath = token.Path;

                                if (levels > 0)
                                {
                                    // A step counts only when the ancestor's Path gets shorter.
                                    // Some parents share a path with their child, for example an
                                    // array and the property holding it ("data.tickets"), and
                                    // these do not count. From "data.tickets[0]" two counted steps
                                    // reach "data". Climbing past the root leaves token null, and
                                    // the column is skipped.
                                    while (levels > 0 && token != null)
                                    {
                                        token = token?.Parent;

                                        if (token != null && previousPath.Length > token.Path.Length)
                                        {
                                            levels--;
                                            previousPath = token.Path;
                                        }
                                    }
                                }
                                else if (levels < 0)
                                {
                                    // With levels now -2 in the example, Skip(4 - 2 = 2).Take(1)
                                    // yields "requester". The leading parts, assumed to match the
                                    // row path, are dropped, and the last part is read separately
                                    // below.
                                    levels--;

                                    string relativePath = StringifyFormat.JoinNull(
                                        ".",
                                        pathParts.Skip(pathParts.Length + levels).Take((long)(-1 - levels))
                                    );

                                    if (!string.IsNullOrEmpty(relativePath))
                                    {
                                        token = token.SelectToken(relativePath);
                                    }
                                }
                            }

                            // The last part is always read on its own, after any climbing or
                            // descending.
                            if (token != null)
                            {
                                string lastPart = pathParts.Last();
                                token = token.SelectToken(lastPart);
                            }
                        }

                        // The token goes to A. A null result from A adds nothing for this column.
                        if (token != null && token.Type != JTokenType.Null)
                        {
                            object value = A(globalState, executionOptions, walkInfo, token);

                            if (value != null)
                            {
                                // For an array token, only a string value is stored. Any other
                                // value from an array adds no entry.
                                if (token.Type == JTokenType.Array)
                                {
                                    if (value is string text)
                                    {
                                        // Splits on commas outside single quotes. For example,
                                        // "'a,b',c" gives "'a,b'" and "c".
                                        string[] values = Regex.Split(text, ",(?=(?:[^']*'[^']*')*[^']*$)");

                                        // The element at the row's position is used when it
                                        // exists. Otherwise the whole string is stored, so row 2
                                        // of a two-element list gets the full text.
                                        if (values.Count() >= rowIndex + 1)
                                        {
                                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>(row, globalState, executionOptions, walkInfo.Name, values[rowIndex]);
                                        }
                                        else
                                        {
                                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>(row, globalState, executionOptions, walkInfo.Name, value);
                                        }
                                    }
                                }
                                else
                                {
                                    Draritix.Basics.ExtensionMethods.AddSafe<string, object>(row, globalState, executionOptions, walkInfo.Name, value);
                                }
                            }
                        }
                    }

                    // Incremented before yielding, so the next row uses the next list element.
                    rowIndex++;

                    yield return row;
                }
            }
            else
            {
                NamedArray row = new NamedArray(walkInfos.Count);

                // A lone JProperty with a single column is passed to A as a whole rather than
                // indexed by path or name.
                if (root is JProperty && walkInfos.Count == 1)
                {
                    JsonWalkInfo walkInfo = walkInfos[0];

                    object value = A(globalState, executionOptions, walkInfo, root);

                    if (value != null)
                    {
                        Draritix.Basics.ExtensionMethods.AddSafe<string, object>(row, globalState, executionOptions, walkInfo.Name, value);
                    }

                    yield return row;
                }
                else if (root != null)
                {
                    foreach (JsonWalkInfo walkInfo in walkInfos)
                    {
                        string name = walkInfo.Name;
                        string path = walkInfo.Path;
                        JToken token;

                        // Unlike the row-path branch, an empty path here falls back to indexing
                        // the root by name. That lookup is not the JSONPath query run for a
                        // non-empty path.
                        if (!string.IsNullOrEmpty(path))
                        {
                            try
                            {
                                token = root.SelectToken(path);
                            }
                            catch (Exception ex)
                            {
                                // Attaches the failing path to the exception's Data and rethrows
                                // with "throw;" so the original stack trace is preserved.
                                Draritix.Basics.ExtensionMethods.AddOrKeepUntyped(ex.Data, globalState, executionOptions, "draritix-odata-extract-row-path", path);
                                throw;
                            }
                        }
                        else
                        {
                            try
                            {
                                // An indexer lookup by name, used when no path is given.
                                token = root[name];
                            }
                            catch (Exception ex)
                            {
                                Draritix.Basics.ExtensionMethods.AddOrKeepUntyped(ex.Data, globalState, executionOptions, "draritix-odata-extract-row-field", name);
                                throw;
                            }
                        }

                        if (token != null && token.Type != JTokenType.Null)
                        {
                            object value = A(globalState, executionOptions, walkInfo, token);

                            if (value != null)
                            {
                                Draritix.Basics.ExtensionMethods.AddSafe<string, object>(row, globalState, executionOptions, walkInfo.Name, value);
                            }
                        }
                    }

                    yield return row;
                }
                else
                {
                    // A null root yields no rows at all, only this trace line.
                    DraritixTrace.WriteLine(
                        globalState,
                        executionOptions,
                        "No rows returned in result set.",
                        "itgenfpr148"
                    );
                }
            }
        }

        private partial class uh
        {
            /// <summary>
            /// Assigned once per instance, so two instances holding identical values still differ
            /// by id.
            /// </summary>
            private readonly Guid id = Guid.NewGuid();
            /// <summary>
            /// Each accessor pair reads or writes one field directly, with no validation, locking
            /// or change tracking.
            /// </summary>
            public void SetSourceName(string ca) {jsi = ca;}
            public int GetRowCount()  { return jsj; }
            public void SetRowCount(int ca) {jsj = ca;}
            public long GetTotalRowCount()  { return jsk; }
            public void SetTotalRowCount(long ca) {jsk = ca;}
            public long GetRetrievedBytes()  { return jsl; }
            public void SetRetrievedBytes(long ca) {jsl = ca;}
            public int GetPageNumber()  { return jsm; }
            public void SetPageNumber(int ca) {jsm = ca;}
            public DateTime? GetUpdatedSince()  { return jsn; }
            public void SetUpdatedSince(DateTime? ca) {jsn = ca;}
            public long? GetFirstTicketId()  { return jso; }
            public void SetFirstTicketId(long? ca) {jso = ca;}
            public long? GetLastTicketId()  { return jsp; }
            public void SetLastTicketId(long? ca) {jsp = ca;}
            public long? GetInsertedCount()  { return jsq; }
            public void SetInsertedCount(long? ca) {jsq = ca;}
            public long? GetUpdatedCount()  { return jsr; }
            public void SetUpdatedCount(long? ca) {jsr = ca;}
            public DateTime? GetFirstUpdatedAt()  { return jss; }
            public void SetFirstUpdatedAt(DateTime? ca) {jss = ca;}
            public DateTime? GetLastUpdatedAt()  { return jst; }
            public void SetLastUpdatedAt(DateTime? ca) {jst = ca;}
            public DateTime? GetFirstCreatedAt()  { return jsu; }
            public void SetFirstCreatedAt(DateTime? ca) {jsu = ca;}
            public DateTime? GetLastCreatedAt()  { return jsv; }
            public void SetLastCreatedAt(DateTime? ca) {jsv = ca;}
            public long GetNewRowCount()  { return jsw; }
            public void SetNewRowCount(long ca) {jsw = ca;}
            public long GetChangedRowCount()  { return jsx; }
            public void SetChangedRowCount(long ca) {jsx = ca;}
            public long GetUnchangedRowCount()  { return jsy; }
            public void SetUnchangedRowCount(long ca) {jsy = ca;}
            public DateTime? GetRequestStartedAt()  { return jsz; }
            public void SetRequestStartedAt(DateTime? ca) {jsz = ca;}
            public DateTime? GetRequestFinishedAt()  { return jta; }
            public void SetRequestFinishedAt(DateTime? ca) {jta = ca;}
            public DateTime? GetProcessingStartedAt()  { return jtb; }
            public void SetProcessingStartedAt(DateTime? ca) {jtb = ca;}
            public DateTime? GetProcessingFinishedAt()  { return jtc; }
            public void SetProcessingFinishedAt(DateTime? ca) {jtc = ca;}
            public string GetStatus()  { return jtd; }
            public void SetStatus(string ca) {jtd = ca;}
            public string GetStatusMessage()  { return jte; }
            public void SetStatusMessage(string ca) {jte = ca;}
            public string GetNextPageUrl()  { return jtf; }
            public void SetNextPageUrl(string ca) {jtf = ca;}
            public bool GetIsLastPage()  { return jtg; }
            public void SetIsLastPage(bool ca) {jtg = ca;}
            public DateTime? GetCompletedAt() {return jth;}
            /// <summary>
            /// Internal, unlike the public setters around it, so it can only be set from inside
            /// this assembly.
            /// </summary>
            internal void SetCompletedAt(DateTime? ca) {jth = ca;}
            /// <summary>
            /// Captured in UTC when the instance is constructed and never changed afterwards.
            /// </summary>
            private readonly DateTime createdAt = DateTime.UtcNow;
        }
    }
}
