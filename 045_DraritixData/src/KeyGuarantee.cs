/*
 * How a key is guaranteed: only declared, enforced, or enforced while ignoring trailing blanks.
 */
namespace Draritix.Data;


public enum KeyGuarantee
{
  Declared,

  Enforced,

  EnforcedIgnoringTrailingBlanks
}
