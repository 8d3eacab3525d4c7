/*
 * Holds the provider's SOAP fetch and three helpers that each derive one value for a row.
 * GetSoapServiceData builds SOAP parameters from the object definition's server-side filters and
 * the request's partition code, and calls ExecuteSoapAction. It then parses the XML reply into
 * rows using the definition's schema and columns, and yields the rows lazily after clearing
 * placeholder datetimes. Two helpers split the row's Company_GetCurrentPeriodResult text at
 * hyphens to get a year and a period number. The third resolves a partition ID from additional
 * result information, or else from the single selected partition code matched against the
 * instance's companies.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using System.Xml.Schema;

using Draritix.Basics;
using Draritix.Data.Providers.Nmbrs.Model;
using Draritix.Data.Providers.Soap;

namespace Draritix.Data.Providers.Nmbrs
{
    /// <summary>
    /// An Draritix SQL provider to query Nmbrs.
    /// </summary>
    public partial class NmbrsNlProvider : SoapProvider
    {
        /// <summary>
        /// Determines the year of the current period.
        /// </summary>
        private object GetCurrentPeriodYear(
            GlobalState              _owner,
            ExecutionOptions         _executionOptions,
            SqlExecutionStep         _sqlExecutionStep,
            XmlNode                  _dataRowNode,
            ObjectDefinition         _objectDefinition,
            string                   _id,
            AdditionalResultInformation _additionalInformation,
            ISparseArray             _parent,
            XmlDatabaseColumnDefinitionCollection _columns,
            XmlDatabaseColumnDefinition  _columnDefinition)
        {
            // The `?.` operator yields null when the row has no such child element, so a missing
            // element and an empty one both reach the null return below.
            var value = _dataRowNode["Company_GetCurrentPeriodResult"]?.InnerText;
            if (!string.IsNullOrEmpty(value))
            {
                var hyphenIndex = value.IndexOf('-');

                // Requiring a position above zero means a value that starts with a hyphen returns
                // null, because there is no text before it. For "12-5-9" the index is 2 and
                // Substring(0, 2) gives "12".
                if (hyphenIndex > 0)
                {
                    return DataUtility.ConvertToInt32(_owner, _executionOptions, value.Substring(0, hyphenIndex));
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Determines the period number of the current period.
        /// </summary>
        private object GetCurrentPeriodNumber(
            GlobalState              _owner,
            ExecutionOptions         _executionOptions,
            SqlExecutionStep         _sqlExecutionStep,
            XmlNode                  _dataRowNode,
            ObjectDefinition         _objectDefinition,
            string                   _id,
            AdditionalResultInformation _additionalInformation,
            ISparseArray             _parent,
            XmlDatabaseColumnDefinitionCollection _columns,
            XmlDatabaseColumnDefinition  _columnDefinition)
        {
            var value = _dataRowNode["Company_GetCurrentPeriodResult"]?.InnerText;
            if (!string.IsNullOrEmpty(value))
            {
                var hyphenIndex = value.IndexOf('-');

                if (hyphenIndex > 0)
                {
                    // Because the first hyphen sits at a position above zero, the last hyphen is
                    // at that position or later.
                    var hyphenLastIndex = value.LastIndexOf('-');

                    if (hyphenLastIndex > 0)
                    {
                        // This takes the text strictly between the first and the last hyphen. For
                        // "12-5-9" the first index is 2 and the last is 4, so Substring(3, 4 - 2 -
                        // 1) = Substring(3, 1) gives "5".
                        return DataUtility.ConvertToInt32(_owner, _executionOptions, value.Substring(hyphenIndex + 1, hyphenLastIndex - hyphenIndex - 1));
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Determines the partition ID from the additional information or the single selected partition.
        /// </summary>
        private object GetPartitionId(
            GlobalState              _owner,
            ExecutionOptions         _executionOptions,
            SqlExecutionStep         _sqlExecutionStep,
            XmlNode                  _dataRowNode,
            ObjectDefinition         _objectDefinition,
            string                   _id,
            AdditionalResultInformation _additionalInformation,
            ISparseArray             _parent,
            XmlDatabaseColumnDefinitionCollection _columns,
            XmlDatabaseColumnDefinition  _columnDefinition)
        {
            string partitionId;

            // A value stored under "PartitionID" in the additional information takes priority over
            // the selected partitions.
            if (_additionalInformation != null && _additionalInformation.TryGetValue("PartitionID", out object partitionIdValue))
            {
                partitionId = DataUtility.ConvertToString(_owner, _executionOptions, partitionIdValue);
            }
            else
            {
                partitionId = null;
            }

            // This also applies when a "PartitionID" entry exists but converts to null, so that
            // case falls through to the selected-partition lookup.
            if (partitionId == null)
            {
                // The fallback is used only when exactly one partition is selected. With zero or
                // several selected partitions there is no single code, and the method returns
                // null.
                string selectedPartitionCode = SelectedPartitionCodes != null && SelectedPartitionCodes.Length == 1 ? SelectedPartitionCodes[0] : null;

                if (companies != null && !string.IsNullOrEmpty(selectedPartitionCode))
                {
                    // The company's own Id is returned only when it matches the selected code, so
                    // a code with no matching company leaves the result null.
                    NmbrsCompany company = companies.Where(c => c.Id == selectedPartitionCode).FirstOrDefault();

                    if (company != null)
                    {
                        partitionId = company.Id;
                    }
                }
            }

            return partitionId;
        }

        /// <summary>
        /// Executes a SOAP action and returns the rows found in the response.
        /// </summary>
        private IEnumerable<ISparseArray> GetSoapServiceData(
            GlobalState          _owner,
            ExecutionOptions     _executionOptions,
            SqlExecutionStep     _sqlExecutionStep,
            ServiceRequest       _serviceRequest,
            XmlObjectDefinition  _objectDefinition,
            QueryObject          _queryObject,
            ParameterList        _parameters,
            string               _action)
        {
            // This is an iterator method. Nothing here runs, including validation and the SOAP
            // call, until the caller starts enumerating the result.
            string partitionCode = GetPartitionCodeNotNull(_serviceRequest.PartitionCode, _objectDefinition);

            // Partition validation is skipped while the partitions themselves are being retrieved.
            if (!IsRetrievingPartitions)
            {
                ValidatePartitionUse(_owner, _executionOptions, _sqlExecutionStep, partitionCode, _objectDefinition, _queryObject, _parameters, true);
            }

            string baseXPath = _objectDefinition.BaseXPath;

            DraritixTrace.WriteLine(
                _owner,
                _executionOptions,
                $"Fetch action '{_action}' on service '{HttpHelper.AnonymizeUrl(_owner, _executionOptions, _serviceRequest.ServiceUrl, false)}' using base path '{HttpHelper.AnonymizeUrl(_owner, _executionOptions, baseXPath, false)}'.",
                "itgennnl079");

            // The list is sized to the number of filter fields, because at most one parameter is
            // added per filter, plus possibly the partition parameter below.
            ParameterList soapParameters = new ParameterList(_objectDefinition.ServerSideFilterFields?.Count ?? 0);

            if (_objectDefinition.ServerSideFilterFields != null)
            {
                foreach (ServerSideFilter serverSideFilter in _objectDefinition.ServerSideFilterFields)
                {
                    // A query parameter with the filter's name takes precedence. Otherwise the
                    // filter's default value is used, and a filter with neither is left out of the
                    // request.
                    Parameter parameter = _parameters?.GetParameterOrDefault(_owner, _executionOptions, serverSideFilter.Name);

                    if (parameter != null)
                    {
                        soapParameters.Add(_owner, _executionOptions, parameter.Name, parameter.DotnetDataType, parameter.Value, null, false, false);
                    }
                    else if (serverSideFilter.DefaultValue != null)
                    {
                        // A default value has no declared type, so its .NET type is inferred from
                        // the value itself.
                        string dotnetDataType = DotnetDataType.GetGuessedDotnetDataTypeFromValue(_owner, _executionOptions, serverSideFilter.DefaultValue);

                        soapParameters.Add(_owner, _executionOptions, serverSideFilter.Name, dotnetDataType, serverSideFilter.DefaultValue, null, false, false);
                    }
                }
            }

            string requestPartitionCode = _serviceRequest.PartitionCode;

            // A non-empty partition code must map to exactly one server-side filter whose name is
            // one of the company ID aliases. With no filter fields, or with zero or several
            // matching filters, the call fails before any request is sent.
            if (!string.IsNullOrEmpty(requestPartitionCode))
            {
                if (_objectDefinition.ServerSideFilterFields == null)
                {
                    throw new DraritixSystemException(_owner, _executionOptions, "itgennnl073", "Missing server-side filter fields.");
                }

                ServerSideFilter[] partitionFilters = _objectDefinition.ServerSideFilterFields.Where(f => CompanyIdAliases.Contains(f.Name)).ToArray();

                if (partitionFilters.Length != 1)
                {
                    throw new DraritixSystemException(_owner, _executionOptions, "itgennnl021", $"Unexpected number {partitionFilters.Length:N0} of partition filters.");
                }

                ServerSideFilter partitionFilter = partitionFilters[0];

                // The partition code is always sent as a string under the matching filter's own
                // name.
                soapParameters.Add(_owner, _executionOptions, partitionFilter.Name, "string", requestPartitionCode, null, false, false);
            }

            DateTime startUtc = DateTime.UtcNow;

            // The cache settings are cloned from a predefined set and merged as a temporary cache,
            // taking into account whether the data source is public.
            CacheSettings cacheSettings = PredefinedCacheSettings.AllUserEnabledMax10HoursSettings.ClonePredefinedAndMerge(_owner, _executionOptions, CacheType.Temporary, IsPublicDataSource);

            string response = ExecuteSoapAction(_owner, _executionOptions, _sqlExecutionStep, _serviceRequest.ServiceUrl, _serviceRequest.PartitionCode, _action, soapParameters, _objectDefinition, _queryObject, cacheSettings, null, null, true, false, null);

            // Only one request is made, so the page index stays 0 and the trace always reports
            // page 1.
            int pageIndex = 0;

            DraritixTrace.WriteLine(
                _owner,
                _executionOptions,
                $"Retrieved page {pageIndex + 1:N0} in {(DateTime.UtcNow - startUtc).TotalMilliseconds:N0} ms using '{HttpHelper.AnonymizeUrl(_owner, _executionOptions, _serviceRequest.ServiceUrl, false)}'.",
                "itgennnl075");

            // An empty reply ends the enumeration with no rows. The closing row-count trace is
            // then not written.
            if (string.IsNullOrEmpty(response))
            {
                yield break;
            }

            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(response);

            // The schema and the namespace manager set up here drive the column discovery and the
            // row extraction below.
            XmlSchema xmlSchema = GetXmlSchema(_owner, _executionOptions, _sqlExecutionStep, _objectDefinition);

            XmlNamespaceManager namespaceManager = null;
            ConfigureXmlNamespace(_owner, _executionOptions, ref namespaceManager, xmlDocument);

            // Column positions are assigned counting up from 0 through the ref argument. The
            // resulting positions index into each row in the loop below.
            int fieldPosition = 0;
            XmlDatabaseColumnDefinitionCollection columns;
            GetFieldsForXmlTablesV2(_owner, _executionOptions, _sqlExecutionStep, xmlSchema, _objectDefinition, _objectDefinition.DefaultNamespacePrefix, _objectDefinition.TableName, _objectDefinition.TableName, ref fieldPosition, out columns);

            IEnumerable<ISparseArray> rows = XmlUtility.ProcessData(_owner, _executionOptions, _sqlExecutionStep, Manager, xmlDocument, _objectDefinition.TableName, _objectDefinition, columns, _serviceRequest.AdditionalInfo, _objectDefinition.DefaultNamespacePrefix, false, namespaceManager, true);

            int correctedValueCount = 0;
            // default(DateTime) and the value one hour after it are treated as "no date" markers
            // in the reply.
            DateTime emptyDateTime = default(DateTime);
            DateTime placeholderDateTime = new DateTime(1, 1, 1, 1, 0, 0, DateTimeKind.Utc);
            int rowCount = 0;

            foreach (ISparseArray row in rows)
            {
                foreach (XmlDatabaseColumnDefinition column in columns.Fields)
                {
                    // Only columns that are nullable, or whose nullability is unknown, are
                    // cleared. Non-nullable datetime columns keep their values.
                    if (column.DotnetDataType == "datetime" && (column.Nullable == true || !column.Nullable.HasValue))
                    {
                        int position = column.Position;

                        DateTime? value = DataUtility.ConvertToDateTime(_owner, _executionOptions, row[position]);

                        // Comparing a nullable DateTime lifts the equality, so a null or
                        // non-convertible value compares false and is left as it is. DateTime
                        // equality compares ticks and ignores Kind, so the Utc kind on the
                        // placeholder does not affect the match.
                        if (value == emptyDateTime || value == placeholderDateTime)
                        {
                            // The row is changed in place before it is yielded, so the consumer
                            // only ever sees the cleared value.
                            row[position] = null;
                            correctedValueCount++;
                        }
                    }
                }

                yield return row;

                // The count is incremented only after the consumer asks for the next row. It
                // therefore counts rows whose enumeration resumed past the yield.
                rowCount++;
            }

            // This trace is written only when the caller enumerates every row to the end.
            DraritixTrace.WriteLine(
                _owner,
                _executionOptions,
                $"Total number of retrieved rows is {rowCount:N0} ({correctedValueCount:N0} values corrected).",
                "itgennnl076");
        }
    }
}
