using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;

using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models
{
	/// <summary>
	///   A single file attached to an invoice, its name and binary contents.
	/// </summary>
	[JsonDocumentation("A single file attached to an invoice, its name and binary contents.", Title = "Invoice File", AvailableSince = "25.0")]
	public class InvoiceFileModel
	{
		/// <summary>
		///   Identifier of this invoice file.
		/// </summary>
		[JsonDocumentation(
			"Identifier of this invoice file.",
			Example = "12345",
			AvailableSince = "25.0")]
		[ObtaRelbaseColumnName("id")]
		[JsonProperty("Id")]
		[JsonPropertyName("Id")]
		public long? Id { get; set; }

		/// <summary>
		///   Unique identifier of this invoice file.
		/// </summary>
		[JsonDocumentation(
			"Unique identifier of this invoice file.",
			Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
			AvailableSince = "25.0")]
		[ObtaRelbaseColumnName("uid")]
		[JsonProperty("Uid")]
		[JsonPropertyName("Uid")]
		public System.Guid? Uid { get; set; }

		/// <summary>
		///   Name of this invoice file.
		/// </summary>
		[JsonDocumentation(
			"Name of this invoice file.",
			Example = "invoice-2026-001.pdf",
			AvailableSince = "25.0")]
		[ObtaRelbaseColumnName("file_name")]
		[JsonProperty("FileName")]
		[JsonPropertyName("FileName")]
		public string FileName { get; set; }

		/// <summary>
		///   Binary contents of this invoice file.
		/// </summary>
		[JsonDocumentation(
			"Binary contents of this invoice file.",
			AvailableSince = "25.0")]
		[ObtaRelbaseColumnName("file_contents")]
		[JsonProperty("FileContents")]
		[JsonPropertyName("FileContents")]
		public byte[] FileContents { get; set; }

		/// <summary>
		///   A JSON property decorated with JsonIgnore is ignored by both Newtonsoft (legacy code) and System.Text.Json (new code) when serializing and deserializing.
		/// </summary>
		[JsonDocumentation(
			"Not part of the JSON contract; kept for the application's own use.",
			AvailableSince = "25.0")]
		[Newtonsoft.Json.JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		public string Label
		{
			// The label is derived from FileName on each read. It is never stored and, being
			// ignored by both JSON serializers, is never exchanged as JSON.
			get
			{
				// The file name is passed through unchanged, so when FileName is null the label is
				// null too.
				return FileName;
			}
		}

		/// <summary>
		///   Returns the label of the invoice file for use in automatic Web user interface elements.
		/// </summary>
		/// <returns>Label of the object.</returns>
		public override string ToString()
		{
			// ToString goes through Label, so the text shown in user interface elements stays the
			// same as the label. If Label changes, this output changes with it, and it is null
			// whenever FileName is null.
			return Label;
		}

		/// <summary>
		///   Full name of the .NET type of this object.
		/// </summary>
		[JsonDocumentation(
			"Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.InvoiceFileModel, which tells a reader what shape the JSON has.",
			Example = "Draritix.Cloud.Shared.Models.InvoiceFileModel",
			AvailableSince = "25.0")]
		[JsonProperty("MetadataType")]
		[JsonPropertyName("MetadataType")]
		public string MetadataType { get; } = typeof(InvoiceFileModel).FullName;
	}
}
