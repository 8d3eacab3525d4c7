/*
 * Keeps a Microsoft.Extensions.ObjectPool pool of ByteBuffers that all share one byte-array
 * length, and counts gets, creations and returns with Interlocked. Get clears each buffer's
 * _returnedToPool flag. The nested policy's Return sets that flag, refuses a buffer that is
 * already flagged, and clears and keeps only buffers that report CanReuse.
 */
using System.Collections.Concurrent;
using System.Threading;

using Draritix.Basics;

using Microsoft.Extensions.ObjectPool;

namespace Microsoft.Data.Tools.TdsLib.Buffer;

/// <summary>
/// Pool of ByteBuffers with same sizes.
/// </summary>
public class ByteBufferPool
{
	/// <summary>
	/// DefaultObjectPoolProvider keeps at most maxPoolSize idle buffers, and returns beyond that
	/// are dropped.
	/// </summary>
	readonly ObjectPool<ByteBuffer> _pool;

	readonly int _byteArrayLength;
	/// <summary>
	/// These counters are written with Interlocked.Increment, but the properties read them without
	/// it.
	/// </summary>
	long _numberOfGets;
	long _numberOfNews;
	long _numberOfReturns;

	public ByteBufferPool(
		GlobalState      owner,
		ExecutionOptions executionOptions,
		int              byteArrayLength,
		int              maxPoolSize
	)
	{
		_byteArrayLength = byteArrayLength;

		var provider = new DefaultObjectPoolProvider
		{
			MaximumRetained = maxPoolSize
		};

		// Passing this lets the policy bump _numberOfNews and read the shared length.
		_pool = provider.Create(new BBPolicy(this));
	}

	private class BBPolicy : PooledObjectPolicy<ByteBuffer>
	{
		private readonly ByteBufferPool _owner;

		public BBPolicy(ByteBufferPool owner)
		{
			_owner = owner;
		}

		public override ByteBuffer Create()
		{
			Interlocked.Increment(ref _owner._numberOfNews);

			return new(_owner.ByteArrayLength, true);
		}

		public override bool Return(ByteBuffer obj)
		{
			// A second Return of the same buffer before another Get is rejected, so one buffer
			// cannot sit in the pool twice.
			if (obj._returnedToPool)
			{
				return false;
			}

			obj._returnedToPool = true;

			// A buffer that cannot be reused is flagged but discarded rather than cleared.
			if (obj.CanReuse)
			{
				obj.Clear();
				return true;
			}

			return false;
		}
	}

	int ByteArrayLength =>
		_byteArrayLength;

	public long NumberOfGets =>
		_numberOfGets;

	public long NumberOfNews =>
		_numberOfNews;

	public long NumberOfReturns =>
		_numberOfReturns;

	public ByteBuffer Get(
		GlobalState      owner,
		ExecutionOptions executionOptions
	)
	{
		ByteBuffer result = _pool.Get();

		// Resetting the flag is what lets this buffer's next Return be accepted by the policy.
		result._returnedToPool = false;

		Interlocked.Increment(ref _numberOfGets);

		return result;
	}

	public void Return(
		GlobalState      owner,
		ExecutionOptions executionOptions,
		ByteBuffer       obj
	)
	{
		_pool.Return(obj);

		// This counts even when the policy rejected the buffer.
		Interlocked.Increment(ref _numberOfReturns);
	}
}
