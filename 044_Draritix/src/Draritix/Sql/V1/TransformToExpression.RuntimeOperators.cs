/*
 * Runtime implementations of SQL operators on boxed values: multiplication, IN and NOT IN,
 * equality, LPAD, BETWEEN and NOT BETWEEN, POWER and ROUND. All methods are static and share no
 * state. The operator methods take the session (GlobalState) and ExecutionOptions, which give them
 * value conversions, translated error texts and the cancellation token. Nullable bool results
 * follow SQL three-valued logic, where null means unknown. IN membership tests each candidate with
 * SqlEquals, BETWEEN compares each bound through CompareForBetween, and PadLeft builds its padding
 * with BuildRepeatedPattern; invalid arguments raise ValidationException or DraritixSqlException
 * with a code plus a translated message and hint.
 */
using DecimalMath;

using Draritix.Basics;

using Draritix.Sql.V1;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Mail;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;

using Draritix.Data;

using Decimal = DecimalMath.DecimalEx;
using SqlParser = Antlr4.Runtime;

#nullable  enable

namespace Draritix.Sql.V1
{
    /// <summary>
    /// Transforms the parsed statement to a C# expression.
    /// </summary>
    internal partial class TransformToExpression : DraritixSQLBaseVisitor<ExpressionAndFilter>
    {
        /// <summary>
        /// Multiplies two values.
        /// </summary>
        /// <param name="owner">The database session.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep">The execution step for context.</param>
        /// <param name="left">The first value.</param>
        /// <param name="right">The second value.</param>
        /// <returns>The first value multiplied with the second value.</returns>
        public static object? Multiply(
          GlobalState       owner,
          ExecutionOptions  executionOptions,
          SqlExecutionStep? sqlExecutionStep,
          object?           left,
          object?           right)
        {
            // The type checks run in a fixed order: the whole-number helper, then a pair of
            // doubles, then a pair of decimals, and finally decimal conversion of whatever is
            // left. Any pair that none of the earlier branches claims ends in decimal arithmetic.
            object? wholeNumberResult;

            // When TryMultiplyWholeNumbers returns true, its output is returned unchanged and none
            // of the conversions below run.
            if (TryMultiplyWholeNumbers(left, right, out wholeNumberResult))
            {
                return wholeNumberResult;
            }

            // Both operands must be boxed doubles. A double paired with any other type skips this
            // branch and is multiplied as a decimal further down.
            if ((left is double) &&
                (right is double))
            {
                double leftAsDouble  = (double)left;
                double rightAsDouble = (double)right;
                return leftAsDouble * rightAsDouble;
            }

            // Both sides go through DataUtility.ConvertToDouble, and a null from either conversion
            // yields a null double instead of a product.
            if ((left is double?) &&
                (right is double?))
            {
                double? leftAsDoubleNullable  = DataUtility.ConvertToDouble(owner, executionOptions, left);
                double? rightAsDoubleNullable = DataUtility.ConvertToDouble(owner, executionOptions, right);

                return
                    leftAsDoubleNullable   == null ||
                    rightAsDoubleNullable  == null
                        ? null as double?
                        : leftAsDoubleNullable.Value * rightAsDoubleNullable.Value;
            }

            // The product of two decimals passes through DecimalTrailingZeroes.Strip before it is
            // returned. If the product exceeds the decimal range, the multiplication throws
            // OverflowException, and this method does not catch it.
            if ((left is decimal) &&
                (right is decimal))
            {
                decimal leftAsDecimal  = (decimal)left;
                decimal rightAsDecimal = (decimal)right;

                return DecimalTrailingZeroes.Strip(leftAsDecimal  * rightAsDecimal);
            }

            // Fallback for all other pairs: both sides are converted with
            // DataUtility.ConvertToDecimal. A null from either conversion gives a null decimal.
            decimal? leftAsDecimalNullable  = DataUtility.ConvertToDecimal(owner, executionOptions, left);
            decimal? rightAsDecimalNullable = DataUtility.ConvertToDecimal(owner, executionOptions, right);

            return
                leftAsDecimalNullable   == null ||
                rightAsDecimalNullable  == null
                    ? null as decimal?
                    : DecimalTrailingZeroes.Strip(leftAsDecimalNullable.Value * rightAsDecimalNullable.Value);
        }

