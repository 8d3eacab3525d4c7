using System;
using System.Collections.Generic;

namespace Draritix.Basics;

/// <summary>
/// Detection when compiled for .NET Core or .NET FRAMEWORK.
/// </summary>
public sealed class NetCompilation
{
    static String s_compilerOptionsUsed;

    /// <summary>
    /// Returns detected compiler options.
    /// </summary>
    public static String CompilerOptions
    {
        get
        {
            if (NetCompilation.s_compilerOptionsUsed == null)
            {
                lock (NetCompilation.Lock)
                {
                    if (NetCompilation.s_compilerOptionsUsed == null)
                    {
                        List<String> compilerOptionsCollection = new List<String>(2);
#if NETFRAMEWORK
                        compilerOptionsCollection.Add(".NET Framework");
#endif
#if NET10_0_OR_GREATER
                        compilerOptionsCollection.Add(".NET 10.0");
#endif
#if NETCOREAPP3_1_OR_GREATER
            compilerOptionsCollection.Add(".NET Core App");
#endif
                        compilerOptionsCollection.Sort();
                        NetCompilation.s_compilerOptionsUsed = StringifyFormat.JoinNull(", ", compilerOptionsCollection);
                    }
                }
            }

            return NetCompilation.s_compilerOptionsUsed;
        }
    }

    /// <summary>
    /// Beschrijft een netcompilatie.
    /// </summary>
    public NetCompilation()
    {
    }

    private static readonly object Lock = new object();
}
