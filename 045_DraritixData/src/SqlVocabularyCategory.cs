/*
 * Categories of SQL vocabulary words that can be combined as flags.
 */
namespace Draritix.Data;


/// <summary>
/// Each member is a distinct power of two, so Keyword | ReservedWord is 17.
/// </summary>
[Flags]
public enum
  SqlVocabularyCategory
{
  None = 0,

  Keyword = 1,

  Function = 2,

  DataType = 4,

  Constant = 8,

  ReservedWord = 16,

  TableFunction = 32,

  Package = 64,

  Statement = 128
}
