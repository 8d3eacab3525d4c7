using Draritix.Basics;
using Draritix.Data;
using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;
using System.Text;

namespace Draritix.Cloud.Shared.Models
{
	/// <summary>
	///   A discount granted to a party under a license contract, its period, amount and commercial value, and whether it is currently active.
	/// </summary>
	[JsonDocumentation("A discount granted to a party under a license contract, its period, amount and commercial value, and whether it is currently active.", Title = "Discount", AvailableSince = "24.0")]
	public class DiscountModel
	{
		/// <summary>
		///   Identifier of this discount.
		/// </summary>
		[JsonDocumentation(
			"Identifier of this discount.",
			Example = "12345",
			AvailableSince = "24.0")]
		[ObtaRelbaseColumnName("id")]
		[JsonProperty("Id")]
		[JsonPropertyName("Id")]
		public long? Id { get; set; }

		/// <summary>
		///   Unique identifier of this discount.
		/// </summary>
		[JsonDocumentation(
			"Unique identifier of this discount.",
			Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
			AvailableSince = "24.0")]
		[ObtaRelbaseColumnName("uid")]
		[JsonProperty("Uid")]
		[JsonPropertyName("Uid")]
		public Guid? Uid { get; set; }

		/// <summary>
		///  	Identifier of the party this discount was granted to.
		/// </summary>
		[JsonDocumentation(
			"Identifier of the party this discount was granted to.",
			Example = "12345",
			AvailableSince = "24.0")]
		[ObtaRelbaseColumnName("pty_id")]
		[JsonProperty("PartyId")]
		[JsonPropertyName("PartyId")]
		public long PartyId { get; set; }

		/// <summary>
		///  	Unique identifier of the party this discount was granted to.
		/// </summary>
		[JsonDocumentation(
			"Unique identifier of the party this discount was granted to.",
			Example = "3f2504e0-4f89-11d3-9a0c-0305e82c3301",
			AvailableSince = "24.0")]
		[ObtaRelbaseColumnName("pty_uid")]
		[JsonProperty("PartyUid")]
		[JsonPropertyName("PartyUid")]
		public Guid PartyUid { get; set; }

		/// <summary>
		///   Name of the party this discount was granted to.
		/// </summary>
		[JsonDocumentation(
			"Name of the party this discount was granted to.",
			Example = "Draritix B.V.",
			AvailableSince = "24.0")]
		[ObtaRelbaseColumnName("pty_name")]
		[JsonProperty("PartyName")]
		[JsonPropertyName("PartyName")]
		public string PartyName { get; set; }

		/// <summary>
		///   Identifier of this party's organisation in Draritix Vision (BUBS).
		/// </summary>
		[JsonDocumentation(
			"Identifier of this party's organisation in Draritix Vision (BUBS).",
			Example = "98765",
			AvailableSince = "24.0")]
		[ObtaRelbaseColumnName("bubs_lvr_id")]
		[JsonProperty("BubsLvrId")]
		[JsonPropertyName("BubsLvrId")]
		public long? BubsLvrId { get; set; }

		/// <summary>
		///  	License contract code this discount applies to.
		/// </summary>
		[JsonDocumentation(
			"License contract code this discount applies to.",
			Example = "ABC123",
			AvailableSince = "24.0")]
		[ObtaRelbaseColumnName("license_contract_code")]
		[JsonProperty("LicenseContractCode")]
		[JsonPropertyName("LicenseContractCode")]
		public string LicenseContractCode { get; set; }

		/// <summary>
		///  	Whether this discount applies without an end date.
		/// </summary>
		[JsonDocumentation(
			"Whether this discount applies without an end date.",
			AvailableSince = "24.0")]
		[ObtaRelbaseColumnName("unlimited_flag")]
		[JsonProperty("UnlimitedFlag")]
		[JsonPropertyName("UnlimitedFlag")]
		public bool UnlimitedFlag { get; set; }

		/// <summary>
		///  	Amount discounted per billing period.
		/// </summary>
		[JsonDocumentation(
			"Amount discounted per billing period.",
			Example = "50.00",
			AvailableSince = "24.0")]
		[ObtaRelbaseColumnName("period_discount_amount")]
		[JsonProperty("PeriodDiscountAmount")]
		[JsonPropertyName("PeriodDiscountAmount")]
		public decimal? PeriodDiscountAmount { get; set; }

		/// <summary>
		///  	Commercial value this discount represents, before the discount is applied.
		/// </summary>
		[JsonDocumentation(
			"Commercial value this discount represents, before the discount is applied.",
			Example = "500.00",
			AvailableSince = "24.0")]
		[ObtaRelbaseColumnName("commercial_value_amount")]
		[JsonProperty("CommercialValueAmount")]
		[JsonPropertyName("CommercialValueAmount")]
		public decimal? CommercialValueAmount { get; set; }

		/// <summary>
		///  	Date and time in UTC from which this discount applies.
		/// </summary>
		[JsonDocumentation(
			"Date and time in UTC from which this discount applies.",
			Example = "2026-01-01T00:00:00Z",
			AvailableSince = "24.0")]
		[ObtaRelbaseColumnName("date_start")]
		[JsonProperty("DateStartUtc")]
		[JsonPropertyName("DateStartUtc")]
		public DateTime? DateStartUtc { get; set; }

