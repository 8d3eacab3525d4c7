/*
 * Turns the text of an MT940 bank statement export into statements with their transaction entries,
 * then streams them as rows for one of two tables. GetRows reads the file line by line. It splits
 * each ':tag:value' field and dispatches on the tag. A :20: field opens a new Mt940Statement, the
 * header and balance fields fill it, each :61: adds an Mt940StatementLine, and a :86: enriches the
 * most recent entry. Rows are built only after the whole file is parsed, chosen by the object
 * definition's table name. Any failure on a line gets that line, its record type and the file name
 * attached before it propagates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.Data.Streaming;

namespace Draritix.Data.Providers.Swift
{
    public partial class SwiftMt940RaboProvider : SwiftMt940Provider
    {
        /// <summary>
        /// This is an iterator, so nothing runs until the caller starts enumerating. The whole
        /// contents are parsed on the first MoveNext, and any parse error surfaces then rather than
        /// at the call. BankStatements gets one row per :20: statement; BankStatementLines gets one
        /// row per :61: entry. The pool goes to NamedArray.CreateWithPooling for every row.
        /// </summary>
        private static IEnumerable<NamedArray> GetRows(string contents, string fileName, Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, ObjectDefinition objectDefinition, NamedArrayPool pool)
        {
            // Null or empty contents end the sequence before the table name is examined, so an
            // unsupported table name raises no error in that case.
            if (string.IsNullOrEmpty(contents))
            {
                // Ends enumeration at once with zero rows; no statement state is created.
                yield break;
            }

            // CRLF and LF endings are both accepted. Because CRLF is listed first, a CRLF line
            // leaves no trailing CR. StringSplitOptions.None keeps blank lines as empty entries,
            // so lineIndex stays equal to the zero-based line position in the file, which
            // FileLineNumber and the natural key depend on.
            string[] lines = contents.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.None);
            // Every decimal conversion gets the Dutch culture, whose decimal separator is a comma.
            // This lets amounts written like 1234,56 in the balance and :61: fields parse as
            // 1234.56.
            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("nl");
            // Holds finished statements. The statement being filled is only added when the next
            // :20: starts or after the loop ends.
            List<Mt940Statement> statements = new List<Mt940Statement>();
            // Null until the first :20: field. The account, number, balance and :61: tags all
            // throw while it is still null, so :20: has to come before them.
            Mt940Statement statement = null;

            // The body also advances lineIndex when :61: takes a supplementary line or :86: takes
            // continuation lines. Those lines are therefore never seen here as fields of their
            // own.
            for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
                // Blank entries produced by the split reach this point and are skipped by the
                // first check below.
                string line = lines[lineIndex];
                // Built before any parsing so the catch block can attach it even when parsing
                // fails at once. It combines the zero-based index formatted with N0 (group
                // separators of the current culture, e.g. 1,234 for a long file), the raw line and
                // the file name.
                string naturalKey = $"{lineIndex:N0} - {line} - {fileName}";
                // Stays null when the failure comes before the tag is read, for example on a line
                // without a leading colon. In that case the record type attached in the catch is
                // null.
                string recordType = null;

                // The try covers the whole dispatch, so exceptions thrown by conversions,
                // Substring or Dequeue are tagged the same way as the explicit format errors.
                try
                {
                    // Skips lines that carry no field: blank lines, a closing -} only on the last
                    // line, header blocks starting {1:, {2: and {4: only on the first, second and
                    // third line, a bare :940: or :940 only on the first line, and a line that is
                    // just the ASCII SUB character U+001A. The positions matter. A {2: block on
                    // any other line is not skipped and fails the leading-colon check below.
                    if (string.IsNullOrEmpty(line)
                        || (lineIndex == lines.Length - 1 && line == "-}")
                        || (lineIndex == 0 && line.StartsWith("{1:"))
                        || (lineIndex == 1 && line.StartsWith("{2:"))
                        || (lineIndex == 2 && line.StartsWith("{4:"))
                        || (lineIndex == 0 && line.Equals(":940:"))
                        || (lineIndex == 0 && line.Equals(":940"))
                        || line == "\u001A")
                    {
                        // Skipped lines still count toward lineIndex, so later line numbers stay
                        // aligned with the file.
                        continue;
                    }

                    // The split makes at most three parts, so colons inside the value are kept.
                    // For example, ":86:/NAME/A:B" becomes "", "86" and "/NAME/A:B". A well-formed
                    // field always yields an empty first part, because the line starts with the
                    // separator.
                    string[] parts = line.Split(new char[] { ':' }, 3);
                    if (parts.Length == 0)
                    {
                        throw new Draritix.Basics.DraritixSqlException(owner, executionOptions, "itgensmo002", ((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo002_user_message"), (string)null, (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), false, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                    }
                    // A non-empty first part means the line does not start with a colon, such as
                    // stray text between fields. It is rejected with the whole line in the message
                    // instead of being parsed.
                    if (!string.IsNullOrEmpty(parts[0]))
                    {
                        throw new Draritix.Basics.DraritixSqlException(owner, executionOptions, "itgensmo003", Draritix.Basics.StringifyFormat.FormatSafe(((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo003_user_message_par1"), (object)line), (string)null, (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), false, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                    }

                    // Tags are matched as exact strings. That is why 28 and 28C are listed
                    // separately; any other letter option falls through to the default branch and
                    // fails.
                    recordType = parts[1];
                    // Counts the parts after the leading empty one. Two means a tag and a value;
                    // one means a line like ":20" with no second colon. Each case below requires
                    // exactly two.
                    int partCount = parts.Length - 1;

                    switch (recordType)
                    {
                        // Starts a new statement. The transaction reference is stored as given. An
                        // entry date is derived from it only in one special form, checked next.
                        case "20":
                        {
                            // ":20" with no value gives partCount 1 and is rejected before any
                            // statement is opened.
                            if (partCount != 2)
                            {
                                throw new Draritix.Basics.DraritixSqlException(owner, executionOptions, "itgensmo005", Draritix.Basics.StringifyFormat.FormatSafe(((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo005_user_message_par1"), (object)partCount), (string)null, (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), false, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                            }

                            // The reference is kept unchanged, even when a date is also extracted
                            // from it.
                            string transactionReference = parts[2];
                            System.DateTime? entryDate;

                            // The reference must be exactly 940S followed by six characters, total
                            // length 10. Substring(4, 6) takes those six, "20" is prefixed, and
                            // the result is parsed as yyyyMMdd, so only years 2000 to 2099 can
                            // come out. A reference of any other length or prefix leaves the date
                            // null.
                            if (parts[2].StartsWith("940S") && parts[2].Length == 10)
                            {
                                // If the six characters are not a valid date, the conversion
                                // throws and the catch below tags the exception.
                                entryDate = DataUtility.ConvertToDateTime(owner, executionOptions, (object)("20" + parts[2].Substring(4, 6)), "yyyyMMdd").Value;
                            }
                            else
                            {
                                entryDate = null;
                            }

                            // The previous statement is complete once a new :20: arrives, so it
                            // moves to the list here. The last statement of the file is flushed
                            // after the loop instead.
                            if (statement != null)
                            {
                                statements.Add(statement);
                            }

                            // Tags that later lines do not supply stay as the constructor leaves
                            // them. A statement with no :64: or :65:, for example, produces rows
                            // with those columns unset.
                            statement = new Mt940Statement(fileName);
                            statement.TransactionReferenceNumberEntryDate = entryDate;
                            statement.TransactionReferenceNumber = transactionReference;
                            break;
                        }
                        // Splits the account field into an identification and a currency. Three
                        // shapes are accepted: a value with a space, a value ending in three
                        // digits, and a value ending in a three-character suffix.
                        case "25":
                        {
                            if (partCount != 2)
                            {
                                throw new Draritix.Basics.DraritixSqlException(owner, executionOptions, "itgensmo008", Draritix.Basics.StringifyFormat.FormatSafe(((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo008_user_message_par1"), (object)partCount), (string)null, (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), false, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                            }

                            // The whole remainder after the tag, including any colons, is the
                            // account text.
                            string accountText = parts[2];
                            string accountIdentification;
                            string accountCurrency;

                            // When a space is present, the part after the last space is the
                            // currency. "123456789 EUR" gives "123456789" and "EUR". "12 34 USD"
                            // gives "12 34" and "USD", because LastIndexOf keeps inner spaces in
                            // the identification.
                            if (accountText.Contains(" "))
                            {
                                int spacePosition = accountText.LastIndexOf(' ');
                                accountIdentification = accountText.Substring(0, spacePosition);
                                accountCurrency = accountText.Substring(spacePosition + 1);
                            }
                            else
                            {
                                // Without a space, at least four characters are needed. The three
                                // trailing characters can then be examined and at least one
                                // character remains for the identification.
                                if (accountText.Length <= 3)
                                {
                                    throw new Draritix.Basics.DraritixSqlException(owner, executionOptions, "itgensmo033", Draritix.Basics.StringifyFormat.FormatSafe(((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo033_user_message_par1"), (object)accountText), (string)null, (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), false, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                                }

                                // Index of the last character; the digit test below reads this
                                // index and the two before it.
                                int lastPosition = accountText.Length - 1;
                                // Three trailing digits mean there is no currency suffix.
                                // "123456789" is kept whole and EUR is assumed.
                                if (char.IsDigit(accountText[lastPosition]) && char.IsDigit(accountText[lastPosition - 1]) && char.IsDigit(accountText[lastPosition - 2]))
                                {
                                    accountIdentification = accountText;
                                    accountCurrency = "EUR";
                                }
                                else
                                {
                                    // Otherwise the last three characters are the currency.
                                    // "123456789USD" gives "123456789" and "USD". The suffix is
                                    // taken as is, without checking that it is letters.
                                    int currencyPosition = accountText.Length - 3;
                                    accountIdentification = accountText.Substring(0, currencyPosition);
                                    accountCurrency = accountText.Substring(currencyPosition);
                                }
                            }

                            // This check runs after the account text is parsed. A malformed :25:
                            // before any :20: therefore reports the format problem, not the
                            // missing statement.
                            if (statement == null)
                            {
                                throw new Draritix.Basics.DraritixSqlException(owner, executionOptions, "itgensmo026", Draritix.Basics.StringifyFormat.FormatSafe(((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo026_user_message_par1"), (object)recordType), (string)null, (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), false, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                            }

                            // A second :25: in the same statement overwrites both values.
                            statement.AccountIdentification = accountIdentification;
                            statement.AccountCurrency = accountCurrency;
                            break;
                        }
                        // Statement number with an optional sequence number, written as "n" or
                        // "n/m".
                        case "28":
                        case "28C":
                        {
                            // A value containing colons is still one part, because the line split
                            // stops at three parts.
                            if (partCount != 2)
                            {
                                throw new Draritix.Basics.DraritixSqlException(owner, executionOptions, "itgensmo009", ((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo009_user_message"), Draritix.Basics.StringifyFormat.FormatSafe(((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo009_hint_par2"), (object)2, (object)partCount), (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), false, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                            }

                            // Leading zeros are allowed; the number conversion removes them.
                            string numberText = parts[2];
                            int? statementNumber;
                            int? sequenceNumber;

                            // "00012" gives statement 12 and a null sequence. "00012/003" gives 12
                            // and 3. Both numbers go through ConvertToShort and are stored as
                            // int?.
                            if (!numberText.Contains("/"))
                            {
                                statementNumber = DataUtility.ConvertToShort(owner, executionOptions, (object)numberText);
                                sequenceNumber = null;
                            }
                            else
                            {
                                // Any number of slashes is split here; the count check that
                                // follows limits it to exactly one.
                                string[] numberParts = numberText.Split('/', System.StringSplitOptions.None);
                                // Only one slash is allowed. "1/2/3" splits into three parts and
                                // is rejected with the part count in the message.
                                if (numberParts.Length != 2)
                                {
                                    throw new Draritix.Basics.DraritixSqlException(owner, executionOptions, "itgensmo010", Draritix.Basics.StringifyFormat.FormatSafe(((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo010_user_message_par1"), (object)numberParts.Length), Draritix.Basics.StringifyFormat.FormatSafe(((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo010_hint_par1"), (object)2), (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), false, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                                }

                                // Text that is not a number makes the conversion throw, and the
                                // catch below tags it with this line.
                                statementNumber = DataUtility.ConvertToShort(owner, executionOptions, (object)numberParts[0]);
                                sequenceNumber = DataUtility.ConvertToShort(owner, executionOptions, (object)numberParts[1]);
                            }

                            // A statement number of zero is stored as null, so "0" and "00000/001"
                            // both leave StatementNumber empty. The sequence number keeps its
                            // value, even zero.
                            if (statementNumber == 0)
                            {
                                statementNumber = null;
                            }

                            // Checked only after the numbers are parsed, so a bad number before
                            // any :20: reports the number problem first.
                            if (statement == null)
                            {
                                throw new Draritix.Basics.DraritixSqlException(owner, executionOptions, "itgensmo027", Draritix.Basics.StringifyFormat.FormatSafe(((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo027_user_message_par1"), (object)recordType), (string)null, (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), false, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                            }

                            // A repeated :28: or :28C: within one statement overwrites both
                            // numbers.
                            statement.StatementNumber = statementNumber;
                            statement.SequenceNumber = sequenceNumber;
                            break;
                        }
                        // Opening balance, in a fixed layout: a one-character debit/credit mark,
                        // six date digits in yyMMdd form, a three-character currency, then the
                        // amount. For "C" + six digits + "EUR1234,56", the mark is C, the currency
                        // EUR and the amount 1234.56.
                        case "60F":
                        {
                            if (partCount != 2)
                            {
                                throw new Draritix.Basics.DraritixSqlException(owner, executionOptions, "itgensmo011", ((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo011_user_message"), Draritix.Basics.StringifyFormat.FormatSafe(((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo011_hint_par2"), (object)2, (object)partCount), (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), false, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                            }

                            // The value is used from index 0 with no trimming, so a leading space
                            // would be read as the mark.
                            string balanceText = parts[2];
                            // Eleven characters is the shortest value that holds the mark, the
                            // date, the currency and at least one amount character.
                            if (balanceText.Length < 11)
                            {
                                throw new Draritix.Basics.ValidationException(owner, executionOptions, "itgensmo012", ((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo012_user_message"), Draritix.Basics.StringifyFormat.FormatSafe(((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo012_hint_par2"), (object)11, (object)balanceText.Length), (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), default(System.Nullable<bool>), (string)null, (string)null, default(System.Nullable<System.Guid>), (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                            }

                            // The mark is copied as a single character without checking it is C or
                            // D.
                            string debitCredit = balanceText.Substring(0, 1);
                            // The two-digit year always gets 20 in front, so opening dates fall
                            // between 2000 and 2099.
                            System.DateTime entryDate = DataUtility.ConvertToDateTime(owner, executionOptions, (object)("20" + balanceText.Substring(1, 6)), "yyyyMMdd").Value;
                            // Only this tag sets the statement's CurrencyCode. The closing and
                            // other balances skip characters 7 to 9 without reading them.
                            string currencyCode = balanceText.Substring(7, 3);
                            // Everything from index 10 to the end is the amount, read with the
                            // Dutch culture so a comma is the decimal mark.
                            decimal amount = DataUtility.ConvertToDecimal(owner, executionOptions, (object)balanceText.Substring(10), (System.IFormatProvider)culture).Value;

                            // As with the other balance tags, the statement check comes after the
                            // value is parsed.
                            if (statement == null)
                            {
                                throw new Draritix.Basics.DraritixSqlException(owner, executionOptions, "itgensmo028", Draritix.Basics.StringifyFormat.FormatSafe(((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo028_user_message_par1"), (object)recordType), (string)null, (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), false, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                            }

                            // A repeated :60F: within one statement overwrites these four values;
                            // the same holds for every other balance tag.
                            statement.OpeningBalanceDebitCredit = debitCredit;
                            statement.OpeningBalanceEntryDate = entryDate;
                            statement.CurrencyCode = currencyCode;
                            statement.OpeningBalanceAmount = amount;
                            break;
                        }
                        // One transaction entry, read left to right with position as a cursor:
                        // value date, optional entry date, mark with optional R, optional capital
                        // code, amount, four-character type, owner reference, and an optional bank
                        // reference after //. Example: six date digits, four entry digits, then
                        // "C100,50NTRFABC//XYZ". The entry date is at 6, mark C at 10, amount
                        // "100,50" from 11 up to the N at 17, type NTRF, owner reference ABC, bank
                        // reference //XYZ.
                        case "61":
                        {
                            if (partCount != 2)
                            {
                                throw new Draritix.Basics.DraritixSqlException(owner, executionOptions, "itgensmo013", ((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo013_user_message"), Draritix.Basics.StringifyFormat.FormatSafe(((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo013_hint_par2"), (object)2, (object)partCount), (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), false, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                            }

                            // Only the text after the second colon is parsed; the optional
                            // supplementary line is taken from the next file line further down.
                            string details = parts[2];
                            // Thirteen characters is only a lower bound. The steps below index
                            // into details by cursor, so a longer but malformed value can still
                            // throw there, and the catch tags that exception too.
                            if (details.Length < 13)
                            {
                                throw new Draritix.Basics.ValidationException(owner, executionOptions, "itgensmo014", ((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo014_user_message"), (string)null, (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), default(System.Nullable<bool>), (string)null, (string)null, default(System.Nullable<System.Guid>), (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                            }

                            // Checked after the length test, so a short :61: before any :20:
                            // reports the length problem.
                            if (statement == null)
                            {
                                throw new Draritix.Basics.DraritixSqlException(owner, executionOptions, "itgensmo029", Draritix.Basics.StringifyFormat.FormatSafe(((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo029_user_message_par1"), (object)recordType), (string)null, (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), false, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                            }

                            // FileLineNumber is lineIndex + 1, the one-based line of the :61: in
                            // the file. StatementLineNumber is one-based within the current
                            // statement, for example 3 for the statement's third :61:.
                            Mt940StatementLine statementLine = new Mt940StatementLine(lineIndex + 1, statement.Lines.Count + 1);

                            // The value date is the first six characters read as yyMMdd, with 20
                            // prefixed.
                            statementLine.ValueDate = DataUtility.ConvertToDateTime(owner, executionOptions, (object)("20" + details.Substring(0, 6)), "yyyyMMdd").Value;

                            // The cursor starts right after the six-digit value date.
                            int position = 6;
                            // A digit right after the value date means a four-digit MMdd entry
                            // date follows. It is stored as an integer, so leading zeros are lost
                            // and a month below ten gives a three-digit number.
                            if (char.IsDigit(details[position]))
                            {
                                statementLine.EntryDateMmDd = DataUtility.ConvertToInt32(owner, executionOptions, (object)details.Substring(position, 4));
                                position += 4;
                            }
                            else
                            {
                                statementLine.EntryDateMmDd = null;
                            }

                            // An R before the mark flags a reversal. "RC" gives DebitCredit C with
                            // ReverseDebitCredit true and moves the cursor by two; a plain "C" or
                            // "D" moves it by one. The mark itself is not checked.
                            if (details[position] == 'R')
                            {
                                statementLine.DebitCredit = details.Substring(position + 1, 1);
                                statementLine.ReverseDebitCredit = true;
                                position += 2;
                            }
                            else
                            {
                                statementLine.DebitCredit = details.Substring(position, 1);
                                statementLine.ReverseDebitCredit = false;
                                position++;
                            }

                            // A non-digit here is read as a one-character capital code. The amount
                            // therefore has to start with a digit, or its first character would be
                            // taken as the code.
                            if (!char.IsDigit(details[position]))
                            {
                                statementLine.CapitalCode = details.Substring(position, 1);
                                position++;
                            }

                            // The amount runs up to the first N after the cursor, which also
                            // begins the transaction type. This relies on the amount itself,
                            // digits and a comma, never containing an N.
                            int transactionTypePosition = details.IndexOf('N', position);
                            if (transactionTypePosition == -1)
                            {
                                // A :61: with no N after the amount has no transaction type and is
                                // rejected here.
                                throw new Draritix.Basics.ValidationException(owner, executionOptions, "itgensmo025", ((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo025_user_message"), ((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo025_hint"), (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), default(System.Nullable<bool>), (string)null, (string)null, default(System.Nullable<System.Guid>), (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                            }

                            // Takes the substring from the cursor up to the N, for example
                            // "100,50", and converts it with the Dutch culture to 100.50. An empty
                            // span, when the N comes right after the mark, fails in the
                            // conversion.
                            statementLine.Amount = DataUtility.ConvertToDecimal(owner, executionOptions, (object)details.Substring(position, transactionTypePosition - position), (System.IFormatProvider)culture).Value;

                            // The cursor jumps to the N, so the type always starts with that N.
                            position = transactionTypePosition;
                            // The type is four characters including the N, such as NTRF. If fewer
                            // than four characters follow the N, Substring throws.
                            statementLine.TransactionType = details.Substring(position, 4);
                            position += 4;

                            // The owner reference runs up to the first // after the type. The bank
                            // reference keeps the two slashes, so "ABC//XYZ" gives ABC and
                            // "//XYZ". Without //, the rest of the value becomes the owner
                            // reference with trailing whitespace trimmed, and the bank reference
                            // is null.
                            int institutionReferencePosition = details.IndexOf("//", position);
                            if (institutionReferencePosition == -1)
                            {
                                statementLine.ReferenceAccountOwner = details.Substring(position).TrimEnd();
                                statementLine.AccountServicingInstitutionsReference = null;
                            }
                            else
                            {
                                // In this branch the owner reference is not trimmed, so spaces
                                // before the // are kept.
                                statementLine.ReferenceAccountOwner = details.Substring(position, institutionReferencePosition - position);
                                statementLine.AccountServicingInstitutionsReference = details.Substring(institutionReferencePosition);
                            }

                            // A next line that does not start with a colon becomes this entry's
                            // supplementary details, and lineIndex++ keeps the main loop from
                            // reading it again. An empty next line counts as well: it gives empty
                            // details and is consumed here instead of being skipped above.
                            if (lineIndex + 1 < lines.Length && !lines[lineIndex + 1].StartsWith(":"))
                            {
                                statementLine.SupplementaryDetails = lines[lineIndex + 1];
                                lineIndex++;
                            }
                            else
                            {
                                statementLine.SupplementaryDetails = null;
                            }

                            // The entry goes to the end of the current statement's list. A
                            // following :86: attaches to the last entry in this list.
                            statement.Lines.Add(statementLine);
                            break;
                        }
                        // Information to the account owner, attached to the most recent :61: entry
                        // of the current statement. The field may span several lines; the loop
                        // below gathers them, then the text is split on slashes into tag and value
                        // tokens.
                        case "86":
                        {
                            if (partCount != 2)
                            {
                                throw new Draritix.Basics.DraritixSqlException(owner, executionOptions, "itgensmo015", ((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo015_user_message"), Draritix.Basics.StringifyFormat.FormatSafe(((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo015_hint_par2"), (object)2, (object)partCount), (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), false, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                            }

                            // With no preceding :61: in the current statement, this lookup throws
                            // and the catch below tags the exception. A second :86: for the same
                            // entry replaces InformationToAccountOwner, but only overwrites the
                            // token fields it contains; the others keep their earlier values.
                            Mt940StatementLine lastLine = statement.Lines[statement.Lines.Count - 1];
                            string information = parts[2];

                            //
                            // Continuation lines belong to the field until a line starts with a known tag.
                            //
                            bool endOfField = false;
                            // Each pass looks at the next line and decides whether it continues
                            // this field. The field ends at the end of input, or at a line shaped
                            // like ":tag:" whose tag is in KnownTags.
                            while (!endOfField)
                            {
                                // When no line follows, the field ends with what has been gathered
                                // so far.
                                if (lineIndex + 1 >= lines.Length)
                                {
                                    endOfField = true;
                                }
                                else
                                {
                                    string nextLine = lines[lineIndex + 1];
                                    // Any line not starting with a colon continues the field,
                                    // including an empty one.
                                    if (!nextLine.StartsWith(":"))
                                    {
                                        endOfField = false;
                                    }
                                    else if (nextLine.Length < 4)
                                    {
                                        // A line shorter than four characters, such as ":2:",
                                        // cannot hold a colon, a tag of at least two characters
                                        // and a closing colon, so it is treated as text.
                                        endOfField = false;
                                    }
                                    else if (!char.IsDigit(nextLine[1]))
                                    {
                                        // A colon followed by a non-digit, such as ":abc", is text
                                        // and not a tag.
                                        endOfField = false;
                                    }
                                    else
                                    {
                                        // The tag sits between the first colon and the next one.
                                        // ":62F:" has its closing colon at index 4 and gives tag
                                        // 62F. A missing closing colon, or one past index 4 (a tag
                                        // longer than three characters), marks the line as text.
                                        int tagEndPosition = nextLine.IndexOf(":", 1);
                                        if (tagEndPosition == -1)
                                        {
                                            endOfField = false;
                                        }
                                        else if (tagEndPosition > 4)
                                        {
                                            endOfField = false;
                                        }
                                        else
                                        {
                                            // Only tags listed in KnownTags end the field. A colon
                                            // line with a digit tag that is not listed is appended
                                            // to the information text.
                                            string nextTag = nextLine.Substring(1, tagEndPosition - 1);
                                            endOfField = KnownTags.Contains(nextTag);
                                        }
                                    }
                                }

                                // The line that ends the field is not consumed; the main loop will
                                // read it as the next field.
                                if (!endOfField)
                                {
                                    // Continuation text is appended directly, with no space or
                                    // newline, so a word split across lines joins up. lineIndex++
                                    // keeps the main loop from reading the line again.
                                    information += lines[lineIndex + 1];
                                    lineIndex++;
                                }
                            }

                            // The joined raw text is kept whole; the token pass below only adds
                            // structured fields next to it.
                            lastLine.InformationToAccountOwner = information;

                            // Splitting "/EREF/abc/REMI/pay now/" gives "", EREF, abc, REMI, "pay
                            // now", "". The split always returns at least one token, so the Peek
                            // below has something to look at.
                            Queue<string> tokens = new Queue<string>(information.Split('/', System.StringSplitOptions.None));
                            if (string.IsNullOrEmpty(tokens.Peek()))
                            {
                                // The empty token from the opening slash is dropped so the queue
                                // starts at a tag. Text without a leading slash keeps its first
                                // token.
                                tokens.Dequeue();
                            }

                            // Set by a party tag and read by NAME, ID and ADDR to decide which
                            // party a value belongs to. It stays in force until another party tag
                            // appears in the same :86:.
                            string currentParty = null;

                            // Each pass takes one tag token and, for a recognised tag, dequeues
                            // its value. A recognised tag as the very last token has no value
                            // left, so Dequeue throws InvalidOperationException, which the catch
                            // tags.
                            while (tokens.Count > 0)
                            {
                                string token = tokens.Dequeue();

                                switch (token)
                                {
                                    // Simple tags store the next token as a plain string. Amount,
                                    // rate and date tags such as OCMT, EXCH and ISDT are not
                                    // converted.
                                    case "EREF":
                                        lastLine.EndToEndReference = tokens.Dequeue();
                                        break;
                                    case "KREF":
                                        lastLine.ClientOrderedRef = tokens.Dequeue();
                                        break;
                                    case "MREF":
                                        lastLine.MandateId = tokens.Dequeue();
                                        break;
                                    case "MARF":
                                        lastLine.MandateReference = tokens.Dequeue();
                                        break;
                                    case "PREF":
                                        lastLine.BatchReference = tokens.Dequeue();
                                        break;
                                    case "RTRN":
                                        lastLine.ReturnCode = tokens.Dequeue();
                                        break;
                                    case "ACCW":
                                        lastLine.AccountNumberCounterParty = tokens.Dequeue();
                                        break;
                                    case "IBK":
                                        lastLine.IntermediaryBank = tokens.Dequeue();
                                        break;
                                    case "OCMT":
                                        lastLine.OriginalAmount = tokens.Dequeue();
                                        break;
                                    case "COAM":
                                        lastLine.CompensationAmount = tokens.Dequeue();
                                        break;
                                    case "CHGS":
                                        lastLine.Charges = tokens.Dequeue();
                                        break;
                                    case "EXCH":
                                        lastLine.ExchangeRate = tokens.Dequeue();
                                        break;
                                    // Party tags throw away the following token and remember the
                                    // party for the NAME, ID and ADDR tags after it. In text like
                                    // "/BENM//NAME/x", the discarded token is the empty one
                                    // between the double slash.
                                    case "BENM":
                                    case "ORDP":
                                    case "ULTD":
                                    case "ULTB":
                                    case "ULTC":
                                        tokens.Dequeue();
                                        currentParty = token;
                                        break;
                                    // Remittance text is first passed through TrimAllWhitespaces.
                                    // The space that follows each run of 35 counted characters is
                                    // then removed.
                                    case "REMI":
                                    {
                                        // The value is one token, so a slash inside the remittance
                                        // text ends it; the remainder goes through the same tag
                                        // dispatch.
                                        string remittance = tokens.Dequeue();
                                        remittance = Draritix.Basics.ExtensionMethods.TrimAllWhitespaces(remittance);

                                        //
                                        // Drop the space the bank inserts after each block of 35 characters.
                                        //
                                        int blockLength = 0;
                                        bool blockHasCharacters = false;
                                        // The result can only be as long as the input or shorter,
                                        // so the input length is a sufficient capacity.
                                        System.Text.StringBuilder remittanceBuilder = new System.Text.StringBuilder(remittance.Length);

                                        for (int characterIndex = 0; characterIndex < remittance.Length; characterIndex++)
                                        {
                                            char character = remittance[characterIndex];

                                            // A space is dropped only when the count since the
                                            // last drop is a non-zero multiple of 35. After 35
                                            // characters a space is removed and counting restarts;
                                            // the same happens after 70 characters. A space after
                                            // 20 characters is kept and counted.
                                            // blockHasCharacters stops a space at count zero from
                                            // being dropped.
                                            if (blockLength % 35 == 0 && blockHasCharacters && character == ' ')
                                            {
                                                blockLength = 0;
                                                blockHasCharacters = false;
                                            }
                                            else
                                            {
                                                remittanceBuilder.Append(character);

                                                // CR and LF are copied into the result but not
                                                // counted, so line breaks do not shift the
                                                // 35-character boundaries.
                                                if (character != '\n' && character != '\r')
                                                {
                                                    blockLength++;
                                                    blockHasCharacters = true;
                                                }
                                            }
                                        }

                                        // The cleaned text replaces any earlier REMI value for
                                        // this entry.
                                        lastLine.RemittanceInformation = remittanceBuilder.ToString();
                                        break;
                                    }
                                    // CSID and CRED both set CreditorId; if both occur, the later
                                    // one wins.
                                    case "CSID":
                                    case "CRED":
                                        lastLine.CreditorId = tokens.Dequeue();
                                        break;
                                    case "DEBT":
                                        lastLine.DebtorId = tokens.Dequeue();
                                        break;
                                    // CNTP takes four tokens in a fixed order: account number,
                                    // BIC, name and city. Empty slots stay as empty strings. Fewer
                                    // than four remaining tokens make Dequeue throw.
                                    case "CNTP":
                                        lastLine.CounterPartyIdAccountNumber = tokens.Dequeue();
                                        lastLine.CounterPartyIdBicCode = tokens.Dequeue();
                                        lastLine.CounterPartyIdName = tokens.Dequeue();
                                        lastLine.CounterPartyIdCity = tokens.Dequeue();
                                        break;
                                    case "ISDT":
                                        lastLine.InterbankSettlementDate = tokens.Dequeue();
                                        break;
                                    // PURP and CD both set PurposeCode, with the later one
                                    // winning.
                                    case "PURP":
                                    case "CD":
                                        lastLine.PurposeCode = tokens.Dequeue();
                                        break;
                                    // NAME is routed by the last party tag. When no party tag has
                                    // been seen yet, the value is dequeued and dropped.
                                    case "NAME":
                                    {
                                        string name = tokens.Dequeue();
                                        if (currentParty == "ULTB")
                                        {
                                            lastLine.UltimateCounterpartyOnBehalfName = name;
                                        }
                                        else if (currentParty == "ULTC")
                                        {
                                            lastLine.UltimateCounterpartyCreditorName = name;
                                        }
                                        else if (currentParty == "ULTD")
                                        {
                                            lastLine.UltimateCounterpartyDebtorName = name;
                                        }
                                        else if (currentParty == "BENM")
                                        {
                                            lastLine.CounterPartyBeneficiaryName = name;
                                        }
                                        else if (currentParty == "ORDP")
                                        {
                                            lastLine.CounterPartyOriginatorName = name;
                                        }
                                        break;
                                    }
                                    // ID uses the same routing as NAME, including dropping the
                                    // value when no party tag came first.
                                    case "ID":
                                    {
                                        string id = tokens.Dequeue();
                                        if (currentParty == "ULTB")
                                        {
                                            lastLine.UltimateCounterpartyOnBehalfId = id;
                                        }
                                        else if (currentParty == "ULTC")
                                        {
                                            lastLine.UltimateCounterpartyCreditorId = id;
                                        }
                                        else if (currentParty == "ULTD")
                                        {
                                            lastLine.UltimateCounterpartyDebtorId = id;
                                        }
                                        else if (currentParty == "BENM")
                                        {
                                            lastLine.CounterPartyBeneficiaryId = id;
                                        }
                                        else if (currentParty == "ORDP")
                                        {
                                            lastLine.CounterPartyOriginatorId = id;
                                        }
                                        break;
                                    }
                                    // ADDR is kept only for BENM and ORDP. Under ULTB, ULTC or
                                    // ULTD, or with no party, the value is dropped.
                                    case "ADDR":
                                    {
                                        string address = tokens.Dequeue();
                                        if (currentParty == "BENM")
                                        {
                                            lastLine.CounterPartyBeneficiaryAddress = address;
                                        }
                                        else if (currentParty == "ORDP")
                                        {
                                            lastLine.CounterPartyOriginatorAddress = address;
                                        }
                                        break;
                                    }
                                    // Unrecognised tokens, including empty tokens and values that
                                    // follow an unknown tag, are joined with "/" into Unparseable
                                    // in their original order. An empty token while Unparseable is
                                    // still empty leaves it empty.
                                    default:
                                        if (string.IsNullOrEmpty(lastLine.Unparseable))
                                        {
                                            lastLine.Unparseable = token;
                                        }
                                        else
                                        {
                                            lastLine.Unparseable = lastLine.Unparseable + "/" + token;
                                        }
                                        break;
                                }
                            }
                            break;
                        }
                        // Closing balance, in the same layout as :60F:. Characters 7 to 9, the
                        // currency, are skipped, so the statement keeps the currency from :60F:.
                        case "62F":
                        {
                            if (partCount != 2)
                            {
                                throw new Draritix.Basics.DraritixSqlException(owner, executionOptions, "itgensmo017", ((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo017_user_message"), Draritix.Basics.StringifyFormat.FormatSafe(((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo017_hint_par2"), (object)2, (object)partCount), (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), false, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                            }

                            // As with :60F:, no trimming is done; index 0 must be the debit/credit
                            // mark.
                            string balanceText = parts[2];
                            // Same eleven-character minimum as the opening balance: mark, six date
                            // digits, three currency characters and at least one amount character.
                            if (balanceText.Length < 11)
                            {
                                throw new Draritix.Basics.ValidationException(owner, executionOptions, "itgensmo034", ((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo034_user_message"), (string)null, (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), default(System.Nullable<bool>), (string)null, (string)null, default(System.Nullable<System.Guid>), (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                            }

                            string debitCredit = balanceText.Substring(0, 1);
                            // Same 20-prefixed yyMMdd reading as the opening balance.
                            System.DateTime entryDate = DataUtility.ConvertToDateTime(owner, executionOptions, (object)("20" + balanceText.Substring(1, 6)), "yyyyMMdd").Value;
                            // The amount starts at index 10, just after the skipped currency.
                            decimal amount = DataUtility.ConvertToDecimal(owner, executionOptions, (object)balanceText.Substring(10), (System.IFormatProvider)culture).Value;

                            if (statement == null)
                            {
                                throw new Draritix.Basics.DraritixSqlException(owner, executionOptions, "itgensmo030", Draritix.Basics.StringifyFormat.FormatSafe(((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo030_user_message_par1"), (object)recordType), (string)null, (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), false, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                            }

                            // Overwrites any earlier :62F: values in this statement.
                            statement.ClosingBalanceDebitCredit = debitCredit;
                            statement.ClosingBalanceEntryDate = entryDate;
                            statement.ClosingBalanceAmount = amount;
                            break;
                        }
                        // Closing available balance, same layout. Unlike :60F: and :62F:, the date
                        // and amount are held as nullable values, but because of .Value they are
                        // always set once parsing succeeds.
                        case "64":
                        {
                            if (partCount != 2)
                            {
                                throw new Draritix.Basics.DraritixSqlException(owner, executionOptions, "itgensmo019", ((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo019_user_message"), Draritix.Basics.StringifyFormat.FormatSafe(((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo019_hint_par2"), (object)2, (object)partCount), (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), false, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                            }

                            string balanceText = parts[2];
                            // Same eleven-character minimum as the other balances.
                            if (balanceText.Length < 11)
                            {
                                throw new Draritix.Basics.ValidationException(owner, executionOptions, "itgensmo020", ((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo020_user_message"), (string)null, (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), default(System.Nullable<bool>), (string)null, (string)null, default(System.Nullable<System.Guid>), (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                            }

                            string debitCredit = balanceText.Substring(0, 1);
                            System.DateTime? entryDate = DataUtility.ConvertToDateTime(owner, executionOptions, (object)("20" + balanceText.Substring(1, 6)), "yyyyMMdd").Value;
                            decimal? amount = DataUtility.ConvertToDecimal(owner, executionOptions, (object)balanceText.Substring(10), (System.IFormatProvider)culture).Value;

                            if (statement == null)
                            {
                                throw new Draritix.Basics.DraritixSqlException(owner, executionOptions, "itgensmo031", Draritix.Basics.StringifyFormat.FormatSafe(((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo031_user_message_par1"), (object)recordType), (string)null, (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), false, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                            }

                            // Overwrites any earlier :64: in the same statement.
                            statement.ClosingAvailableBalanceDebitCredit = debitCredit;
                            statement.ClosingAvailableBalanceEntryDate = entryDate;
                            statement.ClosingAvailableBalanceAmount = amount;
                            break;
                        }
                        // Forward value balance, same layout as :64:. There is only one set of
                        // fields, so when several :65: lines appear in one statement, the last one
                        // is kept.
                        case "65":
                        {
                            if (partCount != 2)
                            {
                                throw new Draritix.Basics.DraritixSqlException(owner, executionOptions, "itgensmo021", ((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo021_user_message"), Draritix.Basics.StringifyFormat.FormatSafe(((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo021_hint_par2"), (object)2, (object)partCount), (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), false, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                            }

                            string balanceText = parts[2];
                            // Same eleven-character minimum as the other balances.
                            if (balanceText.Length < 11)
                            {
                                throw new Draritix.Basics.ValidationException(owner, executionOptions, "itgensmo022", ((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo022_user_message"), (string)null, (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), default(System.Nullable<bool>), (string)null, (string)null, default(System.Nullable<System.Guid>), (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                            }

                            string debitCredit = balanceText.Substring(0, 1);
                            System.DateTime? entryDate = DataUtility.ConvertToDateTime(owner, executionOptions, (object)("20" + balanceText.Substring(1, 6)), "yyyyMMdd").Value;
                            decimal? amount = DataUtility.ConvertToDecimal(owner, executionOptions, (object)balanceText.Substring(10), (System.IFormatProvider)culture).Value;

                            if (statement == null)
                            {
                                throw new Draritix.Basics.DraritixSqlException(owner, executionOptions, "itgensmo032", Draritix.Basics.StringifyFormat.FormatSafe(((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo032_user_message_par1"), (object)recordType), (string)null, (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), false, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                            }

                            // Only the final :65: of a statement reaches the rows.
                            statement.ForwardValueBalanceDebitCredit = debitCredit;
                            statement.ForwardValueBalanceEntryDate = entryDate;
                            statement.ForwardValueBalanceAmount = amount;
                            break;
                        }
                        // Any other tag stops the parse, with the tag in the message. This
                        // includes letter options not listed here, such as 60M or 62M.
                        default:
                            throw new Draritix.Basics.ValidationException(owner, executionOptions, "itgensmo018", Draritix.Basics.StringifyFormat.FormatSafe(((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo018_user_message_par1"), (object)recordType), (string)null, (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), default(System.Nullable<bool>), (string)null, (string)null, default(System.Nullable<System.Guid>), (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
                    }
                }
                catch (System.Exception ex)
                {
                    // Attaches the zero-based line position with its text, the record type (null
                    // if the tag was not reached) and the file name to the exception's Data.
                    // "throw;" then rethrows the original exception and keeps its stack trace.
                    Draritix.Basics.ExtensionMethods.AddOrKeepUntyped(ex.Data, owner, executionOptions, (object)"draritix-exception-natural-key", (object)naturalKey, false);
                    Draritix.Basics.ExtensionMethods.AddOrKeepUntyped(ex.Data, owner, executionOptions, (object)"draritix-swift-mt940-rabo-record-type", (object)recordType, false);
                    Draritix.Basics.ExtensionMethods.AddOrKeepUntyped(ex.Data, owner, executionOptions, (object)"draritix-swift-mt940-rabo-file-name", (object)fileName, false);
                    throw;
                }
            }

            // The last statement is never followed by another :20:, so it is flushed here. A file
            // with no :20: leaves the list empty and yields no rows.
            if (statement != null)
            {
                statements.Add(statement);
            }

            // Rows are built only after every line is parsed. yield return cannot sit inside the
            // try/catch above, and collecting statements first lets each row carry closing
            // balances that appear after the entries in the file.
            string tableName = objectDefinition.TableName;

            switch (tableName)
            {
                // One row per statement with the 20 header and balance fields; the capacity hint
                // 20 matches that count.
                case "BankStatements":
                    foreach (Mt940Statement currentStatement in statements)
                    {
                        // Requested from the pool for every statement; ownership of the row passes
                        // to the enumerating caller.
                        NamedArray row = NamedArray.CreateWithPooling(owner, executionOptions, pool, 20);
                        row["FileName"] = (object)currentStatement.FileName;
                        row["AccountIdentification"] = (object)currentStatement.AccountIdentification;
                        row["AccountCurrency"] = (object)currentStatement.AccountCurrency;
                        row["StatementNumber"] = (object)currentStatement.StatementNumber;
                        row["SequenceNumber"] = (object)currentStatement.SequenceNumber;
                        row["TransactionReferenceNumberEntryDate"] = (object)currentStatement.TransactionReferenceNumberEntryDate;
                        row["TransactionReferenceNumber"] = (object)currentStatement.TransactionReferenceNumber;
                        row["CurrencyCode"] = (object)currentStatement.CurrencyCode;
                        row["OpeningBalanceEntryDate"] = (object)currentStatement.OpeningBalanceEntryDate;
                        row["OpeningBalanceDebitCredit"] = (object)currentStatement.OpeningBalanceDebitCredit;
                        row["OpeningBalanceAmount"] = (object)currentStatement.OpeningBalanceAmount;
                        row["ClosingBalanceEntryDate"] = (object)currentStatement.ClosingBalanceEntryDate;
                        row["ClosingBalanceDebitCredit"] = (object)currentStatement.ClosingBalanceDebitCredit;
                        row["ClosingBalanceAmount"] = (object)currentStatement.ClosingBalanceAmount;
                        row["ClosingAvailableBalanceEntryDate"] = (object)currentStatement.ClosingAvailableBalanceEntryDate;
                        row["ClosingAvailableBalanceDebitCredit"] = (object)currentStatement.ClosingAvailableBalanceDebitCredit;
                        row["ClosingAvailableBalanceAmount"] = (object)currentStatement.ClosingAvailableBalanceAmount;
                        row["ForwardValueBalanceEntryDate"] = (object)currentStatement.ForwardValueBalanceEntryDate;
                        row["ForwardValueBalanceDebitCredit"] = (object)currentStatement.ForwardValueBalanceDebitCredit;
                        row["ForwardValueBalanceAmount"] = (object)currentStatement.ForwardValueBalanceAmount;

                        // Rows are handed out one at a time; each reaches the caller before the
                        // next one is created.
                        yield return row;
                    }
                    break;

                // One row per :61: entry: the 20 statement fields repeated, then the entry fields,
                // 67 in all to match the capacity hint. Statements without entries produce no rows
                // in this table.
                case "BankStatementLines":
                    foreach (Mt940Statement currentStatement in statements)
                    {
                        foreach (Mt940StatementLine currentLine in currentStatement.Lines)
                        {
                            // A new row per entry, so statement values are copied into every entry
                            // row rather than shared.
                            NamedArray row = NamedArray.CreateWithPooling(owner, executionOptions, pool, 67);
                            // Every column goes through AddSafe with no exception factory. The key
                            // strings are the output column names, so changing one changes what
                            // readers of the row get.
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "FileName", (object)currentStatement.FileName, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "AccountIdentification", (object)currentStatement.AccountIdentification, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "AccountCurrency", (object)currentStatement.AccountCurrency, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "StatementNumber", (object)currentStatement.StatementNumber, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "SequenceNumber", (object)currentStatement.SequenceNumber, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "TransactionReferenceNumberEntryDate", (object)currentStatement.TransactionReferenceNumberEntryDate, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "TransactionReferenceNumber", (object)currentStatement.TransactionReferenceNumber, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "CurrencyCode", (object)currentStatement.CurrencyCode, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "OpeningBalanceEntryDate", (object)currentStatement.OpeningBalanceEntryDate, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "OpeningBalanceDebitCredit", (object)currentStatement.OpeningBalanceDebitCredit, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "OpeningBalanceAmount", (object)currentStatement.OpeningBalanceAmount, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "ClosingBalanceEntryDate", (object)currentStatement.ClosingBalanceEntryDate, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "ClosingBalanceDebitCredit", (object)currentStatement.ClosingBalanceDebitCredit, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "ClosingBalanceAmount", (object)currentStatement.ClosingBalanceAmount, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "ClosingAvailableBalanceEntryDate", (object)currentStatement.ClosingAvailableBalanceEntryDate, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "ClosingAvailableBalanceDebitCredit", (object)currentStatement.ClosingAvailableBalanceDebitCredit, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "ClosingAvailableBalanceAmount", (object)currentStatement.ClosingAvailableBalanceAmount, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "ForwardValueBalanceEntryDate", (object)currentStatement.ForwardValueBalanceEntryDate, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "ForwardValueBalanceDebitCredit", (object)currentStatement.ForwardValueBalanceDebitCredit, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "ForwardValueBalanceAmount", (object)currentStatement.ForwardValueBalanceAmount, (System.Func<string, System.Exception>)null, (string)null);
                            // FileLineNumber and StatementLineNumber trace each row back to its
                            // :61: line in the file and to its position within the statement.
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "FileLineNumber", (object)currentLine.FileLineNumber, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "StatementLineNumber", (object)currentLine.StatementLineNumber, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "BatchReference", (object)currentLine.BatchReference, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "ValueDate", (object)currentLine.ValueDate, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "EntryDateMmDd", (object)currentLine.EntryDateMmDd, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "AccountNumberCounterPary", (object)currentLine.AccountNumberCounterParty, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "TransactionType", (object)currentLine.TransactionType, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "DebitCredit", (object)currentLine.DebitCredit, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "Amount", (object)currentLine.Amount, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "AccountServicingInstitutionsReference", (object)currentLine.AccountServicingInstitutionsReference, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "CapitalCode", (object)currentLine.CapitalCode, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "CreditorId", (object)currentLine.CreditorId, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "EndToEndReference", (object)currentLine.EndToEndReference, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "InterbankSettlementDate", (object)currentLine.InterbankSettlementDate, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "MandateReference", (object)currentLine.MandateReference, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "PurposeCode", (object)currentLine.PurposeCode, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "ReferenceAccountOwner", (object)currentLine.ReferenceAccountOwner, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "RemittanceInformation", (object)currentLine.RemittanceInformation, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "ReturnCode", (object)currentLine.ReturnCode, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "ReverseDebitCredit", (object)currentLine.ReverseDebitCredit, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "SupplementaryDetails", (object)currentLine.SupplementaryDetails, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "CounterPartyBeneficiaryAddress", (object)currentLine.CounterPartyBeneficiaryAddress, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "CounterPartyBeneficiaryId", (object)currentLine.CounterPartyBeneficiaryId, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "CounterPartyBeneficiaryName", (object)currentLine.CounterPartyBeneficiaryName, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "CounterPartyOriginatorAddress", (object)currentLine.CounterPartyOriginatorAddress, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "CounterPartyOriginatorId", (object)currentLine.CounterPartyOriginatorId, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "CounterPartyOriginatorName", (object)currentLine.CounterPartyOriginatorName, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "UltimateCounterpartyDebtorId", (object)currentLine.UltimateCounterpartyDebtorId, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "UltimateCounterpartyDebtorName", (object)currentLine.UltimateCounterpartyDebtorName, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "UltimateCounterpartyOnBehalfId", (object)currentLine.UltimateCounterpartyOnBehalfId, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "UltimateCounterpartyOnBehalfName", (object)currentLine.UltimateCounterpartyOnBehalfName, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "IntermediaryBank", (object)currentLine.IntermediaryBank, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "OriginalAmount", (object)currentLine.OriginalAmount, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "CompensationAmount", (object)currentLine.CompensationAmount, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "Charges", (object)currentLine.Charges, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "ExchangeRate", (object)currentLine.ExchangeRate, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "DebtorId", (object)currentLine.DebtorId, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "MandateId", (object)currentLine.MandateId, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "ClientOrderedRef", (object)currentLine.ClientOrderedRef, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "CounterPartyIdAccountNumber", (object)currentLine.CounterPartyIdAccountNumber, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "CounterPartyIdBicCode", (object)currentLine.CounterPartyIdBicCode, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "CounterPartyIdName", (object)currentLine.CounterPartyIdName, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "CounterPartyIdCity", (object)currentLine.CounterPartyIdCity, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "UltimateCounterpartyCreditorName", (object)currentLine.UltimateCounterpartyCreditorName, (System.Func<string, System.Exception>)null, (string)null);
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "UltimateCounterpartyCreditorId", (object)currentLine.UltimateCounterpartyCreditorId, (System.Func<string, System.Exception>)null, (string)null);
                            // Collects :86: tokens that no tag claimed, so text in an unexpected
                            // form is kept instead of lost.
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "Unparseable", (object)currentLine.Unparseable, (System.Func<string, System.Exception>)null, (string)null);
                            // The full joined :86: text is emitted alongside the parsed token
                            // columns.
                            Draritix.Basics.ExtensionMethods.AddSafe<string, object>((System.Collections.Generic.IDictionary<string, object>)row, owner, executionOptions, "InformationToAccountOwner", (object)currentLine.InformationToAccountOwner, (System.Func<string, System.Exception>)null, (string)null);

                            // As above, rows are yielded one by one while the nested loops
                            // continue.
                            yield return row;
                        }
                    }
                    break;

                // Any other table name is rejected. This happens only after the whole contents
                // have been parsed, and only when the contents were not empty.
                default:
                    throw new Draritix.Basics.ValidationException(owner, executionOptions, "itgensmo023", Draritix.Basics.StringifyFormat.FormatSafe(((Draritix.Basics.ITranslator)Draritix.Basics.Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_smo023_user_message_par1"), (object)tableName), (string)null, (string)null, (string)null, (System.Exception)null, false, default(System.Nullable<System.Guid>), default(System.Nullable<bool>), (string)null, (string)null, default(System.Nullable<System.Guid>), (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null, (string)null);
            }
        }
    }
}
