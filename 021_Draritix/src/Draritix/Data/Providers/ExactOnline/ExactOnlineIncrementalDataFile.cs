/*
 * Describes one file by name, path, optional size and UTC created and last-access times, tagged
 * with its own type name and a generated Guid. Each serialized property carries matching
 * Newtonsoft and System.Text.Json attributes, so both serializers use the same names and order.
 */
using Newtonsoft.Json;

using System;
using System.Text.Json.Serialization;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

public class ExactOnlineIncrementalDataFile
{
	/// <summary>
	/// Get-only and set to this class's full type name, so output records which type wrote it; a
	/// value read back from JSON is not assigned.
	/// </summary>
	[JsonPropertyName("MetadataType")]
	[JsonProperty("MetadataType")]
	public string MetadataType { get; } = typeof(ExactOnlineIncrementalDataFile).FullName;

	/// <summary>
	/// Each new instance gets a fresh value from Uuid7Utility.CreateNew, which a uid read from JSON
	/// then overwrites.
	/// </summary>
	[JsonPropertyName("uid")]
	[JsonPropertyOrder(10)]
	[JsonProperty("uid", Order = 10)]
	public Guid Uid { get; set; } = Uuid7Utility.CreateNew();

	public ExactOnlineIncrementalDataFile()
	{
	}

	public ExactOnlineIncrementalDataFile(
		GlobalState owner,
		ExecutionOptions executionOptions,
		string fileName,
		string filePath,
		long? sizeBytes,
		DateTime createdUtc,
		DateTime lastAccessUtc)
	{
		FileName = fileName;
		FilePath = filePath;
		SizeBytes = sizeBytes;
		CreatedUtc = createdUtc;
		LastAccessUtc = lastAccessUtc;
	}

	/// <summary>
	/// Orders 10 to 60 fix output as uid, sizeBytes, fileName, filePath, createdUtc, lastAccessUtc;
	/// MetadataType has no order, so it comes first.
	/// </summary>
	[JsonPropertyName("sizeBytes")]
	[JsonPropertyOrder(20)]
	[JsonProperty("sizeBytes", Order = 20)]
	public long? SizeBytes { get; set; }

	[JsonPropertyName("fileName")]
	[JsonPropertyOrder(30)]
	[JsonProperty("fileName", Order = 30)]
	public string FileName { get; set; }

	[JsonPropertyName("filePath")]
	[JsonPropertyOrder(40)]
	[JsonProperty("filePath", Order = 40)]
	public string FilePath { get; set; }

	[JsonPropertyName("createdUtc")]
	[JsonPropertyOrder(50)]
	[JsonProperty("createdUtc", Order = 50)]
	public DateTime CreatedUtc { get; set; }

	[JsonPropertyName("lastAccessUtc")]
	[JsonPropertyOrder(60)]
	[JsonProperty("lastAccessUtc", Order = 60)]
	public DateTime LastAccessUtc { get; set; }
}
