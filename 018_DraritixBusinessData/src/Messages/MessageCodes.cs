/*
 * Declares a set of string code constants that extends the base MessageCodes class from the
 * Producer namespace. Each constant's value is the same text as its identifier, so callers can use
 * the symbol while the stored or compared string matches it. Codes are grouped by a letter prefix
 * followed by a zero-padded three-digit sequence number. Through inheritance, both the base codes
 * and these codes can be reached by naming this one type.
 */
namespace Draritix.Business.Data.Messages;

/// <summary>
/// Static members of the base class can be looked up through this derived type. A constant added
/// here with a name already declared in the base would hide the base one only when accessed through
/// this type. Code that names the base type directly would still get the base value.
/// </summary>
public class MessageCodes
  : Draritix.Producer.Data.Messages.MessageCodes
{

    /// <summary>
    /// The itgenaro group in this class holds only 016 and 017. Like every constant here, each
    /// value repeats its identifier exactly, so renaming one means changing both the name and the
    /// string to keep them matching.
    /// </summary>
    public const string itgenaro016 = "itgenaro016";
    public const string itgenaro017 = "itgenaro017";
    /// <summary>
    /// The busauy group has two codes, 001 and 002.
    /// </summary>
    public const string busauy001 = "busauy001";
    public const string busauy002 = "busauy002";
    /// <summary>
    /// The busbor group runs from 001 to 014 with no gaps. A new code would be busbor015 and should
    /// keep the three-digit padding, so that every bus-prefixed value stays nine characters long.
    /// </summary>
    public const string busbor001 = "busbor001";
    public const string busbor002 = "busbor002";
    public const string busbor003 = "busbor003";
    public const string busbor004 = "busbor004";
    public const string busbor005 = "busbor005";
    public const string busbor006 = "busbor006";
    public const string busbor007 = "busbor007";
    public const string busbor008 = "busbor008";
    public const string busbor009 = "busbor009";
    public const string busbor010 = "busbor010";
    public const string busbor011 = "busbor011";
    public const string busbor012 = "busbor012";
    public const string busbor013 = "busbor013";
    public const string busbor014 = "busbor014";
    /// <summary>
    /// These are const fields, so each value is copied into callers when they are compiled.
    /// Changing a value here reaches another assembly only after that assembly is rebuilt.
    /// </summary>
    public const string busefm001 = "busefm001";
    public const string busefm002 = "busefm002";
    public const string busefm003 = "busefm003";
    public const string busefm004 = "busefm004";
    public const string busefm005 = "busefm005";
    /// <summary>
    /// The busarn group and the busiba group each have a single code, numbered 001.
    /// </summary>
    public const string busarn001 = "busarn001";
    /// <summary>
    /// The buscmr group runs from 001 to 024 with no gaps.
    /// </summary>
    public const string buscmr001 = "buscmr001";
    public const string buscmr002 = "buscmr002";
    public const string buscmr003 = "buscmr003";
    public const string buscmr004 = "buscmr004";
    public const string buscmr005 = "buscmr005";
    public const string buscmr006 = "buscmr006";
    public const string buscmr007 = "buscmr007";
    public const string buscmr008 = "buscmr008";
    public const string buscmr009 = "buscmr009";
    public const string buscmr010 = "buscmr010";
    public const string buscmr011 = "buscmr011";
    public const string buscmr012 = "buscmr012";
    public const string buscmr013 = "buscmr013";
    public const string buscmr014 = "buscmr014";
    public const string buscmr015 = "buscmr015";
    public const string buscmr016 = "buscmr016";
    public const string buscmr017 = "buscmr017";
    public const string buscmr018 = "buscmr018";
    public const string buscmr019 = "buscmr019";
    public const string buscmr020 = "buscmr020";
    public const string buscmr021 = "buscmr021";
    public const string buscmr022 = "buscmr022";
    public const string buscmr023 = "buscmr023";
    public const string buscmr024 = "buscmr024";
    public const string busiba001 = "busiba001";
    /// <summary>
    /// The busivr group runs from 001 to 014 with no gaps.
    /// </summary>
    public const string busivr001 = "busivr001";
    public const string busivr002 = "busivr002";
    public const string busivr003 = "busivr003";
    public const string busivr004 = "busivr004";
    public const string busivr005 = "busivr005";
    public const string busivr006 = "busivr006";
    public const string busivr007 = "busivr007";
    public const string busivr008 = "busivr008";
    public const string busivr009 = "busivr009";
    public const string busivr010 = "busivr010";
    public const string busivr011 = "busivr011";
    public const string busivr012 = "busivr012";
    public const string busivr013 = "busivr013";
    public const string busivr014 = "busivr014";
    /// <summary>
    /// The bustan group runs from 001 to 026 with no gaps.
    /// </summary>
    public const string bustan001 = "bustan001";
    public const string bustan002 = "bustan002";
    public const string bustan003 = "bustan003";
    public const string bustan004 = "bustan004";
    public const string bustan005 = "bustan005";
    public const string bustan006 = "bustan006";
    public const string bustan007 = "bustan007";
    public const string bustan008 = "bustan008";
    public const string bustan009 = "bustan009";
    public const string bustan010 = "bustan010";
    public const string bustan011 = "bustan011";
    public const string bustan012 = "bustan012";
    public const string bustan013 = "bustan013";
    public const string bustan014 = "bustan014";
    public const string bustan015 = "bustan015";
    public const string bustan016 = "bustan016";
    public const string bustan017 = "bustan017";
    public const string bustan018 = "bustan018";
    public const string bustan019 = "bustan019";
    public const string bustan020 = "bustan020";
    public const string bustan021 = "bustan021";
    public const string bustan022 = "bustan022";
    public const string bustan023 = "bustan023";
    public const string bustan024 = "bustan024";
    public const string bustan025 = "bustan025";
    public const string bustan026 = "bustan026";
    /// <summary>
    /// The busuty group is the largest here, running from 001 to 052 with no gaps.
    /// </summary>
    public const string busuty001 = "busuty001";
    public const string busuty002 = "busuty002";
    public const string busuty003 = "busuty003";
    public const string busuty004 = "busuty004";
    public const string busuty005 = "busuty005";
    public const string busuty006 = "busuty006";
    public const string busuty007 = "busuty007";
    public const string busuty008 = "busuty008";
    public const string busuty009 = "busuty009";
    public const string busuty010 = "busuty010";
    public const string busuty011 = "busuty011";
    public const string busuty012 = "busuty012";
    public const string busuty013 = "busuty013";
    public const string busuty014 = "busuty014";
    public const string busuty015 = "busuty015";
    public const string busuty016 = "busuty016";
    public const string busuty017 = "busuty017";
    public const string busuty018 = "busuty018";
    public const string busuty019 = "busuty019";
    public const string busuty020 = "busuty020";
    public const string busuty021 = "busuty021";
    public const string busuty022 = "busuty022";
    public const string busuty023 = "busuty023";
    public const string busuty024 = "busuty024";
    public const string busuty025 = "busuty025";
    public const string busuty026 = "busuty026";
    public const string busuty027 = "busuty027";
    public const string busuty028 = "busuty028";
    public const string busuty029 = "busuty029";
    public const string busuty030 = "busuty030";
    public const string busuty031 = "busuty031";
    public const string busuty032 = "busuty032";
    public const string busuty033 = "busuty033";
    public const string busuty034 = "busuty034";
    public const string busuty035 = "busuty035";
    public const string busuty036 = "busuty036";
    public const string busuty037 = "busuty037";
    public const string busuty038 = "busuty038";
    public const string busuty039 = "busuty039";
    public const string busuty040 = "busuty040";
    public const string busuty041 = "busuty041";
    public const string busuty042 = "busuty042";
    public const string busuty043 = "busuty043";
    public const string busuty044 = "busuty044";
    public const string busuty045 = "busuty045";
    public const string busuty046 = "busuty046";
    public const string busuty047 = "busuty047";
    public const string busuty048 = "busuty048";
    public const string busuty049 = "busuty049";
    public const string busuty050 = "busuty050";
    public const string busuty051 = "busuty051";
    /// <summary>
    /// Comparing one of these values with == on strings is ordinal and case-sensitive. For example,
    /// the text BUSUTY052 would not equal this constant.
    /// </summary>
    public const string busuty052 = "busuty052";
}
