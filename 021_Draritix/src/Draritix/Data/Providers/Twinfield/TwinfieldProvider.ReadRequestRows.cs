/*
 * Reads rows of one entity from the Twinfield SOAP service as a lazily enumerated sequence of
 * sparse arrays. It builds a read request from the entity's topic and the query parameters, wraps
 * it in a ProcessXmlDocument envelope and posts it through PostSoapProcessXml. The answer is
 * validated, loaded as XML and checked for error messages. It is then turned into rows using
 * column definitions derived from the entity's XML schema.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Text;
using System.Xml;
using System.Xml.Schema;

using Draritix.Basics;
using Draritix.Data.Providers;
using Draritix.Data.Providers.Soap;

namespace Draritix.Data.Providers.Twinfield
{
    public partial class TwinfieldProvider
      : SoapWithOAuthProvider
    {
        /// <summary>
        /// Being an iterator, none of this body runs until the caller starts enumerating, so the
        /// argument checks and the HTTP post also happen only then.
        /// </summary>
        private IEnumerable<ISparseArray> ReadRows(
          GlobalState owner,
          ExecutionOptions executionOptions,
          SqlExecutionStep sqlExecutionStep,
          SparseArrayPool sparseArrayPool,
          ServiceRequest serviceRequest,
          XmlObjectDefinition objectDefinition,
          QueryObject queryObject,
          ParameterList parameterList,
          CacheSettings cacheSettings)
        {
            // Both checks run before anything is sent, because the topic becomes the request's
            // type element and the cache and trace key.
            if (objectDefinition == null)
                throw new DraritixSystemException(owner, executionOptions, "itgentfr311", "Missing object definition.", (string)null, (string)null, (string)null, (Exception)null, false, new Guid?(), false, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
            string fullQualifiedName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
            if (string.IsNullOrEmpty(objectDefinition.Topic))
                throw new DraritixSystemException(owner, executionOptions, "itgentfr311", StringifyFormat.FormatSafe("The entity '{0}' does not state which read type it is.", fullQualifiedName), (string)null, (string)null, (string)null, (Exception)null, false, new Guid?(), false, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
            string topic = objectDefinition.Topic;
            StringBuilder stringBuilder1 = new StringBuilder(256);
            stringBuilder1.AppendLine($"<read {readAttributes}>");
            stringBuilder1.AppendLine($"  <type>{SecurityElement.Escape(topic)}</type>");
            // Holds a plain-text summary of the request, starting with the topic, which is handed
            // to the post call alongside the XML.
            StringBuilder stringBuilder2 = new StringBuilder("type=" + topic);
            if (parameterList != null)
            {
                foreach (Parameter parameter in parameterList)
                {
                    // Turns each value into request text. A DateTime becomes an RFC 3339 local
                    // timestamp, a bool becomes "true" or "false", and anything else is its
                    // XML-escaped ToString. A null value yields null and so is left out of the
                    // request by the next check.
                    string input = !(parameter.Value is DateTime dateTime) ? (!(parameter.Value is bool) ? SecurityElement.Escape(parameter.Value?.ToString()) : ((bool)parameter.Value ? "true" : "false")) : HttpHelper.ConvertToRfc3339DateTimeLocal(new DateTime?(dateTime));
                    if (!string.IsNullOrEmpty(input))
                    {
                        stringBuilder1.AppendLine($"  <{parameter.Name}>{input}</{parameter.Name}>");
                        // The summary uses the raw value, not the escaped or reformatted text, so
                        // a DateTime appears here in its default ToString form.
                        stringBuilder2.AppendSeparated($"{parameter.Name}={parameter.Value}", ", ");
                    }
                }
            }
            stringBuilder1.AppendLine("</read>");
            // The extra 150 characters of capacity cover the envelope lines added around the read
            // block.
            StringBuilder stringBuilder3 = new StringBuilder(stringBuilder1.Length + 150);
            stringBuilder3.AppendLine("<ProcessXmlDocument xmlns=\"http://www.twinfield.com/\">");
            stringBuilder3.AppendLine("  <xmlRequest>");
            stringBuilder3.Append(stringBuilder1);
            stringBuilder3.AppendLine("  </xmlRequest>");
            stringBuilder3.AppendLine("</ProcessXmlDocument>");
            string xmlString = PostSoapProcessXml(owner, executionOptions, sqlExecutionStep, "READ", serviceRequest.ServiceUrl, topic, stringBuilder3.ToString(), objectDefinition, queryObject, cacheSettings, out ExecutionStatistics executionStatistics, "application/soap+xml, text/xml;q=0.9", (string)null, true, false, serviceRequest.PartitionCode, (string)null, parameterList, stringBuilder2.ToString(), "read");
            if (string.IsNullOrEmpty(xmlString))
                throw new DraritixSystemException(owner, executionOptions, "itgentfr312", "Could not retrieve XML response.", (string)null, (string)null, (string)null, (Exception)null, false, new Guid?(), false, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
            // The final true argument is passed to the validation; an empty answer has already
            // been rejected above.
            ValidateXmlResponse(owner, executionOptions, xmlString, true);
            DraritixTrace.WriteLine(owner, executionOptions, $"Read of type '{topic}' for '{fullQualifiedName}' answered {xmlString.Length:N0} characters.", loggingLevel: LoggingLevel.Debug, correlationId: "itgentfr313", tag1: topic, fullQualifiedTableName: fullQualifiedName, partitionCode: serviceRequest.PartitionCode);
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.LoadXml(xmlString);
            XmlNamespaceManager nameSpaceMgr = null;
            ConfigureXmlNamespace(owner, executionOptions, ref nameSpaceMgr, xmlDoc);
            // Matches elements at any depth that carry msgtype='error'. Only the first match's msg
            // attribute is reported.
            XmlNodeList xmlNodeList = xmlDoc.SelectNodes("//*[@msgtype='error']");
            if (xmlNodeList != null && xmlNodeList.Count > 0)
            {
                string message = (xmlNodeList[0] is XmlElement xmlElement ? xmlElement.GetAttribute("msg") : (string)null);
                DraritixTrace.WriteLine(owner, executionOptions, $"The read of type '{topic}' for '{fullQualifiedName}' was not answered and hands over no rows: {message}", loggingLevel: LoggingLevel.Warning, correlationId: "itgentfr314", tag1: topic, fullQualifiedTableName: fullQualifiedName, partitionCode: serviceRequest.PartitionCode, messageText: message);
                // A service-side error produces a warning and an empty sequence rather than an
                // exception, so callers see zero rows.
                yield break;
            }
            XmlSchema xmlSchema = GetXmlSchema(owner, executionOptions, sqlExecutionStep, objectDefinition);
            int objectRootLevelOverall = 0;
            // The column definitions come from the schema starting at the entity's table name,
            // with that name used as both start and current table.
            GetFieldsForXmlTablesV2(owner, executionOptions, sqlExecutionStep, xmlSchema, objectDefinition, objectDefinition.DefaultNamespacePrefix, objectDefinition.TableName, objectDefinition.TableName, ref objectRootLevelOverall, out XmlDatabaseColumnDefinitionCollection columnDefinitions);
            IEnumerable<ISparseArray> rows = XmlUtility.ProcessData(owner, executionOptions, sqlExecutionStep, Manager, sparseArrayPool, xmlDoc, objectDefinition.TableName, objectDefinition, columnDefinitions, serviceRequest.AdditionalInfo, objectDefinition.DefaultNamespacePrefix, false, nameSpaceMgr, true);
            foreach (ISparseArray sparseArray in rows)
            {
                // Statistics grow by one per row as it is pulled, so a caller that stops early
                // only accounts for the rows it actually consumed.
                IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1L);
                yield return sparseArray;
            }
        }
    }
}
