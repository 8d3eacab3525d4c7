using System.Collections.Generic;
using System.Xml;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

// The XML provider's read of the rows of one service request (GetRowsDataFromWebServiceCore, called by
// ExactOnlineXmlProvider.WebServiceRows.cs), declared by no file; written from its caller on the members the provider has: the answer
// of the request's URL through its Get (ExactOnlineXmlProvider.HttpGet.cs), its messages checked by FailOnAnswerWithErrors
// (ExactOnlineXmlProvider.AnswerErrors.cs) and its rows read by XmlUtility.ProcessData, as the other XML providers read theirs.
public partial class ExactOnlineXmlProvider
{
  private IEnumerable<ISparseArray> GetRowsDataFromWebServiceCore(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, ServiceRequest serviceRequest, string topic, XmlObjectDefinition objectDefinition, XmlDatabaseColumnDefinitionCollection allFields, QueryObject queryObject, ParameterList parameters, SharedResultSetObjects sharedObjects)
  {
    string xmlText = Get(owner, executionOptions, sqlExecutionStep, serviceRequest.ServiceUrl, objectDefinition, parameters, out _, out _, "application/xml", partitionCode: serviceRequest.PartitionCode);

    XmlDocument document = new XmlDocument();
    document.LoadXml(xmlText);

    FailOnAnswerWithErrors(owner, executionOptions, sqlExecutionStep, document, topic, false, serviceRequest.ServiceUrl, serviceRequest.PartitionCode, objectDefinition, queryObject, out _, out _, out var answerException, out _, out _, out _, out _, out _);

    if (answerException != null)
    {
      throw answerException;
    }

    XmlNamespaceManager namespaceManager = null;
    ConfigureXmlNamespace(owner, executionOptions, ref namespaceManager, document);

    return XmlUtility.ProcessData(owner, executionOptions, sqlExecutionStep, Manager, sparseArrayPool, document, objectDefinition.TableName, objectDefinition, allFields, serviceRequest.AdditionalInfo, objectDefinition.DefaultNamespacePrefix, false, namespaceManager, true);
  }
}
