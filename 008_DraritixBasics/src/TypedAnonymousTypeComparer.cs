using System;
using System.Collections.Generic;

namespace Draritix.Basics;

#pragma warning disable CS1591
/// <summary>
/// Equality comparer which uses the provided functions for equality and hash codes.
/// </summary>
public sealed class TypedAnonymousTypeComparer<T> : IEqualityComparer<T>
{
    /// <summary>
    /// Both delegates are called without null checks; passing null gives a NullReferenceException
    /// on first use. A custom hash must agree with the equality function: equal values need equal
    /// hash codes.
    /// </summary>
    private Func<T, T, bool> equalsFunc;
    private Func<T, int> hashCodeFunc;

    public TypedAnonymousTypeComparer(Func<T, T, bool> equalsFunc, Func<T, int> hashCodeFunc)
    {
        this.equalsFunc = equalsFunc;
        this.hashCodeFunc = hashCodeFunc;
    }

    public bool Equals(T x, T y)
    {
        return equalsFunc(x, y);
    }

    public int GetHashCode(T obj)
    {
        return hashCodeFunc(obj);
    }
}
#pragma warning restore CS1591