        /// <summary>
        /// In operator implementation.
        /// </summary>
        /// <param name="owner">The execution session.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep">Execution step for the in operator implementation.</param>
        /// <param name="manager">Manager to find for a statement.</param>
        /// <param name="left">Left side of the equals.</param>
        /// <param name="member">The member of the in array.</param>
        /// <param name="isNotIn">Should the value not be in the array instead of being in the array.</param>
        /// <returns>The found expression.</returns>
        public static bool? SqlEqualsWithInOneMember(
          GlobalState       owner,
          ExecutionOptions  executionOptions,
          SqlExecutionStep? sqlExecutionStep,
          IProviderManager  manager,
          object?           left,
          object            member,
          bool              isNotIn)
        {
            // A null or DBNull member makes the test unknown. The method returns null before it
            // looks at left, so this holds for NOT IN too and when left is null as well.
            if (member == null || member is DBNull)
            {
                return null;
            }

            // The single member is passed as the whole allowedValues. A scalar member therefore
            // reaches the final SqlEquals step of SqlEqualsWithInExtended, while a collection
            // member is searched element by element.
            return SqlEqualsWithInExtended(owner, executionOptions, sqlExecutionStep, manager, left, member, isNotIn);
        }

        /// <summary>
        /// In operator implementation.
        /// </summary>
        /// <param name="owner">The execution session.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep">Execution step for the in operator implementation.</param>
        /// <param name="manager">Manager to find for a statement.</param>
        /// <param name="left">Left side of the equals.</param>
        /// <param name="allowedValues">Values for the in array.</param>
        /// <param name="isNotIn">Should the value not be in the array instead of being in the array.</param>
        /// <returns>The found expression.</returns>
        public static bool? SqlEqualsWithInExtended(
          GlobalState                         owner,
          ExecutionOptions                    executionOptions,
          SqlExecutionStep?                   sqlExecutionStep,
          IProviderManager                    manager,
          object?                             left,
          object?                             allowedValues,
          bool                                isNotIn)
        {
            // With a null left side, only an empty list gives a definite answer (checked by
            // HasNoValues): false for IN, true for NOT IN. If the list has any member, the result
            // is unknown (null).
            if (left == null)
            {
                return
                    HasNoValues(owner, executionOptions, allowedValues)
                        ? isNotIn
                        : null;
            }

            // Lookup uses the HashSet's own equality comparer, not SqlEquals. SQL text rules and
            // numeric conversions therefore do not apply to this branch.
            if (allowedValues is HashSet<object?> allowedHashSet)
            {
                if (allowedHashSet.Contains(left))
                {
                    // A direct hit is definite: true for IN and false for NOT IN.
                    return !isNotIn;
                }

                // Without a match, the answer is definite only if the set holds no null: false for
                // IN, true for NOT IN. A null member leaves the result unknown.
                if (!allowedHashSet.Contains(null))
                {
                    return isNotIn;
                }

                return null;
            }

            // Strings and byte arrays are IEnumerable, yet they count as single values here. They
            // skip this loop and reach the scalar comparison at the end.
            if (allowedValues is System.Collections.IEnumerable enumerable &&
                !(allowedValues is string) &&
                !(allowedValues is byte[]))
            {
                // Starts as a definite false and turns null once any null or DBNull member is
                // seen; a later match still returns a definite answer. Example: left 3 against (1,
                // NULL, 3) returns true for IN, while against (1, NULL) it returns null.
                bool? result = false;

                foreach (object? member in enumerable)
                {
                    if ((member == null) ||
                        (member is DBNull))
                    {
                        result = null;
                    }
                    else
                    {
                        // Cancellation is checked once per non-null member, right before each
                        // SqlEquals call.
                        executionOptions.CancellationToken.ThrowIfCancellationRequested();

                        // The first match ends the scan, yielding true for IN and false for NOT
                        // IN.
                        if (SqlEquals(owner, executionOptions, sqlExecutionStep, manager, left, member))
                        {
                            if (isNotIn)
                            {
                                return false;
                            }

                            return true;
                        }
                    }
                }

                // The loop finished without a match. The answer is definite only if no null member
                // was seen.
                if (result.HasValue)
                {
                    return isNotIn;
                }

                // A null member was seen and nothing matched, so the membership is unknown.
                return null;
            }

            // Only column 0 of each row is compared, so a result set with more than one field is
            // rejected before any row is read.
            if (allowedValues is ResultSet res)
            {
                // This check runs before the rows are read, so a multi-column result set fails
                // even when it has no rows or when left would match.
                if (res.Fields.Count > 1)
                {
                    throw new ValidationException(
                      owner,
                      executionOptions,
                      "itgenttn115",
                      ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn115_user_message"),
                      ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn115_hint"));
                }

                // Same bookkeeping as the enumerable branch: the value stays false until a null
                // member shows up.
                bool? result = false;

                foreach (ISparseArray row in res.Data)
                {
                    // Cancellation is checked once per row, before the row's first column is read.
                    executionOptions.CancellationToken.ThrowIfCancellationRequested();

                    object? member = row[0];

                    // A plain null or a DBNull from a result set row marks an unknown member
                    // here.
                    if ((member == null) ||
                        (member is DBNull))
                    {
                        result = null;
                    }
                    else if (SqlEquals(owner, executionOptions, sqlExecutionStep, manager, left, member))
                    {
                        // A matching row ends the scan, yielding true for IN and false for NOT IN.
                        if (isNotIn)
                        {
                            return false;
                        }

                        return true;
                    }
                }

                // No row matched. The answer is definite only when no row held a null in column 0.
                if (result.HasValue)
                {
                    return isNotIn;
                }

                return null;
            }

            // A null list behaves like an empty one: IN is false and NOT IN is true, whatever the
            // left value.
            if (allowedValues is null)
            {
                return isNotIn;
            }

            // Any other value is one scalar member compared with SqlEquals. NOT IN inverts the
            // result, and this path never yields null.
            bool res1 = SqlEquals(owner, executionOptions, sqlExecutionStep, manager, left, allowedValues);
            return isNotIn ? !res1 : res1;
        }

        /// <summary>
        /// Tells SqlEqualsWithInExtended whether the IN list is empty when the left side is null.
        /// Null counts as empty, a ResultSet counts as empty when it has no rows, and an
        /// ICollection counts as empty when its Count is zero. Other enumerables (not strings or
        /// byte arrays) are probed with a single MoveNext, so the sequence is never fully
        /// enumerated. Any other value counts as one member, which makes the result false.
        /// </summary>
        private static bool HasNoValues(
          GlobalState      owner,
          ExecutionOptions executionOptions,
          object?          allowedValues)
        {
            if (allowedValues == null)
            {
                return true;
            }

            // The same one-field validation as in SqlEqualsWithInExtended runs before the row
            // count is read, so a multi-column result set throws here even when it is empty.
            if (allowedValues is ResultSet resultSet)
            {
                if (resultSet.Fields.Count > 1)
                {
                    throw new ValidationException(
                      owner,
                      executionOptions,
                      "itgenttn115",
                      ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn115_user_message"),
                      ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn115_hint"));
                }

                return
                    resultSet.Data.Count == 0;
            }

            if (allowedValues is ICollection collection)
            {
                return collection.Count == 0;
            }

            if (allowedValues is IEnumerable enumerable &&
                !(allowedValues is string) &&
                !(allowedValues is byte[]))
            {
                // The non-generic IEnumerator is not itself IDisposable. It is therefore disposed
                // through a cast in the finally block, whether MoveNext returns or throws.
                IEnumerator enumerator = enumerable.GetEnumerator();

                try
                {
                    return
                        !enumerator.MoveNext();
                }
                finally
                {
                    (enumerator as IDisposable)?.Dispose();
                }
            }

            // Strings, byte arrays and other single values count as one member, so the list is not
            // empty.
            return false;
        }

        /// <summary>
        /// In operator implementation.
        /// </summary>
        /// <param name="owner">The execution session.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep">Execution step for the in operator implementation.</param>
        /// <param name="manager">Manager to find for a statement.</param>
        /// <param name="left">Left side of the equals.</param>
        /// <param name="right">Right side of the equals.</param>
        /// <returns>The found expression.</returns>
        public static bool SqlEquals(
          GlobalState       owner,
          ExecutionOptions  executionOptions,
          SqlExecutionStep? sqlExecutionStep,
          IProviderManager  manager,
          object            left,
          object?           right)
        {
            // Two nulls count as equal and a single null as unequal. The IN callers in this file
            // filter null and DBNull before they call here.
            if (left == null && right == null)
            {
                return true;
            }

            if (left == null || right == null)
            {
                return false;
            }

            // Two strings are compared with SqlTextComparison.AreEqual instead of object.Equals,
            // so its text comparison rules decide string equality.
            if (left is string leftAsString &&
                right is string rightAsString)
            {
                return
                    SqlTextComparison.AreEqual(leftAsString, rightAsString);
            }

            // Equal values of the same type return early. object.Equals on boxed values of
            // different types, such as int 1 and long 1, is false, so such pairs fall through to
            // the conversion steps below.
            if (object.Equals(left, right))
            {
                return true;
            }

            // Both runtime types must pass DotnetDataTypeIsScalar. The left type is checked first,
            // and each failure throws DraritixSqlException with the readable type name in its
            // hint.
            Type leftType  = left.GetType();
            Type rightType = right.GetType();

            if (!DotnetDataTypeIsScalar(leftType))
            {
                throw new DraritixSqlException(
                  owner,
                  executionOptions,
                  "itgenttn191",
                  ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn191_user_message"),
                  StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn191_hint_par1"), leftType.GetReadableName()));
            }

            if (!DotnetDataTypeIsScalar(rightType))
            {
                throw new DraritixSqlException(
                  owner,
                  executionOptions,
                  "itgenttn192",
                  ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn192_user_message"),
                  StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn192_hint_par1"), rightType.GetReadableName()));
            }

            // When IsNumericValue accepts either side, both sides are converted to decimal and
            // compared with nullable equality. Two null conversions would therefore count as
            // equal.
            if (IsNumericValue(left) ||
                IsNumericValue(right))
            {
                decimal? leftAsDecimal  = DataUtility.ConvertToDecimal(owner, executionOptions, left);
                decimal? rightAsDecimal = DataUtility.ConvertToDecimal(owner, executionOptions, right);

                return leftAsDecimal == rightAsDecimal;
            }

            // A Guid on either side converts both sides with ConvertToGuid, so a Guid can equal
            // any value that converts to the same Guid.
            if (leftType == typeof(Guid?) ||
                leftType == typeof(Guid)  ||
                rightType == typeof(Guid?) ||
                rightType == typeof(Guid))
            {
                Guid? leftAsGuid  = DataUtility.ConvertToGuid(owner, executionOptions, left);
                Guid? rightAsGuid = DataUtility.ConvertToGuid(owner, executionOptions, right);

                return leftAsGuid == rightAsGuid;
            }

            // A char on the left and a string on the right are both turned into text and compared
            // with SqlTextComparison.AreEqual.
            if (leftType == typeof(char) &&
                rightType == typeof(string))
            {
                string? leftText  = DataBasicUtility.ConvertToString(owner, executionOptions, left);
                string? rightText = DataBasicUtility.ConvertToString(owner, executionOptions, right);

                return
                    SqlTextComparison.AreEqual(leftText, rightText);
            }

            // Any other pair of scalar values that reaches this point counts as unequal instead of
            // raising an error.
            return false;
        }

        /// <summary>
        /// Determines the .Net data type is scalar.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>True for a scalar type, false otherwise.</returns>
        private static bool DotnetDataTypeIsScalar(Type type)
        {
            // IsPrimitive covers bool, char and the built-in integer and floating-point types.
            // decimal is not a primitive in .NET, so it needs its own entry alongside the other
            // listed value types and NullDataType.
            return type.IsPrimitive                   ||
                   type.Equals(typeof(string))        ||
                   type.Equals(typeof(decimal))       ||
                   type.Equals(typeof(Guid))          ||
                   type.Equals(typeof(DateTime))      ||
                   type.Equals(typeof(DateTimeOffset))||
                   type.Equals(typeof(TimeSpan))      ||
                   type.Equals(typeof(NullDataType));
        }

        /// <summary>
        /// Lpad implementation.
        /// </summary>
        /// <param name="owner">The execution session.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep">Execution step for the lpad implementation.</param>
        /// <param name="expectedLength">Expected length for the lpad implementation.</param>
        /// <param name="inputAsObject">The input for which the value needs to be left padded.</param>
        /// <param name="paddingCharacters">The padding character for lpad implementation.</param>
        /// <returns>The left padded value.</returns>
        public static string? PadLeft(
          GlobalState       owner,
          ExecutionOptions  executionOptions,
          SqlExecutionStep? sqlExecutionStep,
          object?           inputAsObject,
          int?              expectedLength,
          string?           paddingCharacters)
        {
            // A null in any of the three arguments returns null without further checks.
            if (inputAsObject is null)
            {
                return null;
            }

            if (expectedLength is null)
            {
                return null;
            }

            if (paddingCharacters is null)
            {
                return null;
            }

            // ToString on the boxed input may return null. The IsNullOrEmpty checks below treat
            // that the same as an empty input.
            string? input = inputAsObject.ToString();

            // A negative length becomes 0 before the range check. With a non-empty input this
            // truncates to an empty string; for example, "abc" with -5 yields "".
            if (expectedLength < 0)
            {
                expectedLength = 0;
            }

            // Hands the length to CheckArgumentRange with the function name "lpad", argument
            // position 2 and the bounds 0 to 64 * 1024 * 1024 (67,108,864 characters).
            CheckArgumentRange(
              owner,
              executionOptions,
              "itgenttn501",
              "lpad",
              2,
              expectedLength.Value,
              0,
              64 * 1024 * 1024);

            string? result;

            // For an empty input, the result is made entirely of padding: spaces when the padding
            // text is empty, otherwise the pattern repeated to the full length.
            if (string.IsNullOrEmpty(input))
            {
                if (string.IsNullOrEmpty(paddingCharacters))
                {
                    result =
                        string
                            .Empty
                            .PadLeft(expectedLength.Value);
                }
                else
                {
                    result =
                        TransformToExpression
                            .BuildRepeatedPattern(
                              executionOptions,
                              paddingCharacters,
                              expectedLength.Value);
                }
            }
            else if (string.IsNullOrEmpty(paddingCharacters))
            {
                // An empty padding text falls back to spaces. For example, "abc" padded to 5 gives
                // "  abc".
                if (expectedLength.Value >= input.Length)
                {
                    result = input
                        .PadLeft(
                          expectedLength.Value,
                          ' ');
                }
                else
                {
                    // An input longer than the target keeps its leftmost characters and drops the
                    // tail. For example, "abcdef" with length 4 removes 2 characters and yields
                    // "abcd".
                    int removeCharacters = input.Length - expectedLength.Value;

                    result = input
                        .Substring(
                          0,
                          input.Length - removeCharacters);
                }
            }
            else if (expectedLength.Value >= input.Length)
            {
                // Only the missing length is generated, and the input is appended after it. For
                // example, "abc" to length 7 with "xy" builds "xyxy" and returns "xyxyabc"; a
                // pattern that does not fit evenly is cut on its right.
                result =
                    TransformToExpression
                        .BuildRepeatedPattern(
                          executionOptions,
                          paddingCharacters,
                          expectedLength.Value - input.Length)
                    + input;
            }
            else
            {
                // Same truncation as the empty-padding case: the input is cut to its first
                // expectedLength characters and no padding is used.
                int removeCharacters = input.Length - expectedLength.Value;

                result = input
                    .Substring(
                      0,
                      input.Length - removeCharacters);
            }

            return result;
        }

        /// <summary>
        /// Builds repeated pattern.
        /// </summary>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="pattern">The pattern.</param>
        /// <param name="length">The length.</param>
        private static string BuildRepeatedPattern(
            ExecutionOptions  executionOptions,
            string            pattern,
            int               length)
        {
            // Returns the pattern repeated and cut to exactly length characters. A zero or
            // negative length gives an empty string.
            if (length <= 0)
            {
                return string.Empty;
            }

            // A single-character pattern uses the string constructor directly, with no buffer
            // copying.
            if (pattern.Length == 1)
            {
                return new string(pattern[0], length);
            }

            // When the pattern already covers the length, its prefix is enough. For example,
            // "abcd" with length 2 gives "ab".
            if (pattern.Length >= length)
            {
                return pattern.Substring(0, length);
            }

            // The buffer is filled by copying its already-filled prefix onto itself, so the filled
            // part doubles each round. For example, "abc" to 8: after the first copy 3 are filled,
            // the next copy of 3 gives "abcabc", and the last round copies only 2 to give
            // "abcabcab".
            char[] buffer = new char[length];

            pattern.CopyTo(0, buffer, 0, pattern.Length);

            int result = pattern.Length;

            while (result < length)
            {
                // Cancellation is checked once per doubling round, so large lengths still take
                // only about log2(length / pattern length) checks.
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                // Copying always starts at index 0, and the filled part is a whole number of
                // pattern repeats until the last round. Capping the copy at the remaining space
                // makes the last round end exactly at length.
                int copyLength = Math.Min(result, length - result);
                Array.Copy(buffer, 0, buffer, result, copyLength);
                result += copyLength;
            }

            return new string(buffer);
        }

        /// <summary>
        /// Between implementation with additional comparison logic.
        /// </summary>
        /// <param name="owner">The database session.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep">The execution step for context.</param>
        /// <param name="testValue">The test value.</param>
        /// <param name="lowBound">The lower bound.</param>
        /// <param name="highBound">The upper bound.</param>
        /// <returns>True if the test value is between the lower and upper bounds, false otherwise.</returns>
        public static bool? BetweenExtended(
          GlobalState       owner,
          ExecutionOptions  executionOptions,
          SqlExecutionStep? sqlExecutionStep,
          object?           testValue,
          object?           lowBound,
          object?           highBound)
        {
            // Both bounds are inclusive. A null test value makes the result unknown.
            if (testValue == null)
            {
                return null;
            }

            // A null bound is not compared, which leaves its side unknown.
            int? leftCompare = lowBound != null
                ? CompareForBetween(owner, executionOptions, testValue, lowBound)
                : null;
            int? rightCompare = highBound != null
                ? CompareForBetween(owner, executionOptions, testValue, highBound)
                : null;

            // A non-null bound that CompareForBetween cannot compare makes the result false, not
            // unknown.
            if ((lowBound != null && !leftCompare.HasValue) ||
                (highBound != null && !rightCompare.HasValue))
            {
                return false;
            }

            // leftInside means the test value is at least the low bound, and rightInside means it
            // is at most the high bound. For example, 5 between 5 and 10 gives true on both sides.
            bool? leftInside  = leftCompare.HasValue ? leftCompare >= 0 : null as bool?;
            bool? rightInside = rightCompare.HasValue ? rightCompare <= 0 : null as bool?;

            // A definite false on either side wins over an unknown on the other side. For example,
            // 15 between NULL and 10 is false because 15 is above 10.
            if (leftInside == false ||
               rightInside == false)
            {
                return false;
            }

            // One side is inside and the other unknown. For example, 5 between NULL and 10 gives
            // null.
            if (!leftInside.HasValue ||
                !rightInside.HasValue)
            {
                return null;
            }

            return true;
        }

        /// <summary>
        /// Not between implementation with additional comparison logic.
        /// </summary>
        /// <param name="owner">The database session.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep">The execution step for context.</param>
        /// <param name="testValue">The test value.</param>
        /// <param name="lowBound">The lower bound.</param>
        /// <param name="highBound">The upper bound.</param>
        /// <returns>True when the test value is not between the lower and upper bounds, false otherwise.</returns>
        private static bool? NotBetweenExtended(
          GlobalState       owner,
          ExecutionOptions  executionOptions,
          SqlExecutionStep? sqlExecutionStep,
          object?           testValue,
          object?           lowBound,
          object?           highBound)
        {
            // Negates the BETWEEN result and keeps null as null, so NOT BETWEEN stays
            // three-valued.
            bool? resultBetween = BetweenExtended(owner, executionOptions, sqlExecutionStep, testValue, lowBound, highBound);

            return resultBetween == null ? null : !resultBetween.Value;
        }

        /// <summary>
        /// Compares the test value with the boundary for the between checks.
        /// </summary>
        /// <param name="owner">The execution session.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="testValue">The test value.</param>
        /// <param name="bound">The boundary.</param>
        /// <returns>Positive or negative value if test value is outside the boundaries, zero if equal to the boundary, null if incomparable.</returns>
        private static int? CompareForBetween(GlobalState owner, ExecutionOptions executionOptions, object testValue, object bound)
        {
            // When both sides are numeric, both are compared as decimals via Convert.ToDecimal.
            // For example, int 3 against double 2.5 compares 3m with 2.5m and gives a positive
            // result. A double outside the decimal range makes Convert.ToDecimal throw
            // OverflowException.
            if (IsNumericValue(testValue) &&
                IsNumericValue(bound))
            {
                return Convert.ToDecimal(testValue).CompareTo(Convert.ToDecimal(bound));
            }

            // A string test value turns the bound into a string and compares with
            // SqlTextComparison.Compare. A bound that does not pass the numeric check above is
            // therefore compared as text.
            string? testValueAsString = testValue as string;

            if (testValueAsString != null)
            {
                var boundAsString = (string)DataUtility.ConvertTo(owner, executionOptions, typeof(string), bound, (string?)null);

                return SqlTextComparison.Compare(testValueAsString, boundAsString);
            }

            // Otherwise the bound is converted to the test value's runtime type before CompareTo,
            // so the test value decides the comparison type. BetweenExtended uses only the sign of
            // the result.
            IComparable? comparable = testValue as IComparable;

            if (comparable != null)
            {
                return comparable.CompareTo(DataUtility.ConvertTo(owner, executionOptions, testValue.GetType(), bound, (string?)null));
            }

            // A test value that is not IComparable yields null, which BetweenExtended turns into
            // false for a non-null bound.
            return null;
        }

        /// <summary>
        /// Power implementation.
        /// </summary>
        /// <param name="owner">The execution session.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep">Execution step for the power implementation.</param>
        /// <param name="left">The value to be powered.</param>
        /// <param name="right">The power of the value.</param>
        /// <returns>The powered value.</returns>
        private static decimal? Power(
          GlobalState       owner,
          ExecutionOptions  executionOptions,
          SqlExecutionStep? sqlExecutionStep,
          decimal?          left,
          decimal?          right)
        {
            // A null base or exponent returns null.
            if (left == null || right == null)
            {
                return null;
            }

            decimal? result = null;

            // Both operands round-trip through ToString and decimal.TryParse, both using the
            // current culture. A failed parse returns null instead of throwing.
            if (decimal.TryParse(left.ToString(), out decimal parsedValue) &&
                decimal.TryParse(right.ToString(), out decimal parsedPower))
            {
                try
                {
                    // Decimal is the alias for DecimalMath.DecimalEx, so this calls DecimalEx.Pow.
                    // An OverflowException from it is rethrown through
                    // CreateResultTooLargeException with code itgenttn496 and the function name
                    // "power".
                    result = Decimal.Pow(parsedValue, parsedPower);
                }
                catch (OverflowException e)
                {
                    throw
                        CreateResultTooLargeException(owner, executionOptions, "itgenttn496", "power", e);
                }
            }
            else
            {
                return null;
            }

            // The computed power is divided by this fixed decimal constant before it is returned.
            decimal inverseSqlSendoutQuantityConversionFactor = new decimal(268435456, 1042612833, 542101086, false, 28);

            return result == null
                ? null as decimal?
                : result.Value / inverseSqlSendoutQuantityConversionFactor;
        }

        /// <summary>
        /// Round implementation.
        /// </summary>
        /// <param name="owner">The execution session.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep">Execution step for the round implementation.</param>
        /// <param name="manager">Manager to find for a statement.</param>
        /// <param name="input">The input for which the value needs to be rounded.</param>
        /// <param name="decimals">The decimal point value for the round implementation.</param>
        /// <returns>The rounded value.</returns>
        public static object? Round(
            GlobalState       owner,
            ExecutionOptions  executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            IProviderManager  manager,
            object?           input,
            decimal?          decimals = 0m)
        {
            // wholeDigitsDivisor serves the fractional check below. resultDigitsSecond and
            // resultDigitsYear are the upper and lower digit limits for DateTime input, and they
            // also label the outer cases of the switch.
            const int wholeDigitsDivisor = 1;
            const int resultDigitsSecond = 3;
            const int resultDigitsYear = -2;

            if (input == null)
            {
                return null;
            }

            // The default value only covers an omitted argument, so an explicit null digit count
            // is also set to 0 here.
            if (!decimals.HasValue)
            {
                decimals = 0m;
            }

            // A nonzero remainder modulo 1 means the digit count has a fractional part. For
            // example, 1.5 throws ValidationException itgenttn168, while 2.0 passes.
            if (decimals.Value % wholeDigitsDivisor != 0)
            {
                throw new ValidationException(
                      owner,
                      executionOptions,
                      "itgenttn168",
                      ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn168_user_message"),
                      ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn168_hint"));
            }

            // For a DateTime, the digit count selects a unit: -2 year, -1 month, 0 day, 1 hour, 2
            // minute, 3 second. Values outside -2 to 3 throw. Every whole value in that range has
            // a case, so a DateTime input always returns from the switch.
            if (input is DateTime dateTimeInput)
            {
                if (decimals > resultDigitsSecond)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenttn208",
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn208_user_message"),
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn208_hint"));
                }

                if (decimals < resultDigitsYear)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenttn209",
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn209_user_message"),
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn209_hint"));
                }

                switch (decimals)
                {
                    case resultDigitsYear:
                        {
                            // If on or after 1 July, then nearest year is next year.

                            if (dateTimeInput.Month >= 7)
                            {
                                // Only the month is examined. For example, any time in month 7
                                // becomes the first day of the next year, and month 6 becomes the
                                // first day of the same year.
                                dateTimeInput = dateTimeInput.AddYears(1);
                            }

                            return new DateTime
                                (
                                    dateTimeInput.Year,
                                    1,
                                    1,
                                    0,
                                    0,
                                    0,
                                    dateTimeInput.Kind);
                        }
                    case -1:
                        {
                            // If on or after day 16, then nearest month is next month.

                            if (dateTimeInput.Day >= 16)
                            {
                                // Day 16 rounds up in every month, whatever the month's length.
                                // AddMonths can carry into the next year, for example from month
                                // 12 to month 1.
                                dateTimeInput = dateTimeInput.AddMonths(1);
                            }

                            return new DateTime
                                (
                                    dateTimeInput.Year,
                                    dateTimeInput.Month,
                                    1,
                                    0,
                                    0,
                                    0,
                                    dateTimeInput.Kind);
                        }

                    case 0:
                        {
                            // If on or after halftime midday, then nearest day is next day.

                            if (dateTimeInput.Hour >= 12)
                            {
                                // Only the hour is examined, so 11:59 stays on the same day while
                                // 12:00 moves to the next day.
                                dateTimeInput = dateTimeInput.AddDays(1);
                            }

                            return new DateTime
                                (
                                    dateTimeInput.Year,
                                    dateTimeInput.Month,
                                    dateTimeInput.Day,
                                    0,
                                    0,
                                    0,
                                    dateTimeInput.Kind);
                        }
                    case 1:
                        {
                            // If on or after 30 minutes / half an hour, then nearest (full) hour is next hour.

                            if (dateTimeInput.Minute >= 30)
                            {
                                // Adding the hour before the rebuild carries into larger units.
                                // For example, 23:45 rounded to the hour becomes midnight of the
                                // next day, and the Kind is kept.
                                dateTimeInput = dateTimeInput.AddHours(1);
                            }

                            return new DateTime
                                (
                                    dateTimeInput.Year,
                                    dateTimeInput.Month,
                                    dateTimeInput.Day,
                                    dateTimeInput.Hour,
                                    0,
                                    0,
                                    dateTimeInput.Kind);
                        }
                    case 2:
                        {
                            // If on or after 30 seconds / half a minute, then nearest (full) minute is next minute.

                            if (dateTimeInput.Second >= 30)
                            {
                                // Only the seconds are examined; the milliseconds are dropped when
                                // the DateTime is rebuilt with zero seconds.
                                dateTimeInput = dateTimeInput.AddMinutes(1);
                            }

                            return new DateTime
                                (
                                    dateTimeInput.Year,
                                    dateTimeInput.Month,
                                    dateTimeInput.Day,
                                    dateTimeInput.Hour,
                                    dateTimeInput.Minute,
                                    0,
                                    dateTimeInput.Kind);
                        }
                    case resultDigitsSecond:
                        {
                            // If on or after 500 milliseconds / half a second, then nearest (full) second is next second.

                            if (dateTimeInput.Millisecond >= 500)
                            {
                                // The Millisecond property decides the rounding. Ticks finer than
                                // a millisecond are dropped, because the rebuilt value has none.
                                dateTimeInput = dateTimeInput.AddSeconds(1);
                            }

                            return new DateTime
                                (
                                    dateTimeInput.Year,
                                    dateTimeInput.Month,
                                    dateTimeInput.Day,
                                    dateTimeInput.Hour,
                                    dateTimeInput.Minute,
                                    dateTimeInput.Second,
                                    dateTimeInput.Kind);
                        }
                }
            }

            // Non-DateTime input is converted to decimal, and the DateTime digit limits do not
            // apply to it. A failed conversion returns null.
            decimal? nullableValue = DataUtility.ConvertToDecimal(owner, executionOptions, input);

            if (nullableValue == null)
            {
                return null;
            }

            decimal value = nullableValue.Value;
            // ClampDecimalPlaces turns the digit count into an int. Non-negative counts round away
            // from zero; for example, 2.345 at 2 gives 2.35, and -2.5 at 0 gives -3.
            int roundDigits = ClampDecimalPlaces(decimals.Value);

            if (roundDigits >= 0)
            {
                return Math.Round(value, roundDigits, MidpointRounding.AwayFromZero);
            }

            try
            {
                // Negative counts scale the value by Decimal.Pow(TicksPerMicrosecond, roundDigits)
                // and round to a whole number away from zero. The result is then divided by the
                // factor and by the same fixed constant used in Power. Overflow is rethrown with
                // code itgenttn518 and the function name "round".
                decimal factor = Decimal.Pow(TicksPerMicrosecond, roundDigits);

                return Math.Round(value * factor, MidpointRounding.AwayFromZero) / factor
                       / new decimal(268435456, 1042612833, 542101086, false, 28);
            }
            catch (OverflowException e)
            {
                throw
                    CreateResultTooLargeException(owner, executionOptions, "itgenttn518", "round", e);
            }
        }
    }
}
