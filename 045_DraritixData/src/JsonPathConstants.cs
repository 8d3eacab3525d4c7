/*
 * Names two special JSON path steps, ancestor and self, each marked with a leading double colon.
 */
namespace Draritix.Data;


public static class JsonPathConstants
{
  public const string ANCESTOR = "::ancestor";

  public const string SELF = "::self";
}
