/*
 * Handles three Twinfield jobs for the provider: fetching browse metadata, turning SQL predicates
 * into browse filter XML, and flattening hierarchy load responses into rows.
 * RetrieveBrowseMetadata builds a ProcessXml read request, sends it through ExtractXmlForRequest
 * with caching, and deserializes the reply into a Browse payload, turning error replies into
 * exceptions. TryCreateFilterXml maps one compare operator onto the column's Twinfield filter
 * operator, and every concrete value passes through TryConvertToXmlValue, so an unsupported value
 * type makes the whole filter unusable. ReadHierarchyResults checks and parses the hierarchy
 * reply, then picks a reader by table name. ReadHierarchyNodeResults resolves column positions
 * once and then lets ReadHierarchyRecursive walk the node tree depth-first, filling one row per
 * node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Security;
using System.Text;
using System.Text.Json;
using Draritix.Basics;
using Draritix.Data.Providers.Rest.OpenApiObjects;
using Draritix.Data.Providers.Metadata;
using Draritix.Data.Providers.Result;
using Draritix.Data.Providers.ResultSets.Metadata.Sql;
using Draritix.Data.Providers.ResultSets.Relation;
using Draritix.Data.Providers.ResultSets.Sql;
using Draritix.Data.Providers.Result.MessageDatabases;
using Draritix.Data.Providers.Sql;
using Draritix.Data.Providers.Sql.ExecutionSteps;
using Draritix.Data.Providers.Sql.StatementSources;
using Draritix.Data.Providers.Twinfield.ProcessXml.Browse;
using Draritix.Data.Providers.Twinfield.Hierarchy;

using Draritix.Data.Providers.Soap;
using Draritix.Data.Providers.Soap.Metadata.DotNet;

using Draritix.Data.Providers.Rest;
using NJsonSchema.Converters;
using Newtonsoft.Json;
using NSwag;
using Expression = System.Linq.Expressions.Expression;

namespace Draritix.Data.Providers.Twinfield
{
    /// <summary>
    /// Twinfield provider.
    /// </summary>
    public partial class TwinfieldProvider : SoapWithOAuthProvider
    {
        /// <summary>
        /// Retrieves the browse metadata.
        /// </summary>
        ///
        /// <param name="owner">             Owner of the globals.</param>
        /// <param name="executionOptions">  Options for controlling the execution.</param>
        /// <param name="sqlExecutionStep">  SQL execution step in total query.</param>
        /// <param name="serviceRequest">    Service request information: partition, period, parameters.</param>
        /// <param name="objectDefinition">  Definition of the object.</param>
        /// <param name="queryObject">       Object the query is running on behalf of.</param>
        /// <param name="parameterList">     List of parameters.</param>
        ///
        /// <returns>
        /// A Browse.
        /// </returns>
        private Browse RetrieveBrowseMetadata(
          GlobalState owner,
          ExecutionOptions executionOptions,
          SqlExecutionStep sqlExecutionStep,
          ServiceRequest serviceRequest,
          XmlObjectDefinition objectDefinition,
          QueryObject queryObject,
          ParameterList parameterList)
        {
            // Fails fast here because the topic, the qualified name and the cache key all come
            // from the object definition.
            if (objectDefinition == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgentfr221", "Missing object definition.");
            }

            // The qualified name is only used to tag trace output, not to build the request.
            string tableName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
            
            // The topic is placed as element text in the request, so XML special characters such
            // as '<' and '&' are escaped first; the log line below keeps the raw topic.
            string tableCode = System.Security.SecurityElement.Escape(objectDefinition.Topic);
            
            // Starts at 4 KB because the request is a few fixed elements plus the office and code
            // values.
            StringBuilder bodySb = new StringBuilder(1024 * 4);

            // Collects a readable "key=value" summary of the request, passed along with the
            // request for logging; it stays apart from the XML so escaping does not clutter it.
            StringBuilder logInformation = new StringBuilder(1024);
            
            // The ProcessXmlDocument root carries the Twinfield namespace; the three appends below
            // write the xmlns attribute value and close the start tag.
            bodySb.Append(@"<ProcessXmlDocument xmlns=""");
            
            bodySb.Append(@"http://www.twinfield.com/");
            bodySb.AppendLine(@""">");
           
            // Opens the xmlRequest wrapper, which is closed again just before the root closes so
            // the nesting stays balanced.
            bodySb.AppendLine(@"<xmlRequest>");
        
            // The read element's start tag gets the text of bE appended after "read " before the
            // tag is closed.
            bodySb.Append(@"<read ");
            bodySb.Append(bE);
            bodySb.AppendLine(">");
                        
            // Fixes the read type to browse, which makes the reply a browse definition rather than
            // data.
            bodySb.AppendLine(@"<type>browse</type>");

            // The log summary always starts with the type, so later parts can be appended with a
            // leading ", ".
            logInformation.Append("type=browse");
            
            // The office element is written only when a partition code is present; without it the
            // request carries just type and code.
            if (!string.IsNullOrEmpty(serviceRequest.PartitionCode))
            {
                // The partition code is escaped for the XML body, but the unescaped value goes
                // into the log summary.
                string bodyPartitionCode = System.Security.SecurityElement.Escape(serviceRequest.PartitionCode);
                bodySb.Append(@"<office>");
                bodySb.Append(bodyPartitionCode);
                bodySb.AppendLine(@"</office>");

                // Appends after "type=browse", giving for example "type=browse, office=X".
                logInformation.Append(", office=");
                logInformation.Append(serviceRequest.PartitionCode);
            }
            
            // The browse code is required and always written, taken from the object definition's
            // topic.
            bodySb.Append(@"<code>");
            bodySb.Append(tableCode);
            bodySb.AppendLine(@"</code>");

            // The log uses the unescaped topic so the trace shows the code as configured.
            logInformation.Append(", code=");
            logInformation.Append(objectDefinition.Topic);
            
            // Closing tags are appended in reverse order of opening: read, then xmlRequest, then
            // the root.
            bodySb.AppendLine(@"</read>");
            bodySb.AppendLine(@"</xmlRequest>");

            bodySb.AppendLine(@"</ProcessXmlDocument>");
            
            // The finished body is what ExtractXmlForRequest sends; no SOAP wrapper is added in
            // this method.
            string soapEnvelope = bodySb.ToString();
            
            // The log line and the action name "browse" are handed to ExtractXmlForRequest
            // together with the body.
            string logLine = logInformation.ToString();
            string actionName = "browse";

            // Starts from the predefined settings with all caching enabled for at most seven days
            // and merges the execution options over a clone, so the shared predefined instance is
            // left unchanged.
            CacheSettings cacheSettings = PredefinedCacheSettings.AllEnabledMax7DaysSettings
                .ClonePredefinedAndMerge(executionOptions, default(CacheType));

            // Sends the request (or serves it from cache) keyed on the service URL, topic and
            // partition, and returns the raw response XML; the positional null and boolean
            // arguments are passed through unchanged.
            string resultXml = ExtractXmlForRequest(
                owner,
                executionOptions,
                sqlExecutionStep,
                serviceRequest.ServiceUrl,
                objectDefinition.Topic,
                soapEnvelope,
                objectDefinition,
                queryObject,
                cacheSettings,
                null,
                null,
                true,
                false,
                serviceRequest.PartitionCode,
                null, // positionNumber
                parameterList,
                logLine,
                actionName);
            
            // An empty or null reply is treated as a system failure before any parsing is tried.
            if (string.IsNullOrEmpty(resultXml))
            {
                // This throw sits outside the try below, so it carries no copy of the response.
                throw new DraritixSystemException(owner, executionOptions, "itgentfr167", "Could not retrieve browse metadata.");
            }

            // Everything that can fail after a reply exists sits in this try, so every such
            // failure gets the response XML attached.
            try
            {
                // Deserializes the whole envelope into the generated Browse envelope types.
                ProcessXml.Browse.Envelope browseEnvelop = resultXml.FromXml<ProcessXml.Browse.Envelope>(owner, executionOptions, true);
                
                // Every level of the envelope may be missing, so the null-conditional chain yields
                // null instead of throwing when any level is absent.
                var browsePayload = browseEnvelop?.Body?.ProcessXmlDocumentResponse?.ProcessXmlDocumentResult?.browse;
                
                // A missing browse element means the reply parsed but held no metadata; this throw
                // is caught below and gets the response attached.
                if (browsePayload == null)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgentfr168", "Could not retrieve browse metadata.");
                }
            
                // Records which entity and short name the reply described, tagged with table and
                // partition for trace filtering.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                  $"Retrieved metadata on entity '{browsePayload.Name}' with short name '{browsePayload.ShortName}' to process request on partition '{serviceRequest.PartitionCode}'.",
                  "itgentfr105",
                    tableName: tableName,
                    partitionCode: serviceRequest.PartitionCode);
                    
                // <row>
                //  <read parameters="TEQ_USR_PERM_PARTY=NEVER;TEQ_FLD_COR_TYPE"
                //   status="success"
                //   xmlns="http://schemas.cara.nl/2004/06/types">
                //   <type>browse</type>
                //   <name>Browse Unknown</name>
                //   <shortname>BR00000</shortname>
                //   <msgtype>success</msgtype>
                //  </read>
                // </row>
                //
                if (browsePayload.msgtype == "error" && !string.IsNullOrEmpty(browsePayload.msg))
                {
                    // Only msgtype "error" with a non-empty msg is raised, as a SQL exception
                    // carrying Twinfield's own text; an error type with an empty msg falls through
                    // and the payload is returned.
                    throw new DraritixSqlException(owner, executionOptions, "itgentfr175", browsePayload.msg);
                }
            
                // Returns the deserialized browse element; its columns are what TryCreateFilterXml
                // later reads FilterOperator and FieldName from.
                return browsePayload;
            }
            catch (Exception ex)
            {
                // Attaches the raw reply to the exception data under a fixed key, keeping any
                // value already there, then rethrows with the original stack trace.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-get-browse-metadata-response-xml", resultXml);
                
                throw;
            }
        }

        /// <summary>
        /// Translates a SQL filter on a browse column into the XML filter of Twinfield.
        /// </summary>
        ///
        /// <param name="owner">             Owner of the globals.</param>
        /// <param name="executionOptions">  Options for controlling the execution.</param>
        /// <param name="sqlExecutionStep">  SQL execution step in total query.</param>
        /// <param name="objectDefinition">  Definition of the object.</param>
        /// <param name="partitionCode">     Partition code.</param>
        /// <param name="column">            Browse column.</param>
        /// <param name="columnDefinition">  Column definition.</param>
        /// <param name="compareOperator">   Compare operator.</param>
        /// <param name="value">             Filter value.</param>
        /// <param name="value2">            Second filter value.</param>
        /// <param name="filterXml">         Resulting filter XML.</param>
        ///
        /// <returns>
        /// True when the filter can be forwarded.
        /// </returns>
        private bool TryCreateFilterXml(GlobalState owner,
          ExecutionOptions executionOptions,
          SqlExecutionStep sqlExecutionStep,
          XmlObjectDefinition objectDefinition,
          string partitionCode,
          browseColumnsColumn column,
          XmlDatabaseColumnDefinition columnDefinition,
          CompareOperator compareOperator,
          object value,
          object value2,
          out string filterXml)
        {
          // Unlike TryConvertToXmlValue, a missing object definition is an error here, because the
          // qualified name is needed for every trace line.
          if (objectDefinition == null)
          {
            throw new DraritixSystemException(owner, executionOptions, "itgentfr220", "Missing object definition.");
          }

          // Used only to tag the trace output of the filter that gets built.
          string tableName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

          // The column's own filter operator decides which SQL operators can be forwarded; a null
          // or unknown operator goes to the outer default and is not forwarded.
          switch (column.FilterOperator)
          {
            // An "equal" column accepts only SQL equality and sends one value in a from element.
            case "equal":
            {
              // Any other SQL operator on an "equal" column, such as a range, cannot be expressed
              // and is not forwarded.
              if (compareOperator != CompareOperator.Equal)
              {
                filterXml = null;
                return false;
              }

              // Fails when the value's type cannot be written as XML, for example a double or
              // null.
              if (!TryConvertToXmlValue(owner, executionOptions, sqlExecutionStep, objectDefinition, partitionCode, columnDefinition, value, out string xmlValue))
              {
                filterXml = null;
                return false;
              }

              // Produces "<operator>equal</operator>" and "<from>value</from>", each followed by a
              // newline.
              StringBuilder sb = new StringBuilder(128);
              sb.Append("<operator>");
              sb.Append(column.FilterOperator);
              sb.AppendLine("</operator>");
              sb.Append("<from>");
              sb.Append(xmlValue);
              sb.AppendLine("</from>");

              // Traces that an equality filter was built for this field.
              DraritixTrace.WriteLine(owner,
                executionOptions,
                "Equality filter possible on " + column.FieldName + ".",
                "itgentfr106",
                tableName: tableName,
                partitionCode: partitionCode);

              // The fragment has no enclosing element; the caller is expected to wrap it.
              filterXml = sb.ToString();
              return true;
            }

            // A "between" column takes a from/to range, so each supported SQL operator is turned
            // into a range.
            case "between":
              switch (compareOperator)
              {
                // Equality becomes a range with the same bound on both ends, e.g. x = 5 gives from
                // 5 to 5.
                case CompareOperator.Equal:
                {
                  // The same converted value is written to both bounds, so one conversion is
                  // enough.
                  if (!TryConvertToXmlValue(owner, executionOptions, sqlExecutionStep, objectDefinition, partitionCode, columnDefinition, value, out string xmlValue))
                  {
                    filterXml = null;
                    return false;
                  }

                  // Writes the operator, then from and to holding the same value.
                  StringBuilder sb = new StringBuilder(128);
                  sb.Append("<operator>");
                  sb.Append(column.FilterOperator);
                  sb.AppendLine("</operator>");
                  sb.Append("<from>");
                  sb.Append(xmlValue);
                  sb.AppendLine("</from>");
                  sb.Append("<to>");
                  sb.Append(xmlValue);
                  sb.AppendLine("</to>");

                  // Traces the original, unconverted value rather than the XML form.
                  DraritixTrace.WriteLine(owner,
                    executionOptions,
                    $"Between filter possible on {column.FieldName} for equals value '{value}'.",
                    "itgentfr107",
                    tableName: tableName,
                    partitionCode: partitionCode);

                  // Returns the two-bound fragment for the equality case.
                  filterXml = sb.ToString();
                  return true;
                }

                // SQL BETWEEN maps directly, value as from and value2 as to; both must convert or
                // nothing is forwarded.
                case CompareOperator.Between:
                {
                  // The lower bound comes from value.
                  if (!TryConvertToXmlValue(owner, executionOptions, sqlExecutionStep, objectDefinition, partitionCode, columnDefinition, value, out string fromXmlValue))
                  {
                    filterXml = null;
                    return false;
                  }

                  // The upper bound comes from value2; one that cannot be converted, including
                  // null, rejects the whole filter.
                  if (!TryConvertToXmlValue(owner, executionOptions, sqlExecutionStep, objectDefinition, partitionCode, columnDefinition, value2, out string toXmlValue))
                  {
                    filterXml = null;
                    return false;
                  }

                  // Writes from and to in the order received; the bounds are not swapped when
                  // value is larger than value2.
                  StringBuilder sb = new StringBuilder(128);
                  sb.Append("<operator>");
                  sb.Append(column.FilterOperator);
                  sb.AppendLine("</operator>");
                  sb.Append("<from>");
                  sb.Append(fromXmlValue);
                  sb.AppendLine("</from>");
                  sb.Append("<to>");
                  sb.Append(toXmlValue);
                  sb.AppendLine("</to>");

                  // Traces both original bounds.
                  DraritixTrace.WriteLine(owner,
                    executionOptions,
                    $"Between filter possible on {column.FieldName} for values '{value}' and '{value2}'.",
                    "itgentfr108",
                    tableName: tableName,
                    partitionCode: partitionCode);

                  // Returns the range built from the two bounds.
                  filterXml = sb.ToString();
                  return true;
                }

                // Both operators map to the same range, from the value up to the largest value of
                // the column's type.
                case CompareOperator.GreaterThan:
                case CompareOperator.GreaterThanOrEqual:
                {
                  // The lower bound is converted before the column definition is checked, so an
                  // unsupported value fails here first.
                  if (!TryConvertToXmlValue(owner, executionOptions, sqlExecutionStep, objectDefinition, partitionCode, columnDefinition, value, out string fromXmlValue))
                  {
                    filterXml = null;
                    return false;
                  }

                  // Without a column definition the data type, and so the upper bound, is unknown.
                  if (columnDefinition == null)
                  {
                    filterXml = null;
                    return false;
                  }

                  // The upper bound is the maximum of the column's .NET type, e.g. an int32 column
                  // with x > 100 gives from 100 to 2147483647.
                  object maxValue;

                  // Only the four listed type names give an upper bound; decimal, string and every
                  // other type stay without one.
                  switch (columnDefinition.DotnetDataType)
                  {
                    case "int16":
                      maxValue = short.MaxValue;
                      break;
                    case "int32":
                      maxValue = int.MaxValue;
                      break;
                    case "int64":
                      maxValue = long.MaxValue;
                      break;
                    case "datetime":
                      // DateTime.MaxValue then goes through the date format, with the default
                      // format giving 99991231235959.
                      maxValue = DateTime.MaxValue;
                      break;
                    default:
                      maxValue = null;
                      break;
                  }

                  // Types without a known maximum cannot express an open upper end, so the filter
                  // is not forwarded.
                  if (maxValue == null)
                  {
                    filterXml = null;
                    return false;
                  }

                  // The maximum is boxed as short, int, long or DateTime, each of which
                  // TryConvertToXmlValue handles.
                  if (!TryConvertToXmlValue(owner, executionOptions, sqlExecutionStep, objectDefinition, partitionCode, columnDefinition, maxValue, out string toXmlValue))
                  {
                    filterXml = null;
                    return false;
                  }

                  // Writes the operator, the given value as from and the type maximum as to.
                  StringBuilder sb = new StringBuilder(128);
                  sb.Append("<operator>");
                  sb.Append(column.FilterOperator);
                  sb.AppendLine("</operator>");
                  sb.Append("<from>");
                  sb.Append(fromXmlValue);
                  sb.AppendLine("</from>");
                  sb.Append("<to>");
                  sb.Append(toXmlValue);
                  sb.AppendLine("</to>");

                  // Traces the lower bound that was applied.
                  DraritixTrace.WriteLine(owner,
                    executionOptions,
                    $"Greater than/greater than or equal filter possible on {column.FieldName} for equals value '{value}'.",
                    "itgentfr177",
                    tableName: tableName,
                    partitionCode: partitionCode);

                  // Returns the open-ended range.
                  filterXml = sb.ToString();
                  return true;
                }

                // Both operators map to a range with an empty from and the value as to, with no
                // need for a type minimum.
                case CompareOperator.LessThan:
                case CompareOperator.LessThanOrEqual:
                {
                  // Only the upper bound needs converting, so a missing column definition does not
                  // matter here.
                  if (!TryConvertToXmlValue(owner, executionOptions, sqlExecutionStep, objectDefinition, partitionCode, columnDefinition, value, out string toXmlValue))
                  {
                    filterXml = null;
                    return false;
                  }

                  // Writes an empty from element followed by the to value.
                  StringBuilder sb = new StringBuilder(128);
                  sb.Append("<operator>");
                  sb.Append(column.FilterOperator);
                  sb.AppendLine("</operator>");
                  // No value is placed between the from tags, leaving the lower end open.
                  sb.Append("<from>");
                  sb.AppendLine("</from>");
                  sb.Append("<to>");
                  sb.Append(toXmlValue);
                  sb.AppendLine("</to>");

                  // Traces the upper bound that was applied.
                  DraritixTrace.WriteLine(owner,
                    executionOptions,
                    $"Less than/less than or equal filter possible on {column.FieldName} for equals value '{value}'.",
                    "itgentfr178",
                    tableName: tableName,
                    partitionCode: partitionCode);

                  // Returns the range with an empty lower bound.
                  filterXml = sb.ToString();
                  return true;
                }

                // An IN list is sent as the range from its smallest to its largest member.
                case CompareOperator.In:
                {
                  // A value that is not a sequence, such as a single scalar, is not forwarded.
                  if (value is IEnumerable values)
                  {
                    // Materializes the sequence once so it can be checked for length and scanned
                    // for both Min and Max.
                    object[] valueArray = values.Cast<object>().ToArray();

                    // An empty list has no bounds, so it falls through to the not-forwarded result
                    // below.
                    if (valueArray.Length != 0)
                    {
                      // Min and Max on object use the default comparer, so the members must be
                      // comparable with each other; e.g. IN (5, 2, 9) gives from 2 to 9, which
                      // also admits 3 to 8, so the range is wider than the list.
                      object minValue = valueArray.Min();
                      object maxValue = valueArray.Max();

                      // The smallest member becomes the from value.
                      if (!TryConvertToXmlValue(owner, executionOptions, sqlExecutionStep, objectDefinition, partitionCode, columnDefinition, minValue, out string fromXmlValue))
                      {
                        filterXml = null;
                        return false;
                      }

                      // The largest member becomes the to value.
                      if (!TryConvertToXmlValue(owner, executionOptions, sqlExecutionStep, objectDefinition, partitionCode, columnDefinition, maxValue, out string toXmlValue))
                      {
                        filterXml = null;
                        return false;
                      }

                      // Writes the operator and the two outer bounds of the list.
                      StringBuilder sb = new StringBuilder(128);
                      sb.Append("<operator>");
                      sb.Append(column.FilterOperator);
                      sb.AppendLine("</operator>");
                      sb.Append("<from>");
                      sb.Append(fromXmlValue);
                      sb.AppendLine("</from>");
                      sb.Append("<to>");
                      sb.Append(toXmlValue);
                      sb.AppendLine("</to>");

                      // Traces the bounds in their XML form rather than the original list.
                      DraritixTrace.WriteLine(owner,
                        executionOptions,
                        $"IN-filter possible on {column.FieldName} for values between '{fromXmlValue}' and '{toXmlValue}'.",
                        "itgentfr206",
                        tableName: tableName,
                        partitionCode: partitionCode);

                      // Returns the range that spans the list.
                      filterXml = sb.ToString();
                      return true;
                    }
                  }

                  // Reached for a value that is not a sequence or an empty list.
                  filterXml = null;
                  return false;
                }

                // Any other SQL operator, such as not-equal or LIKE, cannot be written as a range
                // and is not forwarded.
                default:
                  filterXml = null;
                  return false;
              }

            // Reached for any filter operator other than "equal" or "between".
            default:
              filterXml = null;
              return false;
          }
        }

        /// <summary>
        /// Translates a filter value into a value for use in the XML of Twinfield.
        /// </summary>
        ///
        /// <param name="owner">             Owner of the globals.</param>
        /// <param name="executionOptions">  Options for controlling the execution.</param>
        /// <param name="sqlExecutionStep">  SQL execution step in total query.</param>
        /// <param name="objectDefinition">  Definition of the object.</param>
        /// <param name="partitionCode">     Partition code.</param>
        /// <param name="columnDefinition">  Column definition.</param>
        /// <param name="value">             Filter value.</param>
        /// <param name="xmlValue">          Resulting XML value.</param>
        ///
        /// <returns>
        /// True when the value could be translated.
        /// </returns>
        private bool TryConvertToXmlValue(GlobalState owner,
          ExecutionOptions executionOptions,
          SqlExecutionStep sqlExecutionStep,
          XmlObjectDefinition objectDefinition,
          string partitionCode,
          XmlDatabaseColumnDefinition columnDefinition,
          object value,
          out string xmlValue)
        {
          // Dispatches on the runtime type of the value, so null and any type not listed drop to
          // the trace and false result below.
          switch (value)
          {
            // Strings are escaped for XML text but not trimmed or quoted.
            case string stringValue:
              xmlValue = System.Security.SecurityElement.Escape(stringValue);
              return true;
            // Integer types use their default ToString without an explicit culture.
            case short shortValue:
              xmlValue = shortValue.ToString();
              return true;
            case int intValue:
              xmlValue = intValue.ToString();
              return true;
            case long longValue:
              xmlValue = longValue.ToString();
              return true;
            // Decimals use the invariant culture so the separator is always '.', e.g. 12.5m gives
            // "12.5".
            case decimal decimalValue:
              xmlValue = decimalValue.ToString(CultureInfo.InvariantCulture);
              return true;
            // Dates use the column's custom format when one is set, otherwise a fourteen-digit
            // year-to-second pattern with no separators.
            case DateTime dateTimeValue:
            {
              string format;

              // A null column definition or an empty custom format both fall back to the default
              // pattern.
              if (columnDefinition != null && !string.IsNullOrEmpty(columnDefinition.CustomDataFormat))
              {
                format = columnDefinition.CustomDataFormat;
              }
              else
              {
                format = "yyyyMMddHHmmss";
              }

              // Uses the invariant culture so the digits and calendar do not depend on the
              // machine's settings.
              xmlValue = dateTimeValue.ToString(format, CultureInfo.InvariantCulture);
              return true;
            }
          }

          // The object definition may be null here, in which case the trace simply has no table
          // name.
          string tableName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

          // Unconvertible values are traced, not thrown, so the caller can keep the predicate
          // local.
          DraritixTrace.WriteLine(owner,
            executionOptions,
            $"Can not translate filter value '{value}' into a XML-value for Twinfield.",
            "itgentfr176",
            tableName: tableName,
            partitionCode: partitionCode);

          // A false result tells TryCreateFilterXml to forward no filter for this predicate.
          xmlValue = null;
          return false;
        }
        
        /// <summary>
        /// Reads the hierarchy results.
        /// </summary>
        ///
        /// <param name="owner">             Owner of the globals.</param>
        /// <param name="executionOptions">  Options for controlling the execution.</param>
        /// <param name="sqlExecutionStep">  SQL execution step in total query.</param>
        /// <param name="serviceRequest">    Service request information: partition, period, parameters.</param>
        /// <param name="resultXml">         Result in XML.</param>
        /// <param name="objectDefinition">  Definition of the object.</param>
        /// <param name="fieldDefinitions">  Field definitions.</param>
        /// <param name="sharedObjects">     Shared objects.</param>
        ///
        /// <returns>
        /// An enumerator that allows foreach to be used to process read result in this collection.
        /// </returns>
        [System.Reflection.Obfuscation(Exclude = true, Feature="renaming")]
        private IEnumerable<ISparseArray> ReadHierarchyResults(GlobalState owner, 
          ExecutionOptions executionOptions, 
          SqlExecutionStep sqlExecutionStep, 
          ServiceRequest serviceRequest,
          string resultXml,
          XmlObjectDefinition objectDefinition,
          XmlDatabaseColumnDefinitionCollection fieldDefinitions,
          SharedResultSetObjects sharedObjects)
        {
          // This method contains no yield, so these checks run at call time rather than on first
          // enumeration.
          if (string.IsNullOrEmpty(resultXml))
          {
            throw new DraritixSystemException(owner, executionOptions, "itgentfr121", "Missing result.");
          }

          // Field definitions are needed later to resolve column positions, so they are checked up
          // front.
          if (fieldDefinitions == null)
          {
            throw new DraritixSystemException(owner, executionOptions, "itgentfr122", "Missing field definitions.");
          }

          // The service request's URL is used in the error data below, so it must be present
          // before parsing.
          if (serviceRequest == null)
          {
            throw new DraritixSystemException(owner, executionOptions, "itgentfr123", "Missing service request.");
          }

          // Filled by deserialization inside the try so parse failures can be enriched before
          // rethrowing.
          Hierarchy.Envelope finderEnvelope;

          try
          {
            // Parses the whole reply into the generated hierarchy envelope types.
            finderEnvelope = resultXml.FromXml<Hierarchy.Envelope>(owner, executionOptions, true);
          }
          catch (Exception ex)
          {
            // Adds table name, service URL, full length and the first 1024 characters of the reply
            // to the exception data, keeping existing entries, then rethrows with the original
            // stack.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-read-hierarchy-table-name", objectDefinition?.TableName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-read-hierarchy-service-url", serviceRequest.ServiceUrl);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-read-hierarchy-result-xml-length", resultXml.Length);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-read-hierarchy-result-xml", resultXml.CutOutWithEllipsis(1024));
            
            throw;
          }

          // A reply that parses to nothing is treated as a system failure.
          if (finderEnvelope == null)
          {
            throw new DraritixSystemException(owner, executionOptions, "itgentfr211", "Missing XML payload.");
          }

          // Only a load response is turned into rows; any other body gives no rows.
          if (finderEnvelope.Body?.LoadResponse != null)
          {
            // Hierarchies load response.
            Draritix.Data.Providers.Twinfield.Hierarchy.LoadResponseLoadResultMessageOfHierarchyLoadMessage
              loadResult = finderEnvelope.Body.LoadResponse.LoadResult?.MessageOfHierarchyLoadMessage;

            // The presence of a hierarchy load message is treated as a failure, and its text is
            // raised as a SQL exception.
            if (loadResult != null)
            {
              string msg = loadResult.Text;

              throw new DraritixSqlException(owner,
                executionOptions,
                "itgentfr212",
                "Twinfield retrieval of hierarchies failed. Error: " + msg);
            }

            // A load response without a hierarchy or root node yields no rows instead of an error.
            if (finderEnvelope.Body.LoadResponse.hierarchy?.RootNode != null)
            {
              // The table name picks the reader: Bt goes to ReadHierarchyNodeResults, BU to
              // ReadHierarchyAccountsResults, and any other name throws.
              switch (objectDefinition.TableName)
              {
                // Flattens the node tree itself, one row per node.
                case Bt:
                  return ReadHierarchyNodeResults(owner,
                    executionOptions,
                    sqlExecutionStep,
                    finderEnvelope.Body.LoadResponse.hierarchy.RootNode,
                    objectDefinition,
                    serviceRequest,
                    fieldDefinitions,
                    sharedObjects);
                // Passes the same root node to ReadHierarchyAccountsResults.
                case BU:
                  return ReadHierarchyAccountsResults(owner,
                    executionOptions,
                    sqlExecutionStep,
                    finderEnvelope.Body.LoadResponse.hierarchy.RootNode,
                    objectDefinition,
                    serviceRequest,
                    fieldDefinitions,
                    sharedObjects);
                // A table name that has no reader is a configuration error, not an empty result.
                default:
                  throw new DraritixSystemException(owner,
                    executionOptions,
                    "itgentfr130",
                    "Unexpected table '" + objectDefinition.TableName + "'.");
              }
            }

            // Empty array when the load response has no root node.
            return new ISparseArray[0];
          }
          
          // Empty array when the body carries no load response at all.
          return new ISparseArray[0];
        }
        
        /// <summary>
        /// Determine the field position by the field name.
        /// </summary>
        /// <param name="owner">             Owner of the globals.</param>
        /// <param name="executionOptions">  Options for controlling the execution.</param>
        /// <param name="fieldDefinitions">  Field definitions.</param>
        /// <param name="fieldName">         Name of the field.</param>
        /// <param name="setPosition">       The set position.</param>
        private void DetermineFieldPositionByName(GlobalState owner,
          ExecutionOptions executionOptions,
          XmlDatabaseColumnDefinitionCollection fieldDefinitions,
          string fieldName,
          Action<int> setPosition)
        {
          // Looks the name up in the FieldsByName map and hands the column's Position to the
          // setter, so the caller decides which field receives it.
          if (fieldDefinitions.FieldsByName.TryGetValue(fieldName, out var colNr))
          {
            // Passing a setter lets one helper fill any of the row array's position fields.
            setPosition(colNr.Position);

            return;
          }

          // A required column missing from the definitions is a system error, so a row is never
          // produced with an unset position.
          throw new DraritixSystemException(owner, executionOptions, "itgentfr129", "Missing '" + fieldName + "' column.");
        }

        private IEnumerable<ISparseArray> ReadHierarchyNodeResults(GlobalState owner, 
          ExecutionOptions executionOptions,
          SqlExecutionStep sqlExecutionStep,
          Draritix.Data.Providers.Twinfield.Hierarchy.LoadResponseHierarchyRootNode rootHierarchyNode,
          ObjectDefinition objectDefinition,
          ServiceRequest serviceRequest,
          XmlDatabaseColumnDefinitionCollection fieldDefinitions,
          SharedResultSetObjects sharedObjects)
        {
          // Passed through to the recursive reader with every call.
          int idColumn = 1;
          // One row array is set up here; its position fields are copied into each clone made
          // during the walk.
          HierarchyGeneralLedgerAccountMappingByHierarchyCodeSparseArray rowSparseArray = new HierarchyGeneralLedgerAccountMappingByHierarchyCodeSparseArray();
          
          // Each of the nine columns below must exist; the first one missing throws before any row
          // is produced, and because this method does not yield, that happens at call time.
          DetermineFieldPositionByName(owner, executionOptions, fieldDefinitions, "Id", position => rowSparseArray.colIdPosition = position);
          DetermineFieldPositionByName(owner, executionOptions, fieldDefinitions, "Code", position => rowSparseArray.colCodePosition = position);
          DetermineFieldPositionByName(owner, executionOptions, fieldDefinitions, "Name", position => rowSparseArray.colNamePosition = position);
          DetermineFieldPositionByName(owner, executionOptions, fieldDefinitions, "Description", position => rowSparseArray.colDescriptionPosition = position);
          DetermineFieldPositionByName(owner, executionOptions, fieldDefinitions, "Level", position => rowSparseArray.colLevelPosition = position);
          DetermineFieldPositionByName(owner, executionOptions, fieldDefinitions, "ParentId", position => rowSparseArray.colParentIdPosition = position);
          DetermineFieldPositionByName(owner, executionOptions, fieldDefinitions, "ParentCode", position => rowSparseArray.colParentCodePosition = position);
          DetermineFieldPositionByName(owner, executionOptions, fieldDefinitions, "Path", position => rowSparseArray.colPathPosition = position);
          DetermineFieldPositionByName(owner, executionOptions, fieldDefinitions, "Touched", position => rowSparseArray.colTouchedPosition = position);

          // Starts the walk at the root with no parent and no parent path, so the root's path is
          // its own code.
          return ReadHierarchyRecursive(owner,
              executionOptions,
              sqlExecutionStep,
              rootHierarchyNode,
              null,
              null,
              objectDefinition,
              serviceRequest,
              fieldDefinitions,
              sharedObjects,
            rowSparseArray,
            idColumn
          );
        }
        
        /// <summary>
        /// An iterator, so nothing runs until enumeration; it yields the given node and then its
        /// whole subtree in depth-first pre-order.
        /// </summary>
        private IEnumerable<ISparseArray> ReadHierarchyRecursive(GlobalState owner, 
          ExecutionOptions executionOptions,
          SqlExecutionStep sqlExecutionStep,
          Draritix.Data.Providers.Twinfield.Hierarchy.LoadResponseHierarchyRootNode rootHierarchyNode,
          Draritix.Data.Providers.Twinfield.Hierarchy.LoadResponseHierarchyRootNode parentHierarchyNode,
          string parentNodePath,
          ObjectDefinition objectDefinition,
          ServiceRequest serviceRequest,
          XmlDatabaseColumnDefinitionCollection fieldDefinitions,
          SharedResultSetObjects sharedObjects,
          HierarchyGeneralLedgerAccountMappingByHierarchyCodeSparseArray rowSparseArray,
          int idColumn)
        {
          // Copies the node's own fields into the row array before yielding it.
          rowSparseArray.ColIdValue = rootHierarchyNode.uid;
          rowSparseArray.ColCodeValue = rootHierarchyNode.code;
          rowSparseArray.ColNameValue = rootHierarchyNode.name;
          rowSparseArray.ColDescriptionValue = rootHierarchyNode.description;
          rowSparseArray.ColLevelValue = rootHierarchyNode.level;

          string path;
          string parentCode = null;
          long? parentId;
          

          // A null parent marks the root: no parent id or code, and a path made of the node's code
          // alone.
          if (parentHierarchyNode == null)
          {
            parentId = null;
            parentCode = null;
            path = rootHierarchyNode.code;
          }
          else
          {
            // Child rows carry the parent's uid and code, which link each row to the row yielded
            // before it.
            parentId = parentHierarchyNode.uid;
            parentCode = parentHierarchyNode.code;
            // Paths join codes with a backslash from the root down, e.g. codes A, B, C give
            // "A\B\C".
            path = parentNodePath + '\\' + rootHierarchyNode.code;
          }
          
          // All parent and path fields are set on every call, so values from a previous node never
          // remain.
          rowSparseArray.ColParentIdValue = parentId;
          rowSparseArray.ColParentCodeValue = parentCode;
          rowSparseArray.ColPathValue = path;
          rowSparseArray.ColTouchedValue = rootHierarchyNode.touched;
          
          // The row is yielded before the children are visited, so a parent always comes before
          // its descendants.
          yield return rowSparseArray;

          // A null or empty child list ends this branch.
          if (rootHierarchyNode.nodes != null && rootHierarchyNode.nodes.Length != 0)
          {
            foreach (Draritix.Data.Providers.Twinfield.Hierarchy.LoadResponseHierarchyRootNode childNode in rootHierarchyNode.nodes)
            {
              // Each child works on the result of Clone() rather than on this node's array, which
              // this method does not write to again after yielding it.
              HierarchyGeneralLedgerAccountMappingByHierarchyCodeSparseArray rowClone = rowSparseArray.Clone() as HierarchyGeneralLedgerAccountMappingByHierarchyCodeSparseArray;

              //
              // Due to return instead of yield, we get foreach.
              //
              foreach (var childSubNode in ReadHierarchyRecursive(owner,
                executionOptions,
                sqlExecutionStep,
                childNode,
                rootHierarchyNode,
                path,
                objectDefinition,
                serviceRequest,
                fieldDefinitions,
                sharedObjects,
                rowClone,
                idColumn))
              {
                // Passes the child's rows up through this level, so each row goes through one
                // iterator per ancestor and the recursion is as deep as the tree.
                yield return childSubNode;
              }
            }
          }
        }
    }
}
