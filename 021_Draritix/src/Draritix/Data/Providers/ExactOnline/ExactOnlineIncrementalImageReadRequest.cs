using System;
using System.Collections.Generic;
using Draritix.Basics;


namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// The settings of loading one Exact Online image incrementally.
/// </summary>
internal sealed class ExactOnlineIncrementalImageReadSettings
{
	/// <summary>
	/// The number of threads which parse one image when the running executable does not specify a value.
	/// </summary>
	public const int DEFAULT_MAXIMUM_PARALLELISM = 4;

	/// <summary>
	/// The number of parts of an image which are read ahead of the statement when the running executable does not specify a value.
	/// </summary>
	public const int DEFAULT_SEGMENTS_IN_FLIGHT = 4;

	/// <summary>
	/// The size, in characters, of a part of the image which is awaited and parsed.
	/// </summary>
	public const int DEFAULT_SEGMENT_BYTES = 1048576;

	/// <summary>
	/// The largest permitted part of the image, in characters.
	/// </summary>
	public const int MAXIMUM_SEGMENT_BYTES = 67108864;

	/// <summary>
	/// The static constructor registers each reporter once per type. Each reporter re-reads the
	/// runtime settings on every call, so the reported value follows the current configuration.
	/// </summary>
	static ExactOnlineIncrementalImageReadSettings()
	{
		RuntimeSettingValues.RegisterCurrentValue (
			"Draritix.Data.Providers.ExactOnline.IncrementalRead.Parallelism",
			typeof (ExactOnlineIncrementalImageReadSettings).FullName,
			"The number of threads which parse one image, in effect now.",
			(_owner, _executionOptions) => FromRuntimeSettings ().Parallelism
			);

		RuntimeSettingValues.RegisterCurrentValue (
			"Draritix.Data.Providers.ExactOnline.IncrementalRead.SegmentsInFlight",
			typeof (ExactOnlineIncrementalImageReadSettings).FullName,
			"The number of parts of an image read ahead of the statement, in effect now.",
			(_owner, _executionOptions) => FromRuntimeSettings ().SegmentsInFlight
			);
	}

	public bool ShareValues
	{
		get;
		private set;
	}

	public static ExactOnlineIncrementalImageReadSettings FromRuntimeSettings ()
	{
		var loc_configured = RuntimeSettings.Current.Data.Providers.ExactOnline.IncrementalRead;

		// Configured values are clamped to 0..64. Without one, ProcessorCount minus 2 is used,
		// capped at DEFAULT_MAXIMUM_PARALLELISM and at least 1. So 8 cores give 4 and 2 cores give
		// 1; a configured 0 stays 0.
		var loc_result =
			new ExactOnlineIncrementalImageReadSettings
			{
				Parallelism =
					Math.Max (
						0,
						Math.Min (
							64,
							loc_configured.Parallelism ??
							Math.Max (1, Math.Min (Environment.ProcessorCount - 2, DEFAULT_MAXIMUM_PARALLELISM))
							)
						)
			};

		// This must follow the Parallelism assignment because the default is derived from it. The
		// default is Parallelism plus 1, capped at DEFAULT_SEGMENTS_IN_FLIGHT, with 0 counted as
		// 1. So Parallelism 1 gives 2 and Parallelism 4 gives 4. Any result, configured or not, is
		// clamped to 2..1024.
		loc_result.SegmentsInFlight =
			Math.Max (
				2,
				Math.Min (
					1024,
					loc_configured.SegmentsInFlight ??
					Math.Min (DEFAULT_SEGMENTS_IN_FLIGHT, Math.Max (1, loc_result.Parallelism) + 1)
					)
				);

		// The switches are copied as configured, with no bounds applied.
		loc_result.StreamChunks =
			loc_configured.StreamEnabled;
		loc_result.SkipUnusedColumns =
			loc_configured.SkipUnusedColumnsEnabled;
		loc_result.ConvertOnParseThreads =
			loc_configured.ConvertOnParseThreadsEnabled;
		loc_result.DirectDecode =
			loc_configured.DirectDecodeEnabled;
		loc_result.ShareValues =
			loc_configured.ShareValuesEnabled;
		loc_result.ShareDecimals =
			loc_configured.ShareDecimalsEnabled;

		return loc_result;
	}

	public int Parallelism
	{
		get;
		private set;
	} = 1;

	public int SegmentsInFlight
	{
		get;
		private set;
	} = DEFAULT_SEGMENTS_IN_FLIGHT;

	/// <summary>
	/// FromRuntimeSettings leaves this at DEFAULT_SEGMENT_BYTES.
	/// </summary>
	public int SegmentBytes
	{
		get;
		private set;
	} = DEFAULT_SEGMENT_BYTES;

	public bool StreamChunks
	{
		get;
		private set;
	} = true;

	public bool SkipUnusedColumns
	{
		get;
		private set;
	} = true;

	public bool ConvertOnParseThreads
	{
		get;
		private set;
	} = true;

	public bool DirectDecode
	{
		get;
		private set;
	} = true;

	public bool ShareDecimals
	{
		get;
		private set;
	} = true;
}


/// <summary>
/// The request to build an image of a collection.
/// </summary>
internal sealed class ExactOnlineIncrementalImageReadRequest
{
	/// <summary>
	/// The columns to keep in the result. The other columns may be skipped while parsing.
	/// </summary>
	public ISet<string> KeepFieldNames
	{
		get;
		set;
	}

	/// <summary>
	/// A factory which returns a correction function which corrects the columns of a row with another row.
	/// </summary>
	public Func<ISet<string>, Action<NamedArray>> RowCorrectionFactory
	{
		get;
		set;
	}

	/// <summary>
	/// Whether the reader applies the row correction.
	/// </summary>
	public bool RowsCorrectedByReader
	{
		get;
		internal set;
	}

	/// <summary>
	/// Converts the values of a row, with a value converter for each column.
	/// </summary>
	public NamedArrayRowConverter RowConverter
	{
		get;
		set;
	}

	/// <summary>
	/// The name of the primary key column.
	/// </summary>
	public string PrimaryKeyColumn
	{
		get;
		set;
	}

	/// <summary>
	/// Whether the reader applies the row conversion.
	/// </summary>
	public bool RowsConvertedByReader
	{
		get;
		internal set;
	}
}
