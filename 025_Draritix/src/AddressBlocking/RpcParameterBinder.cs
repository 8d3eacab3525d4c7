/*
 * Binds the table-valued parameters of an RPC call to typed out variables, matching by name or by
 * position, and returns whatever was not bound. Each BindN method copies the incoming parameters
 * into a snapshot list of (original position, name, parameter). It then calls GetParameterValue
 * once per requested name, in request order. Every match is removed from the snapshot, so a
 * parameter is bound at most once, and the leftovers become the remaining collection. A flag
 * passed from one request to the next turns positional matching off once a name match lands at a
 * different position. AssignParameterNames, with SplitParameterDeclarations, overwrites the names
 * the snapshot reads, so it must run before a BindN call for those names to take effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Microsoft.Data.Tools.TdsLib.Payloads.RpcRequest;

namespace AddressBlocking;

/// <summary>
/// Provides typed accessors for RPC table-valued parameters primitive.
/// </summary>
internal static class RpcParameterBinder
{
    /// <summary>
    /// Binds a single parameter: it looks up name0, falls back to position 0, and converts the
    /// result to T0. value0 is default(T0) when nothing matches, and every other parameter is
    /// returned in remainingParameters in its original order.
    /// </summary>
    public static void BindOne<T0>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TableValuedParameters tableValuedParameters,
        string name0,
        out T0 value0,
        out TableValuedParameters remainingParameters)
    {
        // Works on a separate list, so the removals made while binding leave tableValuedParameters
        // itself unchanged.
        var parametersByNameAndIndex =
            GetParametersSnapshot(owner, executionOptions, tableValuedParameters);

        // Positional matching is allowed for the first request; GetParameterValue clears this flag
        // when it binds by name at a different position.
        var orderedOnlyParameters0 = true;
        value0 = GetParameterValue<T0>(owner, executionOptions, parametersByNameAndIndex, name0, 0, ref orderedOnlyParameters0);

        // Built from what is left in the snapshot after the match was removed; for example,
        // parameters @a,@b with name0 "@a" leave just @b.
        remainingParameters = new(parametersByNameAndIndex.Select(p => p.parameter));
    }

    /// <summary>
    /// Binds two parameters in request order. The flag value left by the first lookup is the
    /// starting flag for the second, so an out-of-place name match for value0 stops value1 from
    /// being taken by position.
    /// </summary>
    public static void BindTwo<T0, T1>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TableValuedParameters tableValuedParameters,
        string name0,
        out T0 value0,
        string name1,
        out T1 value1,
        out TableValuedParameters
            remainingParameters)
    {
        var parametersByNameAndIndex =
            GetParametersSnapshot(owner, executionOptions, tableValuedParameters);

        var orderedOnlyParameters0 = true;
        value0 = GetParameterValue<T0>(owner, executionOptions, parametersByNameAndIndex, name0, 0, ref orderedOnlyParameters0);

        // Copying the flag instead of resetting it carries the ordering decision forward. Example:
        // with incoming @b,@a and requests "@a","@b", "@a" is found at position 1 rather than 0,
        // so the flag becomes false and "@b" can then be bound only by its name.
        var orderedOnlyParameters1 = orderedOnlyParameters0;
        value1 = GetParameterValue<T1>(owner, executionOptions, parametersByNameAndIndex, name1, 1, ref orderedOnlyParameters1);

        remainingParameters = new(parametersByNameAndIndex.Select(p => p.parameter));
    }

    /// <summary>
    /// Same scheme with three requests at positions 0, 1 and 2; each lookup sees only the entries
    /// that earlier lookups did not consume.
    /// </summary>
    public static void BindThree<T0, T1, T2>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TableValuedParameters tableValuedParameters,
        string name0,
        out T0 value0,
        string name1,
        out T1 value1,
        string name2,
        out T2 value2,
        out TableValuedParameters
            remainingParameters)
    {
        var parametersByNameAndIndex =
            GetParametersSnapshot(owner, executionOptions, tableValuedParameters);

        var orderedOnlyParameters0 = true;
        value0 = GetParameterValue<T0>(owner, executionOptions, parametersByNameAndIndex, name0, 0, ref orderedOnlyParameters0);

        var orderedOnlyParameters1 = orderedOnlyParameters0;
        value1 = GetParameterValue<T1>(owner, executionOptions, parametersByNameAndIndex, name1, 1, ref orderedOnlyParameters1);

        var orderedOnlyParameters2 = orderedOnlyParameters1;
        value2 = GetParameterValue<T2>(owner, executionOptions, parametersByNameAndIndex, name2, 2, ref orderedOnlyParameters2);

        remainingParameters = new(parametersByNameAndIndex.Select(p => p.parameter));
    }

    /// <summary>
    /// Same as BindThree with a fourth request at position 3. Positions are compared against each
    /// parameter's place in the original collection, not its place in the shrinking snapshot.
    /// </summary>
    public static void BindFour<T0, T1, T2, T3>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TableValuedParameters tableValuedParameters,
        string name0,
        out T0 value0,
        string name1,
        out T1 value1,
        string name2,
        out T2 value2,
        string name3,
        out T3 value3,
        out TableValuedParameters
            remainingParameters)
    {
        var parametersByNameAndIndex =
            GetParametersSnapshot(owner, executionOptions, tableValuedParameters);

        var orderedOnlyParameters0 = true;
        value0 = GetParameterValue<T0>(owner, executionOptions, parametersByNameAndIndex, name0, 0, ref orderedOnlyParameters0);

        var orderedOnlyParameters1 = orderedOnlyParameters0;
        value1 = GetParameterValue<T1>(owner, executionOptions, parametersByNameAndIndex, name1, 1, ref orderedOnlyParameters1);

        var orderedOnlyParameters2 = orderedOnlyParameters1;
        value2 = GetParameterValue<T2>(owner, executionOptions, parametersByNameAndIndex, name2, 2, ref orderedOnlyParameters2);

        var orderedOnlyParameters3 = orderedOnlyParameters2;
        value3 = GetParameterValue<T3>(owner, executionOptions, parametersByNameAndIndex, name3, 3, ref orderedOnlyParameters3);

        remainingParameters = new(parametersByNameAndIndex.Select(p => p.parameter));
    }

    /// <summary>
    /// Five-request variant. While the flag stays true and the requested names are non-empty,
    /// unnamed parameters are matched purely by position: with five unnamed incoming values,
    /// request k takes the value that arrived k-th.
    /// </summary>
    public static void BindFive<T0, T1, T2, T3, T4>(GlobalState owner, ExecutionOptions executionOptions, TableValuedParameters tableValuedParameters, string name0, out T0 value0, string name1, out T1 value1, string name2, out T2 value2, string name3, out T3 value3, string name4, out T4 value4, out TableValuedParameters remainingParameters)
    {
        var parametersByNameAndIndex =
            GetParametersSnapshot(owner, executionOptions, tableValuedParameters);

        var orderedOnlyParameters0 = true;
        value0 = GetParameterValue<T0>(owner, executionOptions, parametersByNameAndIndex, name0, 0, ref orderedOnlyParameters0);

        var orderedOnlyParameters1 = orderedOnlyParameters0;
        value1 = GetParameterValue<T1>(owner, executionOptions, parametersByNameAndIndex, name1, 1, ref orderedOnlyParameters1);

        var orderedOnlyParameters2 = orderedOnlyParameters1;
        value2 = GetParameterValue<T2>(owner, executionOptions, parametersByNameAndIndex, name2, 2, ref orderedOnlyParameters2);

        var orderedOnlyParameters3 = orderedOnlyParameters2;
        value3 = GetParameterValue<T3>(owner, executionOptions, parametersByNameAndIndex, name3, 3, ref orderedOnlyParameters3);

        var orderedOnlyParameters4 = orderedOnlyParameters3;
        value4 = GetParameterValue<T4>(owner, executionOptions, parametersByNameAndIndex, name4, 4, ref orderedOnlyParameters4);

        remainingParameters = new(parametersByNameAndIndex.Select(p => p.parameter));
    }

    /// <summary>
    /// Six-request variant. With six requests but only four unnamed parameters, value4 and value5
    /// get their types' defaults and remainingParameters is empty.
    /// </summary>
    public static void BindSix<T0, T1, T2, T3, T4, T5>(GlobalState owner, ExecutionOptions executionOptions, TableValuedParameters tableValuedParameters, string name0, out T0 value0, string name1, out T1 value1, string name2, out T2 value2, string name3, out T3 value3, string name4, out T4 value4, string name5, out T5 value5, out TableValuedParameters remainingParameters)
    {
        var parametersByNameAndIndex =
            GetParametersSnapshot(owner, executionOptions, tableValuedParameters);

        var orderedOnlyParameters0 = true;
        value0 = GetParameterValue<T0>(owner, executionOptions, parametersByNameAndIndex, name0, 0, ref orderedOnlyParameters0);

        var orderedOnlyParameters1 = orderedOnlyParameters0;
        value1 = GetParameterValue<T1>(owner, executionOptions, parametersByNameAndIndex, name1, 1, ref orderedOnlyParameters1);

        var orderedOnlyParameters2 = orderedOnlyParameters1;
        value2 = GetParameterValue<T2>(owner, executionOptions, parametersByNameAndIndex, name2, 2, ref orderedOnlyParameters2);

        var orderedOnlyParameters3 = orderedOnlyParameters2;
        value3 = GetParameterValue<T3>(owner, executionOptions, parametersByNameAndIndex, name3, 3, ref orderedOnlyParameters3);

        var orderedOnlyParameters4 = orderedOnlyParameters3;
        value4 = GetParameterValue<T4>(owner, executionOptions, parametersByNameAndIndex, name4, 4, ref orderedOnlyParameters4);

        var orderedOnlyParameters5 = orderedOnlyParameters4;
        value5 = GetParameterValue<T5>(owner, executionOptions, parametersByNameAndIndex, name5, 5, ref orderedOnlyParameters5);

        remainingParameters = new(parametersByNameAndIndex.Select(p => p.parameter));
    }

    /// <summary>
    /// Seven-request variant. Only a name match changes the flag; a positional match or a miss
    /// passes it on unchanged to the next request.
    /// </summary>
    public static void BindSeven<T0, T1, T2, T3, T4, T5, T6>(GlobalState owner, ExecutionOptions executionOptions, TableValuedParameters tableValuedParameters, string name0, out T0 value0, string name1, out T1 value1, string name2, out T2 value2, string name3, out T3 value3, string name4, out T4 value4, string name5, out T5 value5, string name6, out T6 value6, out TableValuedParameters remainingParameters)
    {
        var parametersByNameAndIndex =
            GetParametersSnapshot(owner, executionOptions, tableValuedParameters);

        var orderedOnlyParameters0 = true;
        value0 = GetParameterValue<T0>(owner, executionOptions, parametersByNameAndIndex, name0, 0, ref orderedOnlyParameters0);

        var orderedOnlyParameters1 = orderedOnlyParameters0;
        value1 = GetParameterValue<T1>(owner, executionOptions, parametersByNameAndIndex, name1, 1, ref orderedOnlyParameters1);

        var orderedOnlyParameters2 = orderedOnlyParameters1;
        value2 = GetParameterValue<T2>(owner, executionOptions, parametersByNameAndIndex, name2, 2, ref orderedOnlyParameters2);

        var orderedOnlyParameters3 = orderedOnlyParameters2;
        value3 = GetParameterValue<T3>(owner, executionOptions, parametersByNameAndIndex, name3, 3, ref orderedOnlyParameters3);

        var orderedOnlyParameters4 = orderedOnlyParameters3;
        value4 = GetParameterValue<T4>(owner, executionOptions, parametersByNameAndIndex, name4, 4, ref orderedOnlyParameters4);

        var orderedOnlyParameters5 = orderedOnlyParameters4;
        value5 = GetParameterValue<T5>(owner, executionOptions, parametersByNameAndIndex, name5, 5, ref orderedOnlyParameters5);

        var orderedOnlyParameters6 = orderedOnlyParameters5;
        value6 = GetParameterValue<T6>(owner, executionOptions, parametersByNameAndIndex, name6, 6, ref orderedOnlyParameters6);

        remainingParameters = new(parametersByNameAndIndex.Select(p => p.parameter));
    }

    /// <summary>
    /// Eight-request variant. Because each lookup removes its match, a second request for an
    /// already bound name finds no name match and can only take an entry by position or get the
    /// default.
    /// </summary>
    public static void BindEight<T0, T1, T2, T3, T4, T5, T6, T7>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TableValuedParameters tableValuedParameters,
        string name0,
        out T0 value0,
        string name1,
        out T1 value1,
        string name2,
        out T2 value2,
        string name3,
        out T3 value3,
        string name4,
        out T4 value4,
        string name5,
        out T5 value5,
        string name6,
        out T6 value6,
        string name7,
        out T7 value7,
        out TableValuedParameters remainingParameters)
    {
        var parametersByNameAndIndex =
            GetParametersSnapshot(owner, executionOptions, tableValuedParameters);

        var orderedOnlyParameters0 = true;
        value0 = GetParameterValue<T0>(owner, executionOptions, parametersByNameAndIndex, name0, 0, ref orderedOnlyParameters0);

        var orderedOnlyParameters1 = orderedOnlyParameters0;
        value1 = GetParameterValue<T1>(owner, executionOptions, parametersByNameAndIndex, name1, 1, ref orderedOnlyParameters1);

        var orderedOnlyParameters2 = orderedOnlyParameters1;
        value2 = GetParameterValue<T2>(owner, executionOptions, parametersByNameAndIndex, name2, 2, ref orderedOnlyParameters2);

        var orderedOnlyParameters3 = orderedOnlyParameters2;
        value3 = GetParameterValue<T3>(owner, executionOptions, parametersByNameAndIndex, name3, 3, ref orderedOnlyParameters3);

        var orderedOnlyParameters4 = orderedOnlyParameters3;
        value4 = GetParameterValue<T4>(owner, executionOptions, parametersByNameAndIndex, name4, 4, ref orderedOnlyParameters4);

        var orderedOnlyParameters5 = orderedOnlyParameters4;
        value5 = GetParameterValue<T5>(owner, executionOptions, parametersByNameAndIndex, name5, 5, ref orderedOnlyParameters5);

        var orderedOnlyParameters6 = orderedOnlyParameters5;
        value6 = GetParameterValue<T6>(owner, executionOptions, parametersByNameAndIndex, name6, 6, ref orderedOnlyParameters6);

        var orderedOnlyParameters7 = orderedOnlyParameters6;
        value7 = GetParameterValue<T7>(owner, executionOptions, parametersByNameAndIndex, name7, 7, ref orderedOnlyParameters7);

        remainingParameters = new(parametersByNameAndIndex.Select(p => p.parameter));
    }

    public static void BindNine<T0, T1, T2, T3, T4, T5, T6, T7, T8>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TableValuedParameters tableValuedParameters,
        string name0,
        out T0 value0,
        string name1,
        out T1 value1,
        string name2,
        out T2 value2,
        string name3,
        out T3 value3,
        string name4,
        out T4 value4,
        string name5,
        out T5 value5,
        string name6,
        out T6 value6,
        string name7,
        out T7 value7,
        string name8,
        out T8 value8,
        out TableValuedParameters remainingParameters)
    {
        var parametersByNameAndIndex =
            GetParametersSnapshot(owner, executionOptions, tableValuedParameters);

        var orderedOnlyParameters0 = true;
        value0 = GetParameterValue<T0>(owner, executionOptions, parametersByNameAndIndex, name0, 0, ref orderedOnlyParameters0);

        var orderedOnlyParameters1 = orderedOnlyParameters0;
        value1 = GetParameterValue<T1>(owner, executionOptions, parametersByNameAndIndex, name1, 1, ref orderedOnlyParameters1);

        var orderedOnlyParameters2 = orderedOnlyParameters1;
        value2 = GetParameterValue<T2>(owner, executionOptions, parametersByNameAndIndex, name2, 2, ref orderedOnlyParameters2);

        var orderedOnlyParameters3 = orderedOnlyParameters2;
        value3 = GetParameterValue<T3>(owner, executionOptions, parametersByNameAndIndex, name3, 3, ref orderedOnlyParameters3);

        var orderedOnlyParameters4 = orderedOnlyParameters3;
        value4 = GetParameterValue<T4>(owner, executionOptions, parametersByNameAndIndex, name4, 4, ref orderedOnlyParameters4);

        var orderedOnlyParameters5 = orderedOnlyParameters4;
        value5 = GetParameterValue<T5>(owner, executionOptions, parametersByNameAndIndex, name5, 5, ref orderedOnlyParameters5);

        var orderedOnlyParameters6 = orderedOnlyParameters5;
        value6 = GetParameterValue<T6>(owner, executionOptions, parametersByNameAndIndex, name6, 6, ref orderedOnlyParameters6);

        var orderedOnlyParameters7 = orderedOnlyParameters6;
        value7 = GetParameterValue<T7>(owner, executionOptions, parametersByNameAndIndex, name7, 7, ref orderedOnlyParameters7);

        var orderedOnlyParameters8 = orderedOnlyParameters7;
        value8 = GetParameterValue<T8>(owner, executionOptions, parametersByNameAndIndex, name8, 8, ref orderedOnlyParameters8);

        remainingParameters = new(parametersByNameAndIndex.Select(p => p.parameter));
    }

    /// <summary>
    /// Ten-request variant. remainingParameters has the same type as the input, so it can be passed
    /// to another BindN call, where positions restart at 0 over the leftovers.
    /// </summary>
    public static void BindTen<T0, T1, T2, T3, T4, T5, T6, T7, T8, T9>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TableValuedParameters tableValuedParameters,
        string name0,
        out T0 value0,
        string name1,
        out T1 value1,
        string name2,
        out T2 value2,
        string name3,
        out T3 value3,
        string name4,
        out T4 value4,
        string name5,
        out T5 value5,
        string name6,
        out T6 value6,
        string name7,
        out T7 value7,
        string name8,
        out T8 value8,
        string name9,
        out T9 value9,
        out TableValuedParameters remainingParameters)
    {
        var parametersByNameAndIndex =
            GetParametersSnapshot(owner, executionOptions, tableValuedParameters);

        var orderedOnlyParameters0 = true;
        value0 = GetParameterValue<T0>(owner, executionOptions, parametersByNameAndIndex, name0, 0, ref orderedOnlyParameters0);

        var orderedOnlyParameters1 = orderedOnlyParameters0;
        value1 = GetParameterValue<T1>(owner, executionOptions, parametersByNameAndIndex, name1, 1, ref orderedOnlyParameters1);

        var orderedOnlyParameters2 = orderedOnlyParameters1;
        value2 = GetParameterValue<T2>(owner, executionOptions, parametersByNameAndIndex, name2, 2, ref orderedOnlyParameters2);

        var orderedOnlyParameters3 = orderedOnlyParameters2;
        value3 = GetParameterValue<T3>(owner, executionOptions, parametersByNameAndIndex, name3, 3, ref orderedOnlyParameters3);

        var orderedOnlyParameters4 = orderedOnlyParameters3;
        value4 = GetParameterValue<T4>(owner, executionOptions, parametersByNameAndIndex, name4, 4, ref orderedOnlyParameters4);

        var orderedOnlyParameters5 = orderedOnlyParameters4;
        value5 = GetParameterValue<T5>(owner, executionOptions, parametersByNameAndIndex, name5, 5, ref orderedOnlyParameters5);

        var orderedOnlyParameters6 = orderedOnlyParameters5;
        value6 = GetParameterValue<T6>(owner, executionOptions, parametersByNameAndIndex, name6, 6, ref orderedOnlyParameters6);

        var orderedOnlyParameters7 = orderedOnlyParameters6;
        value7 = GetParameterValue<T7>(owner, executionOptions, parametersByNameAndIndex, name7, 7, ref orderedOnlyParameters7);

        var orderedOnlyParameters8 = orderedOnlyParameters7;
        value8 = GetParameterValue<T8>(owner, executionOptions, parametersByNameAndIndex, name8, 8, ref orderedOnlyParameters8);

        var orderedOnlyParameters9 = orderedOnlyParameters8;
        value9 = GetParameterValue<T9>(owner, executionOptions, parametersByNameAndIndex, name9, 9, ref orderedOnlyParameters9);

        remainingParameters = new(parametersByNameAndIndex.Select(p => p.parameter));
    }

    /// <summary>
    /// Widens a byte value to short before conversion, so a byte 200 becomes short 200; every other
    /// value, including null, passes through unchanged.
    /// </summary>
    private static object converterScalar(object u)
    {
        if (u is byte s)
        {
            return (short) s;
        }

        return u;
    }

    /// <summary>
    /// Finds one requested parameter in the snapshot, removes it and returns it typed. Returns
    /// default(T) when neither the name nor the position selects an entry.
    /// </summary>
    private static T? GetParameterValue<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        List<(int index, string name, TableValuedParameter parameter)> parametersByNameAndIndex,
        string name,
        int index,
        ref bool orderedOnlyParameters
    )
    {
        // Entries are checked in list order, and for each entry the name test runs before the
        // position test. An entry at the requested position is taken when it has no name, or when
        // no entry in the list carries the matching name.
        for (var i = 0; i < parametersByNameAndIndex.Count; i++)
        {
            var p = parametersByNameAndIndex[i];

            // A name match wins regardless of position and is accepted even when positional
            // matching has been turned off.
            if (string.Equals(p.name, name, StringComparison.OrdinalIgnoreCase))
            {
                // Records whether this name sat where its position would have put it; false
                // disables positional fallback for every later request in the same BindN call.
                orderedOnlyParameters = p.index == index;
                // Removing at the loop index is sound here because the method returns right after.
                parametersByNameAndIndex.RemoveAt(i);

                // Asking for TableValuedParameter returns the parameter object itself; any other T
                // converts its Value, after byte widening, through DataUtility.ConvertTo with the
                // same owner and options.
                return
                    typeof(T) ==
                    typeof(TableValuedParameter)
                        ? (T) (object) p.parameter
                        : DataUtility.ConvertTo<T>(owner, executionOptions, converterScalar(p.parameter.Value));
            }

            // Example of the fallback taking a named entry: incoming @x,@y with request "@z" at
            // position 1 binds @y. The Exists scan effectively concerns entries past i, since
            // earlier entries and this one already failed the name test.
            if (orderedOnlyParameters && p.index == index
                && (string.IsNullOrEmpty(p.name) || !parametersByNameAndIndex.Exists(q => string.Equals(q.name, name, StringComparison.OrdinalIgnoreCase))))
            {
                parametersByNameAndIndex.RemoveAt(i);

                return
                    typeof(T) ==
                    typeof(TableValuedParameter)
                        ? (T) (object) p.parameter
                        : DataUtility.ConvertTo<T>(owner, executionOptions, converterScalar(p.parameter.Value));
            }
        }

        // A miss removes nothing, so any unmatched entry stays available to later requests and to
        // remainingParameters.
        return default;
    }

    /// <summary>
    /// Pairs each parameter with its zero-based enumeration position and its current
    /// ParameterMetadata as the name; GetParameterValue compares the requested index against the
    /// position recorded here.
    /// </summary>
    private static List<(int index, string name, TableValuedParameter parameter)> GetParametersSnapshot(
        GlobalState globalState,
        ExecutionOptions executionOptions,
        TableValuedParameters tableValuedParameters)
    {
        var snapshot =
            new List<(int index, string, TableValuedParameter)>(tableValuedParameters.Count);

        int i = 0;

        foreach (var parameter in tableValuedParameters)
        {
            // The name is read once at this point, so later changes to ParameterMetadata do not
            // affect a binding already in progress.
            var parameterName =
                parameter.ParameterMetadata;

            snapshot.Add((i, parameterName, parameter));
            i++;
        }

        return snapshot;
    }

    public static void AssignParameterNames(GlobalState owner, ExecutionOptions executionOptions, string? parametersDeclareList, TableValuedParameters parameters)
    {
        // If a non-blank list of declared parameters is sent via 'Execute', definition is used instead of RPC names.
        if (!string.IsNullOrEmpty(parametersDeclareList))
        {
            var extractedParameterNames =
                SplitParameterDeclarations(parametersDeclareList);

            // A count mismatch throws before any name is written, so parameters are never left
            // partly renamed. A list of only spaces passes the empty check but yields no names, so
            // it throws unless there are no parameters.
            if (extractedParameterNames.Length != ((List<TableValuedParameter>) parameters).Count)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenusr008", $"The number {extractedParameterNames.Length:N0} of parameters in @params differs from the number {((List<TableValuedParameter>)parameters).Count:N0} in the assignments.");
            }
            else
            {
                var parameterIndex =
                    0;

                // Names are applied strictly by position, and declared names are not checked
                // against the existing ones.
                foreach (var parameter in (List<TableValuedParameter>) parameters)
                {
                    var extractedParameterName =
                        extractedParameterNames[parameterIndex];

                    parameter.ParameterMetadata = extractedParameterName;
                    parameterIndex++;
                }
            }
        }
    }

    public static string[] SplitParameterDeclarations(string parametersDeclareList)
    {
        var parameterNames = new List<string>();

        if (string.IsNullOrEmpty(parametersDeclareList))
        {
            return Array.Empty<string>();
        }

        // depth counts open parentheses so that commas inside type arguments do not split;
        // tokenStart marks where the current piece began.
        int depth = 0;
        int tokenStart = 0;

        for (int charIndex = 0; charIndex <= parametersDeclareList.Length; charIndex++)
        {
            var character =
                charIndex < parametersDeclareList.Length
                    ? parametersDeclareList[charIndex]
                    : ',';  // Force a final flush for the trailing token.

            if (character == '(')
            {
                // If a '(' is never closed, depth is still above zero when the synthetic final
                // comma arrives, so the last piece produces no name.
                depth++;
            }
            else if (character == ')')
            {
                // A stray ')' is clamped so depth never goes negative; otherwise one extra ')'
                // would stop every later comma from splitting.
                depth = Math.Max(0, depth - 1);
            }
            else if (character == ',' && depth == 0)
            {
                // Trim removes the space that usually follows a comma, so the name scan below does
                // not stop at index 0 on a piece like " @b int".
                var token =
                    parametersDeclareList.Substring(tokenStart, charIndex - tokenStart).Trim();

                // Name runs until the first whitespace separating it from the type.
                int nameEnd =
                    0;

                while (nameEnd < token.Length && !char.IsWhiteSpace(token[nameEnd]))
                {
                    nameEnd++;
                }

                // Empty pieces, such as those from "@a int,,@b int" or a trailing comma,
                // contribute no name, so the result can be shorter than the number of commas plus
                // one.
                if (nameEnd > 0)
                {
                    parameterNames.Add(token.Substring(0, nameEnd));
                }

                // The next piece starts just after this comma.
                tokenStart =
                    charIndex + 1;
            }
        }

        return parameterNames.ToArray();
    }


}
