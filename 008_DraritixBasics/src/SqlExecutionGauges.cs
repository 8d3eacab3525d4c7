using System.Threading;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Draritix.Basics;

/// <summary>
/// What a step is working through at this moment, as opposed to what it has
/// completed: how many partitions are queued, active, done or failed, and
/// how full the row buffer between reader and consumer is.
/// </summary>
/// <remarks>
/// Every counter is a long read and written atomically, so a thread polling
/// the monitor never reads a torn value.
/// </remarks>
[JsonDocumentation("What a step is working through at this moment, as opposed to what it has completed: how many partitions are queued, active, done or failed, and how full the row buffer between reader and consumer is.", Title = "Sql Execution Gauges", AvailableSince = "27.0")]
public sealed class SqlExecutionGauges
{
	/// <summary>
	/// Number of partitions the step reads or writes in all; zero when the
	/// step is not over partitions.
	/// </summary>
	[JsonPropertyName(nameof(PartitionsTotal))]
	[JsonProperty(nameof(PartitionsTotal))]
	[XmlIgnore]
	[JsonDocumentation("Number of partitions the step reads or writes in all; zero when the step is not over partitions.", AvailableSince = "27.0")]
	public long PartitionsTotal
	{
		get
		{
			return Interlocked.Read(ref partitionsTotal);
		}
		set
		{
			Interlocked.Exchange(ref partitionsTotal, value);
		}
	}

	/// <summary>
	/// Number of partitions which have not been started.
	/// </summary>
	[JsonPropertyName(nameof(PartitionsQueued))]
	[JsonProperty(nameof(PartitionsQueued))]
	[XmlIgnore]
	[JsonDocumentation("Number of partitions which have not been started.", AvailableSince = "27.0")]
	public long PartitionsQueued
	{
		get
		{
			return Interlocked.Read(ref partitionsQueued);
		}
		set
		{
			Interlocked.Exchange(ref partitionsQueued, value);
		}
	}

	/// <summary>
	/// Number of partitions being read or written at this moment.
	/// </summary>
	[JsonPropertyName(nameof(PartitionsActive))]
	[JsonProperty(nameof(PartitionsActive))]
	[XmlIgnore]
	[JsonDocumentation("Number of partitions being read or written at this moment.", AvailableSince = "27.0")]
	public long PartitionsActive
	{
		get
		{
			return Interlocked.Read(ref partitionsActive);
		}
		set
		{
			Interlocked.Exchange(ref partitionsActive, value);
		}
	}

	/// <summary>
	/// Number of partitions finished.
	/// </summary>
	[JsonPropertyName(nameof(PartitionsDone))]
	[JsonProperty(nameof(PartitionsDone))]
	[XmlIgnore]
	[JsonDocumentation("Number of partitions finished.", AvailableSince = "27.0")]
	public long PartitionsDone
	{
		get
		{
			return Interlocked.Read(ref partitionsDone);
		}
		set
		{
			Interlocked.Exchange(ref partitionsDone, value);
		}
	}

	/// <summary>
	/// Number of partitions which ended in an error.
	/// </summary>
	[JsonPropertyName(nameof(PartitionsFailed))]
	[JsonProperty(nameof(PartitionsFailed))]
	[XmlIgnore]
	[JsonDocumentation("Number of partitions which ended in an error.", AvailableSince = "27.0")]
	public long PartitionsFailed
	{
		get
		{
			return Interlocked.Read(ref partitionsFailed);
		}
		set
		{
			Interlocked.Exchange(ref partitionsFailed, value);
		}
	}

	/// <summary>
	/// Maximum number of partitions the step may work on at once.
	/// </summary>
	[JsonPropertyName(nameof(ReadersMax))]
	[JsonProperty(nameof(ReadersMax))]
	[XmlIgnore]
	[JsonDocumentation("Maximum number of partitions the step may work on at once.", AvailableSince = "27.0")]
	public long ReadersMax
	{
		get
		{
			return Interlocked.Read(ref readersMax);
		}
		set
		{
			Interlocked.Exchange(ref readersMax, value);
		}
	}

	/// <summary>
	/// Number of rows read but not yet taken by the step's consumer; the work
	/// in progress between the readers and the consumer.
	/// </summary>
	[JsonPropertyName(nameof(RowsBuffered))]
	[JsonProperty(nameof(RowsBuffered))]
	[XmlIgnore]
	[JsonDocumentation("Number of rows read but not yet taken by the step's consumer; the work in progress between the readers and the consumer.", AvailableSince = "27.0")]
	public long RowsBuffered
	{
		get
		{
			return Interlocked.Read(ref rowsBuffered);
		}
		set
		{
			Interlocked.Exchange(ref rowsBuffered, value);
		}
	}

