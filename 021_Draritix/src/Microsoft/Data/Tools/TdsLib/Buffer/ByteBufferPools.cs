/*
 * Hands out ByteBuffers from one ByteBufferPool per requested length, up to 200 bytes, creating
 * each pool lazily in a ConcurrentDictionary that all pools share. Longer requests get a fresh
 * unpooled buffer. Return sends a buffer to the pool keyed by its Length and ignores buffers that
 * are oversize or not reusable. GetLog prints each pool's counters.
 */
using System.Collections.Concurrent;
using System.Text;
using System.Threading;

using Draritix.Basics;

using Microsoft.Extensions.ObjectPool;

namespace Microsoft.Data.Tools.TdsLib.Buffer;

/// <summary>
/// Sometimes new ByteBuffers are needed at a high rate.
/// Getting them from the bufferpool is much faster and scales better
/// because the allocations scale better.
/// </summary>
public class ByteBufferPools
{
	/// <summary>
	/// Above this length, Get and Return both bypass pooling.
	/// </summary>
	const int MAXIMUM_BYTE_ARRAY_LENGTH = 200;
	readonly int _maxPoolSize;
	long _numberOfGets;
	long _numberOfReturns;

	readonly ConcurrentDictionary<int, ByteBufferPool> _pools = new();
	/// <summary>
	/// This is the same null that Get passes to CreateWithPooling for oversize buffers.
	/// </summary>
	public const ByteBufferPools NoPooling = null;

	public ByteBufferPools(int maxPoolSize)
	{
		_maxPoolSize = maxPoolSize;
	}

	int MaxPoolSize =>
		_maxPoolSize;

	public long NumberOfGets =>
		_numberOfGets;

	public long NumberOfReturns =>
		_numberOfReturns;

	public ByteBuffer Get(
		GlobalState      owner,
		ExecutionOptions executionOptions,
		int              length
	)
	{
		if (length > MAXIMUM_BYTE_ARRAY_LENGTH)
		{
			// For example, length 201 gets a new buffer here and is not counted in _numberOfGets.
			return ByteBuffer.CreateWithPooling(owner, executionOptions, (ByteBufferPools)null, length);
		}

		Interlocked.Increment(ref _numberOfGets);

		// The factory uses length, which equals the key i. GetOrAdd may run the factory more than
		// once under contention, but only one pool per length is stored.
		return
			_pools.GetOrAdd(
					length,
					(i) => new ByteBufferPool(owner, executionOptions, length, MaxPoolSize)
				)
			   .Get(owner, executionOptions);
	}

	public void Return(
		GlobalState      owner,
		ExecutionOptions executionOptions,
		ByteBuffer       obj
	)
	{
		if (!obj.CanReuse || obj.Length > MAXIMUM_BYTE_ARRAY_LENGTH)
		{
			return;
		}

		// This counts before the lookup, so a buffer whose length has no pool is counted but
		// dropped.
		Interlocked.Increment(ref _numberOfReturns);

		ByteBufferPool pool;

		if (_pools.TryGetValue(obj.Length, out pool))
		{
			pool.Return(owner, executionOptions, obj);
		}
	}

	public string GetLog(
		GlobalState      owner,
		ExecutionOptions executionOptions
	)
	{
		// The initial capacity assumes about 63 characters per pool line.
		StringBuilder result = new(63 * _pools.Count);

		foreach (var kvp in _pools)
		{
			result.Append(kvp.Key.ToString("N0"));
			result.Append(": ");
			result.Append(kvp.Value.NumberOfGets.ToString("N0"));
			result.Append(" gets, ");
			result.Append(kvp.Value.NumberOfReturns.ToString("N0"));
			result.Append(" returns, ");
			result.Append(kvp.Value.NumberOfNews.ToString("N0"));
			result.Append(" created.");

			// " <" flags lengths where more buffers were created than returned.
			if (kvp.Value.NumberOfNews > kvp.Value.NumberOfReturns)
			{
				result.Append(" <");
			}

			result.AppendLine();
		}

		return result.ToString();
	}
}
