using System;
using System.Collections.Generic;
using System.IO;

namespace SilentOrbit.ProtocolBuffers
{
	/// <summary>
	/// A pool of memory streams, used while serializing nested messages.
	/// </summary>
	public interface MemoryStreamStack
	{
		MemoryStream Pop();

		void Push(MemoryStream stream);
	}

	/// <summary>
	/// Stack containing reusable memory streams.
	/// Useful to archieve 0 heap allocation during normal use.
	/// </summary>
	/// <remarks>
	/// Implementation must be thread safe since it's used in static context for encoding and decoding.
	/// </remarks>
	public class ThreadSafeStack : MemoryStreamStack, IDisposable
	{
		/// <summary>
		/// Every access locks this private stack, so Pop and Push may be called from several
		/// threads.
		/// </summary>
		readonly Stack<MemoryStream> stack = new Stack<MemoryStream>();

		public MemoryStream Pop()
		{
			lock (stack) {
				// An empty pool hands out a new stream instead of blocking or failing.
				if (stack.Count == 0) {
					return new MemoryStream();
				}
				return stack.Pop();
			}
		}

		public void Push(MemoryStream stream)
		{
			lock (stack) {
				// Streams are stored as given. Position and contents are not reset, so the caller
				// must reset them.
				stack.Push(stream);
			}
		}

		public void Dispose()
		{
			lock (stack) {
				stack.Clear();
			}
		}
	}

	/// <summary>
	/// Default thread unsafe stack.
	/// This is best for when you have a known number of threads to avoid locking overhead.
	/// </summary>
	public class ThreadUnsafeStack : MemoryStreamStack, IDisposable
	{
		readonly Stack<MemoryStream> stack = new Stack<MemoryStream>();

		public MemoryStream Pop()
		{
			// Same pooling as ThreadSafeStack without locking. Only one thread may use an instance
			// at a time.
			return stack.Count == 0
				? new MemoryStream()
				: stack.Pop();
		}

		public void Push(MemoryStream stream)
		{
			stack.Push(stream);
		}

		public void Dispose()
		{
			stack.Clear();
		}
	}

	/// <summary>
	/// No stack at all. Always allocate new MemoryStreams
	/// </summary>
	public class AllocationStack : MemoryStreamStack, IDisposable
	{
		public MemoryStream Pop()
		{
			return new MemoryStream();
		}

		/// <summary>
		/// Pushed streams are dropped, so every Pop allocates.
		/// </summary>
		public void Push(MemoryStream stream)
		{
		}

		public void Dispose()
		{
		}
	}
}
