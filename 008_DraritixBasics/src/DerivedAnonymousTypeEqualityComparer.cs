/*
 * Wraps caller-supplied equality and hash delegates in a comparer whose element type is inferred
 * from a sequence.
 */
using System;
using System.Collections.Generic;

namespace Draritix.Basics
{
	public static class DerivedAnonymousTypeEqualityComparer
	{
		/// <summary>
		/// Only the example's static type is used, so T can be inferred even when it is anonymous.
		/// </summary>
		public static IEqualityComparer<T> Create<T>(IEnumerable<T> example, Func<T, T, bool> equalsFunc, Func<T, int> hashCodeFunc)
		{
			return new TypedAnonymousTypeComparer<T>(equalsFunc, hashCodeFunc);
		}
	}
}