		/// <summary>
		///  	Date and time in UTC at which this discount ends, unless unlimited.
		/// </summary>
		[JsonDocumentation(
			"Date and time in UTC at which this discount ends, unless unlimited.",
			Example = "2026-12-31T23:59:59Z",
			AvailableSince = "24.0")]
		[ObtaRelbaseColumnName("date_end")]
		[JsonProperty("DateEndUtc")]
		[JsonPropertyName("DateEndUtc")]
		public DateTime? DateEndUtc { get; set; }

		/// <summary>
		///  	Whether this discount is currently active.
		/// </summary>
		[JsonDocumentation(
			"Whether this discount is currently active.",
			AvailableSince = "24.0")]
		[ObtaRelbaseColumnName("is_active")]
		[JsonProperty("IsActive")]
		[JsonPropertyName("IsActive")]
		public bool IsActive { get; set; }

		/// <summary>
		///  	Date and time in UTC at which this discount was registered.
		/// </summary>
		[JsonDocumentation(
			"Date and time in UTC at which this discount was registered.",
			Example = "2025-12-15T09:00:00Z",
			AvailableSince = "24.0")]
		[ObtaRelbaseColumnName("date_registered")]
		[JsonProperty("DateRegistered")]
		[JsonPropertyName("DateRegistered")]
		public DateTime DateRegistered { get; set; }

		/// <summary>
		///  	Free-text notes about this discount.
		/// </summary>
		[JsonDocumentation(
			"Free-text notes about this discount.",
			AvailableSince = "24.0")]
		[ObtaRelbaseColumnName("notes")]
		[JsonProperty("Notes")]
		[JsonPropertyName("Notes")]
		public string Notes { get; set; }

		/// <summary>
		///  	Date and time in UTC at which this record was created.
		/// </summary>
		[JsonDocumentation(
			"Date and time in UTC at which this record was created.",
			Example = "2025-12-15T09:00:00Z",
			AvailableSince = "24.0")]
		[ObtaRelbaseColumnName("date_created")]
		[JsonProperty("DateCreatedUtc")]
		[JsonPropertyName("DateCreatedUtc")]
		public DateTime? DateCreatedUtc { get; set; }

		/// <summary>
		///  	Date and time in UTC at which this record was last modified.
		/// </summary>
		[JsonDocumentation(
			"Date and time in UTC at which this record was last modified.",
			Example = "2026-06-01T08:00:00Z",
			AvailableSince = "24.0")]
		[ObtaRelbaseColumnName("date_modified")]
		[JsonProperty("DateModifiedUtc")]
		[JsonPropertyName("DateModifiedUtc")]
		public DateTime? DateModifiedUtc { get; set; }

		/// <summary>
		///   A JSON property decorated with JsonIgnore is ignored by both Newtonsoft (legacy code) and System.Text.Json (new code) when serializing and deserializing.
		/// </summary>
		[JsonDocumentation(
			"Not part of the JSON contract; kept for the application's own use.",
			AvailableSince = "24.0")]
		[Newtonsoft.Json.JsonIgnore]
		[System.Text.Json.Serialization.JsonIgnore]
		public string Label
		{
			// The label is built on each read from the current values and is never stored, so it
			// always reflects the latest contract code and dates. Because it carries JsonIgnore
			// for both serializers, it never appears in JSON and is never read back from it.
			get
			{
				// The capacity of 128 is only an initial size. A longer contract code simply makes
				// the builder grow, so the label is never cut short.
				StringBuilder resultInProgress = new StringBuilder(128);

				// Appending a null string adds nothing, so a missing contract code leaves the
				// label starting with the separating space.
				resultInProgress.Append(LicenseContractCode);
				resultInProgress.Append(' ');
				// The date keeps only its day part. The time of day and the UTC kind are dropped,
				// so 2026-12-31T23:59:59Z shows as 31-12-2026. The dashes in this custom format
				// are literal characters, not culture date separators, so the layout is the same
				// in every culture. When the start date is null, the null-conditional operator
				// yields null and nothing is appended.
				resultInProgress.Append(DateStartUtc?.ToString("dd-MM-yyyy"));
				// This separator is always written, even when one or both dates are missing. For
				// example, code ABC123 with start 2026-01-01 and end 2026-12-31 gives "ABC123
				// 01-01-2026 - 31-12-2026".
				resultInProgress.Append(" - ");
				// An unlimited discount may have no end date. In that case the label ends in " - "
				// with nothing after it, for example "ABC123 01-01-2026 - ". UnlimitedFlag itself
				// is not consulted here; only a null DateEndUtc leaves the end blank.
				resultInProgress.Append(DateEndUtc?.ToString("dd-MM-yyyy"));

				// The result is never null. With every part missing it still contains the three
				// separator characters, a space followed by " - ".
				return resultInProgress.ToString();
			}
		}

		/// <summary>
		///   Full name of the .NET type of this object.
		/// </summary>
		[JsonDocumentation(
			"Full name of the .NET type of this object, Draritix.Cloud.Shared.Models.DiscountModel, which tells a reader what shape the JSON has.",
			Example = "Draritix.Cloud.Shared.Models.DiscountModel",
			AvailableSince = "24.0")]
		[JsonProperty("MetadataType")]
		[JsonPropertyName("MetadataType")]
		public string MetadataType { get; } = typeof(DiscountModel).FullName;
	}
}
