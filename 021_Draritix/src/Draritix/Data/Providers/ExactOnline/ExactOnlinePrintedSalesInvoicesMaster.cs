/*
 * Maps the JSON property "d" to a ExactOnlinePrintedSalesInvoices payload under the same name in
 * both serializers.
 */
using Newtonsoft.Json;

using System.Text.Json.Serialization;

// ReSharper disable once CheckNamespace
namespace Draritix.Data.Providers.ExactOnline;

public class ExactOnlinePrintedSalesInvoicesMaster
{
	private ExactOnlinePrintedSalesInvoices data;

	public ExactOnlinePrintedSalesInvoicesMaster() { }

	[JsonPropertyName("d")]
	[JsonProperty("d")]
	public ExactOnlinePrintedSalesInvoices Data { get => data; set => data = value; }
}