	/// <summary>
	/// Maximum number of rows allowed to wait between the readers and their
	/// consumer.
	/// </summary>
	[JsonPropertyName(nameof(RowsBufferedMax))]
	[JsonProperty(nameof(RowsBufferedMax))]
	[XmlIgnore]
	[JsonDocumentation("Maximum number of rows allowed to wait between the readers and their consumer.", AvailableSince = "27.0")]
	public long RowsBufferedMax
	{
		get
		{
			return Interlocked.Read(ref rowsBufferedMax);
		}
		set
		{
			Interlocked.Exchange(ref rowsBufferedMax, value);
		}
	}

	/// <summary>
	/// What one of the partitions these gauges count is: a partition of the
	/// data container, or a file.
	/// </summary>
	[JsonPropertyName(nameof(WorkUnit))]
	[JsonProperty(nameof(WorkUnit))]
	[XmlIgnore]
	[JsonDocumentation("What one of the partitions counted by these gauges is: a partition of the data container, or a file.", Example = "Files", AvailableSince = "27.1")]
	public SqlExecutionWorkUnit WorkUnit
	{
		get
		{
			return (SqlExecutionWorkUnit)Volatile.Read(in workUnit);
		}
		set
		{
			Volatile.Write(ref workUnit, (int)value);
		}
	}

	/// <summary>
	/// Bytes the step has to work through in all, such as the bytes on disk of
	/// the files it reads; zero when the source does not say.
	/// </summary>
	[JsonPropertyName(nameof(BytesTotal))]
	[JsonProperty(nameof(BytesTotal))]
	[XmlIgnore]
	[JsonDocumentation("Bytes the step has to work through in all, such as the bytes on disk of the files it reads; zero when the source does not say.", Example = "9440000000", AvailableSince = "27.1")]
	public long BytesTotal
	{
		get
		{
			return Interlocked.Read(ref bytesTotal);
		}
		set
		{
			Interlocked.Exchange(ref bytesTotal, value);
		}
	}

	/// <summary>
	/// Bytes of the total worked through so far.
	/// </summary>
	[JsonPropertyName(nameof(BytesDone))]
	[JsonProperty(nameof(BytesDone))]
	[XmlIgnore]
	[JsonDocumentation("Bytes of the total worked through so far.", Example = "4100000000", AvailableSince = "27.1")]
	public long BytesDone
	{
		get
		{
			return Interlocked.Read(ref bytesDone);
		}
		set
		{
			Interlocked.Exchange(ref bytesDone, value);
		}
	}

	/// <summary>
	/// Registers what one of the partitions the step works in is.
	/// </summary>
	/// <param name="owner">Root of the state.</param>
	/// <param name="executionOptions">Options of the execution in which it happens.</param>
	public void RegisterWorkUnit(
		GlobalState             owner,
		ExecutionOptions        executionOptions,
		SqlExecutionWorkUnit    workUnit
		)
	{
		WorkUnit = workUnit;
	}

	/// <summary>
	/// Registers how many bytes the step has to work through in all, and nothing done yet.
	/// </summary>
	/// <param name="owner">Root of the state.</param>
	/// <param name="executionOptions">Options of the execution in which it happens.</param>
	public void RegisterBytesToDo(
		GlobalState             owner,
		ExecutionOptions        executionOptions,
		long                    bytesTotal
		)
	{
		// Setting a new total also resets the bytes done, so progress is counted from zero against
		// the new total; with a total of zero the gauges give no fraction.
		Interlocked.Exchange(ref this.bytesTotal, bytesTotal);
		Interlocked.Exchange(ref this.bytesDone, 0);
	}

	/// <summary>
	/// Registers bytes worked through by the step.
	/// </summary>
	/// <param name="owner">Root of the state.</param>
	/// <param name="executionOptions">Options of the execution in which it happens.</param>
	/// <param name="bytes">Number of bytes worked through.</param>
	public void RegisterBytesDone(
		GlobalState             owner,
		ExecutionOptions        executionOptions,
		long                    bytes
		)
	{
		// Adds atomically so that several readers may report bytes at once; nothing keeps
		// BytesDone at or below BytesTotal.
		Interlocked.Add(ref bytesDone, bytes);
	}

	/// <summary>
	/// Registers work to do for a step: the partitions it will work through and the degree of parallelism.
	/// </summary>
	/// <param name="owner">Root of the state.</param>
	/// <param name="executionOptions">Options of the execution in which it happens.</param>
	/// <param name="partitionsTotal">Number of partitions the step works through.</param>
	/// <param name="readersMax">Maximum number of partitions the step works on at once.</param>
	/// <param name="rowsBufferedMax">Maximum number of rows allowed to wait between the readers and their consumer.</param>
	public void RegisterWorkToDo(
		GlobalState             owner,
		ExecutionOptions        executionOptions,
		long                    partitionsTotal,
		long                    readersMax,
		long                    rowsBufferedMax
		)
	{
		// Every partition starts as queued; active, done and failed are left as they are, so
		// calling this again on used gauges makes the counts add up to more than the total.
		Interlocked.Exchange(ref this.partitionsTotal, partitionsTotal);
		Interlocked.Exchange(ref this.partitionsQueued, partitionsTotal);
		Interlocked.Exchange(ref this.readersMax, readersMax);
		Interlocked.Exchange(ref this.rowsBufferedMax, rowsBufferedMax);
	}

	/// <summary>
	/// Registers a partition being taken up by the step.
	/// </summary>
	/// <param name="owner">Root of the state.</param>
	/// <param name="executionOptions">Options of the execution in which it happens.</param>
	public void RegisterPartitionStarted(
		GlobalState             owner,
		ExecutionOptions        executionOptions
		)
	{
		// Each start moves one partition from queued to active; with 10 in total and 3 started, 7
		// are queued. The two steps are separate atomic operations, so a poller may briefly see
		// one partition counted in neither.
		Interlocked.Decrement(ref this.partitionsQueued);
		// Nothing stops the queued count going below zero when more partitions start than were
		// registered.
		Interlocked.Increment(ref this.partitionsActive);
	}

	/// <summary>
	/// Registers a partition finished by the step.
	/// </summary>
	/// <param name="owner">Root of the state.</param>
	/// <param name="executionOptions">Options of the execution in which it happens.</param>
	/// <param name="successful">Status indicating whether the partition did not end in an error.</param>
	public void RegisterPartitionEnded(
		GlobalState             owner,
		ExecutionOptions        executionOptions,
		bool                    successful
		)
	{
		// Each end must follow a start, or the active count goes negative; a failed partition
		// counts as failed and never as done.
		Interlocked.Decrement(ref this.partitionsActive);

		if (successful)
		{
			Interlocked.Increment(ref this.partitionsDone);
		}
		else
		{
			Interlocked.Increment(ref this.partitionsFailed);
		}
	}

	/// <summary>
	/// Registers how many rows wait between the readers and their consumer.
	/// </summary>
	/// <param name="owner">Root of the state.</param>
	/// <param name="executionOptions">Options of the execution in which it happens.</param>
	/// <param name="rowsBuffered">Number of rows waiting.</param>
	public void RegisterRowsBuffered(
		GlobalState             owner,
		ExecutionOptions        executionOptions,
		long                    rowsBuffered
		)
	{
		// Sets an absolute level, which replaces whatever the change calls below have added up so
		// far.
		Interlocked.Exchange(ref this.rowsBuffered, rowsBuffered);
	}

	/// <summary>
	/// Registers rows leaving or joining the buffer between the readers and
	/// their consumer.
	/// </summary>
	/// <param name="owner">Root of the state.</param>
	/// <param name="executionOptions">Options of the execution in which it happens.</param>
	/// <param name="delta">Change in number of rows waiting.</param>
	public void RegisterRowsBufferedChange(
		GlobalState             owner,
		ExecutionOptions        executionOptions,
		long                    delta
		)
	{
		// The delta is positive when rows join the buffer and negative when the consumer takes
		// them; nothing keeps the level between zero and RowsBufferedMax.
		Interlocked.Add(ref this.rowsBuffered, delta);
	}

	/// <summary>
	/// Clones these gauges.
	/// </summary>
	public SqlExecutionGauges Clone(
		GlobalState             owner,
		ExecutionOptions        executionOptions
		)
	{
		// Each field is read on its own, so the copy is not one consistent moment: for instance,
		// the partitions counted may not add up to the total while they are being moved.
		return
			new SqlExecutionGauges()
			{
				PartitionsTotal = this.PartitionsTotal,
				PartitionsQueued = this.PartitionsQueued,
				PartitionsActive = this.PartitionsActive,
				PartitionsDone = this.PartitionsDone,
				PartitionsFailed = this.PartitionsFailed,
				ReadersMax = this.ReadersMax,
				RowsBuffered = this.RowsBuffered,
				RowsBufferedMax = this.RowsBufferedMax,
				WorkUnit = this.WorkUnit,
				BytesTotal = this.BytesTotal,
				BytesDone = this.BytesDone
			};
	}

	private long partitionsTotal;
	private long partitionsQueued;
	private long partitionsActive;
	private long partitionsDone;
	private long partitionsFailed;
	private long readersMax;
	private long rowsBuffered;
	private long rowsBufferedMax;
	private int workUnit;
	private long bytesTotal;
	private long bytesDone;
}
